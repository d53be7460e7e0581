// Stand-in for the PrimeWorks host: the program a user starts. It opens the main window (HostForm),
// which loads the WMR plug-in and does the host's part for it, and no more.
//   Host.exe [settings file]    (default: PrimeWorks.ini beside the program)
using System;
using System.IO;
using System.Windows.Forms;
using Valmebex.Utilities;

namespace PrimeWorks.Host
{
	public static class Program
	{
		/// <summary>
		/// The optional first argument is the settings file (Valmebex.Utilities.ConfigFile.FileName).
		/// </summary>
		[STAThread]
		public static void Main(string[] a_arArgs)
		{
			if (a_arArgs.Length > 0)
				ConfigFile.FileName = Path.GetFullPath(a_arArgs[0]);

			Application.EnableVisualStyles();
			Application.Run(new HostForm());
		}
	}
}
