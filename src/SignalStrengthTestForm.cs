namespace Valmebex.Logger.XiLog.Wmr.UI
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Reflection;
	using System.Resources;
	using System.Windows.Forms;
	using PrimeWorks.CommonLib;
	using PrimeWorks.PlugIn;
	using Valmebex.Logger;

	/// <summary>
	/// The signal strength test. Over the serial cable Start reads the logger's signal strength
	/// and shows it. By text Start asks the logger (the site's number) to run the test; its reply
	/// comes in as a text, which WmrPlugIn answers, and the results are shown here through
	/// SetSignalStrength.
	/// </summary>
	public class SignalStrengthTestForm : Form, IPlugInForm
	{
		private static ResourceManager resourceManager = new ResourceManager("XiLog.Wmr.UI.Languages.Language", Assembly.GetExecutingAssembly());

		private PrimeWorksHeader pwhSignalStrength;
		private SignalStrengthTestControl m_objSignalStrengthTestControl;
		private Button btnStart;

		private IPlugBI m_objSourcePlugIn;
		private WmrLogger m_objWmrLogger;
		/// <summary>The site's number, kept because other jobs may point the shared logger elsewhere.</summary>
		private string m_strPhoneNumber;

		private delegate void SetSignalStrengthDelegate(int a_intPercent);

		/// <summary>
		/// The test form for a logger.
		/// </summary>
		/// <param name="a_objSourcePlugIn">The WMR plug-in.</param>
		/// <param name="a_objWmrLogger">The serial logger, or the text logger already pointed at the
		/// site's number.</param>
		/// <param name="a_strSiteName">The site, shown in the header.</param>
		public SignalStrengthTestForm(IPlugBI a_objSourcePlugIn, WmrLogger a_objWmrLogger, string a_strSiteName)
		{
			m_objSourcePlugIn = a_objSourcePlugIn;
			m_objWmrLogger = a_objWmrLogger;
			m_strPhoneNumber = a_objWmrLogger == null ? "" : a_objWmrLogger.LoggerPhoneNumber;

			InitializeComponent();

			string strTitle = resourceManager.GetString("srSignalStrengthTest");
			pwhSignalStrength.LabelText = string.Format("{0} : {1}", strTitle, a_strSiteName);
			this.Text = strTitle;
			btnStart.Text = resourceManager.GetString("srStart");
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.pwhSignalStrength = new PrimeWorksHeader();
			this.m_objSignalStrengthTestControl = new SignalStrengthTestControl();
			this.btnStart = new Button();
			this.SuspendLayout();
			// 
			// pwhSignalStrength
			// 
			this.pwhSignalStrength.Dock = DockStyle.Top;
			this.pwhSignalStrength.Name = "pwhSignalStrength";
			this.pwhSignalStrength.Size = new Size(332, 28);
			this.pwhSignalStrength.TabIndex = 0;
			this.pwhSignalStrength.TextAlign = ContentAlignment.MiddleRight;
			// 
			// m_objSignalStrengthTestControl
			// 
			this.m_objSignalStrengthTestControl.Location = new Point(8, 36);
			this.m_objSignalStrengthTestControl.Name = "m_objSignalStrengthTestControl";
			this.m_objSignalStrengthTestControl.Size = new Size(316, 88);
			this.m_objSignalStrengthTestControl.TabIndex = 1;
			// 
			// btnStart
			// 
			this.btnStart.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnStart.Location = new Point(244, 132);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new Size(80, 26);
			this.btnStart.TabIndex = 2;
			this.btnStart.Click += new EventHandler(this.btnStart_Click);
			// 
			// SignalStrengthTestForm
			// 
			this.ClientSize = new Size(332, 166);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.m_objSignalStrengthTestControl);
			this.Controls.Add(this.pwhSignalStrength);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "SignalStrengthTestForm";
			this.Closing += new CancelEventHandler(this.SignalStrengthTestForm_Closing);
			this.ResumeLayout(false);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Shows a signal strength (percent) and its rating. May be called from any thread.
		/// </summary>
		public void SetSignalStrength(int a_intPercent)
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				BeginInvoke(new SetSignalStrengthDelegate(SetSignalStrength), new object[] { a_intPercent });
				return;
			}
			m_objSignalStrengthTestControl.ShowSignalStrength(a_intPercent);
		}

		/// <summary>
		/// Asks the logger by text for the results of its signal strength test.
		/// </summary>
		/// <returns>True when the request went out.</returns>
		public bool RequestSignalStrengthTestResults()
		{
			bool blnSent = SendToSite(m_objWmrLogger.RequestSignalTestResults);
			if (!blnSent)
				MessageBox.Show(this, resourceManager.GetString("srFailedToSend"), resourceManager.GetString("srSignalStrengthTest"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
			return blnSent;
		}

		#endregion

		#region Event handlers

		private void btnStart_Click(object sender, EventArgs e)
		{
			if (m_objWmrLogger.CommsType == CommsType.Serial)
				TestOverCable();
			else
				StartTestByText();
		}

		/// <summary>
		/// Reads the signal strength of the logger on the serial port and shows it.
		/// </summary>
		private void TestOverCable()
		{
			Cursor objCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				if (!m_objWmrLogger.Connect(this, m_objWmrLogger.SerialPort.Settings.Port))
				{
					MessageBox.Show(this, resourceManager.GetString("srConnectionFailed"), resourceManager.GetString("srSignalStrengthTest"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}
				try
				{
					SetSignalStrength(m_objWmrLogger.ReadSignalStrength());
				}
				finally
				{
					m_objWmrLogger.Disconnect();
				}
			}
			catch (Exception objEx)
			{
				MessageBox.Show(this, objEx.Message, resourceManager.GetString("srSignalStrengthTest"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			finally
			{
				Cursor.Current = objCursor;
			}
		}

		/// <summary>
		/// Sends one request to the site's logger: the shared logger is pointed at the site's number
		/// only while it sends.
		/// </summary>
		private bool SendToSite(Func<bool> a_objSend)
		{
			lock (m_objWmrLogger)
			{
				string strPhoneNumber = m_objWmrLogger.LoggerPhoneNumber;
				m_objWmrLogger.LoggerPhoneNumber = m_strPhoneNumber;
				try
				{
					return a_objSend();
				}
				finally
				{
					m_objWmrLogger.LoggerPhoneNumber = strPhoneNumber;
				}
			}
		}

		/// <summary>
		/// Texts the site's logger to start its signal strength test.
		/// </summary>
		private void StartTestByText()
		{
			bool blnSent = SendToSite(m_objWmrLogger.StartSignalTest);
			if (blnSent)
				MessageBox.Show(this, resourceManager.GetString("srSignalTestSent"), resourceManager.GetString("srSignalStrengthTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
				MessageBox.Show(this, resourceManager.GetString("srFailedToSend"), resourceManager.GetString("srSignalStrengthTest"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		/// <summary>
		/// Closing the form turns the plug-in's Program and Readback menus back on.
		/// </summary>
		private void SignalStrengthTestForm_Closing(object sender, CancelEventArgs e)
		{
			if (WmrPlugIn.m_mniProgram != null)
				WmrPlugIn.m_mniProgram.Enabled = true;
			if (WmrPlugIn.m_mniReadback != null)
				WmrPlugIn.m_mniReadback.Enabled = true;
		}

		#endregion

		#region IPlugInForm Members

		/// <summary>
		/// Plug-in property changes are ignored by this form.
		/// </summary>
		void IPlugInForm.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
		{
		}

		IPlugBI IPlugInForm.SourcePlugIn
		{
			get { return m_objSourcePlugIn; }
		}

		bool IPlugInForm.CloseAfterCreate
		{
			get { return false; }
		}

		/// <summary>
		/// No status-bar panels, tool bars or property pages are supplied.
		/// </summary>
		PWStatusBarPanel[] IPlugInForm.StatusBarPanels
		{
			get { return null; }
		}

		PWToolBar[] IPlugInForm.ToolBars
		{
			get { return null; }
		}

		PWTabPage[] IPlugInForm.PropertyPages
		{
			get { return null; }
		}

		#endregion
	}
}
