/*
 * Drives the meter reader plug-in end to end through a Workspace, which is started, given a
 * logger, sites or settings, and then used through its host's menus and the plug-in's forms as a
 * user would. Each test makes its own Workspace in a using block, so sites, settings and open
 * forms do not carry into the next test. Ui.Answer runs an action and answers the message boxes it
 * raises with the given results in order. The tests compare its returned texts with what the user
 * should be told, then check logger groups, saved site configs, logged data or the outbox of sent
 * texts.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using Valmebex.Logger.XiLog.Wmr.DB;
using Valmebex.Logger.XiLog.Wmr.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// One test a job, run through the plug-in as the host joins it, checking what a user sees.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// Single throws unless the options dialog holds exactly one page, so the last assert also
		/// proves the plug-in adds no more than its own page.
		/// </summary>
		[Fact]
		public void PlugInStartsWithItsMenusAndPropertyPage()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				foreach (string strItem in new[] { "Program", "Readback", "Signal Strength Test...", "Commissioning Mode" })
					Assert.NotNull(objWork.Host.FindMenuItem("WMR", strItem));
				Assert.NotNull(objWork.Host.FindMenuItem("WMR", "Program", "Program Local..."));
				Assert.Equal("Water Meter Reader", objWork.Host.CreateOptionsDialog().Pages.Single().Text);
			}
		}

		/// <summary>
		/// Logger(1, "") comes before the menu click; the matching test without it expects
		/// "Connection failed." and no saved site.
		/// </summary>
		[Fact]
		public void ProgramLocalWritesTheLoggerSavesTheSiteAndReadsItBack()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Logger(1, "");
				Assert.True(objWork.Host.ClickMenu("WMR", "Program", "Program Local..."));
				ProgramForm frmProgram = objWork.Form<ProgramForm>();
				// The index comes from the sensor enum, so this relies on the combo box listing
				// sensor types in the enum's order.
				Ui.Find<ComboBox>(frmProgram, "cmbsensorType").SelectedIndex = (int)WmrSensorType.SensorEnum.sensSiteA;
				Ui.Type(frmProgram, "txtSiteA_Name", "Reservoir");
				Ui.Type(frmProgram, "txtSiteA_MeterReading", "1200");
				Ui.Type(frmProgram, "txtPhoneNumber", "+447700900001");
				Ui.Type(frmProgram, "txtHostNumber", "+447700900002");

				// The three OK results answer, in order, the message boxes that programming raises
				// here.
				Ui.Answer(() => Ui.Click(frmProgram, "m_btnProgram"), DialogResult.OK, DialogResult.OK, DialogResult.OK);

				// The site name is expected first in the logger's BOP group and the meter reading
				// second in FLI0; the saved config is looked up by site name and keeps a cable cut
				// trigger of 0.
				Assert.Equal("Reservoir", objWork.LoggerGroup(1, "BOP")[0]);
				Assert.Equal("1200", objWork.LoggerGroup(1, "FLI0")[1]);
				Assert.Equal("+447700900001", objWork.Config("Reservoir").PhoneNumber);
				Assert.Equal(0, objWork.Config("Reservoir").CableCutAlarmTrigger);

				// Fields are changed after programming so that Read Config can be seen to
				// overwrite them with the logger's values rather than keep the typed ones.
				Ui.Type(frmProgram, "txtSiteA_Name", "Changed");
				Ui.Type(frmProgram, "txtHostNumber", "+447700900009");
				Ui.Find<CheckBox>(frmProgram, "chkXMS").Checked = true;
				Ui.Answer(() => Ui.Click(frmProgram, "btnReadConfig"), DialogResult.OK);
				Assert.Equal("Reservoir", Ui.Find<TextBox>(frmProgram, "txtSiteA_Name").Text);
				Assert.Equal("+447700900002", Ui.Find<TextBox>(frmProgram, "txtHostNumber").Text);
			}
		}
		/// <summary>
		/// No Logger call here, so the program click ends on a connection failure and no config is
		/// stored under the typed name.
		/// </summary>
		[Fact]
		public void ProgramLocalWithNoLoggerSaysConnectionFailedAndSavesNothing()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Host.ClickMenu("WMR", "Program", "Program Local...");
				ProgramForm frmProgram = objWork.Form<ProgramForm>();
				Ui.Type(frmProgram, "txtSiteA_Name", "Reservoir");
				Ui.Type(frmProgram, "txtPhoneNumber", "+447700900001");
				Ui.Type(frmProgram, "txtHostNumber", "+447700900002");

				Assert.Equal("Connection failed.", Ui.Answer(() => Ui.Click(frmProgram, "m_btnProgram"), DialogResult.OK).Last());
				Assert.Null(objWork.Config("Reservoir"));
			}
		}

		/// <summary>
		/// Only the meter reference differs from the stored site, so exactly one text is expected:
		/// the site's number, a space, then the SET;BOP group carrying the name, host number and
		/// new reference.
		/// </summary>
		[Fact]
		public void ProgramRemoteSendsOneTextPerChangedGroup()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				// The lambda edits the site's stored config before the form opens, so the form
				// starts from these values and only later edits count as changes.
				objWork.Site("Reservoir", "+447700900001", c => { c.SensorType = (int)WmrSensorType.SensorEnum.sensSiteA; c.HostNumber = "+447700900002"; c.Network = "Vodafone"; });
				Assert.True(objWork.Host.ClickMenu("WMR", "Program", "Program Remote..."));
				ChooseSite(objWork, "Reservoir");
				ProgramForm frmProgram = objWork.Form<ProgramForm>();
				Ui.Type(frmProgram, "txtSiteA_MeterRef", "M-7");

				Ui.Answer(() => Ui.Click(frmProgram, "m_btnProgram"), DialogResult.OK);

				Assert.Equal(new[] { "+447700900001 SET;BOP;Reservoir;;+447700900002;M-7;;" }, objWork.Outbox);
			}
		}

		/// <summary>
		/// With nothing typed, the program click raises one box and is given no result to answer
		/// with; the outbox must stay empty.
		/// </summary>
		[Fact]
		public void ProgramRemoteWithNothingChangedSaysSo()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", "+447700900001", c => { c.SensorType = (int)WmrSensorType.SensorEnum.sensSiteA; c.HostNumber = "+447700900002"; c.Network = "Vodafone"; });
				objWork.Host.ClickMenu("WMR", "Program", "Program Remote...");
				ChooseSite(objWork, "Reservoir");

				Assert.Equal(new[] { "No settings have changed, so there are no messages to send." },
					Ui.Answer(() => Ui.Click(objWork.Form<ProgramForm>(), "m_btnProgram")));
				Assert.Empty(objWork.Outbox);
			}
		}

		[Fact]
		public void ReadbackLocalStoresTheLoggedData()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				// The logger holds BOP and CCD groups and two channel A pulse records; the 120 and
				// 30 pulses are expected stored as 12.0 and 3.0, a tenth of each count with this
				// setup.
				objWork.Logger(1, "<group name=\"BOP\"><v>Reservoir</v><v></v><v></v><v></v><v></v><v></v></group>" +
					"<group name=\"CCD\"><v>0</v><v>0</v><v>1</v><v>1</v><v>10</v><v>10</v><v>1</v><v>1</v><v>1</v><v>02:00</v></group>" +
					"<record time=\"2026-12-01T00:00:00\" channel=\"A\" pulses=\"120\"/><record time=\"2026-12-01T00:15:00\" channel=\"A\" pulses=\"30\"/>");
				objWork.Host.ClickMenu("WMR", "Readback", "Readback Local...");

				// An empty list means the readback finished without raising any message box.
				Assert.Empty(Ui.Answer(() => Ui.Click(objWork.Form<ReadbackForm>(), "m_btnReadback")));

				Assert.Equal(new[] { 12.0, 3.0 }, objWork.Host.DataBase.GetLoggedData(objWork.FindSite("Reservoir"), "Channel_A").Values);
			}
		}

		/// <summary>
		/// With no logger attached, the readback answers a single box saying no data could be read.
		/// </summary>
		[Fact]
		public void ReadbackLocalWithNoLoggerSaysNoLoggedData()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Host.ClickMenu("WMR", "Readback", "Readback Local...");

				Assert.Equal(new[] { "No logged data could be read from the logger." },
					Ui.Answer(() => Ui.Click(objWork.Form<ReadbackForm>(), "m_btnReadback")));
			}
		}

		/// <summary>
		/// The first click uses the form's defaults and is expected to send one channel A request
		/// for today.
		/// </summary>
		[Fact]
		public void ReadbackRemoteRequestsTodayAndDateRangesByText()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", "+447700900001");
				objWork.Host.ClickMenu("WMR", "Readback", "Readback Remote...");
				ChooseSite(objWork, "Reservoir");
				ReadbackForm frmReadback = objWork.Form<ReadbackForm>();
				Ui.Answer(() => Ui.Click(frmReadback, "m_btnReadback"));

				// Choosing the between mode and channel B makes the second click send a channel B
				// request for today followed by one request a day for the range, each expected
				// dated the day after its picked day.
				Ui.Find<RadioButton>(frmReadback, "m_rbnSendBetween").Checked = true;
				Ui.Find<RadioButton>(frmReadback, "radioChannelB").Checked = true;
				Ui.Find<DateTimePicker>(frmReadback, "dtpEndDate").Value = new DateTime(2026, 12, 2);
				Ui.Find<DateTimePicker>(frmReadback, "dtpStartDate").Value = new DateTime(2026, 12, 1);
				Ui.Answer(() => Ui.Click(frmReadback, "m_btnReadback"), DialogResult.OK);

				// InvariantCulture keeps the slashes, since "/" in a custom date format would
				// otherwise become the machine's date separator.
				string strToday = DateTime.Today.ToString("dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
				Assert.Equal(new[] { "+447700900001 REQ;A;" + strToday, "+447700900001 REQ;B;" + strToday,
					"+447700900001 REQ;B;02/12/26", "+447700900001 REQ;B;03/12/26" }, objWork.Outbox);
			}
		}

		[Fact]
		public void SignalStrengthTestOverTheCableShowsStrengthAndRating()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Logger(1, "");
				// Answering No to the opening question takes the cable path, where the test
				// expects a strength of 65 rated Good.
				Ui.Answer(() => objWork.Host.ClickMenu("WMR", "Signal Strength Test..."), DialogResult.No);
				SignalStrengthTestForm frmTest = objWork.Form<SignalStrengthTestForm>();

				Ui.Click(frmTest, "btnStart");

				Assert.Equal(65, Ui.Find<ProgressBar>(frmTest, "prgSignalStrength").Value);
				Assert.Equal("Good", Ui.Find<Label>(frmTest, "lblRating").Text);
			}
		}

		/// <summary>
		/// Answering Yes takes the text path; each reply from the site opens a SignalMsgBox, and
		/// pressing its Yes moves the test on a step.
		/// </summary>
		[Fact]
		public void SignalStrengthTestByTextRunsToCommissioningModeOff()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", "+447700900001");
				Ui.Answer(() => objWork.Host.ClickMenu("WMR", "Signal Strength Test..."), DialogResult.Yes);
				Ui.Answer(() => ChooseSite(objWork, "Reservoir"));
				SignalStrengthTestForm frmTest = objWork.Form<SignalStrengthTestForm>();
				Ui.Answer(() => Ui.Click(frmTest, "btnStart"));

				// The SGT reply is answered by an SGR query, and SGR;75 gives the strength of 75;
				// after that a COM;0 text turns commissioning mode off.
				objWork.Host.ReceiveText("+447700900001", "SGT");
				Ui.Click(Application.OpenForms.OfType<SignalMsgBox>().Single(), "btnYes");
				objWork.Host.ReceiveText("+447700900001", "SGR;75");
				Ui.Click(Application.OpenForms.OfType<SignalMsgBox>().Single(), "btnYes");

				Assert.Equal(75, Ui.Find<ProgressBar>(frmTest, "prgSignalStrength").Value);
				Assert.Equal(new[] { "+447700900001 SGT?", "+447700900001 SGR?", "+447700900001 COM;0" }, objWork.Outbox);
			}
		}

		/// <summary>
		/// The first On is tried before any logger exists and must say the connection failed; after
		/// Logger is called, On and Off are expected to write "1" and then "0" as the first COM
		/// value.
		/// </summary>
		[Fact]
		public void CommissioningModeOnAndOffOverTheCable()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				Assert.Equal(new[] { "Connection failed." }, Ui.Answer(() => objWork.Host.ClickMenu("WMR", "Commissioning Mode", "On")));
				objWork.Logger(1, "");

				Assert.Equal(new[] { "Commissioning Mode On" }, Ui.Answer(() => objWork.Host.ClickMenu("WMR", "Commissioning Mode", "On")));
				Assert.Equal("1", objWork.LoggerGroup(1, "COM")[0]);
				Ui.Answer(() => objWork.Host.ClickMenu("WMR", "Commissioning Mode", "Off"));
				Assert.Equal("0", objWork.LoggerGroup(1, "COM")[0]);
			}
		}

		/// <summary>
		/// Each context menu path opens a form for the clicked site, filled from its config;
		/// opening the readback form is expected to leave no ProgramForm open.
		/// </summary>
		[Fact]
		public void SiteContextMenuOpensTheSiteForms()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Site("Reservoir", "+447700900001", c => c.SensorType = (int)WmrSensorType.SensorEnum.sensSiteA);
				PWObject objSite = objWork.FindSite("Reservoir");

				Assert.True(objWork.Host.ClickContextMenu(objSite, "Program", "Local"));
				Assert.Equal("Reservoir", Ui.Find<TextBox>(objWork.Form<ProgramForm>(), "txtSiteA_Name").Text);
				Assert.True(objWork.Host.ClickContextMenu(objSite, "Readback", "Remote"));
				Assert.True(Ui.Find<ReadbackRemoteControl>(objWork.Form<ReadbackForm>(), "m_objReadbackRemoteControl").Visible);
				Assert.Null(objWork.Form<ProgramForm>());
			}
		}

		/// <summary>
		/// Texts come from a number no site holds yet; the BOP text is expected to give a site
		/// named Reservoir, and the RPT text stores its two values on channel A.
		/// </summary>
		[Fact]
		public void IncomingTextsUpdateTheSiteAndStoreReports()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Host.ReceiveText("+447700900001", "BOP;Reservoir;;+447700900002;M-1;;+447700900003");
				objWork.Host.ReceiveText("+447700900001", "RPT;0;3;2026-12-01 00:00;2026-12-01 01:00;10;21;M-1;1.5;1.25");

				Assert.Equal("+447700900002", objWork.Config("Reservoir").HostNumber);
				Assert.Equal(new[] { 1.5, 1.25 }, objWork.Host.DataBase.GetLoggedData(objWork.FindSite("Reservoir"), "Channel_A").Values);
				Assert.Contains("Info: Reservoir logger setup saved", objWork.Host.Messages);

				// A setup text naming another site and then one naming Reservoir again must still
				// leave Reservoir's config holding the sender's number.
				objWork.Host.ReceiveText("+447700900001", "BOP;Tank;;+447700900002;M-1;;+447700900003");
				objWork.Host.ReceiveText("+447700900001", "BOP;Reservoir;;+447700900002;M-1;;+447700900003");
				Assert.Equal("+447700900001", objWork.Config("Reservoir").PhoneNumber);
			}
		}

		/// <summary>
		/// getloggerconfig returns true with a new config in ArgOut, while
		/// initialisedatabasefinished is expected to return false; NewSite opens the program form.
		/// </summary>
		[Fact]
		public void HostCommandsAreAnswered()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				PrimeWorks.PlugIn.PlugCmd objCmd = new PrimeWorks.PlugIn.PlugCmd(objWork.Host.PlugIn, "", "getloggerconfig", "WMR");
				Assert.True(objWork.Host.PlugIn.Exec(objCmd));
				Assert.IsType<XiLogWMRLoggerConfig>(objCmd.ArgOut);
				Assert.False(objWork.Host.PlugIn.Exec(new PrimeWorks.PlugIn.PlugCmd(objWork.Host.PlugIn, "", "initialisedatabasefinished", null)));

				Assert.True(objWork.Host.NewSite());
				Assert.NotNull(objWork.Form<ProgramForm>());
			}
		}

		[Fact]
		public void ClientSavesThroughTheRemoteDatabase()
		{
			using (Workspace objWork = new Workspace())
			{
				// Client mode is written to the settings file before Start; the save is then
				// expected in a setup file under the Workspace's remote folder, with no site added
				// to the host's tree.
				Valmebex.Utilities.ConfigFile objSettings = new Valmebex.Utilities.ConfigFile();
				objSettings.SetString("Database", "Application", "Client");
				objWork.Start();
				objWork.Host.ClickMenu("WMR", "Program", "Program Local...");
				ProgramForm frmProgram = objWork.Form<ProgramForm>();
				Ui.Find<ComboBox>(frmProgram, "cmbsensorType").SelectedIndex = (int)WmrSensorType.SensorEnum.sensSiteA;
				Ui.Type(frmProgram, "txtSiteA_Name", "Reservoir");
				Ui.Type(frmProgram, "txtSiteA_MeterReading", "0");

				Assert.Equal(new[] { "The configuration was saved." }, Ui.Answer(() => Ui.Click(frmProgram, "btnSaveConfig")));
				Assert.True(System.IO.File.Exists(System.IO.Path.Combine(objWork.Folder, "remote", "Reservoir.setup.xml")));
				Assert.Null(objWork.FindSite("Reservoir"));
			}
		}

		/// <summary>
		/// Choosing COM3 on the options page is expected to save the number 3 under
		/// WaterMeterReader/CommPort.
		/// </summary>
		[Fact]
		public void OptionsPageSavesPortAndDefaultAlarmTexts()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				PrimeWorks.Host.OptionsForm frmOptions = objWork.Host.CreateOptionsDialog();
				Control objPage = frmOptions.Pages[0].Control;
				Ui.Find<ComboBox>(objPage, "m_cmbPort").SelectedItem = "COM3";
				Ui.Type(objPage, "tbCableCutAlarmText", "Cable cut at the gate");
				frmOptions.PressOk();

				Valmebex.Utilities.ConfigFile objSettings = new Valmebex.Utilities.ConfigFile();
				Assert.Equal(3, objSettings.GetByte("WaterMeterReader", "CommPort", 0));
				// The site's software version is set to 2.11; the test then selects the alarm page
				// and ticks the change box before pressing Set Defaults, which must fill in the
				// default text saved on the options page.
				objWork.Site("Reservoir", "+447700900001", c => c.SoftwareVersion = "2.11");
				objWork.Host.ClickContextMenu(objWork.FindSite("Reservoir"), "Program", "Local");
				AlarmDetailsControl objAlarms = Ui.Find<AlarmDetailsControl>(objWork.Form<ProgramForm>(), "AlarmDetailsControl");
				Ui.Find<PrimeWorks.CommonLib.PropertiesControl>(objWork.Form<ProgramForm>(), "m_objPropertiesControl").SelectedPage = objAlarms;
				Ui.Find<CheckBox>(objAlarms, "ckbChangeValue").Checked = true;
				Ui.Click(objAlarms, "btnSetDefaults");
				Assert.Equal("Cable cut at the gate", Ui.Find<TextBox>(objAlarms, "tbCableCutAlarmText").Text);
			}
		}

		/// <summary>
		/// Program with an XML document returns true and opens the form filled from it, while
		/// Readback from XML answers "Not implemented" and returns false.
		/// </summary>
		[Fact]
		public void ProgramFromXmlOpensTheFilledFormAndReadbackFromXmlIsRefused()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				XiLogWMRLoggerConfig objConfig = null;
				WmrDataManager.CreatWMRLoggerConfig(ref objConfig);
				objConfig.SiteName = "Reservoir";
				objConfig.SensorType = (int)WmrSensorType.SensorEnum.sensSiteA;
				WmrPlugIn objPlugIn = (WmrPlugIn)objWork.Host.PlugIn;

				Assert.True(objPlugIn.Program(objConfig.CreateXmlDoc(), true));
				Assert.Equal("Reservoir", Ui.Find<TextBox>(objWork.Form<ProgramForm>(), "txtSiteA_Name").Text);
				Assert.Equal(new[] { "Not implemented" }, Ui.Answer(() => Assert.False(objPlugIn.Readback(objConfig.CreateXmlDoc(), true))));
			}
		}

		/// <summary>Chooses the site in the phone number form and presses OK, as a user does.</summary>
		private static void ChooseSite(Workspace a_objWork, string a_strSite)
		{
			// Picks the site and presses the form's AcceptButton, the OK a user would press.
			PrimeWorks.CommonLib.EnterPhoneNumberForm frmChoose = a_objWork.Form<PrimeWorks.CommonLib.EnterPhoneNumberForm>();
			frmChoose.SelectSite(a_strSite);
			((Button)frmChoose.AcceptButton).PerformClick();
		}
	}
}
