using System.ComponentModel;
using System.Windows.Forms;
using Galsator.Common.UI.Properties;
using Microsoft.Web.WebView2.WinForms;

namespace Galsator.Common.UI
{
    partial class frmHelpBrowser
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHelpBrowser));
            this.helpBrowsertoolStrip = new System.Windows.Forms.ToolStrip();
            this.helpStripBtnBack = new System.Windows.Forms.ToolStripButton();
            this.helpStripBtnForward = new System.Windows.Forms.ToolStripButton();
            this.helpStripBtnHome = new System.Windows.Forms.ToolStripButton();
            this.helpSplitContainer = new System.Windows.Forms.SplitContainer();
            this.helpBrowser = new WebView2();
            this.helpBrowsertoolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.helpSplitContainer)).BeginInit();
            this.helpSplitContainer.Panel1.SuspendLayout();
            this.helpSplitContainer.Panel2.SuspendLayout();
            this.helpSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.helpBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // helpBrowsertoolStrip
            // 
            this.helpBrowsertoolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpBrowsertoolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.helpBrowsertoolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpStripBtnBack,
            this.helpStripBtnForward,
            this.helpStripBtnHome});
            this.helpBrowsertoolStrip.Location = new System.Drawing.Point(0, 0);
            this.helpBrowsertoolStrip.Name = "helpBrowsertoolStrip";
            this.helpBrowsertoolStrip.Size = new System.Drawing.Size(741, 25);
            this.helpBrowsertoolStrip.TabIndex = 1;
            // 
            // helpStripBtnBack
            // 
            this.helpStripBtnBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpStripBtnBack.Image = global::Galsator.Common.UI.Properties.Resources.arrow_left_active_12;
            this.helpStripBtnBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpStripBtnBack.Margin = new System.Windows.Forms.Padding(0, 1, 15, 2);
            this.helpStripBtnBack.Name = "helpStripBtnBack";
            this.helpStripBtnBack.Size = new System.Drawing.Size(24, 32);
            this.helpStripBtnBack.Text = "Back";
            this.helpStripBtnBack.Click += new System.EventHandler(this.helpStripBtnBack_Click);
            // 
            // helpStripBtnForward
            // 
            this.helpStripBtnForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpStripBtnForward.Image = global::Galsator.Common.UI.Properties.Resources.arrow_right_active_12;
            this.helpStripBtnForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpStripBtnForward.Margin = new System.Windows.Forms.Padding(0, 1, 15, 2);
            this.helpStripBtnForward.Name = "helpStripBtnForward";
            this.helpStripBtnForward.Size = new System.Drawing.Size(24, 32);
            this.helpStripBtnForward.Text = "helpStripBtnNext";
            this.helpStripBtnForward.ToolTipText = "Forward";
            this.helpStripBtnForward.Click += new System.EventHandler(this.helpStripBtnForward_Click);
            // 
            // helpStripBtnHome
            // 
            this.helpStripBtnHome.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpStripBtnHome.Image = ((System.Drawing.Image)(resources.GetObject("helpStripBtnHome.Image")));
            this.helpStripBtnHome.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpStripBtnHome.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.helpStripBtnHome.Name = "helpStripBtnHome";
            this.helpStripBtnHome.Size = new System.Drawing.Size(24, 25);
            this.helpStripBtnHome.Text = "helpStripBtnHome";
            this.helpStripBtnHome.ToolTipText = "Home";
            this.helpStripBtnHome.Click += new System.EventHandler(this.helpStripBtnHome_Click);
            // 
            // helpSplitContainer
            // 
            this.helpSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.helpSplitContainer.Name = "helpSplitContainer";
            this.helpSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // helpSplitContainer.Panel1
            // 
            this.helpSplitContainer.Panel1.Controls.Add(this.helpBrowsertoolStrip);
            // 
            // helpSplitContainer.Panel2
            // 
            this.helpSplitContainer.Panel2.Controls.Add(this.helpBrowser);
            this.helpSplitContainer.Size = new System.Drawing.Size(741, 499);
            this.helpSplitContainer.SplitterDistance = 25;
            this.helpSplitContainer.TabIndex = 2;
            // 
            // helpBrowser
            // 
            this.helpBrowser.CreationProperties = null;
            this.helpBrowser.DefaultBackgroundColor = System.Drawing.Color.White;
            this.helpBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpBrowser.Location = new System.Drawing.Point(0, 0);
            this.helpBrowser.Margin = new System.Windows.Forms.Padding(2, 200, 2, 2);
            this.helpBrowser.MinimumSize = new System.Drawing.Size(15, 16);
            this.helpBrowser.Name = "helpBrowser";
            this.helpBrowser.Size = new System.Drawing.Size(741, 470);
            this.helpBrowser.TabIndex = 0;
            this.helpBrowser.ZoomFactor = 1D;
            // 
            // frmHelpBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(741, 499);
            this.Controls.Add(this.helpSplitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "frmHelpBrowser";
            this.Text = "Help";
            this.Load += new System.EventHandler(this.helpBrowser_Load);
            this.helpBrowsertoolStrip.ResumeLayout(false);
            this.helpBrowsertoolStrip.PerformLayout();
            this.helpSplitContainer.Panel1.ResumeLayout(false);
            this.helpSplitContainer.Panel1.PerformLayout();
            this.helpSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.helpSplitContainer)).EndInit();
            this.helpSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.helpBrowser)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private ToolStrip helpBrowsertoolStrip;
        private ToolStripButton helpStripBtnBack;
        private ToolStripButton helpStripBtnForward;
        private ToolStripButton helpStripBtnHome;
        private SplitContainer helpSplitContainer;
        private WebView2 helpBrowser;
    }
}
