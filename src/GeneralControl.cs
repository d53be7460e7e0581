/*
 * A user control for editing a logger's general settings: clock sync mode and GMT offset, the
 * logger, alarm and host phone numbers, the network and XMS choice, the SMS message format, the
 * transmit schedule and receive time, and the night-flow window start. The constructor builds the
 * controls, fills the lists and defaults through PopulateControl, then seeds the GMT offset from
 * the PC clock. PopulateVisual copies a XiLogWMRLoggerConfig into the controls and
 * PopulateLoggerConfig copies them back. VerifyInputControls marks bad fields through the error
 * provider; PopulateLoggerConfig converts the offset text with Convert.ToInt32, which throws on
 * text that check rejects. Change handlers keep dependent controls in step, and the key handlers
 * share one flag.
 */
namespace Valmebex.Logger.XiLog.Wmr.UI
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Resources;
    using System.Text.RegularExpressions;

    using Valmebex.Logger.XiLog.Wmr.DB;
    using PrimeWorks.CommonLib;

    public class GeneralControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by txtPhoneNumber_KeyDown from PWKeyPress.CopyPasteTextBox and shared by all three
        /// number boxes: when true, the next KeyPress in any of them is swallowed and the flag is
        /// cleared.
        /// </summary>
        private bool controlPressed = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Source of the network list: PopulateControl binds cmbNetwork to its GetNetworks result,
        /// and PopulateVisual looks a stored network up by name here.
        /// </summary>
        private PrimeWorks.CommonData.NetworkConfig	m_objNetworkConfig	= new PrimeWorks.CommonData.NetworkConfig();
        #region controls
        private System.Windows.Forms.Label lblHostNumber;
        private System.Windows.Forms.GroupBox grpHostNumber;
        private System.Windows.Forms.ComboBox cmbNetwork;
        private System.Windows.Forms.CheckBox chkXMS;
        private System.Windows.Forms.TextBox txtHostNumber;
        private System.Windows.Forms.Label lblNetwork;
        private System.Windows.Forms.Label lblAlarmNumber;
        private System.Windows.Forms.TextBox txtAlarmNumber;
        private System.Windows.Forms.Label lblSynchroniseGSM;
        private System.Windows.Forms.DateTimePicker dtpTimeOfTransmission;
        private System.Windows.Forms.DateTimePicker dtpTimeOfReception;
        private System.Windows.Forms.ComboBox cmbMessageFormat;
        private System.Windows.Forms.Label lblTimeOfReception;
        private System.Windows.Forms.Label lblTimeOfTransmission;
        private System.Windows.Forms.Label lblMessageFormat;
        private System.Windows.Forms.GroupBox grpMinimumNightFlow;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.DateTimePicker dtpStartWindow;
        private Label m_lblMessageFormatDescription;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.GroupBox grpSMSTrans;
        private System.Windows.Forms.ComboBox cmbPeriod;
        private System.Windows.Forms.Label lblPeriod;
        private System.Windows.Forms.Label lblStartDate;
        private System.Windows.Forms.CheckBox chkEnableSMSReceipt;
        private System.Windows.Forms.GroupBox grpSMSReceipt;
        private System.Windows.Forms.NumericUpDown numStartDate;
        private System.Windows.Forms.TextBox txtPhoneNumber;
        private System.Windows.Forms.Label lblPhoneNumber;
        private System.Windows.Forms.ErrorProvider m_objErrorProvider;
        private System.Windows.Forms.Label lblSetToPCTime;
        private System.Windows.Forms.RadioButton rdbtnPCSync;
        private System.Windows.Forms.RadioButton rdbtnGSMSync;
        private System.Windows.Forms.CheckBox chkCommissioningMode;
        private System.Windows.Forms.TextBox txtGMToffset;
        private System.Windows.Forms.Label lblGMToffset;
        #endregion

        #region properties
        /// <summary>
        /// The setter enables or disables both sync labels, both sync radio buttons and the
        /// commissioning checkbox together; the getter returns the stored flag rather than reading
        /// any control.
        /// </summary>
        public bool EnableTimeSetup
        {
            set
            {
                lblSynchroniseGSM.Enabled = value;
                lblSetToPCTime.Enabled = value;
                
                m_blnEnableTimeSetup = value;
                rdbtnPCSync.Enabled = value;
                rdbtnGSMSync.Enabled = value;
                chkCommissioningMode.Enabled = value;
            }
            get
            {
                return m_blnEnableTimeSetup;
            }
        }

        /// <summary>
        /// Host number held aside while XMS is on, so that turning XMS off can restore it.
        /// </summary>
        private string m_strTempPhoneNumber = "";
        /// <summary>
        /// Not changed anywhere in this class, so PopulateLoggerConfig always writes 1 to
        /// SMSReportFlag.
        /// </summary>
        private int m_intSMSReportFlag = 1;
        private bool m_blnEnableTimeSetup = true;

		/// <summary>
		/// Reads and writes the text box directly; ClearPhoneNumber only runs when the box loses
		/// focus, so text set here is not cleaned.
		/// </summary>
		public string LoggerPhoneNumber
		{
			set
			{
				this.txtPhoneNumber.Text = value;
			}
			get
			{
				return this.txtPhoneNumber.Text;
			}
		}

		/// <summary>
		/// The getter parses the box text, so an empty or non-numeric text throws a
		/// FormatException.
		/// </summary>
		public int GMToffset
		{
			set
			{
				this.txtGMToffset.Text = value.ToString();
			}
			get
			{
				return Convert.ToInt32(this.txtGMToffset.Text);
			}		
		}
		#endregion
        
        /// <summary>
        /// Shared by all instances and used for the localized title and error messages; layout text
        /// comes from the ComponentResourceManager in InitializeComponent.
        /// </summary>
        private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("XiLog.Wmr.UI.Languages.Language",Assembly.GetExecutingAssembly());
		public GeneralControl()
		{
            //
			// Required for Windows Form Designer support
			//
            InitializeComponent();
            // Must follow InitializeComponent, since it binds and sets controls that only exist
            // after it.
            PopulateControl();
			// The box starts with this PC's offset from GMT in whole hours, e.g. 2 at UTC+2.
			this.GMToffset = (int)Math.Round(DateTime.Now.Subtract(DateTime.UtcNow).TotalHours);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralControl));
			this.lblHostNumber = new System.Windows.Forms.Label();
			this.grpHostNumber = new System.Windows.Forms.GroupBox();
			this.cmbNetwork = new System.Windows.Forms.ComboBox();
			this.chkXMS = new System.Windows.Forms.CheckBox();
			this.txtHostNumber = new System.Windows.Forms.TextBox();
			this.lblNetwork = new System.Windows.Forms.Label();
			this.lblAlarmNumber = new System.Windows.Forms.Label();
			this.txtAlarmNumber = new System.Windows.Forms.TextBox();
			this.lblSynchroniseGSM = new System.Windows.Forms.Label();
			this.dtpTimeOfTransmission = new System.Windows.Forms.DateTimePicker();
			this.dtpTimeOfReception = new System.Windows.Forms.DateTimePicker();
			this.cmbMessageFormat = new System.Windows.Forms.ComboBox();
			this.lblTimeOfReception = new System.Windows.Forms.Label();
			this.lblTimeOfTransmission = new System.Windows.Forms.Label();
			this.lblMessageFormat = new System.Windows.Forms.Label();
			this.grpMinimumNightFlow = new System.Windows.Forms.GroupBox();
			this.lblInfo = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.dtpStartWindow = new System.Windows.Forms.DateTimePicker();
			this.m_lblMessageFormatDescription = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.grpSMSTrans = new System.Windows.Forms.GroupBox();
			this.lblStartDate = new System.Windows.Forms.Label();
			this.lblPeriod = new System.Windows.Forms.Label();
			this.cmbPeriod = new System.Windows.Forms.ComboBox();
			this.numStartDate = new System.Windows.Forms.NumericUpDown();
			this.chkEnableSMSReceipt = new System.Windows.Forms.CheckBox();
			this.grpSMSReceipt = new System.Windows.Forms.GroupBox();
			this.txtPhoneNumber = new System.Windows.Forms.TextBox();
			this.lblPhoneNumber = new System.Windows.Forms.Label();
			this.m_objErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.lblSetToPCTime = new System.Windows.Forms.Label();
			this.rdbtnPCSync = new System.Windows.Forms.RadioButton();
			this.rdbtnGSMSync = new System.Windows.Forms.RadioButton();
			this.chkCommissioningMode = new System.Windows.Forms.CheckBox();
			this.txtGMToffset = new System.Windows.Forms.TextBox();
			this.lblGMToffset = new System.Windows.Forms.Label();
			this.grpHostNumber.SuspendLayout();
			this.grpMinimumNightFlow.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.grpSMSTrans.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numStartDate)).BeginInit();
			this.grpSMSReceipt.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_objErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// lblHostNumber
			// 
            resources.ApplyResources(this.lblHostNumber, "lblHostNumber");
            this.lblHostNumber.Name = "lblHostNumber";
			// 
			// grpHostNumber
			// 
			this.grpHostNumber.Controls.Add(this.cmbNetwork);
			this.grpHostNumber.Controls.Add(this.chkXMS);
			this.grpHostNumber.Controls.Add(this.txtHostNumber);
            this.grpHostNumber.Controls.Add(this.lblNetwork);
            this.grpHostNumber.Controls.Add(this.lblHostNumber);
			this.grpHostNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grpHostNumber, "grpHostNumber");
			this.grpHostNumber.Name = "grpHostNumber";
			this.grpHostNumber.TabStop = false;
			// 
			// cmbNetwork
			// 
			this.cmbNetwork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbNetwork, "cmbNetwork");
			this.cmbNetwork.Name = "cmbNetwork";
			this.cmbNetwork.SelectedIndexChanged += new System.EventHandler(this.cmbNetwork_SelectedIndexChanged);
			// 
			// chkXMS
			// 
            resources.ApplyResources(this.chkXMS, "chkXMS");
			this.chkXMS.Name = "chkXMS";
			this.chkXMS.CheckedChanged += new System.EventHandler(this.chkXMS_CheckedChanged);
			// 
			// txtHostNumber
			// 
            resources.ApplyResources(this.txtHostNumber, "txtHostNumber");
			this.txtHostNumber.Name = "txtHostNumber";
            this.txtHostNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPhoneNumber_KeyDown);
            this.txtHostNumber.Leave += new System.EventHandler(this.txtHostNumber_Leave);
            this.txtHostNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtHostNumber_KeyPress);
            
			// 
			// lblNetwork
			// 
            resources.ApplyResources(this.lblNetwork, "lblNetwork");
			this.lblNetwork.Name = "lblNetwork";
			// 
			// lblAlarmNumber
			// 
            resources.ApplyResources(this.lblAlarmNumber, "lblAlarmNumber");
			this.lblAlarmNumber.Name = "lblAlarmNumber";
			// 
			// txtAlarmNumber
			// 
            resources.ApplyResources(this.txtAlarmNumber, "txtAlarmNumber");
			this.txtAlarmNumber.Name = "txtAlarmNumber";
			this.txtAlarmNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPhoneNumber_KeyDown);
            this.txtAlarmNumber.Leave += new System.EventHandler(this.txtAlarmNumber_Leave);
			this.txtAlarmNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAlarmNumber_KeyPress);
			// 
			// lblSynchroniseGSM
			// 
            resources.ApplyResources(this.lblSynchroniseGSM, "lblSynchroniseGSM");
			this.lblSynchroniseGSM.Name = "lblSynchroniseGSM";
			// 
			// dtpTimeOfTransmission
			// 
            resources.ApplyResources(this.dtpTimeOfTransmission, "dtpTimeOfTransmission");
			this.dtpTimeOfTransmission.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTimeOfTransmission.Name = "dtpTimeOfTransmission";
			this.dtpTimeOfTransmission.ShowUpDown = true;
			// 
			// dtpTimeOfReception
			// 
            resources.ApplyResources(this.dtpTimeOfReception, "dtpTimeOfReception");
			this.dtpTimeOfReception.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTimeOfReception.Name = "dtpTimeOfReception";
			this.dtpTimeOfReception.ShowUpDown = true;
			// 
			// cmbMessageFormat
			// 
			this.cmbMessageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbMessageFormat, "cmbMessageFormat");
			this.cmbMessageFormat.Name = "cmbMessageFormat";
			this.cmbMessageFormat.SelectedIndexChanged += new System.EventHandler(this.cmbMessageFormat_SelectedIndexChanged);
			// 
			// lblTimeOfReception
			// 
            resources.ApplyResources(this.lblTimeOfReception, "lblTimeOfReception");
			this.lblTimeOfReception.Name = "lblTimeOfReception";
			// 
			// lblTimeOfTransmission
			// 
            resources.ApplyResources(this.lblTimeOfTransmission, "lblTimeOfTransmission");
			this.lblTimeOfTransmission.Name = "lblTimeOfTransmission";
			// 
			// lblMessageFormat
			// 
            resources.ApplyResources(this.lblMessageFormat, "lblMessageFormat");
			this.lblMessageFormat.Name = "lblMessageFormat";
			// 
			// grpMinimumNightFlow
			// 
			this.grpMinimumNightFlow.Controls.Add(this.lblInfo);
			this.grpMinimumNightFlow.Controls.Add(this.lblStart);
            this.grpMinimumNightFlow.Controls.Add(this.dtpStartWindow);
			this.grpMinimumNightFlow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grpMinimumNightFlow, "grpMinimumNightFlow");
			this.grpMinimumNightFlow.Name = "grpMinimumNightFlow";
			this.grpMinimumNightFlow.TabStop = false;
			// 
			// lblInfo
			// 
            resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.Name = "lblInfo";
			// 
			// lblStart
			// 
			resources.ApplyResources(this.lblStart, "lblStart");
			this.lblStart.Name = "lblStart";
			// 
			// dtpStartWindow
			// 
			resources.ApplyResources(this.dtpStartWindow, "dtpStartWindow");
			this.dtpStartWindow.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStartWindow.Name = "dtpStartWindow";
			this.dtpStartWindow.ShowUpDown = true;
			// 
			// m_lblMessageFormatDescription
			// 
			this.m_lblMessageFormatDescription.ForeColor = System.Drawing.SystemColors.InfoText;
			resources.ApplyResources(this.m_lblMessageFormatDescription, "m_lblMessageFormatDescription");
			this.m_lblMessageFormatDescription.Name = "m_lblMessageFormatDescription";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Info;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.SystemColors.Info;
			this.groupBox1.Controls.Add(this.m_lblMessageFormatDescription);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// grpSMSTrans
			// 
			this.grpSMSTrans.Controls.Add(this.lblStartDate);
			this.grpSMSTrans.Controls.Add(this.lblPeriod);
			this.grpSMSTrans.Controls.Add(this.cmbPeriod);
			this.grpSMSTrans.Controls.Add(this.numStartDate);
			this.grpSMSTrans.Controls.Add(this.lblTimeOfTransmission);
            this.grpSMSTrans.Controls.Add(this.dtpTimeOfTransmission);
			this.grpSMSTrans.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grpSMSTrans, "grpSMSTrans");
			this.grpSMSTrans.Name = "grpSMSTrans";
			this.grpSMSTrans.TabStop = false;
			// 
			// lblStartDate
			// 
			resources.ApplyResources(this.lblStartDate, "lblStartDate");
			this.lblStartDate.Name = "lblStartDate";
			// 
			// lblPeriod
			// 
			resources.ApplyResources(this.lblPeriod, "lblPeriod");
			this.lblPeriod.Name = "lblPeriod";
			// 
			// cmbPeriod
			// 
			this.cmbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbPeriod, "cmbPeriod");
			this.cmbPeriod.Name = "cmbPeriod";
			// 
			// numStartDate
			// 
			resources.ApplyResources(this.numStartDate, "numStartDate");
			this.numStartDate.Maximum = new decimal(new int[] {
																   28,
																   0,
																   0,
																   0});
			this.numStartDate.Minimum = new decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.numStartDate.Name = "numStartDate";
			this.numStartDate.Value = new decimal(new int[] {
																1,
																0,
																0,
																0});
			// 
			// chkEnableSMSReceipt
			// 
			resources.ApplyResources(this.chkEnableSMSReceipt, "chkEnableSMSReceipt");
			this.chkEnableSMSReceipt.Name = "chkEnableSMSReceipt";
			this.chkEnableSMSReceipt.CheckedChanged += new System.EventHandler(this.chkEnableSMSReceipt_CheckedChanged);
			// 
			// grpSMSReceipt
			// 
			this.grpSMSReceipt.Controls.Add(this.dtpTimeOfReception);
            this.grpSMSReceipt.Controls.Add(this.lblTimeOfReception);
            this.grpSMSReceipt.Controls.Add(this.chkEnableSMSReceipt);
			this.grpSMSReceipt.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grpSMSReceipt, "grpSMSReceipt");
			this.grpSMSReceipt.Name = "grpSMSReceipt";
			this.grpSMSReceipt.TabStop = false;
			// 
			// txtPhoneNumber
			// 
			resources.ApplyResources(this.txtPhoneNumber, "txtPhoneNumber");
			this.txtPhoneNumber.Name = "txtPhoneNumber";
            this.txtPhoneNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPhoneNumber_KeyPress);
            
			this.txtPhoneNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPhoneNumber_KeyDown);
            this.txtPhoneNumber.Leave += new System.EventHandler(this.txtPhoneNumber_Leave);
			// 
			// lblPhoneNumber
			// 
			resources.ApplyResources(this.lblPhoneNumber, "lblPhoneNumber");
			this.lblPhoneNumber.Name = "lblPhoneNumber";
			// 
			// m_objErrorProvider
			// 
			this.m_objErrorProvider.ContainerControl = this;
			resources.ApplyResources(this.m_objErrorProvider, "m_objErrorProvider");
			// 
			// lblSetToPCTime
			// 
			resources.ApplyResources(this.lblSetToPCTime, "lblSetToPCTime");
			this.lblSetToPCTime.Name = "lblSetToPCTime";
			// 
			// rdbtnPCSync
			// 
			this.rdbtnPCSync.Checked = true;
			resources.ApplyResources(this.rdbtnPCSync, "rdbtnPCSync");
			this.rdbtnPCSync.Name = "rdbtnPCSync";
			this.rdbtnPCSync.TabStop = true;
			// 
			// rdbtnGSMSync
			// 
			resources.ApplyResources(this.rdbtnGSMSync, "rdbtnGSMSync");
			this.rdbtnGSMSync.Name = "rdbtnGSMSync";
			this.rdbtnGSMSync.CheckedChanged += new System.EventHandler(this.rdbtnGSMSync_CheckedChanged);
			// 
			// chkCommissioningMode
			// 
			resources.ApplyResources(this.chkCommissioningMode, "chkCommissioningMode");
			this.chkCommissioningMode.Name = "chkCommissioningMode";
			// 
			// txtGMToffset
			// 
			resources.ApplyResources(this.txtGMToffset, "txtGMToffset");
			this.txtGMToffset.Name = "txtGMToffset";
			this.txtGMToffset.ReadOnly = true;
			// 
			// lblGMToffset
			// 
			resources.ApplyResources(this.lblGMToffset, "lblGMToffset");
			this.lblGMToffset.Name = "lblGMToffset";
			// 
			// GeneralControl
			// 
			this.Controls.Add(this.cmbMessageFormat);
			this.Controls.Add(this.lblMessageFormat);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.lblGMToffset);
			this.Controls.Add(this.txtGMToffset);
			this.Controls.Add(this.chkCommissioningMode);
			this.Controls.Add(this.rdbtnGSMSync);
			this.Controls.Add(this.rdbtnPCSync);
			this.Controls.Add(this.lblSetToPCTime);
			this.Controls.Add(this.txtPhoneNumber);
			this.Controls.Add(this.lblPhoneNumber);
			this.Controls.Add(this.grpSMSReceipt);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.grpMinimumNightFlow);
			this.Controls.Add(this.lblSynchroniseGSM);
			this.Controls.Add(this.txtAlarmNumber);
			this.Controls.Add(this.lblAlarmNumber);
			this.Controls.Add(this.grpHostNumber);
			this.Controls.Add(this.grpSMSTrans);
			this.Name = "GeneralControl";
			resources.ApplyResources(this, "$this");
			this.grpHostNumber.ResumeLayout(false);
			this.grpHostNumber.PerformLayout();
			this.grpMinimumNightFlow.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.grpSMSTrans.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numStartDate)).EndInit();
			this.grpSMSReceipt.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_objErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

        /// <summary>
        /// Only enables or disables the XMS checkbox; it does not change its checked state, and
        /// cmbNetwork follows chkXMS_CheckedChanged instead.
        /// </summary>
        public void UseNetworkSelection(bool a_blnUseNetwork)
        {
            chkXMS.Enabled = a_blnUseNetwork;
        }

        /// <summary>
        /// Every field is checked even after a failure, so each error mark is set or cleared on
        /// every call; the result is true only if all checks pass.
        /// </summary>
        public bool VerifyInputControls()
        {
            bool blnRes = true;
			// A single leading minus is allowed, and at least one character must remain, every one a digit.
			string strGMToffset = txtGMToffset.Text.StartsWith("-") ? txtGMToffset.Text.Substring(1) : txtGMToffset.Text;
			// Catches both an empty box and a lone "-".
			if (strGMToffset.Length == 0)
			{
				m_objErrorProvider.SetError(txtGMToffset, resourceManager.GetString("srInvalidGMT"));
				blnRes = false;
			}
			// The leading minus is the only sign removed, so "+3" fails here, as does "2.5".
			foreach (char c in strGMToffset.ToCharArray())
			{ 
				if (!char.IsDigit(c))
				{
					m_objErrorProvider.SetError(txtGMToffset, resourceManager.GetString("srInvalidGMT"));
					blnRes = false;
				}
			}
			// The range check runs only once the text is known to be an optional minus followed by
			// digits.
			if(blnRes == true)
			{
				// Bounds are inclusive: 48 and -48 pass, 49 fails. The offset's error mark is
				// cleared only in the else branch below.
				if (Convert.ToInt32(txtGMToffset.Text) > 48 || Convert.ToInt32(txtGMToffset.Text) < -48)
				{
					m_objErrorProvider.SetError(txtGMToffset, resourceManager.GetString("srInvalidGMT"));
					blnRes = false;
				}
				else
				{
					m_objErrorProvider.SetError(txtGMToffset, "");
				}
			}

            // The phone number's error mark follows PhoneNumber.VerifyMobileNumber's result each
            // call.
            if (!PhoneNumber.VerifyMobileNumber(txtPhoneNumber.Text))
            {
                m_objErrorProvider.SetError(txtPhoneNumber, resourceManager.GetString("srInvalidPhoneNumber"));
                blnRes = false;
            }
			else
			{
				m_objErrorProvider.SetError(txtPhoneNumber, "");
			}
            // The host number is checked the same way, including when XMS has filled it with the
            // network's number.
            if (!PhoneNumber.VerifyMobileNumber(txtHostNumber.Text))
            {
                m_objErrorProvider.SetError(txtHostNumber, resourceManager.GetString("srInvalidPhoneNumber"));
                blnRes = false;
            }
			else
			{
				m_objErrorProvider.SetError(txtHostNumber, "");
			}
            // Only the time of day is compared, so the date part has no effect: 02:30 and 03:00
            // pass, 03:01 fails.
            DateTime dtmLatestStartWindow = new DateTime(2000,1,1,3,0,0);            
            if (dtpStartWindow.Value.TimeOfDay > dtmLatestStartWindow.TimeOfDay)
            {
                m_objErrorProvider.SetError(dtpStartWindow, resourceManager.GetString("srInvalidTime"));
                blnRes = false;
            }
			else
			{
				m_objErrorProvider.SetError(dtpStartWindow, "");
			}
            return blnRes;
        }

        /// <summary>
        /// A null config leaves every control as it is.
        /// </summary>
        public void PopulateVisual(XiLogWMRLoggerConfig a_objWmrLoggerConfig)
        {
            if(a_objWmrLoggerConfig != null)
            {
                // Checking this radio button fires rdbtnGSMSync_CheckedChanged, which unlocks the
                // offset box and forces SMS receipt on; the receipt value is then overwritten from
                // the config further down.
                rdbtnGSMSync.Checked = a_objWmrLoggerConfig.SyncGSM;
				// Replaces the PC-derived offset set by the constructor.
				txtGMToffset.Text = a_objWmrLoggerConfig.GMTOffset.ToString();
                txtPhoneNumber.Text = a_objWmrLoggerConfig.PhoneNumber;
                txtAlarmNumber.Text = a_objWmrLoggerConfig.AlarmNumber;
                // The host number is written before the network and XMS state. Their change
                // handlers can then replace it with the selected network's number, and turning XMS
                // off puts back this number, not one typed before the load.
                txtHostNumber.Text = a_objWmrLoggerConfig.HostNumber;
                m_strTempPhoneNumber = a_objWmrLoggerConfig.HostNumber;
                // A network name not found falls back to the first list entry. A selection change
                // writes that network's number into the host box only while cmbNetwork is enabled.
                PrimeWorks.CommonData.NetworkConfig.Network objNetwork = m_objNetworkConfig.FindByName(a_objWmrLoggerConfig.Network);
                if (objNetwork != null)
                {
                    cmbNetwork.SelectedItem = objNetwork;
                }
                else
                {
                    cmbNetwork.SelectedIndex = 0;
                }
				// Turning XMS on here saves the just-loaded host number and shows the network's
				// number instead.
				chkXMS.Checked = a_objWmrLoggerConfig.useXMS;
                // The stored int is cast to the enum so it matches the combo's value member;
                // PopulateLoggerConfig casts it back.
                cmbMessageFormat.SelectedValue = (MessageFormat.MessageFormatEnum)a_objWmrLoggerConfig.ReportType;
                dtpTimeOfTransmission.Value = a_objWmrLoggerConfig.MessageTransmitTime;
                dtpTimeOfReception.Value = a_objWmrLoggerConfig.MessageReceiveTime;
                dtpStartWindow.Value = a_objWmrLoggerConfig.MinFlowRateWindow;
                cmbPeriod.SelectedValue = (Valmebex.Logger.XiLog.TransmitPeriod.MessageTransmitTimePeriod)a_objWmrLoggerConfig.Period;
                numStartDate.Value = a_objWmrLoggerConfig.Day;
                // Runs after the sync handler, so the config's receipt setting wins, though the
                // checkbox stays disabled under GSM sync.
                chkEnableSMSReceipt.Checked = a_objWmrLoggerConfig.EnableSMSReceipt;
                chkCommissioningMode.Checked = a_objWmrLoggerConfig.CommissioningModeOn;
            }
        }

        /// <summary>
        /// Writes every field from the current control state, including the host text as shown,
        /// which under XMS is the network's number.
        /// </summary>
        public void PopulateLoggerConfig(ref XiLogWMRLoggerConfig a_objWmrLoggerConfig)
        {
            a_objWmrLoggerConfig.SyncGSM = rdbtnGSMSync.Checked;
			a_objWmrLoggerConfig.GMTOffset = Convert.ToInt32(txtGMToffset.Text);
            a_objWmrLoggerConfig.PhoneNumber = txtPhoneNumber.Text;
            a_objWmrLoggerConfig.AlarmNumber = txtAlarmNumber.Text;
            a_objWmrLoggerConfig.HostNumber = txtHostNumber.Text;
            // Stores the network's display name, which PopulateVisual resolves again with
            // FindByName.
            a_objWmrLoggerConfig.Network = ((PrimeWorks.CommonData.NetworkConfig.Network)cmbNetwork.SelectedItem).Name;
			a_objWmrLoggerConfig.useXMS = chkXMS.Checked;
            a_objWmrLoggerConfig.ReportType = (int)(MessageFormat.MessageFormatEnum)cmbMessageFormat.SelectedValue;
            a_objWmrLoggerConfig.MessageTransmitTime = dtpTimeOfTransmission.Value;
            a_objWmrLoggerConfig.MessageReceiveTime = dtpTimeOfReception.Value;
            a_objWmrLoggerConfig.MinFlowRateWindow = dtpStartWindow.Value;
            a_objWmrLoggerConfig.Period = (int)(Valmebex.Logger.XiLog.TransmitPeriod.MessageTransmitTimePeriod)cmbPeriod.SelectedValue;
            a_objWmrLoggerConfig.Day = (int)numStartDate.Value;
            a_objWmrLoggerConfig.EnableSMSReceipt = chkEnableSMSReceipt.Checked;
            // Written from a field rather than a control.
            a_objWmrLoggerConfig.SMSReportFlag = m_intSMSReportFlag;
            a_objWmrLoggerConfig.CommissioningModeOn = chkCommissioningMode.Checked;
        }

        /// <summary>
        /// Each list is bound before its member names are set and before its default value is
        /// chosen; SelectedIndex = 0 requires every list to be non-empty or it throws.
        /// </summary>
        private void PopulateControl()
        {
            this.Text = resourceManager.GetString("srLoggerDetails");

            cmbNetwork.DataSource = m_objNetworkConfig.GetNetworks();
            // Display and value member names must match property names on the list items;
            // SelectedValue reads through them.
            cmbNetwork.DisplayMember = "Name";
            cmbNetwork.ValueMember = "PhoneNumber";
            cmbNetwork.SelectedIndex = 0;

            cmbMessageFormat.DataSource = MessageFormat.GetUnits();
            cmbMessageFormat.DisplayMember = "Description";
            cmbMessageFormat.ValueMember = "enMessageFormat";
            cmbMessageFormat.SelectedIndex = 0;

            cmbPeriod.DataSource = Valmebex.Logger.XiLog.TransmitPeriod.GetUnits();
            cmbPeriod.DisplayMember = "Description";
            cmbPeriod.ValueMember = "TransmitPeriodEnum";
            cmbPeriod.SelectedIndex = 0;

            // Sets GSM off before PC on; PC sync is the default state.
            rdbtnGSMSync.Checked = false;
            rdbtnPCSync.Checked = true;

            txtPhoneNumber.Text = "";
            txtAlarmNumber.Text = "";
            txtHostNumber.Text = "";
            chkXMS.Checked = false;
            cmbMessageFormat.SelectedValue = MessageFormat.MessageFormatEnum.Format1;
            dtpTimeOfTransmission.Value = new DateTime(2000, 1, 1, 7, 0, 0);
            dtpTimeOfReception.Value = new DateTime(2000, 1, 1, 10, 0, 0);
            dtpStartWindow.Value = new DateTime(2000, 1, 1, 2, 0, 0);
            cmbPeriod.SelectedValue = Valmebex.Logger.XiLog.TransmitPeriod.MessageTransmitTimePeriod.Daily;
            numStartDate.Value = 1;
            // Starting from the designer's unchecked state, this fires
            // chkEnableSMSReceipt_CheckedChanged and enables the reception time.
            chkEnableSMSReceipt.Checked = true;
            chkCommissioningMode.Checked = false;
       }

       /// <summary>
       /// With XMS on, the host box is read-only and shows the selected network's number while the
       /// typed number is saved; with XMS off, the saved number returns and the network list is
       /// locked. A non-string value leaves the box empty.
       /// </summary>
       private void chkXMS_CheckedChanged(object sender, System.EventArgs e)
       {
           txtHostNumber.ReadOnly = chkXMS.Checked;
           if (chkXMS.Checked)
           {
               cmbNetwork.Enabled = true;
               m_strTempPhoneNumber = txtHostNumber.Text;
               txtHostNumber.Text = cmbNetwork.SelectedValue as string;
           }
           else
           {
               txtHostNumber.ResetText();
               txtHostNumber.Text = m_strTempPhoneNumber;
               cmbNetwork.Enabled = false;
           }
       }

       /// <summary>
       /// The host box follows the selection only while the list is enabled.
       /// </summary>
       private void cmbNetwork_SelectedIndexChanged(object sender, System.EventArgs e)
       {
           if (cmbNetwork.Enabled)
           {
               txtHostNumber.Text = cmbNetwork.SelectedValue as string;
           }
       }

       /// <summary>
       /// The first character after a copy/paste chord is dropped; '+' is always accepted; any
       /// other character is rejected when PWKeyPress.ValidatePhoneNumber returns true, as Handled
       /// suppresses the keystroke.
       /// </summary>
       private void txtHostNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
       {
		   if (controlPressed == true)
		   {
			   e.Handled = true;
			   controlPressed = false;
		   }
		   else
		   {
			   if (e.KeyChar == '+')
			   {
				   e.Handled = false;
				   return;
			   }
			   e.Handled = PWKeyPress.ValidatePhoneNumber(e.KeyChar);
		   }	
       }

        /// <summary>
        /// Same rules as the host number box.
        /// </summary>
        private void txtAlarmNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
			if (controlPressed == true)
			{
				e.Handled = true;
                controlPressed = false;
			}
			else
			{
				if (e.KeyChar == '+')
				{
					e.Handled = false;
					return;
				}
				e.Handled = PWKeyPress.ValidatePhoneNumber(e.KeyChar);
			}
        }

        /// <summary>
        /// Same rules as the host number box.
        /// </summary>
        private void txtPhoneNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
			if (controlPressed == true)
			{
				e.Handled = true;
                controlPressed = false;
			}
			else
			{
				if (e.KeyChar == '+')
				{
					e.Handled = false;
					return;
				}
				e.Handled = PWKeyPress.ValidatePhoneNumber(e.KeyChar);
			}
        }

        /// <summary>
        /// The index is cast and then 1 is added, so list order must match enum values starting at
        /// 1: index 0 gives value 1.
        /// </summary>
        private void cmbMessageFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbMessageFormat.SelectedItem != null)
            {
                m_lblMessageFormatDescription.Text = MessageFormat.GetDescription((MessageFormat.MessageFormatEnum)cmbMessageFormat.SelectedIndex + 1, true);
            }
        }

        /// <summary>
        /// The reception time is editable only while SMS receipt is enabled.
        /// </summary>
        private void chkEnableSMSReceipt_CheckedChanged(object sender, System.EventArgs e)
        {
            dtpTimeOfReception.Enabled = chkEnableSMSReceipt.Checked;
        }

        /// <summary>
        /// GSM sync makes the offset editable and forces SMS receipt on and locked; PC sync makes
        /// the offset read-only and unlocks the checkbox without unchecking it.
        /// </summary>
        private void rdbtnGSMSync_CheckedChanged(object sender, System.EventArgs e)
        {
			txtGMToffset.Enabled = rdbtnGSMSync.Checked;
			txtGMToffset.ReadOnly = !rdbtnGSMSync.Checked;
			if (rdbtnGSMSync.Checked == true)
			{
				chkEnableSMSReceipt.Checked = rdbtnGSMSync.Checked;
				chkEnableSMSReceipt.Enabled = false;
			}
			else
			{
				chkEnableSMSReceipt.Enabled = true;
			}
        }

        /// <summary>
        /// Bound to all three number boxes; every key down overwrites the shared flag.
        /// </summary>
        private void txtPhoneNumber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            controlPressed = PWKeyPress.CopyPasteTextBox(sender, e);
        }

        private void txtPhoneNumber_Leave(object sender, System.EventArgs e)
        {
            txtPhoneNumber.Text = ClearPhoneNumber(txtPhoneNumber.Text);
        }

        /// <summary>
        /// Keeps digits plus a '+' only if it is the first character: "+44 (0)20-1234" becomes
        /// "+440201234", and "0+1" becomes "01".
        /// </summary>
        private string ClearPhoneNumber(string phoneNumber)
        {
            return ((phoneNumber.StartsWith("+")) ? "+" : "") + Regex.Replace(phoneNumber, @"[^0-9]", "");
        }

        /// <summary>
        /// Same cleanup as the logger phone number.
        /// </summary>
        private void txtAlarmNumber_Leave(object sender, System.EventArgs e)
        {
            txtAlarmNumber.Text = ClearPhoneNumber(txtAlarmNumber.Text);
        }

        /// <summary>
        /// Same cleanup as the logger phone number.
        /// </summary>
        private void txtHostNumber_Leave(object sender, System.EventArgs e)
        {
            txtHostNumber.Text = ClearPhoneNumber(txtHostNumber.Text);
        }
	} // class
} // namespace
