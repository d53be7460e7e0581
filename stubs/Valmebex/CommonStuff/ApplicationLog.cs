// Stand-in for the maker's common library (Valmebex.CommonStuff): the application log.
// Lines go to the file named by [Log] File in the settings file (default PrimeWorks.log, taken
// from the settings file's folder when relative).
using System;
using System.Globalization;
using System.IO;
using Valmebex.Utilities;

namespace Valmebex.CommonStuff
{
	/// <summary>
	/// Appends timestamped lines to the application's log file.
	/// </summary>
	public class ApplicationLog
	{
		private static readonly ApplicationLog m_objInstance = new ApplicationLog();
		private readonly object m_objLock = new object();

		private ApplicationLog()
		{
		}

		/// <summary>
		/// The one instance.
		/// </summary>
		public static ApplicationLog Instance
		{
			get { return m_objInstance; }
		}

		/// <summary>
		/// Appends "yyyy-MM-dd HH:mm:ss ERROR message" to the log file. A log that cannot be
		/// written is left alone: logging never throws.
		/// </summary>
		public void Error(string a_strMessage)
		{
			string strLine = string.Format("{0} ERROR {1}",
				DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
				(a_strMessage ?? "").Replace("\r", " ").Replace("\n", " "));
			try
			{
				string strFile = ConfigFile.ResolvePath(new ConfigFile().GetString("Log", "File", "PrimeWorks.log"));
				lock (m_objLock)
				{
					string strFolder = Path.GetDirectoryName(strFile);
					if (!string.IsNullOrEmpty(strFolder) && !Directory.Exists(strFolder))
						Directory.CreateDirectory(strFolder);
					File.AppendAllText(strFile, strLine + Environment.NewLine);
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}
	}
}
