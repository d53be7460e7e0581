// Stand-in for the PrimeWorks host's shared controls (PrimeWorks.CommonLib): key filters for text
// boxes (PWKeyPress). Each returns true when the key must be refused, so the result can go straight
// into KeyPressEventArgs.Handled.
using System.Windows.Forms;

namespace PrimeWorks.CommonLib
{
	public static class PWKeyPress
	{
		/// <summary>
		/// True (refuse) for anything but a digit or a control key (backspace, copy, paste...).
		/// </summary>
		public static bool ValidatePhoneNumber(char a_chrKey)
		{
			return !char.IsDigit(a_chrKey) && !char.IsControl(a_chrKey);
		}

		/// <summary>
		/// True when the key is a copy, cut or paste: Ctrl+C, Ctrl+V, Ctrl+X, Ctrl+Insert,
		/// Shift+Insert or Shift+Delete.
		/// </summary>
		public static bool CopyPasteTextBox(object a_objSender, KeyEventArgs a_objArgs)
		{
			if (a_objArgs.Control && (a_objArgs.KeyCode == Keys.C || a_objArgs.KeyCode == Keys.V
				|| a_objArgs.KeyCode == Keys.X || a_objArgs.KeyCode == Keys.Insert))
				return true;
			return a_objArgs.Shift && (a_objArgs.KeyCode == Keys.Insert || a_objArgs.KeyCode == Keys.Delete);
		}

		/// <summary>
		/// Whole numbers: true (refuse) for anything but a digit or a control key.
		/// </summary>
		public static bool Validate(TextBox a_txtBox, char a_chrKey)
		{
			return !char.IsDigit(a_chrKey) && !char.IsControl(a_chrKey);
		}

		/// <summary>
		/// Numbers: true (refuse) for anything but a digit, a control key, a '-' typed into an empty
		/// box, or - when a_blnAllowDecimal - one '.' (refused when a_strText already holds one).
		/// </summary>
		public static bool Validate(string a_strText, char a_chrKey, bool a_blnAllowDecimal)
		{
			if (char.IsDigit(a_chrKey) || char.IsControl(a_chrKey))
				return false;
			if (a_chrKey == '.')
				return !a_blnAllowDecimal || (a_strText != null && a_strText.IndexOf('.') >= 0);
			if (a_chrKey == '-')
				return !string.IsNullOrEmpty(a_strText);
			return true;
		}
	}
}
