// Stand-in for the maker's general utilities library (Valmebex.Utilities): the progress dialog.
// A small dialog with a title, a message, a progress bar and a Cancel button. CloseEx closes it
// from any thread, even before ShowDialog has shown it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.Utilities
{
	/// <summary>
	/// A small progress dialog: title, message, progress bar and Cancel (evtCancel).
	/// </summary>
	public class ProgressForm : Form
	{
		/// <summary>
		/// Raised by the Cancel button.
		/// </summary>
		public delegate void Cancel();

		/// <summary>
		/// The user pressed Cancel. With no handler the dialog closes itself; a handler closes it
		/// (CloseEx) when it is ready to.
		/// </summary>
		public event Cancel evtCancel;

		private Label m_lblSubTitle;
		private Label m_lblMessage;
		private ProgressBar m_prgProgress;
		private Button m_btnCancel;

		// Guards the close state, which CloseEx reads from any thread.
		private readonly object m_objCloseLock = new object();
		// Shown has run: the window exists and its message loop runs.
		private bool m_blnShown;
		// CloseEx came before the dialog was shown; it closes as soon as it is.
		private bool m_blnClosePending;
		// The dialog has closed; a later CloseEx does nothing.
		private bool m_blnClosed;
		// The close was asked for by code (CloseEx or Cancel), not by the user.
		private bool m_blnClosingByCode;
		private bool m_blnAllowClose = true;

		/// <summary>
		/// A dialog with a block progress bar.
		/// </summary>
		public ProgressForm() : this(0)
		{
		}

		/// <summary>
		/// a_intStyle is the bar's style: 0 blocks, 1 continuous, 2 marquee (no known end).
		/// Other values give blocks.
		/// </summary>
		public ProgressForm(int a_intStyle)
		{
			InitializeComponent();
			if (Enum.IsDefined(typeof(ProgressBarStyle), a_intStyle))
				m_prgProgress.Style = (ProgressBarStyle)a_intStyle;
		}

		private void InitializeComponent()
		{
			m_lblSubTitle = new Label();
			m_lblMessage = new Label();
			m_prgProgress = new ProgressBar();
			m_btnCancel = new Button();
			SuspendLayout();

			m_lblSubTitle.Name = "m_lblSubTitle";
			m_lblSubTitle.Font = new Font(Control.DefaultFont, FontStyle.Bold);
			m_lblSubTitle.Size = new Size(336, 20);

			m_lblMessage.Name = "m_lblMessage";
			m_lblMessage.Size = new Size(336, 34);

			m_prgProgress.Name = "m_prgProgress";
			m_prgProgress.Minimum = 0;
			m_prgProgress.Maximum = 100;
			m_prgProgress.Size = new Size(336, 20);

			m_btnCancel.Name = "m_btnCancel";
			m_btnCancel.Text = "Cancel";
			m_btnCancel.Size = new Size(80, 25);
			m_btnCancel.Click += new EventHandler(m_btnCancel_Click);

			Controls.Add(m_lblSubTitle);
			Controls.Add(m_lblMessage);
			Controls.Add(m_prgProgress);
			Controls.Add(m_btnCancel);

			Name = "ProgressForm";
			Text = "";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ArrangeControls();
			ResumeLayout(false);
		}

		/// <summary>
		/// Lays the controls out top to bottom; the subtitle takes room only when shown.
		/// </summary>
		private void ArrangeControls()
		{
			int intTop = 12;
			m_lblSubTitle.Location = new Point(12, intTop);
			if (m_lblSubTitle.Visible)
				intTop += m_lblSubTitle.Height + 4;
			m_lblMessage.Location = new Point(12, intTop);
			intTop += m_lblMessage.Height + 4;
			m_prgProgress.Location = new Point(12, intTop);
			intTop += m_prgProgress.Height + 10;
			m_btnCancel.Location = new Point(12 + 336 - m_btnCancel.Width, intTop);
			intTop += m_btnCancel.Height + 12;
			ClientSize = new Size(360, intTop);
		}

		/// <summary>
		/// Shows or hides the bold subtitle (the Title) inside the dialog.
		/// </summary>
		public bool SubTitleOnOff
		{
			get { return m_lblSubTitle.Visible; }
			set
			{
				m_lblSubTitle.Visible = value;
				ArrangeControls();
			}
		}

		/// <summary>
		/// False: the user cannot close the dialog from its title bar (Cancel and CloseEx still can).
		/// </summary>
		public bool AllowClose
		{
			get { return m_blnAllowClose; }
			set { m_blnAllowClose = value; }
		}

		/// <summary>
		/// Enables the Cancel button.
		/// </summary>
		public bool AllowCancel
		{
			get { return m_btnCancel.Enabled; }
			set { m_btnCancel.Enabled = value; }
		}

		/// <summary>
		/// The caption, also shown as the subtitle.
		/// </summary>
		public string Title
		{
			get { return Text; }
			set
			{
				Text = value ?? "";
				m_lblSubTitle.Text = Text;
			}
		}

		/// <summary>
		/// The message above the bar.
		/// </summary>
		public string Message
		{
			get { return m_lblMessage.Text; }
			set { m_lblMessage.Text = value ?? ""; }
		}

		/// <summary>
		/// The bar's value: the number of items done, kept within 0 and ProgressBarMaximum.
		/// </summary>
		public int NoOfItems
		{
			get { return m_prgProgress.Value; }
			set { m_prgProgress.Value = Math.Max(m_prgProgress.Minimum, Math.Min(m_prgProgress.Maximum, value)); }
		}

		/// <summary>
		/// The number of items of a full bar (not below 0).
		/// </summary>
		public int ProgressBarMaximum
		{
			get { return m_prgProgress.Maximum; }
			set
			{
				int intMaximum = Math.Max(m_prgProgress.Minimum, value);
				if (m_prgProgress.Value > intMaximum)
					m_prgProgress.Value = intMaximum;
				m_prgProgress.Maximum = intMaximum;
			}
		}

		/// <summary>
		/// One more item done (the bar stops at its maximum).
		/// </summary>
		public void Increment()
		{
			if (m_prgProgress.Value < m_prgProgress.Maximum)
				m_prgProgress.Value = m_prgProgress.Value + 1;
		}

		/// <summary>
		/// Closes the dialog from any thread. Before the dialog is shown the close is remembered
		/// and done as soon as it is shown; once it has closed, nothing happens.
		/// </summary>
		public void CloseEx()
		{
			lock (m_objCloseLock)
			{
				if (m_blnClosed)
					return;
				if (!m_blnShown)
				{
					m_blnClosePending = true;
					return;
				}
			}

			try
			{
				if (InvokeRequired)
					Invoke(new MethodInvoker(CloseNow));
				else
					CloseNow();
			}
			catch (ObjectDisposedException)
			{
				// Closed and disposed meanwhile: nothing left to close.
			}
			catch (InvalidOperationException)
			{
				// The window went away between the check and the call.
			}
		}

		private void CloseNow()
		{
			lock (m_objCloseLock)
			{
				if (m_blnClosed || IsDisposed)
					return;
			}
			m_blnClosingByCode = true;
			Close();
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			Cancel objHandler = evtCancel;
			if (objHandler != null)
				objHandler();
			else
				CloseNow();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			bool blnClose;
			lock (m_objCloseLock)
			{
				m_blnShown = true;
				m_blnClosed = false;
				blnClose = m_blnClosePending;
				m_blnClosePending = false;
			}
			// Closed once the dialog's own loop runs, so ShowDialog returns normally.
			if (blnClose)
				BeginInvoke(new MethodInvoker(CloseNow));
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!m_blnClosingByCode && !m_blnAllowClose && e.CloseReason == CloseReason.UserClosing)
				e.Cancel = true;
			base.OnFormClosing(e);
			if (e.Cancel)
				m_blnClosingByCode = false;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			lock (m_objCloseLock)
			{
				m_blnClosed = true;
				m_blnShown = false;
				m_blnClosePending = false;
			}
			m_blnClosingByCode = false;
			base.OnFormClosed(e);
		}
	}
}
