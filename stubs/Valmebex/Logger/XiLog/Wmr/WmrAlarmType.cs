// Stand-in for the WMR logger (a device) and its comms library: the kinds of alarm a WMR logger
// reports in its alarm texts (ALM), by name.
namespace Valmebex.Logger.XiLog.Wmr
{
	/// <summary>
	/// The alarms a WMR logger reports, and their readable descriptions.
	/// </summary>
	public class WmrAlarmType
	{
		/// <summary>
		/// The alarm kinds, as named in an ALM text. Tamper 1 is the door (lid) switch, tamper 2
		/// the sensor cable. Channel 1 is channel A, channel 2 channel B.
		/// </summary>
		public enum WmrAlarmEnum
		{
			BatteryLowClear,
			TimeClockLossClear,
			SensorLossClear,
			SensorPluggedIn,
			Tamper1Clear,
			Tamper2Clear,
			FlowRateChannel1,
			FlowRateChannel2,
			MinimunFlowRateChannel1,
			MinimumFlowRateChannel2,
			ZeroFlowAlarm
		}

		private WmrAlarmType()
		{
		}

		/// <summary>
		/// A readable description of the alarm, e.g. "Battery OK again".
		/// </summary>
		public static string GetDescription(WmrAlarmEnum a_enAlarm)
		{
			switch (a_enAlarm)
			{
				case WmrAlarmEnum.BatteryLowClear: return "Battery OK again";
				case WmrAlarmEnum.TimeClockLossClear: return "Clock time restored";
				case WmrAlarmEnum.SensorLossClear: return "Sensor found again";
				case WmrAlarmEnum.SensorPluggedIn: return "Sensor plugged in";
				case WmrAlarmEnum.Tamper1Clear: return "Tamper 1 cleared: door closed";
				case WmrAlarmEnum.Tamper2Clear: return "Tamper 2 cleared: sensor cable restored";
				case WmrAlarmEnum.FlowRateChannel1: return "High flow rate on channel A";
				case WmrAlarmEnum.FlowRateChannel2: return "High flow rate on channel B";
				case WmrAlarmEnum.MinimunFlowRateChannel1: return "Low (minimum) flow rate on channel A";
				case WmrAlarmEnum.MinimumFlowRateChannel2: return "Low (minimum) flow rate on channel B";
				case WmrAlarmEnum.ZeroFlowAlarm: return "Zero flow: possible leak";
				default: return a_enAlarm.ToString();
			}
		}
	}
}
