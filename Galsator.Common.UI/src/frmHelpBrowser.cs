/*
 * Shows help pages in a WebView2 browser sized to three quarters of the primary screen, with back,
 * forward and home buttons. On load the browser is bound to an environment whose user data lives
 * in the temp folder, then sent to the help start page, which Home returns to.
 */
using System;
using System.IO;
using System.Windows.Forms;
using log4net;
using Galsator.Common.Helpers;
using Microsoft.Web.WebView2.Core;

namespace Galsator.Common.UI
{
    public partial class frmHelpBrowser : Form
    {

        public frmHelpBrowser()
        {
            InitializeComponent();
            // Example: a 1920×1080 primary screen gives a 1440×810 window; the int casts drop any
            // fraction.
            Width = (int)(Screen.PrimaryScreen.Bounds.Width * 0.75);
            Height = (int)(Screen.PrimaryScreen.Bounds.Height * 0.75);
        }

        private void helpStripBtnBack_Click(object sender, EventArgs e)
        {
            helpBrowser.GoBack();
        }

        private void helpStripBtnForward_Click(object sender, EventArgs e)
        {
            helpBrowser.GoForward();
        }

        private void helpStripBtnHome_Click(object sender, EventArgs e)
        {
            // The control is already bound to its environment, so Home only navigates back to the
            // help start page.
            helpBrowser.Source = new Uri(Global.HELP_LINK_LOCATION, UriKind.Absolute);
        }

        private async void InitWebView()
        {
            String folderLocation = Path.GetTempPath();
            // A null browser folder uses the installed WebView2 runtime, and the temp path holds
            // the user data.
            CoreWebView2Environment webView2Environment = await CoreWebView2Environment.CreateAsync(null, folderLocation);
            await helpBrowser.EnsureCoreWebView2Async(webView2Environment);
            // Source is set only after the core is bound to this environment; setting it earlier
            // would start the control with a default environment.
            helpBrowser.Source = new Uri(Global.HELP_LINK_LOCATION, UriKind.Absolute);
        }

        private void helpBrowser_Load(object sender, EventArgs e)
        {
            // InitWebView returns at its first await, so centring happens while the browser is
            // still initialising.
            InitWebView();
            CenterToScreen();
        }
    }
}
