/*
 * Hosts a serial comms setup control and an alarm text editor, and copies each user edit straight
 * into a WmrProperties object shared with the caller. The constructor sets m_blnInitialising,
 * builds the controls, fills the alarm text editor and then clears the flag. Each change handler
 * checks that flag, so events fired during setup do not overwrite loaded values. The control never
 * calls Save, so persisting edits is up to whoever owns the WmrProperties instance.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Valmebex.Logger.XiLog.Wmr.UI;
using Valmebex.SerialComms;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.XiLog.Wmr.UI
{
	public class WmrPropertiesControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private WmrProperties m_objWmrProperties = null;
		private SMSProperties m_objSMSProperties = null;
		private AlarmTextControl alarmTextControl1;
		private System.Windows.Forms.GroupBox grbAlarmText;
		private bool m_blnInitialising;
		private Valmebex.SerialComms.CommsSetupControl m_SerialPortSettingsCtrl;
		private bool m_blnDetectPorts = true;

		public WmrPropertiesControl(ref SMSProperties a_objSMSProperties,WmrProperties a_objWmrProperties, SerialPortSettings a_objSerialPortSettings)
		{
			// Set first so that the handlers below ignore change events raised anywhere in the
			// constructor.
			m_blnInitialising = true;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			m_objWmrProperties = a_objWmrProperties;
			m_objSMSProperties = a_objSMSProperties;
			AddComms(a_objSerialPortSettings);
			// AddAlarmTexts uses alarmTextControl1, which InitializeComponent creates, so it must
			// run after that call.
			AddAlarmTexts();

			m_blnInitialising = false;
		}

		private void AddComms(SerialPortSettings a_objSerialPortSettings)
		{
			// The comms control is built here rather than by the designer, and it is added
			// directly to this control's Controls, outside the alarm text group box.
			m_SerialPortSettingsCtrl = new Valmebex.SerialComms.CommsSetupControl(a_objSerialPortSettings, ControlFlags.None, ControlFlags.None);
			this.m_SerialPortSettingsCtrl.Name = "commsSetupControl";
			this.m_SerialPortSettingsCtrl.OnSettingsChanged += new Valmebex.SerialComms.CommsSetupControl.SettingsChanged(this.m_SerialPortSettingsCtrl_OnSettingsChanged);
			this.Controls.Add(this.m_SerialPortSettingsCtrl);
		}

		private void m_SerialPortSettingsCtrl_OnSettingsChanged()
		{
			if(!m_blnInitialising)
			{
				// Only the port number is copied back. This handler stores no other setting chosen
				// in the comms control.
				m_objWmrProperties.Commport = m_SerialPortSettingsCtrl.Port;
			}
		}

		
		private void AddAlarmTexts()
		{

			// The values are copied in before the handlers are attached, so filling the editor
			// cannot write back into the properties.
			alarmTextControl1.CableCutAlarmText = m_objWmrProperties.CableCutAlarmText;
			alarmTextControl1.DoorAlarmText = m_objWmrProperties.DoorAlarmText;
			alarmTextControl1.CommisionModeAlarmText = m_objWmrProperties.CommisionModeAlarmText;

			alarmTextControl1.OnCableCutAlarmTextChanged += new AlarmTextControl.SettingsChanged (alarmTextControl1_OnCableCutAlarmTextChanged);
			alarmTextControl1.OnDoorAlarmTextChanged += new AlarmTextControl.SettingsChanged(alarmTextControl1_OnDoorAlarmTextChanged);
			alarmTextControl1.OnCommisModeAlarmTextChanged += new AlarmTextControl.SettingsChanged(alarmTextControl1_OnCommisModeAlarmTextChanged);
		}


		private void alarmTextControl1_OnCableCutAlarmTextChanged()
		{
			if(!m_blnInitialising)
			{
				m_objWmrProperties.CableCutAlarmText = alarmTextControl1.CableCutAlarmText;
			}			
		}

		private void alarmTextControl1_OnDoorAlarmTextChanged()
		{
			if(!m_blnInitialising)
			{
				m_objWmrProperties.DoorAlarmText = alarmTextControl1.DoorAlarmText;
			}			
		}

		private void alarmTextControl1_OnCommisModeAlarmTextChanged()
		{
			if(!m_blnInitialising)
			{
				m_objWmrProperties.CommisionModeAlarmText = alarmTextControl1.CommisionModeAlarmText;
			}			
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WmrPropertiesControl));
			this.grbAlarmText = new System.Windows.Forms.GroupBox();
			this.alarmTextControl1 = new Valmebex.Logger.XiLog.Wmr.UI.AlarmTextControl();
			this.grbAlarmText.SuspendLayout();
			this.SuspendLayout();
			// 
			// grbAlarmText
			// 
			resources.ApplyResources(this.grbAlarmText, "grbAlarmText");
			this.grbAlarmText.Controls.Add(this.alarmTextControl1);
			this.grbAlarmText.Name = "grbAlarmText";
			this.grbAlarmText.TabStop = false;
			// 
			// alarmTextControl1
			// 
			this.alarmTextControl1.CableCutAlarmText = "";
			this.alarmTextControl1.CommisionModeAlarmText = "";
			resources.ApplyResources(this.alarmTextControl1, "alarmTextControl1");
			this.alarmTextControl1.DoorAlarmText = "";
			this.alarmTextControl1.Name = "alarmTextControl1";
			// 
			// WmrPropertiesControl
			// 
			this.Controls.Add(this.grbAlarmText);
			this.Name = "WmrPropertiesControl";
			resources.ApplyResources(this, "$this");
			this.grbAlarmText.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
