/*
 * Shows a unit's serial number in a label and takes a name in a text box. The OK button, which is
 * also the form's accept button, closes the dialog with DialogResult.OK, and the caller then reads
 * UnitSerialID and UnitName.
 */
using System.Windows.Forms;

namespace JalnoRio.MemoCamCE
{
	/// <summary>
	/// Dialog that names a unit: shows its serial number and takes the name; OK closes it with
	/// DialogResult.OK.
	/// </summary>
	public class RenameUnitDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label textSerialNumber;
		private System.Windows.Forms.Label serialNumber;
		private System.Windows.Forms.Label textUnitName;
		private System.Windows.Forms.TextBox unitName;
		private System.Windows.Forms.Button okButton;

		private string unitSerialID;

		public RenameUnitDlg(string _unitSerialID)
		{
			InitializeComponent();

			this.unitSerialID = _unitSerialID;
			serialNumber.Text = unitSerialID;
		}

		#region Properties

		public string UnitSerialID
		{
			get { return unitSerialID; }
		}

		/// <summary>
		/// Returns the text box content as typed, even when empty; nothing here checks it.
		/// </summary>
		public string UnitName
		{
			get { return unitName.Text; }
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textSerialNumber = new System.Windows.Forms.Label();
			this.serialNumber = new System.Windows.Forms.Label();
			this.textUnitName = new System.Windows.Forms.Label();
			this.unitName = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textSerialNumber
			// 
			this.textSerialNumber.ForeColor = System.Drawing.SystemColors.Highlight;
			this.textSerialNumber.Location = new System.Drawing.Point(16, 24);
			this.textSerialNumber.Name = "textSerialNumber";
			this.textSerialNumber.Size = new System.Drawing.Size(100, 20);
			this.textSerialNumber.Text = "Serial Number:";
			// 
			// serialNumber
			// 
			this.serialNumber.Location = new System.Drawing.Point(16, 47);
			this.serialNumber.Name = "serialNumber";
			this.serialNumber.Size = new System.Drawing.Size(209, 20);
			// 
			// textUnitName
			// 
			this.textUnitName.ForeColor = System.Drawing.SystemColors.Highlight;
			this.textUnitName.Location = new System.Drawing.Point(16, 91);
			this.textUnitName.Name = "textUnitName";
			this.textUnitName.Size = new System.Drawing.Size(100, 20);
			this.textUnitName.Text = "Unit Name:";
			// 
			// unitName
			// 
			this.unitName.Location = new System.Drawing.Point(16, 114);
			this.unitName.Name = "unitName";
			this.unitName.Size = new System.Drawing.Size(209, 22);
			this.unitName.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(67, 186);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(100, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// RenameUnitDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.unitName);
			this.Controls.Add(this.textUnitName);
			this.Controls.Add(this.serialNumber);
			this.Controls.Add(this.textSerialNumber);
			this.Name = "RenameUnitDlg";
			this.Text = "Rename Unit";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
