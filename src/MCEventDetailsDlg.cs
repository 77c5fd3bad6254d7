/*
 * Form that shows name/value pairs as rows of label pairs, added one row at a time through
 * AddProperty, with each new row stacked below the previous one using the positions kept in
 * pointList.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalnoRio.MemoCamCE
{
    public class MCEventDetailsDlg : System.Windows.Forms.Form
    {
        #region Private Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        /// <summary>
        /// Top-left corner of each row's name label, in insertion order; only the last entry is
        /// read, to place the next row.
        /// </summary>
        List<System.Drawing.Point> pointList = new List<System.Drawing.Point>();

        #endregion


        #region Constructors

        public MCEventDetailsDlg()
        {
            InitializeComponent();
        }

        #endregion


        #region Public Methods
        public bool AddProperty(string name, string value)
        {
            Label nameLabel, valueLabel;
            nameLabel = new Label();
            valueLabel = new Label();

            // Each label takes half the form width, so the value label starts where the name label
            // ends; a 240-pixel-wide form gives two 120-pixel labels at Left 0 and 120.
            nameLabel.Width = this.Width / 2;
            valueLabel.Width = this.Width / 2;

            nameLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            valueLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;

            nameLabel.Left = 0;
            nameLabel.Top = 0;
            valueLabel.Left = nameLabel.Left + nameLabel.Width;
            valueLabel.Top = 0;

            nameLabel.Text = name;
            valueLabel.Text = value;

            if (pointList.Count > 0)
            {
                // Places the row one label height below the previous row's Top, so with label
                // height h the rows land at 0, h, 2h and so on.
                nameLabel.Top = pointList[pointList.Count - 1].Y + nameLabel.Height;
                valueLabel.Top = pointList[pointList.Count - 1].Y + nameLabel.Height;
            }

            pointList.Add(new System.Drawing.Point(nameLabel.Left, nameLabel.Top));

            this.Controls.Add(nameLabel);
            this.Controls.Add(valueLabel);
            // There is no failing path, so the result is always true.
            return true;
        }
        #endregion


        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Auto-generated Windows Form Designer

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // MCEventDetailsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenu1;
            this.Name = "MCEventDetailsDlg";
            this.Text = "Event Details";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
