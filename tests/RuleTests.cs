/*
 * Checks, one rule per test, the sums, config change tracking, page checks and text handling the
 * meter reader's jobs rest on, plus cases that once went wrong in them. Some tests call the
 * calculation and config types directly with no host; the others start a Workspace and send texts
 * or open forms as in the job tests. NewConfig and Channel build a fresh config and reach channel
 * A at index 0 and channel B at index 1. Tests that open pages still make a Workspace, even
 * without starting it, and dispose it with the page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.CommonLib;
using PrimeWorks.DataBaseLibrary;
using Valmebex.Logger.XiLog.Wmr.DB;
using Valmebex.Logger.XiLog.Wmr.UI;
using Valmebex.Utilities;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules the jobs rest on, and faults once seen in them, one test a rule.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// One number serves both as a stored site's phone number and as the sender of incoming
		/// texts, which ties each text to its site.
		/// </summary>
		private const string PHONE = "+447700900001";

		[Fact]
		public void CalibrationSumsTurnFCalIntoFrmAndPirAndBack()
		{
			// 2 litres a pulse at one pulse a second is 2 l/s = 7200 l/h.
			double dblFrm = XiLogWmrCalculations.CalculateFRMvalue(DataUnitsEnum.Litres_Per_Hour, 2.0);
			Assert.Equal(7200.0, dblFrm, 6);
			Assert.Equal(2.0, XiLogWmrCalculations.GetFCal(dblFrm, DataUnitsEnum.Litres_Per_Hour), 9);
			// 10 litres a pulse: 100 pulses to the cubic metre.
			Assert.Equal(100.0, XiLogWmrCalculations.CalculatePIRvalue(DataUnitsEnum.Cubic_Metres, 10f), 9);
		}

		/// <summary>
		/// SetFlashFire clears the flag on any channel the sensor type does not use; for sensSiteB
		/// with both flags set, only channel B stays true.
		/// </summary>
		[Theory]
		[InlineData(WmrSensorType.SensorEnum.sensSiteA, true, false)]
		[InlineData(WmrSensorType.SensorEnum.sensSiteB, false, true)]
		[InlineData(WmrSensorType.SensorEnum.sensNoSensor, false, false)]
		[InlineData(WmrSensorType.SensorEnum.sensDualsite, true, true)]
		public void FlashFireFollowsTheChannelsTheSensorTypeUses(WmrSensorType.SensorEnum a_enSensor, bool a_blnA, bool a_blnB)
		{
			XiLogWMRLoggerConfig objConfig = NewConfig();
			objConfig.SensorType = (int)a_enSensor;
			Channel(objConfig, 0).FlashFire = Channel(objConfig, 1).FlashFire = true;

			XiLogWmrCalculations.SetFlashFire(ref objConfig, true);

			Assert.Equal(a_blnA, Channel(objConfig, 0).FlashFire);
			Assert.Equal(a_blnB, Channel(objConfig, 1).FlashFire);
			// GetFlashFire is true only when the type uses the channel whose flag is passed as
			// true.
			Assert.Equal(a_blnA, XiLogWmrCalculations.GetFlashFire(a_enSensor, true, false));
			Assert.Equal(a_blnB, XiLogWmrCalculations.GetFlashFire(a_enSensor, false, true));
		}

		/// <summary>
		/// Passing nulls to WmrDataManager is enough to count messages: none for a fresh config,
		/// one when host and alarm numbers change, and a second once channel B's FRM changes.
		/// </summary>
		[Fact]
		public void RemoteProgrammingSendsOneMessagePerChangedGroup()
		{
			WmrDataManager objManager = new WmrDataManager(null, null, null);
			XiLogWMRLoggerConfig objConfig = NewConfig();
			Assert.Equal(0, objManager.CheckRemoteMessagesToSend(objConfig));
			Assert.False(XiLogWmrPropertyChecker.SendMessageTransmitTime(objConfig.GetModifiedProperties()));

			objConfig.HostNumber = "+447700900002";
			objConfig.AlarmNumber = "+447700900003";
			Assert.Equal(1, objManager.CheckRemoteMessagesToSend(objConfig));

			Channel(objConfig, 1).FRM = 0.25;
			Assert.Equal(2, objManager.CheckRemoteMessagesToSend(objConfig));
			// The channel B FRM change is also expected to make the transmit time message due.
			Assert.True(XiLogWmrPropertyChecker.SendMessageTransmitTime(objConfig.GetModifiedProperties()));
		}

		/// <summary>
		/// Modified properties name config fields plainly and channel fields with their channel ID
		/// first.
		/// </summary>
		[Fact]
		public void ConfigTracksChangesAndSurvivesItsXml()
		{
			XiLogWMRLoggerConfig objConfig = NewConfig();
			objConfig.SiteName = "Reservoir";
			Channel(objConfig, 1).FRM = 0.25;
			Assert.Contains("SiteName", objConfig.GetModifiedProperties());
			Assert.Contains("Channel_B.FRM", objConfig.GetModifiedProperties());

			objConfig.AcceptChanges();
			// The channel tracks its own changes, so the config's AcceptChanges alone would still
			// leave Channel_B.FRM reported.
			Channel(objConfig, 1).AcceptChanges();
			Assert.Empty(objConfig.GetModifiedProperties());

			// RejectChanges brings back the last accepted name, here Reservoir, and clears the
			// change list.
			objConfig.SiteName = "Tower";
			objConfig.RejectChanges();
			Assert.Equal("Reservoir", objConfig.SiteName);
			Assert.Empty(objConfig.GetModifiedProperties());

			objConfig.VirtualSiteName = "Reservoir - B";
			objConfig.SensorType = (int)WmrSensorType.SensorEnum.sensDualsite;
			objConfig.HighAlarmB = 12.5f;
			objConfig.MessageReceiveTime = new DateTime(2000, 1, 1, 14, 30, 0);
			Channel(objConfig, 1).MeterFlowIndex = 123456L;

			// The config must survive its own XML, including its float, time and long fields, the
			// channel subtype and IDs, and must load with no changes pending.
			XiLogWMRLoggerConfig objLoaded = new XiLogWMRLoggerConfig();
			objLoaded.LoadXMLData(objConfig.CreateXmlDoc());

			Assert.Equal("Reservoir", objLoaded.SiteName);
			Assert.Equal("Reservoir - B", objLoaded.VirtualSiteName);
			Assert.Equal((int)WmrSensorType.SensorEnum.sensDualsite, objLoaded.SensorType);
			Assert.Equal(12.5f, objLoaded.HighAlarmB);
			Assert.Equal(new DateTime(2000, 1, 1, 14, 30, 0), objLoaded.MessageReceiveTime);
			Assert.Equal(2, objLoaded.Channels.Count);
			Assert.All(objLoaded.Channels.Cast<object>(), c => Assert.IsType<XiLogWMRChannelConfig>(c));
			Assert.Equal("Channel_B", Channel(objLoaded, 1).ID);
			Assert.Equal(0.25, Channel(objLoaded, 1).FRM);
			Assert.Equal(123456L, Channel(objLoaded, 1).MeterFlowIndex);
			Assert.Empty(objLoaded.GetModifiedProperties());
		}

		/// <summary>
		/// Offsets from -48 to 48 pass and 49 fails; text, an empty box or a bare minus fail, as
		/// does the short phone number even with offset 0.
		/// </summary>
		[Theory]
		[InlineData("48", PHONE, true)]
		[InlineData("-48", PHONE, true)]
		[InlineData("49", PHONE, false)]
		[InlineData("x", PHONE, false)]
		[InlineData("", PHONE, false)]
		[InlineData("-", PHONE, false)]
		[InlineData("0", "12345", false)]
		public void GeneralPageChecksGmtOffsetAndPhoneNumbers(string a_strOffset, string a_strPhone, bool a_blnValid)
		{
			using (new Workspace())
			using (GeneralControl objControl = new GeneralControl())
			{
				Ui.Type(objControl, "txtGMToffset", a_strOffset);
				Ui.Type(objControl, "txtPhoneNumber", a_strPhone);
				Ui.Type(objControl, "txtHostNumber", "+447700900002");
				Assert.Equal(a_blnValid, objControl.VerifyInputControls());
			}
		}

		/// <summary>
		/// Site A needs a name and a non-zero FCal; a dual site with the same name on both channels
		/// fails and raises exactly one message box.
		/// </summary>
		[Theory]
		[InlineData(WmrSensorType.SensorEnum.sensSiteA, "Reservoir", "", "2", true, 0)]
		[InlineData(WmrSensorType.SensorEnum.sensSiteA, "", "", "2", false, 0)]
		[InlineData(WmrSensorType.SensorEnum.sensSiteA, "Reservoir", "", "0", false, 0)]
		[InlineData(WmrSensorType.SensorEnum.sensDualsite, "Reservoir", "Tower", "2", true, 0)]
		[InlineData(WmrSensorType.SensorEnum.sensDualsite, "Reservoir", "Reservoir", "2", false, 1)]
		public void SiteDetailsPageChecksNamesAndCalibration(WmrSensorType.SensorEnum a_enSensor, string a_strNameA, string a_strNameB,
			string a_strFCal, bool a_blnValid, int a_intBoxes)
		{
			using (new Workspace())
			using (SiteDetailsControl objControl = new SiteDetailsControl(null))
			{
				Ui.Find<ComboBox>(objControl, "cmbsensorType").SelectedIndex = (int)a_enSensor;
				Ui.Type(objControl, "txtSiteA_Name", a_strNameA);
				Ui.Type(objControl, "txtSiteB_Name", a_strNameB);
				Ui.Type(objControl, "txtSiteA_FCal", a_strFCal);
				Ui.Type(objControl, "txtSiteB_FCal", a_strFCal);
				bool blnValid = false;
				// The result is set inside the lambda because Ui.Answer takes an action and
				// returns only the texts of the boxes it answered.
				List<string> arBoxes = Ui.Answer(() => blnValid = objControl.VerifyInputControls());
				Assert.Equal(a_blnValid, blnValid);
				Assert.Equal(a_intBoxes, arBoxes.Count);
			}
		}

		/// <summary>
		/// The stored number has spaces but the text's sender has none, and they must still match;
		/// an unknown sender gets a new config named after its number, making two sites.
		/// </summary>
		[Fact]
		public void IncomingTextFindsItsSiteByPhoneNumber()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", "+44 7700 900001");

				objWork.Host.ReceiveText(PHONE, "NTS;gate pit");
				objWork.Host.ReceiveText("+447700900099", "NTS;by the bridge");

				Assert.Equal("gate pit", objWork.Config("Reservoir").Notes);
				XiLogWMRLoggerConfig objNew = objWork.Config("+447700900099");
				Assert.NotNull(objNew);
				Assert.Equal("by the bridge", objNew.Notes);
				Assert.Equal(2, objWork.Host.Sites.Count);
			}
		}

		/// <summary>
		/// FlowRateChannel2 is expected as a High event on channel B, while ZeroFlowAlarm becomes
		/// CheckForLeak on the channel named in its text.
		/// </summary>
		[Fact]
		public void AlarmTextsAreStoredAsEventsOnTheirChannel()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", PHONE);

				objWork.Host.ReceiveText(PHONE, "ALM;FlowRateChannel2;2026-12-01 03:00;12.5;10;high flow");
				objWork.Host.ReceiveText(PHONE, "ALM;ZeroFlowAlarm;2026-12-02 04:00;0;0;Ch B no flow");
				objWork.Host.ReceiveText(PHONE, "ALM;ZeroFlowAlarm;2026-12-03 04:00;0;0;Ch A no flow");

				string strEvents = Path.Combine(objWork.Host.DataBase.GetSitePath(objWork.FindSite("Reservoir")), DataBase.EVENTS_FILE);
				Assert.Equal(new[] {
					"2026-12-01 03:00:00,Threshold,High,Channel_B,12.5,10,True",
					"2026-12-02 04:00:00,Threshold,CheckForLeak,Channel_B,0,0,True",
					"2026-12-03 04:00:00,Threshold,CheckForLeak,Channel_A,0,0,True" }, File.ReadAllLines(strEvents));
			}
		}

		/// <summary>
		/// The setup text gives channel B its own virtual site name; after the CCD text that site
		/// must exist with a config of its own and be associated with Reservoir.
		/// </summary>
		[Fact]
		public void DualSensorFilesChannelBUnderItsVirtualSite()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", PHONE);

				objWork.Host.ReceiveText(PHONE, "BOP;Reservoir;Reservoir - B;+447700900002;M-1;M-2;+447700900003");
				objWork.Host.ReceiveText(PHONE, "CCD;0;0;0.5;0.5;10;10;3;1;1;02:00");

				PWObject objVirtual = objWork.FindSite("Reservoir - B");
				Assert.NotNull(objVirtual);
				Assert.NotNull(objWork.Host.DataBase.GetConfigData(objVirtual, typeof(XiLogWMRLoggerConfig)));
				Assert.Equal("Reservoir", DataBase.GetAssociatedSite(objVirtual));

				// The report's channel B values are expected only under the virtual site, none
				// under Reservoir's Channel_B.
				objWork.Host.ReceiveText(PHONE, "RPT;1;3;2026-12-01 00:00;2026-12-01 02:00;10;21;M-2;1.5;1.25;0.75");

				Assert.Equal(new[] { 1.5, 1.25, 0.75 }, objWork.Host.DataBase.GetLoggedData(objVirtual, "Channel_B").Values);
				Assert.Empty(objWork.Host.DataBase.GetLoggedData(objWork.FindSite("Reservoir"), "Channel_B"));
			}
		}

		/// <summary>
		/// Data exists four days ago and yesterday, so the days three and two back are the gaps;
		/// over GSM each gets one request for channel A.
		/// </summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void GapsAreFilledByOneRequestPerMissingDayOverGsmOnly(bool a_blnInternet)
		{
			using (Workspace objWork = new Workspace())
			{
				// With the Internet setting, written before Start, no requests are sent and
				// allMessagesSent is false.
				if (a_blnInternet)
					new ConfigFile().SetString("SMS", "Internet", "true");
				objWork.Start();
				objWork.Site("Reservoir", PHONE);
				PWObject objSite = objWork.FindSite("Reservoir");
				SortedList<DateTime, double> objValues = new SortedList<DateTime, double>();
				objValues[DateTime.Today.AddDays(-4)] = 1.5;
				objValues[DateTime.Today.AddDays(-1)] = 2.5;
				objWork.Host.DataBase.StoreLoggedData(objSite, "Channel_A", objValues, "l/s");

				GapsEventArgs objArgs = objWork.Host.FillGaps(objSite);

				List<string> arExpected = a_blnInternet ? new List<string>() : new[] { -3, -2 }
					.Select(d => PHONE + " REQ;A;" + DateTime.Today.AddDays(d).ToString("dd/MM/yy", CultureInfo.InvariantCulture)).ToList();
				Assert.Equal(arExpected, objWork.Outbox);
				Assert.Equal(arExpected.Count, objArgs.messagesSent);
				Assert.Equal(!a_blnInternet, objArgs.allMessagesSent);
			}
		}

		#region Faults once seen in the jobs

		/// <summary>
		/// PopulateVisual must show the flag from channel B for a site B config and leave the
		/// config's flags as they were.
		/// </summary>
		[Fact]
		public void SiteDetailsKeepsChannelBFlashFireOfASiteBConfig()
		{
			XiLogWMRLoggerConfig objConfig = NewConfig();
			objConfig.SensorType = (int)WmrSensorType.SensorEnum.sensSiteB;
			Channel(objConfig, 1).FlashFire = true;
			using (new Workspace())
			using (SiteDetailsControl objControl = new SiteDetailsControl(null))
			{
				objControl.PopulateVisual(objConfig);

				Assert.True(Ui.Find<CheckBox>(objControl, "chkFlashFire").Checked);
				Assert.True(Channel(objConfig, 1).FlashFire);
				Assert.False(Channel(objConfig, 0).FlashFire);
			}
		}

		/// <summary>
		/// The receive time set by the MRT text must appear as the time of day in the site's
		/// program form.
		/// </summary>
		[Fact]
		public void ReceiveTimeTextShowsInTheSitesProgramForm()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", PHONE);
				objWork.Host.ReceiveText(PHONE, "MRT;14:30");

				Open(objWork, "Reservoir", "Program", "Local");

				ProgramForm frmProgram = objWork.Form<ProgramForm>();
				Assert.NotNull(frmProgram);
				Assert.Equal(new TimeSpan(14, 30, 0), Ui.Find<DateTimePicker>(frmProgram, "dtpTimeOfReception").Value.TimeOfDay);
			}
		}

		/// <summary>
		/// Setting channel B must tick only its button and read back as channel B.
		/// </summary>
		[Fact]
		public void RemoteReadbackSetToChannelBShowsChannelB()
		{
			using (ReadbackRemoteControl objControl = new ReadbackRemoteControl())
			{
				objControl.SetChannel(ReadbackForm.ReadbackChannel.Channel_B);

				Assert.True(Ui.Find<RadioButton>(objControl, "radioChannelB").Checked);
				Assert.False(Ui.Find<RadioButton>(objControl, "radioChannelA").Checked);
				Assert.Equal(ReadbackForm.ReadbackChannel.Channel_B, objControl.GetChannel());
			}
		}

		/// <summary>
		/// The alarm texts come from the opened site, and loading Tower's config through
		/// LoadSiteFrm must replace them with Tower's.
		/// </summary>
		[Fact]
		public void ProgramFormsAlarmPageShowsTheSitesAlarmTexts()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", PHONE, c => { c.SoftwareVersion = "2.11"; c.CableCutAlarmText = "Cable cut"; c.DoorAlarmText = "Door open"; });
				objWork.Site("Tower", "+447700900005", c => { c.SoftwareVersion = "2.11"; c.CableCutAlarmText = "Tower cable"; });
				Open(objWork, "Reservoir", "Program", "Local");
				ProgramForm frmProgram = objWork.Form<ProgramForm>();

				Assert.Equal("Cable cut", Ui.Find<TextBox>(frmProgram, "tbCableCutAlarmText").Text);
				Assert.Equal("Door open", Ui.Find<TextBox>(frmProgram, "tbDoorAlarmText").Text);

				Ui.Answer(() => Ui.Click(frmProgram, "btnLoadConfig"), d => { ((LoadSiteFrm)d).SelectSite("Tower"); Ui.Click(d, "btnOK"); });

				Assert.Equal("Tower cable", Ui.Find<TextBox>(frmProgram, "tbCableCutAlarmText").Text);
			}
		}

		/// <summary>
		/// A remote program form hides Read Config; a local one opened afterwards must show it, and
		/// a local readback after a remote one must show the local control.
		/// </summary>
		[Fact]
		public void LocalContextMenuAfterARemoteJobUsesTheSerialLogger()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", PHONE);

				Open(objWork, "Reservoir", "Program", "Remote");
				Assert.False(Ui.Find<Button>(objWork.Form<ProgramForm>(), "btnReadConfig").Visible);
				objWork.Form<ProgramForm>().Close();
				Open(objWork, "Reservoir", "Program", "Local");
				Assert.True(Ui.Find<Button>(objWork.Form<ProgramForm>(), "btnReadConfig").Visible);
				objWork.Form<ProgramForm>().Close();

				Open(objWork, "Reservoir", "Readback", "Remote");
				objWork.Form<ReadbackForm>().Close();
				Open(objWork, "Reservoir", "Readback", "Local");
				Assert.True(Ui.Find<Control>(objWork.Form<ReadbackForm>(), "m_objReadbackLocalControl").Visible);
			}
		}

		[Fact]
		public void GeneralPageStartsAtThisPcsGmtOffset()
		{
			// TZ is saved so the finally block can restore it for the tests that follow.
			string strTimeZone = Environment.GetEnvironmentVariable("TZ");
			try
			{
				// This PC at UTC+5 (the Etc zones have the sign the other way round).
				Environment.SetEnvironmentVariable("TZ", "Etc/GMT-5");
				// ClearCachedData drops the cached local zone, so TimeZoneInfo reads the new TZ
				// value.
				TimeZoneInfo.ClearCachedData();
				using (new Workspace())
				using (GeneralControl objControl = new GeneralControl())
				{
					Assert.Equal("5", Ui.Find<TextBox>(objControl, "txtGMToffset").Text);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", strTimeZone);
				TimeZoneInfo.ClearCachedData();
			}
		}

		#endregion

		/// <summary>Clicks the site's context menu entry, answering any message box that opens.</summary>
		private static void Open(Workspace a_objWork, string a_strSite, params string[] a_arPath)
		{
			// Ui.Answer is given no results, so a message box raised by opening the form is closed
			// without a chosen answer and the test carries on.
			Ui.Answer(() => Assert.True(a_objWork.Host.ClickContextMenu(a_objWork.FindSite(a_strSite), a_arPath)));
		}

		private static XiLogWMRLoggerConfig NewConfig()
		{
			XiLogWMRLoggerConfig objConfig = null;
			// CreatWMRLoggerConfig fills the null reference with a new config.
			WmrDataManager.CreatWMRLoggerConfig(ref objConfig);
			return objConfig;
		}

		private static XiLogWMRChannelConfig Channel(XiLogWMRLoggerConfig a_objConfig, int a_intIndex)
		{
			// Channels holds plain objects, so each is cast; index 0 is channel A and 1 is channel
			// B.
			return (XiLogWMRChannelConfig)a_objConfig.Channels[a_intIndex];
		}
	}
}
