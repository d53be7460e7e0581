/*
 * Shows three editable alarm texts (cable cut, door and commission mode), one text box each. Each
 * text box's TextChanged handler raises its own parameterless event. These events fire only when a
 * handler is attached. They also fire when code assigns a different value through the matching
 * property.
 */
using System;
using System.Windows.Forms;

namespace Valmebex.Logger.XiLog.Wmr.UI
{
    public partial class AlarmTextControl : UserControl
    {
        /// <summary>
        /// Shared signature for the three change events; no arguments are passed, so handlers read
        /// the new text through the properties.
        /// </summary>
        public delegate void SettingsChanged();
        public event SettingsChanged OnCableCutAlarmTextChanged;
        public event SettingsChanged OnDoorAlarmTextChanged;
        public event SettingsChanged OnCommisModeAlarmTextChanged;

        public AlarmTextControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text box directly, with no copy kept in the control.
        /// </summary>
        public string CableCutAlarmText
        {
            get { return tbCableCutAlarmText.Text; }
            set { tbCableCutAlarmText.Text = value; }
        }

        public string DoorAlarmText
        {
            get { return tbDoorAlarmText.Text; }
            set { tbDoorAlarmText.Text = value; }
        }

        public string CommisionModeAlarmText
        {
            get { return tbCommisModeAlarmText.Text; }
            set { tbCommisModeAlarmText.Text = value; }
        }

        private void tbCableCutAlarmText_TextChanged(object sender, EventArgs e)
        {
            // The null check skips raising the event when no handler is attached.
            if (OnCableCutAlarmTextChanged != null)
            {
                OnCableCutAlarmTextChanged();
            }
        }

        private void tbDoorAlarmText_TextChanged(object sender, EventArgs e)
        {
            if (OnDoorAlarmTextChanged != null)
            {
                OnDoorAlarmTextChanged();
            }
        }

        private void tbCommisModeAlarmText_TextChanged(object sender, EventArgs e)
        {
            if (OnCommisModeAlarmTextChanged != null)
            {
                OnCommisModeAlarmTextChanged();
            }
        }
    }
}
