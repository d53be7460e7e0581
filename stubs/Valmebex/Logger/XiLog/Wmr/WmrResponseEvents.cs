// Stand-in for the WMR logger (a device) and its comms library: the events WmrLogger raises when
// a logger's text arrives (see WmrLogger.ReceiveSMS), their delegates and their arguments.
using System;

namespace Valmebex.Logger.XiLog.Wmr
{
	#region Delegates

	/// <summary>An alarm text (ALM) arrived.</summary>
	public delegate void AlarmResponseReceivedHandler(object sender, AlarmResponseEventArgs e);
	/// <summary>A report text (RPT) arrived.</summary>
	public delegate void _10BitWMRMessageResponseReceivedHandler(object sender, _10BitWMRMessageResponseEventArgs e);
	/// <summary>A basic operating parameters text (BOP) arrived.</summary>
	public delegate void BasicOperatingParametersResponseReceivedHandler(object sender, BasicOperatingParametersResponseEventArgs e);
	/// <summary>A channel configuration text (CCD) arrived.</summary>
	public delegate void ChannelConfigurationDigitalResponseReceivedHandler(object sender, ChannelConfigurationDigitalResponseEventArgs e);
	/// <summary>A flow index text (FLI) arrived.</summary>
	public delegate void FlowIndexResponseReceivedHandler(object sender, FlowIndexResponseEventArgs e);
	/// <summary>A logger date and time text (LDT) arrived.</summary>
	public delegate void LoggerDateTimeResponseReceivedHandler(object sender, LoggerDateTimeResponseEventArgs e);
	/// <summary>A logger information text (LGI) arrived.</summary>
	public delegate void LoggerInformationResponseReceivedHandler(object sender, LoggerInformationResponseEventArgs e);
	/// <summary>A message receive time text (MRT) arrived.</summary>
	public delegate void MessageReceiveTimeResponseReceivedHandler(object sender, MessageReceiveTimeResponseEventArgs e);
	/// <summary>A message transmit time text (MTT) arrived.</summary>
	public delegate void MessageTransmitTimeResponseReceivedHandler(object sender, MessageTransmitTimeResponseEventArgs e);
	/// <summary>A notes text (NTS) arrived.</summary>
	public delegate void NotesResponseReceivedHandler(object sender, StringResponseEventArgs e);
	/// <summary>A signal test started text (SGT) arrived.</summary>
	public delegate void SignalTestResponseReceivedHandler(object sender, SignalTestResponseEventArgs e);
	/// <summary>A signal test results text (SGR) arrived.</summary>
	public delegate void SignalTestResultsResponseReceivedHandler(object sender, SignalTestResultsResponseEventArgs e);

	#endregion

	/// <summary>
	/// What every response carries: the number of the logger that sent it.
	/// </summary>
	public abstract class WmrResponseEventArgs : EventArgs
	{
		private PhoneNumber m_objPhoneNumber;

		protected WmrResponseEventArgs(PhoneNumber a_objPhoneNumber)
		{
			m_objPhoneNumber = a_objPhoneNumber;
		}

		/// <summary>
		/// The sender's number.
		/// </summary>
		public PhoneNumber PhoneNumber
		{
			get { return m_objPhoneNumber; }
		}
	}

	/// <summary>
	/// ALM: an alarm, when it happened, the value that raised it and the limit it crossed.
	/// </summary>
	public class AlarmResponseEventArgs : WmrResponseEventArgs
	{
		private WmrAlarmType.WmrAlarmEnum m_enAlarmType;
		private DateTime m_dtAlarmDateTime;
		private double m_dblValue;
		private double m_dblLimit;
		private string m_strAlarmClearedDescription;

		internal AlarmResponseEventArgs(PhoneNumber a_objPhoneNumber, WmrAlarmType.WmrAlarmEnum a_enAlarmType, DateTime a_dtAlarmDateTime,
			double a_dblValue, double a_dblLimit, string a_strAlarmClearedDescription)
			: base(a_objPhoneNumber)
		{
			m_enAlarmType = a_enAlarmType;
			m_dtAlarmDateTime = a_dtAlarmDateTime;
			m_dblValue = a_dblValue;
			m_dblLimit = a_dblLimit;
			m_strAlarmClearedDescription = a_strAlarmClearedDescription;
		}

		/// <summary>The alarm's kind.</summary>
		public WmrAlarmType.WmrAlarmEnum AlarmType { get { return m_enAlarmType; } }
		/// <summary>When the alarm was raised or cleared.</summary>
		public DateTime AlarmDateTime { get { return m_dtAlarmDateTime; } }
		/// <summary>The value that raised the alarm.</summary>
		public double Value { get { return m_dblValue; } }
		/// <summary>The alarm's limit.</summary>
		public double Limit { get { return m_dblLimit; } }
		/// <summary>The logger's own words about the alarm (may name the channel).</summary>
		public string AlarmClearedDescription { get { return m_strAlarmClearedDescription; } }
	}

	/// <summary>
	/// RPT: a report of logged values of one channel.
	/// </summary>
	public class _10BitWMRMessageResponseEventArgs : WmrResponseEventArgs
	{
		private int m_intChannel;
		private MessageFormat.MessageFormatEnum m_enMessageType;
		private DateTime m_dtStartDateTime;
		private DateTime m_dtEndDateTime;
		private int m_intUnits;
		private int m_intFlowTotalUnits;
		private string m_strMeterNumber;
		private double[] m_arDataValues;

		internal _10BitWMRMessageResponseEventArgs(PhoneNumber a_objPhoneNumber, int a_intChannel, MessageFormat.MessageFormatEnum a_enMessageType,
			DateTime a_dtStartDateTime, DateTime a_dtEndDateTime, int a_intUnits, int a_intFlowTotalUnits, string a_strMeterNumber,
			double[] a_arDataValues)
			: base(a_objPhoneNumber)
		{
			m_intChannel = a_intChannel;
			m_enMessageType = a_enMessageType;
			m_dtStartDateTime = a_dtStartDateTime;
			m_dtEndDateTime = a_dtEndDateTime;
			m_intUnits = a_intUnits;
			m_intFlowTotalUnits = a_intFlowTotalUnits;
			m_strMeterNumber = a_strMeterNumber;
			m_arDataValues = a_arDataValues;
		}

		/// <summary>The channel: 0 is A, 1 is B.</summary>
		public int Channel { get { return m_intChannel; } }
		/// <summary>The report's format (what the values are and their spacing).</summary>
		public MessageFormat.MessageFormatEnum enMessageType { get { return m_enMessageType; } }
		/// <summary>The time of the first value.</summary>
		public DateTime StartDateTime { get { return m_dtStartDateTime; } }
		/// <summary>The end of the reported period.</summary>
		public DateTime EndDateTime { get { return m_dtEndDateTime; } }
		/// <summary>The values' flow units (an int DataUnitsEnum).</summary>
		public int Units { get { return m_intUnits; } }
		/// <summary>The flow total units of the channel (an int DataUnitsEnum).</summary>
		public int FlowTotalUnits { get { return m_intFlowTotalUnits; } }
		/// <summary>The channel's meter number.</summary>
		public string MeterNumber { get { return m_strMeterNumber; } }
		/// <summary>The values, oldest first.</summary>
		public double[] DataValues { get { return m_arDataValues; } }
	}

	/// <summary>
	/// BOP: the site names and the numbers the logger uses.
	/// </summary>
	public class BasicOperatingParametersResponseEventArgs : WmrResponseEventArgs
	{
		private string m_strSiteNameA;
		private string m_strSiteNameB;
		private string m_strHostNumber;
		private string m_strMeterNumberA;
		private string m_strMeterNumberB;
		private string m_strMobileNumber;

		internal BasicOperatingParametersResponseEventArgs(PhoneNumber a_objPhoneNumber, string a_strSiteNameA, string a_strSiteNameB,
			string a_strHostNumber, string a_strMeterNumberA, string a_strMeterNumberB, string a_strMobileNumber)
			: base(a_objPhoneNumber)
		{
			m_strSiteNameA = a_strSiteNameA;
			m_strSiteNameB = a_strSiteNameB;
			m_strHostNumber = a_strHostNumber;
			m_strMeterNumberA = a_strMeterNumberA;
			m_strMeterNumberB = a_strMeterNumberB;
			m_strMobileNumber = a_strMobileNumber;
		}

		/// <summary>Site name of channel A (the main site).</summary>
		public string SiteNameA { get { return m_strSiteNameA; } }
		/// <summary>Site name of channel B.</summary>
		public string SiteNameB { get { return m_strSiteNameB; } }
		/// <summary>The number the logger sends its reports to.</summary>
		public string HostNumber { get { return m_strHostNumber; } }
		/// <summary>Meter number of channel A.</summary>
		public string MeterNumberA { get { return m_strMeterNumberA; } }
		/// <summary>Meter number of channel B.</summary>
		public string MeterNumberB { get { return m_strMeterNumberB; } }
		/// <summary>The number the logger sends its alarms to.</summary>
		public string MobileNumber { get { return m_strMobileNumber; } }
	}

	/// <summary>
	/// CCD: the channels' configuration.
	/// </summary>
	public class ChannelConfigurationDigitalResponseEventArgs : WmrResponseEventArgs
	{
		private bool m_blnFlashFire_A;
		private bool m_blnFlashFire_B;
		private double m_dblFRM_A;
		private double m_dblFRM_B;
		private double m_dblPIR_A;
		private double m_dblPIR_B;
		private int m_intSensorType;
		private int m_intReportType;
		private int m_intSMSReportFlag;
		private string m_strMinFlowRateWindow;

		internal ChannelConfigurationDigitalResponseEventArgs(PhoneNumber a_objPhoneNumber, bool a_blnFlashFire_A, bool a_blnFlashFire_B,
			double a_dblFRM_A, double a_dblFRM_B, double a_dblPIR_A, double a_dblPIR_B, int a_intSensorType, int a_intReportType,
			int a_intSMSReportFlag, string a_strMinFlowRateWindow)
			: base(a_objPhoneNumber)
		{
			m_blnFlashFire_A = a_blnFlashFire_A;
			m_blnFlashFire_B = a_blnFlashFire_B;
			m_dblFRM_A = a_dblFRM_A;
			m_dblFRM_B = a_dblFRM_B;
			m_dblPIR_A = a_dblPIR_A;
			m_dblPIR_B = a_dblPIR_B;
			m_intSensorType = a_intSensorType;
			m_intReportType = a_intReportType;
			m_intSMSReportFlag = a_intSMSReportFlag;
			m_strMinFlowRateWindow = a_strMinFlowRateWindow;
		}

		/// <summary>Flash fire flag of channel A.</summary>
		public bool FlashFire_A { get { return m_blnFlashFire_A; } }
		/// <summary>Flash fire flag of channel B.</summary>
		public bool FlashFire_B { get { return m_blnFlashFire_B; } }
		/// <summary>Flow rate multiplier of channel A.</summary>
		public double FRM_A { get { return m_dblFRM_A; } }
		/// <summary>Flow rate multiplier of channel B.</summary>
		public double FRM_B { get { return m_dblFRM_B; } }
		/// <summary>Pulse increment ratio of channel A.</summary>
		public double PIR_A { get { return m_dblPIR_A; } }
		/// <summary>Pulse increment ratio of channel B.</summary>
		public double PIR_B { get { return m_dblPIR_B; } }
		/// <summary>The sensor type (an int sensor enum).</summary>
		public int SensorType { get { return m_intSensorType; } }
		/// <summary>The report type (an int MessageFormatEnum).</summary>
		public int ReportType { get { return m_intReportType; } }
		/// <summary>The SMS report flag.</summary>
		public int SMSReportFlag { get { return m_intSMSReportFlag; } }
		/// <summary>Start of the minimum flow rate (night) window, "HH:mm".</summary>
		public string MinFlowRateWindow { get { return m_strMinFlowRateWindow; } }
	}

	/// <summary>
	/// FLI: the meter flow index (total volume) of one channel.
	/// </summary>
	public class FlowIndexResponseEventArgs : WmrResponseEventArgs
	{
		private int m_intChannel;
		private long m_lngTotalVolume;

		internal FlowIndexResponseEventArgs(PhoneNumber a_objPhoneNumber, int a_intChannel, long a_lngTotalVolume)
			: base(a_objPhoneNumber)
		{
			m_intChannel = a_intChannel;
			m_lngTotalVolume = a_lngTotalVolume;
		}

		/// <summary>The channel: 0 is A, 1 is B.</summary>
		public int Channel { get { return m_intChannel; } }
		/// <summary>The channel's total volume register.</summary>
		public long TotalVolume { get { return m_lngTotalVolume; } }
	}

	/// <summary>
	/// LDT: the logger's clock.
	/// </summary>
	public class LoggerDateTimeResponseEventArgs : WmrResponseEventArgs
	{
		private DateTime m_dtLoggerDateTime;

		internal LoggerDateTimeResponseEventArgs(PhoneNumber a_objPhoneNumber, DateTime a_dtLoggerDateTime)
			: base(a_objPhoneNumber)
		{
			m_dtLoggerDateTime = a_dtLoggerDateTime;
		}

		/// <summary>The logger's date and time.</summary>
		public DateTime LoggerDateTime { get { return m_dtLoggerDateTime; } }
	}

	/// <summary>
	/// LGI: what the logger is.
	/// </summary>
	public class LoggerInformationResponseEventArgs : WmrResponseEventArgs
	{
		private double m_dblHardwareVersion;
		private double m_dblSoftwareVersion;
		private string m_strLoggerDescription;
		private string m_strSerialNumber;

		internal LoggerInformationResponseEventArgs(PhoneNumber a_objPhoneNumber, double a_dblHardwareVersion, double a_dblSoftwareVersion,
			string a_strLoggerDescription, string a_strSerialNumber)
			: base(a_objPhoneNumber)
		{
			m_dblHardwareVersion = a_dblHardwareVersion;
			m_dblSoftwareVersion = a_dblSoftwareVersion;
			m_strLoggerDescription = a_strLoggerDescription;
			m_strSerialNumber = a_strSerialNumber;
		}

		/// <summary>Hardware version, e.g. 2.11.</summary>
		public double HardwareVersion { get { return m_dblHardwareVersion; } }
		/// <summary>Software version, e.g. 2.11.</summary>
		public double SoftwareVersion { get { return m_dblSoftwareVersion; } }
		/// <summary>The logger's description.</summary>
		public string LoggerDescription { get { return m_strLoggerDescription; } }
		/// <summary>The logger's serial number.</summary>
		public string SerialNumber { get { return m_strSerialNumber; } }
	}

	/// <summary>
	/// MRT: the time of day the logger listens for texts.
	/// </summary>
	public class MessageReceiveTimeResponseEventArgs : WmrResponseEventArgs
	{
		private TimeSpan m_tsReceiveTime;

		internal MessageReceiveTimeResponseEventArgs(PhoneNumber a_objPhoneNumber, TimeSpan a_tsReceiveTime)
			: base(a_objPhoneNumber)
		{
			m_tsReceiveTime = a_tsReceiveTime;
		}

		/// <summary>The time of day (from midnight).</summary>
		public TimeSpan ReceiveTime { get { return m_tsReceiveTime; } }
	}

	/// <summary>
	/// MTT: when the logger sends its reports.
	/// </summary>
	public class MessageTransmitTimeResponseEventArgs : WmrResponseEventArgs
	{
		private string m_strTime;
		private string m_strPeriod;
		private string m_strDay;

		internal MessageTransmitTimeResponseEventArgs(PhoneNumber a_objPhoneNumber, string a_strTime, string a_strPeriod, string a_strDay)
			: base(a_objPhoneNumber)
		{
			m_strTime = a_strTime;
			m_strPeriod = a_strPeriod;
			m_strDay = a_strDay;
		}

		/// <summary>The time of day, "HH:mm".</summary>
		public string Time { get { return m_strTime; } }
		/// <summary>The period, an int TransmitPeriod.MessageTransmitTimePeriod ("0" daily, "1" monthly).</summary>
		public string Period { get { return m_strPeriod; } }
		/// <summary>The day of the month for a monthly report, "1" to "28".</summary>
		public string Day { get { return m_strDay; } }
	}

	/// <summary>
	/// NTS: a text value (the logger's notes).
	/// </summary>
	public class StringResponseEventArgs : WmrResponseEventArgs
	{
		private string m_strValue;

		internal StringResponseEventArgs(PhoneNumber a_objPhoneNumber, string a_strValue)
			: base(a_objPhoneNumber)
		{
			m_strValue = a_strValue;
		}

		/// <summary>The text.</summary>
		public string Value { get { return m_strValue; } }
	}

	/// <summary>
	/// SGT: the logger has run its signal test; the results can be asked for.
	/// </summary>
	public class SignalTestResponseEventArgs : WmrResponseEventArgs
	{
		internal SignalTestResponseEventArgs(PhoneNumber a_objPhoneNumber)
			: base(a_objPhoneNumber)
		{
		}
	}

	/// <summary>
	/// SGR: the signal test's result.
	/// </summary>
	public class SignalTestResultsResponseEventArgs : WmrResponseEventArgs
	{
		private int m_intRegisteredAverage;

		internal SignalTestResultsResponseEventArgs(PhoneNumber a_objPhoneNumber, int a_intRegisteredAverage)
			: base(a_objPhoneNumber)
		{
			m_intRegisteredAverage = a_intRegisteredAverage;
		}

		/// <summary>The average signal strength while registered, in percent (0 to 100).</summary>
		public int RegisteredAverage { get { return m_intRegisteredAverage; } }
	}
}
