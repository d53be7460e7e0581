/*
 * Loads the water meter reader settings (user name, password, serial port number and three alarm
 * texts) from the "WaterMeterReader" section of a ConfigFile in the constructor, holds them in
 * fields that callers edit through properties, and writes them all back in Save. Both the
 * constructor and Save copy the port number into the caller's ref byte, so the caller's port
 * variable follows the stored value after loading and after a successful save.
 */
using Valmebex.Utilities;


namespace Valmebex.Logger.XiLog.Wmr.UI
{
	public class WmrProperties
	{
		private string m_strUserName = "";
		public string UserName 
		{
			get { return m_strUserName; }
			set { m_strUserName = value; }
		}

		private string m_strPassword = "";
		public string Password
		{
			get {return m_strPassword; }
			set { m_strPassword = value; }
		}

		private byte m_bytCommPort = 1;
		public byte Commport
		{
			get { return m_bytCommPort; }
			set { m_bytCommPort = value; }
		}

		private string m_CableCutAlarmText = "";
		public string CommisionModeAlarmText
		{
			get{return m_CommisionModeAlarmText;}
			set{m_CommisionModeAlarmText = value;}
		}
		private string m_DoorAlarmText = "";
		public string DoorAlarmText
		{
			get{return m_DoorAlarmText;}
			set{m_DoorAlarmText = value;}
		}

		private string m_CommisionModeAlarmText = "";
		public string CableCutAlarmText
		{
			get{return m_CableCutAlarmText;}
			set{m_CableCutAlarmText = value;}
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="a_bytSerialPort"></param>
		public WmrProperties(ref byte a_bytSerialPort)
		{
			// Each read passes the field's initial value as the third argument, for example 1 for
			// CommPort and an empty string for the texts.
			ConfigFile cfgFile = new ConfigFile();
			
			m_strUserName = cfgFile.GetString("WaterMeterReader","UserName",m_strUserName);	
			m_strPassword = cfgFile.GetString("WaterMeterReader","Password",m_strPassword);
			m_bytCommPort = cfgFile.GetByte("WaterMeterReader","CommPort",m_bytCommPort);	
			m_CableCutAlarmText = cfgFile.GetString("WaterMeterReader","CableCutAlarmText",m_CableCutAlarmText);	
			m_DoorAlarmText = cfgFile.GetString("WaterMeterReader","DoorAlarmText",m_DoorAlarmText);
			m_CommisionModeAlarmText = cfgFile.GetString("WaterMeterReader","CommisionModeAlarmText",m_CommisionModeAlarmText);
			// Hands the loaded port back through the ref parameter.
			a_bytSerialPort = m_bytCommPort; 
		}

		/// <summary>
		/// save The properties to the config file
		/// </summary>
		public bool Save(ref byte a_bytSerialPort)
		{
			// Stays false unless every write below completes. Any exception is caught and
			// swallowed, so a failure shows only as a false return; keys written before the
			// failing one stay written, and a_bytSerialPort keeps its old value.
			bool blnStatus = false;
			try
			{
				ConfigFile cfgFile = new ConfigFile();
				
				cfgFile.SetString("WaterMeterReader","UserName",m_strUserName);	
				cfgFile.SetString("WaterMeterReader","Password",m_strPassword);	
				cfgFile.SetByte("WaterMeterReader","CommPort",m_bytCommPort);	
				cfgFile.SetString("WaterMeterReader","CableCutAlarmText",m_CableCutAlarmText);	
				cfgFile.SetString("WaterMeterReader","DoorAlarmText",m_DoorAlarmText);
				cfgFile.SetString("WaterMeterReader","CommisionModeAlarmText",m_CommisionModeAlarmText);
				a_bytSerialPort = m_bytCommPort; 
				blnStatus = true;
			}
			catch
			{
			}
			return blnStatus;
		}
	}
}
