using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.XPath;

namespace JalnoRio.MemoCamCE
{
    public class MCAboutDlg : System.Windows.Forms.Form
    {
        #region Private Members

        /// <summary>
        /// Designer container, disposed in Dispose only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox logo;
		private System.Windows.Forms.Label textApplicationAbout;
		private System.Windows.Forms.Label textApplicationName;
		private System.Windows.Forms.Label textApplicationVersion;

        #endregion


        #region Protected Methods

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion


        #region Auto-generated Windows Form Designer

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MCAboutDlg));
			this.logo = new System.Windows.Forms.PictureBox();
			this.textApplicationAbout = new System.Windows.Forms.Label();
			this.textApplicationName = new System.Windows.Forms.Label();
			this.textApplicationVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// logo
			// 
			this.logo.Image = ((System.Drawing.Image)(resources.GetObject("logo.Image")));
			this.logo.Location = new System.Drawing.Point(18, 0);
			this.logo.Name = "logo";
			this.logo.Size = new System.Drawing.Size(205, 156);
			this.logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// textApplicationAbout
			// 
			this.textApplicationAbout.ForeColor = System.Drawing.SystemColors.Highlight;
			this.textApplicationAbout.Location = new System.Drawing.Point(18, 227);
			this.textApplicationAbout.Name = "textApplicationAbout";
			this.textApplicationAbout.Size = new System.Drawing.Size(205, 61);
			this.textApplicationAbout.Text = "Copyright Text";
			// 
			// textApplicationName
			// 
			this.textApplicationName.ForeColor = System.Drawing.SystemColors.Highlight;
			this.textApplicationName.Location = new System.Drawing.Point(18, 163);
			this.textApplicationName.Name = "textApplicationName";
			this.textApplicationName.Size = new System.Drawing.Size(205, 20);
			this.textApplicationName.Text = "Application Name";
			// 
			// textApplicationVersion
			// 
			this.textApplicationVersion.ForeColor = System.Drawing.SystemColors.Highlight;
			this.textApplicationVersion.Location = new System.Drawing.Point(18, 195);
			this.textApplicationVersion.Name = "textApplicationVersion";
			this.textApplicationVersion.Size = new System.Drawing.Size(205, 20);
			this.textApplicationVersion.Text = "Application Name";
			// 
			// MCAboutDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.textApplicationVersion);
			this.Controls.Add(this.textApplicationName);
			this.Controls.Add(this.textApplicationAbout);
			this.Controls.Add(this.logo);
			this.Name = "MCAboutDlg";
			this.Text = "About";
			this.ResumeLayout(false);
        }
        #endregion


        #region Constructors

        public MCAboutDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            // Must run after InitializeComponent, because the labels it writes to are created
            // there and would otherwise still be null.
            DisplayText();
        }

        #endregion
        #region Private Methods

        private void DisplayText()
        {
            string strVersion = "";
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyName an = asm.GetName();
            strVersion = string.Format("Version:{0}.{1}.{2}", an.Version.Major, an.Version.Minor, an.Version.Build);


			//Update Text
			textApplicationName.Text = "MemoCam PocketPC .NET player";
			textApplicationVersion.Text = strVersion;
			textApplicationAbout.Text = "Copyright © JalnoRio Technologies Ltd 2008.";
        }
        #endregion
    }
}
