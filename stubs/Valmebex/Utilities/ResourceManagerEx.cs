// Stand-in for the maker's general utilities library (Valmebex.Utilities): the string table reader.
using System.Reflection;
using System.Resources;

namespace Valmebex.Utilities
{
	/// <summary>
	/// Reads strings from an embedded string table through a System.Resources.ResourceManager.
	/// </summary>
	public class ResourceManagerEx
	{
		private ResourceManager m_objResourceManager;

		/// <summary>
		/// a_strBaseName is the embedded table's name without ".resources",
		/// e.g. "XiLog.Wmr.UI.Languages.Language".
		/// </summary>
		public ResourceManagerEx(string a_strBaseName, Assembly a_objAssembly)
		{
			m_objResourceManager = new ResourceManager(a_strBaseName, a_objAssembly);
		}

		/// <summary>
		/// The string for the key in the current UI culture. A key the table does not hold gives
		/// the key itself, so a missing string shows up as its key instead of an empty text.
		/// </summary>
		public string GetString(string a_strKey)
		{
			string strValue = m_objResourceManager.GetString(a_strKey);
			return strValue ?? a_strKey;
		}
	}
}
