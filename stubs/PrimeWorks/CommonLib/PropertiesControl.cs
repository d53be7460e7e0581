// Stand-in for the PrimeWorks host's shared controls (PrimeWorks.CommonLib): a property sheet
// (PropertiesControl) with a tree of categories and pages on the left and the selected page on the
// right. A page node's text is the page control's Text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PrimeWorks.CommonLib
{
	public class PropertiesControl : UserControl
	{
		private TreeView m_tvwPages;
		private Splitter m_splSplitter;
		private Panel m_pnlPage;
		private Control m_objSelectedPage;
		private bool m_blnDockFillPages;
		private List<Control> m_arPages = new List<Control>();
		private Dictionary<Control, Size> m_objPageSizes = new Dictionary<Control, Size>();
		private bool m_blnSelecting;

		public PropertiesControl()
		{
			m_pnlPage = new Panel();
			m_pnlPage.Dock = DockStyle.Fill;
			m_pnlPage.AutoScroll = true;

			m_splSplitter = new Splitter();
			m_splSplitter.Dock = DockStyle.Left;

			m_tvwPages = new TreeView();
			m_tvwPages.Dock = DockStyle.Left;
			m_tvwPages.Width = 120;
			m_tvwPages.HideSelection = false;
			m_tvwPages.AfterSelect += new TreeViewEventHandler(m_tvwPages_AfterSelect);

			// The fill panel is added first so that it takes what the tree and splitter leave.
			Controls.Add(m_pnlPage);
			Controls.Add(m_splSplitter);
			Controls.Add(m_tvwPages);
		}

		/// <summary>The width of the tree on the left.</summary>
		public int TreeWidth
		{
			get { return m_tvwPages.Width; }
			set { m_tvwPages.Width = value; }
		}

		/// <summary>True: pages fill the page area. False: pages keep their own size (FitPages grows them).</summary>
		public bool DockFillPages
		{
			get { return m_blnDockFillPages; }
			set
			{
				m_blnDockFillPages = value;
				foreach (Control objPage in m_arPages)
					objPage.Dock = value ? DockStyle.Fill : DockStyle.None;
			}
		}

		/// <summary>
		/// The page shown (null: none). Setting a page that was not added shows it anyway.
		/// </summary>
		public Control SelectedPage
		{
			get { return m_objSelectedPage; }
			set
			{
				m_objSelectedPage = value;
				if (value != null && !m_pnlPage.Controls.Contains(value))
					AddToPageArea(value);
				foreach (Control objPage in m_pnlPage.Controls)
					objPage.Visible = objPage == value;

				TreeNode objNode = value == null ? null : FindNode(m_tvwPages.Nodes, delegate (TreeNode n) { return n.Tag == value; });
				if (objNode != null && m_tvwPages.SelectedNode != objNode)
				{
					m_blnSelecting = true;
					m_tvwPages.SelectedNode = objNode;
					m_blnSelecting = false;
				}
			}
		}

		/// <summary>
		/// Adds a category at the top level of the tree.
		/// </summary>
		public TreeNode AddCategory(string a_strText)
		{
			TreeNode objNode = new TreeNode(a_strText);
			m_tvwPages.Nodes.Add(objNode);
			return objNode;
		}

		/// <summary>
		/// Adds a page under a category (at the top level for null). The node's text follows the
		/// page's Text.
		/// </summary>
		public TreeNode AddPage(TreeNode a_objCategory, Control a_objPage)
		{
			TreeNode objNode = new TreeNode(a_objPage.Text);
			objNode.Tag = a_objPage;
			if (a_objCategory != null)
			{
				a_objCategory.Nodes.Add(objNode);
				a_objCategory.Expand();
			}
			else
			{
				m_tvwPages.Nodes.Add(objNode);
			}
			a_objPage.TextChanged += delegate { objNode.Text = a_objPage.Text; };

			m_arPages.Add(a_objPage);
			if (!m_pnlPage.Controls.Contains(a_objPage))
				AddToPageArea(a_objPage);
			a_objPage.Visible = a_objPage == m_objSelectedPage;
			return objNode;
		}

		/// <summary>The node of the page with that text, or null.</summary>
		public TreeNode GetPageNode(string a_strText)
		{
			return FindNode(m_tvwPages.Nodes, delegate (TreeNode n) { return n.Tag is Control && n.Text == a_strText; });
		}

		/// <summary>The category node with that text, or null.</summary>
		public TreeNode GetCategoryNode(string a_strText)
		{
			return FindNode(m_tvwPages.Nodes, delegate (TreeNode n) { return n.Tag == null && n.Text == a_strText; });
		}

		/// <summary>
		/// Makes every page at least as large as the page area (pages keep their size when larger;
		/// the area then scrolls).
		/// </summary>
		public void FitPages()
		{
			Size objArea = m_pnlPage.ClientSize;
			foreach (Control objPage in m_arPages)
			{
				if (objPage.Dock == DockStyle.Fill)
					continue;
				Size objOwn = m_objPageSizes[objPage];
				objPage.Size = new Size(Math.Max(objOwn.Width, objArea.Width), Math.Max(objOwn.Height, objArea.Height));
			}
		}

		private void AddToPageArea(Control a_objPage)
		{
			if (!m_objPageSizes.ContainsKey(a_objPage))
				m_objPageSizes[a_objPage] = a_objPage.Size;
			a_objPage.Location = new Point(0, 0);
			a_objPage.Dock = m_blnDockFillPages ? DockStyle.Fill : DockStyle.None;
			m_pnlPage.Controls.Add(a_objPage);
		}

		private void m_tvwPages_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (m_blnSelecting || e.Node == null)
				return;
			Control objPage = e.Node.Tag as Control;
			// A category shows its first page.
			if (objPage == null && e.Node.Nodes.Count > 0)
				objPage = e.Node.Nodes[0].Tag as Control;
			if (objPage != null)
				SelectedPage = objPage;
		}

		private static TreeNode FindNode(TreeNodeCollection a_objNodes, Predicate<TreeNode> a_objMatch)
		{
			foreach (TreeNode objNode in a_objNodes)
			{
				if (a_objMatch(objNode))
					return objNode;
				TreeNode objFound = FindNode(objNode.Nodes, a_objMatch);
				if (objFound != null)
					return objFound;
			}
			return null;
		}
	}
}
