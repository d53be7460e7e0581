// Stand-in for the maker's general utilities library (Valmebex.Utilities): the settings file.
// One INI-style file holds every setting of the program and of the stand-ins:
// "[Section]" lines, "key=value" lines, and ";" comment lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Valmebex.Utilities
{
	/// <summary>
	/// Reads and writes the one settings file (INI style). Sections and keys are matched without
	/// regard to case; values are trimmed. Every Set writes the file at once.
	/// </summary>
	public class ConfigFile
	{
		private static readonly object m_objFileLock = new object();
		private static string m_strFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrimeWorks.ini");

		private List<string> m_arLines;

		/// <summary>
		/// The settings file. Default: PrimeWorks.ini beside the program.
		/// </summary>
		public static string FileName
		{
			get { return m_strFileName; }
			set { m_strFileName = value; }
		}

		/// <summary>
		/// A path from the settings: a relative path is taken from the folder of FileName, a rooted
		/// path is returned as it is. An empty path gives that folder.
		/// </summary>
		public static string ResolvePath(string a_strPath)
		{
			string strFolder = Path.GetDirectoryName(Path.GetFullPath(FileName));
			if (string.IsNullOrEmpty(a_strPath))
				return strFolder;
			if (Path.IsPathRooted(a_strPath))
				return a_strPath;
			return Path.GetFullPath(Path.Combine(strFolder, a_strPath));
		}

		/// <summary>
		/// Reads FileName afresh; a missing file reads as empty.
		/// </summary>
		public ConfigFile()
		{
			lock (m_objFileLock)
			{
				m_arLines = ReadLines();
			}
		}

		/// <summary>
		/// The value of the key, or a_strDefault when the section or key is missing.
		/// </summary>
		public string GetString(string a_strSection, string a_strKey, string a_strDefault)
		{
			int intLine = FindKey(m_arLines, a_strSection, a_strKey);
			if (intLine < 0)
				return a_strDefault;
			string strLine = m_arLines[intLine];
			return strLine.Substring(strLine.IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// The value as a byte (0 to 255), or a_bytDefault when missing or not a byte.
		/// </summary>
		public byte GetByte(string a_strSection, string a_strKey, byte a_bytDefault)
		{
			byte bytValue;
			string strValue = GetString(a_strSection, a_strKey, null);
			if (strValue != null && byte.TryParse(strValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out bytValue))
				return bytValue;
			return a_bytDefault;
		}

		/// <summary>
		/// The value as a flag ("true"/"false"/"1"/"0"), or a_blnDefault when missing or neither.
		/// </summary>
		public bool GetBool(string a_strSection, string a_strKey, bool a_blnDefault)
		{
			string strValue = GetString(a_strSection, a_strKey, null);
			if (strValue == null)
				return a_blnDefault;
			if (strValue == "1" || string.Equals(strValue, "true", StringComparison.OrdinalIgnoreCase))
				return true;
			if (strValue == "0" || string.Equals(strValue, "false", StringComparison.OrdinalIgnoreCase))
				return false;
			return a_blnDefault;
		}

		/// <summary>
		/// Sets the key (adding the section or key when missing) and writes the file at once. The
		/// file is read again first, so settings written meanwhile by others are kept.
		/// </summary>
		public void SetString(string a_strSection, string a_strKey, string a_strValue)
		{
			if (string.IsNullOrEmpty(a_strSection) || string.IsNullOrEmpty(a_strKey))
				throw new ArgumentException("A setting needs a section and a key.");
			string strValue = (a_strValue ?? "").Replace("\r", " ").Replace("\n", " ");
			string strNewLine = a_strKey + "=" + strValue;

			lock (m_objFileLock)
			{
				List<string> arLines = ReadLines();
				int intLine = FindKey(arLines, a_strSection, a_strKey);
				if (intLine >= 0)
				{
					arLines[intLine] = strNewLine;
				}
				else
				{
					int intSection = FindSection(arLines, a_strSection);
					if (intSection < 0)
					{
						if (arLines.Count > 0 && arLines[arLines.Count - 1].Trim().Length > 0)
							arLines.Add("");
						arLines.Add("[" + a_strSection + "]");
						arLines.Add(strNewLine);
					}
					else
					{
						// After the section's last key line, before any blank lines that end it.
						int intInsert = intSection + 1;
						for (int i = intSection + 1; i < arLines.Count && !IsSectionLine(arLines[i]); i++)
						{
							if (arLines[i].Trim().Length > 0)
								intInsert = i + 1;
						}
						arLines.Insert(intInsert, strNewLine);
					}
				}

				string strFolder = Path.GetDirectoryName(Path.GetFullPath(FileName));
				if (!Directory.Exists(strFolder))
					Directory.CreateDirectory(strFolder);
				File.WriteAllLines(FileName, arLines.ToArray(), new UTF8Encoding(false));
				m_arLines = arLines;
			}
		}

		/// <summary>
		/// Sets the key to the byte's value and writes the file at once.
		/// </summary>
		public void SetByte(string a_strSection, string a_strKey, byte a_bytValue)
		{
			SetString(a_strSection, a_strKey, a_bytValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		private static List<string> ReadLines()
		{
			List<string> arLines = new List<string>();
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
				arLines.AddRange(File.ReadAllLines(FileName));
			return arLines;
		}

		private static bool IsSectionLine(string a_strLine)
		{
			string strLine = a_strLine.Trim();
			return strLine.StartsWith("[") && strLine.EndsWith("]");
		}

		private static int FindSection(List<string> a_arLines, string a_strSection)
		{
			for (int i = 0; i < a_arLines.Count; i++)
			{
				string strLine = a_arLines[i].Trim();
				if (IsSectionLine(strLine) &&
					string.Equals(strLine.Substring(1, strLine.Length - 2).Trim(), a_strSection, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The line index of the key in the section, or -1.
		/// </summary>
		private static int FindKey(List<string> a_arLines, string a_strSection, string a_strKey)
		{
			int intSection = FindSection(a_arLines, a_strSection);
			if (intSection < 0)
				return -1;
			for (int i = intSection + 1; i < a_arLines.Count; i++)
			{
				string strLine = a_arLines[i].Trim();
				if (IsSectionLine(strLine))
					break;
				if (strLine.Length == 0 || strLine.StartsWith(";"))
					continue;
				int intEquals = strLine.IndexOf('=');
				if (intEquals > 0 && string.Equals(strLine.Substring(0, intEquals).Trim(), a_strKey, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}
	}
}
