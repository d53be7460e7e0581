using System;
using PrimeWorks.CommonData;

namespace Valmebex.Logger.XiLog.Wmr.DB
{
	/// <summary>
	/// One function a WMR channel logs (flow rate, flow total or minimum night flow), in which
	/// units, on which channel. WmrDataManager.PopulateLoggingFunctionConfiguration fills three of
	/// them per channel.
	/// </summary>
	public class XiLogWMRLoggingFunctionConfig
	{
		private LoggingFunctionEnum m_enLoggingFunction;
		private DataUnitsEnum m_enUnits;
		private string m_strChannel;

		/// <summary>
		/// A logged function of a channel.
		/// </summary>
		/// <param name="a_enLoggingFunction">What is logged.</param>
		/// <param name="a_enUnits">The units it is logged in.</param>
		/// <param name="a_strChannel">The channel's ID ("Channel_A", "Channel_B").</param>
		public XiLogWMRLoggingFunctionConfig(LoggingFunctionEnum a_enLoggingFunction, DataUnitsEnum a_enUnits, string a_strChannel)
		{
			m_enLoggingFunction = a_enLoggingFunction;
			m_enUnits = a_enUnits;
			m_strChannel = a_strChannel;
		}

		/// <summary>What is logged.</summary>
		public LoggingFunctionEnum LoggingFunction
		{
			get { return m_enLoggingFunction; }
			set { m_enLoggingFunction = value; }
		}

		/// <summary>The units it is logged in.</summary>
		public DataUnitsEnum Units
		{
			get { return m_enUnits; }
			set { m_enUnits = value; }
		}

		/// <summary>The channel's ID ("Channel_A", "Channel_B").</summary>
		public string Channel
		{
			get { return m_strChannel; }
			set { m_strChannel = value; }
		}
	}
}
