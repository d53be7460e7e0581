// Stand-in for the PrimeWorks host's shared settings (PrimeWorks.CommonLib): whether the application
// may send texts and whether they go over the Internet instead of GSM (SMSProperties), read from the
// [SMS] section of the settings file (EnableSMS, Internet).
using Valmebex.Logger;
using Valmebex.Utilities;

namespace PrimeWorks.CommonLib
{
	public class SMSProperties
	{
		private bool m_blnEnableSMS;
		private bool m_blnInternet;

		/// <summary>
		/// Reads the settings file afresh.
		/// </summary>
		public SMSProperties()
		{
			ConfigFile objConfig = new ConfigFile();
			m_blnEnableSMS = objConfig.GetBool("SMS", "EnableSMS", false);
			m_blnInternet = objConfig.GetBool("SMS", "Internet", false);
		}

		/// <summary>True when remote (SMS or Internet) work is enabled.</summary>
		public bool EnableSMS { get { return m_blnEnableSMS; } }

		/// <summary>True when texts go over the Internet instead of GSM.</summary>
		public bool Internet { get { return m_blnInternet; } }

		/// <summary>
		/// The remote comms type the settings choose: Internet when SMS is enabled over the Internet,
		/// otherwise GSM.
		/// </summary>
		public static CommsType GetCommsType()
		{
			SMSProperties objProperties = new SMSProperties();
			return objProperties.EnableSMS && objProperties.Internet ? CommsType.Internet : CommsType.GSM;
		}
	}
}
