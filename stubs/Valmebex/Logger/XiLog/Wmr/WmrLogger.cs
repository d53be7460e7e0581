// Stand-in for the WMR logger (a device) and its comms library: WmrLogger reaches a Water Meter
// Reader logger over the serial cable (a simulated logger file) or by text message (GSM/Internet).
//
// SERIAL: the logger on port <n> is the file wmr-logger-<n>.xml in the folder named by
// [Logger] SimulatedLoggerFolder of the settings file (default "Loggers", taken from the settings
// file's folder when relative). No file: no logger on that port (Connect returns false).
//
//   <wmrlogger signal="75">                                   signal strength 0..100 (percent)
//     <group name="BOP"><v>Reservoir</v><v>Reservoir - B</v><v>+447700900001</v><v>M-1</v><v>M-2</v><v>+447700900002</v></group>
//     <record time="2026-12-01T00:00:00" channel="A" pulses="120"/>    time yyyy-MM-ddTHH:mm[:ss]
//   </wmrlogger>
//
// Settings groups are read and written there (same fields as the texts below); every write is
// saved to the file at once. Records are the logged pulse counts, read oldest first.
//
// TEXTS OUT (GSM/Internet): one text per request, raised through OnSendSMS(text, LoggerPhoneNumber):
//   SET;<group>;f1;f2;...    store a settings group (WriteSettings), e.g. SET;MRT;10:00
//   COM;1   COM;0            commissioning mode on / off
//   REQ;<A|B>;<dd/MM/yy>     send that channel's report of that day now, e.g. REQ;A;01/12/26
//   SGT?                     start a signal test (the logger answers SGT when done)
//   SGR?                     send the signal test results (the logger answers SGR;<percent>)
//
// TEXTS IN (ReceiveSMS(sender, text)): "<group>;f1;f2;...". The group is matched without regard
// to case, fields are separated by ';' and trimmed, numbers use '.' for decimals. A text that is
// not one of these, or has the wrong number of fields or a field that does not read, raises
// nothing.
//   BOP;SiteNameA;SiteNameB;HostNumber;MeterNumberA;MeterNumberB;MobileNumber
//         e.g. BOP;Reservoir;Reservoir - B;+447700900001;M-1;M-2;+447700900002
//   CCD;FlashFire_A(0/1);FlashFire_B(0/1);FRM_A;FRM_B;PIR_A;PIR_B;SensorType;ReportType;SMSReportFlag;MinFlowRateWindow(HH:mm)
//         e.g. CCD;1;0;0.5;0.5;10;10;1;1;1;02:00
//   FLI;Channel(0=A,1=B);TotalVolume(whole number)                 e.g. FLI;0;123456
//   LDT;yyyy-MM-dd HH:mm[:ss]                                       e.g. LDT;2026-12-01 10:15:00
//   LGI;HardwareVersion;SoftwareVersion;LoggerDescription;SerialNumber   e.g. LGI;2.11;2.11;WMR 2 channel;SN1234
//   MRT;HH:mm                                                       e.g. MRT;10:00
//   MTT;HH:mm;Period(0 daily, 1 monthly);Day(1-28)                  e.g. MTT;07:00;1;15
//   NTS;Notes (the rest of the text)                                e.g. NTS;Meter in the pit by the gate
//   SGT                                                             (signal test done)
//   SGR;RegisteredAverage(0-100, a '%' may follow)                  e.g. SGR;75
//   ALM;AlarmType;yyyy-MM-dd HH:mm[:ss];Value;Limit[;Description]   e.g. ALM;FlowRateChannel1;2026-12-01 03:00;12.5;10;Ch A high flow
//         AlarmType is a WmrAlarmType.WmrAlarmEnum name: BatteryLowClear, TimeClockLossClear,
//         SensorLossClear, SensorPluggedIn, Tamper1Clear, Tamper2Clear, FlowRateChannel1,
//         FlowRateChannel2, MinimunFlowRateChannel1, MinimumFlowRateChannel2, ZeroFlowAlarm.
//   RPT;Channel(0/1);MessageFormat(1-4);Start(yyyy-MM-dd HH:mm);End(yyyy-MM-dd HH:mm);Units;FlowTotalUnits;MeterNumber;v1;v2;...
//         e.g. RPT;0;3;2026-12-01 00:00;2026-12-01 23:00;10;21;M-1;1.5;1.25;0.75
//         (Units/FlowTotalUnits are int DataUnitsEnum values, e.g. 10 = l/s, 21 = m3; at least one
//         value; End not before Start)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Valmebex.CommonStuff;
using Valmebex.Logger.SMS;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace Valmebex.Logger.XiLog.Wmr
{
	/// <summary>
	/// One logged value of a WMR logger: the pulses counted on a channel in the interval ending at
	/// Time.
	/// </summary>
	public class WmrLoggedRecord
	{
		/// <summary>When the count was logged.</summary>
		public DateTime Time;
		/// <summary>"A" or "B".</summary>
		public string Channel;
		/// <summary>The pulses counted.</summary>
		public int Pulses;
	}

	/// <summary>
	/// A Water Meter Reader logger, reached over the serial cable or by text message. The text
	/// formats are described at the top of this file.
	/// </summary>
	public class WmrLogger : SMSLogger
	{
		#region Events

		/// <summary>An ALM text arrived.</summary>
		public event AlarmResponseReceivedHandler AlarmResponseReceived;
		/// <summary>An RPT text arrived.</summary>
		public event _10BitWMRMessageResponseReceivedHandler _10BitWMRMessageResponseReceived;
		/// <summary>A BOP text arrived.</summary>
		public event BasicOperatingParametersResponseReceivedHandler BasicOperatingParametersResponseReceived;
		/// <summary>A CCD text arrived.</summary>
		public event ChannelConfigurationDigitalResponseReceivedHandler ChannelConfigurationDigitalResponseReceived;
		/// <summary>An FLI text arrived.</summary>
		public event FlowIndexResponseReceivedHandler FlowIndexResponseReceived;
		/// <summary>An LDT text arrived.</summary>
		public event LoggerDateTimeResponseReceivedHandler LoggerDateTimeResponseReceived;
		/// <summary>An LGI text arrived.</summary>
		public event LoggerInformationResponseReceivedHandler LoggerInformationResponseReceived;
		/// <summary>An MRT text arrived.</summary>
		public event MessageReceiveTimeResponseReceivedHandler MessageReceiveTimeResponseReceived;
		/// <summary>An MTT text arrived.</summary>
		public event MessageTransmitTimeResponseReceivedHandler MessageTransmitTimeResponseReceived;
		/// <summary>An NTS text arrived.</summary>
		public event NotesResponseReceivedHandler NotesResponseReceived;
		/// <summary>An SGT text arrived.</summary>
		public event SignalTestResponseReceivedHandler SignalTestResponseReceived;
		/// <summary>An SGR text arrived.</summary>
		public event SignalTestResultsResponseReceivedHandler SignalTestResultsResponseReceived;

		#endregion

		private const string ROOT_ELEMENT = "wmrlogger";
		private static readonly string[] DATE_TIME_FORMATS = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm" };
		private static readonly string[] RECORD_TIME_FORMATS = { "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm" };
		private static readonly string[] TIME_OF_DAY_FORMATS = { "HH:mm", "H:mm" };

		private CommsType m_enCommsType;
		private string m_strLoggerPhoneNumber = "";
		private WmrSerialPort m_objSerialPort = new WmrSerialPort();

		// The connected simulated logger (Serial), or null, and its file.
		private readonly object m_objDeviceLock = new object();
		private XmlDocument m_objLoggerDoc;
		private string m_strLoggerFile;

		/// <summary>
		/// A logger reached as a_enCommsType says.
		/// </summary>
		public WmrLogger(CommsType a_enCommsType)
			: this(a_enCommsType, false)
		{
		}

		/// <summary>
		/// A logger reached as a_enCommsType says; a_blnEnableComnet, whether the SMS service was
		/// enabled when it was built, is not kept (sending does not depend on it).
		/// </summary>
		public WmrLogger(CommsType a_enCommsType, bool a_blnEnableComnet)
		{
			m_enCommsType = a_enCommsType;
		}

		#region Properties

		/// <summary>
		/// How the logger is reached.
		/// </summary>
		public CommsType CommsType
		{
			get { return m_enCommsType; }
		}

		/// <summary>
		/// The number texts are sent to ("" by default: nothing can be sent).
		/// </summary>
		public string LoggerPhoneNumber
		{
			get { return m_strLoggerPhoneNumber; }
			set { m_strLoggerPhoneNumber = value ?? ""; }
		}

		/// <summary>
		/// The serial port (Settings.Port) used over the cable.
		/// </summary>
		public WmrSerialPort SerialPort
		{
			get { return m_objSerialPort; }
		}

		#endregion

		/// <summary>
		/// Changes how the logger is reached; leaving Serial disconnects.
		/// </summary>
		public void SetCommsType(CommsType a_enCommsType)
		{
			if (a_enCommsType != CommsType.Serial)
				Disconnect();
			m_enCommsType = a_enCommsType;
		}

		#region Serial link

		/// <summary>
		/// Serial: opens the logger on the port (its file wmr-logger-&lt;port&gt;.xml). False when
		/// there is none (or it cannot be read), and over GSM/Internet, which need no connection.
		/// </summary>
		public bool Connect(Form a_objOwner, byte a_bytPort)
		{
			if (m_enCommsType != CommsType.Serial)
				return false;

			Disconnect();
			string strFile = GetLoggerFile(a_bytPort);
			if (!File.Exists(strFile))
				return false;

			try
			{
				XmlDocument objDoc = new XmlDocument();
				objDoc.Load(strFile);
				if (objDoc.DocumentElement == null || objDoc.DocumentElement.Name != ROOT_ELEMENT)
				{
					ApplicationLog.Instance.Error(string.Format("WMR logger file {0}: the root element is not <{1}>.", strFile, ROOT_ELEMENT));
					return false;
				}
				lock (m_objDeviceLock)
				{
					m_objLoggerDoc = objDoc;
					m_strLoggerFile = strFile;
				}
				return true;
			}
			catch (XmlException objEx)
			{
				ApplicationLog.Instance.Error(string.Format("WMR logger file {0}: {1}", strFile, objEx.Message));
			}
			catch (IOException objEx)
			{
				ApplicationLog.Instance.Error(string.Format("WMR logger file {0}: {1}", strFile, objEx.Message));
			}
			catch (UnauthorizedAccessException objEx)
			{
				ApplicationLog.Instance.Error(string.Format("WMR logger file {0}: {1}", strFile, objEx.Message));
			}
			return false;
		}

		/// <summary>
		/// Closes the serial logger (nothing happens when none is open).
		/// </summary>
		public void Disconnect()
		{
			lock (m_objDeviceLock)
			{
				m_objLoggerDoc = null;
				m_strLoggerFile = null;
			}
		}

		/// <summary>
		/// Serial only: the logger's signal strength in percent (0 to 100; 0 when it has none).
		/// Throws when no logger is connected.
		/// </summary>
		public int ReadSignalStrength()
		{
			lock (m_objDeviceLock)
			{
				RequireConnected();
				int intSignal;
				string strSignal = m_objLoggerDoc.DocumentElement.GetAttribute("signal");
				if (!int.TryParse(strSignal, NumberStyles.Integer, CultureInfo.InvariantCulture, out intSignal))
					return 0;
				return Math.Max(0, Math.Min(100, intSignal));
			}
		}

		/// <summary>
		/// Serial only: the fields of a settings group, or null when the logger holds none. Throws
		/// when no logger is connected.
		/// </summary>
		public string[] ReadSettings(string a_strGroup)
		{
			lock (m_objDeviceLock)
			{
				RequireConnected();
				XmlElement objGroup = FindGroup(a_strGroup);
				if (objGroup == null)
					return null;
				List<string> arFields = new List<string>();
				foreach (XmlNode objNode in objGroup.ChildNodes)
				{
					if (objNode is XmlElement && objNode.Name == "v")
						arFields.Add(objNode.InnerText);
				}
				return arFields.ToArray();
			}
		}

		/// <summary>
		/// Serial only: every logged record, oldest first. Throws when no logger is connected, and
		/// a FormatException naming the record when one does not read.
		/// </summary>
		public List<WmrLoggedRecord> ReadLoggedRecords()
		{
			lock (m_objDeviceLock)
			{
				RequireConnected();
				List<WmrLoggedRecord> arRecords = new List<WmrLoggedRecord>();
				int intIndex = 0;
				foreach (XmlNode objNode in m_objLoggerDoc.DocumentElement.ChildNodes)
				{
					XmlElement objRecord = objNode as XmlElement;
					if (objRecord == null || objRecord.Name != "record")
						continue;
					intIndex++;

					WmrLoggedRecord objLogged = new WmrLoggedRecord();
					DateTime dtTime;
					int intPulses;
					string strChannel = objRecord.GetAttribute("channel").Trim().ToUpperInvariant();
					if (!DateTime.TryParseExact(objRecord.GetAttribute("time").Trim(), RECORD_TIME_FORMATS, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtTime) ||
						(strChannel != "A" && strChannel != "B") ||
						!int.TryParse(objRecord.GetAttribute("pulses").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out intPulses) ||
						intPulses < 0)
					{
						throw new FormatException(string.Format("Logged record {0} of the logger is not valid: {1}", intIndex, objRecord.OuterXml));
					}
					objLogged.Time = dtTime;
					objLogged.Channel = strChannel;
					objLogged.Pulses = intPulses;
					arRecords.Add(objLogged);
				}
				// OrderBy is stable: records of the same time keep their file order.
				return arRecords.OrderBy(objRecord => objRecord.Time).ToList();
			}
		}

		#endregion

		#region Requests (both links)

		/// <summary>
		/// Stores a settings group in the logger. Serial: in the connected logger's file (false
		/// when none is connected or the file cannot be written). GSM/Internet: one text
		/// "SET;&lt;group&gt;;f1;f2;..." (false with no number or no subscriber, or when a field
		/// holds ';' or a line break).
		/// </summary>
		public bool WriteSettings(string a_strGroup, string[] a_arrFields)
		{
			string strGroup = NormaliseGroup(a_strGroup);
			if (strGroup == null)
				return false;
			string[] arFields = a_arrFields ?? new string[0];
			for (int i = 0; i < arFields.Length; i++)
			{
				if (arFields[i] == null)
					arFields[i] = "";
			}

			if (m_enCommsType == CommsType.Serial)
			{
				lock (m_objDeviceLock)
				{
					if (m_objLoggerDoc == null)
						return false;
					StoreGroup(strGroup, arFields);
					return SaveLoggerFile();
				}
			}

			foreach (string strField in arFields)
			{
				if (strField.IndexOfAny(new char[] { ';', '\r', '\n' }) >= 0)
					return false;
			}
			return SendSMS(JoinText("SET", strGroup, arFields), m_strLoggerPhoneNumber);
		}

		/// <summary>
		/// Commissioning mode on or off. Serial: group COM "1"/"0" in the connected logger (false
		/// when none). GSM/Internet: text "COM;1" / "COM;0".
		/// </summary>
		public bool SetCommissioningMode(bool a_blnOn)
		{
			string strValue = a_blnOn ? "1" : "0";
			if (m_enCommsType == CommsType.Serial)
				return WriteSettings("COM", new string[] { strValue });
			return SendSMS("COM;" + strValue, m_strLoggerPhoneNumber);
		}

		/// <summary>
		/// GSM/Internet: asks the logger to send the report of channel "A" or "B" for the day
		/// "dd/MM/yy" now (text "REQ;A;01/12/26"). False over Serial, for another channel or date
		/// format, and with no number or no subscriber.
		/// </summary>
		public bool RequestImmediateTransmission(string a_strChannel, string a_strDate)
		{
			if (m_enCommsType == CommsType.Serial || a_strChannel == null || a_strDate == null)
				return false;
			string strChannel = a_strChannel.Trim().ToUpperInvariant();
			string strDate = a_strDate.Trim();
			DateTime dtDate;
			if ((strChannel != "A" && strChannel != "B") ||
				!DateTime.TryParseExact(strDate, "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
				return false;
			return SendSMS(JoinText("REQ", strChannel, new string[] { strDate }), m_strLoggerPhoneNumber);
		}

		/// <summary>
		/// GSM/Internet: asks for the signal test's results (text "SGR?"). False over Serial, and
		/// with no number or no subscriber.
		/// </summary>
		public bool RequestSignalTestResults()
		{
			if (m_enCommsType == CommsType.Serial)
				return false;
			return SendSMS("SGR?", m_strLoggerPhoneNumber);
		}

		/// <summary>
		/// GSM/Internet: starts a signal test (text "SGT?"). False over Serial (read the strength
		/// with ReadSignalStrength there), and with no number or no subscriber.
		/// </summary>
		public bool StartSignalTest()
		{
			if (m_enCommsType == CommsType.Serial)
				return false;
			return SendSMS("SGT?", m_strLoggerPhoneNumber);
		}

		#endregion

		#region Texts in

		/// <summary>
		/// Decodes a logger's text (formats at the top of this file) and raises the matching
		/// response event, with a PhoneNumber built from the sender. An unknown or malformed text
		/// raises nothing and throws nothing.
		/// </summary>
		public void ReceiveSMS(string a_strPhoneNumber, string a_strText)
		{
			Action objRaise = null;
			try
			{
				objRaise = Decode(new PhoneNumber(a_strPhoneNumber), a_strText);
			}
			catch (Exception)
			{
				// A field that does not read: the text is malformed.
				objRaise = null;
			}
			if (objRaise != null)
				objRaise();
		}

		/// <summary>
		/// The action that raises the text's event, or null when the text is not one the logger
		/// sends. Throws (FormatException, OverflowException) on a field that does not read.
		/// </summary>
		private Action Decode(PhoneNumber a_objPhoneNumber, string a_strText)
		{
			if (a_strText == null)
				return null;
			string strText = a_strText.Trim();
			if (strText.Length == 0)
				return null;

			string[] arParts = strText.Split(';');
			string strGroup = arParts[0].Trim().ToUpperInvariant();
			string[] f = new string[arParts.Length - 1];
			for (int i = 1; i < arParts.Length; i++)
				f[i - 1] = arParts[i].Trim();

			switch (strGroup)
			{
				case "BOP":
				{
					if (f.Length != 6)
						return null;
					BasicOperatingParametersResponseEventArgs e = new BasicOperatingParametersResponseEventArgs(a_objPhoneNumber, f[0], f[1], f[2], f[3], f[4], f[5]);
					return delegate { BasicOperatingParametersResponseReceivedHandler h = BasicOperatingParametersResponseReceived; if (h != null) h(this, e); };
				}
				case "CCD":
				{
					if (f.Length != 10)
						return null;
					ChannelConfigurationDigitalResponseEventArgs e = new ChannelConfigurationDigitalResponseEventArgs(a_objPhoneNumber,
						ParseFlag(f[0]), ParseFlag(f[1]), ParseDouble(f[2]), ParseDouble(f[3]), ParseDouble(f[4]), ParseDouble(f[5]),
						ParseInt(f[6]), ParseInt(f[7]), ParseInt(f[8]), FormatTimeOfDay(ParseTimeOfDay(f[9])));
					return delegate { ChannelConfigurationDigitalResponseReceivedHandler h = ChannelConfigurationDigitalResponseReceived; if (h != null) h(this, e); };
				}
				case "FLI":
				{
					if (f.Length != 2)
						return null;
					FlowIndexResponseEventArgs e = new FlowIndexResponseEventArgs(a_objPhoneNumber, ParseChannel(f[0]),
						long.Parse(f[1], NumberStyles.Integer, CultureInfo.InvariantCulture));
					return delegate { FlowIndexResponseReceivedHandler h = FlowIndexResponseReceived; if (h != null) h(this, e); };
				}
				case "LDT":
				{
					if (f.Length != 1)
						return null;
					LoggerDateTimeResponseEventArgs e = new LoggerDateTimeResponseEventArgs(a_objPhoneNumber, ParseDateTime(f[0]));
					return delegate { LoggerDateTimeResponseReceivedHandler h = LoggerDateTimeResponseReceived; if (h != null) h(this, e); };
				}
				case "LGI":
				{
					if (f.Length != 4)
						return null;
					LoggerInformationResponseEventArgs e = new LoggerInformationResponseEventArgs(a_objPhoneNumber,
						ParseDouble(f[0]), ParseDouble(f[1]), f[2], f[3]);
					return delegate { LoggerInformationResponseReceivedHandler h = LoggerInformationResponseReceived; if (h != null) h(this, e); };
				}
				case "MRT":
				{
					if (f.Length != 1)
						return null;
					MessageReceiveTimeResponseEventArgs e = new MessageReceiveTimeResponseEventArgs(a_objPhoneNumber, ParseTimeOfDay(f[0]));
					return delegate { MessageReceiveTimeResponseReceivedHandler h = MessageReceiveTimeResponseReceived; if (h != null) h(this, e); };
				}
				case "MTT":
				{
					if (f.Length != 3)
						return null;
					int intPeriod = ParseInt(f[1]);
					int intDay = ParseInt(f[2]);
					if (!Enum.IsDefined(typeof(TransmitPeriod.MessageTransmitTimePeriod), intPeriod) || intDay < 1 || intDay > 28)
						return null;
					MessageTransmitTimeResponseEventArgs e = new MessageTransmitTimeResponseEventArgs(a_objPhoneNumber,
						FormatTimeOfDay(ParseTimeOfDay(f[0])),
						intPeriod.ToString(CultureInfo.InvariantCulture), intDay.ToString(CultureInfo.InvariantCulture));
					return delegate { MessageTransmitTimeResponseReceivedHandler h = MessageTransmitTimeResponseReceived; if (h != null) h(this, e); };
				}
				case "NTS":
				{
					if (f.Length < 1)
						return null;
					// Notes are free text: everything after the first ';', as written.
					StringResponseEventArgs e = new StringResponseEventArgs(a_objPhoneNumber, strText.Substring(strText.IndexOf(';') + 1).Trim());
					return delegate { NotesResponseReceivedHandler h = NotesResponseReceived; if (h != null) h(this, e); };
				}
				case "SGT":
				{
					foreach (string strField in f)
					{
						if (strField.Length > 0)
							return null;
					}
					SignalTestResponseEventArgs e = new SignalTestResponseEventArgs(a_objPhoneNumber);
					return delegate { SignalTestResponseReceivedHandler h = SignalTestResponseReceived; if (h != null) h(this, e); };
				}
				case "SGR":
				{
					if (f.Length != 1)
						return null;
					string strPercent = f[0].EndsWith("%") ? f[0].Substring(0, f[0].Length - 1).Trim() : f[0];
					int intAverage = ParseInt(strPercent);
					if (intAverage < 0 || intAverage > 100)
						return null;
					SignalTestResultsResponseEventArgs e = new SignalTestResultsResponseEventArgs(a_objPhoneNumber, intAverage);
					return delegate { SignalTestResultsResponseReceivedHandler h = SignalTestResultsResponseReceived; if (h != null) h(this, e); };
				}
				case "ALM":
				{
					if (f.Length != 4 && f.Length != 5)
						return null;
					WmrAlarmType.WmrAlarmEnum enAlarm;
					if (f[0].Length == 0 || !char.IsLetter(f[0][0]) ||
						!Enum.TryParse(f[0], true, out enAlarm) || !Enum.IsDefined(typeof(WmrAlarmType.WmrAlarmEnum), enAlarm))
						return null;
					AlarmResponseEventArgs e = new AlarmResponseEventArgs(a_objPhoneNumber, enAlarm, ParseDateTime(f[1]),
						ParseDouble(f[2]), ParseDouble(f[3]), f.Length == 5 ? f[4] : "");
					return delegate { AlarmResponseReceivedHandler h = AlarmResponseReceived; if (h != null) h(this, e); };
				}
				case "RPT":
				{
					if (f.Length < 8)
						return null;
					int intFormat = ParseInt(f[1]);
					if (!Enum.IsDefined(typeof(MessageFormat.MessageFormatEnum), intFormat))
						return null;
					DateTime dtStart = ParseDateTime(f[2]);
					DateTime dtEnd = ParseDateTime(f[3]);
					if (dtEnd < dtStart)
						return null;
					double[] arValues = new double[f.Length - 7];
					for (int i = 7; i < f.Length; i++)
						arValues[i - 7] = ParseDouble(f[i]);
					_10BitWMRMessageResponseEventArgs e = new _10BitWMRMessageResponseEventArgs(a_objPhoneNumber, ParseChannel(f[0]),
						(MessageFormat.MessageFormatEnum)intFormat, dtStart, dtEnd, ParseInt(f[4]), ParseInt(f[5]), f[6], arValues);
					return delegate { _10BitWMRMessageResponseReceivedHandler h = _10BitWMRMessageResponseReceived; if (h != null) h(this, e); };
				}
				default:
					return null;
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The simulated logger's file for a port.
		/// </summary>
		private static string GetLoggerFile(byte a_bytPort)
		{
			string strFolder = ConfigFile.ResolvePath(new ConfigFile().GetString("Logger", "SimulatedLoggerFolder", "Loggers"));
			return Path.Combine(strFolder, "wmr-logger-" + a_bytPort.ToString(CultureInfo.InvariantCulture) + ".xml");
		}

		/// <summary>
		/// Throws unless a serial logger is connected. Call inside the device lock.
		/// </summary>
		private void RequireConnected()
		{
			if (m_enCommsType != CommsType.Serial)
				throw new InvalidOperationException("The logger can be read only over the serial cable.");
			if (m_objLoggerDoc == null)
				throw new InvalidOperationException("No logger is connected.");
		}

		/// <summary>
		/// The group name in capitals, or null when it is empty or holds other than letters and
		/// digits.
		/// </summary>
		private static string NormaliseGroup(string a_strGroup)
		{
			if (a_strGroup == null)
				return null;
			string strGroup = a_strGroup.Trim().ToUpperInvariant();
			if (strGroup.Length == 0)
				return null;
			foreach (char chr in strGroup)
			{
				if (!((chr >= 'A' && chr <= 'Z') || (chr >= '0' && chr <= '9')))
					return null;
			}
			return strGroup;
		}

		private XmlElement FindGroup(string a_strGroup)
		{
			string strGroup = NormaliseGroup(a_strGroup);
			if (strGroup == null)
				return null;
			foreach (XmlNode objNode in m_objLoggerDoc.DocumentElement.ChildNodes)
			{
				XmlElement objGroup = objNode as XmlElement;
				if (objGroup != null && objGroup.Name == "group" &&
					string.Equals(objGroup.GetAttribute("name").Trim(), strGroup, StringComparison.OrdinalIgnoreCase))
					return objGroup;
			}
			return null;
		}

		/// <summary>
		/// Replaces (or adds, before the records) the group in the connected logger's document.
		/// </summary>
		private void StoreGroup(string a_strGroup, string[] a_arFields)
		{
			XmlElement objRoot = m_objLoggerDoc.DocumentElement;
			XmlElement objNew = m_objLoggerDoc.CreateElement("group");
			objNew.SetAttribute("name", a_strGroup);
			foreach (string strField in a_arFields)
			{
				XmlElement objValue = m_objLoggerDoc.CreateElement("v");
				objValue.InnerText = strField;
				objNew.AppendChild(objValue);
			}

			XmlElement objOld = FindGroup(a_strGroup);
			if (objOld != null)
			{
				objRoot.ReplaceChild(objNew, objOld);
				return;
			}
			XmlNode objFirstRecord = objRoot.SelectSingleNode("record");
			if (objFirstRecord != null)
				objRoot.InsertBefore(objNew, objFirstRecord);
			else
				objRoot.AppendChild(objNew);
		}

		/// <summary>
		/// Writes the connected logger's document to its file. False when it cannot be written.
		/// </summary>
		private bool SaveLoggerFile()
		{
			try
			{
				XmlWriterSettings objSettings = new XmlWriterSettings();
				objSettings.Indent = true;
				objSettings.Encoding = new UTF8Encoding(false);
				using (XmlWriter objWriter = XmlWriter.Create(m_strLoggerFile, objSettings))
				{
					m_objLoggerDoc.Save(objWriter);
				}
				return true;
			}
			catch (IOException objEx)
			{
				ApplicationLog.Instance.Error(string.Format("WMR logger file {0}: {1}", m_strLoggerFile, objEx.Message));
			}
			catch (UnauthorizedAccessException objEx)
			{
				ApplicationLog.Instance.Error(string.Format("WMR logger file {0}: {1}", m_strLoggerFile, objEx.Message));
			}
			return false;
		}

		private static string JoinText(string a_strCommand, string a_strFirst, string[] a_arRest)
		{
			StringBuilder objText = new StringBuilder(a_strCommand);
			objText.Append(';').Append(a_strFirst);
			foreach (string strField in a_arRest)
				objText.Append(';').Append(strField);
			return objText.ToString();
		}

		private static int ParseInt(string a_strValue)
		{
			return int.Parse(a_strValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		private static double ParseDouble(string a_strValue)
		{
			double dblValue = double.Parse(a_strValue, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (double.IsNaN(dblValue) || double.IsInfinity(dblValue))
				throw new FormatException("Not a number: " + a_strValue);
			return dblValue;
		}

		/// <summary>
		/// "0"/"1" (or "false"/"true").
		/// </summary>
		private static bool ParseFlag(string a_strValue)
		{
			if (a_strValue == "1" || string.Equals(a_strValue, "true", StringComparison.OrdinalIgnoreCase))
				return true;
			if (a_strValue == "0" || string.Equals(a_strValue, "false", StringComparison.OrdinalIgnoreCase))
				return false;
			throw new FormatException("Not a flag: " + a_strValue);
		}

		/// <summary>
		/// "0" (channel A) or "1" (channel B).
		/// </summary>
		private static int ParseChannel(string a_strValue)
		{
			int intChannel = ParseInt(a_strValue);
			if (intChannel != 0 && intChannel != 1)
				throw new FormatException("Not a channel: " + a_strValue);
			return intChannel;
		}

		private static DateTime ParseDateTime(string a_strValue)
		{
			return DateTime.ParseExact(a_strValue, DATE_TIME_FORMATS, CultureInfo.InvariantCulture, DateTimeStyles.None);
		}

		private static TimeSpan ParseTimeOfDay(string a_strValue)
		{
			return DateTime.ParseExact(a_strValue, TIME_OF_DAY_FORMATS, CultureInfo.InvariantCulture, DateTimeStyles.None).TimeOfDay;
		}

		private static string FormatTimeOfDay(TimeSpan a_tsTime)
		{
			return new DateTime(2000, 1, 1).Add(a_tsTime).ToString("HH:mm", CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
