/*
 * Drives frmLabelEdit on a real form and list. Rename loads d1 and d2 into a TestDocumentList and
 * selects Complaint.txt. It then types a name and sends Enter through the text box's
 * OnPreviewKeyDown. When the name passes, the editor stores the new name in the service and calls
 * back with the folder node. Otherwise it shows one message and leaves the stored name as it was.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galsator.Common.UI;
using Galsator.Stubs;
using Xunit;

namespace Galsator.Tests
{
    public class LabelEditTests
    {
        /// <summary>
        /// Each test gets its own service, so a rename made here never carries into another test.
        /// </summary>
        private readonly InMemoryOfficeService service = new InMemoryOfficeService();

        /// <summary>
        /// Opens the editor on Complaint.txt, listed beside Answer.txt, types newName and presses
        /// Enter. Returns the messages shown; completed tells whether the caller was called back.
        /// </summary>
        private List<string> Rename(string newName, out bool completed)
        {
            using (Form owner = new Form())
            {
                TestDocumentList list = new TestDocumentList("File Name");
                owner.Controls.Add(list);
                // Showing the owner creates the list's window before items are loaded and
                // selected.
                owner.Show();
                list.loadDocuments(new List<Common.Rest.Model.FileObject> { service.GetFile("d1", false), service.GetFile("d2", false) });
                list.Items[0].Selected = true;
                TreeNode folder = new TreeNode("Pleadings");
                TreeNode calledBack = null;

                // The callback records the node the editor hands back, so it can be compared with
                // folder below.
                frmLabelEdit editor = new frmLabelEdit(new TreeView(), 200, list, node => calledBack = node, folder, service);
                editor.Show();
                TextBox textBox = Dialogs.Find<TextBox>(editor, "textBox1");
                // The editor opens on the name without its extension.
                Assert.Equal("Complaint", textBox.Text);
                textBox.Text = newName;
                List<string> shown = Dialogs.Run(() => Dialogs.Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Return)));

                // Completion needs both the callback with the folder node and an editor that
                // closed itself. The Dispose after this line covers the cases where the editor
                // stayed open.
                completed = calledBack == folder && editor.IsDisposed;
                editor.Dispose();
                return shown;
            }
        }

        /// <summary>
        /// The extension stays: one typed in any case is taken as it, any other is kept as part of
        /// the name.
        /// </summary>
        [Theory]
        [InlineData("Complaint.txt", "Amended complaint", "Amended complaint.txt")]
        [InlineData("Complaint.txt", "Claim.TXT", "Claim.txt")]
        [InlineData("Complaint.TXT", "Claim.TXT", "Claim.TXT")]
        [InlineData("Complaint.txt", "Claim.pdf", "Claim.pdf.txt")]
        public void RenamesTheDocumentKeepingItsExtension(string stored, string newName, string expected)
        {
            bool completed;
            Common.Rest.Model.FileObject complaint = service.GetFile("d1", false);
            // The name is stored first so each case starts from its own extension and letter case.
            complaint.Name = stored;
            service.UpdateFile(complaint);

            Assert.Empty(Rename(newName, out completed));

            Assert.True(completed);
            Assert.Equal(expected, service.GetFile("d1", false).Name);
        }

        /// <summary>
        /// The cases cover a forbidden character, a name that clashes with Answer.txt once the
        /// extension is added, and an overlong name.
        /// </summary>
        [Theory]
        [InlineData("Complaint?", "The file name cannot contain the following characters: \n< > : \" / \\ | ? *")]
        [InlineData("Answer", "A file with the name \"Answer.txt\" already exists in the same folder.")]
        [InlineData(null, "The file name has exceeded the maximum length.")]
        public void RefusesABadNameWithAMessage(string newName, string message)
        {
            bool completed;

            // 247 characters and ".txt" make 251, one over the limit.
            Assert.Equal(new[] { message }, Rename(newName ?? new string('a', 247), out completed));

            Assert.False(completed);
            // A refused name leaves d1 named as before.
            Assert.Equal("Complaint.txt", service.GetFile("d1", false).Name);
        }
    }
}
