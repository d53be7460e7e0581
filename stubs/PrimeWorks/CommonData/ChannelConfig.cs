// Stand-in for the PrimeWorks host's data classes (PrimeWorks.CommonData): the base of a logger's
// channel configuration. Values are kept by property name against an accepted baseline, so that
// derived channel classes get change tracking and XML for every property they store here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PrimeWorks.CommonData
{
	/// <summary>
	/// Named values against an accepted baseline: the store behind LoggerConfig and ChannelConfig.
	/// </summary>
	public abstract class ConfigValues
	{
		private Dictionary<string, object> m_objValues = new Dictionary<string, object>();
		private Dictionary<string, object> m_objBaseline = new Dictionary<string, object>();

		protected T GetValue<T>(string a_strName, T a_objDefault)
		{
			object objValue;
			if (!m_objValues.TryGetValue(a_strName, out objValue) || objValue == null)
				return a_objDefault;
			return objValue is T ? (T)objValue : (T)Convert.ChangeType(objValue, typeof(T), CultureInfo.InvariantCulture);
		}

		protected void SetValue(string a_strName, object a_objValue)
		{
			m_objValues[a_strName] = a_objValue;
		}

		/// <summary>
		/// The current values become the baseline that RejectChanges returns to.
		/// </summary>
		public void AcceptChanges()
		{
			m_objBaseline = new Dictionary<string, object>(m_objValues);
		}

		public void RejectChanges()
		{
			m_objValues = new Dictionary<string, object>(m_objBaseline);
		}

		/// <summary>
		/// The names of the values that differ from the baseline.
		/// </summary>
		public List<string> GetModifiedNames()
		{
			return ValueStore.Modified(m_objValues, m_objBaseline);
		}

		internal void WriteValues(XmlElement a_objParent)
		{
			ValueStore.Write(a_objParent, m_objValues);
		}

		/// <summary>
		/// Replaces the values with those of the element and accepts them.
		/// </summary>
		internal void ReadValues(XmlElement a_objParent)
		{
			m_objValues = ValueStore.Read(a_objParent);
			AcceptChanges();
		}
	}

	public class ChannelConfig : ConfigValues
	{
		/// <summary>
		/// The channel's identifier, "Channel_A" for index 0, "Channel_B" for index 1.
		/// </summary>
		public string ID
		{
			get { return GetValue("ID", ""); }
			set { SetValue("ID", value); }
		}

		public static string IndexToID(int a_intIndex)
		{
			return "Channel_" + (char)('A' + a_intIndex);
		}
	}

	/// <summary>
	/// Writes and reads a set of named values as XML elements carrying their type.
	/// </summary>
	internal static class ValueStore
	{
		public static List<string> Modified(Dictionary<string, object> a_objValues, Dictionary<string, object> a_objBaseline)
		{
			List<string> arNames = new List<string>();
			foreach (KeyValuePair<string, object> objPair in a_objValues)
			{
				object objOld;
				if (!a_objBaseline.TryGetValue(objPair.Key, out objOld) || !Equals(objOld, objPair.Value))
					arNames.Add(objPair.Key);
			}
			foreach (string strName in a_objBaseline.Keys)
			{
				if (!a_objValues.ContainsKey(strName))
					arNames.Add(strName);
			}
			return arNames;
		}

		public static void Write(XmlElement a_objParent, Dictionary<string, object> a_objValues)
		{
			foreach (KeyValuePair<string, object> objPair in a_objValues)
			{
				if (objPair.Value == null || a_objParent[objPair.Key] != null)
					continue;
				XmlElement objElement = a_objParent.OwnerDocument.CreateElement(objPair.Key);
				objElement.SetAttribute("type", objPair.Value.GetType().FullName);
				objElement.InnerText = objPair.Value is DateTime
					? ((DateTime)objPair.Value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)
					: Convert.ToString(objPair.Value, CultureInfo.InvariantCulture);
				a_objParent.AppendChild(objElement);
			}
		}

		public static Dictionary<string, object> Read(XmlElement a_objParent)
		{
			Dictionary<string, object> objValues = new Dictionary<string, object>();
			foreach (XmlNode objNode in a_objParent.ChildNodes)
			{
				XmlElement objElement = objNode as XmlElement;
				if (objElement == null || !objElement.HasAttribute("type"))
					continue;
				Type objType = Type.GetType(objElement.GetAttribute("type"));
				objValues[objElement.Name] = objType == typeof(DateTime)
					? DateTime.ParseExact(objElement.InnerText, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)
					: Convert.ChangeType(objElement.InnerText, objType, CultureInfo.InvariantCulture);
			}
			return objValues;
		}
	}
}
