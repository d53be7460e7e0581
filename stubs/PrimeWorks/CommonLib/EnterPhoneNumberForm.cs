// Stand-in for the PrimeWorks host's shared dialogs (PrimeWorks.CommonLib): the form in which the user
// chooses the site (and so the phone number) a remote job talks to (EnterPhoneNumberForm). It hands
// the choice back to the plug-in as an "executephonenumber" command with a PhoneNumberReturnObject;
// closing it without a choice sends the command with no site, so the plug-in can restore its menus.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.PlugIn;

namespace PrimeWorks.CommonLib
{
	/// <summary>
	/// The argument of the "executephonenumber" command: the chosen site, or PWobject null when the
	/// user chose none.
	/// </summary>
	public class PhoneNumberReturnObject
	{
		private PWObject m_objPWobject;
		private string m_strSiteName = "";
		private string m_strPhoneNumber = "";
		private int m_intReturnFormID;

		/// <summary>The chosen site; null when none was chosen.</summary>
		public PWObject PWobject
		{
			get { return m_objPWobject; }
			set { m_objPWobject = value; }
		}

		public string SiteName
		{
			get { return m_strSiteName; }
			set { m_strSiteName = value == null ? "" : value; }
		}

		/// <summary>The number to send to (a virtual site's is its main site's).</summary>
		public string PhoneNumber
		{
			get { return m_strPhoneNumber; }
			set { m_strPhoneNumber = value == null ? "" : value; }
		}

		/// <summary>The form ID the plug-in gave the phone number form, handed back as it was.</summary>
		public int ReturnFormID
		{
			get { return m_intReturnFormID; }
			set { m_intReturnFormID = value; }
		}
	}

	public class EnterPhoneNumberForm : Form, IPlugInForm
	{
		public const string EXECUTE_PHONE_NUMBER = "executephonenumber";

		private IPlugBI m_objPlugIn;
		private int m_intReturnFormID;
		private bool m_blnSent;
		private SiteListView m_lvwSites;
		private Button m_btnOK;
		private Button m_btnCancel;

		/// <param name="a_objPlugIn">The plug-in that gets the "executephonenumber" command.</param>
		/// <param name="a_arSites">The sites (PWObject) to choose from.</param>
		/// <param name="a_intReturnFormID">Handed back in the command's ReturnFormID.</param>
		public EnterPhoneNumberForm(IPlugBI a_objPlugIn, ArrayList a_arSites, int a_intReturnFormID)
		{
			m_objPlugIn = a_objPlugIn;
			m_intReturnFormID = a_intReturnFormID;

			Text = "Choose a Site";
			ClientSize = new Size(360, 280);
			MinimizeBox = false;

			m_lvwSites = SiteListView.AddTo(this, out m_btnOK, out m_btnCancel);
			m_lvwSites.Fill(a_arSites);
			m_btnOK.Click += new EventHandler(m_btnOK_Click);
			m_btnCancel.Click += delegate { Close(); };

			FormClosed += new FormClosedEventHandler(EnterPhoneNumberForm_FormClosed);
		}

		/// <summary>
		/// Chooses the listed site of that name (as a click would); false when it is not listed.
		/// </summary>
		public bool SelectSite(string a_strSiteName)
		{
			return m_lvwSites.SelectSite(a_strSiteName);
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			PWObject objSite = m_lvwSites.SelectedSite;
			if (objSite == null)
			{
				MessageBox.Show(this, "Please choose a site.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			PhoneNumberReturnObject objReturn = new PhoneNumberReturnObject();
			objReturn.PWobject = objSite;
			objReturn.SiteName = objSite.Name;
			objReturn.PhoneNumber = SiteListView.GetPhoneNumber(objSite);
			objReturn.ReturnFormID = m_intReturnFormID;
			Send(objReturn);
			Close();
		}

		private void EnterPhoneNumberForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closed without a choice: the plug-in is told so once.
			if (!m_blnSent)
			{
				PhoneNumberReturnObject objReturn = new PhoneNumberReturnObject();
				objReturn.ReturnFormID = m_intReturnFormID;
				Send(objReturn);
			}
		}

		private void Send(PhoneNumberReturnObject a_objReturn)
		{
			m_blnSent = true;
			m_objPlugIn.Exec(new PlugCmd(m_objPlugIn, "", EXECUTE_PHONE_NUMBER, a_objReturn));
		}

		#region IPlugInForm Members
		void IPlugInForm.ApplyProperties(object a_objSender, PlugInPropertiesEventArgs a_objArgs) { }

		IPlugBI IPlugInForm.SourcePlugIn { get { return m_objPlugIn; } }

		bool IPlugInForm.CloseAfterCreate { get { return false; } }

		PWStatusBarPanel[] IPlugInForm.StatusBarPanels { get { return null; } }

		PWToolBar[] IPlugInForm.ToolBars { get { return null; } }

		PWTabPage[] IPlugInForm.PropertyPages { get { return null; } }
		#endregion
	}
}
