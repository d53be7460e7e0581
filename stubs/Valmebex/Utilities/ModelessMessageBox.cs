// Stand-in for the maker's general utilities library (Valmebex.Utilities): the message box helper.
using System.Windows.Forms;

namespace Valmebex.Utilities
{
	/// <summary>
	/// Shows a message box and returns the user's answer (System.Windows.Forms.MessageBox).
	/// </summary>
	public static class ModelessMessageBox
	{
		/// <summary>A message with an OK button.</summary>
		public static DialogResult Show(string a_strText)
		{
			return MessageBox.Show(a_strText);
		}

		/// <summary>A message with a caption, buttons and an icon.</summary>
		public static DialogResult Show(string a_strText, string a_strCaption, MessageBoxButtons a_enButtons, MessageBoxIcon a_enIcon)
		{
			return MessageBox.Show(a_strText, a_strCaption, a_enButtons, a_enIcon);
		}

		/// <summary>A message over the owner window, with a caption and buttons.</summary>
		public static DialogResult Show(IWin32Window a_objOwner, string a_strText, string a_strCaption, MessageBoxButtons a_enButtons)
		{
			return MessageBox.Show(a_objOwner, a_strText, a_strCaption, a_enButtons);
		}

		/// <summary>A message over the owner window, with a caption, buttons and an icon.</summary>
		public static DialogResult Show(IWin32Window a_objOwner, string a_strText, string a_strCaption, MessageBoxButtons a_enButtons, MessageBoxIcon a_enIcon)
		{
			return MessageBox.Show(a_objOwner, a_strText, a_strCaption, a_enButtons, a_enIcon);
		}

		/// <summary>A message over the owner window, with a caption, buttons, an icon and the default button.</summary>
		public static DialogResult Show(IWin32Window a_objOwner, string a_strText, string a_strCaption, MessageBoxButtons a_enButtons, MessageBoxIcon a_enIcon, MessageBoxDefaultButton a_enDefaultButton)
		{
			return MessageBox.Show(a_objOwner, a_strText, a_strCaption, a_enButtons, a_enIcon, a_enDefaultButton);
		}
	}
}
