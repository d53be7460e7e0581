/*
 * Lets the user edit a logger's alarm settings: the cable-cut alarm trigger level and three alarm
 * texts. The constructor builds the controls and loads the defaults object. PopulateVisual fills
 * the controls from a config, and PopulateLoggerConfig writes their current state back into a
 * config. The settings panel stays disabled until the change-value checkbox is ticked. The trigger
 * byte is kept in a field and updated only through the high radio button's CheckedChanged handler.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Valmebex.Logger.XiLog.Wmr.DB;
using Valmebex.Logger.XiLog.Wmr.UI;

namespace Valmebex.Logger.XiLog.Wmr.UI
{
    public partial class AlarmDetailsControl : UserControl
    {
        #region Member Variables Declaration
        
        /// <summary>
        /// Holds the default values read from interface address 1; the Set Defaults button copies
        /// its texts into the alarm text boxes.
        /// </summary>
        private WmrProperties m_WmrProperties      = null;
        /// <summary>
        /// Holds 1 when the high trigger is chosen and 0 otherwise. Checking the low button
        /// unchecks the high button in the same panel, which runs rbuttonHigh_CheckedChanged and
        /// sets this to 0.
        /// </summary>
        byte m_CableCutAlarmTrigger                = 0;
        #endregion

        public AlarmDetailsControl()
        {
            InitializeComponent();
            PopulateControl();
        }

        private void PopulateControl()
        {
            this.Text = resourceManager.GetString("srAlarmDetails");
            pnlAlarmSettings.Enabled = ckbChangeValue.Checked;
            rbuttonHigh.Select();

            byte bInterfaceAddress = 1; //Set to 1 as we require defaults, defaults are available at address 1.

            // The address is passed by ref, so the constructor may change the local, which is not
            // read again.
            m_WmrProperties = new WmrProperties(ref bInterfaceAddress);
        }

        /// <summary>
        /// Copies the checkbox state, the trigger byte and all three texts into the caller's
        /// config, whether or not the panel is enabled.
        /// </summary>
        public void PopulateLoggerConfig(ref  XiLogWMRLoggerConfig a_objWmrLoggerConfig)
        {
            a_objWmrLoggerConfig.ChangeAlarmValue     = ckbChangeValue.Checked;
            a_objWmrLoggerConfig.CableCutAlarmTrigger = m_CableCutAlarmTrigger;
            a_objWmrLoggerConfig.CableCutAlarmText    = alarmTextControl1.CableCutAlarmText;
            a_objWmrLoggerConfig.DoorAlarmText        = alarmTextControl1.DoorAlarmText;
            a_objWmrLoggerConfig.CommisionModeAlarmText = alarmTextControl1.CommisionModeAlarmText;
        }
        #region Event Handling

        private void ckbChangeValue_CheckedChanged(object sender, EventArgs e)
        {
            pnlAlarmSettings.Enabled = ckbChangeValue.Checked;
        }

        private void btnSetDefaults_Click(object sender, EventArgs e)
        {
            // Does nothing if the defaults object was never created.
            if (m_WmrProperties != null)
            {
                alarmTextControl1.CableCutAlarmText    = m_WmrProperties.CableCutAlarmText;
                alarmTextControl1.DoorAlarmText        = m_WmrProperties.DoorAlarmText;
                alarmTextControl1.CommisionModeAlarmText = m_WmrProperties.CommisionModeAlarmText;
            }
        }

        #endregion


        private void rbuttonHigh_CheckedChanged(object sender, EventArgs e)
        {
            // Convert.ToByte(bool) gives 1 for true and 0 for false.
            m_CableCutAlarmTrigger = System.Convert.ToByte(rbuttonHigh.Checked);
        }
        /// <summary>
        /// Gets the values from the logger config object to populate the UI
        /// </summary>
        /// <param name="a_objWmrLoggerConfig"></param>
        internal void PopulateVisual(XiLogWMRLoggerConfig a_objWmrLoggerConfig)
        {
            if (a_objWmrLoggerConfig != null)
            {
                // Any nonzero trigger byte selects High, and 0 selects Low. Setting Checked fires
                // the CheckedChanged handler, so m_CableCutAlarmTrigger follows the value loaded
                // here.
                if (Convert.ToBoolean(a_objWmrLoggerConfig.CableCutAlarmTrigger))
                {
                    rbuttonHigh.Checked = true;
                }
                else
                {
                    rButtonLow.Checked = true;
                }
                alarmTextControl1.CableCutAlarmText    = a_objWmrLoggerConfig.CableCutAlarmText;
                alarmTextControl1.DoorAlarmText        = a_objWmrLoggerConfig.DoorAlarmText;
                alarmTextControl1.CommisionModeAlarmText = a_objWmrLoggerConfig.CommisionModeAlarmText;
            }
        }
    }
}
