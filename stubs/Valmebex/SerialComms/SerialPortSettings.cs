// Stand-in for the maker's serial comms library (Valmebex.SerialComms): the serial port settings,
// the flags of the settings control, and the serial port of a logger.
using System;

namespace Valmebex.SerialComms
{
	/// <summary>
	/// The settings of one serial port: its number (1 = COM1).
	/// </summary>
	public class SerialPortSettings
	{
		private byte m_bytPort = 1;

		/// <summary>
		/// The port number, 1 for COM1 (default 1).
		/// </summary>
		public byte Port
		{
			get { return m_bytPort; }
			set { m_bytPort = value; }
		}
	}

	/// <summary>
	/// Which optional settings CommsSetupControl shows or enables. This stand-in offers only the
	/// port, so None is the only flag.
	/// </summary>
	[Flags]
	public enum ControlFlags
	{
		None = 0
	}

	/// <summary>
	/// The serial port a logger is reached through, with its settings.
	/// </summary>
	public class WmrSerialPort
	{
		private SerialPortSettings m_objSettings = new SerialPortSettings();

		/// <summary>
		/// The port's settings (Port).
		/// </summary>
		public SerialPortSettings Settings
		{
			get { return m_objSettings; }
		}
	}
}
