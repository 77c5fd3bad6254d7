/*
 * Edits the date range and active flag of the MCFilter passed in by the caller, changing that
 * object in place. The pickers start from the filter's dates. Apply stores the picker values and
 * sets the filter active, Remove Filter clears the active flag, and both set DialogResult to OK
 * before closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace JalnoRio.MemoCamCE
{
	/// <summary>
	/// Summary description for MCFilterDlg.
	/// </summary>
	public class MCFilterDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
		private System.Windows.Forms.DateTimePicker dateTimePickerTo;
		private System.Windows.Forms.Label textFrom;
		private System.Windows.Forms.Label textTo;
		private System.Windows.Forms.Button removeFilter;
		private System.Windows.Forms.Button applyFilter;
		
		private System.ComponentModel.IContainer components;
		private MCFilter mcFilter;
		
		public MCFilterDlg(MCFilter _mcFilter)
		{
			InitializeComponent();

			this.mcFilter = _mcFilter;
			
			UpdateFilter();

		}

		private void UpdateFilter()
		{	
			DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
            // The current culture's short date plus long time, e.g. M/d/yyyy h:mm:ss tt under
            // en-US, so the pickers show seconds.
            String fullShortDateTimeString =  dateTimeFormat.ShortDatePattern + " " + dateTimeFormat.LongTimePattern;
			
			dateTimePickerFrom.CustomFormat = fullShortDateTimeString;
			dateTimePickerTo.CustomFormat = fullShortDateTimeString;

			// DateTimePicker throws if a filter date falls outside the picker's MinDate to MaxDate
			// range.
			dateTimePickerFrom.Value = mcFilter.FilterFrom;
			dateTimePickerTo.Value = mcFilter.FilterTo;

		}

		private void removeFilter_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
			// Because DialogResult is OK, the Closed handler also writes the shown dates back, so
			// the range is kept while the filter goes inactive.
			mcFilter.Active = false;
		}

		private void MCFilterDlg_Closed(object sender, System.EventArgs e)
		{
			// A dialog closed without OK leaves the filter as it was
			if (this.DialogResult != DialogResult.OK)
				return;
			mcFilter.FilterFrom = dateTimePickerFrom.Value;
			mcFilter.FilterTo = dateTimePickerTo.Value;
		}

		private void applyFilter_Click(object sender, System.EventArgs e)
		{
			mcFilter.FilterFrom = dateTimePickerFrom.Value;
			mcFilter.FilterTo = dateTimePickerTo.Value;
			mcFilter.Active = true;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.textFrom = new System.Windows.Forms.Label();
            this.textTo = new System.Windows.Forms.Label();
            this.removeFilter = new System.Windows.Forms.Button();
            this.applyFilter = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.CustomFormat = "";
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(16, 47);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new System.Drawing.Size(209, 22);
            this.dateTimePickerFrom.TabIndex = 1;
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTo.Location = new System.Drawing.Point(16, 114);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new System.Drawing.Size(209, 22);
            this.dateTimePickerTo.TabIndex = 2;
            // 
            // textFrom
            // 
            this.textFrom.ForeColor = System.Drawing.SystemColors.Highlight;
            this.textFrom.Location = new System.Drawing.Point(16, 24);
            this.textFrom.Name = "textFrom";
            this.textFrom.Size = new System.Drawing.Size(100, 20);
            this.textFrom.Text = "From:";
            // 
            // textTo
            // 
            this.textTo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.textTo.Location = new System.Drawing.Point(16, 91);
            this.textTo.Name = "textTo";
            this.textTo.Size = new System.Drawing.Size(100, 20);
            this.textTo.Text = "To:";
            // 
            // removeFilter
            // 
            this.removeFilter.Location = new System.Drawing.Point(67, 241);
            this.removeFilter.Name = "removeFilter";
            this.removeFilter.Size = new System.Drawing.Size(100, 24);
            this.removeFilter.TabIndex = 6;
            this.removeFilter.Text = "Remove Filter";
            this.removeFilter.Click += new System.EventHandler(this.removeFilter_Click);
            // 
            // applyFilter
            // 
            this.applyFilter.Location = new System.Drawing.Point(67, 186);
            this.applyFilter.Name = "applyFilter";
            this.applyFilter.Size = new System.Drawing.Size(100, 24);
            this.applyFilter.TabIndex = 9;
            this.applyFilter.Text = "Apply filter";
            this.applyFilter.Click += new System.EventHandler(this.applyFilter_Click);
            // 
            // MCFilterDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.applyFilter);
            this.Controls.Add(this.removeFilter);
            this.Controls.Add(this.textTo);
            this.Controls.Add(this.textFrom);
            this.Controls.Add(this.dateTimePickerTo);
            this.Controls.Add(this.dateTimePickerFrom);
            this.Name = "MCFilterDlg";
            this.Text = "Date & Time Filter";
            this.Closed += new System.EventHandler(this.MCFilterDlg_Closed);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
