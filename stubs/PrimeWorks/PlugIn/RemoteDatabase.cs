// Stand-in for the PrimeWorks host's plug-in interface library (PrimeWorks.PlugIn): the remote
// database a client application saves through and sends its texts through (IRemoteDatabaseServer),
// and what such a server may ask of a registered plug-in (IRemoteDatabaseClient).
using System.Xml;

namespace PrimeWorks.PlugIn
{
	/// <summary>
	/// The remote database server: files site configurations and is the SMS gateway.
	/// </summary>
	public interface IRemoteDatabaseServer
	{
		/// <summary>Sends a text message to a phone number.</summary>
		void SendSMS(string a_strMessage, string a_strPhoneNumber);

		/// <summary>Files a site's configuration (a LoggerConfig.CreateXmlDoc document).</summary>
		bool SaveSite(XmlDocument a_objDoc);

		/// <summary>Registers a plug-in as a client of the server.</summary>
		void Register(IRemoteDatabaseClient a_objClient);
	}

	/// <summary>
	/// A plug-in registered with the remote database server.
	/// </summary>
	public interface IRemoteDatabaseClient
	{
		/// <summary>The logger family the client handles.</summary>
		string LoggerFamily { get; }

		/// <summary>Programs a logger from a site's configuration document.</summary>
		bool Program(XmlDocument a_objDoc, bool a_blnProgramLocal);

		/// <summary>Reads back a logger described by a site's configuration document.</summary>
		bool Readback(XmlDocument a_objDoc, bool a_blnProgramLocal);
	}
}
