// Stand-in for the PrimeWorks host's plug-in interface library (PrimeWorks.PlugIn): the menu items a
// plug-in gives the host for its menu bar (PWMenuItem) and for a site's context menu
// (PWContextMenuItem, which tells its handler which site it was opened on).
using System;
using System.Windows.Forms;
using PrimeWorks.CommonData;

namespace PrimeWorks.PlugIn
{
	/// <summary>
	/// A menu item of a plug-in. The host puts it under the menu bar entry named ParentText.
	/// </summary>
	public class PWMenuItem : MenuItem
	{
		private string m_strParentText;

		public PWMenuItem(string a_strText, string a_strParentText, IPlugBI a_objPlugIn) : base(a_strText)
		{
			m_strParentText = a_strParentText;
		}

		/// <summary>The text of the menu this item goes under.</summary>
		public string ParentText { get { return m_strParentText; } }
	}

	public delegate void PWContextMenuClickedEventHandler(object sender, PWContextMenuClickedEventArgs e);

	public class PWContextMenuClickedEventArgs : EventArgs
	{
		private PWObject m_objPWObject;

		public PWContextMenuClickedEventArgs(PWObject a_objPWObject)
		{
			m_objPWObject = a_objPWObject;
		}

		/// <summary>The site the context menu was opened on.</summary>
		public PWObject PWObject { get { return m_objPWObject; } }
	}

	/// <summary>
	/// A context menu item of a plug-in for objects of one type. The host sets Site before it shows
	/// the menu; a click raises the handler with that site.
	/// </summary>
	public class PWContextMenuItem : MenuItem
	{
		private PWContextMenuClickedEventHandler m_objHandler;
		private PWObject m_objSite;

		public PWContextMenuItem(string a_strText, ObjectType a_enObjectType, IPlugBI a_objPlugIn)
			: this(a_strText, a_enObjectType, a_objPlugIn, null)
		{
		}

		public PWContextMenuItem(string a_strText, ObjectType a_enObjectType, IPlugBI a_objPlugIn, PWContextMenuClickedEventHandler a_objHandler)
			: base(a_strText)
		{
			m_objHandler = a_objHandler;
		}

		/// <summary>
		/// The site the menu is shown for. Setting it sets it on the sub-items too. (It hides
		/// Component.Site, the designer's site, which this item never uses.)
		/// </summary>
		public new PWObject Site
		{
			get { return m_objSite; }
			set
			{
				m_objSite = value;
				foreach (MenuItem objItem in MenuItems)
				{
					PWContextMenuItem objContextItem = objItem as PWContextMenuItem;
					if (objContextItem != null)
						objContextItem.Site = value;
				}
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (m_objHandler != null)
				m_objHandler(this, new PWContextMenuClickedEventArgs(m_objSite));
		}
	}
}
