// Stand-in for the maker's serial comms library (Valmebex.SerialComms): the serial settings control.
// A label and a choice of port COM1..COM16, bound to a SerialPortSettings.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Valmebex.SerialComms
{
	/// <summary>
	/// Lets the user choose the serial port; the choice goes straight into the SerialPortSettings
	/// given to the constructor, and OnSettingsChanged is raised.
	/// </summary>
	public class CommsSetupControl : UserControl
	{
		/// <summary>
		/// The settings were changed by the user.
		/// </summary>
		public delegate void SettingsChanged();

		/// <summary>
		/// Raised after the user chose another port (not while the control is built).
		/// </summary>
		public event SettingsChanged OnSettingsChanged;

		private const int MAX_PORT = 16;

		private SerialPortSettings m_objSettings;
		private Label m_lblPort;
		private ComboBox m_cmbPort;

		/// <summary>
		/// a_objSettings is shared: the chosen port is written into it. The flags pick optional
		/// settings; this stand-in has none beyond the port.
		/// </summary>
		public CommsSetupControl(SerialPortSettings a_objSettings, ControlFlags a_enShowFlags, ControlFlags a_enEnableFlags)
		{
			m_objSettings = a_objSettings ?? new SerialPortSettings();

			m_lblPort = new Label();
			m_cmbPort = new ComboBox();
			SuspendLayout();

			m_lblPort.Name = "m_lblPort";
			m_lblPort.Text = "Serial port:";
			m_lblPort.Location = new Point(8, 9);
			m_lblPort.Size = new Size(80, 17);

			m_cmbPort.Name = "m_cmbPort";
			m_cmbPort.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cmbPort.Location = new Point(92, 6);
			m_cmbPort.Size = new Size(100, 21);
			for (int i = 1; i <= MAX_PORT; i++)
				m_cmbPort.Items.Add(PortName(i));
			// A port beyond the list (from the settings file) is offered too, so it is not lost.
			if (m_objSettings.Port < 1 || m_objSettings.Port > MAX_PORT)
				m_cmbPort.Items.Add(PortName(m_objSettings.Port));
			m_cmbPort.SelectedItem = PortName(m_objSettings.Port);
			// Wired after the first choice, so building the control raises nothing.
			m_cmbPort.SelectedIndexChanged += new EventHandler(m_cmbPort_SelectedIndexChanged);

			Controls.Add(m_lblPort);
			Controls.Add(m_cmbPort);
			Name = "CommsSetupControl";
			Size = new Size(260, 33);
			ResumeLayout(false);
		}

		/// <summary>
		/// The chosen port (1 = COM1).
		/// </summary>
		public byte Port
		{
			get { return m_objSettings.Port; }
		}

		private static string PortName(int a_intPort)
		{
			return "COM" + a_intPort.ToString(CultureInfo.InvariantCulture);
		}

		private void m_cmbPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			string strPort = m_cmbPort.SelectedItem as string;
			byte bytPort;
			if (strPort == null || !byte.TryParse(strPort.Substring(3), NumberStyles.Integer, CultureInfo.InvariantCulture, out bytPort))
				return;
			if (bytPort == m_objSettings.Port)
				return;
			m_objSettings.Port = bytPort;
			SettingsChanged objHandler = OnSettingsChanged;
			if (objHandler != null)
				objHandler();
		}
	}
}
