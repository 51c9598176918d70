/*
 * A search dialog that looks up matters, entities or invoices through the office service and lists
 * the hits under the text box. The kinds offered depend on the settings flags, and the gray hint
 * text doubles as the empty state: searchHints holds every hint plus "", and entering, leaving and
 * searching all test the box against it. Picking a matter or entity adds it to the filter whose id
 * is the selected combo key and then calls refresh, while picking an invoice opens its summary
 * dialog instead.
 */
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Common.Rest.Service;
using GalsatorOutlookAddIn;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Galsator.Common.UI
{
    public class frmSearch : Form
    {
        private IOfficeService officeService;
        private Action refresh;
        private IContainer components = null;
        private Label label1;
        private ComboBox searchFilter;
        private TextBox SearchText;
        private PictureBox Search;
        private ListBox searchedData;
        private Label noData;
        /// <summary>
        /// The last entry is "", so an empty box is treated the same as one showing a hint.
        /// </summary>
        private string[] searchHints = new string[] { "Search Matters by name or number", "Search Entities by name", "Search Invoices by number, Vendor name, Matter name or number", "" };

        public frmSearch(IOfficeService officeService, bool invoicing, Action refresh)
        {
            this.officeService = officeService;
            this.refresh = refresh;
            // The controls must exist before InitializeSearchFilter binds the combo.
            InitializeComponent();
            InitializeSearchFilter(invoicing);
        }

        private void InitializeSearchFilter(bool invoicing)
        {
            // With no settings the combo stays unbound, and the hint and the search do nothing.
            Settings settings = officeService.GetSettings();
            if (settings != null)
            {
                SearchFilterSettings searchFilterSettings = settings.SearchFilterSettings;
                // Key is the id passed as filterId when a result is picked, and value is the name
                // shown in the combo. Matters and entities use the id of the first filter of each
                // kind from the settings; invoices use "3", which the invoice pick never reads.
                Dictionary<string, string> options = new Dictionary<string, string>();

                if (settings.MattersEnabled == true)
                {
                  options.Add(searchFilterSettings.AddMatterFilters[0].Id, "Matters");
                }

                if (settings.EntitiesEnabled == true)
                {
                  options.Add(searchFilterSettings.AddEntityFilters[0].Id, "Entities");
                }

                if (invoicing && settings.InvoicingEnabled == true)
                {
                    options.Add("3", "Invoices");
                }

                // Options are added in the order Matters, Entities, Invoices, so the first enabled
                // kind is selected by default.
                searchFilter.DataSource = new BindingSource(options, null);
                searchFilter.SelectedIndex = 0;
                Search.Select();
            }
        }

        /// <summary>
        /// The kind picked in the combo ("Matters", "Entities" or "Invoices"), or "" while it is
        /// unbound.
        /// </summary>
        private string selectedKind()
        {
            return searchFilter.SelectedItem == null ? "" : ((KeyValuePair<string, string>)searchFilter.SelectedItem).Value;
        }

        private void displaySearchHint()
        {
            string selectItem = selectedKind();

            // Matching ignores case; an unknown kind leaves the text as it is but still turns it
            // gray.
            if (selectItem.ToLower() == "matters")
            {
                SearchText.Text = "Search Matters by name or number";
            }
            else if (selectItem.ToLower() == "entities")
            {
                SearchText.Text = "Search Entities by name";
            }
            else if (selectItem.ToLower() == "invoices")
            {
                SearchText.Text = "Search Invoices by number, Vendor name, Matter name or number";
            }
            SearchText.ForeColor = Color.Gray;
        }

        private void SearchText_Enter(object sender, EventArgs e)
        {
            // Only hint or empty text is cleared, so a search the user typed survives leaving and
            // re-entering the box.
            if (searchHints.Contains(SearchText.Text))
            {
                this.SearchText.Text = "";
                SearchText.ForeColor = Color.Black;
            }
        }

        private void SearchText_Leave(object sender, EventArgs e)
        {
            if (searchHints.Contains(SearchText.Text))
            {
                displaySearchHint();
                searchedData.Visible = false;
            }
        }

        /// <summary>
        /// Changing kind replaces whatever is in the box with the new kind's hint and hides the old
        /// results.
        /// </summary>
        private void searchFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            displaySearchHint();
            searchedData.Visible = false;
        }

        /// <summary>
        /// Runs on a click of the search icon or on Enter in the box. The results list is cleared
        /// first, so a click while the box shows a hint ends with the list hidden.
        /// </summary>
        private void Search_Click(object sender, EventArgs e)
        {
            string selectItem = selectedKind();
            string text = SearchText.Text;

            // Reset the datasource every time Search button is clicked
            searchedData.Items.Clear();

            // An empty box, or one still showing a hint, searches nothing.
            if (!searchHints.Contains(text) && selectItem != "")
            {
                // Only the first page is requested, sized by the user's PageSize; invoices are
                // searched by text alone, without paging.
                int pageSize = UserSettings.getInstance().PageSize;
                if (selectItem.ToLower() == "matters")
                {
                    MatterSearch matterSearch = new MatterSearch();
                    matterSearch.Name = text;
                    List<Matter> matters = officeService.searchMatters(matterSearch, 1, pageSize);
                    if (matters != null)
                    {
                        foreach (Matter matter in matters)
                        {
                            searchedData.Items.Add(matter);
                        }
                    }
                }
                else if (selectItem.ToLower() == "entities")
                {
                    EntitySearch entitySearch = new EntitySearch();
                    entitySearch.Name = text;
                    List<Entity> entities = officeService.searchEntities(entitySearch, 1, pageSize);
                    if (entities != null)
                    {
                        foreach (Entity entity in entities)
                        {
                            searchedData.Items.Add(entity);
                        }
                    }
                }
                else if (selectItem.ToLower() == "invoices")
                {
                    List<Invoice> invoices = officeService.searchInvoices(text);
                    if (invoices != null)
                    {
                        foreach (Invoice invoice in invoices)
                        {
                            searchedData.Items.Add(invoice);
                        }
                    }
                }

                // Show "No results match your search criteria" if no result is returned
                noData.Visible = searchedData.Items.Count == 0;
            }

            if (searchedData.Items.Count != 0)
            {
                searchedData.Visible = true;
                // Set the height of displayed dropdownlist to fit the searched results
                int suggestMaxHeight = (searchedData.Items.Count * searchedData.ItemHeight) + searchedData.Margin.Top + searchedData.Margin.Bottom;
                // With ItemHeight 13 and margins of 3 above and below, 3 hits give 45 pixels,
                // while 10 hits give 136 and are capped at the 95-pixel MaximumSize.
                if (suggestMaxHeight <= searchedData.MaximumSize.Height)
                {
                    searchedData.Height = suggestMaxHeight;
                }
                else
                {
                    searchedData.Height = searchedData.MaximumSize.Height;
                }
            }
            else
            {
                searchedData.Visible = false;
            }
        }

        private void searchedData_MouseDown(object sender, MouseEventArgs e)
        {
            // Results are ListBox items of mixed types, so the pick is dispatched on the item's
            // runtime type.
            if (searchedData.SelectedItem != null &&
            searchedData.SelectedItem is Matter)
            {
                Matter matter = (Matter)searchedData.SelectedItem;
                // Key of the selected combo entry, the filter id chosen in InitializeSearchFilter.
                string filterId = ((KeyValuePair<string, string>)searchFilter.SelectedItem).Key;

                ItemIdentifier identifier = new ItemIdentifier(matter.Id);
                officeService.addMatterToFilter(matter.TypeId, filterId, identifier);

                // The dialog closes before refresh is called.
                Close();
                refresh();
            }
            else if (searchedData.SelectedItem != null &&
            searchedData.SelectedItem is Entity)
            {
                string filterId = ((KeyValuePair<string, string>)searchFilter.SelectedItem).Key;

                Entity entity = (Entity)searchedData.SelectedItem;
                ItemIdentifier identifier = new ItemIdentifier(entity.Id);
                officeService.addEntityToFilter(filterId, identifier);

                Close();
                refresh();
            }
            else if (searchedData.SelectedItem != null &&
            searchedData.SelectedItem is Invoice)
            {
                Invoice invoice = (Invoice)searchedData.SelectedItem;
                // The invoice summary gets refresh itself; this dialog waits for it to close,
                // disposes it and then closes without calling refresh.
                frmInvoiceSummary invoiceSummary = new frmInvoiceSummary(officeService, invoice, refresh);
                invoiceSummary.ShowDialog();
                invoiceSummary.Dispose();
                Close();
            }
        }

        private void SearchText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Search_Click(sender, e);
                // Stops the Return key from going on to the text box after the search has run.
                e.SuppressKeyPress = true;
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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSearch));
            this.label1 = new Label();
            this.searchFilter = new ComboBox();
            this.SearchText = new TextBox();
            this.Search = new PictureBox();
            this.searchedData = new ListBox();
            this.noData = new Label();
            ((ISupportInitialize)(this.Search)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(61, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Search";
            // 
            // searchFilter
            // 
            this.searchFilter.DisplayMember = "Value";
            this.searchFilter.FormattingEnabled = true;
            this.searchFilter.Location = new Point(12, 52);
            this.searchFilter.Name = "searchFilter";
            this.searchFilter.Size = new Size(92, 21);
            this.searchFilter.TabIndex = 1;
            this.searchFilter.ValueMember = "Key";
            this.searchFilter.SelectedIndexChanged += new EventHandler(this.searchFilter_SelectedIndexChanged);
            // 
            // SearchText
            // 
            this.SearchText.Location = new Point(110, 52);
            this.SearchText.Name = "SearchText";
            this.SearchText.Size = new Size(323, 20);
            this.SearchText.TabIndex = 2;
            this.SearchText.Enter += new EventHandler(this.SearchText_Enter);
            this.SearchText.KeyDown += new KeyEventHandler(this.SearchText_KeyDown);
            this.SearchText.Leave += new EventHandler(this.SearchText_Leave);
            // 
            // Search
            // 
            this.Search.BackgroundImageLayout = ImageLayout.Center;
            this.Search.Image = Properties.Resources.icon_search16;
            this.Search.InitialImage = null;
            this.Search.Location = new Point(441, 52);
            this.Search.Name = "Search";
            this.Search.Size = new Size(22, 20);
            this.Search.TabIndex = 4;
            this.Search.TabStop = false;
            this.Search.Click += new EventHandler(this.Search_Click);
            // 
            // searchedData
            // 
            this.searchedData.DisplayMember = "Name";
            this.searchedData.FormattingEnabled = true;
            this.searchedData.IntegralHeight = false;
            this.searchedData.Location = new Point(110, 72);
            this.searchedData.MaximumSize = new Size(323, 95);
            this.searchedData.Name = "searchedData";
            this.searchedData.Size = new Size(323, 0);
            this.searchedData.TabIndex = 8;
            this.searchedData.ValueMember = "ID";
            this.searchedData.Visible = false;
            this.searchedData.MouseDown += new MouseEventHandler(this.searchedData_MouseDown);
            // 
            // noData
            // 
            this.noData.AutoSize = true;
            this.noData.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.noData.ForeColor = Color.Red;
            this.noData.Location = new Point(15, 80);
            this.noData.Name = "noData";
            this.noData.Size = new Size(215, 13);
            this.noData.TabIndex = 9;
            this.noData.Text = "No results match your search criteria";
            this.noData.Visible = false;
            // 
            // frmSearch
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new Size(470, 104);
            this.Controls.Add(this.noData);
            this.Controls.Add(this.searchedData);
            this.Controls.Add(this.Search);
            this.Controls.Add(this.SearchText);
            this.Controls.Add(this.searchFilter);
            this.Controls.Add(this.label1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSearch";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Search";
            ((ISupportInitialize)(this.Search)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
