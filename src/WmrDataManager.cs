#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using PrimeWorks.PlugIn;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;

using Valmebex.Logger;
using Valmebex.Logger.Text;
using Valmebex.Logger.XiLog.Wmr.DB;

#endregion

namespace Valmebex.Logger.XiLog.Wmr.UI
{
	/// <summary>
	/// What a progress update asks of the progress display.
	/// </summary>
	public enum enProgressType
	{
		/// <summary>Show the text in ProgressValue.</summary>
		SetProgressText,
		/// <summary>Set the progress to the number in ProgressValue.</summary>
		SetProgressValue,
		/// <summary>Set the progress maximum to the number in ProgressValue.</summary>
		SetProgressMax,
		/// <summary>One step done.</summary>
		Increment,
		/// <summary>Set the progress back to nothing.</summary>
		SetProgressClear
	}

	/// <summary>
	/// A progress update raised by WmrDataManager.ProgressBarUpdate.
	/// </summary>
	public class ProgressBarUpdateEventArgs : EventArgs
	{
		private enProgressType m_enProgressType;
		private object m_objProgressValue;

		/// <summary>
		/// An update.
		/// </summary>
		/// <param name="a_enProgressType">What to do.</param>
		/// <param name="a_objProgressValue">A string for SetProgressText, an int for
		/// SetProgressValue and SetProgressMax, null otherwise.</param>
		public ProgressBarUpdateEventArgs(enProgressType a_enProgressType, object a_objProgressValue)
		{
			m_enProgressType = a_enProgressType;
			m_objProgressValue = a_objProgressValue;
		}

		/// <summary>What the update asks for.</summary>
		public enProgressType ProgressType
		{
			get { return m_enProgressType; }
		}

		/// <summary>A string for SetProgressText, a number for SetProgressValue and SetProgressMax.</summary>
		public object ProgressValue
		{
			get { return m_objProgressValue; }
		}
	}

	/// <summary>
	/// Does the WMR jobs for the forms: programs the logger and reads its configuration back over
	/// the serial cable, sends the settings by text, reads the logged data into the site database
	/// and asks the logger for its data by text. The settings groups are listed on
	/// XiLogWmrPropertyChecker.
	/// </summary>
	public class WmrDataManager
	{
		#region Constants

		/// <summary>The logger family name of the WMR (LoggerConfig.LoggerFamily, the plug-in's name).</summary>
		public const string WMR_NAME = "WMR";

		/// <summary>The plug-in's unique identifier.</summary>
		public const string WMR_ID = "XiLog.Wmr";

		/// <summary>The format of the logger's clock (LDT).</summary>
		private const string LOGGER_DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>The format of a time of day in the settings groups.</summary>
		private const string TIME_FORMAT = "HH:mm";

		/// <summary>The format of a day in a request for logged data.</summary>
		private const string REQUEST_DATE_FORMAT = "dd/MM/yy";

		/// <summary>The groups a logger must hold for its configuration to be read.</summary>
		private static readonly string[] REQUIRED_GROUPS = new string[] {
			XiLogWmrPropertyChecker.GROUP_BOP, XiLogWmrPropertyChecker.GROUP_CCD,
			XiLogWmrPropertyChecker.GROUP_MTT, XiLogWmrPropertyChecker.GROUP_MRT };

		/// <summary>Every group read back from the logger, in reading order.</summary>
		private static readonly string[] READ_GROUPS = new string[] {
			XiLogWmrPropertyChecker.GROUP_LGI, XiLogWmrPropertyChecker.GROUP_BOP, XiLogWmrPropertyChecker.GROUP_UNT,
			XiLogWmrPropertyChecker.GROUP_CCD, XiLogWmrPropertyChecker.GROUP_ALR, XiLogWmrPropertyChecker.GROUP_MTT,
			XiLogWmrPropertyChecker.GROUP_MRT, XiLogWmrPropertyChecker.GROUP_SYN, XiLogWmrPropertyChecker.GROUP_SMS,
			XiLogWmrPropertyChecker.GROUP_FLI_A, XiLogWmrPropertyChecker.GROUP_FLI_B, XiLogWmrPropertyChecker.GROUP_ALT,
			XiLogWmrPropertyChecker.GROUP_COM, XiLogWmrPropertyChecker.GROUP_NTS };

		#endregion

		#region Fields

		private static ResourceManager resourceManager = new ResourceManager("XiLog.Wmr.UI.Languages.Language", Assembly.GetExecutingAssembly());

		private IPlugBI m_objPlugIn;
		private object m_objDataBase;

		#endregion

		#region Events

		/// <summary>
		/// The handler of ProgressBarUpdate.
		/// </summary>
		public delegate void ProgressBarUpdateEventHandler(object sender, ProgressBarUpdateEventArgs e);

		/// <summary>
		/// Raised while programming, reading the configuration and reading back: the maximum, a text
		/// per step, an increment per step, and a clear at the end. It may be raised on a worker
		/// thread.
		/// </summary>
		public event ProgressBarUpdateEventHandler ProgressBarUpdate;

		#endregion

		#region ctor

		/// <summary>
		/// A data manager for a form.
		/// </summary>
		/// <param name="a_objPlugIn">The WMR plug-in.</param>
		/// <param name="a_objHost">The host (not kept).</param>
		/// <param name="a_objDataBase">Where logged data is stored: the host's DataBase, or the
		/// IRemoteDatabaseServer when saving remotely (logged data then goes to the plug-in's own
		/// database).</param>
		public WmrDataManager(IPlugBI a_objPlugIn, IHostBI a_objHost, object a_objDataBase)
		{
			m_objPlugIn = a_objPlugIn;
			m_objDataBase = a_objDataBase;
		}

		#endregion

		#region Configurations

		/// <summary>
		/// Makes a new config, with channels A and B, when a_objConfig is null.
		/// </summary>
		public static void CreatWMRLoggerConfig(ref XiLogWMRLoggerConfig a_objConfig)
		{
			CreatWMRLoggerConfig(ref a_objConfig, true);
		}

		/// <summary>
		/// Makes a new config when a_objConfig is null. With a_blnRebuildChannels the channel list
		/// is replaced by new channels A and B. The config and its channels are then accepted as
		/// the baseline.
		/// </summary>
		/// <param name="a_objConfig">The config, or null for a new one.</param>
		/// <param name="a_blnRebuildChannels">True to replace the channels.</param>
		public static void CreatWMRLoggerConfig(ref XiLogWMRLoggerConfig a_objConfig, bool a_blnRebuildChannels)
		{
			if (a_objConfig == null)
				a_objConfig = new XiLogWMRLoggerConfig();

			if (a_blnRebuildChannels)
			{
				a_objConfig.Channels.Clear();
				a_objConfig.Channels.Add(CreateChannel(0, a_objConfig));
				a_objConfig.Channels.Add(CreateChannel(1, a_objConfig));
			}

			foreach (ChannelConfig objChannel in a_objConfig.Channels)
				objChannel.AcceptChanges();
			a_objConfig.AcceptChanges();
		}

		/// <summary>
		/// A new channel calibrated for one litre per pulse in the config's units.
		/// </summary>
		private static XiLogWMRChannelConfig CreateChannel(int a_intIndex, XiLogWMRLoggerConfig a_objConfig)
		{
			XiLogWMRChannelConfig objChannel = new XiLogWMRChannelConfig();
			objChannel.ID = ChannelConfig.IndexToID(a_intIndex);
			objChannel.FCAL = 1f;
			objChannel.FRM = XiLogWmrCalculations.CalculateFRMvalue((DataUnitsEnum)a_objConfig.FlowRateUnits, 1.0);
			objChannel.PIR = XiLogWmrCalculations.CalculatePIRvalue((DataUnitsEnum)a_objConfig.FlowTotalUnits, 1f);
			return objChannel;
		}

		/// <summary>
		/// Fills the three logged functions of a channel: flow rate (in the config's flow rate
		/// units), flow total (in its flow total units) and minimum night flow (in its flow rate
		/// units).
		/// </summary>
		/// <param name="a_arrFunctions">Three slots.</param>
		/// <param name="a_objChannel">The channel.</param>
		/// <param name="a_objConfig">The config the channel belongs to.</param>
		public void PopulateLoggingFunctionConfiguration(XiLogWMRLoggingFunctionConfig[] a_arrFunctions, XiLogWMRChannelConfig a_objChannel, XiLogWMRLoggerConfig a_objConfig)
		{
			a_arrFunctions[0] = new XiLogWMRLoggingFunctionConfig(LoggingFunctionEnum.FlowRate, (DataUnitsEnum)a_objConfig.FlowRateUnits, a_objChannel.ID);
			a_arrFunctions[1] = new XiLogWMRLoggingFunctionConfig(LoggingFunctionEnum.FlowTotal, (DataUnitsEnum)a_objConfig.FlowTotalUnits, a_objChannel.ID);
			a_arrFunctions[2] = new XiLogWMRLoggingFunctionConfig(LoggingFunctionEnum.MinimumNightFlow, (DataUnitsEnum)a_objConfig.FlowRateUnits, a_objChannel.ID);
		}

		#endregion

		/// <summary>
		/// Called from a worker thread, waits until the owner's thread takes messages again, i.e.
		/// until the progress dialog the owner shows after starting the worker is up. Mono's
		/// ShowDialog disables the open forms of every thread, so a message box the worker showed
		/// before the dialog came up would stay disabled beneath it.
		/// </summary>
		private static void WaitForOwner(Form a_objOwner)
		{
			if (a_objOwner.InvokeRequired)
				a_objOwner.Invoke(new MethodInvoker(delegate { }));
		}

		#region Programming

		/// <summary>
		/// Programs the logger with the config. Over the serial cable: connects on the logger's
		/// port, writes every settings group (the clock from this PC shifted by the GMT offset,
		/// unless the logger synchronises to GSM; the alarm texts only when ChangeAlarmValue) and
		/// the commissioning mode. Disconnecting is left to the caller. By text: sends one text for
		/// each settings group holding a modified property to logger.LoggerPhoneNumber.
		/// </summary>
		/// <param name="a_objOwner">The form programming the logger.</param>
		/// <param name="a_objLogger">The logger.</param>
		/// <param name="a_objConfig">The config (a default one is made when null).</param>
		/// <param name="a_intGMTOffset">This PC's offset from GMT in hours, for the logger's clock.</param>
		/// <returns>True when every write or text succeeded; false when there is no logger on the
		/// port or a write or text failed.</returns>
		public bool ProgramWmr(Form a_objOwner, WmrLogger a_objLogger, ref XiLogWMRLoggerConfig a_objConfig, int a_intGMTOffset)
		{
			WaitForOwner(a_objOwner);
			if (a_objConfig == null)
				CreatWMRLoggerConfig(ref a_objConfig);

			if (a_objLogger.CommsType == CommsType.Serial)
			{
				if (!a_objLogger.Connect(a_objOwner, a_objLogger.SerialPort.Settings.Port))
					return false;

				List<string> arGroups = GetSerialGroups(a_objConfig);
				return WriteGroups(a_objLogger, a_objConfig, arGroups, a_intGMTOffset, "srWritingSettings");
			}
			else
			{
				List<string> arGroups = GetRemoteGroups(a_objConfig);
				lock (a_objLogger)
				{
					return WriteGroups(a_objLogger, a_objConfig, arGroups, a_intGMTOffset, "srSendingSettings");
				}
			}
		}

		/// <summary>
		/// The number of texts programming by text would send for the config: one per settings
		/// group holding a modified property.
		/// </summary>
		public int CheckRemoteMessagesToSend(XiLogWMRLoggerConfig a_objConfig)
		{
			if (a_objConfig == null)
				return 0;
			return GetRemoteGroups(a_objConfig).Count;
		}

		/// <summary>
		/// Every group written over the cable, in writing order.
		/// </summary>
		private static List<string> GetSerialGroups(XiLogWMRLoggerConfig a_objConfig)
		{
			List<string> arGroups = new List<string>();
			foreach (string strGroup in XiLogWmrPropertyChecker.PROPERTY_GROUPS)
			{
				if (strGroup == XiLogWmrPropertyChecker.GROUP_ALT)
				{
					// The clock is set just before the alarm texts and the commissioning mode.
					if (!a_objConfig.SyncGSM)
						arGroups.Add(XiLogWmrPropertyChecker.GROUP_LDT);
					if (!a_objConfig.ChangeAlarmValue)
						continue;
				}
				arGroups.Add(strGroup);
			}
			return arGroups;
		}

		/// <summary>
		/// The groups sent by text: those holding a modified property; the alarm texts only when
		/// ChangeAlarmValue.
		/// </summary>
		private static List<string> GetRemoteGroups(XiLogWMRLoggerConfig a_objConfig)
		{
			List<string> arGroups = XiLogWmrPropertyChecker.GetModifiedGroups(a_objConfig.GetModifiedProperties());
			if (!a_objConfig.ChangeAlarmValue)
				arGroups.Remove(XiLogWmrPropertyChecker.GROUP_ALT);
			return arGroups;
		}

		/// <summary>
		/// Writes (or sends) the groups one after the other with progress; stops at the first
		/// failure.
		/// </summary>
		private bool WriteGroups(WmrLogger a_objLogger, XiLogWMRLoggerConfig a_objConfig, List<string> a_arGroups, int a_intGMTOffset, string a_strTextKey)
		{
			bool blnOk = true;
			try
			{
				RaiseProgress(enProgressType.SetProgressMax, a_arGroups.Count);
				foreach (string strGroup in a_arGroups)
				{
					RaiseProgress(enProgressType.SetProgressText, string.Format("{0}: {1}", resourceManager.GetString(a_strTextKey), GetGroupDescription(strGroup)));

					if (strGroup == XiLogWmrPropertyChecker.GROUP_COM)
						blnOk = a_objLogger.SetCommissioningMode(a_objConfig.CommissioningModeOn);
					else
						blnOk = a_objLogger.WriteSettings(strGroup, GetGroupFields(a_objConfig, strGroup, a_intGMTOffset));

					if (!blnOk)
						break;
					RaiseProgress(enProgressType.Increment, null);
				}
			}
			finally
			{
				RaiseProgress(enProgressType.SetProgressClear, null);
			}
			return blnOk;
		}

		/// <summary>
		/// The fields of a settings group, from the config (see XiLogWmrPropertyChecker for the
		/// field order).
		/// </summary>
		private static string[] GetGroupFields(XiLogWMRLoggerConfig a_objConfig, string a_strGroup, int a_intGMTOffset)
		{
			XiLogWMRChannelConfig objChannelA = GetChannel(a_objConfig, 0);
			XiLogWMRChannelConfig objChannelB = GetChannel(a_objConfig, 1);

			switch (a_strGroup)
			{
				case XiLogWmrPropertyChecker.GROUP_BOP:
					return new string[] { Text(a_objConfig.SiteName), Text(a_objConfig.VirtualSiteName), Text(a_objConfig.HostNumber),
						Text(a_objConfig.MeterNumberA), Text(a_objConfig.MeterNumberB), Text(a_objConfig.AlarmNumber) };
				case XiLogWmrPropertyChecker.GROUP_CCD:
					return new string[] { Flag(objChannelA.FlashFire), Flag(objChannelB.FlashFire),
						Number(objChannelA.FRM), Number(objChannelB.FRM), Number(objChannelA.PIR), Number(objChannelB.PIR),
						Number(a_objConfig.SensorType), Number(a_objConfig.ReportType), Number(a_objConfig.SMSReportFlag),
						Time(a_objConfig.MinFlowRateWindow) };
				case XiLogWmrPropertyChecker.GROUP_UNT:
					return new string[] { Number(a_objConfig.FlowRateUnits), Number(a_objConfig.FlowTotalUnits) };
				case XiLogWmrPropertyChecker.GROUP_ALR:
					return new string[] { Flag(a_objConfig.EnableHighAlarmA), Number(a_objConfig.HighAlarmA),
						Flag(a_objConfig.EnableLowAlarmA), Number(a_objConfig.LowAlarmA),
						Flag(a_objConfig.EnableHighAlarmB), Number(a_objConfig.HighAlarmB),
						Flag(a_objConfig.EnableLowAlarmB), Number(a_objConfig.LowAlarmB) };
				case XiLogWmrPropertyChecker.GROUP_MTT:
					return new string[] { Time(a_objConfig.MessageTransmitTime), Number(a_objConfig.Period), Number(a_objConfig.Day) };
				case XiLogWmrPropertyChecker.GROUP_MRT:
					return new string[] { Time(a_objConfig.MessageReceiveTime) };
				case XiLogWmrPropertyChecker.GROUP_SYN:
					return new string[] { Flag(a_objConfig.SyncGSM), Number(a_objConfig.GMTOffset) };
				case XiLogWmrPropertyChecker.GROUP_SMS:
					return new string[] { Flag(a_objConfig.EnableSMSReceipt), Flag(a_objConfig.useXMS), Text(a_objConfig.Network) };
				case XiLogWmrPropertyChecker.GROUP_FLI_A:
					return new string[] { "0", Number(objChannelA.MeterFlowIndex) };
				case XiLogWmrPropertyChecker.GROUP_FLI_B:
					return new string[] { "1", Number(objChannelB.MeterFlowIndex) };
				case XiLogWmrPropertyChecker.GROUP_ALT:
					return new string[] { Number(a_objConfig.CableCutAlarmTrigger), Text(a_objConfig.CableCutAlarmText),
						Text(a_objConfig.DoorAlarmText), Text(a_objConfig.CommisionModeAlarmText) };
				case XiLogWmrPropertyChecker.GROUP_LDT:
					return new string[] { DateTime.UtcNow.AddHours(a_intGMTOffset).ToString(LOGGER_DATE_TIME_FORMAT, CultureInfo.InvariantCulture) };
				default:
					throw new ArgumentException("Unknown settings group " + a_strGroup, "a_strGroup");
			}
		}

		private static XiLogWMRChannelConfig GetChannel(XiLogWMRLoggerConfig a_objConfig, int a_intIndex)
		{
			XiLogWMRChannelConfig objChannel = a_objConfig.Channels.Count > a_intIndex ? a_objConfig.Channels[a_intIndex] as XiLogWMRChannelConfig : null;
			if (objChannel == null)
				throw new InvalidOperationException("The configuration has no " + ChannelConfig.IndexToID(a_intIndex) + ".");
			return objChannel;
		}

		#endregion

		#region Reading the configuration

		/// <summary>
		/// Reads the logger's configuration over the serial cable: connects on the logger's port,
		/// reads every settings group into a new config and disconnects.
		/// </summary>
		/// <param name="a_objOwner">The form reading the logger.</param>
		/// <param name="a_objLogger">The serial logger.</param>
		/// <param name="a_blnShowProgress">True to raise ProgressBarUpdate while reading.</param>
		/// <returns>The config read, accepted as its baseline.</returns>
		/// <exception cref="Exception">With a readable message when there is no logger on the port
		/// or a settings group can't be read.</exception>
		public XiLogWMRLoggerConfig ReadWMRConfig(Form a_objOwner, WmrLogger a_objLogger, bool a_blnShowProgress)
		{
			WaitForOwner(a_objOwner);
			if (a_objLogger.CommsType != CommsType.Serial)
				throw new InvalidOperationException(resourceManager.GetString("srConnectionFailed"));

			if (!a_objLogger.Connect(a_objOwner, a_objLogger.SerialPort.Settings.Port))
				throw new Exception(resourceManager.GetString("srConnectionFailed"));

			try
			{
				if (a_blnShowProgress)
					RaiseProgress(enProgressType.SetProgressMax, READ_GROUPS.Length);

				XiLogWMRLoggerConfig objConfig = null;
				CreatWMRLoggerConfig(ref objConfig);

				foreach (string strGroup in READ_GROUPS)
				{
					if (a_blnShowProgress)
						RaiseProgress(enProgressType.SetProgressText, string.Format("{0}: {1}", resourceManager.GetString("srReadingSettings"), GetGroupDescription(strGroup)));

					string[] arrFields = a_objLogger.ReadSettings(strGroup);
					if (arrFields == null)
					{
						if (Array.IndexOf(REQUIRED_GROUPS, strGroup) >= 0)
							throw new Exception(ReadFailedMessage(strGroup));
					}
					else
					{
						try
						{
							ApplyGroupFields(objConfig, strGroup, arrFields);
						}
						catch (Exception objEx)
						{
							if (objEx is FormatException || objEx is OverflowException || objEx is IndexOutOfRangeException || objEx is InvalidCastException)
								throw new Exception(ReadFailedMessage(strGroup), objEx);
							throw;
						}
					}

					if (a_blnShowProgress)
						RaiseProgress(enProgressType.Increment, null);
				}

				// The calibration is worked back from the channels' multipliers in the units read.
				foreach (XiLogWMRChannelConfig objChannel in objConfig.Channels)
				{
					objChannel.FCAL = (float)XiLogWmrCalculations.GetFCal(objChannel.FRM, (DataUnitsEnum)objConfig.FlowRateUnits);
					objChannel.SensorName = ((WmrSensorType.SensorEnum)objConfig.SensorType).ToString();
				}
				objConfig.HasVirtualSite = objConfig.SensorType == (int)WmrSensorType.SensorEnum.sensDualsite;

				foreach (ChannelConfig objChannel in objConfig.Channels)
					objChannel.AcceptChanges();
				objConfig.AcceptChanges();
				return objConfig;
			}
			finally
			{
				if (a_blnShowProgress)
					RaiseProgress(enProgressType.SetProgressClear, null);
				a_objLogger.Disconnect();
			}
		}

		/// <summary>
		/// Puts the fields of a settings group read from the logger into the config.
		/// </summary>
		private static void ApplyGroupFields(XiLogWMRLoggerConfig a_objConfig, string a_strGroup, string[] a_arrFields)
		{
			XiLogWMRChannelConfig objChannelA = GetChannel(a_objConfig, 0);
			XiLogWMRChannelConfig objChannelB = GetChannel(a_objConfig, 1);

			switch (a_strGroup)
			{
				case XiLogWmrPropertyChecker.GROUP_LGI:
					a_objConfig.HardwareVersion = Field(a_arrFields, 0);
					a_objConfig.SoftwareVersion = Field(a_arrFields, 1);
					a_objConfig.LoggerDescription = Field(a_arrFields, 2);
					a_objConfig.SerialNumber = Field(a_arrFields, 3);
					break;
				case XiLogWmrPropertyChecker.GROUP_BOP:
					a_objConfig.SiteName = Field(a_arrFields, 0);
					a_objConfig.VirtualSiteName = Field(a_arrFields, 1);
					a_objConfig.HostNumber = Field(a_arrFields, 2);
					a_objConfig.MeterNumberA = Field(a_arrFields, 3);
					a_objConfig.MeterNumberB = Field(a_arrFields, 4);
					a_objConfig.AlarmNumber = Field(a_arrFields, 5);
					break;
				case XiLogWmrPropertyChecker.GROUP_CCD:
					objChannelA.FlashFire = ParseFlag(Field(a_arrFields, 0));
					objChannelB.FlashFire = ParseFlag(Field(a_arrFields, 1));
					objChannelA.FRM = ParseDouble(Field(a_arrFields, 2));
					objChannelB.FRM = ParseDouble(Field(a_arrFields, 3));
					objChannelA.PIR = ParseDouble(Field(a_arrFields, 4));
					objChannelB.PIR = ParseDouble(Field(a_arrFields, 5));
					a_objConfig.SensorType = ParseInt(Field(a_arrFields, 6));
					a_objConfig.ReportType = ParseInt(Field(a_arrFields, 7));
					a_objConfig.SMSReportFlag = ParseInt(Field(a_arrFields, 8));
					a_objConfig.MinFlowRateWindow = ParseTime(Field(a_arrFields, 9));
					break;
				case XiLogWmrPropertyChecker.GROUP_UNT:
					a_objConfig.FlowRateUnits = ParseInt(Field(a_arrFields, 0));
					a_objConfig.FlowTotalUnits = ParseInt(Field(a_arrFields, 1));
					break;
				case XiLogWmrPropertyChecker.GROUP_ALR:
					a_objConfig.EnableHighAlarmA = ParseFlag(Field(a_arrFields, 0));
					a_objConfig.HighAlarmA = (float)ParseDouble(Field(a_arrFields, 1));
					a_objConfig.EnableLowAlarmA = ParseFlag(Field(a_arrFields, 2));
					a_objConfig.LowAlarmA = (float)ParseDouble(Field(a_arrFields, 3));
					a_objConfig.EnableHighAlarmB = ParseFlag(Field(a_arrFields, 4));
					a_objConfig.HighAlarmB = (float)ParseDouble(Field(a_arrFields, 5));
					a_objConfig.EnableLowAlarmB = ParseFlag(Field(a_arrFields, 6));
					a_objConfig.LowAlarmB = (float)ParseDouble(Field(a_arrFields, 7));
					break;
				case XiLogWmrPropertyChecker.GROUP_MTT:
					a_objConfig.MessageTransmitTime = ParseTime(Field(a_arrFields, 0));
					a_objConfig.Period = ParseInt(Field(a_arrFields, 1));
					a_objConfig.Day = ParseInt(Field(a_arrFields, 2));
					break;
				case XiLogWmrPropertyChecker.GROUP_MRT:
					a_objConfig.MessageReceiveTime = ParseTime(Field(a_arrFields, 0));
					break;
				case XiLogWmrPropertyChecker.GROUP_SYN:
					a_objConfig.SyncGSM = ParseFlag(Field(a_arrFields, 0));
					a_objConfig.GMTOffset = ParseInt(Field(a_arrFields, 1));
					break;
				case XiLogWmrPropertyChecker.GROUP_SMS:
					a_objConfig.EnableSMSReceipt = ParseFlag(Field(a_arrFields, 0));
					a_objConfig.useXMS = ParseFlag(Field(a_arrFields, 1));
					a_objConfig.Network = Field(a_arrFields, 2);
					break;
				case XiLogWmrPropertyChecker.GROUP_FLI_A:
				case XiLogWmrPropertyChecker.GROUP_FLI_B:
					// The fields are those of an FLI text: the channel, then the volume.
					int intChannel = ParseInt(Field(a_arrFields, 0));
					if (intChannel != 0 && intChannel != 1)
						throw new FormatException("Channel " + intChannel);
					GetChannel(a_objConfig, intChannel).MeterFlowIndex = ParseLong(Field(a_arrFields, 1));
					break;
				case XiLogWmrPropertyChecker.GROUP_ALT:
					a_objConfig.CableCutAlarmTrigger = (byte)ParseInt(Field(a_arrFields, 0));
					a_objConfig.CableCutAlarmText = Field(a_arrFields, 1);
					a_objConfig.DoorAlarmText = Field(a_arrFields, 2);
					a_objConfig.CommisionModeAlarmText = Field(a_arrFields, 3);
					break;
				case XiLogWmrPropertyChecker.GROUP_COM:
					a_objConfig.CommissioningModeOn = ParseFlag(Field(a_arrFields, 0));
					break;
				case XiLogWmrPropertyChecker.GROUP_NTS:
					a_objConfig.Notes = string.Join(";", a_arrFields);
					break;
			}
		}

		private static string ReadFailedMessage(string a_strGroup)
		{
			return string.Format("{0} {1}", resourceManager.GetString("srReadConfigFailed"), GetGroupDescription(a_strGroup));
		}

		#endregion

		#region Reading back logged data

		/// <summary>
		/// Reads the logged data over the serial cable into the site database: connects, reads the
		/// logger's records (all, or those dated from a_dtmStart to a_dtmEnd inclusive) and its site
		/// names, sensor type and channel PIRs, and stores each channel's flow totals (pulses / PIR).
		/// Channel A goes under the logger's site name; channel B under its virtual site for a dual
		/// site sensor, else under the site name too. Disconnects at the end.
		/// </summary>
		/// <param name="a_objOwner">The form reading back.</param>
		/// <param name="a_objLogger">The serial logger.</param>
		/// <param name="a_blnReadAll">True for every record.</param>
		/// <param name="a_dtmStart">The first day (when not reading all).</param>
		/// <param name="a_dtmEnd">The last day (when not reading all).</param>
		/// <returns>The number of values stored.</returns>
		/// <exception cref="Exception">When there is no logger on the port, its configuration can't
		/// be read or there is nothing to store.</exception>
		public int ReadBackWMRLocal(Form a_objOwner, WmrLogger a_objLogger, bool a_blnReadAll, DateTime a_dtmStart, DateTime a_dtmEnd)
		{
			WaitForOwner(a_objOwner);

			DataBase objDataBase = GetLocalDataBase(m_objPlugIn, m_objDataBase);
			if (objDataBase == null)
				throw new InvalidOperationException("No site database.");

			if (!a_objLogger.Connect(a_objOwner, a_objLogger.SerialPort.Settings.Port))
				throw new Exception(resourceManager.GetString("srConnectionFailed"));

			try
			{
				RaiseProgress(enProgressType.SetProgressMax, 4);

				// the logger's site names, sensor type and channel calibration
				RaiseProgress(enProgressType.SetProgressText, string.Format("{0}: {1}", resourceManager.GetString("srReadingSettings"), GetGroupDescription(XiLogWmrPropertyChecker.GROUP_BOP)));
				string[] arrBOP = a_objLogger.ReadSettings(XiLogWmrPropertyChecker.GROUP_BOP);
				string[] arrCCD = a_objLogger.ReadSettings(XiLogWmrPropertyChecker.GROUP_CCD);
				string[] arrUNT = a_objLogger.ReadSettings(XiLogWmrPropertyChecker.GROUP_UNT);
				if (arrBOP == null)
					throw new Exception(ReadFailedMessage(XiLogWmrPropertyChecker.GROUP_BOP));
				if (arrCCD == null)
					throw new Exception(ReadFailedMessage(XiLogWmrPropertyChecker.GROUP_CCD));

				string strSiteNameA = Field(arrBOP, 0).Trim();
				string strSiteNameB = Field(arrBOP, 1).Trim();
				double dblPIRA, dblPIRB;
				int intSensorType;
				try
				{
					dblPIRA = ParseDouble(Field(arrCCD, 4));
					dblPIRB = ParseDouble(Field(arrCCD, 5));
					intSensorType = ParseInt(Field(arrCCD, 6));
				}
				catch (Exception objEx)
				{
					if (objEx is FormatException || objEx is OverflowException)
						throw new Exception(ReadFailedMessage(XiLogWmrPropertyChecker.GROUP_CCD), objEx);
					throw;
				}
				// The units the logger was programmed with only stand in for a stored config's.
				int intLoggerTotalUnits;
				if (arrUNT == null || !int.TryParse(Field(arrUNT, 1).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out intLoggerTotalUnits))
					intLoggerTotalUnits = 0;
				if (strSiteNameA == "")
					throw new Exception(ReadFailedMessage(XiLogWmrPropertyChecker.GROUP_BOP));

				bool blnDualSite = intSensorType == (int)WmrSensorType.SensorEnum.sensDualsite;
				if (blnDualSite && strSiteNameB == "")
					strSiteNameB = string.Format("{0} - {1}", strSiteNameA, "B");
				RaiseProgress(enProgressType.Increment, null);

				// the logged records
				RaiseProgress(enProgressType.SetProgressText, resourceManager.GetString("srReadingLoggedData"));
				List<WmrLoggedRecord> arRecords = a_objLogger.ReadLoggedRecords();
				SortedList<DateTime, double> objValuesA = new SortedList<DateTime, double>();
				SortedList<DateTime, double> objValuesB = new SortedList<DateTime, double>();
				if (arRecords != null)
				{
					foreach (WmrLoggedRecord objRecord in arRecords)
					{
						if (!a_blnReadAll && (objRecord.Time.Date < a_dtmStart.Date || objRecord.Time.Date > a_dtmEnd.Date))
							continue;
						string strChannel = objRecord.Channel == null ? "" : objRecord.Channel.Trim().ToUpperInvariant();
						if (strChannel == "A")
							objValuesA[objRecord.Time] = PulsesToTotal(objRecord.Pulses, dblPIRA);
						else if (strChannel == "B")
							objValuesB[objRecord.Time] = PulsesToTotal(objRecord.Pulses, dblPIRB);
					}
				}
				RaiseProgress(enProgressType.Increment, null);

				if (objValuesA.Count == 0 && objValuesB.Count == 0)
					throw new Exception(resourceManager.GetString("srNoLoggedData"));

				// the site database
				int intStored = 0;
				RaiseProgress(enProgressType.SetProgressText, string.Format("{0}: {1}", resourceManager.GetString("srStoringLoggedData"), strSiteNameA));
				if (objValuesA.Count > 0)
					intStored += StoreChannel(objDataBase, strSiteNameA, strSiteNameA, ChannelConfig.IndexToID(0), objValuesA, intLoggerTotalUnits);
				RaiseProgress(enProgressType.Increment, null);

				if (objValuesB.Count > 0)
				{
					string strSiteB = blnDualSite ? strSiteNameB : strSiteNameA;
					RaiseProgress(enProgressType.SetProgressText, string.Format("{0}: {1}", resourceManager.GetString("srStoringLoggedData"), strSiteB));
					intStored += StoreChannel(objDataBase, strSiteB, strSiteNameA, ChannelConfig.IndexToID(1), objValuesB, intLoggerTotalUnits);
				}
				RaiseProgress(enProgressType.Increment, null);

				return intStored;
			}
			finally
			{
				RaiseProgress(enProgressType.SetProgressClear, null);
				a_objLogger.Disconnect();
			}
		}

		/// <summary>
		/// The flow total of a record: pulses / PIR (the pulses themselves when PIR is 0).
		/// </summary>
		private static double PulsesToTotal(int a_intPulses, double a_dblPIR)
		{
			if (a_dblPIR == 0.0)
				return a_intPulses;
			return a_intPulses / a_dblPIR;
		}

		/// <summary>
		/// Stores a channel's values under the site (found or created). The units are the flow
		/// total units of the WMR config stored for the site (or for its main site), else those the
		/// logger holds, else cubic metres.
		/// </summary>
		private static int StoreChannel(DataBase a_objDataBase, string a_strSiteName, string a_strMainSiteName, string a_strChannelID,
			SortedList<DateTime, double> a_objValues, int a_intLoggerTotalUnits)
		{
			PWObject objSite = a_objDataBase.FindObject(a_strSiteName, ObjectType.Site, a_objDataBase.RootPWObject, true);
			if (objSite == null)
				throw new Exception(string.Format("{0}: {1}", resourceManager.GetString("srIllegalSiteName"), a_strSiteName));

			int intTotalUnits = GetStoredTotalUnits(a_objDataBase, objSite);
			if (intTotalUnits == 0 && a_strMainSiteName != a_strSiteName)
				intTotalUnits = GetStoredTotalUnits(a_objDataBase, a_objDataBase.FindObject(a_strMainSiteName, ObjectType.Site, a_objDataBase.RootPWObject, false));
			if (intTotalUnits == 0 && IsVolumeUnit(a_intLoggerTotalUnits))
				intTotalUnits = a_intLoggerTotalUnits;
			if (intTotalUnits == 0)
				intTotalUnits = (int)DataUnitsEnum.Cubic_Metres;

			return a_objDataBase.StoreLoggedData(objSite, a_strChannelID, a_objValues, new DataUnitsType((DataUnitsEnum)intTotalUnits).ShortDescription);
		}

		/// <summary>
		/// The flow total units of the WMR config stored for the site; 0 when there is none.
		/// </summary>
		private static int GetStoredTotalUnits(DataBase a_objDataBase, PWObject a_objSite)
		{
			if (a_objSite == null)
				return 0;
			XiLogWMRLoggerConfig objConfig = a_objDataBase.GetConfigData(a_objSite, typeof(XiLogWMRLoggerConfig)) as XiLogWMRLoggerConfig;
			if (objConfig == null || !IsVolumeUnit(objConfig.FlowTotalUnits))
				return 0;
			return objConfig.FlowTotalUnits;
		}

		private static bool IsVolumeUnit(int a_intUnits)
		{
			return a_intUnits == (int)DataUnitsEnum.Litres || a_intUnits == (int)DataUnitsEnum.Cubic_Metres || a_intUnits == (int)DataUnitsEnum.Megalitres;
		}

		/// <summary>
		/// The database logged data goes to: the one given when it is a DataBase, else (a remote
		/// database server) the WMR plug-in's own.
		/// </summary>
		private static DataBase GetLocalDataBase(IPlugBI a_objPlugIn, object a_objDataBase)
		{
			DataBase objDataBase = a_objDataBase as DataBase;
			if (objDataBase == null && a_objPlugIn is WmrPlugIn)
				objDataBase = ((WmrPlugIn)a_objPlugIn).PlugInDataBase;
			return objDataBase;
		}

		/// <summary>
		/// Stores the values of a logger's report (a text) as logged data of the site, found or
		/// created by name in the plug-in's database: value i is dated a_dtmStart plus i times the
		/// report format's interval.
		/// </summary>
		/// <param name="a_intChannel">The channel, 0 (A) or 1 (B).</param>
		/// <param name="a_strSite">The site the values are stored under (the virtual site for
		/// channel B of a dual site sensor).</param>
		/// <param name="a_strMainSiteName">The logger's main site (the virtual site's link to it
		/// is kept by DataBase.CheckForVirtualConfig).</param>
		/// <param name="a_dtmStart">The time of the first value.</param>
		/// <param name="a_intUnits">The units of the report's values (int DataUnitsEnum): the
		/// units they are stored with.</param>
		/// <param name="a_intTotalUnits">The channel's flow total units (int DataUnitsEnum), used
		/// when a_intUnits names no unit.</param>
		/// <param name="a_enMessageType">The report format, which gives the interval.</param>
		/// <param name="a_arrValues">The values.</param>
		/// <param name="a_objPlugIn">The WMR plug-in.</param>
		/// <param name="a_objHost">The host (not needed: the plug-in's database is used).</param>
		/// <param name="a_strMeterNumber">The meter the report is for (not stored).</param>
		/// <returns>True when values were stored.</returns>
		public static bool SaveSMSLoggedData(int a_intChannel, string a_strSite, string a_strMainSiteName, DateTime a_dtmStart,
			int a_intUnits, int a_intTotalUnits, MessageFormat.MessageFormatEnum a_enMessageType, double[] a_arrValues,
			IPlugBI a_objPlugIn, IHostBI a_objHost, string a_strMeterNumber)
		{
			if (a_arrValues == null || a_arrValues.Length == 0 || string.IsNullOrEmpty(a_strSite))
				return false;
			if (a_intChannel < 0 || a_intChannel > 1)
				return false;

			WmrPlugIn objPlugIn = a_objPlugIn as WmrPlugIn;
			DataBase objDataBase = objPlugIn == null ? null : objPlugIn.PlugInDataBase;
			if (objDataBase == null)
				return false;

			int intInterval = MessageFormat.GetIntervalMinutes(a_enMessageType);
			if (intInterval <= 0)
				return false;

			PWObject objSite = objDataBase.FindObject(a_strSite, ObjectType.Site, objDataBase.RootPWObject, true);
			if (objSite == null)
				return false;

			SortedList<DateTime, double> objValues = new SortedList<DateTime, double>();
			for (int intIndex = 0; intIndex < a_arrValues.Length; intIndex++)
				objValues[a_dtmStart.AddMinutes((double)intIndex * intInterval)] = a_arrValues[intIndex];

			// The report's values are flow rates in its flow units (a unit the report does not
			// name falls back to the flow total units).
			string strUnits = new DataUnitsType((DataUnitsEnum)a_intUnits).ShortDescription;
			if (strUnits == "")
				strUnits = new DataUnitsType((DataUnitsEnum)a_intTotalUnits).ShortDescription;
			return objDataBase.StoreLoggedData(objSite, ChannelConfig.IndexToID(a_intChannel), objValues, strUnits) > 0;
		}

		#endregion

		#region Requests by text

		/// <summary>
		/// Asks the logger by text to send today's data now: one request per channel, A then B.
		/// </summary>
		/// <returns>True when both requests went out.</returns>
		public bool ReabackWmrImmediate(WmrLogger a_objLogger)
		{
			bool blnSentA = ReabackWmrRemote(a_objLogger, "A", DateTime.Today, DateTime.Today);
			return ReabackWmrRemote(a_objLogger, "B", DateTime.Today, DateTime.Today) && blnSentA;
		}

		/// <summary>
		/// Asks the logger by text for a channel's data, one request per day from a_dtmStart to
		/// a_dtmEnd (both included).
		/// </summary>
		/// <param name="a_objLogger">The logger (its LoggerPhoneNumber is texted).</param>
		/// <param name="a_strChannel">"A" or "B".</param>
		/// <param name="a_dtmStart">The first day.</param>
		/// <param name="a_dtmEnd">The last day.</param>
		/// <returns>True when every request went out (false when there was none).</returns>
		public bool ReabackWmrRemote(WmrLogger a_objLogger, string a_strChannel, DateTime a_dtmStart, DateTime a_dtmEnd)
		{
			LanguageFormat objLanguageFormat = new LanguageFormat();
			bool blnAllSent = true;
			int intSent = 0;
			lock (a_objLogger)
			{
				for (DateTime dtmDay = a_dtmStart.Date; dtmDay <= a_dtmEnd.Date; dtmDay = dtmDay.AddDays(1))
				{
					if (a_objLogger.RequestImmediateTransmission(a_strChannel, dtmDay.ToString(REQUEST_DATE_FORMAT, objLanguageFormat.DateTimeFormat)))
						intSent++;
					else
						blnAllSent = false;
				}
			}
			return blnAllSent && intSent > 0;
		}

		#endregion

		#region Helpers

		private void RaiseProgress(enProgressType a_enProgressType, object a_objValue)
		{
			ProgressBarUpdateEventHandler objHandler = ProgressBarUpdate;
			if (objHandler != null)
				objHandler(this, new ProgressBarUpdateEventArgs(a_enProgressType, a_objValue));
		}


		/// <summary>
		/// What a settings group holds, as the user reads it.
		/// </summary>
		private static string GetGroupDescription(string a_strGroup)
		{
			if (a_strGroup == XiLogWmrPropertyChecker.GROUP_FLI_A || a_strGroup == XiLogWmrPropertyChecker.GROUP_FLI_B)
				return string.Format("{0} {1}", resourceManager.GetString("srGroupFLI"), a_strGroup == XiLogWmrPropertyChecker.GROUP_FLI_A ? "A" : "B");
			return resourceManager.GetString("srGroup" + a_strGroup);
		}

		/// <summary>The field at the index, "" when there are fewer fields.</summary>
		private static string Field(string[] a_arrFields, int a_intIndex)
		{
			if (a_arrFields == null || a_intIndex >= a_arrFields.Length || a_arrFields[a_intIndex] == null)
				return "";
			return a_arrFields[a_intIndex];
		}

		/// <summary>A text field: a field never holds ';'.</summary>
		private static string Text(string a_strText)
		{
			return a_strText == null ? "" : a_strText.Replace(';', ',').Replace('\r', ' ').Replace('\n', ' ');
		}

		private static string Flag(bool a_blnValue)
		{
			return a_blnValue ? "1" : "0";
		}

		private static string Number(double a_dblValue)
		{
			return a_dblValue.ToString("R", CultureInfo.InvariantCulture);
		}

		private static string Number(float a_fltValue)
		{
			return a_fltValue.ToString("R", CultureInfo.InvariantCulture);
		}

		private static string Number(long a_lngValue)
		{
			return a_lngValue.ToString(CultureInfo.InvariantCulture);
		}

		private static string Time(DateTime a_dtmValue)
		{
			return a_dtmValue.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
		}

		private static bool ParseFlag(string a_strValue)
		{
			string strValue = a_strValue.Trim();
			if (strValue == "1" || string.Equals(strValue, "true", StringComparison.OrdinalIgnoreCase))
				return true;
			if (strValue == "0" || strValue == "" || string.Equals(strValue, "false", StringComparison.OrdinalIgnoreCase))
				return false;
			throw new FormatException("Not a flag: " + a_strValue);
		}

		private static int ParseInt(string a_strValue)
		{
			return int.Parse(a_strValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		private static long ParseLong(string a_strValue)
		{
			return long.Parse(a_strValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		private static double ParseDouble(string a_strValue)
		{
			return double.Parse(a_strValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>A time of day (HH:mm) on the date the time pickers use.</summary>
		private static DateTime ParseTime(string a_strValue)
		{
			DateTime dtmTime = DateTime.ParseExact(a_strValue.Trim(), new string[] { "HH:mm", "H:mm", "HH:mm:ss" },
				CultureInfo.InvariantCulture, DateTimeStyles.None);
			return XiLogWMRLoggerConfig.TIME_BASE_DATE.Add(dtmTime.TimeOfDay);
		}

		#endregion
	}
}
