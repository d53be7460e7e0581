// Stand-in for the maker's logger library (Valmebex.Logger): a logger's phone number.
using System.Text;

namespace Valmebex.Logger
{
	/// <summary>
	/// A phone number as a logger or the SMS service gives it, e.g. "+44 (0)7700 900123".
	/// </summary>
	public class PhoneNumber
	{
		private string m_strLocalNumber;

		/// <summary>
		/// a_strNumber as written (null counts as empty).
		/// </summary>
		public PhoneNumber(string a_strNumber)
		{
			m_strLocalNumber = ToLocalNumber(a_strNumber ?? "");
		}

		/// <summary>
		/// The number with spaces and punctuation removed, keeping a leading '+':
		/// "+44 7700-900.123" gives "+447700900123". Letters and digits stay.
		/// </summary>
		public string LocalNumber
		{
			get { return m_strLocalNumber; }
		}

		/// <summary>
		/// LocalNumber.
		/// </summary>
		public override string ToString()
		{
			return m_strLocalNumber;
		}

		/// <summary>
		/// True for a mobile number: an optional leading '+' and then 10 to 15 digits, nothing
		/// else (no spaces).
		/// </summary>
		public static bool VerifyMobileNumber(string a_strNumber)
		{
			if (a_strNumber == null)
				return false;
			int intStart = a_strNumber.StartsWith("+") ? 1 : 0;
			int intDigits = a_strNumber.Length - intStart;
			if (intDigits < 10 || intDigits > 15)
				return false;
			for (int i = intStart; i < a_strNumber.Length; i++)
			{
				if (a_strNumber[i] < '0' || a_strNumber[i] > '9')
					return false;
			}
			return true;
		}

		private static string ToLocalNumber(string a_strNumber)
		{
			StringBuilder objLocal = new StringBuilder();
			string strNumber = a_strNumber.Trim();
			for (int i = 0; i < strNumber.Length; i++)
			{
				char chr = strNumber[i];
				if (chr == '+' && i == 0)
					objLocal.Append(chr);
				else if (char.IsLetterOrDigit(chr))
					objLocal.Append(chr);
			}
			return objLocal.ToString();
		}
	}
}
