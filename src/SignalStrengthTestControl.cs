namespace Valmebex.Logger.XiLog.Wmr.UI
{
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.Resources;
	using System.Windows.Forms;

	/// <summary>
	/// Shows the logger's GSM signal strength: a bar from 0 to 100 %, the percentage and its
	/// rating (very poor to excellent).
	/// </summary>
	public class SignalStrengthTestControl : UserControl
	{
		private static ResourceManager resourceManager = new ResourceManager("XiLog.Wmr.UI.Languages.Language", Assembly.GetExecutingAssembly());

		private Label lblSignalStrength;
		private ProgressBar prgSignalStrength;
		private Label lblPercent;
		private Label lblRating;

		/// <summary>
		/// The control, showing no strength yet.
		/// </summary>
		public SignalStrengthTestControl()
		{
			InitializeComponent();
			lblSignalStrength.Text = resourceManager.GetString("srSignalStrength");
		}

		private void InitializeComponent()
		{
			this.lblSignalStrength = new Label();
			this.prgSignalStrength = new ProgressBar();
			this.lblPercent = new Label();
			this.lblRating = new Label();
			this.SuspendLayout();
			// 
			// lblSignalStrength
			// 
			this.lblSignalStrength.Location = new Point(8, 8);
			this.lblSignalStrength.Name = "lblSignalStrength";
			this.lblSignalStrength.Size = new Size(300, 18);
			this.lblSignalStrength.TabIndex = 0;
			// 
			// prgSignalStrength
			// 
			this.prgSignalStrength.Location = new Point(8, 30);
			this.prgSignalStrength.Minimum = 0;
			this.prgSignalStrength.Maximum = 100;
			this.prgSignalStrength.Name = "prgSignalStrength";
			this.prgSignalStrength.Size = new Size(240, 22);
			this.prgSignalStrength.TabIndex = 1;
			// 
			// lblPercent
			// 
			this.lblPercent.Location = new Point(256, 30);
			this.lblPercent.Name = "lblPercent";
			this.lblPercent.Size = new Size(52, 22);
			this.lblPercent.TabIndex = 2;
			this.lblPercent.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lblRating
			// 
			this.lblRating.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
			this.lblRating.Location = new Point(8, 60);
			this.lblRating.Name = "lblRating";
			this.lblRating.Size = new Size(300, 20);
			this.lblRating.TabIndex = 3;
			// 
			// SignalStrengthTestControl
			// 
			this.Controls.Add(this.lblSignalStrength);
			this.Controls.Add(this.prgSignalStrength);
			this.Controls.Add(this.lblPercent);
			this.Controls.Add(this.lblRating);
			this.Name = "SignalStrengthTestControl";
			this.Size = new Size(316, 88);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows a strength: the bar (values outside 0..100 are shown at the nearest end), the
		/// percentage and its rating.
		/// </summary>
		/// <param name="a_intPercent">The signal strength in percent.</param>
		public void ShowSignalStrength(int a_intPercent)
		{
			prgSignalStrength.Value = Math.Max(prgSignalStrength.Minimum, Math.Min(prgSignalStrength.Maximum, a_intPercent));
			lblPercent.Text = string.Format("{0} %", a_intPercent);
			lblRating.Text = GetSignalStrengthMessage(a_intPercent);
		}

		/// <summary>
		/// The rating of a signal strength, from the string table: below 20 % very poor, below 40 %
		/// poor, below 60 % fair, below 80 % good, else excellent.
		/// </summary>
		/// <param name="a_intPercent">The signal strength in percent.</param>
		public static string GetSignalStrengthMessage(int a_intPercent)
		{
			if (a_intPercent < 20)
				return resourceManager.GetString("srSignalVeryPoor");
			if (a_intPercent < 40)
				return resourceManager.GetString("srSignalPoor");
			if (a_intPercent < 60)
				return resourceManager.GetString("srSignalFair");
			if (a_intPercent < 80)
				return resourceManager.GetString("srSignalGood");
			return resourceManager.GetString("srSignalExcellent");
		}

	}
}
