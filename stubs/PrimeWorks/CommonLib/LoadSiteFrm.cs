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

			m_lvwSites = new SiteListView();
			m_lvwSites.Name = "lvwSites";
			m_lvwSites.Location = new Point(8, 8);
			m_lvwSites.Size = new Size(344, 228);
			m_lvwSites.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_lvwSites.DoubleClick += delegate { m_btnOK.PerformClick(); };

			m_btnOK = new Button();
			m_btnOK.Name = "btnOK";
			m_btnOK.Text = "OK";
			m_btnOK.Location = new Point(196, 246);
			m_btnOK.Size = new Size(75, 25);
			m_btnOK.Click += new EventHandler(m_btnOK_Click);

			m_btnCancel = new Button();
			m_btnCancel.Name = "btnCancel";
			m_btnCancel.Text = "Cancel";
			m_btnCancel.Location = new Point(277, 246);
			m_btnCancel.Size = new Size(75, 25);
			m_btnCancel.DialogResult = DialogResult.Cancel;

			Controls.Add(m_lvwSites);
			Controls.Add(m_btnOK);
			Controls.Add(m_btnCancel);
			AcceptButton = m_btnOK;
			CancelButton = m_btnCancel;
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
