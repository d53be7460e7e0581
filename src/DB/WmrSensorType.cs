using System;
using System.Collections;
using System.Reflection;
using System.Resources;

namespace Valmebex.Logger.XiLog.Wmr.DB
{
	/// <summary>
	/// A WMR sensor type: which of the logger's two pulse inputs (channel A, channel B) are used and
	/// how they are filed. The items of GetUnits() are bound to the sensor type combo box of the
	/// Site Details page (DisplayMember "Description", ValueMember "enSensor").
	/// </summary>
	public class WmrSensorType
	{
		private static ResourceManager resourceManager = new ResourceManager("XiLog.Wmr.UI.Languages.Language", Assembly.GetExecutingAssembly());

		/// <summary>
		/// The sensor types. The value is what LoggerConfig.SensorType and the logger's CCD group
		/// hold.
		/// </summary>
		public enum SensorEnum : int
		{
			/// <summary>No meter connected: neither channel is used.</summary>
			sensNoSensor = 0,
			/// <summary>One meter on channel A.</summary>
			sensSiteA = 1,
			/// <summary>One meter on channel B.</summary>
			sensSiteB = 2,
			/// <summary>Two meters, two sites: channel A is the site, channel B its virtual site.</summary>
			sensDualsite = 3,
			/// <summary>Two meters on one site: both channels are used and filed under the site.</summary>
			sensDualsiteOr = 4
		}

		private SensorEnum m_enSensor;

		/// <summary>
		/// A list item for the given sensor type.
		/// </summary>
		private WmrSensorType(SensorEnum a_enSensor)
		{
			m_enSensor = a_enSensor;
		}

		/// <summary>
		/// The sensor type (the combo box's ValueMember).
		/// </summary>
		public SensorEnum enSensor
		{
			get { return m_enSensor; }
		}

		/// <summary>
		/// The sensor type's name as the user reads it, from the string table (the combo box's
		/// DisplayMember).
		/// </summary>
		public string Description
		{
			get
			{
				string strKey;
				switch (m_enSensor)
				{
					case SensorEnum.sensSiteA:
						strKey = "srSensorSiteA";
						break;
					case SensorEnum.sensSiteB:
						strKey = "srSensorSiteB";
						break;
					case SensorEnum.sensDualsite:
						strKey = "srSensorDualSite";
						break;
					case SensorEnum.sensDualsiteOr:
						strKey = "srSensorDualSiteOr";
						break;
					default:
						strKey = "srSensorNone";
						break;
				}
				return resourceManager.GetString(strKey);
			}
		}

		/// <summary>
		/// The five sensor types, in enum order (so list index = enum value).
		/// </summary>
		public static ArrayList GetUnits()
		{
			ArrayList arSensors = new ArrayList();
			foreach (SensorEnum enSensor in new SensorEnum[] { SensorEnum.sensNoSensor, SensorEnum.sensSiteA,
				SensorEnum.sensSiteB, SensorEnum.sensDualsite, SensorEnum.sensDualsiteOr })
			{
				arSensors.Add(new WmrSensorType(enSensor));
			}
			return arSensors;
		}

		/// <summary>
		/// True when the sensor type uses the channel with this index (0 = channel A, 1 = channel B).
		/// </summary>
		internal static bool UsesChannel(SensorEnum a_enSensor, int a_intChannel)
		{
			switch (a_enSensor)
			{
				case SensorEnum.sensSiteA:
					return a_intChannel == 0;
				case SensorEnum.sensSiteB:
					return a_intChannel == 1;
				case SensorEnum.sensDualsite:
				case SensorEnum.sensDualsiteOr:
					return a_intChannel == 0 || a_intChannel == 1;
				default:
					return false;
			}
		}
	}
}
