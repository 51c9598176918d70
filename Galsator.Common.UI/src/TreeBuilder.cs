/*
 * Builds and reads a WinForms tree for browsing office-service data: root matter-type, "Entities",
 * "Invoices" and "Unassigned" nodes, then filter nodes, then paged matter, entity and invoice
 * nodes, then document folder nodes. Expandable levels are added with a blank placeholder child so
 * the expand glyph shows, and the matching Create method later clears that node and fills it from
 * the service, so children load one level at a time. Domain objects ride in each node's Tag, which
 * the find and read-only methods read while walking back up the tree. Folder builders marshal node
 * edits onto the tree's thread; the other builders edit nodes directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Service;
using Galsator.Common.Rest.Model;
using Galsator.Common.Utility;

namespace Galsator.Common.UI
{
    /// <summary>
    /// Holds only the service, so every call fetches fresh data and no tree state is kept between
    /// calls.
    /// </summary>
    public class TreeBuilder
    {
        private IOfficeService officeService;
        public TreeBuilder(IOfficeService officeService)
        {
            this.officeService = officeService;

        }

        /// <summary>
        /// Climbs Parent links from node, node itself included, until a node tagged with a Matter
        /// is found; node must lie at or below a matter node, because at the root Parent is null
        /// and the next Tag read fails.
        /// </summary>
        public Matter findMatter(TreeNode node)
        {
            TreeNode tempTreeNode = node;
            while(!(tempTreeNode.Tag is Matter))
                tempTreeNode = tempTreeNode.Parent; //move up a level
            return (Matter)tempTreeNode.Tag;
        }

        /// <summary>
        /// Same climb as findMatter but stops at the nearest Entity-tagged node, so for a folder
        /// under an entity it returns that entity.
        /// </summary>
        public Entity findEntity(TreeNode node)
        {
            TreeNode tempTreeNode = node;
            while (!(tempTreeNode.Tag is Entity))
                tempTreeNode = tempTreeNode.Parent; //move up a level
            return (Entity)tempTreeNode.Tag;
        }

        /// <summary>
        /// Returns the nearest node at or above node tagged with either an Entity or a Matter,
        /// whichever comes first; isNodeReadOnly uses it to learn which kind of owner a folder
        /// belongs to.
        /// </summary>
        public TreeNode findParent(TreeNode node)
        {
            TreeNode tempTreeNode = node;

            while (!(tempTreeNode.Tag is Entity) && !(tempTreeNode.Tag is Matter))
                tempTreeNode = tempTreeNode.Parent;

            return tempTreeNode;
        }

        /// <summary>
        /// True only when the node's parent is a filter node whose CanPurge converts to true; a
        /// null node, a root node or a node under anything other than a filter gives false.
        /// </summary>
        public bool nodeCanPurge(TreeNode treeNode)
        {
            if (treeNode != null && treeNode.Parent != null && treeNode.Parent.Tag is Filter && Convert.ToBoolean(((Filter)treeNode.Parent.Tag).CanPurge))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts read-only and clears that only when the node's own readOnly flag allows it and
        /// the settings permit that kind of node; untagged nodes, string-tagged nodes, filters and
        /// pagination nodes stay read-only.
        /// </summary>
        public bool isNodeReadOnly(TreeNode node)
        {
            bool IsReadOnly = true;

            // check Entity settings
            SettingsManager settingsManager = new SettingsManager(officeService);

            if (node != null && node.Tag != null)
            {
                // Entity
                if (node.Tag is Entity)
                {
                    IsReadOnly = Convert.ToBoolean(((Entity)node.Tag).readOnly);
                }
                // if the node is a Matter - we need to additionally check the settings for attachments enabled ( must be enabled to drop files in Matters )
                else if (node.Tag is Matter && settingsManager.IsDocumentsEnabled() && settingsManager.CanDropFilesOnMatters())
                {
                    IsReadOnly = Convert.ToBoolean(((Matter)node.Tag).readOnly);
                    
                }
                // It is a document folder and we are down to the inner workings
                else if (node.Tag is FolderObject)
                {
                    // Walks up to the owning entity or matter, so folders nested several levels
                    // deep still reach it.
                    TreeNode parentNode = findParent(node);

                    if (parentNode != null && parentNode.Tag != null)
                    {
                        // Entity folders depend only on the folder's flag, while matter folders
                        // also need documents enabled; unlike the matter node itself they do not
                        // need CanDropFilesOnMatters.
                        if ((parentNode.Tag is Matter && settingsManager.IsDocumentsEnabled()) || parentNode.Tag is Entity)
                        {
                            IsReadOnly = Convert.ToBoolean(((FolderObject)node.Tag).readOnly);
                        }
                    }
                }
            }

            return IsReadOnly;
        }

        /// <summary>
        /// Only entity and matter nodes can be writable here, decided solely by their own flag with
        /// no settings lookup; folders and every other node report read-only.
        /// </summary>
        public bool isNodeReadOnlyEvents(TreeNode node)
        {
            bool IsReadOnly = true;

            if (node != null && node.Tag != null)
            {
                // Entity
                if (node.Tag is Entity)
                {
                    IsReadOnly = Convert.ToBoolean(((Entity)node.Tag).readOnly);
                }
                // Matter
                else if (node.Tag is Matter)
                {
                    IsReadOnly = Convert.ToBoolean(((Matter)node.Tag).readOnly);

                }
            }

            return IsReadOnly;
        }

        /// <summary>
        /// Adds a root "Unassigned" node with an "All Unassigned" child, both tagged with their
        /// text as plain strings, and returns the child. Each call appends another pair.
        /// </summary>
        public TreeNode CreateUnassignedFolders(TreeView treeView)
        {
            TreeNode unassignedNode = new TreeNode();
            unassignedNode.Tag = "Unassigned";
            unassignedNode.Text = "Unassigned";
            unassignedNode.ImageIndex = 0;
            treeView.Nodes.Add(unassignedNode);

            TreeNode allUnassignedNode = new TreeNode();
            allUnassignedNode.Tag = "All Unassigned";
            allUnassignedNode.Text = "All Unassigned";
            allUnassignedNode.ImageIndex = 0;
            unassignedNode.Nodes.Add(allUnassignedNode);

            return allUnassignedNode;
        }

        /// <summary>
        /// Adds one root node per matter type only when settings exist and MattersEnabled is true;
        /// otherwise no matter nodes are added and GetMatterTypes is not called.
        /// </summary>
        public void CreateMatterTypeFolders(TreeView treeView, int imageIndex = 0)
        {
            Settings settings = officeService.GetSettings();

            if(settings != null && settings.MattersEnabled != null && (bool)settings.MattersEnabled)
            {
                foreach (MatterType matterType in officeService.GetMatterTypes())
                {
                    TreeNode matterTypeNode = new TreeNode();
                    matterTypeNode.Tag = matterType;
                    matterTypeNode.Text = matterType.Description;
                    matterTypeNode.ImageIndex = imageIndex;
                    matterTypeNode.SelectedImageIndex = imageIndex;
                    // add a dummy child, so the treeView can show the +\- glyph
                    matterTypeNode.Nodes.Add(new TreeNode(""));
                    
                    treeView.Nodes.Add(matterTypeNode);
                }
            }
        }

        /// <summary>
        /// Replaces the matter-type node's children, placeholder included, with one node per matter
        /// filter; the node's Tag must be a MatterType or the cast fails.
        /// </summary>
        public void CreateMatterFilterNodes(TreeNode matterTypeNode, int imageIndex = 0)
        {
            MatterType matterType = (MatterType)matterTypeNode.Tag;
            matterTypeNode.Nodes.Clear();

            List<Filter> matterFilters= officeService.GetMatterFilters(matterType);
            addFilterNodes(matterTypeNode, imageIndex, matterFilters);
        }

        public void CreateInvoiceFilterNodes(TreeNode invoiceTypeNode, int imageIndex)
        {
            List<Filter> invoiceFilters = officeService.GetInvoiceFilters();
            // Existing children are replaced; with no filters, the node is left unchanged.
            if ( invoiceFilters.Count > 0)
            {
                invoiceTypeNode.Nodes.Clear();
                addFilterNodes(invoiceTypeNode, imageIndex, invoiceFilters);
            }
        }

        /// <summary>
        /// Always clears first, so an empty filter list leaves the node with no children and
        /// therefore no expand glyph.
        /// </summary>
        public void CreateEntityFilterNodes(TreeNode selectedNode, int imageIndex)
        {
            List<Filter> entityFilters = officeService.GetEntityFilters();
            selectedNode.Nodes.Clear();
            addFilterNodes(selectedNode, imageIndex, entityFilters);
        }

        /// <summary>
        /// Appends one node per filter in list order, tagged with the Filter and given a
        /// placeholder so it can be expanded into its items; shared by matter, entity and invoice
        /// filters.
        /// </summary>
        private void addFilterNodes(TreeNode parentTypeNode, int imageIndex, List<Filter> filters)
        {
            foreach (Filter filter in filters)
            {
                TreeNode filterNode = new TreeNode();
                filterNode.Tag = filter;
                filterNode.Text = filter.Description;
                filterNode.ImageIndex = imageIndex;
                filterNode.SelectedImageIndex = imageIndex;
                filterNode.Nodes.Add(new TreeNode(""));
                parentTypeNode.Nodes.Add(filterNode);
            }
        }

        /// <summary>
        /// Builds a Previous or Next link node: Text is the label shown and Tag is a string naming
        /// the list kind ("matters", "entities" or "invoices" in this class), unlike data nodes
        /// whose Tag is a domain object.
        /// </summary>
        public TreeNode CreatePaginationNode(int imageIndex, String node, String name)
        {
            TreeNode paginationNode = new TreeNode
            {
                Text = name,
                Tag = node,
                ImageIndex = imageIndex,
                SelectedImageIndex = imageIndex
            };
            return paginationNode;
        }

        /// <summary>
        /// Fills a filter node with one page of matters; the filter node's parent must be the
        /// matter-type node, since the type is read from Parent.Tag.
        /// </summary>
        public void CreateMatterNodes(TreeNode filterNode, int pageSize, int pageNumber, int imageIndex = 2)
        {
            MatterType matterType = (MatterType)filterNode.Parent.Tag;
            Filter filter = (Filter)filterNode.Tag;
            filterNode.Nodes.Clear();

            List<Matter> matters = officeService.GetFilteredMatters(matterType, filter, pageNumber, pageSize);
            foreach (Matter matter in matters)
            {
                TreeNode matterNode = new TreeNode();
                matterNode.Tag = matter;
                matterNode.Text = matter.Name;
                matterNode.ImageIndex = imageIndex;
                matterNode.SelectedImageIndex = imageIndex;
                // add a dummy child, so the treeView can show the +\- glyph
                matterNode.Nodes.Add(new TreeNode(""));
                filterNode.Nodes.Add(matterNode);
            }

            // Page 1 is treated as the first page: a Previous link is added at index 0 only past
            // it and only when the page before returns any matters.
            if (pageNumber > 1)
            {
                int matterCount = officeService.GetFilteredMatters(matterType, filter, pageNumber - 1, pageSize).Count;
                if (matterCount > 0)
                {
                    TreeNode paginBackNode = CreatePaginationNode(imageIndex, "matters", "Previous");
                    filterNode.Nodes.Insert(0, paginBackNode);
                }
            }

            // A full page may still be the last one, so the next page is fetched to confirm before
            // appending Next. Example: pageSize 25, page 2 returns 25, page 3 returns 0, so no
            // Next; had page 2 returned 10, page 3 would not be queried at all.
            if (matters.Count == pageSize)
            {
                int matterCount = officeService.GetFilteredMatters(matterType, filter, pageNumber + 1, pageSize).Count;
                if (matterCount > 0)
                {
                    TreeNode paginNextNode = CreatePaginationNode(imageIndex, "matters", "Next");
                    filterNode.Nodes.Insert(filterNode.Nodes.Count, paginNextNode);
                }
            }
        }

        /// <summary>
        /// Replaces a matter node's children with the top-level folders under its root folder;
        /// service calls run on the caller's thread, and node must already be in a TreeView because
        /// runOnTreeThread reads node.TreeView. A null root folder leaves the node empty.
        /// </summary>
        public void CreateMatterFolderNodes(TreeNode node, int imageIndex)
        {
            Matter matter = (Matter)node.Tag;
            runOnTreeThread(node, () => node.Nodes.Clear());
            FolderObject rootFolder = officeService.GetFolder(matter.FolderId);

            if (rootFolder != null)
            {
                CreateChildFolderNodes(node, rootFolder, imageIndex);
            }
        }

        /// <summary>
        /// Entity counterpart of CreateMatterFolderNodes, taking the root folder from
        /// entity.FolderId.
        /// </summary>
        public void CreateEntityFolderNodes(TreeNode node, int imageIndex)
        {
            Entity entity = (Entity)node.Tag;
            runOnTreeThread(node, () => node.Nodes.Clear());
            FolderObject rootFolder = officeService.GetFolder(entity.FolderId);

            if (rootFolder != null)
            {
                CreateChildFolderNodes(node, rootFolder, imageIndex);
            }
        }

        /// <summary>
        /// Lists rootFolder's child folders under node in FolderComparer order. The clear and each
        /// add go through runOnTreeThread, so this can run off the UI thread while the service
        /// calls block only the caller; a null list leaves the node empty.
        /// </summary>
        public void CreateChildFolderNodes(TreeNode node, FolderObject rootFolder, int imageIndex)
        {
            runOnTreeThread(node, () => node.Nodes.Clear());
            List<FolderObject> childFolders = officeService.GetChildFolders(rootFolder);
            if (childFolders != null)
            {
                childFolders.Sort(new FolderComparer());
                foreach (FolderObject childFolder in childFolders)
                {
                    // Each folder node is built off the tree and given a placeholder, so it can be
                    // filled later by passing it and its FolderObject back to this method.
                    TreeNode folderNode = new TreeNode();
                    folderNode.Tag = childFolder;
                    folderNode.Text = childFolder.Name;
                    folderNode.ImageIndex = imageIndex;
                    folderNode.SelectedImageIndex = imageIndex;
                    folderNode.Nodes.Add(new TreeNode(""));
                    
                    // Invoke waits for each add to finish, so nodes arrive in sorted order;
                    // folderNode is declared inside the loop, so each closure adds its own node.
                    runOnTreeThread(node, () => node.Nodes.Add(folderNode));
                }
            }
        }

        /// <summary>
        /// Runs action on the UI thread of node's tree, which node must already belong to.
        /// </summary>
        private void runOnTreeThread(TreeNode node, MethodInvoker action)
        {
            // Invoke blocks until the UI thread has run action, so the caller sees its effect on
            // return; on the UI thread itself the action runs inline.
            if (node.TreeView.InvokeRequired)
            {
                node.TreeView.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /**
         * Create Filtered Entity nodes
         * */
        public void CreateEntityNodes(TreeNode selectedNode, int pageSize, int pageNumber,  int imageIndex)
        {
            selectedNode.Nodes.Clear();
            List<Entity> entities = officeService.GetFilteredEntities((Filter)selectedNode.Tag, pageNumber, pageSize);
            foreach (Entity entity in entities)
            {
                TreeNode entityNode = new TreeNode(entity.Name)
                {
                    Name = entity.Id,
                    Tag = entity,
                    ImageIndex = imageIndex,
                    SelectedImageIndex = imageIndex
                };
                // add a dummy child, so the treeView can show the +\- glyph
                entityNode.Nodes.Add(new TreeNode(""));
                selectedNode.Nodes.Add(entityNode);
            }

            // Same paging rule as matters: past page 1, Previous goes first only if the page
            // before has entities, and Next is checked only after a full page.
            if (pageNumber > 1)
            {
                int entityCount = officeService.GetFilteredEntities((Filter)selectedNode.Tag, pageNumber - 1, pageSize).Count;
                if (entityCount > 0)
                {
                    TreeNode paginBackNode = CreatePaginationNode(imageIndex, "entities", "Previous");
                    selectedNode.Nodes.Insert(0, paginBackNode);
                }
            }

            if (entities.Count == pageSize)
            {
                int entityCount = officeService.GetFilteredEntities((Filter)selectedNode.Tag, pageNumber + 1, pageSize).Count;
                if (entityCount > 0)
                {
                    TreeNode paginNextNode = CreatePaginationNode(imageIndex, "entities", "Next");
                    selectedNode.Nodes.Insert(selectedNode.Nodes.Count, paginNextNode);
                }
            }
        }

        /**
         * Create Filtered Invoice nodes
         * */
        public void CreateInvoiceNodes(TreeNode selectedNode, int pageSize, int pageNumber, int imageIndex)
        {

            selectedNode.Nodes.Clear();
            List<Invoice> invoices = officeService.GetFilteredInvoices((Filter)selectedNode.Tag, pageNumber, pageSize);
            foreach (Invoice invoice in invoices)
            {
                TreeNode invoiceNode = new TreeNode(invoice.Name)
                {
                    Name = invoice.Id,
                    Tag = invoice,
                    ImageIndex = imageIndex,
                    SelectedImageIndex = imageIndex
                };
                selectedNode.Nodes.Add(invoiceNode);
            }

            // Unlike matters and entities, both neighbouring pages are always fetched, and a link
            // is shown whenever that page returns any invoices.
            if (officeService.GetFilteredInvoices((Filter)selectedNode.Tag, pageNumber - 1, pageSize).Count > 0)
            {
                TreeNode paginBackNode = CreatePaginationNode(imageIndex, "invoices", "Previous");
                selectedNode.Nodes.Insert(0, paginBackNode);
            }
            if (officeService.GetFilteredInvoices((Filter)selectedNode.Tag, pageNumber + 1, pageSize).Count > 0)
            {
                TreeNode paginNextNode = CreatePaginationNode(imageIndex, "invoices", "Next");
                selectedNode.Nodes.Insert(selectedNode.Nodes.Count, paginNextNode);
            }
        }

        /// <summary>
        /// Adds one "Entities" root node only when EntitiesEnabled is true. It has no Tag and is
        /// known by its Name, ENTITY_TREE_PARENT_NAME; its placeholder goes when
        /// CreateEntityFilterNodes is given this node.
        /// </summary>
        public void CreateEntityTypeFolders(TreeView treeView, int imageIndex)
        {
            Settings settings = officeService.GetSettings();

            if (settings != null && settings.EntitiesEnabled != null && (bool)settings.EntitiesEnabled)
            {
                TreeNode entityTypeNode = new TreeNode("Entities");
                entityTypeNode.Name = ApplicationConstant.ENTITY_TREE_PARENT_NAME;
                entityTypeNode.ImageIndex = imageIndex;
                entityTypeNode.SelectedImageIndex = imageIndex;
                // add a dummy child, so the treeView can show the +\- glyph
                entityTypeNode.Nodes.Add(new TreeNode(""));
                treeView.Nodes.Add(entityTypeNode);
            }
        }

        /**
         * Create Invoicing Folder
         * */
        public void CreateInvoiceTypeFolders(TreeView treeView, int imageIndex)
        {
            Settings settings = officeService.GetSettings();

            if (settings != null && settings.InvoicingEnabled != null && (bool)settings.InvoicingEnabled)
            {
                TreeNode invoiceTypeNode = new TreeNode("Invoices");
                invoiceTypeNode.Name = ApplicationConstant.INVOICE_TREE_PARENT_NAME;
                invoiceTypeNode.ImageIndex = imageIndex;
                invoiceTypeNode.SelectedImageIndex = imageIndex;
                // add a dummy child, so the treeView can show the +\- glyph
                invoiceTypeNode.Nodes.Add(new TreeNode(""));
                treeView.Nodes.Add(invoiceTypeNode);
            }
        }
    }
}
