using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Common.UI;

namespace Galsator.Tests
{
    /// <summary>
    /// The document list that the add-in supplies: one row a file, filled by
    /// FileFieldDictionaryBuilder over ColumnHeaderExt columns; every file dragged counts as new.
    /// </summary>
    internal class TestDocumentList : AbstractDocumentList
    {
        public TestDocumentList(params string[] columns)
        {
            View = View.Details;
            Dock = DockStyle.Fill;
            foreach (string column in columns)
            {
                Columns.Add(new ColumnHeaderExt { Text = column, Width = 120 });
            }
        }

        protected override int countNewDraggedFiles(IDataObject data)
        {
            return ((string[])data.GetData(DataFormats.FileDrop)).Length;
        }

        public override void loadDocuments(List<FileObject> versions)
        {
            Items.Clear();
            foreach (FileObject file in versions)
            {
                Dictionary<string, string> fields = new FileFieldDictionaryBuilder(file, Columns).Build();
                Items.Add(new ListViewItem(Columns.Cast<ColumnHeader>().Select(c => fields[c.Text]).ToArray()) { Tag = file });
            }
        }
    }
}
