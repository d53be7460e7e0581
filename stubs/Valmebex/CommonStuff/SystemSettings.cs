// Stand-in for the maker's common library (Valmebex.CommonStuff): the system settings.
// The application type comes from the settings file: [Database] Application = Server | Client.
using System;
using Valmebex.Utilities;

namespace Valmebex.CommonStuff
{
	/// <summary>
	/// The program-wide settings, read from the settings file (ConfigFile).
	/// </summary>
	public class SystemSettings
	{
		/// <summary>
		/// How this program stores its data: as the server (its own database) or as a client of a
		/// remote database server.
		/// </summary>
		public enum AppType
		{
			Server,
			Client
		}

		private static readonly SystemSettings m_objInstance = new SystemSettings();

		private SystemSettings()
		{
		}

		/// <summary>
		/// The one instance.
		/// </summary>
		public static SystemSettings Instance
		{
			get { return m_objInstance; }
		}

		/// <summary>
		/// [Database] Application: "Client" gives Client, anything else (or nothing) Server. Read
		/// from the settings file on every call, so a change applies at once.
		/// </summary>
		public AppType Application
		{
			get
			{
				string strValue = new ConfigFile().GetString("Database", "Application", "Server");
				if (string.Equals(strValue, "Client", StringComparison.OrdinalIgnoreCase))
					return AppType.Client;
				return AppType.Server;
			}
		}
	}
}
