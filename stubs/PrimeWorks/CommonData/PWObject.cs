// Stand-in for the PrimeWorks host's data classes (PrimeWorks.CommonData): an object of the site
// database (PWObject) - the root or a site - with its name, phone number, logger family and custom
// values. The DataBase (PrimeWorks.DataBaseLibrary) creates, files and finds them.
using System;
using System.Collections.Generic;

namespace PrimeWorks.CommonData
{
	/// <summary>
	/// The kinds of objects in the site database.
	/// </summary>
	public enum ObjectType
	{
		Site,
		Root
	}

	public class PWObject
	{
		/// <summary>The custom value naming the main site of a virtual site.</summary>
		public const string MAIN_SITE_KEY = "MainSite";

		private string m_strName;
		private ObjectType m_enType;
		private PWObject m_objParent;
		private string m_strPhoneNumber = "";
		private string m_strLoggerFamily = "";
		private Dictionary<string, string> m_objCustomValues = new Dictionary<string, string>();
		private List<PWObject> m_arChildren = new List<PWObject>();

		/// <summary>
		/// Creates the object and adds it to its parent's children (when there is a parent).
		/// </summary>
		public PWObject(string a_strName, ObjectType a_enType, PWObject a_objParent)
		{
			m_strName = a_strName;
			m_enType = a_enType;
			m_objParent = a_objParent;
			if (a_objParent != null)
				a_objParent.m_arChildren.Add(this);
		}

		public string Name { get { return m_strName; } }

		public ObjectType Type { get { return m_enType; } }

		/// <summary>The objects under this one (the sites, for the root).</summary>
		public List<PWObject> Children { get { return m_arChildren; } }

		/// <summary>The logger's phone number; "" for none (a virtual site has none).</summary>
		public string PhoneNumber
		{
			get { return m_strPhoneNumber; }
			set { m_strPhoneNumber = value == null ? "" : value; }
		}

		/// <summary>The logger family of the site's configuration, e.g. "WMR".</summary>
		public string LoggerFamily
		{
			get { return m_strLoggerFamily; }
			set { m_strLoggerFamily = value == null ? "" : value; }
		}

		/// <summary>Named values kept with the site (e.g. "MainSite").</summary>
		public Dictionary<string, string> CustomValues { get { return m_objCustomValues; } }

		/// <summary>
		/// The main site of a virtual site: the sibling named by the "MainSite" custom value. Any
		/// other object (a main site, or a virtual site whose main site is gone) returns itself.
		/// </summary>
		public PWObject GetAssociatedSite()
		{
			string strMainSite;
			if (m_objParent != null && m_objCustomValues.TryGetValue(MAIN_SITE_KEY, out strMainSite)
				&& !string.Equals(strMainSite, m_strName, StringComparison.OrdinalIgnoreCase))
			{
				foreach (PWObject objSibling in m_objParent.Children.ToArray())
				{
					if (string.Equals(objSibling.Name, strMainSite, StringComparison.OrdinalIgnoreCase))
						return objSibling;
				}
			}
			return this;
		}

		public override string ToString()
		{
			return m_strName;
		}
	}
}
