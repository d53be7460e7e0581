/*
 * Provides a user control for choosing a readback request: either today's data, or a date range
 * together with channel A or B. The constructor seeds the date pickers and the default channel.
 * CheckedChanged handlers keep m_enChannel and the enabled state of the range controls in step
 * with the radio buttons, and a ValueChanged handler keeps the start date's limit one day below
 * the end date. Callers read the choice through SendToday, GetStartEndDate and GetChannel, and may
 * preset the channel with SetChannel.
 */
namespace Valmebex.Logger.XiLog.Wmr.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using XiLog.Wmr;
	
    public class ReadbackRemoteControl : UserControl
    {
        private Container components;
        private RadioButton m_rnSendToday;
        private RadioButton m_rbnSendBetween;
        private Label lblChannelReadback;
        private RadioButton radioChannelB;
        private RadioButton radioChannelA;
        private DateTimePicker dtpEndDate;
        private Label lblEndDate;
        private DateTimePicker dtpStartDate;
        private Panel pnlChooseChannel;
        private Label m_lblStartDate;
        /// <summary>
        /// Channel last selected; it is written by the channel radio handlers and by SetChannel,
        /// and returned by GetChannel.
        /// </summary>
        private ReadbackForm.ReadbackChannel m_enChannel;

        /// <summary>
        /// Shared by all instances; looks up strings by key from the Language resources in the
        /// executing assembly.
        /// </summary>
        private static ResourceManager resourceManager = new ResourceManager("XiLog.Wmr.UI.Languages.Language", System.Reflection.Assembly.GetExecutingAssembly());

        public bool SendToday
        {
            get { return this.m_rnSendToday.Checked; }
        }

        public ReadbackRemoteControl()
        {
            this.InitializeComponent();
            // The end date starts at yesterday and is also its own limit, and the start date
            // begins one month earlier with a limit one day below the end. For example, at 10:00
            // on day 15 the end is day 14 at 10:00, the start is day 14 of the previous month, and
            // the start can go no later than day 13.
            this.dtpEndDate.Value = DateTime.Now.AddDays(-1);
            this.dtpEndDate.MaxDate = this.dtpEndDate.Value;
            this.dtpStartDate.Value = this.dtpEndDate.Value.AddMonths(-1);
            this.dtpStartDate.MaxDate = this.dtpEndDate.Value.AddDays(-1);
            // Makes A the default channel; the handler this fires stores Channel_A in m_enChannel.
            this.radioChannelA.Checked = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadbackRemoteControl));
            this.m_rnSendToday = new System.Windows.Forms.RadioButton();
            this.m_rbnSendBetween = new System.Windows.Forms.RadioButton();
            this.m_lblStartDate = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblChannelReadback = new System.Windows.Forms.Label();
            this.radioChannelB = new System.Windows.Forms.RadioButton();
            this.radioChannelA = new System.Windows.Forms.RadioButton();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.pnlChooseChannel = new System.Windows.Forms.Panel();
            this.pnlChooseChannel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_rnSendToday
            // 
            this.m_rnSendToday.AccessibleDescription = null;
            this.m_rnSendToday.AccessibleName = null;
            resources.ApplyResources(this.m_rnSendToday, "m_rnSendToday");
            this.m_rnSendToday.BackgroundImage = null;
            this.m_rnSendToday.Checked = true;
            this.m_rnSendToday.Font = null;
            this.m_rnSendToday.Name = "m_rnSendToday";
            this.m_rnSendToday.TabStop = true;
            this.m_rnSendToday.CheckedChanged += new System.EventHandler(this.m_rnSendToday_CheckedChanged);
            // 
            // m_rbnSendBetween
            // 
            this.m_rbnSendBetween.AccessibleDescription = null;
            this.m_rbnSendBetween.AccessibleName = null;
            resources.ApplyResources(this.m_rbnSendBetween, "m_rbnSendBetween");
            this.m_rbnSendBetween.BackgroundImage = null;
            this.m_rbnSendBetween.Font = null;
            this.m_rbnSendBetween.Name = "m_rbnSendBetween";
            this.m_rbnSendBetween.CheckedChanged += new System.EventHandler(this.m_rbnSendBetween_CheckedChanged);
            // 
            // m_lblStartDate
            // 
            this.m_lblStartDate.AccessibleDescription = null;
            this.m_lblStartDate.AccessibleName = null;
            resources.ApplyResources(this.m_lblStartDate, "m_lblStartDate");
            this.m_lblStartDate.Font = null;
            this.m_lblStartDate.Name = "m_lblStartDate";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.AccessibleDescription = null;
            this.dtpStartDate.AccessibleName = null;
            resources.ApplyResources(this.dtpStartDate, "dtpStartDate");
            this.dtpStartDate.BackgroundImage = null;
            this.dtpStartDate.CalendarFont = null;
            this.dtpStartDate.CustomFormat = null;
            this.dtpStartDate.Font = null;
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartDate.Name = "dtpStartDate";
            // 
            // lblChannelReadback
            // 
            this.lblChannelReadback.AccessibleDescription = null;
            this.lblChannelReadback.AccessibleName = null;
            resources.ApplyResources(this.lblChannelReadback, "lblChannelReadback");
            this.lblChannelReadback.Font = null;
            this.lblChannelReadback.Name = "lblChannelReadback";
            // 
            // radioChannelB
            // 
            this.radioChannelB.AccessibleDescription = null;
            this.radioChannelB.AccessibleName = null;
            resources.ApplyResources(this.radioChannelB, "radioChannelB");
            this.radioChannelB.BackgroundImage = null;
            this.radioChannelB.Font = null;
            this.radioChannelB.Name = "radioChannelB";
            this.radioChannelB.CheckedChanged += new System.EventHandler(this.radioChannelB_CheckedChanged);
            // 
            // radioChannelA
            // 
            this.radioChannelA.AccessibleDescription = null;
            this.radioChannelA.AccessibleName = null;
            resources.ApplyResources(this.radioChannelA, "radioChannelA");
            this.radioChannelA.BackgroundImage = null;
            this.radioChannelA.Font = null;
            this.radioChannelA.Name = "radioChannelA";
            this.radioChannelA.CheckedChanged += new System.EventHandler(this.radioChannelA_CheckedChanged);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.AccessibleDescription = null;
            this.dtpEndDate.AccessibleName = null;
            resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
            this.dtpEndDate.BackgroundImage = null;
            this.dtpEndDate.CalendarFont = null;
            this.dtpEndDate.CustomFormat = null;
            this.dtpEndDate.Font = null;
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.ValueChanged += new System.EventHandler(this.dtpEndDate_ValueChanged);
            // 
            // lblEndDate
            // 
            this.lblEndDate.AccessibleDescription = null;
            this.lblEndDate.AccessibleName = null;
            resources.ApplyResources(this.lblEndDate, "lblEndDate");
            this.lblEndDate.Font = null;
            this.lblEndDate.Name = "lblEndDate";
            // 
            // pnlChooseChannel
            // 
            this.pnlChooseChannel.AccessibleDescription = null;
            this.pnlChooseChannel.AccessibleName = null;
            resources.ApplyResources(this.pnlChooseChannel, "pnlChooseChannel");
            this.pnlChooseChannel.BackgroundImage = null;
            this.pnlChooseChannel.Controls.Add(this.radioChannelA);
            this.pnlChooseChannel.Controls.Add(this.lblChannelReadback);
            this.pnlChooseChannel.Controls.Add(this.radioChannelB);
            this.pnlChooseChannel.Font = null;
            this.pnlChooseChannel.Name = "pnlChooseChannel";
            // 
            // ReadbackRemoteControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.pnlChooseChannel);
            this.Controls.Add(this.lblEndDate);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.m_lblStartDate);
            this.Controls.Add(this.m_rbnSendBetween);
            this.Controls.Add(this.m_rnSendToday);
            this.Font = null;
            this.Name = "ReadbackRemoteControl";
            this.pnlChooseChannel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Compares only the calendar dates. On success both ref arguments get the full picker
        /// values, including time of day, and true is returned; otherwise the arguments keep what
        /// was passed in and false is returned.
        /// </summary>
        public bool GetStartEndDate(ref DateTime a_dtStartDate, ref DateTime a_dtEndDate)
        {
            bool blnOk = false;
            if (this.dtpStartDate.Value.Date <= this.dtpEndDate.Value.Date)
            {
                a_dtStartDate = this.dtpStartDate.Value;
                a_dtEndDate = this.dtpEndDate.Value;
                blnOk = true;
            }
            else
            {
                resourceManager.GetString("srStartTimeError");
            }
            return blnOk;
        }

        public ReadbackForm.ReadbackChannel GetChannel()
        {
            return this.m_enChannel;
        }

        /// <summary>
        /// Only Channel_B moves the radio selection; its handler then stores the same value again.
        /// </summary>
        public void SetChannel(ReadbackForm.ReadbackChannel a_enChannel)
        {
            this.m_enChannel = a_enChannel;
            if (a_enChannel == ReadbackForm.ReadbackChannel.Channel_B)
                this.radioChannelB.Checked = true;
        }

        private void radioChannelA_CheckedChanged(object sender, EventArgs e)
        {
            if(this.radioChannelA.Checked)
            {
                this.m_enChannel = ReadbackForm.ReadbackChannel.Channel_A;
            }
        }

        private void radioChannelB_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioChannelB.Checked)
            {
                this.m_enChannel = ReadbackForm.ReadbackChannel.Channel_B;
            }
        }

        /// <summary>
        /// Choosing today disables the date pickers, their labels and the channel panel; choosing a
        /// range enables them again.
        /// </summary>
        private void m_rnSendToday_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_rnSendToday.Checked)
            {
                this.m_lblStartDate.Enabled = this.lblEndDate.Enabled = this.dtpEndDate.Enabled = this.dtpStartDate.Enabled =
                    this.pnlChooseChannel.Enabled = false;
            }
        }

        private void m_rbnSendBetween_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_rbnSendBetween.Checked)
            {
                this.m_lblStartDate.Enabled = this.lblEndDate.Enabled = this.dtpEndDate.Enabled = this.dtpStartDate.Enabled =
                    this.pnlChooseChannel.Enabled = true;
            }
        }

        /// <summary>
        /// Keeps the start date at least one day before any newly chosen end date.
        /// </summary>
        private void dtpEndDate_ValueChanged(object sender, EventArgs e)
        {
            this.dtpStartDate.MaxDate = this.dtpEndDate.Value.AddDays(-1);
        }
    }
}
