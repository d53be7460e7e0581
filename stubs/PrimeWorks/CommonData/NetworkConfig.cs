// Stand-in for the PrimeWorks host's data classes (PrimeWorks.CommonData): the GSM networks a logger
// can use, each with the number of its XMS service, read from the [Networks] section of the settings
// file (one line "Name=number" per network).
using System;
using System.Collections.Generic;
using System.IO;
using Valmebex.Utilities;

namespace PrimeWorks.CommonData
{
	public class NetworkConfig
	{
		/// <summary>
		/// A GSM network and its XMS number.
		/// </summary>
		public class Network
		{
			private string m_strName;
			private string m_strPhoneNumber;

			public Network(string a_strName, string a_strPhoneNumber)
			{
				m_strName = a_strName;
				m_strPhoneNumber = a_strPhoneNumber;
			}

			public string Name { get { return m_strName; } }

			/// <summary>The number of the network's XMS service.</summary>
			public string PhoneNumber { get { return m_strPhoneNumber; } }

			public override string ToString()
			{
				return m_strName;
			}
		}

		private Network[] m_arNetworks;

		/// <summary>
		/// Reads the networks from the settings file. With none there, one network named "Default"
		/// with no number is offered, so the list is never empty.
		/// </summary>
		public NetworkConfig()
		{
			List<Network> arNetworks = new List<Network>();
			foreach (KeyValuePair<string, string> objPair in ReadSection("Networks"))
				arNetworks.Add(new Network(objPair.Key, objPair.Value));
			if (arNetworks.Count == 0)
				arNetworks.Add(new Network("Default", ""));
			m_arNetworks = arNetworks.ToArray();
		}

		/// <summary>
		/// The networks, the same objects on every call.
		/// </summary>
		public Network[] GetNetworks()
		{
			return m_arNetworks;
		}

		/// <summary>
		/// The network of that name (one of GetNetworks), or null.
		/// </summary>
		public Network FindByName(string a_strName)
		{
			foreach (Network objNetwork in m_arNetworks)
			{
				if (string.Equals(objNetwork.Name, a_strName, StringComparison.OrdinalIgnoreCase))
					return objNetwork;
			}
			return null;
		}

		/// <summary>
		/// The "key=value" lines of one section of the settings file, in file order.
		/// </summary>
		private static List<KeyValuePair<string, string>> ReadSection(string a_strSection)
		{
			List<KeyValuePair<string, string>> arLines = new List<KeyValuePair<string, string>>();
			string strFile = ConfigFile.FileName;
			if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
				return arLines;

			bool blnInSection = false;
			foreach (string strRawLine in File.ReadAllLines(strFile))
			{
				string strLine = strRawLine.Trim();
				if (strLine.Length == 0 || strLine.StartsWith(";"))
					continue;
				if (strLine.StartsWith("[") && strLine.EndsWith("]"))
				{
					// Only the first section of that name counts, as for ConfigFile.
					if (blnInSection)
						break;
					blnInSection = string.Equals(strLine.Substring(1, strLine.Length - 2).Trim(), a_strSection, StringComparison.OrdinalIgnoreCase);
					continue;
				}
				int intEquals = strLine.IndexOf('=');
				if (blnInSection && intEquals > 0)
					arLines.Add(new KeyValuePair<string, string>(strLine.Substring(0, intEquals).Trim(), strLine.Substring(intEquals + 1).Trim()));
			}
			return arLines;
		}
	}
}
