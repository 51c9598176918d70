/*
 * Shows an invoice's name, in bold, above its id in a small dialog centred on screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galsator.Common.Rest.Model;
using Galsator.Common.Rest.Service;

namespace GalsatorOutlookAddIn
{
    /// <summary>
    /// Shows the name and id of an invoice picked in the search.
    /// </summary>
    public class frmInvoiceSummary : Form
    {
        private Label invoiceName;
        private Label invoiceId;

        public frmInvoiceSummary(IOfficeService officeService, Invoice invoice, Action refresh)
        {
            // The labels exist only after InitializeComponent, so it must run before their text is
            // set.
            InitializeComponent();
            invoiceName.Text = invoice.Name;
            invoiceId.Text = invoice.Id;
        }

        private void InitializeComponent()
        {
            this.invoiceName = new Label();
            this.invoiceId = new Label();
            this.SuspendLayout();
            // 
            // invoiceName
            // 
            this.invoiceName.AutoSize = true;
            this.invoiceName.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.invoiceName.Location = new Point(12, 20);
            this.invoiceName.Name = "invoiceName";
            // 
            // invoiceId
            // 
            this.invoiceId.AutoSize = true;
            this.invoiceId.Location = new Point(12, 52);
            this.invoiceId.Name = "invoiceId";
            // 
            // frmInvoiceSummary
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 90);
            this.Controls.Add(this.invoiceName);
            this.Controls.Add(this.invoiceId);
            this.Name = "frmInvoiceSummary";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Invoice";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
