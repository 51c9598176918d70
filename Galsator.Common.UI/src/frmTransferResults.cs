/*
 * Lists each file transfer result in a grid, one row per file: its name, Success or Failed, and
 * the error message or "N/A" when no exception was recorded.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Galsator.Common.Utility;

namespace Galsator.Common.UI
{
    public partial class frmTransferResults : Form
    {
        public frmTransferResults(List<FileTransferManager.FileTransferResult> TransferResults)
        {
            InitializeComponent();

            foreach (FileTransferManager.FileTransferResult file in TransferResults)
            {
                String result = "";
                if (file.success) result = "Success"; else result = "Failed";

                // Row order matches the designer's columns: file name, result, error.
                String[] row = new String[3];
                row[0] = file.fileName;
                row[1] = result;
                if (file.error == null) row[2] = "N/A"; else row[2] = file.error.Message;

                resultsListView.Items.Add(new ListViewItem(row));
            }
        }
    }
}
