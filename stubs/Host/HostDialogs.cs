// Stand-in for the PrimeWorks host: its Options dialog (the plug-in's property pages; OK has the
// plug-in apply them) and the "Incoming text" dialog that plays the SMS service receiving a text.
using System;
using System.Drawing;
using System.Windows.Forms;
using PrimeWorks.PlugIn;

namespace PrimeWorks.Host
{
	/// <summary>
	/// The Options dialog: one tab per property page; OK calls the plug-in's ApplyProperties.
	/// </summary>
	public class OptionsForm : Form
	{
		private HostForm m_frmHost;
		private PWTabPage[] m_arPages;
		private TabControl m_tabPages = new TabControl();

		public OptionsForm(HostForm a_frmHost, PWTabPage[] a_arPages)
		{
			m_frmHost = a_frmHost;
			m_arPages = a_arPages == null ? new PWTabPage[0] : a_arPages;
			Text = "Options";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;

			Size objPageSize = new Size(300, 200);
			foreach (PWTabPage objPage in m_arPages)
			{
				TabPage objTab = new TabPage(objPage.Text);
				objTab.AutoScroll = true;
				objPage.Control.Location = new Point(0, 0);
				objTab.Controls.Add(objPage.Control);
				m_tabPages.TabPages.Add(objTab);
				objPageSize = new Size(Math.Max(objPageSize.Width, objPage.Control.Width), Math.Max(objPageSize.Height, objPage.Control.Height));
			}
			m_tabPages.Location = new Point(8, 8);
			m_tabPages.Size = new Size(objPageSize.Width + 16, objPageSize.Height + 36);

			Button btnOk = new Button();
			btnOk.Text = "OK";
			btnOk.Location = new Point(m_tabPages.Right - 160, m_tabPages.Bottom + 8);
			btnOk.Click += delegate { PressOk(); };
			Button btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(m_tabPages.Right - 75, m_tabPages.Bottom + 8);
			btnCancel.DialogResult = DialogResult.Cancel;
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			Controls.Add(m_tabPages);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			ClientSize = new Size(m_tabPages.Right + 8, btnOk.Bottom + 8);

			// The plug-in keeps its page controls: they are taken out before the dialog is disposed.
			FormClosed += delegate
			{
				foreach (TabPage objTab in m_tabPages.TabPages)
					objTab.Controls.Clear();
			};
		}

		/// <summary>The property pages shown.</summary>
		public PWTabPage[] Pages { get { return m_arPages; } }

		/// <summary>
		/// OK: the plug-in applies its properties and the dialog closes.
		/// </summary>
		public void PressOk()
		{
			m_frmHost.ApplyProperties();
			DialogResult = DialogResult.OK;
			Close();
		}
	}

	/// <summary>
	/// "Incoming text": a phone number and a text, handed to the plug-in as the SMS service would.
	/// </summary>
	public class IncomingTextForm : Form
	{
		private HostForm m_frmHost;
		private TextBox m_txtNumber = new TextBox();
		private TextBox m_txtText = new TextBox();

		public IncomingTextForm(HostForm a_frmHost)
		{
			m_frmHost = a_frmHost;
			Text = "Incoming text";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(440, 170);

			Label lblNumber = new Label();
			lblNumber.Text = "From number:";
			lblNumber.Location = new Point(8, 11);
			lblNumber.AutoSize = true;
			m_txtNumber.Location = new Point(100, 8);
			m_txtNumber.Width = 200;
			Label lblText = new Label();
			lblText.Text = "Text:";
			lblText.Location = new Point(8, 40);
			lblText.AutoSize = true;
			m_txtText.Location = new Point(100, 37);
			m_txtText.Size = new Size(330, 90);
			m_txtText.Multiline = true;
			m_txtText.ScrollBars = ScrollBars.Vertical;

			Button btnReceive = new Button();
			btnReceive.Text = "Receive";
			btnReceive.Location = new Point(274, 136);
			btnReceive.Click += delegate
			{
				if (!m_frmHost.ReceiveText(m_txtNumber.Text.Trim(), m_txtText.Text.Trim()))
					MessageBox.Show(this, "The plug-in takes no texts.", Text);
			};
			Button btnClose = new Button();
			btnClose.Text = "Close";
			btnClose.Location = new Point(356, 136);
			btnClose.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { lblNumber, m_txtNumber, lblText, m_txtText, btnReceive, btnClose });
		}
	}
}
