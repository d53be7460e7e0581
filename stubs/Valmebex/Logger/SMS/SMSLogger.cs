// Stand-in for the maker's logger library (Valmebex.Logger.SMS): the base of loggers reached by
// text message. Texts out are raised through OnSendSMS; the host's SMS service sends them.
namespace Valmebex.Logger.SMS
{
	/// <summary>
	/// A logger reached by text message. The texts it sends are raised through OnSendSMS, and the
	/// subscriber (the SMS service) delivers them.
	/// </summary>
	public class SMSLogger
	{
		/// <summary>
		/// A text to send to a phone number.
		/// </summary>
		public delegate void SendSMSMessage(string msg, string phoneNumber);

		/// <summary>
		/// Raised for every text the logger sends.
		/// </summary>
		public event SendSMSMessage OnSendSMS;

		protected SMSLogger()
		{
		}

		/// <summary>
		/// Raises OnSendSMS with the text and number. False (nothing raised) when there is no
		/// number or nobody subscribed.
		/// </summary>
		protected bool SendSMS(string a_strMessage, string a_strPhoneNumber)
		{
			SendSMSMessage objHandler = OnSendSMS;
			if (objHandler == null || string.IsNullOrEmpty(a_strPhoneNumber) || a_strPhoneNumber.Trim().Length == 0)
				return false;
			objHandler(a_strMessage, a_strPhoneNumber);
			return true;
		}
	}
}
