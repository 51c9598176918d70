/*
 * Opens the transfer progress, transfer results, sign-in and help forms, and checks what each one
 * shows. The progress form is stepped and closed through its own calls. The results form is read
 * back row by row from its list view. The two browser forms are checked only for their size,
 * docking, buttons and target file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.UI;
using Galsator.Stubs;
using Xunit;
using static Galsator.Common.Utility.FileTransferManager;

namespace Galsator.Tests
{
    public class DialogTests
    {
        [Fact]
        public void TransferProgressStepsAndClosesAtFull()
        {
            // With 40 given here, two updates are expected to leave the bar at 80, and close is
            // expected to fill it to 100.
            frmTransferProgress progress = new frmTransferProgress("Uploading 2 files", FormStartPosition.CenterScreen, 40);
            Assert.True(progress.Visible);
            Assert.Equal("Uploading 2 files", progress.currTransfer.Text);

            // Each update shows only the latest file name, so only the second name is expected
            // below.
            progress.update("memo.docx");
            progress.update("budget.msg");
            Assert.Equal(new[] { "budget.msg", "80" }, new[] { progress.fileName.Text, progress.overallStatus.Value.ToString() });

            progress.close();
            Assert.Equal(100, progress.overallStatus.Value);
            Assert.True(progress.IsDisposed);
        }

        [Fact]
        public void TransferResultsListOneRowAResult()
        {
            // A successful result is expected to show "Success" and its first argument. A failed
            // one shows "Failed" and its exception's message instead.
            using (frmTransferResults results = new frmTransferResults(new List<FileTransferResult>
            {
                new FileTransferResult("N/A", "memo.docx", true, null),
                new FileTransferResult("d2", "budget.msg", false, new IOException("Disk full"))
            }))
            {
                results.Show();
                ListView rows = Dialogs.Find<ListView>(results, "resultsListView");
                Assert.Equal(new[] { "memo.docx Success N/A", "budget.msg Failed Disk full" },
                    rows.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            }
        }

        /// <summary>
        /// Mono has no browser engine: the sign-in page does not load, so only the opening of
        /// the form can be seen here.
        /// </summary>
        [Fact]
        public void SignInOpensOverThreeQuartersOfTheScreen()
        {
            // Gives the sign-in form a server address before the form is built.
            UserSettings.getInstance().Url = "http://localhost:8080/galsator";
            using (frmAuthentication signIn = new frmAuthentication(new InMemoryOfficeService()))
            {
                signIn.Show();
                Assert.Equal("Login", signIn.Text);
                // The expected width is truncated to an int, so a 1920-pixel screen gives 1440.
                Assert.Equal((int)(Screen.PrimaryScreen.Bounds.Width * 0.75), signIn.Width);
                Assert.Equal(DockStyle.Fill, Dialogs.Find<WebBrowser>(signIn, "webBrowser1").Dock);
            }
        }

        /// <summary>
        /// Linux has no WebView2 runtime: the help page does not load and the control cannot
        /// paint, so the form is looked at as it opens: its buttons, and the page it would show.
        /// </summary>
        [Fact]
        public void HelpOpensWithBackForwardAndHome()
        {
            using (frmHelpBrowser help = new frmHelpBrowser())
            {
                help.Show();
                ToolStrip strip = Dialogs.Find<ToolStrip>(help, "helpBrowsertoolStrip");
                Assert.Equal(new[] { "helpStripBtnBack", "helpStripBtnForward", "helpStripBtnHome" }, strip.Items.Cast<ToolStripItem>().Select(i => i.Name));
                Assert.All(strip.Items.Cast<ToolStripItem>(), i => Assert.NotNull(i.Image));
                // Only the help file's presence is checked: HELP_LINK_LOCATION is read as a file
                // URI and turned into a local path.
                Assert.True(File.Exists(new Uri(Global.HELP_LINK_LOCATION).LocalPath));
            }
        }
    }
}
