/*
 * Hosts a TestDocumentList on a shown form, loads three files, and checks how the list shows,
 * sorts and highlights rows and how it takes dragged files. Events are raised through the
 * control's protected On methods, as its window would raise them. Drag points are first turned
 * into screen coordinates, as real drag events carry them. xUnit builds a fresh form and list for
 * each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Utility;
using Xunit;

namespace Galsator.Tests
{
    public class DocumentListTests : IDisposable
    {
        private readonly Form form = new Form { Width = 600, Height = 300 };
        /// <summary>
        /// The four headers set the column order that the row asserts use: name, size, author,
        /// subject.
        /// </summary>
        private readonly TestDocumentList list = new TestDocumentList("File Name", "File Size", "Author", "Subject");

        public DocumentListTests()
        {
            form.Controls.Add(list);
            // Showing the form creates the list's window, which item bounds and PointToScreen rely
            // on.
            form.Show();
            list.loadDocuments(new List<FileObject>
            {
                new FileObject { Name = "memo.docx", Size = 2048, AuthorName = "Ann Lee" },
                new FileObject { Name = "budget.msg", Size = 900, EmailInfo = new Common.Rest.Model.EmailInfo { Subject = "Budget" } },
                new FileObject { Name = "agenda.pdf", Size = 5000 }
            });
            // The saved sort column is reset after loading, so the first click in each test is
            // expected to start an ascending sort.
            UserSettings.getInstance().SortDocColumn = -1;
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private string[] Column(int index)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[index].Text).ToArray();
        }

        private void ClickColumn(int column)
        {
            Dialogs.Raise(list, "OnColumnClick", new ColumnClickEventArgs(column));
        }

        private DragEventArgs Drag(Point client, params string[] files)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, files);
            // DragEventArgs carries screen coordinates, so the client point is converted first.
            // All effects are allowed, and the current effect starts at none.
            Point screen = list.PointToScreen(client);
            DragEventArgs e = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None);
            Dialogs.Raise(list, "OnDragOver", e);
            return e;
        }

        private Point Centre(int row)
        {
            Rectangle bounds = list.Items[row].Bounds;
            // The point sits 10 pixels in from the row's left edge and halfway down it: a row at Y
            // 20 that is 17 high gives Y 28.
            return new Point(bounds.X + 10, bounds.Y + bounds.Height / 2);
        }

        private string[] Row(int index)
        {
            return list.Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void ListsSortsHighlightsAndAcceptsADroppedFile()
        {
            Assert.Equal(new[] { "memo.docx", "2 KB", "Ann Lee", "" }, Row(0));
            // A file with no author shows "Unknown", and the subject comes from the email info. A
            // file without email info leaves the subject empty.
            Assert.Equal(new[] { "budget.msg", "900 B", "Unknown", "Budget" }, Row(1));

            ClickColumn(0);
            Assert.Equal(new[] { "agenda.pdf", "budget.msg", "memo.docx" }, Column(0));
            // One click on the name column saves column 0 and direction 0.
            Assert.Equal(new[] { 0, 0 }, new[] { UserSettings.getInstance().SortDocColumn, UserSettings.getInstance().SortDocDirection });

            Dialogs.Raise(list, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, Centre(1).X, Centre(1).Y, 0));
            Assert.Equal(Color.LightBlue, list.Items[1].BackColor);
            Dialogs.Raise(list, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, Centre(2).X, Centre(2).Y, 0));
            // Moving to another row lights that row and gives the previous row back the list's own
            // colour.
            Assert.Equal(new[] { Color.LightBlue, list.BackColor }, new[] { list.Items[2].BackColor, list.Items[1].BackColor });

            // A single new file over a row is allowed both copy and move.
            Assert.Equal(DragDropEffects.Copy | DragDropEffects.Move, Drag(Centre(0), "/tmp/new.docx").Effect);
        }

        /// <summary>
        /// Clicking the sorted column flips the direction; another column starts ascending and
        /// takes the arrow. Sizes sort by bytes, not by their text.
        /// </summary>
        [Fact]
        public void SortTogglesAndSavesTheColumn()
        {
            ClickColumn(1);
            // "4 KB" is agenda.pdf's 5000 bytes. Sorting by bytes puts "900 B" first, although as
            // text it would sort last.
            Assert.Equal(new[] { "900 B", "2 KB", "4 KB" }, Column(1));
            ClickColumn(1);
            Assert.Equal(new[] { "4 KB", "2 KB", "900 B" }, Column(1));
            Assert.Equal(new[] { 1, 1, (int)IL_IMAGE_INDEX.ARROW_DOWN },
                new[] { UserSettings.getInstance().SortDocColumn, UserSettings.getInstance().SortDocDirection, list.Columns[1].ImageIndex });

            ClickColumn(0);
            Assert.Equal(new[] { "agenda.pdf", "budget.msg", "memo.docx" }, Column(0));
            Assert.Equal(new[] { 0, 0, (int)IL_IMAGE_INDEX.ARROW_UP, (int)IL_IMAGE_INDEX.EMPTY_SMALL },
                new[] { UserSettings.getInstance().SortDocColumn, UserSettings.getInstance().SortDocDirection, list.Columns[0].ImageIndex, list.Columns[1].ImageIndex });
        }

        [Theory]
        [InlineData(true, 2)]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void DragIsRefusedUnlessOneNewFileIsOverARow(bool overRow, int files)
        {
            // Off a row means 5 pixels above the bottom of the client area, below the three rows.
            Point point = overRow ? Centre(0) : new Point(10, list.ClientSize.Height - 5);

            Assert.Equal(DragDropEffects.None, Drag(point, Enumerable.Range(0, files).Select(i => "/tmp/new" + i + ".docx").ToArray()).Effect);
        }
    }
}
