/*
 * Shows a fixed-size dialog with a message, a header title and Yes/No buttons, and remembers a
 * phone number given at construction. Yes passes that number to any YesClickedEvent subscribers
 * before closing, while No only closes. It also acts as a plug-in form: it reports its source
 * plug-in, stays open after creation, and supplies no status bar panels, toolbars or property
 * pages.
 */
namespace Valmebex.Logger.XiLog.Wmr.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using PrimeWorks.CommonLib;
    using PrimeWorks.PlugIn;

    public class SignalMsgBox : Form, IPlugInForm
    {
        private Button btnYes;
        private Button btnNo;
        private PrimeWorksHeader pwhSignal;
        private TextBox txtMsg;

        private Container components;

        private string m_strPhoneNumber = "";

        private IPlugBI m_objSourcePlugIn;

        /// <summary>
        /// Signature for YesClickedEvent; it receives the phone number passed to the constructor.
        /// </summary>
        public delegate void YesClicked(string strPhoneNumber);

        public event YesClicked YesClickedEvent;

        /// <summary>
        /// The title replaces the header's default text set in InitializeComponent.
        /// </summary>
        public SignalMsgBox(IPlugBI source, string strMessage, string strTitle, string strPhoneNumber)
        {
            this.InitializeComponent();
            this.txtMsg.Text = strMessage;
            this.pwhSignal.LabelText = strTitle;
            this.m_strPhoneNumber = strPhoneNumber;
            this.m_objSourcePlugIn = source;
        }

        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalMsgBox));
            this.pwhSignal = new PrimeWorks.CommonLib.PrimeWorksHeader();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.txtMsg = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pwhSignal
            // 
            resources.ApplyResources(this.pwhSignal, "pwhSignal");
            this.pwhSignal.LabelText = "Signal Strength";
            this.pwhSignal.Name = "pwhSignal";
            this.pwhSignal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // txtMsg
            // 
            resources.ApplyResources(this.txtMsg, "txtMsg");
            this.txtMsg.BackColor = System.Drawing.SystemColors.Control;
            this.txtMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMsg.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtMsg.Name = "txtMsg";
            // 
            // SignalMsgBox
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.txtMsg);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.pwhSignal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SignalMsgBox";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void btnYes_Click(object sender, EventArgs e)
        {
            // With no subscribers nothing is raised and the dialog just closes.
            if (this.YesClickedEvent != null)
            {
                this.YesClickedEvent(this.m_strPhoneNumber);
            }
            this.Close();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region IPlugInForm Members

        /// <summary>
        /// Left empty, so plug-in property changes have no effect on this form.
        /// </summary>
        void IPlugInForm.ApplyProperties(object sender, PrimeWorks.PlugIn.PlugInPropertiesEventArgs e)
        {
        }

        IPlugBI IPlugInForm.SourcePlugIn
        {
            get
            {
                return this.m_objSourcePlugIn;
            }
        }

        bool IPlugInForm.CloseAfterCreate
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Null is returned for each of these collections rather than an empty array.
        /// </summary>
        PWStatusBarPanel[] IPlugInForm.StatusBarPanels
        {
            get
            {
                return null;
            }
        }

        PWToolBar[] IPlugInForm.ToolBars
        {
            get
            {
                return null;
            }
        }

        PWTabPage[] IPlugInForm.PropertyPages
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
