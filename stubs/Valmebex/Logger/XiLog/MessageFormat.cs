// Stand-in for the maker's XiLog logger library (Valmebex.Logger.XiLog): the report formats a
// logger can send. Every report holds flow rate values, in the report's flow units, one value per
// interval from the report's start time.
using System.Collections;

namespace Valmebex.Logger.XiLog
{
	/// <summary>
	/// A report format: an item of the list GetUnits gives (Description and enMessageFormat for
	/// binding).
	/// </summary>
	public class MessageFormat
	{
		/// <summary>
		/// The report formats, numbered from 1 in list order.
		/// </summary>
		public enum MessageFormatEnum
		{
			/// <summary>Flow rate every 15 minutes.</summary>
			Format1 = 1,
			/// <summary>Flow rate every 30 minutes.</summary>
			Format2,
			/// <summary>Flow rate every hour.</summary>
			Format3,
			/// <summary>Minimum night flow, one value a day.</summary>
			Format4
		}

		private MessageFormatEnum m_enFormat;

		private MessageFormat(MessageFormatEnum a_enFormat)
		{
			m_enFormat = a_enFormat;
		}

		/// <summary>
		/// The format's short description, for a list.
		/// </summary>
		public string Description
		{
			get { return GetDescription(m_enFormat, false); }
		}

		/// <summary>
		/// The format.
		/// </summary>
		public MessageFormatEnum enMessageFormat
		{
			get { return m_enFormat; }
		}

		/// <summary>
		/// Every format, in enum order from Format1 (item i is format i + 1).
		/// </summary>
		public static ArrayList GetUnits()
		{
			ArrayList arUnits = new ArrayList();
			arUnits.Add(new MessageFormat(MessageFormatEnum.Format1));
			arUnits.Add(new MessageFormat(MessageFormatEnum.Format2));
			arUnits.Add(new MessageFormat(MessageFormatEnum.Format3));
			arUnits.Add(new MessageFormat(MessageFormatEnum.Format4));
			return arUnits;
		}

		/// <summary>
		/// What the report holds: a short name, or (a_blnLong) a sentence. A number that is no
		/// format gives "Format n".
		/// </summary>
		public static string GetDescription(MessageFormatEnum a_enFormat, bool a_blnLong)
		{
			switch (a_enFormat)
			{
				case MessageFormatEnum.Format1:
					return a_blnLong ? "Flow rate every 15 minutes: 96 values for a day of data." : "15 minute flow rate";
				case MessageFormatEnum.Format2:
					return a_blnLong ? "Flow rate every 30 minutes: 48 values for a day of data." : "30 minute flow rate";
				case MessageFormatEnum.Format3:
					return a_blnLong ? "Flow rate every hour: 24 values for a day of data." : "Hourly flow rate";
				case MessageFormatEnum.Format4:
					return a_blnLong ? "Minimum night flow: the lowest flow rate in the night window, one value a day." : "Daily minimum night flow";
				default:
					return "Format " + ((int)a_enFormat).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Minutes between two values of a report of this format (15, 30, 60, or 1440 for one value
		/// a day). A number that is no format gives 0.
		/// </summary>
		public static int GetIntervalMinutes(MessageFormatEnum a_enFormat)
		{
			switch (a_enFormat)
			{
				case MessageFormatEnum.Format1:
					return 15;
				case MessageFormatEnum.Format2:
					return 30;
				case MessageFormatEnum.Format3:
					return 60;
				case MessageFormatEnum.Format4:
					return 24 * 60;
				default:
					return 0;
			}
		}
	}
}
