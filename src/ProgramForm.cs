/*
 * Edits a logger configuration on three property pages and lets the user program the logger, read
 * its configuration back, or load and save configurations. Programming and reading fill in the
 * config on the UI thread, start a background worker that calls the data manager, and block in a
 * modal progress form until the worker's finally block closes it. The data manager raises progress
 * events from the worker, and these are passed to the UI thread with BeginInvoke.
 * m_objWmrLoggerConfig is the shared state: the constructor, load, read and program paths replace
 * or fill it, and the pages display it. Workers switch their UI culture to DEFAULT_CULTURE and
 * restore it when they finish.
 */
#region Using Directives

using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Data;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using PrimeWorks.PlugIn;
using PrimeWorks.CommonLib;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.CommonData;

using Valmebex.Logger;
using Valmebex.Logger.XiLog.Wmr.DB;
using Valmebex.Logger.XiLog.Wmr.UI;
using Valmebex.Logger.SMS;
using Valmebex.Utilities;


#endregion

namespace Valmebex.Logger.XiLog.Wmr.UI
{
	/// <summary>
	/// Acts as the host's plug-in form: the host reads its status bar panels, source plug-in and
	/// close behaviour through the explicit interface members below.
	/// </summary>
	public class ProgramForm : Form, IPlugInForm
	{
		/// <summary>
		/// Shared by all instances; GetString looks text up for the calling thread's current UI
		/// culture, so strings fetched while a worker has switched to DEFAULT_CULTURE come back in
		/// that culture.
		/// </summary>
		private static ResourceManager resourceManager= new ResourceManager("XiLog.Wmr.UI.Languages.Language", Assembly.GetExecutingAssembly());

		/// <summary>
		/// Culture the workers and SaveWMRConfig switch to while talking to the logger or saving;
		/// each restores the caller's culture in its finally block.
		/// </summary>
		public const string DEFAULT_CULTURE = "en-GB";

		/// <summary>
		/// Holds whichever worker was started last, by either program or read; the form never joins
		/// it and waits on the modal progress form instead.
		/// </summary>
		Thread objThread;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Assigned in PopulateControl. Its phone number is taken from the config on open and from
		/// the general page before programming.
		/// </summary>
		private WmrLogger m_objWmrLogger = null;
		
		// forms
		private SiteDetailsControl m_objSiteDetailsControl;
		private AlarmDetailsControl m_objAlarmDetailsControl;
		/// <summary>
		/// Created as a field initializer, so it already exists when the constructor calls
		/// PopulateVisual or sets LoggerPhoneNumber before InitializeComponent runs.
		/// </summary>
		private GeneralControl m_objGeneralControl = new GeneralControl();

		// configuration data for the Wmr
		private XiLogWMRLoggerConfig m_objWmrLoggerConfig = null;
		private string m_strDataBaseDirectory = "";
		
		// defines these Status Bar panels will be displayed in the Primeworks application when the form is active
		internal IPlugBI m_objThis;
		/// <summary>
		/// Used by the save button to report a failed save through the host.
		/// </summary>
		internal IHostBI m_objHost;

		private System.Windows.Forms.Button m_btnProgram;
		/// <summary>
		/// Replaced each time the host reads StatusBarPanels; ProgramWMR clears the progress bar
		/// attached to it when it finishes.
		/// </summary>
		private PWStatusBarPanel m_objProgressStatusBarPanel	= null;
		private PWStatusBarProgressBar m_objStatusBarProgressBar;
		private PWStatusBarProgressBar.PWStatusBarProgressBarProperties m_objPWStatusBarProgressBarProperties;
		private PrimeWorksHeader primeWorksHeader1;
		private PrimeWorks.CommonLib.PropertiesControl m_objPropertiesControl;
		private System.Windows.Forms.Button btnSaveConfig;
		private System.Windows.Forms.Button btnLoadConfig;
		private PrimeWorks.DataBaseLibrary.DataBase m_objDataBase;
		private System.Windows.Forms.Button btnReadConfig;

		/// <summary>
		/// Built in the constructor; it performs the device reads and writes and raises
		/// ProgressBarUpdate while doing so.
		/// </summary>
		private WmrDataManager m_objWmrDataManager = null;

		//
		private ProgressForm m_frmProgress = null;
		// Set by Cancel on the progress form, so a read that ends after it leaves the form's config.
		private bool m_blnCancelled = false;
		/// <summary>
		/// The local save path casts this to WmrPlugIn to reach its plug-in database.
		/// </summary>
		private IPlugBI m_objSourcePlugIn = null;

		private delegate void OnProgramResultDelegate(WMRProcessResponse a_ProcessResponse);
		/// <summary>
		/// Runs on the UI thread through Invoke from the program worker. Only WMR_FAIL shows a
		/// message, and any other response does nothing.
		/// </summary>
		private void OnProgramResult(WMRProcessResponse a_ProcessResponse)
		{
			if (a_ProcessResponse == WMRProcessResponse.WMR_FAIL)
				MessageBox.Show(ProgramForm.resourceManager.GetString("srConnectionFailed"), ProgramForm.resourceManager.GetString("srProgram"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		#region IPlugInForm Members

		/// <summary>
		/// Host property changes have no effect on this form.
		/// </summary>
		void IPlugInForm.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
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
		/// Each read builds a new panel and a new progress bar and overwrites both fields. The
		/// panel width is the measured width of the fixed caption in a temporary StatusBar's font
		/// plus 4 pixels. For example, a measured 150.7 is cast down to 150, giving a width of 154.
		/// The temporary graphics object and status bar are disposed straight away.
		/// </summary>
		PWStatusBarPanel[] IPlugInForm.StatusBarPanels
		{
			get
			{
				this.m_objProgressStatusBarPanel = new PWStatusBarPanel();

				System.Windows.Forms.StatusBar objStatusBar = new System.Windows.Forms.StatusBar();


				//this script is used to size the width of the status bar panel to the string within
				System.Drawing.Graphics objGraphics = objStatusBar.CreateGraphics();
				this.m_objProgressStatusBarPanel.Width = (int)(objGraphics.MeasureString("Programming Logging Function", objStatusBar.Font).Width ) + 2 + 2;
				objGraphics.Dispose();
				objStatusBar.Dispose();

				// The progress bar wraps the panel and returns its settings object through the out
				// parameter.
				this.m_objStatusBarProgressBar	= new PWStatusBarProgressBar(this.m_objProgressStatusBarPanel, out this.m_objPWStatusBarProgressBarProperties);
				
				return new PWStatusBarPanel[]{this.m_objProgressStatusBarPanel};
			}
		}

		/// <summary>
		/// Null here and in PropertyPages means the form adds no toolbars or property pages to the
		/// host.
		/// </summary>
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

		#region ctor

		/// <summary>
		/// Passes a null config, so the form starts with only the logger's phone number on the
		/// general page.
		/// </summary>
		public ProgramForm(IPlugBI a_objSourcePlugIn, IHostBI a_objHost, WmrLogger a_objWmrLogger) 
			: this(a_objSourcePlugIn, a_objHost, a_objWmrLogger, null)
		{
		}

		public ProgramForm(IPlugBI a_objSourcePlugIn, IHostBI a_objHost, WmrLogger a_objWmrLogger, XiLogWMRLoggerConfig a_objWMRLoggerConfig)
		{			
			// A null config is allowed. The pages, PopulateControl and the alarm-page check all
			// handle it, and the config stays null until the user programs, reads or loads.
			m_objWmrLoggerConfig = a_objWMRLoggerConfig;

			if (m_objWmrLoggerConfig != null)
			{
				// The config and each of its channels are accepted before the pages read it. The
				// matching RejectChanges calls at the end of the constructor run only after all
				// page and control setup is done.
				foreach ( XiLogWMRChannelConfig objWMRChannelConfig in m_objWmrLoggerConfig.Channels )
				{
					objWMRChannelConfig.AcceptChanges();
				}
				m_objWmrLoggerConfig.AcceptChanges();

				m_objGeneralControl.PopulateVisual(m_objWmrLoggerConfig);
			}
			else
			{
				// With no config, the general page is seeded from the logger's phone number.
				m_objGeneralControl.LoggerPhoneNumber = a_objWmrLogger.LoggerPhoneNumber;
			}

			m_objSiteDetailsControl = new SiteDetailsControl(m_objWmrLoggerConfig);
			m_objAlarmDetailsControl = new AlarmDetailsControl();
			// The alarm page is filled even when it will not be shown; it is added to the tree
			// only for version 2.11 or later.
			m_objAlarmDetailsControl.PopulateVisual(m_objWmrLoggerConfig);

			m_objSourcePlugIn = a_objSourcePlugIn;
			object objPlugInDataBase = WmrPlugIn.GetDatabase(m_objSourcePlugIn, false);
			m_objWmrDataManager = new WmrDataManager(m_objSourcePlugIn, a_objHost, objPlugInDataBase);

			// The host database is used later to look up sites on read and to locate files on
			// load. The cast throws if the host supplies a different type.
			HostAppInfo hostAppInfo = m_objSourcePlugIn.Host.GetAppInfo();
			m_objDataBase = (DataBase) hostAppInfo.Database;
			m_strDataBaseDirectory = this.m_objDataBase.DataBaseLocation;

			// Must come after the pages are created and before they are added, because
			// m_objPropertiesControl is only created inside InitializeComponent.
			InitializeComponent();

			// set the localised text
			primeWorksHeader1.LabelText = resourceManager.GetString("srProgram");

			// These styles together make the form paint itself double-buffered in WM_PAINT, which
			// reduces flicker.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			// setup the Properties control
			TreeNode nodeInfo = m_objPropertiesControl.AddCategory(resourceManager.GetString("srSiteDetails"));
			// The site and general pages are always added. Whether the alarm page is in the tree
			// is what PopulateWMRConfig and the program click check, by its Text, before copying
			// alarm settings.
			m_objPropertiesControl.AddPage(nodeInfo, m_objSiteDetailsControl);
			m_objPropertiesControl.AddPage(nodeInfo, m_objGeneralControl);

			if (m_objWmrLoggerConfig != null && m_objWmrLoggerConfig.IsVersion2_11orGreater())
				m_objPropertiesControl.AddPage(nodeInfo, m_objAlarmDetailsControl);

			m_objPropertiesControl.SelectedPage = m_objSiteDetailsControl;

			// Must follow InitializeComponent because it sets the read button's visibility.
			this.PopulateControl(a_objSourcePlugIn, a_objHost, a_objWmrLogger);
			m_objWmrDataManager.ProgressBarUpdate += new Valmebex.Logger.XiLog.Wmr.UI.WmrDataManager.ProgressBarUpdateEventHandler(m_objWmrDataManager_ProgressBarUpdate);

			// These undo the acceptance done at the start, after all setup has run. The same
			// config is rejected, then each of its channels.
			if (m_objWmrLoggerConfig != null)
			{
				m_objWmrLoggerConfig.RejectChanges();
				foreach ( XiLogWMRChannelConfig objWMRChannelConfig in m_objWmrLoggerConfig.Channels )
				{
					objWMRChannelConfig.RejectChanges();
				}
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramForm));
			this.m_btnProgram = new System.Windows.Forms.Button();
			this.primeWorksHeader1 = new PrimeWorks.CommonLib.PrimeWorksHeader();
			this.m_objPropertiesControl = new PrimeWorks.CommonLib.PropertiesControl();
			this.btnSaveConfig = new System.Windows.Forms.Button();
			this.btnLoadConfig = new System.Windows.Forms.Button();
			this.btnReadConfig = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_btnProgram
			// 
			resources.ApplyResources(this.m_btnProgram, "m_btnProgram");
			this.m_btnProgram.Name = "m_btnProgram";
			this.m_btnProgram.Click += new System.EventHandler(this.m_btnProgram_Click);
			// 
			// primeWorksHeader1
			// 
			resources.ApplyResources(this.primeWorksHeader1, "primeWorksHeader1");
			this.primeWorksHeader1.LabelText = "Program";
			this.primeWorksHeader1.Name = "primeWorksHeader1";
			this.primeWorksHeader1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_objPropertiesControl
			// 
			resources.ApplyResources(this.m_objPropertiesControl, "m_objPropertiesControl");
			this.m_objPropertiesControl.DockFillPages = false;
			this.m_objPropertiesControl.Name = "m_objPropertiesControl";
			this.m_objPropertiesControl.SelectedPage = null;
			this.m_objPropertiesControl.TreeWidth = 120;
			// 
			// btnSaveConfig
			// 
			resources.ApplyResources(this.btnSaveConfig, "btnSaveConfig");
			this.btnSaveConfig.Name = "btnSaveConfig";
			this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
			// 
			// btnLoadConfig
			// 
			resources.ApplyResources(this.btnLoadConfig, "btnLoadConfig");
			this.btnLoadConfig.Name = "btnLoadConfig";
			this.btnLoadConfig.Click += new System.EventHandler(this.btnLoadConfig_Click);
			// 
			// btnReadConfig
			// 
			resources.ApplyResources(this.btnReadConfig, "btnReadConfig");
			this.btnReadConfig.Name = "btnReadConfig";
			this.btnReadConfig.Click += new System.EventHandler(this.btnReadConfig_Click);
			// 
			// ProgramForm
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.btnReadConfig);
			this.Controls.Add(this.btnLoadConfig);
			this.Controls.Add(this.btnSaveConfig);
			this.Controls.Add(this.m_objPropertiesControl);
			this.Controls.Add(this.primeWorksHeader1);
			this.Controls.Add(this.m_btnProgram);
			this.Name = "ProgramForm";
			this.Opacity = 0;
			this.Load += new System.EventHandler(this.ProgramForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ProgramForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		#region ProgramWMR

		/// <summary>
		/// Creates a new progress form for each operation. It cannot be closed by the user, but it
		/// can be cancelled. This must run before a worker starts, because the worker closes
		/// m_frmProgress and progress events are dropped while it is null. The cancel flag is reset
		/// here so an earlier cancel does not affect the new read.
		/// </summary>
		private void SetupProgressForm(string a_strTitle)
		{
			//define the SetupProgressForm Form
			m_frmProgress = new ProgressForm();
			m_frmProgress.SubTitleOnOff = false;
			m_frmProgress.AllowClose = false;
			m_frmProgress.AllowCancel = true;
			m_frmProgress.evtCancel += new ProgressForm.Cancel(m_frmProgress_evtCancel);
			m_frmProgress.Title = a_strTitle;
			m_blnCancelled = false;
		}

		/// <summary>
		/// With true, ProgramWMR runs on a background thread so the caller can block in ShowDialog;
		/// as a background thread it does not keep the process alive. The program click always
		/// passes true.
		/// </summary>
		private void ProgramLogger(bool bUseSeparateThread)
		{
			if (bUseSeparateThread)
			{
				objThread = new Thread(new ThreadStart(ProgramWMR));
				objThread.IsBackground = true;
				objThread.Name = "Program Logger";
				objThread.Start();
			}
			else
			{
				ProgramWMR();
			}
		}

		/// <summary>
		/// Runs on the worker thread. It copies the phone number from the general page to the
		/// logger, then programs the device. A false result is reported on the UI thread. A
		/// successful serial session also saves the config. Whatever the outcome, the finally block
		/// disconnects serial links, clears the status bar, closes the progress form so the waiting
		/// ShowDialog returns, and restores the culture.
		/// </summary>
		private void ProgramWMR()
		{
			#region Setup parameters

			bool bOk;
			string configSaved;
			string configNotSaved;
			string titleSave;

			bOk = true;
			m_objWmrLogger.LoggerPhoneNumber = this.m_objGeneralControl.LoggerPhoneNumber;

			// These strings are fetched before the culture switch below, so the save messages
			// appear in the user's own UI culture.
			titleSave					= resourceManager.GetString("srSave");
			configSaved					= resourceManager.GetString("srConfigSaved");
			configNotSaved				= resourceManager.GetString("srConfigNotSaved");

			CultureInfo objCulture = Thread.CurrentThread.CurrentUICulture;
			#endregion

			try
			{
				if (bOk == true)
				{
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(ProgramForm.DEFAULT_CULTURE);

					// The config is passed by ref, so the data manager may replace
					// m_objWmrLoggerConfig. The GMT offset is taken from the general page.
					bool bRetValue = m_objWmrDataManager.ProgramWmr(this, this.m_objWmrLogger, ref m_objWmrLoggerConfig, this.m_objGeneralControl.GMToffset) ;
					if (bRetValue == false)
						this.Invoke(new OnProgramResultDelegate(OnProgramResult), WMRProcessResponse.WMR_FAIL);
					// Only serial sessions save the config after programming. Other comms types
					// skip the save, and a failed program skips it too.
					if (bRetValue == true && m_objWmrLogger.CommsType == CommsType.Serial)
					{
						if (SaveWMRConfig(m_objWmrLoggerConfig) == true)
						{
							MessageBox.Show(configSaved, titleSave, MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else
						{
							MessageBox.Show(configNotSaved, titleSave, MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
			}
			catch (Exception exc)
			{
				ModelessMessageBox.Show(exc.Message, resourceManager.GetString("srProgram"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				// Only serial connections are closed here.
				if ( m_objWmrLogger.CommsType == CommsType.Serial )
				{
					m_objWmrLogger.Disconnect();
				}

				// clear the main form progress bar
				m_objStatusBarProgressBar.Value = 0;
				// Runs after success, failure or an exception alike, so the host's status bar
				// never keeps a stale value.
				m_objStatusBarProgressBar.Text = "";

				// close the progress form
				if (m_frmProgress != null)
					m_frmProgress.CloseEx();

				Thread.CurrentThread.CurrentUICulture = objCulture;

				// make sure the status bar progress bar redraws
				Application.DoEvents();
			}
		}
		#endregion

		#region ReadLoggerConfig

		/// <summary>
		/// Same threading scheme as ProgramLogger; the read click always passes true.
		/// </summary>
		private void ReadLoggerConfig(bool bUseSeparateThread)
		{
			if (bUseSeparateThread)
			{
				objThread = new Thread(new ThreadStart(this.ReadWMRConfig));
				objThread.IsBackground = true;
				objThread.Name = "Read Logger Config";
				objThread.Start();
			}
			else
			{
				ReadWMRConfig();
			}
		}

		/// <summary>
		/// Runs on the worker thread. It reads the configuration from the logger and, unless the
		/// read was cancelled or returned null, makes it the form's config. When the host database
		/// holds a stored config for the same site name, the stored phone number overrides the one
		/// read. The new config and its channels are then accepted. The read click repaints the
		/// pages only after this method has closed the progress form.
		/// </summary>
		private void ReadWMRConfig()
		{
			CultureInfo objCulture = Thread.CurrentThread.CurrentUICulture;

			try
			{
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(ProgramForm.DEFAULT_CULTURE);

				XiLogWMRLoggerConfig objWMRLoggerConfig = m_objWmrDataManager.ReadWMRConfig(this, this.m_objWmrLogger, true);
				// A null result leaves the previous config in place, the same as a cancel.
				if (objWMRLoggerConfig != null && !m_blnCancelled)
				{
					// No matching site, or no stored config for it, keeps the phone number exactly
					// as read from the logger.
					PWObject objPWObject = m_objDataBase.FindObject(objWMRLoggerConfig.SiteName, ObjectType.Site, null, false);
					if (objPWObject != null)
					{
						XiLogWMRLoggerConfig objWMRLoggerConfigFromFile = (XiLogWMRLoggerConfig)m_objDataBase.GetConfigData(objPWObject, typeof(XiLogWMRLoggerConfig));
						if (objWMRLoggerConfigFromFile != null)
						{
							objWMRLoggerConfig.PhoneNumber = objWMRLoggerConfigFromFile.PhoneNumber;
						}
					}

					// Restored before the config is stored; the finally block restores it again
					// for the exception and cancel paths.
					Thread.CurrentThread.CurrentUICulture = objCulture;

					m_objWmrLoggerConfig = objWMRLoggerConfig;

					foreach ( XiLogWMRChannelConfig objWMRChannelConfig in m_objWmrLoggerConfig.Channels )
					{
						objWMRChannelConfig.AcceptChanges();
					}
					m_objWmrLoggerConfig.AcceptChanges();
				}
			}
			catch (System.Exception exc)
			{
				MessageBox.Show(exc.Message, resourceManager.GetString("srReadConfig"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				// close the progress form
				if (m_frmProgress != null)
					m_frmProgress.CloseEx();
			
				Thread.CurrentThread.CurrentUICulture = objCulture;
			}
		}
		#endregion

		#region Controls
		/// <summary>
		/// Stores the plug-in, host and logger. A config's phone number takes precedence over the
		/// logger's own. The read button and the time setup are available only for serial comms.
		/// </summary>
		private void PopulateControl(IPlugBI a_objSourcePlugIn, IHostBI a_objHost, WmrLogger a_objWmrLogger)
		{
			m_objThis = this.m_objSourcePlugIn = a_objSourcePlugIn;
			m_objHost = a_objHost;
			m_objWmrLogger = a_objWmrLogger;

			if (m_objWmrLoggerConfig != null)
			{
				m_objWmrLogger.LoggerPhoneNumber = m_objWmrLoggerConfig.PhoneNumber;
				m_objGeneralControl.LoggerPhoneNumber = m_objWmrLoggerConfig.PhoneNumber;
			}

			btnReadConfig.Visible = m_objWmrLogger.CommsType == CommsType.Serial;
			m_objGeneralControl.EnableTimeSetup = m_objWmrLogger.CommsType == CommsType.Serial;

			SMSProperties.GetCommsType();
			this.m_objGeneralControl.UseNetworkSelection(true);
		}

		/// <summary>
		/// Copies the device identity fields from the current config into a new one, so a config
		/// rebuilt from the pages keeps the device's serial number, versions, description and
		/// family. With no current config, the argument is returned unchanged.
		/// </summary>
		private XiLogWMRLoggerConfig GetLoggerInformation(XiLogWMRLoggerConfig a_objWMRLoggerConfig)
		{
			if (m_objWmrLoggerConfig != null)
			{
				// populate some of the WMR Logger Config fields with information read from the logger
				// makes sure to keep information on changed device.
				a_objWMRLoggerConfig.SerialNumber = m_objWmrLoggerConfig.SerialNumber;
				a_objWMRLoggerConfig.SoftwareVersion = m_objWmrLoggerConfig.SoftwareVersion;
				a_objWMRLoggerConfig.HardwareVersion = m_objWmrLoggerConfig.HardwareVersion;
				a_objWMRLoggerConfig.LoggerDescription = m_objWmrLoggerConfig.LoggerDescription;
				a_objWMRLoggerConfig.LoggerFamily = m_objWmrLoggerConfig.LoggerFamily;
			}
			return a_objWMRLoggerConfig;
		}
		
		// populates the Logger Config object with information received from the dialogue
		private XiLogWMRLoggerConfig PopulateWMRConfig()
		{
			XiLogWMRLoggerConfig objWMRLoggerConfig = null;

			// Fills the null reference with a new config; GetLoggerInformation then writes into
			// it.
			WmrDataManager.CreatWMRLoggerConfig(ref objWMRLoggerConfig);

			// make sure to keep information on changed device
			objWMRLoggerConfig = GetLoggerInformation(objWMRLoggerConfig);

			// The pages write after the identity fields are copied, so their values take
			// precedence for any field both set. Without the alarm page in the tree,
			// ChangeAlarmValue is cleared instead.
			m_objGeneralControl.PopulateLoggerConfig(ref objWMRLoggerConfig);
			m_objSiteDetailsControl.PopulateLoggerConfig(ref objWMRLoggerConfig);
			if (m_objPropertiesControl.GetPageNode(m_objAlarmDetailsControl.Text) != null)
				m_objAlarmDetailsControl.PopulateLoggerConfig(ref objWMRLoggerConfig);
			else
				objWMRLoggerConfig.ChangeAlarmValue = false;
			
			return objWMRLoggerConfig;
		}

		/// <summary>
		/// Saves either the config passed in or, when it is null, one rebuilt from the pages; the
		/// rebuilt one is not stored in m_objWmrLoggerConfig. With a remote database and SaveRemote
		/// true, the config goes as XML to the remote SaveSite. Otherwise it goes to the plug-in
		/// database. It returns false when the remote path has no WmrPlugIn source or no remote
		/// database.
		/// </summary>
		private bool SaveWMRConfig(XiLogWMRLoggerConfig a_objWMRConfig)
		{
			CultureInfo objCulture = Thread.CurrentThread.CurrentUICulture;

			try
			{
				bool bDoRemote = false;

				if (WmrPlugIn.UsingRemoteDatabase())
				{
					// the save goes to the remote database rather than to the file system
					bDoRemote = LoggerConfig.SaveRemote();
				}

				if (a_objWMRConfig == null)
				{
					a_objWMRConfig = PopulateWMRConfig();
				}

				Thread.CurrentThread.CurrentUICulture = new CultureInfo(ProgramForm.DEFAULT_CULTURE);
				
				XiLogWMRLoggingFunctionConfig[] objLoggingFunctionConfigChannel1 = new XiLogWMRLoggingFunctionConfig[3];
				// Channels must hold at least two channel configs. Index 0 and 1 fill three logging
				// function slots each.
				m_objWmrDataManager.PopulateLoggingFunctionConfiguration(objLoggingFunctionConfigChannel1, (XiLogWMRChannelConfig)a_objWMRConfig.Channels[0], a_objWMRConfig);

				XiLogWMRLoggingFunctionConfig[] objLoggingFunctionConfigChannel2 = new XiLogWMRLoggingFunctionConfig[3];
				m_objWmrDataManager.PopulateLoggingFunctionConfiguration(objLoggingFunctionConfigChannel2, (XiLogWMRChannelConfig)a_objWMRConfig.Channels[1], a_objWMRConfig);

				if (bDoRemote == false)
				{
					// The cast throws if the source plug-in is not a WmrPlugIn; the catch below
					// rethrows it to the caller.
					return ((WmrPlugIn) this.m_objSourcePlugIn).PlugInDataBase.SetConfigData(a_objWMRConfig, true);
				}
				else
				{
					if (this.m_objSourcePlugIn is WmrPlugIn)
					{
						XmlDocument xmldocument = a_objWMRConfig.CreateXmlDoc();

						if (WmrPlugIn.RemoteDatabase != null)
							return WmrPlugIn.RemoteDatabase.SaveSite(xmldocument);
					}
				}

				return false;
			}
			catch (Exception exc)
			{
				// Callers report the exception: the save button shows its message, and
				// ProgramWMR's catch shows it modelessly.
				throw exc;
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = objCulture;
				
				GC.Collect();
			}
		}
		#endregion

		#region Progress Delegates

		/// <summary>
		/// Each delegate matches one of the update methods below, so BeginInvoke can run them on
		/// the UI thread.
		/// </summary>
		private delegate void Progress_SetText(string a_strMessage);
		private delegate void Progress_SetValue(int a_intValue);
		private delegate void Progress_SetMax(int a_intMaxValue);
		private delegate void Progress_Clear();
		private delegate void Progress_Increment();
		private delegate void Progress_Close();

		#region SetTextDelegate

		/// <summary>
		/// This and the following update methods run on the UI thread and write straight to
		/// m_frmProgress.
		/// </summary>
		private void SetTextDelegate(string a_strMessage)
		{
			m_frmProgress.Message = a_strMessage;
		}
		#endregion

		#region SetValueDelegate

		private void SetValueDelegate(int a_intValue)
		{
			m_frmProgress.NoOfItems = a_intValue;
		}
		#endregion

		#region SetMaxValueDelegate

		private void SetMaxValueDelegate(int a_intMaxValue)
		{
			m_frmProgress.ProgressBarMaximum = a_intMaxValue;
		}
		#endregion

		#region ClearDelegate

		/// <summary>
		/// Same effect as a value update of 0.
		/// </summary>
		private void ClearDelegate()
		{
			m_frmProgress.NoOfItems = 0;
		}

		#endregion

		#region IncrementDelegate

		private void IncrementDelegate()
		{
			m_frmProgress.Increment();
		}
		#endregion

		#region ProgressCloseDelegate

		private void ProgressCloseDelegate()
		{
			m_frmProgress.CloseEx();
		}
		#endregion

		#endregion

		#region Event Handlers

		/// <summary>
		/// Validates both pages first. It then writes the page values into m_objWmrLoggerConfig,
		/// creating it if needed, and asks for the confirmations that apply. Programming starts
		/// only if bOk is still true. Non-serial comms cancel when there are no messages or the
		/// user cancels. When bSendMessage is false, the monthly-day and connect prompts are
		/// skipped, but programming still goes ahead.
		/// </summary>
		private void m_btnProgram_Click(object sender, System.EventArgs e)
		{
			// test that the controls have been setup correctly
			bool bSiteControlInputSet = m_objSiteDetailsControl.VerifyInputControls();
			bool bGeneralControlInputSet = m_objGeneralControl.VerifyInputControls();

			if (bSiteControlInputSet == true && bGeneralControlInputSet == true)
			{
				#region Setup parameters
				
				bool	bOk = true;
				bool	bSendMessage = true;

				SetupProgressForm(resourceManager.GetString("srProgram"));
				#endregion

				// populate the WMR Config object with the data from the dialogue
				if (m_objWmrLoggerConfig == null)
				{
					WmrDataManager.CreatWMRLoggerConfig( ref m_objWmrLoggerConfig);
				}

				m_objSiteDetailsControl.PopulateLoggerConfig( ref m_objWmrLoggerConfig);
				m_objGeneralControl.PopulateLoggerConfig(ref m_objWmrLoggerConfig);
				if (m_objPropertiesControl.GetPageNode(m_objAlarmDetailsControl.Text) != null)
					m_objAlarmDetailsControl.PopulateLoggerConfig(ref m_objWmrLoggerConfig);
				else 
					m_objWmrLoggerConfig.ChangeAlarmValue = false;

				// Serial comms skip this block, so for them bSendMessage stays true and the
				// prompts below always run.
				if (this.m_objWmrLogger.CommsType != CommsType.Serial)
				{
					// if doing xlink remove total pages to send messages
					bSendMessage = XiLogWmrPropertyChecker.SendMessageTransmitTime(m_objWmrLoggerConfig.GetModifiedProperties());
					int nNoOfPages = m_objWmrDataManager.CheckRemoteMessagesToSend(m_objWmrLoggerConfig);

					if (nNoOfPages > 0)
					{
						if (ModelessMessageBox.Show(this, string.Format("{0} {1}", nNoOfPages, resourceManager.GetString("srMessagesSent")), resourceManager.GetString("srProgram"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
						{
							bOk = false;
						}
					}
					else
					{
						ModelessMessageBox.Show(this, resourceManager.GetString("srNoMessages"), resourceManager.GetString("srProgram"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						bOk = false;
					}
				}

				if (bSendMessage && bOk)
				{
					//defines a period every day at the defined hour
					//is done by checking the day if it is not the day defined program the logger in the next day

					if (m_objWmrLoggerConfig.Period == (int)TransmitPeriod.MessageTransmitTimePeriod.Monthly)
					{
						// Compares the configured Day with tomorrow's day of the month. For
						// example, on the last day of a 30-day month tomorrow's Day is 1, so a
						// configured Day of 15 triggers the prompt and answering No cancels.
						DateTime objTime = DateTime.Now;
						objTime = objTime.AddDays(1);
						int intNextDay = objTime.Day;
						if (m_objWmrLoggerConfig.Day != intNextDay)
						{
							if (ModelessMessageBox.Show(this, string.Format("{0} {1}\n {2}", resourceManager.GetString("srTransmitSet"), m_objWmrLoggerConfig.Day, resourceManager.GetString("srContinue")), "", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No)
							{
								bOk = false;
							}
						}
					}

					if (this.m_objWmrLogger.CommsType == CommsType.Serial)
					{
						if (MessageBox.Show(this, resourceManager.GetString("srProgramConnectMsg"), resourceManager.GetString("srConnect"), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
							bOk = false;
					}
				}

				if (bOk == true)
				{
					// The worker starts before ShowDialog, which blocks until the worker's finally
					// block calls CloseEx on the progress form.
					ProgramLogger(true);
					this.m_frmProgress.ShowDialog(this);
				}
			}
			else
			{
				// When both pages are invalid, the general page ends up selected because it is set
				// second.
				if (bSiteControlInputSet == false)
				{
					m_objPropertiesControl.SelectedPage = m_objSiteDetailsControl;
				}
				if (bGeneralControlInputSet == false)
				{
					m_objPropertiesControl.SelectedPage = m_objGeneralControl;
				}
				MessageBox.Show(resourceManager.GetString("srInvalidEntries"));
			}
		}

		#region ProgramForm_Closing

		/// <summary>
		/// The two plug-in menu items are re-enabled on every close, since the close is never
		/// cancelled here.
		/// </summary>
		private void ProgramForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			WmrPlugIn.m_mniReadback.Enabled						= true;
			WmrPlugIn.m_mniSignalStrengthTest.Enabled			= true;
		}
		#endregion

		#region btnLoadConfig_Click
		/// <summary>
		/// The selected file must load as this config type; the as-cast yields null for any other
		/// type and the user is told so. On success the loaded config and its channels are
		/// accepted, and all three pages are repainted, including the alarm page even if it is not
		/// in the tree.
		/// </summary>
		private void btnLoadConfig_Click(object sender, System.EventArgs e)
		{
			try
			{
				LoadSiteFrm objForm = new LoadSiteFrm(WmrDataManager.WMR_NAME);
				// assume the first child is the file to load
				string strFilePath = "";
				if (objForm.GetSite(ref strFilePath, m_objDataBase.DataBaseLocation))
				{
					XiLogWMRLoggerConfig objConfig = m_objDataBase.GetConfigData(strFilePath, typeof(XiLogWMRLoggerConfig), null) as XiLogWMRLoggerConfig;
					if (objConfig == null)
					{
						MessageBox.Show(resourceManager.GetString("srNotWMRConfig"));
					}
					else
					{
						m_objWmrLoggerConfig = objConfig;

						foreach ( XiLogWMRChannelConfig objWMRChannelConfig in m_objWmrLoggerConfig.Channels )
						{
							objWMRChannelConfig.AcceptChanges();
						}
						m_objWmrLoggerConfig.AcceptChanges();

						m_objGeneralControl.PopulateVisual(m_objWmrLoggerConfig);
						m_objSiteDetailsControl.PopulateVisual(m_objWmrLoggerConfig);
						m_objAlarmDetailsControl.PopulateVisual(m_objWmrLoggerConfig);
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, resourceManager.GetString("srProgram"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		#endregion

		#region btnSaveConfig_Click
		/// <summary>
		/// Passing null makes SaveWMRConfig rebuild the config from the pages without replacing the
		/// form's config. A false result is reported through the host's error message.
		/// </summary>
		private void btnSaveConfig_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.SaveWMRConfig(null) == true)
				{
					MessageBox.Show(this, ProgramForm.resourceManager.GetString("srConfigSaved"), ProgramForm.resourceManager.GetString("srSave"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					m_objHost.ErrorMessage(true, ProgramForm.resourceManager.GetString("srConfigNotSaved"));
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, exc.Message);
			}
		}
		#endregion

		#region btnReadConfig_Click
		/// <summary>
		/// After the user confirms the connection, the read runs on a worker while ShowDialog
		/// blocks. The pages are then repainted from m_objWmrLoggerConfig, which is unchanged if
		/// the read was cancelled, failed or returned null. For version 2.11 or later the alarm
		/// page is added if missing, under the category found by the same localized name used in
		/// the constructor.
		/// </summary>
		private void btnReadConfig_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (MessageBox.Show(resourceManager.GetString("srConnectMsg"), resourceManager.GetString("srConnect"), MessageBoxButtons.OKCancel) == DialogResult.OK)
				{
					SetupProgressForm(resourceManager.GetString("srReadConfig"));
					ReadLoggerConfig(true);
					this.m_frmProgress.ShowDialog(this);

					this.m_objSiteDetailsControl.PopulateVisual(m_objWmrLoggerConfig);
					this.m_objGeneralControl.PopulateVisual(m_objWmrLoggerConfig);
					if (m_objWmrLoggerConfig != null && m_objWmrLoggerConfig.IsVersion2_11orGreater())
					{
						if (m_objPropertiesControl.GetPageNode(m_objAlarmDetailsControl.Text) == null)
						{
							TreeNode nodeInfo = m_objPropertiesControl.GetCategoryNode(resourceManager.GetString("srSiteDetails"));
							m_objPropertiesControl.AddPage(nodeInfo, m_objAlarmDetailsControl);
						}

						m_objAlarmDetailsControl.PopulateVisual(m_objWmrLoggerConfig);
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, resourceManager.GetString("srProgram"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		#endregion

		private void ProgramForm_Load(object sender, System.EventArgs e)
		{
			m_objPropertiesControl.FitPages();
		}

		/// <summary>
		/// Raised from the worker thread. BeginInvoke queues each update on the UI thread without
		/// blocking the worker. Events are dropped while no progress form exists, and progress
		/// types without a case here are ignored.
		/// </summary>
		private void m_objWmrDataManager_ProgressBarUpdate(object sender, ProgressBarUpdateEventArgs e)
		{
			if ( m_frmProgress != null )
			{
				switch( e.ProgressType )
				{
					case enProgressType.SetProgressText:
					{
						Progress_SetText objSetText = new Progress_SetText(this.SetTextDelegate);
						this.BeginInvoke(objSetText, new object[]{ e.ProgressValue });
						break;
					}
					case enProgressType.SetProgressValue:
					{
						Progress_SetValue objSetValue = new Progress_SetValue(this.SetValueDelegate);
						this.BeginInvoke(objSetValue, new object[]{ Convert.ToInt32(e.ProgressValue) });
						break;
					}
					case enProgressType.SetProgressMax:
					{
						Progress_SetMax objSetMax = new Progress_SetMax(this.SetMaxValueDelegate);
						this.BeginInvoke(objSetMax, new object[]{ Convert.ToInt32(e.ProgressValue) });
						break;
					}
					case enProgressType.Increment:
					{
						Progress_Increment objIncrement = new Progress_Increment(this.IncrementDelegate);
						this.BeginInvoke(objIncrement);
						break;
					}
					case enProgressType.SetProgressClear:
					{
						Progress_Clear objClear = new Progress_Clear(this.ClearDelegate);
						this.BeginInvoke(objClear);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Unsubscribes first, so repeated cancel events do nothing, then flags the cancel and
		/// closes the form, which returns ShowDialog to the click handler. The worker is not
		/// stopped: ReadWMRConfig checks the flag when its read returns, and ProgramWMR does not
		/// check it.
		/// </summary>
		private void m_frmProgress_evtCancel()
		{
			if ( m_frmProgress != null )
			{
				m_frmProgress.evtCancel -= new ProgressForm.Cancel(m_frmProgress_evtCancel);
				m_blnCancelled = true;
				m_frmProgress.CloseEx();
			}
		}
		#endregion
	}
}
