/*
 * Tests a TreeBuilder that fills a WinForms TreeView from an in-memory office service. Each test
 * starts from the root folders the constructor builds, then expands one level at a time: filter
 * nodes under a root, a page of item nodes under a filter, and folder nodes under an item. Every
 * level reads nodes made by the level above, so the calls must run in that order. The tests check
 * node texts and order, paging entries, filling from a worker thread, and the read-only and purge
 * answers for each kind of node.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Common.UI;
using Galsator.Stubs;
using Xunit;

namespace Galsator.Tests
{
    public class TreeBuilderTests
    {
        /// <summary>
        /// Shared data source: the builder reads it, and some tests read filters and entities from
        /// it directly to build nodes by hand.
        /// </summary>
        private readonly InMemoryOfficeService service = new InMemoryOfficeService();
        private readonly TreeView tree = new TreeView();
        private readonly TreeBuilder builder;

        public TreeBuilderTests()
        {
            // Roots are created in this order, and the first assertion expects exactly this
            // sequence, with the matter types between Unassigned and Entities.
            builder = new TreeBuilder(service);
            builder.CreateUnassignedFolders(tree);
            builder.CreateMatterTypeFolders(tree);
            builder.CreateEntityTypeFolders(tree, 0);
            builder.CreateInvoiceTypeFolders(tree, 0);
        }

        /// <summary>
        /// Returns only the direct children's texts, in tree order, so assertions also check
        /// sorting and the place of paging entries.
        /// </summary>
        private static string[] Texts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// The tree as the add-in expands it; the entity root is expanded twice.
        /// </summary>
        [Fact]
        public void BuildsTheNavigationTree()
        {
            Assert.Equal(new[] { "Unassigned", "Litigation", "Corporate", "Entities", "Invoices" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "All Unassigned" }, Texts(tree.Nodes[0]));

            TreeNode litigation = tree.Nodes[1];
            builder.CreateMatterFilterNodes(litigation);
            Assert.Equal(new[] { "My Litigation", "Recent Litigation" }, Texts(litigation));
            // Loads page 1 with a page size of 20 (pageSize before page, as in the theory below)
            // under the second filter, "Recent Litigation".
            builder.CreateMatterNodes(litigation.Nodes[1], 20, 1);
            TreeNode acme = litigation.Nodes[1].Nodes[0];
            builder.CreateMatterFolderNodes(acme, 0);
            // Sorted by name, while the server lists Pleadings first.
            Assert.Equal(new[] { "Correspondence", "Pleadings" }, Texts(acme));
            // findMatter walks up from a folder node to its matter; after sorting, Nodes[1] is
            // Pleadings, and its matter has Id m01.
            Assert.Equal("m01", builder.findMatter(acme.Nodes[1]).Id);
            Assert.Same(acme, builder.findParent(acme.Nodes[1]));

            TreeNode entities = tree.Nodes[3];
            builder.CreateEntityFilterNodes(entities, 0);
            // The second call must leave the children unchanged: the assertion expects two
            // filters, not four.
            builder.CreateEntityFilterNodes(entities, 0);
            Assert.Equal(new[] { "Clients", "Vendors" }, Texts(entities));
            builder.CreateEntityNodes(entities.Nodes[0], 20, 1, 0);
            Assert.Equal(new[] { "Acme Corporation", "Beta Holdings" }, Texts(entities.Nodes[0]));
            TreeNode acmeCorporation = entities.Nodes[0].Nodes[0];
            builder.CreateEntityFolderNodes(acmeCorporation, 0);
            Assert.Equal(new[] { "Contracts", "Correspondence" }, Texts(acmeCorporation));
            Assert.Equal("e1", builder.findEntity(acmeCorporation.Nodes[0]).Id);

            TreeNode invoices = tree.Nodes[4];
            builder.CreateInvoiceFilterNodes(invoices, 0);
            Assert.Equal(new[] { "Open Invoices", "Paid Invoices" }, Texts(invoices));
            builder.CreateInvoiceNodes(invoices.Nodes[0], 20, 1, 0);
            Assert.Equal(new[] { "INV-1001 Acme Corporation", "INV-1002 Beta Holdings" }, Texts(invoices.Nodes[0]));
        }

        /// <summary>
        /// "My Litigation" holds 25 matters and "Clients" 2 entities: Previous past the first page,
        /// Next while a later page has items.
        /// </summary>
        [Theory]
        [InlineData("matters", 10, 1, 11, "Acme v. Beta", "Next")]
        [InlineData("matters", 10, 2, 12, "Previous", "Next")]
        [InlineData("matters", 10, 3, 6, "Previous", "Zimmer v. Abbot")]
        [InlineData("matters", 20, 1, 21, "Acme v. Beta", "Next")]
        [InlineData("entities", 1, 1, 2, "Acme Corporation", "Next")]
        [InlineData("entities", 1, 2, 2, "Previous", "Beta Holdings")]
        public void PagesWithPreviousAndNext(string kind, int pageSize, int page, int count, string first, string last)
        {
            // Worked counts for 25 matters with page size 10: page 1 gives 10 items plus Next
            // (11), page 2 gives Previous plus 10 plus Next (12), and page 3 gives Previous plus
            // the last 5 (6), with no Next.
            TreeNode filter;
            if (kind == "matters")
            {
                builder.CreateMatterFilterNodes(tree.Nodes[1]);
                filter = tree.Nodes[1].Nodes[0];
                builder.CreateMatterNodes(filter, pageSize, page);
            }
            else
            {
                // A bare node whose Tag holds the first entity filter; CreateEntityNodes needs
                // only that Tag, not a place in the tree.
                filter = new TreeNode { Tag = service.GetEntityFilters()[0] };
                builder.CreateEntityNodes(filter, pageSize, page, 0);
            }

            string[] texts = Texts(filter);
            // Count, first and last are packed into one string array so a single assertion covers
            // all three.
            Assert.Equal(new[] { count.ToString(), first, last }, new[] { texts.Length.ToString(), texts.First(), texts.Last() });
        }

        /// <summary>
        /// Folders loaded off the UI thread, while the tree is on screen: every change to the tree
        /// is made on its own thread.
        /// </summary>
        [Fact]
        public void FillsFoldersFromAWorkerThread()
        {
            builder.CreateMatterFilterNodes(tree.Nodes[1]);
            builder.CreateMatterNodes(tree.Nodes[1].Nodes[0], 20, 1);
            TreeNode acme = tree.Nodes[1].Nodes[0].Nodes[0];
            Exception failure = null;
            bool done = false;
            using (Form owner = new Form())
            {
                owner.Controls.Add(tree);
                // The form is shown so the tree has a window handle; after that, changes from
                // another thread count as cross-thread calls.
                owner.Show();
                // With this on, touching the tree from the worker throws, and the catch below
                // records the exception.
                Control.CheckForIllegalCrossThreadCalls = true;
                new Thread(() =>
                {
                    try
                    {
                        builder.CreateMatterFolderNodes(acme, 0);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    // Set after the catch, so the wait ends whether the worker succeeded or
                    // failed.
                    done = true;
                }).Start();
                Dialogs.WaitFor(() => done);
                // Static, process-wide flag; it is turned off again so later code does not run
                // with it on.
                Control.CheckForIllegalCrossThreadCalls = false;
            }

            // An exception on a raw thread never reaches xUnit, so the captured one is asserted
            // here.
            Assert.Null(failure);
            Assert.Equal(new[] { "Correspondence", "Pleadings" }, Texts(acme));
        }

        [Fact]
        public void ReadOnlyAndPurgeRules()
        {
            builder.CreateMatterFilterNodes(tree.Nodes[1]);
            TreeNode mine = tree.Nodes[1].Nodes[0];
            builder.CreateMatterNodes(mine, 20, 1);
            TreeNode acme = mine.Nodes[0];
            builder.CreateMatterFolderNodes(acme, 0);
            TreeNode correspondence = acme.Nodes[0];
            TreeNode pleadings = acme.Nodes[1];
            // GetFilteredEntities takes the page before the page size, the reverse of the
            // builder's order; index 1 is the second entity on page 1.
            TreeNode entity = new TreeNode { Tag = service.GetFilteredEntities(service.GetEntityFilters()[0], 1, 20)[1] };
            TreeNode entityFolder = new TreeNode { Tag = new FolderObject { readOnly = false } };
            entity.Nodes.Add(entityFolder);

            UserSettings.getInstance().DocsEnabled = true;
            // Per node: a matter is false, a filter is true, Correspondence is true, Pleadings is
            // false, a bare entity is true, an entity folder tagged readOnly false is false, and
            // null is true.
            Assert.Equal(new[] { false, true, true, false, true, true, false, true },
                new[] { acme, mine.Nodes[1], correspondence, pleadings, mine, entity, entityFolder, null }.Select(builder.isNodeReadOnly));

            // With documents off, matters and their folders are read-only; entity folders are not.
            UserSettings.getInstance().DocsEnabled = false;
            Assert.Equal(new[] { true, true, false }, new[] { acme, pleadings, entityFolder }.Select(builder.isNodeReadOnly));
            // The events answer stays false for a matter even with documents off.
            Assert.False(builder.isNodeReadOnlyEvents(acme));

            // Only the items of a filter that can purge.
            builder.CreateMatterFilterNodes(tree.Nodes[2]);
            builder.CreateMatterNodes(tree.Nodes[2].Nodes[1], 20, 1);
            // acme sits under My Litigation and can purge; the first matter under Corporate's
            // second filter cannot; filter nodes, roots and null never can.
            Assert.Equal(new[] { true, false, false, false, false },
                new[] { acme, tree.Nodes[2].Nodes[1].Nodes[0], mine, tree.Nodes[1], null }.Select(builder.nodeCanPurge));
        }
    }
}
