/*
 * Hosts a plug-in window that starts a readback of logged data from a WMR logger, showing the
 * local panel for serial loggers and the remote panel otherwise. For a serial logger the Readback
 * button opens a modal progress dialog and runs the read on a background thread. The data
 * manager's progress events reach this form from that thread and are marshalled to the UI thread
 * to update the dialog, which the worker closes when it ends. For other loggers the button asks
 * the data manager to send either an immediate request or a channel and date-range request, after
 * the user confirms how many days are involved. The progress form field is shared by both threads,
 * so updates and the final close act only while it exists and this form is not disposed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using PrimeWorks.PlugIn;

using Valmebex.Logger.XiLog.Wmr;


namespace Valmebex.Logger.XiLog.Wmr.UI
{
	/// <summary>
	/// Summary description for ReadbackForm.
	/// </summary>
	public class ReadbackForm : System.Windows.Forms.Form, IPlugInForm
	{
	
		#region local fields

		/// <summary>
		/// Culture applied to the read thread in ReadBackLocal while ReadBackWMRLocal runs.
		/// </summary>
		public const string DEFAULT_CULTURE = "en-GB";
		

		/// <summary>
		/// Holds only the most recently started read thread; it is a background thread, so it does
		/// not keep the process alive.
		/// </summary>
		private Thread objThread;
        /// <summary>
        /// Looks up the localised message and title strings by key, such as srReadback.
        /// </summary>
        private static System.Resources.ResourceManager resourceManager
                = new System.Resources.ResourceManager(
                    "XiLog.Wmr.UI.Languages.Language",
                    System.Reflection.Assembly.GetExecutingAssembly());


		public enum ReadbackChannel
		{
			Channel_A,
			Channel_B,
			Channel_UserSelect
		}

		/// <summary>
		/// Set from the constructor argument and passed to the remote panel as its initial channel.
		/// </summary>
		private ReadbackChannel m_enReadbackChannel;
		private PrimeWorks.CommonLib.PrimeWorksHeader primeWorksHeader1;
		private WmrLogger m_objWmrLogger;
		internal IPlugBI m_objThis;
		internal IHostBI m_objHost;
		private WmrDataManager m_objWmrDataManger;
		/// <summary>
		/// Created anew on each serial readback and null until the first one; both threads test it
		/// before touching the dialog.
		/// </summary>
		private Valmebex.Utilities.ProgressForm m_frmProgress;
		/// <summary>
		/// Stays false unless a remote database is in use, and selects which database
		/// WmrPlugIn.GetDatabase returns.
		/// </summary>
		private bool m_SaveRemote;
		private IPlugBI m_objSourcePlugIn;

		#endregion

		#region controls

		private System.Windows.Forms.Button m_btnReadback;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private ReadbackLocalControl m_objReadbackLocalControl;
		private ReadbackRemoteControl m_objReadbackRemoteControl;

		#endregion

		#region component designer generated code

		private System.ComponentModel.Container components = null;

		
		

		#endregion


		public ReadbackForm(IPlugBI a_objSourcePlugIn, IHostBI a_objHost, WmrLogger a_objWmrLogger,
									String a_strSiteName, ReadbackChannel a_enReadChannel)
		{
			InitializeComponent();

		    if (WmrPlugIn.UsingRemoteDatabase())
		    {
		        // The remote-save setting is read only when a remote database is in use; otherwise
		        // m_SaveRemote keeps its default of false.
		        m_SaveRemote = PrimeWorks.CommonData.LoggerConfig.SaveRemote();
		    }

		    var objDataBase = WmrPlugIn.GetDatabase(a_objSourcePlugIn, m_SaveRemote);
            m_objWmrDataManger = new WmrDataManager(a_objSourcePlugIn, a_objHost, objDataBase);

			this.m_enReadbackChannel = a_enReadChannel;
			// The remote panel gets its channel before PopulateControl decides which panel is
			// visible.
			m_objReadbackRemoteControl.SetChannel(m_enReadbackChannel);
			// Also stores the plug-in, host and logger that the button handler and the read thread
			// use later.
			PopulateControl(a_objSourcePlugIn, a_objHost, a_objWmrLogger);

			primeWorksHeader1.LabelText = string.Format("{0} : {1}", resourceManager.GetString("srReadback"), a_strSiteName);
			// Progress events are subscribed once, for the lifetime of the form.
			m_objWmrDataManger.ProgressBarUpdate += new WmrDataManager.ProgressBarUpdateEventHandler(m_objWmrDataManger_ProgressBarUpdate);
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadbackForm));
			this.m_btnReadback = new System.Windows.Forms.Button();
			this.m_objReadbackLocalControl = new Valmebex.Logger.XiLog.Wmr.UI.ReadbackLocalControl();
			this.primeWorksHeader1 = new PrimeWorks.CommonLib.PrimeWorksHeader();
			this.m_objReadbackRemoteControl = new Valmebex.Logger.XiLog.Wmr.UI.ReadbackRemoteControl();
			this.SuspendLayout();
			// 
			// m_btnReadback
			// 
			this.m_btnReadback.AccessibleDescription = null;
			this.m_btnReadback.AccessibleName = null;
			resources.ApplyResources(this.m_btnReadback, "m_btnReadback");
			this.m_btnReadback.BackgroundImage = null;
			this.m_btnReadback.Font = null;
			this.m_btnReadback.Name = "m_btnReadback";
			this.m_btnReadback.Click += new System.EventHandler(this.m_btnReadback_Click);
			// 
			// m_objReadbackLocalControl
			// 
			this.m_objReadbackLocalControl.AccessibleDescription = null;
			this.m_objReadbackLocalControl.AccessibleName = null;
			resources.ApplyResources(this.m_objReadbackLocalControl, "m_objReadbackLocalControl");
			this.m_objReadbackLocalControl.BackColor = System.Drawing.SystemColors.Control;
			this.m_objReadbackLocalControl.BackgroundImage = null;
			this.m_objReadbackLocalControl.Font = null;
			this.m_objReadbackLocalControl.Name = "m_objReadbackLocalControl";
			// 
			// primeWorksHeader1
			// 
			this.primeWorksHeader1.AccessibleDescription = null;
			this.primeWorksHeader1.AccessibleName = null;
			resources.ApplyResources(this.primeWorksHeader1, "primeWorksHeader1");
			this.primeWorksHeader1.BackgroundImage = null;
			this.primeWorksHeader1.Font = null;
			this.primeWorksHeader1.LabelText = "Readback";
			this.primeWorksHeader1.Name = "primeWorksHeader1";
			this.primeWorksHeader1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_objReadbackRemoteControl
			// 
			this.m_objReadbackRemoteControl.AccessibleDescription = null;
			this.m_objReadbackRemoteControl.AccessibleName = null;
			resources.ApplyResources(this.m_objReadbackRemoteControl, "m_objReadbackRemoteControl");
			this.m_objReadbackRemoteControl.BackgroundImage = null;
			this.m_objReadbackRemoteControl.Font = null;
			this.m_objReadbackRemoteControl.Name = "m_objReadbackRemoteControl";
			// 
			// ReadbackForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.m_btnReadback);
			this.Controls.Add(this.m_objReadbackLocalControl);
			this.Controls.Add(this.m_objReadbackRemoteControl);
			this.Controls.Add(this.primeWorksHeader1);
			this.Font = null;
			this.MaximizeBox = false;
			this.Name = "ReadbackForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ReadbackForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		#region private mehtods

		/// <summary>
		/// Plug-in property changes have no effect on this form.
		/// </summary>
		void IPlugInForm.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
		{
		}



		private void ReadBackLocal()
		{
			// The culture is saved so that it can be restored in finally; this matters when the
			// method runs on the calling thread rather than on a new one.
			System.Globalization.CultureInfo objPreviousCulture =  System.Threading.Thread.CurrentThread.CurrentCulture;
			try
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(DEFAULT_CULTURE);
				DateTime dtStartDate = System.DateTime.Now;
				DateTime dtEndDate = System.DateTime.Now;
				// These defaults stay in effect if the invoked block below does not replace them.
				bool bReadAll = true;
				// The controls belong to the form's thread, so they are read there.
				this.Invoke(new MethodInvoker(delegate
				{
					m_btnReadback.Enabled = false;

					m_objReadbackLocalControl.GetStartEndDate(ref dtStartDate, ref dtEndDate);
					bReadAll = m_objReadbackLocalControl.ReadAll;
				}));
				// Runs on the read thread, and the progress events it raises are handled by
				// m_objWmrDataManger_ProgressBarUpdate.
				m_objWmrDataManger.ReadBackWMRLocal(this, m_objWmrLogger, bReadAll, dtStartDate, dtEndDate);
			
			}
			catch(Exception)
			{
				// Every exception from the read is reported with the same no-logged-data message.
				MessageBox.Show(resourceManager.GetString("srNoLoggedData"), resourceManager.GetString("srReadback"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = objPreviousCulture;
				// A form closed while the read ran can no longer be invoked.
				if (m_frmProgress != null && !this.IsDisposed)
				{
					// Invoke waits until the UI thread processes the call, which it does inside
					// the progress dialog's ShowDialog loop, so the dialog is closed and the
					// button re-enabled there.
					this.Invoke(new Progress_Close(ProgressCloseDelegate));			
				}
			}
		}


		/// <summary>
		/// Passing true returns at once with the read running on a new thread; passing false blocks
		/// the caller until the read ends.
		/// </summary>
		private void ReadbackLogger(bool bUseSeparateThread)
		{
			// start the ReadBackLocal method in a seperate thread

			if(bUseSeparateThread == true)
			{
				objThread = new Thread(new ThreadStart(this.ReadBackLocal));
				objThread.IsBackground = true;
				objThread.Name = "ReadBack Local";

				objThread.Start();
			}
			else
			{
				ReadBackLocal();
			}
		}


		private void PopulateControl(IPlugBI a_objSourcePlugIn, IHostBI a_objHost, WmrLogger a_objWmrLogger)
		{
			// The same plug-in is kept in both fields; m_objSourcePlugIn is what
			// IPlugInForm.SourcePlugIn returns.
			m_objThis = m_objSourcePlugIn = a_objSourcePlugIn;
			m_objHost = a_objHost;
			m_objWmrLogger = a_objWmrLogger;
			// Serial loggers are read locally; any other comms type uses the remote panel.
			if(m_objWmrLogger.CommsType == Valmebex.Logger.CommsType.Serial)
			{
				m_objReadbackRemoteControl.Visible = false;
				m_objReadbackLocalControl.Visible = true;
			}
			else
			{
				m_objReadbackLocalControl.Visible = false;
				m_objReadbackRemoteControl.Visible = true;
			}
		 }


		#endregion
		#region Thread Delegate 

		/// <summary>
		/// These delegate types let progress updates, raised on the read thread, run on the form's
		/// UI thread.
		/// </summary>
		private delegate void Progress_SetText(string a_strMessage);
		private delegate void Progress_SetValue(int a_intValue);
		private delegate void Progress_SetMax(int a_intMaxValue);
		private delegate void Progress_Clear();
		private delegate void Progress_Increment();
		private delegate void Progress_Close();

		/// <summary>
		/// This and the following Delegate methods run only on the UI thread, through BeginInvoke
		/// or Invoke.
		/// </summary>
		private void SetTextDelegate(string a_strMessage)
		{
			m_frmProgress.Message = a_strMessage;
		}

		private void SetValueDelegate(int a_intValue)
		{
			m_frmProgress.NoOfItems = a_intValue;
		}

		private void SetMaxValueDelegate(int a_intMaxValue)
		{
			m_frmProgress.ProgressBarMaximum = a_intMaxValue;
		}

		private void ClearDelegate()
		{
			m_frmProgress.NoOfItems = 0;
		}

		private void IncrementDelegate()
		{
			m_frmProgress.Increment();
		}
		
		/// <summary>
		/// Called once the read ends, and it is the only place that re-enables the button after a
		/// serial readback.
		/// </summary>
		private void ProgressCloseDelegate()
		{
			m_btnReadback.Enabled = true;
			m_frmProgress.CloseEx();
		}
		#endregion

		#region gui events and methods

		private void m_btnReadback_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.Cursor cur = System.Windows.Forms.Cursor.Current;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				// Disabled to block a second readback while this one is in progress.
				m_btnReadback.Enabled = false;

				if (m_objWmrLogger.CommsType == Valmebex.Logger.CommsType.Serial)
				{
					// readback local
					m_frmProgress = new Valmebex.Utilities.ProgressForm(0);
					m_frmProgress.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
					m_frmProgress.AllowCancel = true;
					m_frmProgress.ControlBox = true;
					m_frmProgress.MinimizeBox = false;
					m_frmProgress.MaximizeBox = false;

					m_frmProgress.evtCancel += new Valmebex.Utilities.ProgressForm.Cancel(m_frmProgress_evtCancel);
					m_frmProgress.SubTitleOnOff = false;
					m_frmProgress.AllowClose = true;
					m_frmProgress.Title = resourceManager.GetString("srReadback");	
			
					// The thread is started before ShowDialog, and its Invoke calls wait until the
					// dialog's message loop runs.
					ReadbackLogger(true);
					// Blocks until the progress dialog is closed, either by the read finishing or
					// by the user cancelling.
					m_frmProgress.ShowDialog(this);
				}
				else
				// remote readback
				if (m_objReadbackRemoteControl.SendToday)
				{
					// readback today only
					if (!m_objWmrDataManger.ReabackWmrImmediate(m_objWmrLogger))
					{
						MessageBox.Show(this, resourceManager.GetString("srFailedToSend"), resourceManager.GetString("srReadback"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					else
					{
						MessageBox.Show(this, resourceManager.GetString("srMessagesSentSuccess"), resourceManager.GetString("srReadback"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else
				{
					System.DateTime dtStartDate, dtEndDate; 
					dtStartDate = dtEndDate = DateTime.Now;

					m_objReadbackRemoteControl.GetStartEndDate(ref dtStartDate, ref dtEndDate);

					string strChannel = "A";

					ReadbackForm.ReadbackChannel enReadbackChannel = m_objReadbackRemoteControl.GetChannel();
					// Channel_UserSelect matches no case, so it keeps the default "A".
					switch (enReadbackChannel)
					{
						case ReadbackForm.ReadbackChannel.Channel_A:
							strChannel = "A";
							break;

						case ReadbackForm.ReadbackChannel.Channel_B:
							strChannel = "B";
							break;
					}

					// count number of days between the start date and end date
					int intCountDays = 1;
					DateTime dtNext = dtStartDate;
					// Counts calendar days inclusively, ignoring the time of day: 1 March to 3
					// March gives 1, then 2 and 3, so 3 days; an end date on or before the start
					// date gives 1.
					while (dtNext.Date < dtEndDate.Date)
					{
						dtNext = dtNext.AddDays(1);
						intCountDays ++;
					}
					if (MessageBox.Show(this, string.Format("{0} {1}", intCountDays, resourceManager.GetString("srMessagesSent")), resourceManager.GetString("srReadback"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
					{
						// extend by a day so that a return message typically occurs, this will flag any missing data at the end of the period
						if (!m_objWmrDataManger.ReabackWmrRemote(m_objWmrLogger, strChannel, dtStartDate.AddDays(1), dtEndDate.AddDays(1)))
						{
							MessageBox.Show(this, resourceManager.GetString("srFailedToSend"), resourceManager.GetString("srReadback"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						}
						else
						{
							MessageBox.Show(this, string.Format("{0} {1}", intCountDays, resourceManager.GetString("srMessagesSentSuccess")), resourceManager.GetString("srReadback"), MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
				
				

				// A local read's button is re-enabled when its worker ends (ProgressCloseDelegate),
				// which after a cancel is later than this.
				System.Windows.Forms.Cursor.Current = cur;
				// Serial readbacks leave the button disabled here, because their worker thread
				// re-enables it.
				if (m_objWmrLogger.CommsType != Valmebex.Logger.CommsType.Serial)
					m_btnReadback.Enabled = true;
			}
			catch(Exception exc)
			{
				// The cursor is reset to Default rather than to the saved cursor, since that local
				// variable is out of scope here.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				m_btnReadback.Enabled = true;
				System.Windows.Forms.MessageBox.Show(exc.Message, resourceManager.GetString("srReadback"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}


		private void ReadbackForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Re-enables two menu items that WmrPlugIn holds in static fields.
            WmrPlugIn.m_mniProgram.Enabled = true;
            WmrPlugIn.m_mniSignalStrengthTest.Enabled = true;		
		}
		#endregion

#region IPlugInForm Members

IPlugBI IPlugInForm.SourcePlugIn
{
    get { return m_objSourcePlugIn; }
}

/// <summary>
/// Returning false keeps the form open after the host creates it.
/// </summary>
bool IPlugInForm.CloseAfterCreate
{
    get
    {
        return false;
    }
}

/// <summary>
/// Returning null here and in the next two members adds no status bar panels, toolbars or property
/// pages to the host.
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

/// <summary>
/// This may be raised from the read thread. BeginInvoke posts each update without making the reader
/// wait. Updates are ignored when no progress form exists or this form is closed, and unlisted
/// progress types do nothing.
/// </summary>
private void m_objWmrDataManger_ProgressBarUpdate(object sender, ProgressBarUpdateEventArgs e)
{
    // Checked before BeginInvoke, because posting to a disposed form would fail.
    if (m_frmProgress == null || this.IsDisposed)
        return;

    switch (e.ProgressType)
    {
        case enProgressType.SetProgressText:
            Progress_SetText objSetText = new Progress_SetText(SetTextDelegate);
            BeginInvoke(objSetText, new object[] { e.ProgressValue });
            break;

        case enProgressType.SetProgressValue:
            Progress_SetValue objSet = new Progress_SetValue(SetValueDelegate);
            // ProgressValue is converted to an int for the value and maximum updates.
            BeginInvoke(objSet, new object[] { System.Convert.ToInt32(e.ProgressValue) });
            break;

        case enProgressType.SetProgressMax:
            Progress_SetMax objSetMax = new Progress_SetMax(SetMaxValueDelegate);
            BeginInvoke(objSetMax, new object[] { System.Convert.ToInt32(e.ProgressValue) });
            break;

        case enProgressType.Increment:
            Progress_Increment objInc = new Progress_Increment(IncrementDelegate);
            BeginInvoke(objInc);
            break;

        case enProgressType.SetProgressClear:
            Progress_Clear objClear = new Progress_Clear(ClearDelegate);
            BeginInvoke(objClear);
            break;
    }
}

/// <summary>
/// The handler unsubscribes first, so a repeated cancel does nothing more. Only the dialog is
/// closed; the read thread keeps running until ReadBackWMRLocal returns, and the Readback button
/// stays disabled until then.
/// </summary>
private void m_frmProgress_evtCancel()
                 {
                     if (m_frmProgress != null)
                     {
                         // Removal works with a new delegate instance, because delegates compare
                         // equal by target and method.
                         m_frmProgress.evtCancel -= new Valmebex.Utilities.ProgressForm.Cancel(m_frmProgress_evtCancel);
                         m_frmProgress.CloseEx();
                     }


                 }
	}
}
