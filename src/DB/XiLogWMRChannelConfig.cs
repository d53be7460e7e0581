using System;
using System.Globalization;
using PrimeWorks.CommonData;

namespace Valmebex.Logger.XiLog.Wmr.DB
{
	/// <summary>
	/// One pulse channel of a WMR logger (ID "Channel_A" or "Channel_B"). Every value is kept
	/// through ChannelConfig, so it is change tracked (e.g. "Channel_A.FRM" among the config's
	/// modified properties) and written to and read from the site's XML.
	/// </summary>
	public class XiLogWMRChannelConfig : ChannelConfig
	{
		/// <summary>
		/// A channel with every value at its default (no calibration yet), accepted as the
		/// baseline.
		/// </summary>
		public XiLogWMRChannelConfig()
		{
			FRM = 0.0;
			PIR = 0.0;
			FlashFire = false;
			MeterFlowIndex = 0;
			FCAL = 0f;
			SensorName = "";
			AcceptChanges();
		}

		/// <summary>
		/// Flow rate multiplier: the number that turns the channel's pulses per second into flow in
		/// the config's flow rate units (XiLogWmrCalculations.CalculateFRMvalue).
		/// </summary>
		public double FRM
		{
			get { return GetValue("FRM", 0.0); }
			set { SetValue("FRM", value); }
		}

		/// <summary>
		/// Pulses per unit of the total register, in the config's flow total units
		/// (XiLogWmrCalculations.CalculatePIRvalue).
		/// </summary>
		public double PIR
		{
			get { return GetValue("PIR", 0.0); }
			set { SetValue("PIR", value); }
		}

		/// <summary>
		/// The channel's flash fire setting (XiLogWmrCalculations.SetFlashFire sets it on the
		/// channels the sensor type uses).
		/// </summary>
		public bool FlashFire
		{
			get { return GetValue("FlashFire", false); }
			set { SetValue("FlashFire", value); }
		}

		/// <summary>
		/// The meter reading (total volume) the channel's register counts on from.
		/// </summary>
		public long MeterFlowIndex
		{
			get { return GetValue("MeterFlowIndex", 0L); }
			set { SetValue("MeterFlowIndex", value); }
		}

		/// <summary>
		/// The meter's calibration: litres per pulse.
		/// </summary>
		public float FCAL
		{
			get { return GetValue("FCAL", 0f); }
			set { SetValue("FCAL", value); }
		}

		/// <summary>
		/// The name of the sensor type the logger reported for this channel.
		/// </summary>
		public string SensorName
		{
			get { return GetValue("SensorName", ""); }
			set { SetValue("SensorName", value); }
		}
	}
}
