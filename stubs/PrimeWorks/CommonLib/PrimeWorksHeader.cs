// Stand-in for the PrimeWorks host's shared controls (PrimeWorks.CommonLib): the title bar at the top
// of the host's forms (PrimeWorksHeader), a coloured strip holding one label.
using System.Drawing;
using System.Windows.Forms;

namespace PrimeWorks.CommonLib
{
	public class PrimeWorksHeader : Control
	{
		private Label m_lblText;

		public PrimeWorksHeader()
		{
			m_lblText = new Label();
			m_lblText.Dock = DockStyle.Fill;
			m_lblText.BackColor = Color.Transparent;
			m_lblText.Font = new Font(SystemFonts.DefaultFont.FontFamily, 11f, FontStyle.Bold);
			m_lblText.Padding = new Padding(6, 0, 6, 0);
			Controls.Add(m_lblText);

			BackColor = Color.SteelBlue;
			ForeColor = Color.White;
			Size = new Size(300, 28);
		}

		/// <summary>The title shown.</summary>
		public string LabelText
		{
			get { return m_lblText.Text; }
			set { m_lblText.Text = value; }
		}

		/// <summary>Where the title sits in the bar.</summary>
		public ContentAlignment TextAlign
		{
			get { return m_lblText.TextAlign; }
			set { m_lblText.TextAlign = value; }
		}
	}
}
