/*
 * Small progress window for file transfers: the headline constructor shows it at once, each update
 * call advances the bar by Interval and shows the current item, and close fills the bar before
 * closing.
 */
using System.Windows.Forms;
using Galsator.Common.Utility;


namespace Galsator.Common.UI
{
    public partial class frmTransferProgress : System.Windows.Forms.Form
    {
        public System.Windows.Forms.ProgressBar overallStatus;
        public System.Windows.Forms.Label fileName;
        public System.Windows.Forms.Label currTransfer;
        private string headline;
        public int Interval { get; set; }

        public frmTransferProgress(string Headline, FormStartPosition StartPosition, int Interval)
        {
            headline= Headline;
            this.StartPosition = StartPosition;
            this.Interval = Interval;
            InitializeComponent();

            // Shown and repainted inside the constructor so the window appears before the caller
            // starts work that may keep the UI thread busy.
            Show();
            currTransfer.Text = headline;
            Refresh();
        }
        public frmTransferProgress()
        {
            // Leaves Interval at 0, so update then changes only the text.
            InitializeComponent();
        }

        public void update(string currentAction)
        {
            // The bar keeps its default 0–100 range, so Interval 20 fills it after five updates.
            overallStatus.Value += Interval;
            fileName.Text = currentAction;
            fileName.Refresh();
            overallStatus.Refresh();

        }

        public void close()
        {
            overallStatus.Value = 100;
            overallStatus.Refresh();
            Close();
        }

    }

}
