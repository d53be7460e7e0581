// Stand-in for the PrimeWorks host's plug-in interface library (PrimeWorks.PlugIn): the contract
// between the host and a plug-in (IPlugBI, IHostBI, IPlugInForm), the command object they pass each
// other (PlugCmd) and the host information a plug-in asks for (HostAppInfo).
using System;
using System.Windows.Forms;
using PrimeWorks.CommonData;

namespace PrimeWorks.PlugIn
{
	/// <summary>
	/// What the host asks of every plug-in.
	/// </summary>
	public interface IPlugBI
	{
		/// <summary>The plug-in's unique identifier.</summary>
		string PlugID { get; }
		/// <summary>The plug-in's unique name.</summary>
		string Name { get; }
		string Version { get; }
		/// <summary>Set by the host before Init.</summary>
		IHostBI Host { get; set; }
		bool Support(string a_strAction);
		/// <summary>Called once the host is set.</summary>
		void Init();
		/// <summary>Called when the host shuts down.</summary>
		void Term();
		/// <summary>Builds the plug-in form with this ID; the host shows it (IHostBI.CreatePlugInForm).</summary>
		IPlugInForm CreateForm(int a_intFormID, object a_objData);
		/// <summary>Runs a command sent by the host or by another part of the plug-in.</summary>
		bool Exec(PlugCmd a_objCommand);
		PWStatusBarPanel[] StatusBarPanels { get; }
		PWToolBar[] ToolBars { get; }
		/// <summary>Menu items the host puts in its menu bar under each item's ParentText.</summary>
		PWMenuItem[] MenuItems { get; }
		/// <summary>Context menu items for a site of the given logger family (null for none).</summary>
		PWContextMenuItem[] ContextMenuItems(string a_strLoggerFamily, PWObject a_objPWObject);
		/// <summary>Pages the host shows in its Options dialog.</summary>
		PWTabPage[] PropertyPages { get; }
		/// <summary>Called when the Options dialog is closed with OK.</summary>
		void ApplyProperties(object a_objSender, PlugInPropertiesEventArgs a_objArgs);
	}

	/// <summary>
	/// What a plug-in may ask of the host.
	/// </summary>
	public interface IHostBI
	{
		HostAppInfo GetAppInfo();
		/// <summary>The open form of this plug-in with this ID, or null.</summary>
		IPlugInForm GetPlugInForm(IPlugBI a_objPlugIn, int a_intFormID);
		/// <summary>Asks the plug-in to build the form (IPlugBI.CreateForm) and shows it.</summary>
		IPlugInForm CreatePlugInForm(IPlugBI a_objPlugIn, int a_intFormID, object a_objData, PlugInFormFlags a_enFlags);
		void ErrorMessage(bool a_blnShow, string a_strMessage);
		void Message(string a_strMessage);
		void InternetMessage(string a_strMessage);
		void WarningMessage(string a_strMessage);
		/// <summary>Runs a command sent by a plug-in (e.g. "saveeventdata").</summary>
		bool Execute(PlugCmd a_objCommand);
		/// <summary>The host's main (MDI) window.</summary>
		Form MainForm { get; }
	}

	/// <summary>
	/// A form a plug-in hands to the host.
	/// </summary>
	public interface IPlugInForm
	{
		void ApplyProperties(object a_objSender, PlugInPropertiesEventArgs a_objArgs);
		IPlugBI SourcePlugIn { get; }
		bool CloseAfterCreate { get; }
		PWStatusBarPanel[] StatusBarPanels { get; }
		PWToolBar[] ToolBars { get; }
		PWTabPage[] PropertyPages { get; }
	}

	/// <summary>
	/// How the host shows a plug-in form.
	/// </summary>
	[Flags]
	public enum PlugInFormFlags
	{
		None = 0
	}

	/// <summary>
	/// Passed to ApplyProperties when the Options dialog is closed with OK.
	/// </summary>
	public class PlugInPropertiesEventArgs : EventArgs
	{
	}

	/// <summary>
	/// A command between the host and a plug-in: a name, an argument in and a result out.
	/// </summary>
	public class PlugCmd
	{
		private string m_strCmd;
		private object m_objArgIn;
		private object m_objArgOut;

		/// <param name="a_objPlugIn">The plug-in that sends the command, or the one it is sent to.</param>
		/// <param name="a_strTarget">The ID of the plug-in the command is meant for; "" for any.</param>
		/// <param name="a_strCmd">The command's name, e.g. "saveeventdata".</param>
		/// <param name="a_objArgIn">The command's argument.</param>
		public PlugCmd(IPlugBI a_objPlugIn, string a_strTarget, string a_strCmd, object a_objArgIn)
		{
			m_strCmd = a_strCmd;
			m_objArgIn = a_objArgIn;
		}

		public string Cmd { get { return m_strCmd; } }

		public object ArgIn { get { return m_objArgIn; } }

		/// <summary>The result the receiver hands back.</summary>
		public object ArgOut
		{
			get { return m_objArgOut; }
			set { m_objArgOut = value; }
		}
	}

	/// <summary>
	/// What the host tells a plug-in about itself.
	/// </summary>
	public class HostAppInfo
	{
		private object m_objDatabase;

		public HostAppInfo(object a_objDatabase)
		{
			m_objDatabase = a_objDatabase;
		}

		/// <summary>The host's site database (a PrimeWorks.DataBaseLibrary.DataBase).</summary>
		public object Database { get { return m_objDatabase; } }
	}
}
