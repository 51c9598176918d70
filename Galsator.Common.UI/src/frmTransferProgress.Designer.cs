namespace Galsator.Common.UI
{
   partial class frmTransferProgress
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
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTransferProgress));
            this.overallStatus = new System.Windows.Forms.ProgressBar();
            this.currTransfer = new System.Windows.Forms.Label();
            this.fileName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // overallStatus
            // 
            this.overallStatus.Location = new System.Drawing.Point(12, 89);
            this.overallStatus.Name = "overallStatus";
            this.overallStatus.Size = new System.Drawing.Size(318, 23);
            this.overallStatus.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.overallStatus.TabIndex = 0;
            // 
            // currTransfer
            // 
            this.currTransfer.Location = new System.Drawing.Point(12, 9);
            this.currTransfer.Name = "currTransfer";
            this.currTransfer.Size = new System.Drawing.Size(197, 23);
            this.currTransfer.TabIndex = 1;
            this.currTransfer.Text = "Currently Transferring:";
            // 
            // fileName
            // 
            this.fileName.Location = new System.Drawing.Point(12, 48);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(318, 23);
            this.fileName.TabIndex = 2;
            // 
            // frmTransferProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 121);
            this.Controls.Add(this.fileName);
            this.Controls.Add(this.currTransfer);
            this.Controls.Add(this.overallStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmTransferProgress";
            this.Text = "File Transfer";
            this.ResumeLayout(false);

      }

      #endregion

   }
}
