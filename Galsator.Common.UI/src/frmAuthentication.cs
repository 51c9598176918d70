/*
 * Shows the service's /authenticate page in an embedded browser sized to three quarters of the
 * primary screen. Once a loaded page's URL carries an access_token, the token is stored in
 * UserSettings and handed to the office service. The form then closes itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Service;

namespace Galsator.Common.UI
{
    public class frmAuthentication : Form
    {
        private IOfficeService officeService;
        private IContainer components = null;
        private WebBrowser webBrowser1;

        public frmAuthentication(IOfficeService officeService)
        {
            InitializeComponent();
            this.officeService = officeService;
            string authUrl = UserSettings.getInstance().Url + "/authenticate";
            webBrowser1.Url = new Uri(authUrl);
            // set modal window size to a percent of the primary screen
            this.Width = (int)(Screen.PrimaryScreen.Bounds.Width * 0.75);
            this.Height = (int)(Screen.PrimaryScreen.Bounds.Height * 0.75);
        }

        private void webBrowser1_loaded(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string url = webBrowser1.Url.ToString();
            int start = url.IndexOf("access_token");
            if (start > 0)
            {
                // Runs after each page load, and pages without the token are left alone. Adding 13
                // skips "access_token" and the character after it, so ".../#access_token=abc&x=1"
                // yields "abc", and a token at the end of the URL runs to its last character.
                start += 13;
                int end = url.IndexOf("&", start);
                int len = (end < 0 ? url.Length : end) - start;
                webBrowser1.Visible = false;
                dynamic doc = webBrowser1.Document;
                // The browser is hidden and its authentication cache cleared before the token is
                // saved.
                doc.ExecCommand("ClearAuthenticationCache", false, null);

                UserSettings settings = UserSettings.getInstance();
                settings.AccessToken = url.Substring(start, len);
                settings.save(true);
                if(officeService != null)
                {
                  officeService.UpdateSettings(settings.AccessToken, settings.Url, settings.proxyParams);
                }

                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAuthentication));
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new Point(0, 0);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(384, 436);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_loaded);
            // 
            // frmAuthentication
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 436);
            this.Controls.Add(this.webBrowser1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(400, 475);
            this.Name = "frmAuthentication";
            this.Text = "Login";
            this.ResumeLayout(false);
        }
    }
}
