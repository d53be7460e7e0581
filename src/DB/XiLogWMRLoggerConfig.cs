using System;
using System.Globalization;
using PrimeWorks.CommonData;
using Valmebex.Logger.XiLog.Wmr.UI;

namespace Valmebex.Logger.XiLog.Wmr.DB
{
	/// <summary>
	/// The configuration of a WMR logger and its site. Every value is kept through LoggerConfig, so
	/// AcceptChanges / RejectChanges / GetModifiedProperties and the site's XML cover them all.
	/// A new config holds every value at the default the Program form accepts, accepted as the
	/// baseline, and no channels: WmrDataManager.CreatWMRLoggerConfig adds channels A and B.
	/// </summary>
	public class XiLogWMRLoggerConfig : LoggerConfig
	{
		/// <summary>The date the time-of-day values are kept on (the date the time pickers use).</summary>
		internal static readonly DateTime TIME_BASE_DATE = new DateTime(2000, 1, 1);

		/// <summary>
		/// A config with every value at its default, accepted as the baseline, and no channels.
		/// </summary>
		public XiLogWMRLoggerConfig()
		{
			// Setting every default here puts it in the baseline, so a form writing the same value
			// back does not count as a change (and sends no text).
			SiteName = "";
			PhoneNumber = "";
			LoggerFamily = WmrDataManager.WMR_NAME;

			VirtualSiteName = "";
			HasVirtualSite = false;
			SerialNumber = "";
			SoftwareVersion = "";
			HardwareVersion = "";
			LoggerDescription = "";
			Notes = "";

			ChangeAlarmValue = false;
			CableCutAlarmTrigger = 0;
			CableCutAlarmText = "";
			DoorAlarmText = "";
			CommisionModeAlarmText = "";

			SyncGSM = false;
			GMTOffset = 0;
			AlarmNumber = "";
			HostNumber = "";
			Network = "";
			useXMS = false;
			ReportType = (int)MessageFormat.MessageFormatEnum.Format1;
			MessageTransmitTime = TIME_BASE_DATE.AddHours(7);
			MessageReceiveTime = TIME_BASE_DATE.AddHours(10);
			MinFlowRateWindow = TIME_BASE_DATE.AddHours(2);
			Period = (int)TransmitPeriod.MessageTransmitTimePeriod.Daily;
			Day = 1;
			EnableSMSReceipt = true;
			SMSReportFlag = 1;
			CommissioningModeOn = false;

			SensorType = (int)WmrSensorType.SensorEnum.sensNoSensor;
			FlowRateUnits = (int)DataUnitsEnum.Free_Litres_Per_Sec;
			FlowTotalUnits = (int)DataUnitsEnum.Cubic_Metres;
			MeterNumberA = "";
			MeterNumberB = "";
			EnableHighAlarmA = false;
			EnableLowAlarmA = false;
			EnableHighAlarmB = false;
			EnableLowAlarmB = false;
			HighAlarmA = 0f;
			LowAlarmA = 0f;
			HighAlarmB = 0f;
			LowAlarmB = 0f;

			AcceptChanges();
		}

		#region LoggerConfig overrides

		/// <summary>
		/// The channels loaded from XML are WMR channels.
		/// </summary>
		protected override ChannelConfig CreateChannel()
		{
			return new XiLogWMRChannelConfig();
		}

		#endregion

		#region Methods

		/// <summary>
		/// True when the logger's software version (e.g. "2.11") is 2.11 or later; such loggers have
		/// the alarm settings. An empty or unreadable version is false.
		/// </summary>
		public bool IsVersion2_11orGreater()
		{
			string strVersion = SoftwareVersion;
			if (strVersion == null)
				return false;
			// The version is written with ToString("F2"), which may use a decimal comma.
			strVersion = strVersion.Trim().Replace(',', '.');
			decimal decVersion;
			if (!decimal.TryParse(strVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out decVersion))
				return false;
			return decVersion >= 2.11m;
		}

		#endregion

		#region Site

		/// <summary>The name of the virtual site that channel B is filed under (dual site sensor).</summary>
		public string VirtualSiteName
		{
			get { return GetValue("VirtualSiteName", ""); }
			set { SetValue("VirtualSiteName", value); }
		}

		/// <summary>True when channel B is filed under a virtual site (sensor type dual site).</summary>
		public bool HasVirtualSite
		{
			get { return GetValue("HasVirtualSite", false); }
			set { SetValue("HasVirtualSite", value); }
		}

		/// <summary>The meter reference of channel A.</summary>
		public string MeterNumberA
		{
			get { return GetValue("MeterNumberA", ""); }
			set { SetValue("MeterNumberA", value); }
		}

		/// <summary>The meter reference of channel B.</summary>
		public string MeterNumberB
		{
			get { return GetValue("MeterNumberB", ""); }
			set { SetValue("MeterNumberB", value); }
		}

		/// <summary>The sensor type, an int WmrSensorType.SensorEnum.</summary>
		public int SensorType
		{
			get { return GetValue("SensorType", (int)WmrSensorType.SensorEnum.sensNoSensor); }
			set { SetValue("SensorType", value); }
		}

		/// <summary>The units of flow rates and alarm levels, an int DataUnitsEnum.</summary>
		public int FlowRateUnits
		{
			get { return GetValue("FlowRateUnits", (int)DataUnitsEnum.Free_Litres_Per_Sec); }
			set { SetValue("FlowRateUnits", value); }
		}

		/// <summary>The units of the flow total register, an int DataUnitsEnum.</summary>
		public int FlowTotalUnits
		{
			get { return GetValue("FlowTotalUnits", (int)DataUnitsEnum.Cubic_Metres); }
			set { SetValue("FlowTotalUnits", value); }
		}

		/// <summary>Free text the logger reported (NTS).</summary>
		public string Notes
		{
			get { return GetValue("Notes", ""); }
			set { SetValue("Notes", value); }
		}

		#endregion

		#region Flow alarms

		/// <summary>High flow alarm on channel A.</summary>
		public bool EnableHighAlarmA
		{
			get { return GetValue("EnableHighAlarmA", false); }
			set { SetValue("EnableHighAlarmA", value); }
		}

		/// <summary>Low flow alarm on channel A.</summary>
		public bool EnableLowAlarmA
		{
			get { return GetValue("EnableLowAlarmA", false); }
			set { SetValue("EnableLowAlarmA", value); }
		}

		/// <summary>High flow alarm on channel B.</summary>
		public bool EnableHighAlarmB
		{
			get { return GetValue("EnableHighAlarmB", false); }
			set { SetValue("EnableHighAlarmB", value); }
		}

		/// <summary>Low flow alarm on channel B.</summary>
		public bool EnableLowAlarmB
		{
			get { return GetValue("EnableLowAlarmB", false); }
			set { SetValue("EnableLowAlarmB", value); }
		}

		/// <summary>High flow alarm level of channel A, in FlowRateUnits.</summary>
		public float HighAlarmA
		{
			get { return GetValue("HighAlarmA", 0f); }
			set { SetValue("HighAlarmA", value); }
		}

		/// <summary>Low flow alarm level of channel A, in FlowRateUnits.</summary>
		public float LowAlarmA
		{
			get { return GetValue("LowAlarmA", 0f); }
			set { SetValue("LowAlarmA", value); }
		}

		/// <summary>High flow alarm level of channel B, in FlowRateUnits.</summary>
		public float HighAlarmB
		{
			get { return GetValue("HighAlarmB", 0f); }
			set { SetValue("HighAlarmB", value); }
		}

		/// <summary>Low flow alarm level of channel B, in FlowRateUnits.</summary>
		public float LowAlarmB
		{
			get { return GetValue("LowAlarmB", 0f); }
			set { SetValue("LowAlarmB", value); }
		}

		#endregion

		#region Alarm texts

		/// <summary>True when programming is to write the alarm texts (ALT) to the logger.</summary>
		public bool ChangeAlarmValue
		{
			get { return GetValue("ChangeAlarmValue", false); }
			set { SetValue("ChangeAlarmValue", value); }
		}

		/// <summary>Cable cut alarm trigger: 1 high, 0 low.</summary>
		public byte CableCutAlarmTrigger
		{
			get { return GetValue("CableCutAlarmTrigger", (byte)0); }
			set { SetValue("CableCutAlarmTrigger", value); }
		}

		/// <summary>The text the logger sends for a cable cut alarm.</summary>
		public string CableCutAlarmText
		{
			get { return GetValue("CableCutAlarmText", ""); }
			set { SetValue("CableCutAlarmText", value); }
		}

		/// <summary>The text the logger sends for a door alarm.</summary>
		public string DoorAlarmText
		{
			get { return GetValue("DoorAlarmText", ""); }
			set { SetValue("DoorAlarmText", value); }
		}

		/// <summary>The text the logger sends when commissioning mode is on.</summary>
		public string CommisionModeAlarmText
		{
			get { return GetValue("CommisionModeAlarmText", ""); }
			set { SetValue("CommisionModeAlarmText", value); }
		}

		#endregion

		#region Logger details

		/// <summary>True: the logger sets its clock from the GSM network; false: from this PC.</summary>
		public bool SyncGSM
		{
			get { return GetValue("SyncGSM", false); }
			set { SetValue("SyncGSM", value); }
		}

		/// <summary>The logger's offset from GMT in hours.</summary>
		public int GMTOffset
		{
			get { return GetValue("GMTOffset", 0); }
			set { SetValue("GMTOffset", value); }
		}

		/// <summary>The number the logger sends its alarms to (MobileNumber of BOP).</summary>
		public string AlarmNumber
		{
			get { return GetValue("AlarmNumber", ""); }
			set { SetValue("AlarmNumber", value); }
		}

		/// <summary>The number the logger sends its reports to.</summary>
		public string HostNumber
		{
			get { return GetValue("HostNumber", ""); }
			set { SetValue("HostNumber", value); }
		}

		/// <summary>The name of the GSM network (NetworkConfig) used for XMS.</summary>
		public string Network
		{
			get { return GetValue("Network", ""); }
			set { SetValue("Network", value); }
		}

		/// <summary>True when reports go through the network's XMS number.</summary>
		public bool useXMS
		{
			get { return GetValue("useXMS", false); }
			set { SetValue("useXMS", value); }
		}

		/// <summary>The report format, an int MessageFormat.MessageFormatEnum.</summary>
		public int ReportType
		{
			get { return GetValue("ReportType", (int)MessageFormat.MessageFormatEnum.Format1); }
			set { SetValue("ReportType", value); }
		}

		/// <summary>When the logger sends its report (time of day).</summary>
		public DateTime MessageTransmitTime
		{
			get { return GetValue("MessageTransmitTime", TIME_BASE_DATE.AddHours(7)); }
			set { SetValue("MessageTransmitTime", value); }
		}

		/// <summary>When the logger listens for texts (time of day).</summary>
		public DateTime MessageReceiveTime
		{
			get { return GetValue("MessageReceiveTime", TIME_BASE_DATE.AddHours(10)); }
			set { SetValue("MessageReceiveTime", value); }
		}

		/// <summary>The start of the minimum night flow window (time of day).</summary>
		public DateTime MinFlowRateWindow
		{
			get { return GetValue("MinFlowRateWindow", TIME_BASE_DATE.AddHours(2)); }
			set { SetValue("MinFlowRateWindow", value); }
		}

		/// <summary>The transmit period, an int TransmitPeriod.MessageTransmitTimePeriod.</summary>
		public int Period
		{
			get { return GetValue("Period", (int)TransmitPeriod.MessageTransmitTimePeriod.Daily); }
			set { SetValue("Period", value); }
		}

		/// <summary>The day of the month the logger sends on (monthly period), 1 to 28.</summary>
		public int Day
		{
			get { return GetValue("Day", 1); }
			set { SetValue("Day", value); }
		}

		/// <summary>True when the logger accepts settings by text.</summary>
		public bool EnableSMSReceipt
		{
			get { return GetValue("EnableSMSReceipt", true); }
			set { SetValue("EnableSMSReceipt", value); }
		}

		/// <summary>The logger's SMS report flag.</summary>
		public int SMSReportFlag
		{
			get { return GetValue("SMSReportFlag", 1); }
			set { SetValue("SMSReportFlag", value); }
		}

		/// <summary>True when the logger is in commissioning mode.</summary>
		public bool CommissioningModeOn
		{
			get { return GetValue("CommissioningModeOn", false); }
			set { SetValue("CommissioningModeOn", value); }
		}

		#endregion

		#region Logger information (read from the logger)

		/// <summary>The logger's serial number.</summary>
		public string SerialNumber
		{
			get { return GetValue("SerialNumber", ""); }
			set { SetValue("SerialNumber", value); }
		}

		/// <summary>The logger's software version, e.g. "2.11".</summary>
		public string SoftwareVersion
		{
			get { return GetValue("SoftwareVersion", ""); }
			set { SetValue("SoftwareVersion", value); }
		}

		/// <summary>The logger's hardware version, e.g. "2.11".</summary>
		public string HardwareVersion
		{
			get { return GetValue("HardwareVersion", ""); }
			set { SetValue("HardwareVersion", value); }
		}

		/// <summary>The logger's description of itself.</summary>
		public string LoggerDescription
		{
			get { return GetValue("LoggerDescription", ""); }
			set { SetValue("LoggerDescription", value); }
		}

		#endregion

	}
}
