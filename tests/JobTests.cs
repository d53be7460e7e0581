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

		[Fact]
		public void ProgramLocalWritesTheLoggerAndSavesTheSite()
		{
			using (Workspace objWork = new Workspace())
			{
				objWork.Start();
				objWork.Logger(1, "");
				Assert.True(objWork.Host.ClickMenu("WMR", "Program", "Program Local..."));
				ProgramForm frmProgram = objWork.Form<ProgramForm>();
				Ui.Find<ComboBox>(frmProgram, "cmbsensorType").SelectedIndex = (int)WmrSensorType.SensorEnum.sensSiteA;
				Ui.Type(frmProgram, "txtSiteA_Name", "Reservoir");
				Ui.Type(frmProgram, "txtSiteA_MeterReading", "1200");
				Ui.Type(frmProgram, "txtPhoneNumber", "+447700900001");
				Ui.Type(frmProgram, "txtHostNumber", "+447700900002");

				Ui.Answer(() => Ui.Click(frmProgram, "m_btnProgram"), DialogResult.OK, DialogResult.OK, DialogResult.OK);

				Assert.Equal("Reservoir", objWork.LoggerGroup(1, "BOP")[0]);
				Assert.Equal("1200", objWork.LoggerGroup(1, "FLI0")[1]);
				Assert.Equal("+447700900001", objWork.Config("Reservoir").PhoneNumber);
			}
		}
	}
}
