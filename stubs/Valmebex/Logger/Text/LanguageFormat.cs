// Stand-in for the maker's logger library (Valmebex.Logger.Text): the formats of texts sent to
// loggers, which must not follow the PC's regional settings.
using System;
using System.Globalization;

namespace Valmebex.Logger.Text
{
	/// <summary>
	/// The culture-free formats used in texts to loggers.
	/// </summary>
	public class LanguageFormat
	{
		private DateTimeFormatInfo m_objDateTimeFormat;

		public LanguageFormat()
		{
			DateTimeFormatInfo objFormat = (DateTimeFormatInfo)CultureInfo.InvariantCulture.DateTimeFormat.Clone();
			objFormat.DateSeparator = "/";
			objFormat.TimeSeparator = ":";
			m_objDateTimeFormat = DateTimeFormatInfo.ReadOnly(objFormat);
		}

		/// <summary>
		/// Date and time format: the invariant culture's, with '/' between date parts and ':'
		/// between time parts, so "dd/MM/yy" always gives e.g. "01/12/26".
		/// </summary>
		public IFormatProvider DateTimeFormat
		{
			get { return m_objDateTimeFormat; }
		}
	}
}
