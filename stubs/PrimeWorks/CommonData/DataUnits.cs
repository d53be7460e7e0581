// Stand-in for the PrimeWorks host's data classes (PrimeWorks.CommonData): the units of logged data
// (DataUnitsEnum / DataUnitsType), each with its short name and its factor to the base unit of its
// kind - litres per second for flow, litres for volume - and the lists the unit combo boxes offer.
using System;
using System.Collections;

namespace PrimeWorks.CommonData
{
	public enum DataUnitsEnum : int
	{
		UnInitialized = 0,
		unNotSelected = 1,
		Free_Litres_Per_Sec = 10,
		Litres_Per_Min = 11,
		Litres_Per_Hour = 12,
		Cubic_Metres_Per_Hour = 13,
		Megalitres_Per_Day = 14,
		Litres = 20,
		Cubic_Metres = 21,
		Megalitres = 22
	}

	/// <summary>
	/// What a logged channel records: flow rates (and the minimum night flow, also a rate) or flow
	/// totals (volumes).
	/// </summary>
	public enum LoggingFunctionEnum
	{
		FlowRate,
		FlowTotal,
		MinimumNightFlow
	}

	public class DataUnitsType
	{
		private static readonly DataUnitsEnum[] s_arFlowUnits = new DataUnitsEnum[] {
			DataUnitsEnum.Free_Litres_Per_Sec, DataUnitsEnum.Litres_Per_Min, DataUnitsEnum.Litres_Per_Hour,
			DataUnitsEnum.Cubic_Metres_Per_Hour, DataUnitsEnum.Megalitres_Per_Day };

		private static readonly DataUnitsEnum[] s_arVolumeUnits = new DataUnitsEnum[] {
			DataUnitsEnum.Litres, DataUnitsEnum.Cubic_Metres, DataUnitsEnum.Megalitres };

		private DataUnitsEnum m_enUnits;

		public DataUnitsType(DataUnitsEnum a_enUnits)
		{
			m_enUnits = a_enUnits;
		}

		public DataUnitsEnum DataUnitsEnum { get { return m_enUnits; } }

		/// <summary>"l/s", "l/min", "l/h", "m3/h", "Ml/d", "l", "m3", "Ml"; "" for no unit.</summary>
		public string ShortDescription
		{
			get
			{
				switch (m_enUnits)
				{
					case DataUnitsEnum.Free_Litres_Per_Sec: return "l/s";
					case DataUnitsEnum.Litres_Per_Min: return "l/min";
					case DataUnitsEnum.Litres_Per_Hour: return "l/h";
					case DataUnitsEnum.Cubic_Metres_Per_Hour: return "m3/h";
					case DataUnitsEnum.Megalitres_Per_Day: return "Ml/d";
					case DataUnitsEnum.Litres: return "l";
					case DataUnitsEnum.Cubic_Metres: return "m3";
					case DataUnitsEnum.Megalitres: return "Ml";
					default: return "";
				}
			}
		}

		/// <summary>
		/// The value of one of this unit in the base unit of its kind: litres per second for flow,
		/// litres for volume (1 for no unit).
		/// </summary>
		public double Factor
		{
			get
			{
				switch (m_enUnits)
				{
					case DataUnitsEnum.Litres_Per_Min: return 1.0 / 60.0;
					case DataUnitsEnum.Litres_Per_Hour: return 1.0 / 3600.0;
					case DataUnitsEnum.Cubic_Metres_Per_Hour: return 1000.0 / 3600.0;
					case DataUnitsEnum.Megalitres_Per_Day: return 1000000.0 / 86400.0;
					case DataUnitsEnum.Cubic_Metres: return 1000.0;
					case DataUnitsEnum.Megalitres: return 1000000.0;
					default: return 1.0;
				}
			}
		}

		/// <summary>
		/// The units of the same kind as a_objDefault (or, for no unit, of the kind the function
		/// records), a_objDefault first, each as a DataUnitsType.
		/// </summary>
		public static ArrayList GetConvertableUnits(LoggingFunctionEnum a_enFunction, DataUnitsType a_objDefault)
		{
			DataUnitsEnum[] arKind;
			if (a_objDefault != null && Array.IndexOf(s_arVolumeUnits, a_objDefault.DataUnitsEnum) >= 0)
				arKind = s_arVolumeUnits;
			else if (a_objDefault != null && Array.IndexOf(s_arFlowUnits, a_objDefault.DataUnitsEnum) >= 0)
				arKind = s_arFlowUnits;
			else
				arKind = a_enFunction == LoggingFunctionEnum.FlowTotal ? s_arVolumeUnits : s_arFlowUnits;

			ArrayList arUnits = new ArrayList();
			if (a_objDefault != null && Array.IndexOf(arKind, a_objDefault.DataUnitsEnum) >= 0)
				arUnits.Add(new DataUnitsType(a_objDefault.DataUnitsEnum));
			foreach (DataUnitsEnum enUnits in arKind)
			{
				if (a_objDefault == null || enUnits != a_objDefault.DataUnitsEnum)
					arUnits.Add(new DataUnitsType(enUnits));
			}
			return arUnits;
		}

		public override bool Equals(object obj)
		{
			DataUnitsType objOther = obj as DataUnitsType;
			return objOther != null && objOther.m_enUnits == m_enUnits;
		}

		public override int GetHashCode()
		{
			return (int)m_enUnits;
		}

		public override string ToString()
		{
			return ShortDescription;
		}
	}
}
