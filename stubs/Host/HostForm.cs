// Stand-in for the PrimeWorks host: its main window (HostForm), which is also the host a plug-in
// talks to (IHostBI). It opens the site database and the remote database server from the settings,
// loads the WMR plug-in, puts the plug-in's menus in its menu bar, lists the sites (right-click: the
// plug-in's context menu), shows the plug-in's forms as MDI children and its messages in a pane, and
// plays the SMS service (incoming texts to the plug-in's logger, outgoing texts from the outbox).
// Every public member is what a user does or sees, so a test can drive the window the same way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;
using Valmebex.Logger.XiLog.Wmr;
using Valmebex.Logger.XiLog.Wmr.UI;

namespace PrimeWorks.Host
{
	public class HostForm : Form, IHostBI
	{
		private DataBase m_objDataBase;
		private RemoteDatabaseServer m_objRemoteServer;
		private IPlugBI m_objPlugIn;
		private Dictionary<string, Form> m_objOpenForms = new Dictionary<string, Form>();
		private List<string> m_arMessages = new List<string>();

		private MainMenu m_mnuMain = new MainMenu();
		private ListView m_lvwSites = new ListView();
		private ListBox m_lstMessages = new ListBox();
		private StatusBar m_objStatusBar = new StatusBar();

		/// <summary>
		/// Builds the window, opens the database ([Database] Folder) and the remote database server of
		/// the settings file (ConfigFile.FileName), starts the WMR plug-in (Host, Init, "remotedatabase",
		/// "initialisedatabasefinished") and lists the sites. Usable without Application.Run.
		/// </summary>
		public HostForm()
		{
			Text = "PrimeWorks";
			Size = new Size(1100, 760);
			IsMdiContainer = true;
			Menu = m_mnuMain;

			m_lvwSites.Dock = DockStyle.Left;
			m_lvwSites.Width = 320;
			m_lvwSites.View = View.Details;
			m_lvwSites.FullRowSelect = true;
			m_lvwSites.HideSelection = false;
			m_lvwSites.MultiSelect = false;
			m_lvwSites.Columns.Add("Site", 130, HorizontalAlignment.Left);
			m_lvwSites.Columns.Add("Family", 60, HorizontalAlignment.Left);
			m_lvwSites.Columns.Add("Phone", 120, HorizontalAlignment.Left);
			m_lvwSites.MouseUp += new MouseEventHandler(m_lvwSites_MouseUp);

			m_lstMessages.Dock = DockStyle.Bottom;
			m_lstMessages.Height = 150;
			m_lstMessages.HorizontalScrollbar = true;
			m_lstMessages.IntegralHeight = false;
			m_lstMessages.BackColor = SystemColors.Window;

			m_objStatusBar.ShowPanels = true;
			StatusBarPanel objMainPanel = new StatusBarPanel();
			objMainPanel.AutoSize = StatusBarPanelAutoSize.Spring;
			m_objStatusBar.Panels.Add(objMainPanel);

			Splitter objLeftSplitter = new Splitter();
			objLeftSplitter.Dock = DockStyle.Left;
			Splitter objBottomSplitter = new Splitter();
			objBottomSplitter.Dock = DockStyle.Bottom;
			// Docked from the last added inwards: status bar, messages, then the site list; the MDI
			// area (brought to the front) fills the rest.
			Controls.Add(objLeftSplitter);
			Controls.Add(m_lvwSites);
			Controls.Add(objBottomSplitter);
			Controls.Add(m_lstMessages);
			Controls.Add(m_objStatusBar);
			foreach (Control objControl in Controls)
			{
				if (objControl is MdiClient)
					objControl.BringToFront();
			}

			// The plug-in calls MainForm.Invoke, which needs the window's handle; the site list needs
			// its own for its selection before the window is first shown.
			IntPtr objHandle = Handle;
			objHandle = m_lvwSites.Handle;

			m_objDataBase = new DataBase();
			objMainPanel.Text = "Database: " + m_objDataBase.DataBaseLocation;
			m_objRemoteServer = new RemoteDatabaseServer();
			m_objRemoteServer.MessageSent += new Action<string, string>(m_objRemoteServer_MessageSent);

			m_objPlugIn = new WmrPlugIn();
			m_objPlugIn.Host = this;
			m_objPlugIn.Init();
			m_objPlugIn.Exec(new PlugCmd(m_objPlugIn, "", "remotedatabase", m_objRemoteServer));
			m_objPlugIn.Exec(new PlugCmd(m_objPlugIn, "", "initialisedatabasefinished", null));

			BuildMenus();
			RefreshSites();
			FormClosed += delegate { m_objPlugIn.Term(); };
		}

		#region What a user sees and does
		/// <summary>The plug-in (WmrPlugIn).</summary>
		public IPlugBI PlugIn { get { return m_objPlugIn; } }

		/// <summary>The site database.</summary>
		public DataBase DataBase { get { return m_objDataBase; } }

		/// <summary>The lines of the messages pane so far, oldest first (a copy).</summary>
		public List<string> Messages
		{
			get
			{
				lock (m_arMessages)
				{
					return new List<string>(m_arMessages);
				}
			}
		}

		/// <summary>The open plug-in forms.</summary>
		public List<Form> PlugInForms
		{
			get
			{
				lock (m_objOpenForms)
				{
					return new List<Form>(m_objOpenForms.Values);
				}
			}
		}

		/// <summary>The sites in the site list.</summary>
		public List<PWObject> Sites
		{
			get
			{
				List<PWObject> arSites = new List<PWObject>();
				foreach (ListViewItem objItem in m_lvwSites.Items)
					arSites.Add((PWObject)objItem.Tag);
				return arSites;
			}
		}

		/// <summary>The site selected in the site list (null for none); setting it selects it.</summary>
		public PWObject SelectedSite
		{
			get { return m_lvwSites.SelectedItems.Count == 0 ? null : (PWObject)m_lvwSites.SelectedItems[0].Tag; }
			set
			{
				foreach (ListViewItem objItem in m_lvwSites.Items)
					objItem.Selected = value != null && ((PWObject)objItem.Tag).Name == value.Name;
			}
		}

		/// <summary>
		/// The menu bar item at the path of texts (e.g. "WMR", "Program", "Program Local..."), or null.
		/// </summary>
		public MenuItem FindMenuItem(params string[] a_arPath)
		{
			return FindItem(m_mnuMain.MenuItems, a_arPath);
		}

		/// <summary>
		/// Clicks the menu bar item at the path as a user does; false (nothing clicked) when it is
		/// missing or it or a menu above it is disabled.
		/// </summary>
		public bool ClickMenu(params string[] a_arPath)
		{
			MenuItem objItem = FindMenuItem(a_arPath);
			if (!IsClickable(objItem))
				return false;
			objItem.PerformClick();
			return true;
		}

		/// <summary>
		/// The site's context menu, asked afresh of the plug-in (ContextMenuItems(family, site)) with
		/// the site set on every entry; empty when the plug-in offers none.
		/// </summary>
		public PWContextMenuItem[] GetContextMenuItems(PWObject a_objSite)
		{
			PWContextMenuItem[] arItems = a_objSite == null ? null : m_objPlugIn.ContextMenuItems(a_objSite.LoggerFamily, a_objSite);
			if (arItems == null)
				return new PWContextMenuItem[0];
			foreach (PWContextMenuItem objItem in arItems)
				objItem.Site = a_objSite;
			return arItems;
		}

		/// <summary>
		/// Opens the site's context menu and clicks the entry at the path (e.g. "Program", "Local");
		/// false when there is no such (enabled) entry.
		/// </summary>
		public bool ClickContextMenu(PWObject a_objSite, params string[] a_arPath)
		{
			MenuItem objItem = FindItem(new ContextMenu(GetContextMenuItems(a_objSite)).MenuItems, a_arPath);
			if (!IsClickable(objItem))
				return false;
			objItem.PerformClick();
			return true;
		}

		/// <summary>
		/// The Options dialog with the plug-in's property pages (not shown; File › Options... shows it).
		/// </summary>
		public OptionsForm CreateOptionsDialog()
		{
			return new OptionsForm(this, m_objPlugIn.PropertyPages);
		}

		/// <summary>
		/// What the Options dialog's OK does: the plug-in applies its properties.
		/// </summary>
		public void ApplyProperties()
		{
			m_objPlugIn.ApplyProperties(this, new PlugInPropertiesEventArgs());
		}

		/// <summary>
		/// The SMS service's part for an incoming text: asks the plug-in afresh for its logger
		/// ("atsmsserviceplugin") and hands it the text. False when the plug-in offers no logger.
		/// </summary>
		public bool ReceiveText(string a_strPhoneNumber, string a_strText)
		{
			PlugCmd objCmd = new PlugCmd(m_objPlugIn, "", "atsmsserviceplugin", null);
			WmrLogger objLogger = m_objPlugIn.Exec(objCmd) ? objCmd.ArgOut as WmrLogger : null;
			if (objLogger == null)
				return false;
			AddLine("Text from " + a_strPhoneNumber + ": " + a_strText);
			objLogger.ReceiveSMS(a_strPhoneNumber, a_strText);
			RefreshSites();
			return true;
		}

		/// <summary>
		/// File › New site: asks the plug-in for its family ("newsiteavailable") and has it create a
		/// site of that family ("createnewsite"). False when the plug-in offers none.
		/// </summary>
		public bool NewSite()
		{
			PlugCmd objAvailable = new PlugCmd(m_objPlugIn, "", "newsiteavailable", null);
			string strFamily = m_objPlugIn.Exec(objAvailable) ? objAvailable.ArgOut as string : null;
			if (string.IsNullOrEmpty(strFamily))
				return false;
			ArrayList arArgs = new ArrayList();
			arArgs.Add(strFamily);
			m_objPlugIn.Exec(new PlugCmd(m_objPlugIn, "", "createnewsite", arArgs));
			return true;
		}

		/// <summary>
		/// The gaps in the site's logged data: per channel with logged data, the days from its first
		/// logged day to yesterday that hold no value.
		/// </summary>
		public List<Gaps> FindGaps(PWObject a_objSite)
		{
			List<Gaps> arGaps = new List<Gaps>();
			for (int intChannel = 0; intChannel < 2; intChannel++)
			{
				string strChannel = ChannelConfig.IndexToID(intChannel);
				SortedList<DateTime, double> objData = m_objDataBase.GetLoggedData(a_objSite, strChannel);
				if (objData.Count == 0)
					continue;
				Dictionary<DateTime, bool> objDays = new Dictionary<DateTime, bool>();
				foreach (DateTime dtmTime in objData.Keys)
					objDays[dtmTime.Date] = true;
				List<DateTime> arMissing = new List<DateTime>();
				for (DateTime dtmDay = objData.Keys[0].Date; dtmDay < DateTime.Today; dtmDay = dtmDay.AddDays(1))
				{
					if (!objDays.ContainsKey(dtmDay))
						arMissing.Add(dtmDay);
				}
				arGaps.Add(new Gaps(strChannel, arMissing));
			}
			return arGaps;
		}

		/// <summary>
		/// Sites › Fill gaps: when the plug-in fills gaps for the site's family ("gapfillallowed"),
		/// hands it the site's gaps ("fillgaps") and shows the result in the messages pane. Returns the
		/// GapsEventArgs the plug-in filled in, or null when it was not asked.
		/// </summary>
		public GapsEventArgs FillGaps(PWObject a_objSite)
		{
			if (a_objSite == null)
			{
				WarningMessage("Fill gaps: no site selected.");
				return null;
			}
			PlugCmd objAllowed = new PlugCmd(m_objPlugIn, "", "gapfillallowed", a_objSite);
			string strFamily = m_objPlugIn.Exec(objAllowed) ? objAllowed.ArgOut as string : null;
			if (strFamily == null || strFamily != a_objSite.LoggerFamily)
			{
				WarningMessage("Fill gaps: no plug-in fills gaps for " + a_objSite.Name + ".");
				return null;
			}

			GapsEventArgs objArgs = new GapsEventArgs(a_objSite, FindGaps(a_objSite));
			ArrayList arArgs = new ArrayList();
			arArgs.Add(objArgs);
			m_objPlugIn.Exec(new PlugCmd(m_objPlugIn, "", "fillgaps", arArgs));
			int intDays = 0;
			foreach (Gaps objGap in objArgs.gapList)
				intDays += objGap.GapDates.Count;
			Message(string.Format("Fill gaps for {0}: {1} missing day(s), {2} request(s) sent{3}.", a_objSite.Name, intDays,
				objArgs.messagesSent, objArgs.allMessagesSent ? "" : ", not all sent"));
			return objArgs;
		}

		/// <summary>
		/// Reads the site list afresh from the database (keeping the selection).
		/// </summary>
		public void RefreshSites()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(RefreshSites));
				return;
			}
			PWObject objSelected = SelectedSite;
			m_lvwSites.BeginUpdate();
			m_lvwSites.Items.Clear();
			foreach (PWObject objSite in m_objDataBase.GetSites())
			{
				ListViewItem objItem = new ListViewItem(new string[] { objSite.Name, objSite.LoggerFamily, objSite.PhoneNumber });
				objItem.Tag = objSite;
				m_lvwSites.Items.Add(objItem);
			}
			m_lvwSites.EndUpdate();
			SelectedSite = objSelected;
		}
		#endregion

		#region IHostBI
		public Form MainForm { get { return this; } }

		public HostAppInfo GetAppInfo()
		{
			return new HostAppInfo(m_objDataBase);
		}

		public IPlugInForm GetPlugInForm(IPlugBI a_objPlugIn, int a_intFormID)
		{
			Form objForm;
			lock (m_objOpenForms)
			{
				m_objOpenForms.TryGetValue(FormKey(a_objPlugIn, a_intFormID), out objForm);
			}
			return objForm as IPlugInForm;
		}

		/// <summary>
		/// Has the plug-in build the form, puts its status bar panels in the status bar and shows it as
		/// an MDI child; it is remembered for GetPlugInForm until it closes.
		/// </summary>
		public IPlugInForm CreatePlugInForm(IPlugBI a_objPlugIn, int a_intFormID, object a_objData, PlugInFormFlags a_enFlags)
		{
			IPlugInForm objPlugInForm = a_objPlugIn.CreateForm(a_intFormID, a_objData);
			Form objForm = objPlugInForm as Form;
			if (objForm == null)
				return objPlugInForm;

			PWStatusBarPanel[] arPanels = objPlugInForm.StatusBarPanels;
			if (arPanels != null)
			{
				foreach (PWStatusBarPanel objPanel in arPanels)
					m_objStatusBar.Panels.Add(objPanel);
			}
			string strKey = FormKey(a_objPlugIn, a_intFormID);
			lock (m_objOpenForms)
			{
				m_objOpenForms[strKey] = objForm;
			}
			objForm.FormClosed += delegate
			{
				lock (m_objOpenForms)
				{
					Form objOpen;
					if (m_objOpenForms.TryGetValue(strKey, out objOpen) && objOpen == objForm)
						m_objOpenForms.Remove(strKey);
				}
				if (arPanels != null)
				{
					foreach (PWStatusBarPanel objPanel in arPanels)
						m_objStatusBar.Panels.Remove(objPanel);
				}
				RefreshSites();
			};
			objForm.MdiParent = this;
			objForm.Opacity = 1;
			objForm.Show();
			return objPlugInForm;
		}

		public void Message(string a_strMessage)
		{
			AddLine("Info: " + a_strMessage);
		}

		public void InternetMessage(string a_strMessage)
		{
			AddLine("Internet: " + a_strMessage);
		}

		public void WarningMessage(string a_strMessage)
		{
			AddLine("Warning: " + a_strMessage);
		}

		public void ErrorMessage(bool a_blnShow, string a_strMessage)
		{
			AddLine("Error: " + a_strMessage);
		}

		/// <summary>
		/// "saveeventdata": stores the EventData (ArgIn) in its site's events; true when stored.
		/// </summary>
		public bool Execute(PlugCmd a_objCommand)
		{
			if (a_objCommand.Cmd == "saveeventdata" && a_objCommand.ArgIn is EventData)
			{
				m_objDataBase.SaveEventData((EventData)a_objCommand.ArgIn);
				RefreshSites();
				return true;
			}
			return false;
		}
		#endregion

		#region The window
		private void BuildMenus()
		{
			MenuItem mniFile = m_mnuMain.MenuItems.Add("File");
			mniFile.MenuItems.Add("New site", delegate { NewSite(); });
			mniFile.MenuItems.Add("Options...", delegate
			{
				using (OptionsForm frmOptions = CreateOptionsDialog())
				{
					frmOptions.ShowDialog(this);
				}
			});
			mniFile.MenuItems.Add("Incoming text...", delegate { new IncomingTextForm(this).Show(this); });
			mniFile.MenuItems.Add("-");
			mniFile.MenuItems.Add("Exit", delegate { Close(); });
			MenuItem mniSites = m_mnuMain.MenuItems.Add("Sites");
			mniSites.MenuItems.Add("Fill gaps", delegate { FillGaps(SelectedSite); });

			// The plug-in builds new items on every read and enables the latest, so it is read once.
			PWMenuItem[] arPlugInMenuItems = m_objPlugIn.MenuItems;
			if (arPlugInMenuItems == null)
				arPlugInMenuItems = new PWMenuItem[0];
			foreach (PWMenuItem objItem in arPlugInMenuItems)
			{
				if (objItem.Parent != null)
					continue;
				PWMenuItem objParentItem = null;
				foreach (PWMenuItem objOther in arPlugInMenuItems)
				{
					if (objOther != objItem && objOther.Text == objItem.ParentText)
						objParentItem = objOther;
				}
				if (objParentItem != null)
					objParentItem.MenuItems.Add(objItem);
				else if (string.IsNullOrEmpty(objItem.ParentText))
					m_mnuMain.MenuItems.Add(objItem);
				else
				{
					MenuItem objTop = FindItem(m_mnuMain.MenuItems, new string[] { objItem.ParentText });
					if (objTop == null)
						objTop = m_mnuMain.MenuItems.Add(objItem.ParentText);
					objTop.MenuItems.Add(objItem);
				}
			}
		}

		private void m_lvwSites_MouseUp(object sender, MouseEventArgs e)
		{
			ListViewItem objItem = m_lvwSites.GetItemAt(e.X, e.Y);
			if (e.Button != MouseButtons.Right || objItem == null)
				return;
			objItem.Selected = true;
			PWContextMenuItem[] arItems = GetContextMenuItems((PWObject)objItem.Tag);
			if (arItems.Length > 0)
				new ContextMenu(arItems).Show(m_lvwSites, new Point(e.X, e.Y));
		}

		private void m_objRemoteServer_MessageSent(string a_strText, string a_strPhoneNumber)
		{
			AddLine("Text to " + a_strPhoneNumber + ": " + a_strText);
		}

		private void AddLine(string a_strLine)
		{
			lock (m_arMessages)
			{
				m_arMessages.Add(a_strLine);
			}
			if (m_lstMessages.InvokeRequired)
				m_lstMessages.BeginInvoke(new MethodInvoker(delegate { ShowLine(a_strLine); }));
			else
				ShowLine(a_strLine);
		}

		private void ShowLine(string a_strLine)
		{
			m_lstMessages.Items.Add(a_strLine);
			m_lstMessages.TopIndex = Math.Max(0, m_lstMessages.Items.Count - 1);
		}

		private static MenuItem FindItem(Menu.MenuItemCollection a_objItems, string[] a_arPath)
		{
			MenuItem objFound = null;
			foreach (string strText in a_arPath)
			{
				objFound = null;
				if (a_objItems == null)
					return null;
				foreach (MenuItem objItem in a_objItems)
				{
					if (objItem.Text == strText)
					{
						objFound = objItem;
						break;
					}
				}
				if (objFound == null)
					return null;
				a_objItems = objFound.MenuItems;
			}
			return objFound;
		}

		private static bool IsClickable(MenuItem a_objItem)
		{
			if (a_objItem == null)
				return false;
			for (Menu objMenu = a_objItem; objMenu is MenuItem; objMenu = ((MenuItem)objMenu).Parent)
			{
				if (!((MenuItem)objMenu).Enabled)
					return false;
			}
			return true;
		}

		private static string FormKey(IPlugBI a_objPlugIn, int a_intFormID)
		{
			return a_objPlugIn.PlugID + "/" + a_intFormID;
		}
		#endregion
	}
}
