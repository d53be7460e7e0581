// Stand-in for the PrimeWorks host's site database (PrimeWorks.DataBaseLibrary): a folder of sites on
// disk (DataBase). Each site is a PWObject under RootPWObject with a folder of its own holding
//   site.xml              the site's name, phone number, logger family and custom values,
//   <site>.setup.xml      its logger configuration (LoggerConfig.CreateXmlDoc),
//   <channel ID>.csv      its logged data, one line "yyyy-MM-dd HH:mm:ss,value,units" per value,
//   events.csv            its events, one line "yyyy-MM-dd HH:mm:ss,<event text>" per event.
// A virtual site (site B of a dual-sensor logger) has no phone number; its "MainSite" custom value
// names its main site and its configuration is the copy CheckForVirtualConfig writes.
// DataBaseManager (DataBase.Manager) looks sites up by family and by phone number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using PrimeWorks.CommonData;
using Valmebex.Logger;
using Valmebex.Utilities;

namespace PrimeWorks.DataBaseLibrary
{
	public class DataBase
	{
		public const string SITE_FILE = "site.xml";
		public const string CONFIG_FILE_EXTENSION = ".setup.xml";
		public const string EVENTS_FILE = "events.csv";
		/// <summary>The custom value of a virtual site holding the path of its configuration copy.</summary>
		public const string VIRTUAL_CONFIG_KEY = "VirtualConfig";

		private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		private static readonly char[] s_arIllegalChars = BuildIllegalChars();

		private string m_strFolder;
		private PWObject m_objRoot;
		private DataBaseManager m_objManager;
		private readonly object m_objLock = new object();

		/// <summary>
		/// Opens the database in the folder the settings name ([Database] Folder, default
		/// "Database" beside the settings file).
		/// </summary>
		public DataBase()
			: this(ConfigFile.ResolvePath(new ConfigFile().GetString("Database", "Folder", "Database")))
		{
		}

		/// <summary>
		/// Opens (creating it when missing) the database in a_strFolder and loads its sites.
		/// </summary>
		public DataBase(string a_strFolder)
		{
			m_strFolder = Path.GetFullPath(a_strFolder);
			Directory.CreateDirectory(m_strFolder);
			m_objRoot = new PWObject(Path.GetFileName(m_strFolder.TrimEnd(Path.DirectorySeparatorChar)), ObjectType.Root, null);
			m_objManager = new DataBaseManager(this);
			Load();
		}

		/// <summary>The database's folder.</summary>
		public string DataBaseLocation { get { return m_strFolder; } }

		/// <summary>The root; the sites are its Children.</summary>
		public PWObject RootPWObject { get { return m_objRoot; } }

		public DataBaseManager Manager { get { return m_objManager; } }

		/// <summary>
		/// A snapshot of the sites, in name order of loading and then creation.
		/// </summary>
		public PWObject[] GetSites()
		{
			lock (m_objLock)
			{
				return m_objRoot.Children.ToArray();
			}
		}

		#region Sites
		/// <summary>
		/// The site of that name (case ignored) under a_objParent (null: the root), created and
		/// filed when missing and a_blnCreate is true; otherwise null. ObjectType.Root returns the root.
		/// </summary>
		public PWObject FindObject(string a_strName, ObjectType a_enType, PWObject a_objParent, bool a_blnCreate)
		{
			if (a_enType == ObjectType.Root)
				return m_objRoot;
			if (string.IsNullOrEmpty(a_strName))
				return null;
			PWObject objParent = a_objParent == null ? m_objRoot : a_objParent;

			lock (m_objLock)
			{
				foreach (PWObject objChild in objParent.Children)
				{
					if (objChild.Type == a_enType && string.Equals(objChild.Name, a_strName, StringComparison.OrdinalIgnoreCase))
						return objChild;
				}
				if (!a_blnCreate)
					return null;

				PWObject objSite = new PWObject(a_strName, a_enType, objParent);
				SaveSite(objSite);
				return objSite;
			}
		}

		/// <summary>
		/// The folder of a site (the database's folder for the root).
		/// </summary>
		public string GetSitePath(PWObject a_objSite)
		{
			if (a_objSite == null || a_objSite.Type == ObjectType.Root)
				return m_strFolder;
			return Path.Combine(m_strFolder, ToFileName(a_objSite.Name));
		}

		/// <summary>
		/// The configuration file of a site: the copy written by CheckForVirtualConfig for a virtual
		/// site, else &lt;site folder&gt;/&lt;site name&gt;.setup.xml (which may not exist).
		/// </summary>
		public string GetConfigFilePath(PWObject a_objSite)
		{
			string strVirtual;
			if (a_objSite.CustomValues.TryGetValue(VIRTUAL_CONFIG_KEY, out strVirtual) && strVirtual != "")
				return Path.Combine(m_strFolder, strVirtual);
			return GetOwnConfigFilePath(a_objSite);
		}

		/// <summary>
		/// Writes a site's site.xml (name, phone number, family and custom values).
		/// </summary>
		public void SaveSite(PWObject a_objSite)
		{
			lock (m_objLock)
			{
				string strFolder = GetSitePath(a_objSite);
				Directory.CreateDirectory(strFolder);

				XmlDocument objDoc = new XmlDocument();
				XmlElement objRoot = objDoc.CreateElement("site");
				objRoot.SetAttribute("name", a_objSite.Name);
				objRoot.SetAttribute("phoneNumber", a_objSite.PhoneNumber);
				objRoot.SetAttribute("loggerFamily", a_objSite.LoggerFamily);
				foreach (KeyValuePair<string, string> objPair in a_objSite.CustomValues)
				{
					XmlElement objCustom = objDoc.CreateElement("custom");
					objCustom.SetAttribute("key", objPair.Key);
					objCustom.InnerText = objPair.Value == null ? "" : objPair.Value;
					objRoot.AppendChild(objCustom);
				}
				objDoc.AppendChild(objRoot);
				objDoc.Save(Path.Combine(strFolder, SITE_FILE));
			}
		}

		/// <summary>
		/// The main site's name for a virtual site, the site's own name otherwise.
		/// </summary>
		public static string GetAssociatedSite(PWObject a_objSite)
		{
			return a_objSite == null ? "" : a_objSite.GetAssociatedSite().Name;
		}

		/// <summary>
		/// Trims the name; false when it is then empty, "." or "..", or holds a character a folder
		/// name can't hold.
		/// </summary>
		public static bool IsLegalPWObjectName(ref string a_strName)
		{
			if (a_strName == null)
				return false;
			a_strName = a_strName.Trim();
			if (a_strName.Length == 0 || a_strName == "." || a_strName == "..")
				return false;
			return a_strName.IndexOfAny(s_arIllegalChars) < 0;
		}
		#endregion

		#region Configurations
		/// <summary>
		/// Files the configuration under its SiteName: the site is created when missing (if
		/// a_blnCreate), takes the configuration's phone number and family, and stops being a
		/// virtual site. False when there is no site name or no site.
		/// </summary>
		public bool SetConfigData(LoggerConfig a_objConfig, bool a_blnCreate)
		{
			if (a_objConfig == null || string.IsNullOrEmpty(a_objConfig.SiteName))
				return false;

			lock (m_objLock)
			{
				PWObject objSite = FindObject(a_objConfig.SiteName, ObjectType.Site, m_objRoot, a_blnCreate);
				if (objSite == null)
					return false;

				objSite.PhoneNumber = a_objConfig.PhoneNumber;
				objSite.LoggerFamily = a_objConfig.LoggerFamily;
				// A site given its own configuration is a main site.
				objSite.CustomValues.Remove(VIRTUAL_CONFIG_KEY);
				string strMainSite;
				if (objSite.CustomValues.TryGetValue(PWObject.MAIN_SITE_KEY, out strMainSite)
					&& !string.Equals(strMainSite, objSite.Name, StringComparison.OrdinalIgnoreCase))
					objSite.CustomValues.Remove(PWObject.MAIN_SITE_KEY);

				Directory.CreateDirectory(GetSitePath(objSite));
				a_objConfig.CreateXmlDoc().Save(GetOwnConfigFilePath(objSite));
				SaveSite(objSite);
			}
			return true;
		}

		/// <summary>
		/// The site's configuration as a new a_objType (a LoggerConfig type), or null when the site
		/// has none or holds another family's.
		/// </summary>
		public object GetConfigData(PWObject a_objSite, Type a_objType)
		{
			if (a_objSite == null)
				return null;
			return GetConfigData(GetConfigFilePath(a_objSite), a_objType, null);
		}

		/// <summary>
		/// The configuration in the file as a new a_objType (a LoggerConfig type); a_objDefault when
		/// the file is missing, unreadable or holds another family's configuration.
		/// </summary>
		public object GetConfigData(string a_strFilePath, Type a_objType, object a_objDefault)
		{
			if (string.IsNullOrEmpty(a_strFilePath) || !File.Exists(a_strFilePath))
				return a_objDefault;

			LoggerConfig objConfig = Activator.CreateInstance(a_objType) as LoggerConfig;
			if (objConfig == null)
				throw new ArgumentException(a_objType.FullName + " is not a LoggerConfig", "a_objType");

			XmlDocument objDoc = new XmlDocument();
			try
			{
				lock (m_objLock)
				{
					objDoc.Load(a_strFilePath);
				}
			}
			catch (XmlException)
			{
				return a_objDefault;
			}

			if (objDoc.DocumentElement == null || ReadValue(objDoc, "LoggerFamily") != objConfig.LoggerFamily)
				return a_objDefault;

			objConfig.LoadXMLData(objDoc);
			return objConfig;
		}

		/// <summary>
		/// When the site's configuration says it has a virtual site (HasVirtualSite, with a
		/// VirtualSiteName other than the site's), creates or updates that site - no phone number,
		/// the main site's family, "MainSite" = the main site's name - and writes a copy of the
		/// configuration to a_strFilePath as its configuration. False when there is nothing to do.
		/// </summary>
		public bool CheckForVirtualConfig(PWObject a_objSite, string a_strFilePath)
		{
			if (a_objSite == null || string.IsNullOrEmpty(a_strFilePath))
				return false;

			lock (m_objLock)
			{
				string strConfigFile = GetOwnConfigFilePath(a_objSite);
				if (!File.Exists(strConfigFile))
					return false;

				XmlDocument objDoc = new XmlDocument();
				objDoc.Load(strConfigFile);
				bool blnHasVirtualSite;
				if (!bool.TryParse(ReadValue(objDoc, "HasVirtualSite"), out blnHasVirtualSite) || !blnHasVirtualSite)
					return false;
				string strVirtualSiteName = ReadValue(objDoc, "VirtualSiteName").Trim();
				if (strVirtualSiteName == "" || string.Equals(strVirtualSiteName, a_objSite.Name, StringComparison.OrdinalIgnoreCase))
					return false;

				string strFullPath = Path.GetFullPath(a_strFilePath);
				Directory.CreateDirectory(Path.GetDirectoryName(strFullPath));
				objDoc.Save(strFullPath);

				PWObject objVirtual = FindObject(strVirtualSiteName, ObjectType.Site, m_objRoot, true);
				objVirtual.PhoneNumber = "";
				objVirtual.LoggerFamily = a_objSite.LoggerFamily;
				objVirtual.CustomValues[PWObject.MAIN_SITE_KEY] = a_objSite.Name;
				objVirtual.CustomValues[VIRTUAL_CONFIG_KEY] = ToDataBaseRelative(strFullPath);
				SaveSite(objVirtual);
			}
			return true;
		}
		#endregion

		#region Logged data and events
		/// <summary>
		/// Merges the values into the channel's file (a value at a time already stored replaces it).
		/// Returns the number of values stored.
		/// </summary>
		public int StoreLoggedData(PWObject a_objSite, string a_strChannelID, SortedList<DateTime, double> a_objValues, string a_strUnits)
		{
			if (a_objSite == null)
				throw new ArgumentNullException("a_objSite");
			if (a_objValues == null || a_objValues.Count == 0)
				return 0;
			string strUnits = (a_strUnits == null ? "" : a_strUnits).Replace(',', ' ');

			lock (m_objLock)
			{
				string strFile = GetLoggedDataPath(a_objSite, a_strChannelID);
				SortedList<DateTime, string> objLines = ReadLoggedLines(strFile);
				foreach (KeyValuePair<DateTime, double> objPair in a_objValues)
					objLines[objPair.Key] = objPair.Value.ToString("R", CultureInfo.InvariantCulture) + "," + strUnits;

				StringBuilder objText = new StringBuilder();
				foreach (KeyValuePair<DateTime, string> objPair in objLines)
					objText.Append(objPair.Key.ToString(TIME_FORMAT, CultureInfo.InvariantCulture)).Append(',').Append(objPair.Value).Append('\n');
				Directory.CreateDirectory(Path.GetDirectoryName(strFile));
				File.WriteAllText(strFile, objText.ToString());
			}
			return a_objValues.Count;
		}

		/// <summary>
		/// The channel's logged values by time; empty when there are none.
		/// </summary>
		public SortedList<DateTime, double> GetLoggedData(PWObject a_objSite, string a_strChannelID)
		{
			SortedList<DateTime, double> objValues = new SortedList<DateTime, double>();
			if (a_objSite == null)
				return objValues;
			lock (m_objLock)
			{
				foreach (KeyValuePair<DateTime, string> objPair in ReadLoggedLines(GetLoggedDataPath(a_objSite, a_strChannelID)))
				{
					string strValue = objPair.Value.Split(',')[0];
					double dblValue;
					if (double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblValue))
						objValues[objPair.Key] = dblValue;
				}
			}
			return objValues;
		}

		/// <summary>
		/// Appends the events to the events file of the site named by SiteName (created when
		/// missing). Null entries are skipped.
		/// </summary>
		public void SaveEventData(EventData a_objEventData)
		{
			if (a_objEventData == null || string.IsNullOrEmpty(a_objEventData.SiteName))
				throw new ArgumentException("The event data names no site.", "a_objEventData");

			lock (m_objLock)
			{
				PWObject objSite = FindObject(a_objEventData.SiteName, ObjectType.Site, m_objRoot, true);
				StringBuilder objText = new StringBuilder();
				foreach (object objItem in a_objEventData.Entries)
				{
					EventEntry objEntry = objItem as EventEntry;
					if (objEntry != null)
						objText.Append(objEntry.ToString()).Append('\n');
				}
				string strFolder = GetSitePath(objSite);
				Directory.CreateDirectory(strFolder);
				File.AppendAllText(Path.Combine(strFolder, EVENTS_FILE), objText.ToString());
			}
		}
		#endregion

		#region Helpers
		private void Load()
		{
			string[] arFolders = Directory.GetDirectories(m_strFolder);
			Array.Sort(arFolders, StringComparer.OrdinalIgnoreCase);
			foreach (string strFolder in arFolders)
			{
				string strSiteFile = Path.Combine(strFolder, SITE_FILE);
				if (!File.Exists(strSiteFile))
					continue;
				XmlDocument objDoc = new XmlDocument();
				try
				{
					objDoc.Load(strSiteFile);
				}
				catch (XmlException)
				{
					continue;
				}
				XmlElement objRoot = objDoc.DocumentElement;
				string strName = objRoot.GetAttribute("name");
				if (strName == "")
					continue;
				PWObject objSite = new PWObject(strName, ObjectType.Site, m_objRoot);
				objSite.PhoneNumber = objRoot.GetAttribute("phoneNumber");
				objSite.LoggerFamily = objRoot.GetAttribute("loggerFamily");
				foreach (XmlNode objNode in objRoot.SelectNodes("custom"))
					objSite.CustomValues[((XmlElement)objNode).GetAttribute("key")] = objNode.InnerText;
			}
		}

		private string GetOwnConfigFilePath(PWObject a_objSite)
		{
			return Path.Combine(GetSitePath(a_objSite), ToFileName(a_objSite.Name) + CONFIG_FILE_EXTENSION);
		}

		private string GetLoggedDataPath(PWObject a_objSite, string a_strChannelID)
		{
			return Path.Combine(GetSitePath(a_objSite), ToFileName(a_strChannelID) + ".csv");
		}

		/// <summary>
		/// The lines of a logged data file by time, each holding what follows the time.
		/// </summary>
		private static SortedList<DateTime, string> ReadLoggedLines(string a_strFile)
		{
			SortedList<DateTime, string> objLines = new SortedList<DateTime, string>();
			if (!File.Exists(a_strFile))
				return objLines;
			foreach (string strLine in File.ReadAllLines(a_strFile))
			{
				int intComma = strLine.IndexOf(',');
				DateTime dtmTime;
				if (intComma > 0 && DateTime.TryParseExact(strLine.Substring(0, intComma), TIME_FORMAT, CultureInfo.InvariantCulture,
					DateTimeStyles.None, out dtmTime))
					objLines[dtmTime] = strLine.Substring(intComma + 1);
			}
			return objLines;
		}

		/// <summary>
		/// The text of the element named after a property under the root of a configuration
		/// document, or "" when it is missing.
		/// </summary>
		private static string ReadValue(XmlDocument a_objDoc, string a_strName)
		{
			XmlElement objElement = a_objDoc.DocumentElement == null ? null : a_objDoc.DocumentElement[a_strName];
			return objElement == null ? "" : objElement.InnerText;
		}

		/// <summary>
		/// A path below the database's folder relative to it; any other path as it is.
		/// </summary>
		private string ToDataBaseRelative(string a_strFullPath)
		{
			string strPrefix = m_strFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return a_strFullPath.StartsWith(strPrefix, StringComparison.Ordinal) ? a_strFullPath.Substring(strPrefix.Length) : a_strFullPath;
		}

		/// <summary>
		/// A name made fit for a file or folder name (illegal characters become '_').
		/// </summary>
		private static string ToFileName(string a_strName)
		{
			StringBuilder objName = new StringBuilder(a_strName == null ? "" : a_strName.Trim());
			for (int i = 0; i < objName.Length; i++)
			{
				if (Array.IndexOf(s_arIllegalChars, objName[i]) >= 0)
					objName[i] = '_';
			}
			string strName = objName.ToString();
			return strName == "" || strName == "." || strName == ".." ? "_" : strName;
		}

		private static char[] BuildIllegalChars()
		{
			List<char> arChars = new List<char>(Path.GetInvalidFileNameChars());
			foreach (char chrChar in "\\/:*?\"<>|")
			{
				if (!arChars.Contains(chrChar))
					arChars.Add(chrChar);
			}
			return arChars.ToArray();
		}
		#endregion
	}

	/// <summary>
	/// Looks sites of a DataBase up (DataBase.Manager).
	/// </summary>
	public class DataBaseManager
	{
		private DataBase m_objDataBase;

		internal DataBaseManager(DataBase a_objDataBase)
		{
			m_objDataBase = a_objDataBase;
		}

		/// <summary>
		/// The sites (PWObject) of the logger family, virtual sites included.
		/// </summary>
		public ArrayList LookUpFamilySites(string a_strLoggerFamily)
		{
			ArrayList arSites = new ArrayList();
			foreach (PWObject objSite in m_objDataBase.GetSites())
			{
				if (objSite.LoggerFamily == a_strLoggerFamily)
					arSites.Add(objSite);
			}
			return arSites;
		}

		/// <summary>
		/// The sites (PWObject) whose phone number has the same LocalNumber as a_objPhoneNumber.
		/// Virtual sites have no number, so a logger's number finds its main site.
		/// </summary>
		public ArrayList LookUpPhoneNumberSites(PhoneNumber a_objPhoneNumber)
		{
			ArrayList arSites = new ArrayList();
			if (a_objPhoneNumber == null || string.IsNullOrEmpty(a_objPhoneNumber.LocalNumber))
				return arSites;
			foreach (PWObject objSite in m_objDataBase.GetSites())
			{
				if (objSite.PhoneNumber != "" && new PhoneNumber(objSite.PhoneNumber).LocalNumber == a_objPhoneNumber.LocalNumber)
					arSites.Add(objSite);
			}
			return arSites;
		}
	}
}
