/*
 * A borderless form holding only a text box, laid over a document row to rename that document.
 * Enter or loss of focus ends the edit through closeTextBox, which closes without saving when the
 * name is empty or unchanged, shows an error and stays open for illegal characters and overlong or
 * duplicate names, and otherwise renames the file through the office service. The pressEnter and
 * error flags tell textBox1_LostFocus whether that check has already run.
 */
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Exceptions;
using Galsator.Common.Rest.Model;
using Galsator.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Galsator.Common.Rest.Service;
using System.IO;

namespace Galsator.Common.UI
{
    /// <summary>
    /// Inline Editor for a file label (Name)
    /// </summary>
    public class frmLabelEdit : Form
    {
        private string fileName;
        private TreeView tvProject;
        private AbstractDocumentList docListView;
        private FileObject doc;
        private Action<TreeNode> onCompletion;
        private TreeNode selectedNode;
        /// <summary>
        /// Set by the Enter key so the LostFocus that follows doesn't run the check a second time.
        /// </summary>
        private bool pressEnter;
        /// <summary>
        /// Set when closeTextBox rejects a name; the next LostFocus clears it instead of checking
        /// again.
        /// </summary>
        private bool error;
        private string docKey;
        private string docExt;
        private List<string> documentListViewNames;
        IOfficeService officeService;
        private IContainer components = null;
        private TextBox textBox1;
 

        public frmLabelEdit(TreeView currentProject, int colWidth, AbstractDocumentList documentListView, 
            Action<TreeNode> onCompletion, TreeNode selectedNode, IOfficeService officeService)
        {
            InitializeComponent();
            tvProject = currentProject;
            docListView = documentListView;
            this.onCompletion = onCompletion;
            this.selectedNode = selectedNode;

            // The list must have a selected item whose Tag is a FileObject. Only the base name
            // goes in the box; the original extension is kept in docExt and added back on save.
            doc = documentListView.SelectedItems[0].Tag as FileObject;
            docKey = doc.Id;
            docExt = Path.GetExtension(doc.Name);
            fileName = Path.GetFileNameWithoutExtension(doc.Name);
            this.Width = colWidth;
            this.textBox1.Text = fileName;
            this.textBox1.Width = colWidth;
            this.officeService = officeService;
        }

        private void frmLabelEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                pressEnter = true;
                closeTextBox(textBox1.Text);
            }
        }

        private void textBox1_LostFocus(object sender, EventArgs e)
        {
            // Loss of focus with neither flag set commits the typed name just as Enter does.
            if (!(pressEnter || error))
            {
                closeTextBox(textBox1.Text);
                if (error)
                {
                    // closeTextBox -> error ->  textbox_LostFocus goes in a loop - need one last lostFocus call to complete this cycle
                    tvProject.Focus(); 
                    this.Focus();
                    error = false;
                }
            }
            else
            {
                pressEnter = false;
                error = false;
                this.Focus();
            }
        }

        private void closeTextBox(string newFileName)
        {
            // The checks run in this order. Example: for doc "report.docx" with "report.DOCX"
            // typed, the text differs from "report" and has no illegal character, but addExtension
            // gives "report.docx", equal to the current name, so the form closes without saving.
            if (string.IsNullOrEmpty(newFileName) || fileName.Equals(newFileName))
            {
                Close();
                return;
            }

            if (containsSpecialChars(newFileName))
            {
                error = true;
                Global.ShowError("The file name cannot contain the following characters: \n< > : \" / \\ | ? *");
                return;
            }

            if (doc.Name.Equals(addExtension(newFileName)))
            {
                Close();
                return;
            }

            if (nameTooLong(newFileName))
            {
                error = true;
                Global.ShowError("The file name has exceeded the maximum length.");
                return;
            }

            if (duplicateEntry(newFileName))
            {
                error = true;
                Global.ShowError("A file with the name \"" + addExtension(newFileName) + "\" already exists in the same folder.");
                return;
            }

            editFileName(newFileName);
        }


        private Boolean nameTooLong(string newFileName)
        {
            // Counts the typed text plus docExt, so 246 characters with ".docx" make 251 and are
            // rejected.
            return ((newFileName.Length + docExt.Length) > 250);
        }

        private bool containsSpecialChars(string newFileName)
        {
            Regex regexContainsSpecialChars = new Regex("[<>:\"/\\\\|?*]");
            return regexContainsSpecialChars.IsMatch(newFileName);
        }

        private bool duplicateEntry(string newFileName)
        {
            // Compared case-sensitively against the text of every row in the list.
            documentListViewNames = getDocumentNames();
            string newFile = addExtension(newFileName);
            return documentListViewNames.Contains(newFile);
        }

        private List<string> getDocumentNames()
        {
            var docNames = new List<string>();

            for (int i = 0; i < docListView.Items.Count; i++)
            {
                docNames.Add(docListView.Items[i].Text);
            }

            return docNames;
        }

        /// <summary>
        /// The typed extension is replaced by docExt when the two match ignoring case, and kept
        /// otherwise. With docExt ".docx", "a.DOCX" becomes "a.docx" and "a.pdf" becomes
        /// "a.pdf.docx".
        /// </summary>
        private string addExtension(string newFileName)
        {
            string ext = Path.GetExtension(newFileName);
            if (String.IsNullOrEmpty(ext) || !docExt.Equals(ext, StringComparison.OrdinalIgnoreCase))
            {//user did not include the extension in the filename textbox
                return newFileName + docExt;
            }
            else
            {
                return Path.GetFileNameWithoutExtension(newFileName) + docExt;
            }
        }

        private void editFileName(string newFileName)
        {
            // The file is fetched again by id and renamed on that copy, not on the list's
            // FileObject.
            FileObject doc = officeService.GetFile(docKey, false);
            Settings settings = officeService.GetSettings();

            string newFile = addExtension(newFileName);
            try
            {
                doc.Name = newFile;
                officeService.UpdateFile(doc);
            }
            catch (NotFoundException nfe)
            {
                Global.ShowError("The selected document has been deleted from " + (settings != null ? settings.SystemName : "System"), nfe);
            }
            catch (Exception ex)
            {
                Global.ShowError("An error has occurred changing to filename[" + newFile + "], error details: " + ex.Message, ex);
            }
            finally
            {
                // Runs whether or not the update succeeded, so the caller always gets selectedNode
                // back and the form always closes here.
                onCompletion(selectedNode);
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

        /// <summary>
        /// BackColor and TransparencyKey are both Maroon, so the form's own surface is see-through
        /// and only the text box shows.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLabelEdit));
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BackColor = Color.White;
            this.textBox1.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.LostFocus += new EventHandler(this.textBox1_LostFocus);
            this.textBox1.PreviewKeyDown += new PreviewKeyDownEventHandler(this.frmLabelEdit_PreviewKeyDown);
            // 
            // frmLabelEdit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.BackColor = Color.Maroon;
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLabelEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TransparencyKey = Color.Maroon;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
