using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalnoRio.MemoCamCE
{
    /// <summary>
    /// Dialog that shows name/value pairs as rows of two labels added one at a time.
    /// </summary>
    public class MCEventDetailsDlg : System.Windows.Forms.Form
    {
        #region Private Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        /// <summary>
        /// Holds the top-left of each row's name label; only the last entry is read, to place the
        /// next row below it.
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
        /// <summary>
        /// Each label takes half the form width, so the value column starts at Width / 2; always
        /// returns true.
        /// </summary>
        public bool AddProperty(string name, string value)
        {
            Label label1, label2;
            label1 = new Label();
            label2 = new Label();

            label1.Width = this.Width / 2;
            label2.Width = this.Width / 2;

            label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top;

            label1.Left = 0;
            label1.Top = 0;
            label2.Left = label1.Left + label1.Width;
            label2.Top = 0;

            label1.Text = name;
            label2.Text = value;

            if (pointList.Count > 0)
            {
                // Rows stack by the default label height; the first row sits at Top 0.
                label1.Top = pointList[pointList.Count - 1].Y + label1.Height;
                label2.Top = pointList[pointList.Count - 1].Y + label1.Height;
            }

            pointList.Add(new System.Drawing.Point(label1.Left, label1.Top));

            this.Controls.Add(label1);
            this.Controls.Add(label2);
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
