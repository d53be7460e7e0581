// Stand-in for the PrimeWorks host's shared dialogs (PrimeWorks.CommonLib): the dialog that lets the
// user choose a site of one logger family from the site database (LoadSiteFrm) and returns the path of
// the chosen site's configuration file.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;

namespace PrimeWorks.CommonLib
{
	public class LoadSiteFrm : Form
	{
		private string m_strLoggerFamily;
		private SiteListView m_lvwSites;
		private Button m_btnOK;
		private Button m_btnCancel;

		/// <param name="a_strLoggerFamily">The family whose sites are offered, e.g. "WMR".</param>
		public LoadSiteFrm(string a_strLoggerFamily)
		{
			m_strLoggerFamily = a_strLoggerFamily;

			Text = "Load Site";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 280);

			m_lvwSites = SiteListView.AddTo(this, out m_btnOK, out m_btnCancel);
			m_btnOK.Click += new EventHandler(m_btnOK_Click);
			m_btnCancel.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Shows the sites of the family held in the database at a_strDataBaseLocation that have a
		/// configuration file. On OK with a site chosen, a_strFilePath is that file's path and the
		/// result is true; on Cancel the result is false and a_strFilePath is unchanged.
		/// </summary>
		public bool GetSite(ref string a_strFilePath, string a_strDataBaseLocation)
		{
			DataBase objDataBase = new DataBase(a_strDataBaseLocation);
			ArrayList arSites = new ArrayList();
			foreach (PWObject objSite in objDataBase.Manager.LookUpFamilySites(m_strLoggerFamily))
			{
				if (File.Exists(objDataBase.GetConfigFilePath(objSite)))
					arSites.Add(objSite);
			}
			m_lvwSites.Fill(arSites);

			if (ShowDialog() == DialogResult.OK && m_lvwSites.SelectedSite != null)
			{
				a_strFilePath = objDataBase.GetConfigFilePath(m_lvwSites.SelectedSite);
				return true;
			}
			return false;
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
			if (m_lvwSites.SelectedSite == null)
			{
				MessageBox.Show(this, "Please choose a site.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}

	/// <summary>
	/// A list of sites with their phone numbers, one chosen at a time.
	/// </summary>
	internal class SiteListView : ListView
	{
		public SiteListView()
		{
			View = View.Details;
			FullRowSelect = true;
			MultiSelect = false;
			HideSelection = false;
			Columns.Add("Site", 180);
			Columns.Add("Phone number", 140);
		}

		/// <summary>
		/// Lays out a site chooser on the dialog: the list above, OK and Cancel below (OK is the
		/// accept button and a double-click presses it, Cancel the cancel button). The caller
		/// wires what the buttons do.
		/// </summary>
		public static SiteListView AddTo(Form a_frmDialog, out Button a_btnOK, out Button a_btnCancel)
		{
			SiteListView objList = new SiteListView();
			objList.Name = "lvwSites";
			objList.Location = new Point(8, 8);
			objList.Size = new Size(344, 228);
			objList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			Button btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.Location = new Point(196, 246);
			btnOK.Size = new Size(75, 25);
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			objList.DoubleClick += delegate { btnOK.PerformClick(); };

			a_btnCancel = new Button();
			a_btnCancel.Name = "btnCancel";
			a_btnCancel.Text = "Cancel";
			a_btnCancel.Location = new Point(277, 246);
			a_btnCancel.Size = new Size(75, 25);
			a_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			a_frmDialog.Controls.Add(objList);
			a_frmDialog.Controls.Add(btnOK);
			a_frmDialog.Controls.Add(a_btnCancel);
			a_frmDialog.AcceptButton = btnOK;
			a_frmDialog.CancelButton = a_btnCancel;
			a_btnOK = btnOK;
			return objList;
		}

		/// <summary>
		/// Lists the sites. A site with no number of its own (a virtual site) shows its main site's.
		/// </summary>
		public void Fill(ArrayList a_arSites)
		{
			Items.Clear();
			if (a_arSites == null)
				return;
			foreach (object objItem in a_arSites)
			{
				PWObject objSite = objItem as PWObject;
				if (objSite == null)
					continue;
				ListViewItem objListItem = new ListViewItem(new string[] { objSite.Name, GetPhoneNumber(objSite) });
				objListItem.Tag = objSite;
				Items.Add(objListItem);
			}
		}

		public PWObject SelectedSite
		{
			get { return SelectedItems.Count > 0 ? SelectedItems[0].Tag as PWObject : null; }
		}

		public bool SelectSite(string a_strSiteName)
		{
			foreach (ListViewItem objItem in Items)
			{
				if (((PWObject)objItem.Tag).Name == a_strSiteName)
				{
					objItem.Selected = true;
					objItem.Focused = true;
					return true;
				}
			}
			return false;
		}

		public static string GetPhoneNumber(PWObject a_objSite)
		{
			if (a_objSite.PhoneNumber != "")
				return a_objSite.PhoneNumber;
			return a_objSite.GetAssociatedSite().PhoneNumber;
		}
	}
}
