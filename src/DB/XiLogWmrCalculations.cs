using System;
using PrimeWorks.CommonData;

namespace Valmebex.Logger.XiLog.Wmr.DB
{
	/// <summary>
	/// The WMR calibration sums. FCal is the meter's calibration: the volume in litres of one
	/// meter pulse. DataUnitsType.Factor is the value of one unit in litres per second (flow) or
	/// litres (volume).
	/// </summary>
	public static class XiLogWmrCalculations
	{
		/// <summary>
		/// The flow rate multiplier (FRM): the number that turns pulses per second into flow in
		/// a_enFlowUnits. One pulse per second is a_dblFCal litres per second, which is
		/// a_dblFCal / Factor of the unit.
		/// </summary>
		/// <param name="a_enFlowUnits">The flow rate units.</param>
		/// <param name="a_dblFCal">Litres per pulse.</param>
		public static double CalculateFRMvalue(DataUnitsEnum a_enFlowUnits, double a_dblFCal)
		{
			return a_dblFCal / new DataUnitsType(a_enFlowUnits).Factor;
		}

		/// <summary>
		/// The meter's calibration (litres per pulse) worked back from a flow rate multiplier in
		/// a_enFlowUnits: the inverse of CalculateFRMvalue.
		/// </summary>
		/// <param name="a_dblFRM">The flow rate multiplier.</param>
		/// <param name="a_enFlowUnits">The flow rate units the multiplier was worked out for.</param>
		public static double GetFCal(double a_dblFRM, DataUnitsEnum a_enFlowUnits)
		{
			return a_dblFRM * new DataUnitsType(a_enFlowUnits).Factor;
		}

		/// <summary>
		/// The pulses per unit of the total register (PIR): one unit of a_enTotalUnits is Factor
		/// litres, which is Factor / a_fltFCal pulses. 0 when FCal is 0 (no calibration).
		/// </summary>
		/// <param name="a_enTotalUnits">The flow total units.</param>
		/// <param name="a_fltFCal">Litres per pulse.</param>
		public static double CalculatePIRvalue(DataUnitsEnum a_enTotalUnits, float a_fltFCal)
		{
			if (a_fltFCal == 0f)
				return 0.0;
			return new DataUnitsType(a_enTotalUnits).Factor / a_fltFCal;
		}

		/// <summary>
		/// The flash fire setting shown for a sensor type: on when it is on for a channel the sensor
		/// type uses (channel A for site A, B for site B, either for the dual types); false for no
		/// sensor. SetFlashFire followed by GetFlashFire gives the value set back.
		/// </summary>
		/// <param name="a_enSensor">The sensor type.</param>
		/// <param name="a_blnFlashFireA">Channel A's flash fire flag.</param>
		/// <param name="a_blnFlashFireB">Channel B's flash fire flag.</param>
		public static bool GetFlashFire(WmrSensorType.SensorEnum a_enSensor, bool a_blnFlashFireA, bool a_blnFlashFireB)
		{
			bool blnFlashFire = false;
			if (WmrSensorType.UsesChannel(a_enSensor, 0))
				blnFlashFire |= a_blnFlashFireA;
			if (WmrSensorType.UsesChannel(a_enSensor, 1))
				blnFlashFire |= a_blnFlashFireB;
			return blnFlashFire;
		}

		/// <summary>
		/// Sets flash fire on the channels the config's sensor type uses and clears it on the
		/// others.
		/// </summary>
		/// <param name="a_objConfig">The config; its Channels hold the WMR channels A and B.</param>
		/// <param name="a_blnFlashFire">The setting for the channels in use.</param>
		public static void SetFlashFire(ref XiLogWMRLoggerConfig a_objConfig, bool a_blnFlashFire)
		{
			if (a_objConfig == null)
				return;
			WmrSensorType.SensorEnum enSensor = (WmrSensorType.SensorEnum)a_objConfig.SensorType;
			for (int intChannel = 0; intChannel < a_objConfig.Channels.Count; intChannel++)
			{
				XiLogWMRChannelConfig objChannel = a_objConfig.Channels[intChannel] as XiLogWMRChannelConfig;
				if (objChannel != null)
					objChannel.FlashFire = a_blnFlashFire && WmrSensorType.UsesChannel(enSensor, intChannel);
			}
		}
	}
}
