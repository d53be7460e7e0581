/*
 * Edits the site settings of a WMR logger configuration in a WinForms user control: sensor type,
 * flow-rate and flow-total units, and, for sites A and B, name, meter reference, meter reading,
 * calibration factor and high/low alarms. The constructor builds the controls, takes or creates
 * the config held in m_objWMRConfig, fills the combo boxes, then copies the config into the
 * controls through PopulateVisual. Event handlers enable group boxes and alarm boxes, and filter
 * keystrokes while the user edits. VerifyInputControls marks bad fields with the error provider.
 * PopulateLoggerConfig parses the boxes and writes them back, with FRM and PIR values derived from
 * the calibration factors, into the config and its first two channels. The Load handler recomputes
 * the calibration boxes from the stored FRM values.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using Valmebex.Logger.XiLog.Wmr.DB;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.CommonLib;

#endregion

namespace Valmebex.Logger.XiLog.Wmr.UI
{
    /// <summary>
    /// Holds one config object at a time; the sensor-type handler writes into it as soon as the
    /// selection changes.
    /// </summary>
    public class SiteDetailsControl : System.Windows.Forms.UserControl
    {
        #region Attributs
        private System.Windows.Forms.Label lblUnits;
        private System.Windows.Forms.Label lblSensorType;
        private System.Windows.Forms.Label lblSiteA_Name;
        private System.Windows.Forms.Label lblSiteB_Name;
        private System.Windows.Forms.Label lblSiteA_MeterRef;
        private System.Windows.Forms.Label lblSiteB_MeterRef;
        private System.Windows.Forms.Label lblSiteA_LowAlarm;
        private System.Windows.Forms.Label lblSiteB_LowAlarm;
        private System.Windows.Forms.Label lblSiteA_HighAlarm;
        private System.Windows.Forms.Label lblSiteB_HighAlarm;
        private System.Windows.Forms.Label lblSiteA_Calibration;
        private System.Windows.Forms.Label lblSiteB_Calibration;
        private System.Windows.Forms.Label lblSiteA_MeterReading;
        private System.Windows.Forms.Label lblSiteB_MeterReading;
        private System.Windows.Forms.TextBox txtSiteA_Name;
        private System.Windows.Forms.TextBox txtSiteB_Name;
        private System.Windows.Forms.TextBox txtSiteA_MeterRef;
        private System.Windows.Forms.TextBox txtSiteB_MeterRef;
        private System.Windows.Forms.TextBox txtSiteA_LowAlarm;
        private System.Windows.Forms.TextBox txtSiteB_LowAlarm;
        private System.Windows.Forms.TextBox txtSiteA_HighAlarm;
        private System.Windows.Forms.TextBox txtSiteB_HighAlarm;
        private System.Windows.Forms.TextBox txtSiteA_MeterReading;
        private System.Windows.Forms.TextBox txtSiteB_MeterReading;
        private System.Windows.Forms.ComboBox cmbUnits;
        private System.Windows.Forms.ComboBox cmbsensorType;
        private System.Windows.Forms.GroupBox grpSiteA;
        private System.Windows.Forms.GroupBox grpSiteB;
        private System.Windows.Forms.CheckBox chkFlashFire;
        private System.ComponentModel.IContainer components;
        private ComboBox cmbTotalUnits;
        private Label label1;
        private CheckBox chkHighA;
        private CheckBox chkLowA;
        private CheckBox chkHighB;
        private CheckBox chkLowB;
        /// <summary>
        /// Static, so every instance shares one lookup of localized strings such as "srSiteDetails"
        /// and the validation messages, read from the named resource set in the executing assembly.
        /// </summary>
        private static ResourceManager resourceManager = new ResourceManager("XiLog.Wmr.UI.Languages.Language", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Shows validation messages beside individual controls; VerifyInputControls sets a message
        /// on failure and an empty string to clear it.
        /// </summary>
        private ErrorProvider m_objErrorProvider;
        private Label label2;
        private Label label3;
        private Label lblSiteBHighAlarmUnits;
        private Label lblSiteBLowAlarmUnits;
        private Label lblSiteAHighAlarmUnits;
        private Label lblSiteALowAlarmUnits;
        /// <summary>
        /// Holds the calibration factor for site A; PopulateLoggerConfig converts it into FCAL, FRM
        /// and PIR for channel 0, and also for channel 1 when the sensor is sensSiteB.
        /// </summary>
        private TextBox txtSiteA_FCal;
        private TextBox txtSiteB_FCal;
        /// <summary>
        /// Set by the constructor and replaced by each PopulateVisual call; the Load handler reads
        /// FRM from its channels 0 and 1.
        /// </summary>
        private XiLogWMRLoggerConfig m_objWMRConfig;

        #endregion

        #region Public methods

        /// <summary>
        /// A null argument makes the control build its own config, so it can always be opened
        /// without existing data.
        /// </summary>
        public SiteDetailsControl(XiLogWMRLoggerConfig a_objWMRConfig)
        {
            // Must run first, because PopulateControl and the handlers it triggers use the
            // controls created here.
            InitializeComponent();

            if (a_objWMRConfig != null)
               m_objWMRConfig = a_objWMRConfig;
            else
                WmrDataManager.CreatWMRLoggerConfig(ref m_objWMRConfig);

            PopulateControl(m_objWMRConfig);
        }

        #endregion Public methods

        #region Properties
        #endregion Properties

        #region Private methods

        #region Dispose
        /// <summary>
        /// Disposes the designer container, which owns the error provider, before the base class
        /// releases the control.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion Dispose

        /// <summary>
        /// Layout, text and error-icon settings come from the resource file, matched by each
        /// control's Name. Renaming a control therefore needs matching resource keys. Every
        /// KeyPress, CheckedChanged and SelectedIndexChanged handler in this class is wired here.
        /// chkFlashFire starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiteDetailsControl));
            this.lblSensorType = new System.Windows.Forms.Label();
            this.lblSiteA_Calibration = new System.Windows.Forms.Label();
            this.lblUnits = new System.Windows.Forms.Label();
            this.lblSiteA_MeterReading = new System.Windows.Forms.Label();
            this.lblSiteA_HighAlarm = new System.Windows.Forms.Label();
            this.txtSiteA_FCal = new System.Windows.Forms.TextBox();
            this.txtSiteA_HighAlarm = new System.Windows.Forms.TextBox();
            this.cmbsensorType = new System.Windows.Forms.ComboBox();
            this.cmbUnits = new System.Windows.Forms.ComboBox();
            this.txtSiteA_MeterReading = new System.Windows.Forms.TextBox();
            this.chkFlashFire = new System.Windows.Forms.CheckBox();
            this.txtSiteA_MeterRef = new System.Windows.Forms.TextBox();
            this.lblSiteA_MeterRef = new System.Windows.Forms.Label();
            this.txtSiteA_Name = new System.Windows.Forms.TextBox();
            this.lblSiteA_Name = new System.Windows.Forms.Label();
            this.grpSiteA = new System.Windows.Forms.GroupBox();
            this.lblSiteALowAlarmUnits = new System.Windows.Forms.Label();
            this.lblSiteAHighAlarmUnits = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.chkLowA = new System.Windows.Forms.CheckBox();
            this.lblSiteA_LowAlarm = new System.Windows.Forms.Label();
            this.txtSiteA_LowAlarm = new System.Windows.Forms.TextBox();
            this.chkHighA = new System.Windows.Forms.CheckBox();
            this.grpSiteB = new System.Windows.Forms.GroupBox();
            this.lblSiteBLowAlarmUnits = new System.Windows.Forms.Label();
            this.lblSiteBHighAlarmUnits = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkLowB = new System.Windows.Forms.CheckBox();
            this.chkHighB = new System.Windows.Forms.CheckBox();
            this.lblSiteB_LowAlarm = new System.Windows.Forms.Label();
            this.txtSiteB_LowAlarm = new System.Windows.Forms.TextBox();
            this.lblSiteB_HighAlarm = new System.Windows.Forms.Label();
            this.txtSiteB_HighAlarm = new System.Windows.Forms.TextBox();
            this.txtSiteB_MeterRef = new System.Windows.Forms.TextBox();
            this.lblSiteB_MeterRef = new System.Windows.Forms.Label();
            this.lblSiteB_Calibration = new System.Windows.Forms.Label();
            this.lblSiteB_Name = new System.Windows.Forms.Label();
            this.txtSiteB_Name = new System.Windows.Forms.TextBox();
            this.lblSiteB_MeterReading = new System.Windows.Forms.Label();
            this.txtSiteB_MeterReading = new System.Windows.Forms.TextBox();
            this.txtSiteB_FCal = new System.Windows.Forms.TextBox();
            this.cmbTotalUnits = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_objErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.grpSiteA.SuspendLayout();
            this.grpSiteB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_objErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSensorType
            // 
            this.lblSensorType.AccessibleDescription = null;
            this.lblSensorType.AccessibleName = null;
            resources.ApplyResources(this.lblSensorType, "lblSensorType");
            this.m_objErrorProvider.SetError(this.lblSensorType, resources.GetString("lblSensorType.Error"));
            this.lblSensorType.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSensorType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSensorType.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSensorType, ((int)(resources.GetObject("lblSensorType.IconPadding"))));
            this.lblSensorType.Name = "lblSensorType";
            // 
            // lblSiteA_Calibration
            // 
            this.lblSiteA_Calibration.AccessibleDescription = null;
            this.lblSiteA_Calibration.AccessibleName = null;
            resources.ApplyResources(this.lblSiteA_Calibration, "lblSiteA_Calibration");
            this.m_objErrorProvider.SetError(this.lblSiteA_Calibration, resources.GetString("lblSiteA_Calibration.Error"));
            this.lblSiteA_Calibration.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteA_Calibration, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteA_Calibration.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteA_Calibration, ((int)(resources.GetObject("lblSiteA_Calibration.IconPadding"))));
            this.lblSiteA_Calibration.Name = "lblSiteA_Calibration";
            // 
            // lblUnits
            // 
            this.lblUnits.AccessibleDescription = null;
            this.lblUnits.AccessibleName = null;
            resources.ApplyResources(this.lblUnits, "lblUnits");
            this.m_objErrorProvider.SetError(this.lblUnits, resources.GetString("lblUnits.Error"));
            this.lblUnits.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblUnits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblUnits.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblUnits, ((int)(resources.GetObject("lblUnits.IconPadding"))));
            this.lblUnits.Name = "lblUnits";
            // 
            // lblSiteA_MeterReading
            // 
            this.lblSiteA_MeterReading.AccessibleDescription = null;
            this.lblSiteA_MeterReading.AccessibleName = null;
            resources.ApplyResources(this.lblSiteA_MeterReading, "lblSiteA_MeterReading");
            this.m_objErrorProvider.SetError(this.lblSiteA_MeterReading, resources.GetString("lblSiteA_MeterReading.Error"));
            this.lblSiteA_MeterReading.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteA_MeterReading, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteA_MeterReading.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteA_MeterReading, ((int)(resources.GetObject("lblSiteA_MeterReading.IconPadding"))));
            this.lblSiteA_MeterReading.Name = "lblSiteA_MeterReading";
            // 
            // lblSiteA_HighAlarm
            // 
            this.lblSiteA_HighAlarm.AccessibleDescription = null;
            this.lblSiteA_HighAlarm.AccessibleName = null;
            resources.ApplyResources(this.lblSiteA_HighAlarm, "lblSiteA_HighAlarm");
            this.m_objErrorProvider.SetError(this.lblSiteA_HighAlarm, resources.GetString("lblSiteA_HighAlarm.Error"));
            this.lblSiteA_HighAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteA_HighAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteA_HighAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteA_HighAlarm, ((int)(resources.GetObject("lblSiteA_HighAlarm.IconPadding"))));
            this.lblSiteA_HighAlarm.Name = "lblSiteA_HighAlarm";
            // 
            // txtSiteA_FCal
            // 
            this.txtSiteA_FCal.AccessibleDescription = null;
            this.txtSiteA_FCal.AccessibleName = null;
            resources.ApplyResources(this.txtSiteA_FCal, "txtSiteA_FCal");
            this.txtSiteA_FCal.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteA_FCal, resources.GetString("txtSiteA_FCal.Error"));
            this.txtSiteA_FCal.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteA_FCal, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteA_FCal.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteA_FCal, ((int)(resources.GetObject("txtSiteA_FCal.IconPadding"))));
            this.txtSiteA_FCal.Name = "txtSiteA_FCal";
            this.txtSiteA_FCal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteA_Calibration_KeyPress);
            // 
            // txtSiteA_HighAlarm
            // 
            this.txtSiteA_HighAlarm.AccessibleDescription = null;
            this.txtSiteA_HighAlarm.AccessibleName = null;
            resources.ApplyResources(this.txtSiteA_HighAlarm, "txtSiteA_HighAlarm");
            this.txtSiteA_HighAlarm.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteA_HighAlarm, resources.GetString("txtSiteA_HighAlarm.Error"));
            this.txtSiteA_HighAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteA_HighAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteA_HighAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteA_HighAlarm, ((int)(resources.GetObject("txtSiteA_HighAlarm.IconPadding"))));
            this.txtSiteA_HighAlarm.Name = "txtSiteA_HighAlarm";
            this.txtSiteA_HighAlarm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteA_HighAlarm_KeyPress);
            // 
            // cmbsensorType
            // 
            this.cmbsensorType.AccessibleDescription = null;
            this.cmbsensorType.AccessibleName = null;
            resources.ApplyResources(this.cmbsensorType, "cmbsensorType");
            this.cmbsensorType.BackgroundImage = null;
            this.cmbsensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_objErrorProvider.SetError(this.cmbsensorType, resources.GetString("cmbsensorType.Error"));
            this.cmbsensorType.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.cmbsensorType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbsensorType.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.cmbsensorType, ((int)(resources.GetObject("cmbsensorType.IconPadding"))));
            this.cmbsensorType.Name = "cmbsensorType";
            this.cmbsensorType.SelectedIndexChanged += new System.EventHandler(this.cmbsensorType_SelectedIndexChanged);
            // 
            // cmbUnits
            // 
            this.cmbUnits.AccessibleDescription = null;
            this.cmbUnits.AccessibleName = null;
            resources.ApplyResources(this.cmbUnits, "cmbUnits");
            this.cmbUnits.BackgroundImage = null;
            this.cmbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_objErrorProvider.SetError(this.cmbUnits, resources.GetString("cmbUnits.Error"));
            this.cmbUnits.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.cmbUnits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbUnits.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.cmbUnits, ((int)(resources.GetObject("cmbUnits.IconPadding"))));
            this.cmbUnits.Name = "cmbUnits";
            this.cmbUnits.SelectedIndexChanged += new System.EventHandler(this.cmbUnits_SelectedIndexChanged);
            // 
            // txtSiteA_MeterReading
            // 
            this.txtSiteA_MeterReading.AccessibleDescription = null;
            this.txtSiteA_MeterReading.AccessibleName = null;
            resources.ApplyResources(this.txtSiteA_MeterReading, "txtSiteA_MeterReading");
            this.txtSiteA_MeterReading.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteA_MeterReading, resources.GetString("txtSiteA_MeterReading.Error"));
            this.txtSiteA_MeterReading.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteA_MeterReading, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteA_MeterReading.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteA_MeterReading, ((int)(resources.GetObject("txtSiteA_MeterReading.IconPadding"))));
            this.txtSiteA_MeterReading.Name = "txtSiteA_MeterReading";
            this.txtSiteA_MeterReading.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteA_MeterReading_KeyPress);
            // 
            // chkFlashFire
            // 
            this.chkFlashFire.AccessibleDescription = null;
            this.chkFlashFire.AccessibleName = null;
            resources.ApplyResources(this.chkFlashFire, "chkFlashFire");
            this.chkFlashFire.BackgroundImage = null;
            this.chkFlashFire.Checked = true;
            this.chkFlashFire.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_objErrorProvider.SetError(this.chkFlashFire, resources.GetString("chkFlashFire.Error"));
            this.chkFlashFire.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.chkFlashFire, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFlashFire.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.chkFlashFire, ((int)(resources.GetObject("chkFlashFire.IconPadding"))));
            this.chkFlashFire.Name = "chkFlashFire";
            // 
            // txtSiteA_MeterRef
            // 
            this.txtSiteA_MeterRef.AccessibleDescription = null;
            this.txtSiteA_MeterRef.AccessibleName = null;
            resources.ApplyResources(this.txtSiteA_MeterRef, "txtSiteA_MeterRef");
            this.txtSiteA_MeterRef.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteA_MeterRef, resources.GetString("txtSiteA_MeterRef.Error"));
            this.txtSiteA_MeterRef.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteA_MeterRef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteA_MeterRef.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteA_MeterRef, ((int)(resources.GetObject("txtSiteA_MeterRef.IconPadding"))));
            this.txtSiteA_MeterRef.Name = "txtSiteA_MeterRef";
            // 
            // lblSiteA_MeterRef
            // 
            this.lblSiteA_MeterRef.AccessibleDescription = null;
            this.lblSiteA_MeterRef.AccessibleName = null;
            resources.ApplyResources(this.lblSiteA_MeterRef, "lblSiteA_MeterRef");
            this.m_objErrorProvider.SetError(this.lblSiteA_MeterRef, resources.GetString("lblSiteA_MeterRef.Error"));
            this.lblSiteA_MeterRef.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteA_MeterRef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteA_MeterRef.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteA_MeterRef, ((int)(resources.GetObject("lblSiteA_MeterRef.IconPadding"))));
            this.lblSiteA_MeterRef.Name = "lblSiteA_MeterRef";
            // 
            // txtSiteA_Name
            // 
            this.txtSiteA_Name.AccessibleDescription = null;
            this.txtSiteA_Name.AccessibleName = null;
            resources.ApplyResources(this.txtSiteA_Name, "txtSiteA_Name");
            this.txtSiteA_Name.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteA_Name, resources.GetString("txtSiteA_Name.Error"));
            this.txtSiteA_Name.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteA_Name, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteA_Name.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteA_Name, ((int)(resources.GetObject("txtSiteA_Name.IconPadding"))));
            this.txtSiteA_Name.Name = "txtSiteA_Name";
            this.txtSiteA_Name.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSite_Name_KeyPress);
            // 
            // lblSiteA_Name
            // 
            this.lblSiteA_Name.AccessibleDescription = null;
            this.lblSiteA_Name.AccessibleName = null;
            resources.ApplyResources(this.lblSiteA_Name, "lblSiteA_Name");
            this.m_objErrorProvider.SetError(this.lblSiteA_Name, resources.GetString("lblSiteA_Name.Error"));
            this.lblSiteA_Name.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteA_Name, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteA_Name.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteA_Name, ((int)(resources.GetObject("lblSiteA_Name.IconPadding"))));
            this.lblSiteA_Name.Name = "lblSiteA_Name";
            // 
            // grpSiteA
            // 
            this.grpSiteA.AccessibleDescription = null;
            this.grpSiteA.AccessibleName = null;
            resources.ApplyResources(this.grpSiteA, "grpSiteA");
            this.grpSiteA.BackgroundImage = null;
            this.grpSiteA.Controls.Add(this.txtSiteA_HighAlarm);
            this.grpSiteA.Controls.Add(this.chkHighA);
            this.grpSiteA.Controls.Add(this.lblSiteALowAlarmUnits);
            this.grpSiteA.Controls.Add(this.lblSiteAHighAlarmUnits);
            this.grpSiteA.Controls.Add(this.label2);
            this.grpSiteA.Controls.Add(this.chkLowA);
            this.grpSiteA.Controls.Add(this.lblSiteA_LowAlarm);
            this.grpSiteA.Controls.Add(this.txtSiteA_LowAlarm);
            this.grpSiteA.Controls.Add(this.txtSiteA_MeterRef);
            this.grpSiteA.Controls.Add(this.lblSiteA_MeterRef);
            this.grpSiteA.Controls.Add(this.lblSiteA_Calibration);
            this.grpSiteA.Controls.Add(this.lblSiteA_Name);
            this.grpSiteA.Controls.Add(this.txtSiteA_Name);
            this.grpSiteA.Controls.Add(this.lblSiteA_MeterReading);
            this.grpSiteA.Controls.Add(this.txtSiteA_MeterReading);
            this.grpSiteA.Controls.Add(this.lblSiteA_HighAlarm);
            this.grpSiteA.Controls.Add(this.txtSiteA_FCal);
            this.m_objErrorProvider.SetError(this.grpSiteA, resources.GetString("grpSiteA.Error"));
            this.grpSiteA.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpSiteA.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.grpSiteA, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("grpSiteA.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.grpSiteA, ((int)(resources.GetObject("grpSiteA.IconPadding"))));
            this.grpSiteA.Name = "grpSiteA";
            this.grpSiteA.TabStop = false;
            // 
            // lblSiteALowAlarmUnits
            // 
            this.lblSiteALowAlarmUnits.AccessibleDescription = null;
            this.lblSiteALowAlarmUnits.AccessibleName = null;
            resources.ApplyResources(this.lblSiteALowAlarmUnits, "lblSiteALowAlarmUnits");
            this.m_objErrorProvider.SetError(this.lblSiteALowAlarmUnits, resources.GetString("lblSiteALowAlarmUnits.Error"));
            this.lblSiteALowAlarmUnits.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteALowAlarmUnits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteALowAlarmUnits.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteALowAlarmUnits, ((int)(resources.GetObject("lblSiteALowAlarmUnits.IconPadding"))));
            this.lblSiteALowAlarmUnits.Name = "lblSiteALowAlarmUnits";
            // 
            // lblSiteAHighAlarmUnits
            // 
            this.lblSiteAHighAlarmUnits.AccessibleDescription = null;
            this.lblSiteAHighAlarmUnits.AccessibleName = null;
            resources.ApplyResources(this.lblSiteAHighAlarmUnits, "lblSiteAHighAlarmUnits");
            this.m_objErrorProvider.SetError(this.lblSiteAHighAlarmUnits, resources.GetString("lblSiteAHighAlarmUnits.Error"));
            this.lblSiteAHighAlarmUnits.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteAHighAlarmUnits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteAHighAlarmUnits.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteAHighAlarmUnits, ((int)(resources.GetObject("lblSiteAHighAlarmUnits.IconPadding"))));
            this.lblSiteAHighAlarmUnits.Name = "lblSiteAHighAlarmUnits";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.m_objErrorProvider.SetError(this.label2, resources.GetString("label2.Error"));
            this.label2.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this.label2.Name = "label2";
            // 
            // chkLowA
            // 
            this.chkLowA.AccessibleDescription = null;
            this.chkLowA.AccessibleName = null;
            resources.ApplyResources(this.chkLowA, "chkLowA");
            this.chkLowA.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.chkLowA, resources.GetString("chkLowA.Error"));
            this.chkLowA.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.chkLowA, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkLowA.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.chkLowA, ((int)(resources.GetObject("chkLowA.IconPadding"))));
            this.chkLowA.Name = "chkLowA";
            this.chkLowA.CheckedChanged += new System.EventHandler(this.chkLowA_CheckedChanged);
            // 
            // lblSiteA_LowAlarm
            // 
            this.lblSiteA_LowAlarm.AccessibleDescription = null;
            this.lblSiteA_LowAlarm.AccessibleName = null;
            resources.ApplyResources(this.lblSiteA_LowAlarm, "lblSiteA_LowAlarm");
            this.m_objErrorProvider.SetError(this.lblSiteA_LowAlarm, resources.GetString("lblSiteA_LowAlarm.Error"));
            this.lblSiteA_LowAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteA_LowAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteA_LowAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteA_LowAlarm, ((int)(resources.GetObject("lblSiteA_LowAlarm.IconPadding"))));
            this.lblSiteA_LowAlarm.Name = "lblSiteA_LowAlarm";
            // 
            // txtSiteA_LowAlarm
            // 
            this.txtSiteA_LowAlarm.AccessibleDescription = null;
            this.txtSiteA_LowAlarm.AccessibleName = null;
            resources.ApplyResources(this.txtSiteA_LowAlarm, "txtSiteA_LowAlarm");
            this.txtSiteA_LowAlarm.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteA_LowAlarm, resources.GetString("txtSiteA_LowAlarm.Error"));
            this.txtSiteA_LowAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteA_LowAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteA_LowAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteA_LowAlarm, ((int)(resources.GetObject("txtSiteA_LowAlarm.IconPadding"))));
            this.txtSiteA_LowAlarm.Name = "txtSiteA_LowAlarm";
            this.txtSiteA_LowAlarm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteA_LowAlarm_KeyPress);
            // 
            // chkHighA
            // 
            this.chkHighA.AccessibleDescription = null;
            this.chkHighA.AccessibleName = null;
            resources.ApplyResources(this.chkHighA, "chkHighA");
            this.chkHighA.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.chkHighA, resources.GetString("chkHighA.Error"));
            this.chkHighA.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.chkHighA, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkHighA.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.chkHighA, ((int)(resources.GetObject("chkHighA.IconPadding"))));
            this.chkHighA.Name = "chkHighA";
            this.chkHighA.CheckedChanged += new System.EventHandler(this.chkHighA_CheckedChanged);
            // 
            // grpSiteB
            // 
            this.grpSiteB.AccessibleDescription = null;
            this.grpSiteB.AccessibleName = null;
            resources.ApplyResources(this.grpSiteB, "grpSiteB");
            this.grpSiteB.BackgroundImage = null;
            this.grpSiteB.Controls.Add(this.lblSiteBLowAlarmUnits);
            this.grpSiteB.Controls.Add(this.lblSiteBHighAlarmUnits);
            this.grpSiteB.Controls.Add(this.label3);
            this.grpSiteB.Controls.Add(this.chkLowB);
            this.grpSiteB.Controls.Add(this.chkHighB);
            this.grpSiteB.Controls.Add(this.lblSiteB_LowAlarm);
            this.grpSiteB.Controls.Add(this.txtSiteB_LowAlarm);
            this.grpSiteB.Controls.Add(this.lblSiteB_HighAlarm);
            this.grpSiteB.Controls.Add(this.txtSiteB_HighAlarm);
            this.grpSiteB.Controls.Add(this.txtSiteB_MeterRef);
            this.grpSiteB.Controls.Add(this.lblSiteB_MeterRef);
            this.grpSiteB.Controls.Add(this.lblSiteB_Calibration);
            this.grpSiteB.Controls.Add(this.lblSiteB_Name);
            this.grpSiteB.Controls.Add(this.txtSiteB_Name);
            this.grpSiteB.Controls.Add(this.lblSiteB_MeterReading);
            this.grpSiteB.Controls.Add(this.txtSiteB_MeterReading);
            this.grpSiteB.Controls.Add(this.txtSiteB_FCal);
            this.m_objErrorProvider.SetError(this.grpSiteB, resources.GetString("grpSiteB.Error"));
            this.grpSiteB.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpSiteB.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.grpSiteB, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("grpSiteB.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.grpSiteB, ((int)(resources.GetObject("grpSiteB.IconPadding"))));
            this.grpSiteB.Name = "grpSiteB";
            this.grpSiteB.TabStop = false;
            // 
            // lblSiteBLowAlarmUnits
            // 
            this.lblSiteBLowAlarmUnits.AccessibleDescription = null;
            this.lblSiteBLowAlarmUnits.AccessibleName = null;
            resources.ApplyResources(this.lblSiteBLowAlarmUnits, "lblSiteBLowAlarmUnits");
            this.m_objErrorProvider.SetError(this.lblSiteBLowAlarmUnits, resources.GetString("lblSiteBLowAlarmUnits.Error"));
            this.lblSiteBLowAlarmUnits.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteBLowAlarmUnits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteBLowAlarmUnits.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteBLowAlarmUnits, ((int)(resources.GetObject("lblSiteBLowAlarmUnits.IconPadding"))));
            this.lblSiteBLowAlarmUnits.Name = "lblSiteBLowAlarmUnits";
            // 
            // lblSiteBHighAlarmUnits
            // 
            this.lblSiteBHighAlarmUnits.AccessibleDescription = null;
            this.lblSiteBHighAlarmUnits.AccessibleName = null;
            resources.ApplyResources(this.lblSiteBHighAlarmUnits, "lblSiteBHighAlarmUnits");
            this.m_objErrorProvider.SetError(this.lblSiteBHighAlarmUnits, resources.GetString("lblSiteBHighAlarmUnits.Error"));
            this.lblSiteBHighAlarmUnits.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteBHighAlarmUnits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteBHighAlarmUnits.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteBHighAlarmUnits, ((int)(resources.GetObject("lblSiteBHighAlarmUnits.IconPadding"))));
            this.lblSiteBHighAlarmUnits.Name = "lblSiteBHighAlarmUnits";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.m_objErrorProvider.SetError(this.label3, resources.GetString("label3.Error"));
            this.label3.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
            this.label3.Name = "label3";
            // 
            // chkLowB
            // 
            this.chkLowB.AccessibleDescription = null;
            this.chkLowB.AccessibleName = null;
            resources.ApplyResources(this.chkLowB, "chkLowB");
            this.chkLowB.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.chkLowB, resources.GetString("chkLowB.Error"));
            this.chkLowB.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.chkLowB, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkLowB.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.chkLowB, ((int)(resources.GetObject("chkLowB.IconPadding"))));
            this.chkLowB.Name = "chkLowB";
            this.chkLowB.CheckedChanged += new System.EventHandler(this.chkLowB_CheckedChanged);
            // 
            // chkHighB
            // 
            this.chkHighB.AccessibleDescription = null;
            this.chkHighB.AccessibleName = null;
            resources.ApplyResources(this.chkHighB, "chkHighB");
            this.chkHighB.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.chkHighB, resources.GetString("chkHighB.Error"));
            this.chkHighB.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.chkHighB, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkHighB.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.chkHighB, ((int)(resources.GetObject("chkHighB.IconPadding"))));
            this.chkHighB.Name = "chkHighB";
            this.chkHighB.CheckedChanged += new System.EventHandler(this.chkHighB_CheckedChanged);
            // 
            // lblSiteB_LowAlarm
            // 
            this.lblSiteB_LowAlarm.AccessibleDescription = null;
            this.lblSiteB_LowAlarm.AccessibleName = null;
            resources.ApplyResources(this.lblSiteB_LowAlarm, "lblSiteB_LowAlarm");
            this.m_objErrorProvider.SetError(this.lblSiteB_LowAlarm, resources.GetString("lblSiteB_LowAlarm.Error"));
            this.lblSiteB_LowAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteB_LowAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteB_LowAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteB_LowAlarm, ((int)(resources.GetObject("lblSiteB_LowAlarm.IconPadding"))));
            this.lblSiteB_LowAlarm.Name = "lblSiteB_LowAlarm";
            // 
            // txtSiteB_LowAlarm
            // 
            this.txtSiteB_LowAlarm.AccessibleDescription = null;
            this.txtSiteB_LowAlarm.AccessibleName = null;
            resources.ApplyResources(this.txtSiteB_LowAlarm, "txtSiteB_LowAlarm");
            this.txtSiteB_LowAlarm.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteB_LowAlarm, resources.GetString("txtSiteB_LowAlarm.Error"));
            this.txtSiteB_LowAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteB_LowAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteB_LowAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteB_LowAlarm, ((int)(resources.GetObject("txtSiteB_LowAlarm.IconPadding"))));
            this.txtSiteB_LowAlarm.Name = "txtSiteB_LowAlarm";
            this.txtSiteB_LowAlarm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteB_LowAlarm_KeyPress);
            // 
            // lblSiteB_HighAlarm
            // 
            this.lblSiteB_HighAlarm.AccessibleDescription = null;
            this.lblSiteB_HighAlarm.AccessibleName = null;
            resources.ApplyResources(this.lblSiteB_HighAlarm, "lblSiteB_HighAlarm");
            this.m_objErrorProvider.SetError(this.lblSiteB_HighAlarm, resources.GetString("lblSiteB_HighAlarm.Error"));
            this.lblSiteB_HighAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteB_HighAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteB_HighAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteB_HighAlarm, ((int)(resources.GetObject("lblSiteB_HighAlarm.IconPadding"))));
            this.lblSiteB_HighAlarm.Name = "lblSiteB_HighAlarm";
            // 
            // txtSiteB_HighAlarm
            // 
            this.txtSiteB_HighAlarm.AccessibleDescription = null;
            this.txtSiteB_HighAlarm.AccessibleName = null;
            resources.ApplyResources(this.txtSiteB_HighAlarm, "txtSiteB_HighAlarm");
            this.txtSiteB_HighAlarm.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteB_HighAlarm, resources.GetString("txtSiteB_HighAlarm.Error"));
            this.txtSiteB_HighAlarm.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteB_HighAlarm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteB_HighAlarm.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteB_HighAlarm, ((int)(resources.GetObject("txtSiteB_HighAlarm.IconPadding"))));
            this.txtSiteB_HighAlarm.Name = "txtSiteB_HighAlarm";
            this.txtSiteB_HighAlarm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteB_HighAlarm_KeyPress);
            // 
            // txtSiteB_MeterRef
            // 
            this.txtSiteB_MeterRef.AccessibleDescription = null;
            this.txtSiteB_MeterRef.AccessibleName = null;
            resources.ApplyResources(this.txtSiteB_MeterRef, "txtSiteB_MeterRef");
            this.txtSiteB_MeterRef.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteB_MeterRef, resources.GetString("txtSiteB_MeterRef.Error"));
            this.txtSiteB_MeterRef.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteB_MeterRef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteB_MeterRef.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteB_MeterRef, ((int)(resources.GetObject("txtSiteB_MeterRef.IconPadding"))));
            this.txtSiteB_MeterRef.Name = "txtSiteB_MeterRef";
            // 
            // lblSiteB_MeterRef
            // 
            this.lblSiteB_MeterRef.AccessibleDescription = null;
            this.lblSiteB_MeterRef.AccessibleName = null;
            resources.ApplyResources(this.lblSiteB_MeterRef, "lblSiteB_MeterRef");
            this.m_objErrorProvider.SetError(this.lblSiteB_MeterRef, resources.GetString("lblSiteB_MeterRef.Error"));
            this.lblSiteB_MeterRef.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteB_MeterRef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteB_MeterRef.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteB_MeterRef, ((int)(resources.GetObject("lblSiteB_MeterRef.IconPadding"))));
            this.lblSiteB_MeterRef.Name = "lblSiteB_MeterRef";
            // 
            // lblSiteB_Calibration
            // 
            this.lblSiteB_Calibration.AccessibleDescription = null;
            this.lblSiteB_Calibration.AccessibleName = null;
            resources.ApplyResources(this.lblSiteB_Calibration, "lblSiteB_Calibration");
            this.m_objErrorProvider.SetError(this.lblSiteB_Calibration, resources.GetString("lblSiteB_Calibration.Error"));
            this.lblSiteB_Calibration.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteB_Calibration, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteB_Calibration.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteB_Calibration, ((int)(resources.GetObject("lblSiteB_Calibration.IconPadding"))));
            this.lblSiteB_Calibration.Name = "lblSiteB_Calibration";
            // 
            // lblSiteB_Name
            // 
            this.lblSiteB_Name.AccessibleDescription = null;
            this.lblSiteB_Name.AccessibleName = null;
            resources.ApplyResources(this.lblSiteB_Name, "lblSiteB_Name");
            this.m_objErrorProvider.SetError(this.lblSiteB_Name, resources.GetString("lblSiteB_Name.Error"));
            this.lblSiteB_Name.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteB_Name, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteB_Name.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteB_Name, ((int)(resources.GetObject("lblSiteB_Name.IconPadding"))));
            this.lblSiteB_Name.Name = "lblSiteB_Name";
            // 
            // txtSiteB_Name
            // 
            this.txtSiteB_Name.AccessibleDescription = null;
            this.txtSiteB_Name.AccessibleName = null;
            resources.ApplyResources(this.txtSiteB_Name, "txtSiteB_Name");
            this.txtSiteB_Name.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteB_Name, resources.GetString("txtSiteB_Name.Error"));
            this.txtSiteB_Name.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteB_Name, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteB_Name.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteB_Name, ((int)(resources.GetObject("txtSiteB_Name.IconPadding"))));
            this.txtSiteB_Name.Name = "txtSiteB_Name";
            this.txtSiteB_Name.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSite_Name_KeyPress);
            // 
            // lblSiteB_MeterReading
            // 
            this.lblSiteB_MeterReading.AccessibleDescription = null;
            this.lblSiteB_MeterReading.AccessibleName = null;
            resources.ApplyResources(this.lblSiteB_MeterReading, "lblSiteB_MeterReading");
            this.m_objErrorProvider.SetError(this.lblSiteB_MeterReading, resources.GetString("lblSiteB_MeterReading.Error"));
            this.lblSiteB_MeterReading.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.lblSiteB_MeterReading, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSiteB_MeterReading.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.lblSiteB_MeterReading, ((int)(resources.GetObject("lblSiteB_MeterReading.IconPadding"))));
            this.lblSiteB_MeterReading.Name = "lblSiteB_MeterReading";
            // 
            // txtSiteB_MeterReading
            // 
            this.txtSiteB_MeterReading.AccessibleDescription = null;
            this.txtSiteB_MeterReading.AccessibleName = null;
            resources.ApplyResources(this.txtSiteB_MeterReading, "txtSiteB_MeterReading");
            this.txtSiteB_MeterReading.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteB_MeterReading, resources.GetString("txtSiteB_MeterReading.Error"));
            this.txtSiteB_MeterReading.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteB_MeterReading, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteB_MeterReading.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteB_MeterReading, ((int)(resources.GetObject("txtSiteB_MeterReading.IconPadding"))));
            this.txtSiteB_MeterReading.Name = "txtSiteB_MeterReading";
            this.txtSiteB_MeterReading.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteB_MeterReading_KeyPress);
            // 
            // txtSiteB_FCal
            // 
            this.txtSiteB_FCal.AccessibleDescription = null;
            this.txtSiteB_FCal.AccessibleName = null;
            resources.ApplyResources(this.txtSiteB_FCal, "txtSiteB_FCal");
            this.txtSiteB_FCal.BackgroundImage = null;
            this.m_objErrorProvider.SetError(this.txtSiteB_FCal, resources.GetString("txtSiteB_FCal.Error"));
            this.txtSiteB_FCal.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.txtSiteB_FCal, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSiteB_FCal.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.txtSiteB_FCal, ((int)(resources.GetObject("txtSiteB_FCal.IconPadding"))));
            this.txtSiteB_FCal.Name = "txtSiteB_FCal";
            this.txtSiteB_FCal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteB_Calibration_KeyPress);
            // 
            // cmbTotalUnits
            // 
            this.cmbTotalUnits.AccessibleDescription = null;
            this.cmbTotalUnits.AccessibleName = null;
            resources.ApplyResources(this.cmbTotalUnits, "cmbTotalUnits");
            this.cmbTotalUnits.BackgroundImage = null;
            this.cmbTotalUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_objErrorProvider.SetError(this.cmbTotalUnits, resources.GetString("cmbTotalUnits.Error"));
            this.cmbTotalUnits.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.cmbTotalUnits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbTotalUnits.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.cmbTotalUnits, ((int)(resources.GetObject("cmbTotalUnits.IconPadding"))));
            this.cmbTotalUnits.Name = "cmbTotalUnits";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.m_objErrorProvider.SetError(this.label1, resources.GetString("label1.Error"));
            this.label1.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            // 
            // m_objErrorProvider
            // 
            this.m_objErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.m_objErrorProvider, "m_objErrorProvider");
            // 
            // SiteDetailsControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.chkFlashFire);
            this.Controls.Add(this.cmbTotalUnits);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbsensorType);
            this.Controls.Add(this.grpSiteB);
            this.Controls.Add(this.grpSiteA);
            this.Controls.Add(this.cmbUnits);
            this.Controls.Add(this.lblUnits);
            this.Controls.Add(this.lblSensorType);
            this.m_objErrorProvider.SetError(this, resources.GetString("$this.Error"));
            this.Font = null;
            this.m_objErrorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.m_objErrorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.Name = "SiteDetailsControl";
            this.Load += new System.EventHandler(this.SiteDetailsControl_Load);
            this.grpSiteA.ResumeLayout(false);
            this.grpSiteA.PerformLayout();
            this.grpSiteB.ResumeLayout(false);
            this.grpSiteB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_objErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Populates the control with data.
        /// </summary>
        /// <param name="a_WMRConfig">WmrLoggerConfig data.</param>
        private void PopulateControl(XiLogWMRLoggerConfig a_WMRConfig)
        {
            // Replaces the designer caption with the localized title.
            this.Text = resourceManager.GetString("srSiteDetails");

            // Offers only units convertible from cubic metres for a flow total, and selects the
            // first entry as the default.
            cmbTotalUnits.DataSource = DataUnitsType.GetConvertableUnits(LoggingFunctionEnum.FlowTotal, 
                new DataUnitsType(DataUnitsEnum.Cubic_Metres));
            // With this ValueMember, SelectedValue returns a DataUnitsEnum, which PopulateVisual
            // selects by and PopulateLoggerConfig casts to int.
            cmbTotalUnits.DisplayMember = "ShortDescription";
            cmbTotalUnits.ValueMember = "DataUnitsEnum";
            cmbTotalUnits.SelectedIndex = 0;
            
            // Binding and selecting index 0 raise cmbUnits_SelectedIndexChanged, which copies the
            // unit's short description into the four alarm unit labels.
            cmbUnits.DataSource = DataUnitsType.GetConvertableUnits(LoggingFunctionEnum.FlowRate,
                new DataUnitsType(DataUnitsEnum.Free_Litres_Per_Sec));
            cmbUnits.DisplayMember = "ShortDescription";
            cmbUnits.ValueMember = "DataUnitsEnum";
            cmbUnits.SelectedIndex = 0;
            
            
            // Selecting index 0 raises cmbsensorType_SelectedIndexChanged. That handler writes the
            // first sensor type into m_objWMRConfig, the same object this method received, and
            // sets which group boxes are enabled. The RejectChanges calls below run before
            // PopulateVisual reads the config.
            cmbsensorType.DataSource = WmrSensorType.GetUnits();
            cmbsensorType.DisplayMember = "Description";
            cmbsensorType.ValueMember = "enSensor";
            cmbsensorType.SelectedIndex = 0;

            // CheckedChanged fires only when the value actually changes. The designer default is
            // false, so this line raises no event, the next raises it on false to true, and the
            // third raises it on true to false. Every alarm handler therefore runs, and each alarm
            // box ends disabled in step with its unchecked box.
            chkHighA.Checked = chkLowA.Checked = chkHighB.Checked = chkLowB.Checked = false;
            chkHighA.Checked = chkLowA.Checked = chkHighB.Checked = chkLowB.Checked = true;
            chkHighA.Checked = chkLowA.Checked = chkHighB.Checked = chkLowB.Checked = false;
            if (a_WMRConfig != null)
            {
                // Calls RejectChanges on each channel and then on the config itself before its
                // values are shown.
                if (a_WMRConfig.Channels.Count > 0)
                    foreach (XiLogWMRChannelConfig objCannael in a_WMRConfig.Channels)
                        objCannael.RejectChanges();
                a_WMRConfig.RejectChanges();
                PopulateVisual(a_WMRConfig);
            }            
        }
        
        /// <summary>
        /// Verify input entities in all controls.
        /// </summary>
        /// <returns>Boolean to rpresent all controls data are verifed correctally or not.</returns>
        public bool VerifyInputControls()
        {
            // Starts true and is only ever set to false. Every check still runs after a failure,
            // so all bad fields are marked in one pass.
            bool bRetVal = true;
           
            // These copies go to IsLegalPWObjectName by ref, so the method can reassign only the
            // locals and never the text box contents.
            string siteName = txtSiteA_Name.Text;
            string siteBName = txtSiteB_Name.Text;

            #region sensor type
            // If no sensor type is selected, no other field is checked.
            if (cmbsensorType.SelectedIndex < 0)
            {
                m_objErrorProvider.SetError(cmbsensorType, resourceManager.GetString("srNoLoggingTypeSelected"));
                bRetVal = false;
            }
            else
            {
                // Every sensor type except sensNoSensor checks the site A fields. This includes
                // sensSiteB, whose calibration PopulateLoggerConfig also takes from the site A
                // box.
                if (((WmrSensorType)cmbsensorType.SelectedItem).enSensor != WmrSensorType.SensorEnum.sensNoSensor)
                {
                    if (txtSiteA_Name.Text == "")
                    {
                        m_objErrorProvider.SetError(txtSiteA_Name, resourceManager.GetString("srSiteNameNotEntered"));
                        bRetVal = false;
                    }
                    else if (!DataBase.IsLegalPWObjectName(ref siteName))
                    {
                        m_objErrorProvider.SetError(txtSiteA_Name, resourceManager.GetString("srIllegalSiteName"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteA_Name, "");
                        
                    // Places the icon to the left of the calibration box before any message is
                    // set.
                    m_objErrorProvider.SetIconAlignment(txtSiteA_FCal, ErrorIconAlignment.MiddleLeft);
                    if (txtSiteA_FCal.Text.Length > 0)
                    {
                        if (Convert.ToDouble(txtSiteA_FCal.Text) == 0.0)
                        {
                            m_objErrorProvider.SetError(txtSiteA_FCal, resourceManager.GetString("srFCALnotZero"));
                            bRetVal = false;
                        }
                        else
                            m_objErrorProvider.SetError(txtSiteA_FCal, "");
                    }
                    else
                    {
                        m_objErrorProvider.SetError(txtSiteA_FCal, resourceManager.GetString("srFCALnotZero"));
                        bRetVal = false;
                    }

                    
                    // The meter reading is only required to be non-empty; its characters are
                    // filtered at key entry.
                    if (txtSiteA_MeterReading.Text.Length==0)
                    {
                        m_objErrorProvider.SetError(txtSiteA_MeterReading, resourceManager.GetString("srMeterReading"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteA_MeterReading, "");
                    

                    // An alarm value is required only while its checkbox is checked; otherwise any
                    // earlier error on the box is cleared.
                    if (chkHighA.Checked && txtSiteA_HighAlarm.Text.Length == 0)
                    {
                        m_objErrorProvider.SetError(txtSiteA_HighAlarm, resourceManager.GetString("srAlarmEmpty"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteA_HighAlarm, "");
                    if (chkLowA.Checked && txtSiteA_LowAlarm.Text.Length == 0)
                    {
                        m_objErrorProvider.SetError(txtSiteA_LowAlarm, resourceManager.GetString("srAlarmEmpty"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteA_LowAlarm, "");
                }
                else
                    m_objErrorProvider.SetError(txtSiteA_Name, "");
                // Site B is checked only for sensDualsite; sensDualsiteOr and the single-site
                // types skip it and clear only the site B name error.
                if (((WmrSensorType)cmbsensorType.SelectedItem).enSensor == WmrSensorType.SensorEnum.sensDualsite)
                {
                    if (txtSiteB_Name.Text == "")
                    {
                        m_objErrorProvider.SetError(txtSiteB_Name, resourceManager.GetString("srSiteNameNotEntered"));
                        bRetVal = false;
                    }
                    else if(!DataBase.IsLegalPWObjectName(ref siteBName))
                    {
                        m_objErrorProvider.SetError(txtSiteB_Name, resourceManager.GetString("srIllegalSiteName"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteB_Name, "");

                    // Compares exactly and case-sensitively, so "North" and "North" fail while
                    // "North" and "north" pass. The result is a modal message box, not an
                    // error-provider mark. Two empty names also fail here, on top of their own
                    // name errors.
                    if (txtSiteB_Name.Text == txtSiteA_Name.Text)
                    {
                        bRetVal = false;
                        MessageBox.Show(resourceManager.GetString("srCannotbeSameName"));
                    }

                    m_objErrorProvider.SetIconAlignment(txtSiteB_FCal, ErrorIconAlignment.MiddleLeft);
                    if (txtSiteB_FCal.Text.Length > 0)
                    {
                        if (Convert.ToDouble(txtSiteB_FCal.Text) == 0.0)
                        {
                            m_objErrorProvider.SetError(txtSiteB_FCal, resourceManager.GetString("srFCALnotZero"));
                            bRetVal = false;
                        }
                        else
                            m_objErrorProvider.SetError(txtSiteB_FCal, "");
                    }
                    else
                    {
                        m_objErrorProvider.SetError(txtSiteB_FCal, resourceManager.GetString("srFCALnotZero"));
                        bRetVal = false;
                    }


                    if (txtSiteB_MeterReading.Text.Length == 0)
                    {
                        m_objErrorProvider.SetError(txtSiteB_MeterReading, resourceManager.GetString("srMeterReading"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteB_MeterReading, "");


                    if (chkHighB.Checked && txtSiteB_HighAlarm.Text.Length == 0)
                    {
                        m_objErrorProvider.SetError(txtSiteB_HighAlarm, resourceManager.GetString("srAlarmEmpty"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteB_HighAlarm, "");
                    if (chkLowB.Checked && txtSiteB_LowAlarm.Text.Length == 0)
                    {
                        m_objErrorProvider.SetError(txtSiteB_LowAlarm, resourceManager.GetString("srAlarmEmpty"));
                        bRetVal = false;
                    }
                    else
                        m_objErrorProvider.SetError(txtSiteB_LowAlarm, "");
                        
                }
                else
                    m_objErrorProvider.SetError(txtSiteB_Name, "");
            }
            #endregion sensor type


            // The caller gets false if any check above failed.
            return bRetVal;
        }


        /// <summary>
        /// Copies a config into the controls and keeps a reference to it in m_objWMRConfig.
        /// </summary>
        public void PopulateVisual(XiLogWMRLoggerConfig a_objWMRLoggerConfig)
        {
            if (a_objWMRLoggerConfig != null)
            {
                m_objWMRConfig = a_objWMRLoggerConfig;

                // Any stored value outside the four handled types, including no sensor, selects
                // sensNoSensor. Assigning SelectedValue raises the sensor handler, which writes
                // the type back and enables the groups.
                WmrSensorType.SensorEnum enSensor = (WmrSensorType.SensorEnum)a_objWMRLoggerConfig.SensorType;
                switch (enSensor)
                {
                    case WmrSensorType.SensorEnum.sensSiteA:
                    case WmrSensorType.SensorEnum.sensSiteB:
                    case WmrSensorType.SensorEnum.sensDualsite:
                    case WmrSensorType.SensorEnum.sensDualsiteOr:
                        cmbsensorType.SelectedValue = enSensor;
                        break;
                    default:
                        cmbsensorType.SelectedValue = WmrSensorType.SensorEnum.sensNoSensor;
                        break;
                }

                DataUnitsEnum enUnit = (DataUnitsEnum)a_objWMRLoggerConfig.FlowRateUnits;
                // Unset or "not selected" units fall back to the first entry in the list.
                if (enUnit == DataUnitsEnum.UnInitialized || enUnit == DataUnitsEnum.unNotSelected)
                    cmbUnits.SelectedIndex = 0;
                else
                    cmbUnits.SelectedValue = enUnit;

                enUnit = (DataUnitsEnum)a_objWMRLoggerConfig.FlowTotalUnits;
                if (enUnit == DataUnitsEnum.UnInitialized || enUnit == DataUnitsEnum.unNotSelected)
                    cmbTotalUnits.SelectedIndex = 0;
                else
                    cmbTotalUnits.SelectedValue = enUnit;
                
                // Each assignment that changes a checkbox raises its handler, which enables or
                // disables the matching alarm box.
                chkHighA.Checked = a_objWMRLoggerConfig.EnableHighAlarmA;
                chkHighB.Checked = a_objWMRLoggerConfig.EnableHighAlarmB;
                chkLowA.Checked = a_objWMRLoggerConfig.EnableLowAlarmA;
                chkLowB.Checked = a_objWMRLoggerConfig.EnableLowAlarmB;

                // "F2" shows two decimals, so 12.5 becomes "12.50".
                txtSiteA_HighAlarm.Text = a_objWMRLoggerConfig.HighAlarmA.ToString("F2");
                txtSiteA_LowAlarm.Text = a_objWMRLoggerConfig.LowAlarmA.ToString("F2");
                txtSiteB_HighAlarm.Text = a_objWMRLoggerConfig.HighAlarmB.ToString("F2");
                txtSiteB_LowAlarm.Text = a_objWMRLoggerConfig.LowAlarmB.ToString("F2");

                // Names, meter data and calibration are shown only when the config has at least
                // two channels; otherwise those boxes keep their earlier text.
                if (a_objWMRLoggerConfig.Channels.Count >= 2)
                {
                    txtSiteA_Name.Text = a_objWMRLoggerConfig.SiteName;
                    txtSiteA_MeterRef.Text = a_objWMRLoggerConfig.MeterNumberA;
                    ((XiLogWMRChannelConfig)m_objWMRConfig.Channels[0]).FRM = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[0]).FRM;
                    // Shown with "F0", which has no decimal places.
                    txtSiteA_MeterReading.Text = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[0]).MeterFlowIndex.ToString("F0");

                    txtSiteB_Name.Text = a_objWMRLoggerConfig.VirtualSiteName;
                    txtSiteB_MeterRef.Text = a_objWMRLoggerConfig.MeterNumberB;
                    ((XiLogWMRChannelConfig)m_objWMRConfig.Channels[1]).FRM = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[1]).FRM;
                    txtSiteB_MeterReading.Text = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[1]).MeterFlowIndex.ToString("F0");
                    
                    ((XiLogWMRChannelConfig)m_objWMRConfig.Channels[0]).PIR = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[0]).PIR;
                    ((XiLogWMRChannelConfig)m_objWMRConfig.Channels[1]).PIR = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[1]).PIR;
                    
                    ((XiLogWMRChannelConfig)m_objWMRConfig.Channels[0]).FlashFire = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[0]).FlashFire;
                    ((XiLogWMRChannelConfig)m_objWMRConfig.Channels[1]).FlashFire = ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[1]).FlashFire;

                    // Derives one flash-fire flag from the sensor type and both channels' flags.
                    chkFlashFire.Checked = XiLogWmrCalculations.GetFlashFire(
                        (WmrSensorType.SensorEnum)a_objWMRLoggerConfig.SensorType,
                        ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[0]).FlashFire,
                        ((XiLogWMRChannelConfig)a_objWMRLoggerConfig.Channels[1]).FlashFire);


                    // The calibration factor is not stored for display; it is worked out from each
                    // channel's FRM and the selected flow-rate unit. With no unit selected, both
                    // boxes show "1.0".
                    if (cmbUnits.SelectedItem != null)
                    {
                        txtSiteA_FCal.Text = XiLogWmrCalculations.GetFCal(((XiLogWMRChannelConfig)m_objWMRConfig.Channels[0]).FRM,
                            ((DataUnitsType)cmbUnits.SelectedItem).DataUnitsEnum).ToString("F2");
                        txtSiteB_FCal.Text = XiLogWmrCalculations.GetFCal(((XiLogWMRChannelConfig)m_objWMRConfig.Channels[1]).FRM,
                            ((DataUnitsType)cmbUnits.SelectedItem).DataUnitsEnum).ToString("F2");
                    }
                    else
                        txtSiteA_FCal.Text = txtSiteB_FCal.Text = "1.0";
                }
            }
        }

        /// <summary>
        /// Every numeric box must hold a number: all of them are parsed with Convert, whatever the
        /// sensor type, including site B boxes and disabled alarm boxes. A null SelectedValue in
        /// any combo box makes its int cast throw.
        /// </summary>
        public void PopulateLoggerConfig(ref XiLogWMRLoggerConfig a_objWmrLoggerConfig)
        {
            // These casts hold because the combo boxes' ValueMembers give enum values.
            a_objWmrLoggerConfig.SensorType=(int)cmbsensorType.SelectedValue;
            a_objWmrLoggerConfig.FlowRateUnits = (int)cmbUnits.SelectedValue;
            a_objWmrLoggerConfig.FlowTotalUnits = (int)cmbTotalUnits.SelectedValue;
            a_objWmrLoggerConfig.SiteName = txtSiteA_Name.Text;
            a_objWmrLoggerConfig.MeterNumberA = txtSiteA_MeterRef.Text;
            ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[0]).AcceptChanges();
            ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[0]).MeterFlowIndex = Convert.ToInt64(txtSiteA_MeterReading.Text);
            a_objWmrLoggerConfig.EnableHighAlarmA = chkHighA.Checked;
            a_objWmrLoggerConfig.EnableLowAlarmA = chkLowA.Checked;
            a_objWmrLoggerConfig.HighAlarmA = Convert.ToSingle(txtSiteA_HighAlarm.Text);
            a_objWmrLoggerConfig.LowAlarmA = Convert.ToSingle(txtSiteA_LowAlarm.Text);

            a_objWmrLoggerConfig.VirtualSiteName = txtSiteB_Name.Text;
            // True only for sensDualsite; sensDualsiteOr does not set a virtual site.
            a_objWmrLoggerConfig.HasVirtualSite = (a_objWmrLoggerConfig.SensorType == (int)WmrSensorType.SensorEnum.sensDualsite);
            a_objWmrLoggerConfig.MeterNumberB = txtSiteB_MeterRef.Text;
            ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).AcceptChanges();
            ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).MeterFlowIndex = Convert.ToInt64(txtSiteB_MeterReading.Text);
            a_objWmrLoggerConfig.EnableHighAlarmB = chkHighB.Checked;
            a_objWmrLoggerConfig.EnableLowAlarmB = chkLowB.Checked;
            a_objWmrLoggerConfig.HighAlarmB = Convert.ToSingle(txtSiteB_HighAlarm.Text);
            a_objWmrLoggerConfig.LowAlarmB = Convert.ToSingle(txtSiteB_LowAlarm.Text);

            // For sensSiteB only the site A group is enabled, so channel 1 takes the site A
            // calibration. With "2.50" in that box, both channels get FCAL 2.5 and the same FRM
            // and PIR. In every other case channel 1 uses the site B box.
            if (a_objWmrLoggerConfig.SensorType == (int)WmrSensorType.SensorEnum.sensSiteB)
            {
                ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).FCAL = Convert.ToSingle(txtSiteA_FCal.Text);
                ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).FRM =
                    XiLogWmrCalculations.CalculateFRMvalue((DataUnitsEnum)cmbUnits.SelectedValue, Convert.ToSingle(txtSiteA_FCal.Text));
                ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).PIR =
                    XiLogWmrCalculations.CalculatePIRvalue((DataUnitsEnum)cmbTotalUnits.SelectedValue,
                    Convert.ToSingle(txtSiteA_FCal.Text));
            }
            else
            {
                ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).FCAL = Convert.ToSingle(txtSiteB_FCal.Text);
                ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).FRM =
                    XiLogWmrCalculations.CalculateFRMvalue((DataUnitsEnum)cmbUnits.SelectedValue, Convert.ToSingle(txtSiteB_FCal.Text));
                ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[1]).PIR =
                    XiLogWmrCalculations.CalculatePIRvalue((DataUnitsEnum)cmbTotalUnits.SelectedValue,
                    Convert.ToSingle(txtSiteB_FCal.Text));
            }

            ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[0]).FCAL = Convert.ToSingle(txtSiteA_FCal.Text);
            ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[0]).FRM =
                XiLogWmrCalculations.CalculateFRMvalue((DataUnitsEnum)cmbUnits.SelectedValue, Convert.ToSingle(txtSiteA_FCal.Text));
            ((XiLogWMRChannelConfig)a_objWmrLoggerConfig.Channels[0]).PIR =
                XiLogWmrCalculations.CalculatePIRvalue((DataUnitsEnum)cmbTotalUnits.SelectedValue,
                Convert.ToSingle(txtSiteA_FCal.Text));

            // Called last, after both channels are filled, with the whole config so the one
            // checkbox value can be applied to it.
            XiLogWmrCalculations.SetFlashFire(ref a_objWmrLoggerConfig, chkFlashFire.Checked);
        }

        private void txtSite_Name_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Setting Handled drops the key, so commas and double quotes cannot be typed into a
            // site name. Pasted text is not filtered here.
            e.Handled = (e.KeyChar == ',' || e.KeyChar == '"');
        }

        private void chkHighA_CheckedChanged(object sender, System.EventArgs e)
        {
            // Keeps the alarm box editable only while its checkbox is checked; the other three
            // handlers do the same for their pairs.
            txtSiteA_HighAlarm.Enabled = chkHighA.Checked;
        }

        private void chkLowA_CheckedChanged(object sender, System.EventArgs e)
        {
            txtSiteA_LowAlarm.Enabled = chkLowA.Checked;
        }

        private void chkHighB_CheckedChanged(object sender, System.EventArgs e)
        {
            txtSiteB_HighAlarm.Enabled = chkHighB.Checked;
        }

        private void chkLowB_CheckedChanged(object sender, System.EventArgs e)
        {
            txtSiteB_LowAlarm.Enabled = chkLowB.Checked;
        }

        /// <summary>
        /// Fires on user changes and on programmatic selection from PopulateControl and
        /// PopulateVisual.
        /// </summary>
        private void cmbsensorType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An index of -1 means no selection, and nothing is changed.
            if(cmbsensorType.SelectedIndex>-1)
            {
                // The sensor type is written into the config at once, so the held config changes
                // even if PopulateLoggerConfig is never called.
                if(m_objWMRConfig!=null)
                    m_objWMRConfig.SensorType=
                        (int)((WmrSensorType)cmbsensorType.SelectedItem).enSensor;
                // Only sensDualsite enables both groups. sensSiteA, sensSiteB and sensDualsiteOr
                // all enable only group A, and sensNoSensor disables both.
                switch(((WmrSensorType)cmbsensorType.SelectedItem).enSensor)
                {
                    case WmrSensorType.SensorEnum.sensNoSensor:
                        grpSiteB.Enabled=false;
                        grpSiteA.Enabled=false;
                        break;
					case WmrSensorType.SensorEnum.sensSiteA:
						grpSiteA.Enabled=true;
						grpSiteB.Enabled=false;
                        break;
                    case WmrSensorType.SensorEnum.sensSiteB:
                        grpSiteA.Enabled = true;
                        grpSiteB.Enabled = false;
                        break;
                    case WmrSensorType.SensorEnum.sensDualsite:
                        grpSiteB.Enabled=true;
                        grpSiteA.Enabled=true;
                        break;
                    case WmrSensorType.SensorEnum.sensDualsiteOr:
                        grpSiteA.Enabled=true;
                        grpSiteB.Enabled=false;
                        break;
                        
                }
            }
        }

        private void txtSiteA_MeterReading_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Meter readings pass the TextBox itself to the validator, while the alarm and
            // calibration boxes pass their text with the flag true. A true result suppresses the
            // key.
            e.Handled = PWKeyPress.Validate(txtSiteA_MeterReading, e.KeyChar);
        }

        private void txtSiteA_HighAlarm_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate(txtSiteA_HighAlarm.Text, e.KeyChar, true);
        }

        private void txtSiteA_LowAlarm_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate(txtSiteA_LowAlarm.Text, e.KeyChar, true);
        }

        private void txtSiteA_Calibration_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate(txtSiteA_FCal.Text, e.KeyChar, true);
        }

        private void txtSiteB_Calibration_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate(txtSiteB_FCal.Text, e.KeyChar, true);
        }

        private void txtSiteB_MeterReading_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate(txtSiteB_MeterReading, e.KeyChar);
        }

        private void txtSiteB_HighAlarm_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate(txtSiteB_HighAlarm.Text, e.KeyChar, true);
        }

        private void txtSiteB_LowAlarm_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate(txtSiteB_LowAlarm.Text, e.KeyChar, true);
        }

        private void cmbUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All four alarm labels follow the flow-rate unit, not the flow-total unit. The null
            // check covers moments with no selection.
            if ((cmbUnits.SelectedItem) != null)
            {
                lblSiteAHighAlarmUnits.Text = (cmbUnits.SelectedItem as DataUnitsType).ShortDescription;
                lblSiteALowAlarmUnits.Text = (cmbUnits.SelectedItem as DataUnitsType).ShortDescription;
                lblSiteBHighAlarmUnits.Text = (cmbUnits.SelectedItem as DataUnitsType).ShortDescription;
                lblSiteBLowAlarmUnits.Text = (cmbUnits.SelectedItem as DataUnitsType).ShortDescription;
            }
        }

        /// <summary>
        /// Runs when the control is first loaded, after the constructor. It overwrites the
        /// calibration boxes that PopulateVisual filled.
        /// </summary>
        private void SiteDetailsControl_Load(object sender, EventArgs e)
        {
            if (m_objWMRConfig != null)
            {
                // A config without channels is rebuilt, with the extra true argument, so the reads
                // of channels 0 and 1 below have data.
                if (m_objWMRConfig.Channels.Count == 0)
                    WmrDataManager.CreatWMRLoggerConfig(ref m_objWMRConfig, true);

                if (cmbUnits.SelectedItem != null)
                {
                    txtSiteA_FCal.Text = XiLogWmrCalculations.GetFCal(((XiLogWMRChannelConfig)m_objWMRConfig.Channels[0]).FRM,
                        ((DataUnitsType)cmbUnits.SelectedItem).DataUnitsEnum).ToString("F2");
                    txtSiteB_FCal.Text = XiLogWmrCalculations.GetFCal(((XiLogWMRChannelConfig)m_objWMRConfig.Channels[1]).FRM,
                        ((DataUnitsType)cmbUnits.SelectedItem).DataUnitsEnum).ToString("F2");
                }
            }
        }

        #endregion Private methods
    }
}
