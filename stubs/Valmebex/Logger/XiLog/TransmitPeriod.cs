// Stand-in for the maker's XiLog logger library (Valmebex.Logger.XiLog): how often a logger sends
// its report texts.
using System.Collections;

namespace Valmebex.Logger.XiLog
{
	/// <summary>
	/// How often a logger sends its report: an item of the list GetUnits gives (Description and
	/// TransmitPeriodEnum for binding).
	/// </summary>
	public class TransmitPeriod
	{
		/// <summary>
		/// Daily: every day at the transmit time. Monthly: on day Day of each month, at the
		/// transmit time.
		/// </summary>
		public enum MessageTransmitTimePeriod
		{
			Daily = 0,
			Monthly = 1
		}

		private MessageTransmitTimePeriod m_enPeriod;

		private TransmitPeriod(MessageTransmitTimePeriod a_enPeriod)
		{
			m_enPeriod = a_enPeriod;
		}

		/// <summary>
		/// The period's name for a list.
		/// </summary>
		public string Description
		{
			get
			{
				switch (m_enPeriod)
				{
					case MessageTransmitTimePeriod.Daily:
						return "Daily";
					case MessageTransmitTimePeriod.Monthly:
						return "Monthly, on the start day";
					default:
						return m_enPeriod.ToString();
				}
			}
		}

		/// <summary>
		/// The period.
		/// </summary>
		public MessageTransmitTimePeriod TransmitPeriodEnum
		{
			get { return m_enPeriod; }
		}

		/// <summary>
		/// Every period, in enum order (a list to bind to).
		/// </summary>
		public static ArrayList GetUnits()
		{
			ArrayList arUnits = new ArrayList();
			arUnits.Add(new TransmitPeriod(MessageTransmitTimePeriod.Daily));
			arUnits.Add(new TransmitPeriod(MessageTransmitTimePeriod.Monthly));
			return arUnits;
		}
	}
}
