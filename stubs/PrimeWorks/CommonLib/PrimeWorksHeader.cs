// Stand-in for the PrimeWorks host's shared controls (PrimeWorks.CommonLib): the title bar at the top
// of the host's forms (PrimeWorksHeader), a coloured strip with one line of title text.
using System.Drawing;
using System.Windows.Forms;

namespace PrimeWorks.CommonLib
{
	public class PrimeWorksHeader : Control
	{
		private string m_strLabelText = "";
		private ContentAlignment m_enTextAlign = ContentAlignment.MiddleLeft;
		private Font m_objTitleFont = new Font(SystemFonts.DefaultFont.FontFamily, 11f, FontStyle.Bold);

		public PrimeWorksHeader()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			BackColor = Color.SteelBlue;
			ForeColor = Color.White;
			Size = new Size(300, 28);
		}

		/// <summary>The title shown.</summary>
		public string LabelText
		{
			get { return m_strLabelText; }
			set { m_strLabelText = value ?? ""; Invalidate(); }
		}

		/// <summary>Where the title sits in the bar.</summary>
		public ContentAlignment TextAlign
		{
			get { return m_enTextAlign; }
			set { m_enTextAlign = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (StringFormat objFormat = new StringFormat(StringFormatFlags.NoWrap))
			using (Brush objBrush = new SolidBrush(ForeColor))
			{
				int intAlign = (int)m_enTextAlign;
				objFormat.LineAlignment = StringAlignment.Center;
				objFormat.Alignment = (intAlign & 0x444) != 0 ? StringAlignment.Far
					: (intAlign & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Near;
				Rectangle objBounds = new Rectangle(6, 0, Width - 12, Height);
				e.Graphics.DrawString(m_strLabelText, m_objTitleFont, objBrush, objBounds, objFormat);
			}
		}
	}
}
