using System;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace Galsator.Common.Helpers
{
    /// <summary>
    /// Paths and error reporting shared by both libraries. Every message is logged before it is
    /// shown, so a log holds each one the user saw.
    /// </summary>
    public class Global
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Global));

        /// <summary>
        /// The user's temp folder. It ends in a separator, so names are appended directly.
        /// </summary>
        public static readonly String WorkingPath = Path.GetTempPath();

        /// <summary>
        /// The help start page, a plain page shipped with Galsator.Common.UI and copied beside the
        /// assemblies.
        /// </summary>
        public static readonly String HELP_LINK_LOCATION = new Uri(Path.Combine(
            Path.GetDirectoryName(typeof(Global).Assembly.Location), "Help", "index.html")).AbsoluteUri;

        /// <summary>
        /// Logs the error and shows nothing, so worker threads and comparers can call it.
        /// </summary>
        public static void HandleError(Exception e)
        {
            log.Error(e.Message, e);
        }

        public static void ShowError(String message)
        {
            ShowError(message, null);
        }

        public static void ShowError(String message, Exception e)
        {
            log.Error(message, e);
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowWarning(String message)
        {
            log.Warn(message);
            MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
