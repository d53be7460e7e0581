// Stand-in for the PrimeWorks host's remote database server (PrimeWorks.DataBaseLibrary), which a
// client application saves site configurations through and which is its SMS gateway
// (RemoteDatabaseServer : IRemoteDatabaseServer). Configurations go to the remote folder
// ([Database] RemoteFolder) as <site name>.setup.xml; texts are appended to the outbox file
// ([SMS] Outbox) as "yyyy-MM-dd HH:mm:ss<TAB>number<TAB>text" and announced by MessageSent.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using PrimeWorks.PlugIn;
using Valmebex.Utilities;

namespace PrimeWorks.DataBaseLibrary
{
	public class RemoteDatabaseServer : IRemoteDatabaseServer
	{
		private string m_strFolder;
		private string m_strOutboxFile;
		private readonly object m_objLock = new object();

		/// <summary>
		/// Raised after a text is put in the outbox, with the text and the number it goes to.
		/// </summary>
		public event Action<string, string> MessageSent;

		/// <summary>
		/// The server with the folder and outbox the settings name ([Database] RemoteFolder, default
		/// "RemoteDatabase"; [SMS] Outbox, default "Outbox.txt"; both beside the settings file).
		/// </summary>
		public RemoteDatabaseServer()
		{
			ConfigFile objConfig = new ConfigFile();
			m_strFolder = ConfigFile.ResolvePath(objConfig.GetString("Database", "RemoteFolder", "RemoteDatabase"));
			m_strOutboxFile = ConfigFile.ResolvePath(objConfig.GetString("SMS", "Outbox", "Outbox.txt"));
		}

		/// <summary>
		/// Files the configuration as &lt;SiteName&gt;.setup.xml; false when it names no site.
		/// </summary>
		public bool SaveSite(XmlDocument a_objDoc)
		{
			XmlElement objSiteName = a_objDoc == null || a_objDoc.DocumentElement == null ? null : a_objDoc.DocumentElement["SiteName"];
			string strSiteName = objSiteName == null ? "" : objSiteName.InnerText;
			if (!DataBase.IsLegalPWObjectName(ref strSiteName))
				return false;

			lock (m_objLock)
			{
				Directory.CreateDirectory(m_strFolder);
				a_objDoc.Save(Path.Combine(m_strFolder, strSiteName + DataBase.CONFIG_FILE_EXTENSION));
			}
			return true;
		}

		/// <summary>
		/// Puts the text in the outbox and raises MessageSent.
		/// </summary>
		public void SendSMS(string a_strMessage, string a_strPhoneNumber)
		{
			string strLine = string.Format("{0}\t{1}\t{2}\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
				a_strPhoneNumber, a_strMessage);
			lock (m_objLock)
			{
				string strFolder = Path.GetDirectoryName(Path.GetFullPath(m_strOutboxFile));
				Directory.CreateDirectory(strFolder);
				File.AppendAllText(m_strOutboxFile, strLine, new UTF8Encoding(false));
			}

			Action<string, string> objHandler = MessageSent;
			if (objHandler != null)
				objHandler(a_strMessage, a_strPhoneNumber);
		}

		/// <summary>
		/// Takes the client; this stand-in calls no client back, so it keeps none.
		/// </summary>
		public void Register(IRemoteDatabaseClient a_objClient)
		{
		}
	}
}
