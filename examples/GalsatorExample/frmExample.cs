/*
 * Runs a window over the shared libraries and one IOfficeService: a navigation tree filled as
 * nodes expand, the documents of the selected folder, and a tool strip for transfers, renaming,
 * search, help and sign-in. Filter nodes page through their items, with the current page kept per
 * node, and uploaded file ids are kept per folder so the document list can be rebuilt from them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Common.Rest.Service;
using Galsator.Common.UI;
using Galsator.Common.Utility;
using Galsator.Stubs;
using log4net.Config;
using static Galsator.Common.Utility.FileTransferManager;

namespace Galsator.Example
{
    /// <summary>
    /// Does the add-in's part: hands the libraries a document server (here the in-memory
    /// stand-in), shows the navigation tree and the documents of the selected folder, and opens
    /// the dialogs.
    /// </summary>
    public class frmExample : Form
    {
        /// <summary>
        /// Set by the field initializer, before the constructor body runs, so it is ready when the
        /// helpers below receive it.
        /// </summary>
        private readonly IOfficeService officeService = new InMemoryOfficeService();
        private readonly TreeBuilder treeBuilder;
        private readonly DocumentManager documentManager;
        /// <summary>
        /// The server lists no folder's documents, so the ids of those uploaded are kept by folder.
        /// </summary>
        private readonly Dictionary<string, List<string>> uploadedFiles = new Dictionary<string, List<string>>();
        /// <summary>
        /// The page shown under each filter node, keyed by the node itself; LoadPage writes it and
        /// the Previous and Next handling reads it.
        /// </summary>
        private readonly Dictionary<TreeNode, int> pages = new Dictionary<TreeNode, int>();
        private ToolStrip toolStrip;
        private SplitContainer splitContainer;
        private TreeView tree;
        private ExampleDocumentList documentList;

        /// <summary>
        /// Windows Forms and its common dialogs, such as the file and folder pickers used here,
        /// need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            BasicConfigurator.Configure();
            // As a host does, a failure inside a window is logged, not fatal: Mono cannot paint
            // the help browser.
            Application.ThreadException += (sender, e) => Global.HandleError(e.Exception);
            // The user's document switch starts on, so that folders take uploads.
            UserSettings.getInstance().DocsEnabled = UserSettings.getInstance().DocsEnabled ?? true;
            Application.Run(new frmExample());
        }

        public frmExample()
        {
            InitializeComponent();
            treeBuilder = new TreeBuilder(officeService);
            documentManager = new DocumentManager(officeService);
            // The first control now exists, so Windows Forms has installed its synchronization
            // context on this thread and Current is not null.
            FileTransferManager.Initialize(officeService, SynchronizationContext.Current);
            LoadTree();
        }

        private void LoadTree()
        {
            tree.Nodes.Clear();
            pages.Clear();
            treeBuilder.CreateUnassignedFolders(tree);
            treeBuilder.CreateMatterTypeFolders(tree);
            treeBuilder.CreateEntityTypeFolders(tree, 0);
            treeBuilder.CreateInvoiceTypeFolders(tree, 0);
            // With the old nodes gone no node is selected, so this empties the document list.
            ShowDocuments();
        }

        /// <summary>
        /// Fills a node with its children by its kind: the Tag's type, or the Name of the
        /// Entities and Invoices roots, which have no Tag.
        /// </summary>
        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            if (node.Tag is MatterType)
            {
                treeBuilder.CreateMatterFilterNodes(node);
            }
            else if (node.Name == ApplicationConstant.ENTITY_TREE_PARENT_NAME)
            {
                treeBuilder.CreateEntityFilterNodes(node, 0);
            }
            else if (node.Name == ApplicationConstant.INVOICE_TREE_PARENT_NAME)
            {
                treeBuilder.CreateInvoiceFilterNodes(node, 0);
            }
            else if (node.Tag is Filter)
            {
                // A filter's children are a page of its items, so expanding it loads page 1 and
                // records that page.
                LoadPage(node, 1);
            }
            else if (node.Tag is Matter)
            {
                treeBuilder.CreateMatterFolderNodes(node, 0);
            }
            else if (node.Tag is Entity)
            {
                treeBuilder.CreateEntityFolderNodes(node, 0);
            }
            else if (node.Tag is FolderObject)
            {
                treeBuilder.CreateChildFolderNodes(node, (FolderObject)node.Tag, 0);
            }
        }

        private void LoadPage(TreeNode filterNode, int page)
        {
            int pageSize = UserSettings.getInstance().PageSize;
            // Recorded before the nodes are built; Next from page 2 then asks for page 3, and
            // Previous asks for page 1.
            pages[filterNode] = page;
            // The filter's parent tells its kind: a MatterType Tag, the entities root by Name, and
            // anything else is handled as an invoice filter.
            if (filterNode.Parent.Tag is MatterType)
            {
                treeBuilder.CreateMatterNodes(filterNode, pageSize, page);
            }
            else if (filterNode.Parent.Name == ApplicationConstant.ENTITY_TREE_PARENT_NAME)
            {
                treeBuilder.CreateEntityNodes(filterNode, pageSize, page, 0);
            }
            else
            {
                treeBuilder.CreateInvoiceNodes(filterNode, pageSize, page, 0);
            }
        }

        /// <summary>
        /// A Previous or Next node loads that page of its filter; any other node shows its
        /// documents.
        /// </summary>
        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            if (node.Tag is string && (node.Text == "Previous" || node.Text == "Next"))
            {
                // Taken now, because the paging node itself is replaced once the page reloads.
                TreeNode filterNode = node.Parent;
                // The page replaces the selected node, so it loads once this event is over.
                BeginInvoke((MethodInvoker)(() =>
                {
                    LoadPage(filterNode, pages[filterNode] + (node.Text == "Next" ? 1 : -1));
                    // Raises AfterSelect again for the filter node, which lists nothing.
                    tree.SelectedNode = filterNode;
                }));
            }
            // Also runs for a paging node, whose string Tag is not a folder, so the list empties
            // at once.
            ShowDocuments();
        }

        private void ShowDocuments()
        {
            // Only a FolderObject Tag lists documents; no selection, or any other Tag, gives an
            // empty list, as does a folder with no uploads yet.
            FolderObject folder = tree.SelectedNode?.Tag as FolderObject;
            List<string> ids;
            if (folder == null || !uploadedFiles.TryGetValue(folder.Id, out ids))
            {
                ids = new List<string>();
            }
            // Each id is fetched again without content, so the rows show the metadata the service
            // holds now rather than a kept copy.
            documentList.loadDocuments(ids.Select(id => officeService.GetFile(id, false)).ToList());
        }

        private void upload_Click(object sender, EventArgs e)
        {
            FolderObject folder = tree.SelectedNode?.Tag as FolderObject;
            if (folder == null || treeBuilder.isNodeReadOnly(tree.SelectedNode))
            {
                Global.ShowWarning("Select a folder that you can write to.");
                return;
            }

            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // A null from addToFolder drops that path, so the count may be below the number
                // picked: three chosen with one refused gives 2 in the title.
                List<CreateFileUploadInfo> uploads = dialog.FileNames
                    .Select(path => documentManager.addToFolder(path, folder, Path.GetFileName(path))).Where(u => u != null).ToList();
                if (uploads.Count == 0)
                {
                    return;
                }

                // The uploads report only their end, so the bar takes no steps and fills on close.
                frmTransferProgress progress = new frmTransferProgress("Uploading " + uploads.Count + " file(s) to " + folder.Name,
                    FormStartPosition.CenterParent, 0);
                progress.update(string.Join(", ", uploads.Select(u => u.fileName)));
                FileTransferManager.GetInstance().startBulkFileUploads(uploads.Cast<IFileUploadInfo>().ToList(), (s, args) =>
                {
                    progress.close();
                    // folder was captured at the click, so the ids land under the folder chosen
                    // then, even if the tree selection has since moved.
                    if (!uploadedFiles.ContainsKey(folder.Id))
                    {
                        uploadedFiles[folder.Id] = new List<string>();
                    }
                    // The server sets the id of each file that it created.
                    uploadedFiles[folder.Id].AddRange(uploads.Where(u => u.file.Id != null).Select(u => u.file.Id));
                    // Rebuilds from the current selection, which may now be another folder than
                    // the one uploaded to.
                    ShowDocuments();
                    new frmTransferResults(args.uploadResults).ShowDialog(this);
                });
            }
        }

        private void download_Click(object sender, EventArgs e)
        {
            List<FileObject> files = documentList.SelectedItems.Cast<ListViewItem>().Select(i => (FileObject)i.Tag).ToList();
            if (files.Count == 0)
            {
                Global.ShowWarning("Select the documents to download.");
                return;
            }

            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Ends in a separator, the same form as Global.WorkingPath, so a file name can
                    // be appended directly.
                    string directory = dialog.SelectedPath + Path.DirectorySeparatorChar;
                    FileTransferManager.GetInstance().startBulkFileDownloads(files.Select(f => new FileDownloadInfo(f, directory)).ToList(),
                        (s, args) => new frmTransferResults(args.downloadResults).ShowDialog(this));
                }
            }
        }

        private void rename_Click(object sender, EventArgs e)
        {
            if (documentList.SelectedItems.Count == 0)
            {
                Global.ShowWarning("Select the document to rename.");
                return;
            }

            // The editor lies over the name of the selected row. The list reloads once the editor
            // is gone: under Mono its closing checks the typed name once more, against the list as
            // it then stands.
            frmLabelEdit editor = new frmLabelEdit(tree, documentList.Columns[0].Width, documentList,
                node => BeginInvoke((MethodInvoker)ShowDocuments), tree.SelectedNode, officeService);
            // Manual placement makes the Location below take effect; the row's Bounds are relative
            // to the list, so they are turned into screen coordinates.
            editor.StartPosition = FormStartPosition.Manual;
            editor.Location = documentList.PointToScreen(documentList.SelectedItems[0].Bounds.Location);
            // Shown modeless with this form as owner, so the handler returns at once and the
            // editor stays above the form.
            editor.Show(this);
        }

        private void search_Click(object sender, EventArgs e)
        {
            // LoadTree is the refresh action: calling it rebuilds the whole tree and clears every
            // page; invoicing is read once, as the dialog opens.
            using (frmSearch search = new frmSearch(officeService, new SettingsManager(officeService).IsInvoicingEnabled(), LoadTree))
            {
                search.ShowDialog(this);
            }
        }

        private void help_Click(object sender, EventArgs e)
        {
            using (frmHelpBrowser help = new frmHelpBrowser())
            {
                help.ShowDialog(this);
            }
        }

        private void signIn_Click(object sender, EventArgs e)
        {
            using (frmAuthentication signIn = new frmAuthentication(officeService))
            {
                signIn.ShowDialog(this);
            }
        }

        /// <summary>
        /// The tool strip is added after the split container, so it docks first and takes the top
        /// edge while the filled container takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip = new ToolStrip();
            this.splitContainer = new SplitContainer();
            this.tree = new TreeView();
            this.documentList = new ExampleDocumentList();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.Add("Upload", null, this.upload_Click);
            this.toolStrip.Items.Add("Download", null, this.download_Click);
            this.toolStrip.Items.Add("Rename", null, this.rename_Click);
            this.toolStrip.Items.Add("Search", null, this.search_Click);
            this.toolStrip.Items.Add("Help", null, this.help_Click);
            this.toolStrip.Items.Add("Sign in", null, this.signIn_Click);
            // 
            // tree
            // 
            this.tree.Dock = DockStyle.Fill;
            this.tree.HideSelection = false;
            this.tree.BeforeExpand += new TreeViewCancelEventHandler(this.tree_BeforeExpand);
            this.tree.AfterSelect += new TreeViewEventHandler(this.tree_AfterSelect);
            // 
            // documentList
            // 
            this.documentList.Dock = DockStyle.Fill;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Size = new Size(960, 535);
            this.splitContainer.Panel1.Controls.Add(this.tree);
            this.splitContainer.Panel2.Controls.Add(this.documentList);
            this.splitContainer.SplitterDistance = 280;
            // 
            // frmExample
            // 
            this.ClientSize = new Size(960, 560);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Name = "frmExample";
            this.Text = "Galsator example";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
