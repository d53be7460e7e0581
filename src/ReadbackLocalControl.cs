/*
 * Provides a date-range panel for local readback, with a choice between reading all data and
 * reading only a selected range. The end date starts at yesterday, which is also its maximum, and
 * the start date starts one month earlier. The start date's maximum is kept one day before the end
 * date, both in the constructor and whenever the end date changes. ReadbackForm reads ReadAll and
 * the dates through GetStartEndDate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Valmebex.Logger.XiLog.Wmr.UI
{
	/// <summary>
	/// Summary description for ReadbackLocalControl.
	/// </summary>
	public class ReadbackLocalControl : System.Windows.Forms.UserControl
	{
		#region controls local
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label m_lblStartDate;
		private System.Windows.Forms.Label m_lblEndDate;
		private System.Windows.Forms.DateTimePicker m_dtpEndDate;
		private System.Windows.Forms.RadioButton radioReadAll;
		private System.Windows.Forms.RadioButton radioSelectedData;
		private System.Windows.Forms.DateTimePicker m_dtpStartDate;
		#endregion local controls

		#region properties
		#endregion

		

		

		/// <summary>
		/// read all data in the logger periphery
		/// </summary>
		public	bool ReadAll
		{
			// Defaults to true, because the Read all button is checked when the control is
			// created.
			get {return radioReadAll.Checked;}
		}


		#region designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadbackLocalControl));
			this.m_lblStartDate = new System.Windows.Forms.Label();
			this.m_lblEndDate = new System.Windows.Forms.Label();
			this.m_dtpStartDate = new System.Windows.Forms.DateTimePicker();
			this.m_dtpEndDate = new System.Windows.Forms.DateTimePicker();
			this.radioReadAll = new System.Windows.Forms.RadioButton();
			this.radioSelectedData = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// m_lblStartDate
			// 
			this.m_lblStartDate.AccessibleDescription = null;
			this.m_lblStartDate.AccessibleName = null;
			resources.ApplyResources(this.m_lblStartDate, "m_lblStartDate");
			this.m_lblStartDate.Font = null;
			this.m_lblStartDate.Name = "m_lblStartDate";
			// 
			// m_lblEndDate
			// 
			this.m_lblEndDate.AccessibleDescription = null;
			this.m_lblEndDate.AccessibleName = null;
			resources.ApplyResources(this.m_lblEndDate, "m_lblEndDate");
			this.m_lblEndDate.Font = null;
			this.m_lblEndDate.Name = "m_lblEndDate";
			// 
			// m_dtpStartDate
			// 
			this.m_dtpStartDate.AccessibleDescription = null;
			this.m_dtpStartDate.AccessibleName = null;
			resources.ApplyResources(this.m_dtpStartDate, "m_dtpStartDate");
			this.m_dtpStartDate.BackgroundImage = null;
			this.m_dtpStartDate.CalendarFont = null;
			this.m_dtpStartDate.CustomFormat = null;
			this.m_dtpStartDate.Font = null;
			this.m_dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.m_dtpStartDate.Name = "m_dtpStartDate";
			// 
			// m_dtpEndDate
			// 
			this.m_dtpEndDate.AccessibleDescription = null;
			this.m_dtpEndDate.AccessibleName = null;
			resources.ApplyResources(this.m_dtpEndDate, "m_dtpEndDate");
			this.m_dtpEndDate.BackgroundImage = null;
			this.m_dtpEndDate.CalendarFont = null;
			this.m_dtpEndDate.CustomFormat = null;
			this.m_dtpEndDate.Font = null;
			this.m_dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.m_dtpEndDate.Name = "m_dtpEndDate";
			this.m_dtpEndDate.ValueChanged += new System.EventHandler(this.m_dtpEndDate_ValueChanged);
			// 
			// radioReadAll
			// 
			this.radioReadAll.AccessibleDescription = null;
			this.radioReadAll.AccessibleName = null;
			resources.ApplyResources(this.radioReadAll, "radioReadAll");
			this.radioReadAll.BackgroundImage = null;
			this.radioReadAll.Checked = true;
			this.radioReadAll.Font = null;
			this.radioReadAll.Name = "radioReadAll";
			this.radioReadAll.TabStop = true;
			this.radioReadAll.CheckedChanged += new System.EventHandler(this.radioReadAll_CheckedChanged);
			// 
			// radioSelectedData
			// 
			this.radioSelectedData.AccessibleDescription = null;
			this.radioSelectedData.AccessibleName = null;
			resources.ApplyResources(this.radioSelectedData, "radioSelectedData");
			this.radioSelectedData.BackgroundImage = null;
			this.radioSelectedData.Font = null;
			this.radioSelectedData.Name = "radioSelectedData";
			this.radioSelectedData.CheckedChanged += new System.EventHandler(this.radioSelectedData_CheckedChanged);
			// 
			// ReadbackLocalControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.radioSelectedData);
			this.Controls.Add(this.radioReadAll);
			this.Controls.Add(this.m_dtpStartDate);
			this.Controls.Add(this.m_dtpEndDate);
			this.Controls.Add(this.m_lblEndDate);
			this.Controls.Add(this.m_lblStartDate);
			this.Font = null;
			this.Name = "ReadbackLocalControl";
			this.ResumeLayout(false);
		}
		#endregion

		#region class overides
		public ReadbackLocalControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// For example, on 15 June the end date becomes 14 June, which is also its maximum, and
			// the start date becomes 14 May with a maximum of 13 June.
			m_dtpEndDate.Value = DateTime.Now.AddDays(-1);
			m_dtpEndDate.MaxDate = m_dtpEndDate.Value;
			m_dtpStartDate.Value = m_dtpEndDate.Value.AddMonths(-1);
			m_dtpStartDate.MaxDate = m_dtpEndDate.Value.AddDays(-1);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion


		#region local methods

		/// <summary>
		/// Ge the start and end date that the user has selected on the control
		/// </summary>
		/// <param name="a_dtStartDate">the start date the user has selected</param>
		/// <param name="a_dtEndDate">the end date the user has selected</param>
		/// <returns></returns>
		public bool GetStartEndDate(ref DateTime a_dtStartDate, ref DateTime a_dtEndDate)
		{
			bool bRtnValue = false;
			// The comparison uses full date-time values; when start is after end, the ref
			// arguments keep their incoming values and false is returned.
			if (m_dtpStartDate.Value <= m_dtpEndDate.Value)
			{
				a_dtStartDate = m_dtpStartDate.Value;
				a_dtEndDate = m_dtpEndDate.Value;
				bRtnValue = true;
			}
			else
			{
				resourceManager.GetString("srStartTimeError");
			}
			return bRtnValue;
		}
		#endregion
        private static System.Resources.ResourceManager resourceManager
            = new System.Resources.ResourceManager(
                "XiLog.Wmr.UI.Languages.Language",
                System.Reflection.Assembly.GetExecutingAssembly());
		private void m_dtpEndDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps the start date at least one day before the end date whenever the end date
			// changes.
			m_dtpStartDate.MaxDate = m_dtpEndDate.Value.AddDays(-1);
		}

		private void radioReadAll_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both radio handlers fire when the selection switches, so each acts only for the
			// button that became checked.
			if (radioReadAll.Checked == true)
			{
				// Disables the pickers and their labels, because reading all data needs no range.
				m_dtpEndDate.Enabled = m_dtpStartDate.Enabled = m_lblEndDate.Enabled = m_lblStartDate.Enabled = !radioReadAll.Checked;
			}
		}

		private void radioSelectedData_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioSelectedData.Checked == true)
			{
				// Enables the pickers and their labels so that a range can be chosen.
				m_dtpEndDate.Enabled = m_dtpStartDate.Enabled = m_lblEndDate.Enabled = m_lblStartDate.Enabled = radioSelectedData.Checked;
			}
		}


	}
}
