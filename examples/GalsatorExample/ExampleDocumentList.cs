/*
 * A details-view list of files: six visible columns, rows rebuilt from FileObjects, and a count of
 * dropped files by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Common.UI;

namespace Galsator.Example
{
    /// <summary>
    /// The add-in's document list: one row a file, its cells from FileFieldDictionaryBuilder.
    /// </summary>
    public class ExampleDocumentList : AbstractDocumentList
    {
        public ExampleDocumentList()
        {
            View = View.Details;
            FullRowSelect = true;
            AllowDrop = true;
            foreach (string column in new[] { "File Name", "File Size", "File Type", "Author", "Date Created", "Date Modified" })
            {
                Columns.Add(new ColumnHeaderExt { Text = column, Width = 110, Visible = true, Accessible = true });
            }
        }

        /// <summary>
        /// Every dropped file whose name the list does not show yet.
        /// </summary>
        protected override int countNewDraggedFiles(IDataObject data)
        {
            // A drop carrying no file list counts as zero files instead of failing.
            string[] files = data.GetData(DataFormats.FileDrop) as string[] ?? new string[0];
            // Compares the file name, in exact case, with each row's first cell, so a dropped
            // C:\a\Report.doc is not new if a row reads Report.doc.
            return files.Count(f => !Items.Cast<ListViewItem>().Any(i => i.Text == System.IO.Path.GetFileName(f)));
        }

        public override void loadDocuments(List<FileObject> versions)
        {
            Items.Clear();
            foreach (FileObject file in versions)
            {
                Dictionary<string, string> fields = new FileFieldDictionaryBuilder(file, Columns).Build();
                // Cells are looked up by header text, so each header must be a key of the
                // builder's dictionary; Tag keeps the FileObject for the form.
                Items.Add(new ListViewItem(Columns.Cast<ColumnHeader>().Select(c => fields[c.Text]).ToArray()) { Tag = file });
            }
        }
    }
}
