using System;
using System.Collections.Generic;
using PrimeWorks.CommonData;

namespace Valmebex.Logger.XiLog.Wmr.DB
{
	/// <summary>
	/// Knows which settings group of the logger each config property is written to. Programming
	/// over the cable writes every group; programming by text sends one text per group that holds
	/// a modified property.
	///
	/// The groups (fields separated by ';', numbers in the invariant culture, flags 1/0, times
	/// HH:mm):
	///   BOP  SiteName; VirtualSiteName; HostNumber; MeterNumberA; MeterNumberB; AlarmNumber
	///   CCD  FlashFire A; FlashFire B; FRM A; FRM B; PIR A; PIR B; SensorType; ReportType;
	///        SMSReportFlag; MinFlowRateWindow
	///   UNT  FlowRateUnits; FlowTotalUnits (int DataUnitsEnum)
	///   ALR  EnableHighAlarmA; HighAlarmA; EnableLowAlarmA; LowAlarmA;
	///        EnableHighAlarmB; HighAlarmB; EnableLowAlarmB; LowAlarmB (levels in FlowRateUnits)
	///   MTT  MessageTransmitTime; Period; Day
	///   MRT  MessageReceiveTime
	///   SYN  SyncGSM; GMTOffset
	///   SMS  EnableSMSReceipt; useXMS; Network
	///   FLI0 / FLI1  channel (0 / 1); MeterFlowIndex of channel A / B (the FLI fields)
	///   ALT  CableCutAlarmTrigger; CableCutAlarmText; DoorAlarmText; CommisionModeAlarmText
	///        (only when ChangeAlarmValue)
	///   COM  CommissioningModeOn (written through WmrLogger.SetCommissioningMode)
	///   LDT  the logger's clock, yyyy-MM-dd HH:mm:ss (cable only, unless SyncGSM)
	/// Read back only: LGI HardwareVersion; SoftwareVersion; LoggerDescription; SerialNumber,
	/// and NTS Notes.
	/// </summary>
	public static class XiLogWmrPropertyChecker
	{
		internal const string GROUP_BOP = "BOP";
		internal const string GROUP_CCD = "CCD";
		internal const string GROUP_UNT = "UNT";
		internal const string GROUP_ALR = "ALR";
		internal const string GROUP_MTT = "MTT";
		internal const string GROUP_MRT = "MRT";
		internal const string GROUP_SYN = "SYN";
		internal const string GROUP_SMS = "SMS";
		internal const string GROUP_FLI_A = "FLI0";
		internal const string GROUP_FLI_B = "FLI1";
		internal const string GROUP_ALT = "ALT";
		internal const string GROUP_COM = "COM";
		internal const string GROUP_LDT = "LDT";
		internal const string GROUP_LGI = "LGI";
		internal const string GROUP_NTS = "NTS";

		/// <summary>
		/// The groups that hold config properties, in the order they are written (LDT, which
		/// holds no property, is written after them, before ALT and COM).
		/// </summary>
		internal static readonly string[] PROPERTY_GROUPS = new string[] {
			GROUP_BOP, GROUP_CCD, GROUP_UNT, GROUP_ALR, GROUP_MTT, GROUP_MRT, GROUP_SYN, GROUP_SMS,
			GROUP_FLI_A, GROUP_FLI_B, GROUP_ALT, GROUP_COM };

		private static readonly Dictionary<string, string> s_objPropertyGroups = CreatePropertyGroups();

		private static Dictionary<string, string> CreatePropertyGroups()
		{
			string strChannelA = ChannelConfig.IndexToID(0) + ".";
			string strChannelB = ChannelConfig.IndexToID(1) + ".";
			Dictionary<string, string> objGroups = new Dictionary<string, string>();

			Add(objGroups, GROUP_BOP, "SiteName", "VirtualSiteName", "HostNumber", "MeterNumberA", "MeterNumberB", "AlarmNumber");
			// FCAL is not sent itself; FRM and PIR are worked out from it.
			Add(objGroups, GROUP_CCD, strChannelA + "FlashFire", strChannelB + "FlashFire", strChannelA + "FRM", strChannelB + "FRM",
				strChannelA + "PIR", strChannelB + "PIR", strChannelA + "FCAL", strChannelB + "FCAL",
				"SensorType", "ReportType", "SMSReportFlag", "MinFlowRateWindow");
			Add(objGroups, GROUP_UNT, "FlowRateUnits", "FlowTotalUnits");
			Add(objGroups, GROUP_ALR, "EnableHighAlarmA", "HighAlarmA", "EnableLowAlarmA", "LowAlarmA",
				"EnableHighAlarmB", "HighAlarmB", "EnableLowAlarmB", "LowAlarmB");
			Add(objGroups, GROUP_MTT, "MessageTransmitTime", "Period", "Day");
			Add(objGroups, GROUP_MRT, "MessageReceiveTime");
			Add(objGroups, GROUP_SYN, "SyncGSM", "GMTOffset");
			Add(objGroups, GROUP_SMS, "EnableSMSReceipt", "useXMS", "Network");
			Add(objGroups, GROUP_FLI_A, strChannelA + "MeterFlowIndex");
			Add(objGroups, GROUP_FLI_B, strChannelB + "MeterFlowIndex");
			Add(objGroups, GROUP_ALT, "ChangeAlarmValue", "CableCutAlarmTrigger", "CableCutAlarmText", "DoorAlarmText", "CommisionModeAlarmText");
			Add(objGroups, GROUP_COM, "CommissioningModeOn");
			return objGroups;
		}

		private static void Add(Dictionary<string, string> a_objGroups, string a_strGroup, params string[] a_arrProperties)
		{
			foreach (string strProperty in a_arrProperties)
				a_objGroups.Add(strProperty, a_strGroup);
		}

		/// <summary>
		/// The settings group a property is written to, or null for a property the logger does not
		/// hold (e.g. PhoneNumber, the logger information, a channel's ID).
		/// </summary>
		private static string GetGroup(string a_strProperty)
		{
			string strGroup;
			return a_strProperty != null && s_objPropertyGroups.TryGetValue(a_strProperty, out strGroup) ? strGroup : null;
		}

		/// <summary>
		/// The groups holding at least one of the properties, in writing order.
		/// </summary>
		internal static List<string> GetModifiedGroups(IEnumerable<string> a_objModified)
		{
			List<string> arGroups = new List<string>();
			if (a_objModified == null)
				return arGroups;
			List<string> arFound = new List<string>();
			foreach (string strProperty in a_objModified)
			{
				string strGroup = GetGroup(strProperty);
				if (strGroup != null && !arFound.Contains(strGroup))
					arFound.Add(strGroup);
			}
			foreach (string strGroup in PROPERTY_GROUPS)
			{
				if (arFound.Contains(strGroup))
					arGroups.Add(strGroup);
			}
			return arGroups;
		}

		/// <summary>
		/// True when any of the modified properties is one that is sent to the logger by text;
		/// otherwise remote programming has nothing to send.
		/// </summary>
		/// <param name="a_objModified">The config's GetModifiedProperties().</param>
		public static bool SendMessageTransmitTime(ModifiedProperties a_objModified)
		{
			return GetModifiedGroups(a_objModified).Count > 0;
		}
	}
}
