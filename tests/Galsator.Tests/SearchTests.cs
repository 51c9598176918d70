/*
 * Drives frmSearch through its own controls. A test picks a kind in searchFilter, types into
 * SearchText, clicks the Search picture box, and then clicks the first row of searchedData. A
 * picked matter or entity is added to the search filters, and the refresh callback runs once. A
 * picked invoice opens frmInvoiceSummary as a modal form. With no settings or no results, the
 * result list stays hidden. refreshes counts the calls of the callback passed to each form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galsator.Common.Rest.Model;
using Galsator.Common.Rest.Service;
using Galsator.Common.UI;
using Galsator.Stubs;
using GalsatorOutlookAddIn;
using Xunit;

namespace Galsator.Tests
{
    public class SearchTests
    {
        private readonly InMemoryOfficeService service = new InMemoryOfficeService();
        /// <summary>
        /// Starts at 0 for each test, since xUnit builds a new instance per test method.
        /// </summary>
        private int refreshes;

        /// <summary>
        /// Searches the kind at that place in the form's list for text, then picks the first result
        /// when there is one, handing each modal form it opens to seen. The form is left open only
        /// when nothing is picked.
        /// </summary>
        private frmSearch Search(int kind, string text, System.Action<Form> seen = null)
        {
            frmSearch form = new frmSearch(service, true, () => refreshes++);
            form.Show();
            Dialogs.Find<ComboBox>(form, "searchFilter").SelectedIndex = kind;
            Dialogs.Find<TextBox>(form, "SearchText").Text = text;
            Dialogs.Raise(Dialogs.Find<PictureBox>(form, "Search"), "OnClick", System.EventArgs.Empty);
            ListBox results = Dialogs.Find<ListBox>(form, "searchedData");
            // With no results nothing is clicked, so the form stays open for the caller to inspect
            // and dispose.
            if (results.Items.Count > 0)
            {
                results.SelectedIndex = 0;
                // A single left click on the selected row picks it. seen receives each modal form
                // the pick opens.
                Dialogs.Run(() => Dialogs.Raise(results, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)), seen);
            }
            return form;
        }

        [Theory]
        [InlineData(0, "CARTER", "m03")]
        [InlineData(1, "office", "e3")]
        public void AddsAPickedMatterOrEntityToTheSearchFilter(int kind, string text, string id)
        {
            frmSearch form = Search(kind, text);

            // The picked id must now be among the matters or entities the service returns for the
            // first saved filter of that kind.
            List<string> matters = service.GetFilteredMatters(service.GetMatterTypes()[0], service.GetSettings().SearchFilterSettings.AddMatterFilters[0], 1, 20).Select(m => m.Id).ToList();
            List<string> entities = service.GetFilteredEntities(service.GetSettings().SearchFilterSettings.AddEntityFilters[0], 1, 20).Select(e => e.Id).ToList();
            Assert.Contains(id, kind == 0 ? matters : entities);
            // Picking a result closes the search form and calls the refresh callback once.
            Assert.True(form.IsDisposed);
            Assert.Equal(1, refreshes);
        }

        [Fact]
        public void OpensTheSummaryOfAPickedInvoice()
        {
            List<Form> modal = new List<Form>();
            string[] texts = null;

            frmSearch form = Search(2, "inv-1003", f =>
            {
                modal.Add(f);
                // The summary's control texts are captured inside the callback, while the form is
                // still open.
                texts = f.Controls.Cast<Control>().Select(c => c.Text).ToArray();
            });

            Assert.IsType<frmInvoiceSummary>(modal.Single());
            // The invoice number shows in capitals although "inv-1003" was typed, so the search
            // ignores letter case, as the "CARTER" case does too.
            Assert.Equal(new[] { "INV-1003 Office Supplies Ltd", "i3" }, texts);
            Assert.True(form.IsDisposed);
        }

        /// <summary>
        /// The server stand-in answering no settings, so the form offers no kind to search.
        /// </summary>
        private class NoSettingsService : InMemoryOfficeService, IOfficeService
        {
            /// <summary>
            /// Declared with new, with IOfficeService listed again on the class, so calls made
            /// through the interface reach this method rather than the base one.
            /// </summary>
            public new Settings GetSettings()
            {
                return null;
            }
        }

        [Fact]
        public void SearchesNothingWithoutSettings()
        {
            using (frmSearch form = new frmSearch(new NoSettingsService(), true, () => refreshes++))
            {
                form.Show();
                TextBox text = Dialogs.Find<TextBox>(form, "SearchText");
                Dialogs.Raise(text, "OnLeave", System.EventArgs.Empty);
                text.Text = "acme";
                Dialogs.Raise(Dialogs.Find<PictureBox>(form, "Search"), "OnClick", System.EventArgs.Empty);

                // Without settings, neither the result list nor the no-data notice is shown.
                Assert.False(Dialogs.Find<ListBox>(form, "searchedData").Visible);
                Assert.False(Dialogs.Find<Label>(form, "noData").Visible);
            }
        }

        [Fact]
        public void ShowsTheNoticeWhenNothingIsFound()
        {
            using (frmSearch form = Search(0, "nothing like this"))
            {
                Assert.True(Dialogs.Find<Label>(form, "noData").Visible);
                Assert.False(Dialogs.Find<ListBox>(form, "searchedData").Visible);
            }
            // No row was picked, so the refresh callback never ran. The count is checked after the
            // form is disposed.
            Assert.Equal(0, refreshes);
        }
    }
}
