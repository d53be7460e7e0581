// Stand-in for the PrimeWorks host's data classes (PrimeWorks.CommonData): the base of every logger
// configuration. Values are kept by property name against an accepted baseline, which gives derived
// configurations change tracking (GetModifiedProperties) and XML (CreateXmlDoc / LoadXMLData) for
// every property they store here, channels included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Valmebex.Utilities;

namespace PrimeWorks.CommonData
{
	/// <summary>
	/// The names of the properties changed since the last AcceptChanges. A channel's property is
	/// named with its channel ID first, e.g. "Channel_B.FRM".
	/// </summary>
	public class ModifiedProperties : List<string>
	{
	}

	public class LoggerConfig : ConfigValues
	{
		private ArrayList m_arChannels = new ArrayList();

		public string SiteName
		{
			get { return GetValue("SiteName", ""); }
			set { SetValue("SiteName", value); }
		}

		public string PhoneNumber
		{
			get { return GetValue("PhoneNumber", ""); }
			set { SetValue("PhoneNumber", value); }
		}

		public string LoggerFamily
		{
			get { return GetValue("LoggerFamily", ""); }
			set { SetValue("LoggerFamily", value); }
		}

		public ArrayList Channels
		{
			get { return m_arChannels; }
		}

		/// <summary>
		/// True when configurations are saved through the remote database ([Database] SaveRemote).
		/// </summary>
		public static bool SaveRemote()
		{
			return new ConfigFile().GetBool("Database", "SaveRemote", true);
		}

		public ModifiedProperties GetModifiedProperties()
		{
			ModifiedProperties objModified = new ModifiedProperties();
			objModified.AddRange(GetModifiedNames());
			foreach (ChannelConfig objChannel in m_arChannels)
			{
				foreach (string strName in objChannel.GetModifiedNames())
					objModified.Add(objChannel.ID + "." + strName);
			}
			return objModified;
		}

		/// <summary>
		/// Used by LoadXMLData to rebuild the channels with the derived channel type.
		/// </summary>
		protected virtual ChannelConfig CreateChannel()
		{
			return new ChannelConfig();
		}

		/// <summary>
		/// Every value as an element named after its property, the channels under "Channels".
		/// </summary>
		public XmlDocument CreateXmlDoc()
		{
			XmlDocument objDoc = new XmlDocument();
			XmlElement objRoot = objDoc.CreateElement("LoggerConfig");
			objRoot.SetAttribute("type", GetType().FullName);
			objDoc.AppendChild(objRoot);

			// The family, name and number are written even when they were never set.
			Dictionary<string, object> objNamed = new Dictionary<string, object>();
			objNamed["SiteName"] = SiteName;
			objNamed["PhoneNumber"] = PhoneNumber;
			objNamed["LoggerFamily"] = LoggerFamily;
			ValueStore.Write(objRoot, objNamed);
			WriteValues(objRoot);

			XmlElement objChannels = objDoc.CreateElement("Channels");
			objRoot.AppendChild(objChannels);
			foreach (ChannelConfig objChannel in m_arChannels)
			{
				XmlElement objElement = objDoc.CreateElement("Channel");
				objChannel.WriteValues(objElement);
				objChannels.AppendChild(objElement);
			}
			return objDoc;
		}

		/// <summary>
		/// Replaces every value and channel with those of the document and accepts them.
		/// </summary>
		public void LoadXMLData(XmlDocument a_objDoc)
		{
			ReadValues(a_objDoc.DocumentElement);
			m_arChannels.Clear();
			XmlElement objChannels = a_objDoc.DocumentElement["Channels"];
			if (objChannels != null)
			{
				foreach (XmlNode objNode in objChannels.ChildNodes)
				{
					if (objNode is XmlElement)
					{
						ChannelConfig objChannel = CreateChannel();
						objChannel.ReadValues((XmlElement)objNode);
						m_arChannels.Add(objChannel);
					}
				}
			}
		}
	}
}
