namespace Galsator.Common.UI
{
    partial class frmTransferResults
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.resultsListView = new System.Windows.Forms.ListView();
            this.Result = new System.Windows.Forms.ColumnHeader();
            this.Error = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader FileName = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // resultsListView
            // 
            this.resultsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.resultsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            FileName,
            this.Result,
            this.Error});
            this.resultsListView.FullRowSelect = true;
            this.resultsListView.GridLines = true;
            this.resultsListView.Location = new System.Drawing.Point(12, 12);
            this.resultsListView.MultiSelect = false;
            this.resultsListView.Name = "resultsListView";
            this.resultsListView.Size = new System.Drawing.Size(395, 146);
            this.resultsListView.TabIndex = 0;
            this.resultsListView.UseCompatibleStateImageBehavior = false;
            this.resultsListView.View = System.Windows.Forms.View.Details;
            // 
            // Result
            // 
            this.Result.Text = "Result";
            // 
            // Error
            // 
            this.Error.Text = "Error";
            this.Error.Width = 180;
            // 
            // FileName
            // 
            FileName.Text = "File Name";
            FileName.Width = 150;
            // 
            // frmTransferResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 170);
            this.Controls.Add(this.resultsListView);
            this.Name = "frmTransferResults";
            this.Text = "File Transfer Results";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView resultsListView;
        private System.Windows.Forms.ColumnHeader Result;
        private System.Windows.Forms.ColumnHeader Error;
    }
}
