// Stand-in for the PrimeWorks host's plug-in interface library (PrimeWorks.PlugIn): the pieces of the
// host's window a plug-in or its forms fill: Options pages (PWTabPage), tool bars (PWToolBar), status
// bar panels (PWStatusBarPanel) and a progress display in such a panel (PWStatusBarProgressBar).
using System;
using System.Windows.Forms;

namespace PrimeWorks.PlugIn
{
	/// <summary>
	/// A page of the host's Options dialog, holding a plug-in's control.
	/// </summary>
	public class PWTabPage
	{
		private string m_strText;
		private Control m_objControl;

		public PWTabPage(string a_strText, IPlugBI a_objPlugIn, Control a_objControl)
		{
			m_strText = a_strText;
			m_objControl = a_objControl;
		}

		/// <summary>The page's title.</summary>
		public string Text { get { return m_strText; } }

		/// <summary>The control shown on the page.</summary>
		public Control Control { get { return m_objControl; } }
	}

	/// <summary>
	/// A tool bar a plug-in or its form adds to the host's window.
	/// </summary>
	public class PWToolBar : ToolBar
	{
	}

	/// <summary>
	/// A panel a plug-in form adds to the host's status bar.
	/// </summary>
	public class PWStatusBarPanel : StatusBarPanel
	{
	}

	/// <summary>
	/// A progress display in a status bar panel: the panel shows Text followed by the percentage of
	/// Value against the properties' Maximum.
	/// </summary>
	public class PWStatusBarProgressBar
	{
		/// <summary>
		/// The range of a PWStatusBarProgressBar.
		/// </summary>
		public class PWStatusBarProgressBarProperties
		{
			private int m_intMaximum = 100;

			/// <summary>The value shown as 100 % (100 by default).</summary>
			public int Maximum
			{
				get { return m_intMaximum; }
				set { m_intMaximum = value; }
			}
		}

		private PWStatusBarPanel m_objPanel;
		private PWStatusBarProgressBarProperties m_objProperties;
		private int m_intValue;
		private string m_strText = "";

		public PWStatusBarProgressBar(PWStatusBarPanel a_objPanel, out PWStatusBarProgressBarProperties a_objProperties)
		{
			m_objPanel = a_objPanel;
			m_objProperties = new PWStatusBarProgressBarProperties();
			a_objProperties = m_objProperties;
		}

		public int Value
		{
			get { return m_intValue; }
			set
			{
				m_intValue = value;
				ShowInPanel();
			}
		}

		public string Text
		{
			get { return m_strText; }
			set
			{
				m_strText = value == null ? "" : value;
				ShowInPanel();
			}
		}

		private void ShowInPanel()
		{
			string strText = m_strText;
			if (m_intValue > 0)
			{
				int intPercent = m_objProperties.Maximum > 0 ? (int)(100L * m_intValue / m_objProperties.Maximum) : 0;
				strText = (strText + " " + Math.Min(intPercent, 100) + "%").Trim();
			}

			StatusBar objBar = m_objPanel.Parent;
			if (objBar != null && objBar.IsHandleCreated && objBar.InvokeRequired)
				objBar.BeginInvoke(new MethodInvoker(delegate { m_objPanel.Text = strText; }));
			else
				m_objPanel.Text = strText;
		}
	}
}
