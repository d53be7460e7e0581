using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.Host;
using Valmebex.Logger.XiLog.Wmr.DB;
using Valmebex.Utilities;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// A temporary settings file with its database, remote database, outbox and simulated-logger
	/// folders, and the host stand-in started on them, as a user starts the program.
	/// </summary>
	public sealed class Workspace : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "wmr-test-" + Guid.NewGuid().ToString("N"));
		public HostForm Host;

		public Workspace(string a_strSettings = "")
		{
			Directory.CreateDirectory(Path.Combine(Folder, "loggers"));
			ConfigFile.FileName = Path.Combine(Folder, "PrimeWorks.ini");
			File.WriteAllText(ConfigFile.FileName, "[Database]\nFolder=db\nRemoteFolder=remote\n[SMS]\nEnableSMS=true\nOutbox=outbox.txt\n" +
				"[Logger]\nSimulatedLoggerFolder=loggers\n[Log]\nFile=log.txt\n[Networks]\nVodafone=+447785016005\n" + a_strSettings);
		}

		public HostForm Start()
		{
			Host = new HostForm();
			Host.Show();
			return Host;
		}

		/// <summary>A simulated logger on the serial port.</summary>
		public void Logger(int a_intPort, string a_strContent)
		{
			File.WriteAllText(LoggerFile(a_intPort), "<wmrlogger signal=\"65\">" + a_strContent + "</wmrlogger>");
		}

		public string LoggerFile(int a_intPort)
		{
			return Path.Combine(Folder, "loggers", "wmr-logger-" + a_intPort + ".xml");
		}

		/// <summary>The fields of a settings group in the simulated logger, or null.</summary>
		public string[] LoggerGroup(int a_intPort, string a_strGroup)
		{
			System.Xml.XmlDocument objDoc = new System.Xml.XmlDocument();
			objDoc.Load(LoggerFile(a_intPort));
			System.Xml.XmlNode objGroup = objDoc.SelectSingleNode("/wmrlogger/group[@name='" + a_strGroup + "']");
			return objGroup == null ? null : objGroup.ChildNodes.Cast<System.Xml.XmlNode>().Select(n => n.InnerText).ToArray();
		}

		/// <summary>The texts sent so far, as "number text".</summary>
		public List<string> Outbox
		{
			get
			{
				string strFile = Path.Combine(Folder, "outbox.txt");
				return File.Exists(strFile) ? File.ReadAllLines(strFile).Select(l => string.Join(" ", l.Split('\t').Skip(1))).ToList() : new List<string>();
			}
		}

		/// <summary>A WMR site filed in the database with a config made as the plug-in makes one.</summary>
		public XiLogWMRLoggerConfig Site(string a_strName, string a_strPhoneNumber, Action<XiLogWMRLoggerConfig> a_objEdit = null)
		{
			XiLogWMRLoggerConfig objConfig = null;
			Valmebex.Logger.XiLog.Wmr.UI.WmrDataManager.CreatWMRLoggerConfig(ref objConfig);
			objConfig.SiteName = a_strName;
			objConfig.PhoneNumber = a_strPhoneNumber;
			if (a_objEdit != null)
				a_objEdit(objConfig);
			Host.DataBase.SetConfigData(objConfig, true);
			Host.RefreshSites();
			return objConfig;
		}

		public PWObject FindSite(string a_strName)
		{
			return Host.DataBase.FindObject(a_strName, ObjectType.Site, Host.DataBase.RootPWObject, false);
		}

		public XiLogWMRLoggerConfig Config(string a_strName)
		{
			PWObject objSite = FindSite(a_strName);
			return objSite == null ? null : (XiLogWMRLoggerConfig)Host.DataBase.GetConfigData(objSite, typeof(XiLogWMRLoggerConfig));
		}

		public T Form<T>() where T : Form
		{
			return Host.PlugInForms.OfType<T>().LastOrDefault();
		}

		public void Dispose()
		{
			foreach (Form objForm in new ArrayList(Application.OpenForms))
				((Form)objForm).Dispose();
			if (Host != null)
				Host.Dispose();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// What a user does with the windows: finds controls by name and answers the message boxes and
	/// dialogs that open while an action runs.
	/// </summary>
	public static class Ui
	{
		public static T Find<T>(Control a_objRoot, string a_strName) where T : Control
		{
			foreach (Control objControl in a_objRoot.Controls)
			{
				if (objControl.Name == a_strName && objControl is T)
					return (T)objControl;
				T objFound = Find<T>(objControl, a_strName);
				if (objFound != null)
					return objFound;
			}
			return null;
		}

		public static void Type(Control a_objRoot, string a_strName, string a_strText)
		{
			Find<Control>(a_objRoot, a_strName).Text = a_strText;
		}

		public static void Click(Control a_objRoot, string a_strName)
		{
			Find<Button>(a_objRoot, a_strName).PerformClick();
		}

		/// <summary>
		/// Runs the action; each message box that opens meanwhile (on any thread) is answered with the
		/// next answer (OK when they run out), and any other modal dialog is handed to the dialog
		/// handler. Returns the texts of the message boxes.
		/// </summary>
		public static List<string> Answer(Action a_objAction, params DialogResult[] a_arAnswers)
		{
			return Answer(a_objAction, null, a_arAnswers);
		}

		public static List<string> Answer(Action a_objAction, Action<Form> a_objDialog, params DialogResult[] a_arAnswers)
		{
			List<string> arTexts = new List<string>();
			Queue<DialogResult> objAnswers = new Queue<DialogResult>(a_arAnswers);
			List<Form> arHandled = new List<Form>();
			Timer objTimer = new Timer();
			objTimer.Interval = 50;
			objTimer.Tick += delegate
			{
				foreach (Form objForm in new ArrayList(Application.OpenForms))
				{
					if (arHandled.Contains(objForm) || !objForm.Visible)
						continue;
					if (objForm.GetType().Name == "MessageBoxForm")
					{
						arHandled.Add(objForm);
						arTexts.Add((string)objForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm));
						objForm.DialogResult = objAnswers.Count > 0 ? objAnswers.Dequeue() : DialogResult.OK;
					}
					else if (objForm.Modal && a_objDialog != null && !(objForm is ProgressForm))
					{
						arHandled.Add(objForm);
						a_objDialog(objForm);
					}
				}
			};
			objTimer.Start();
			try
			{
				a_objAction();
				for (int i = 0; i < 5; i++)
					Application.DoEvents();
			}
			finally
			{
				objTimer.Dispose();
			}
			return arTexts;
		}
	}
}
