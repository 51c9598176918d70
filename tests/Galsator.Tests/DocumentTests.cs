/*
 * Checks document, folder and feature-switch operations against an InMemoryOfficeService whose
 * seeded ids (documents such as d1, folders such as f-m01-1 and f-m03-1) the tests name directly.
 * DocumentManager and Controller act on that service. Dialogs.Run collects the messages they show,
 * so a test can compare them with the text it expects. The SettingsManager tests combine
 * UserSettings.getInstance with the settings object the service returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Exceptions;
using Galsator.Common.Rest.Model;
using Galsator.Common.Utility;
using Galsator.Stubs;
using Xunit;

namespace Galsator.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Each test gets a new service, because xUnit builds a new instance of the class for every
        /// test method. Copies, moves and removals in one test therefore never reach another.
        /// </summary>
        private readonly InMemoryOfficeService service = new InMemoryOfficeService();

        [Fact]
        public void CopiesMovesAndRemovesADocument()
        {
            DocumentManager manager = new DocumentManager(service);
            FileObject complaint = service.GetFile("d1", false);
            FolderObject target = service.GetFolder("f-m03-1");

            manager.copyDocument(complaint, target);
            // The copy has put a Complaint.txt into the target folder: the service refuses a
            // second file of that name there, while d1 itself stays in its first folder.
            Exception duplicate = Assert.ThrowsAny<Exception>(() => service.CreateFile(new FileObject { Name = "Complaint.txt", FolderId = target.Id }));
            Assert.Contains("not unique", duplicate.Message);
            Assert.Equal("f-m01-1", service.GetFile("d1", false).FolderId);

            // Unlike the copy, the move changes the folder id of d1 itself.
            manager.moveDocument(complaint, target);
            Assert.Equal(target.Id, service.GetFile("d1", false).FolderId);

            // Once d1 is removed it can no longer be fetched, and a second removal or a copy of
            // the removed document fails with NotFoundException too.
            manager.remove(complaint);
            Assert.Throws<NotFoundException>(() => service.GetFile("d1", false));
            Assert.Throws<NotFoundException>(() => manager.remove(complaint));
            Assert.Throws<NotFoundException>(() => manager.copyDocument(complaint, target));
        }

        /// <summary>
        /// 3 created; 0 a name the parent holds; 2 a read-only parent; 1 a parent gone. Each
        /// failure shows its message.
        /// </summary>
        [Theory]
        [InlineData("f-m03", "Drafts", 3, null)]
        [InlineData("f-m03", "Pleadings", 0, "A folder with the name \"Pleadings\" already exists in the selected parent folder. Please re-name and try again.")]
        [InlineData("f-m01-2", "Drafts", 2, "You do not have rights to create a folder here.")]
        [InlineData("f-gone", "Drafts", 1, "The parent folder no longer exists in the Database.  Refreshing your plug-in...")]
        public void CreateSubFolderReturnsItsResultCode(string parentId, string name, int expected, string message)
        {
            // When GetFolder gives null, as the f-gone case needs, a folder holding only that id
            // is built to play the parent.
            FolderObject parent = service.GetFolder(parentId) ?? new FolderObject { Id = parentId };
            // -1 is none of the result codes, so a call that never assigns result fails the first
            // assert.
            int result = -1;

            List<string> shown = Dialogs.Run(() => result = new Controller(service).createSubFolder(name, parent));

            Assert.Equal(expected, result);
            Assert.Equal(message, shown.LastOrDefault());
            // Only a created folder (code 3) leaves Drafts among the parent's children; in every
            // other case no folder of that name is there.
            Assert.Equal(expected == 3, service.GetChildFolders(parent).Any(f => f.Name == "Drafts"));
        }

        [Fact]
        public void SettingsManagerNeedsTheUserSwitchAndTheServerSetting()
        {
            UserSettings user = UserSettings.getInstance();
            user.DocsEnabled = true;
            user.ApptsEnabled = false;
            user.TasksEnabled = true;
            // Tasks are on for the user but off in the service's settings, so IsTasksEnabled must
            // read false: a feature needs both switches on.
            service.GetSettings().TasksEnabled = false;
            SettingsManager settings = new SettingsManager(service);

            Assert.True(settings.IsDocumentsEnabled());
            Assert.False(settings.IsAppointmentsEnabled());
            Assert.False(settings.IsTasksEnabled());
            Assert.True(settings.IsInvoicingEnabled());
            // 15 is the interval the service's settings supply when the test changes nothing.
            Assert.Equal(15, settings.SyncInterval());
        }

        /// <summary>
        /// With no service every call fails: the switches read as off, SyncInterval lets the error
        /// through.
        /// </summary>
        [Fact]
        public void SettingsManagerReadsAFailingServiceAsOff()
        {
            UserSettings.getInstance().DocsEnabled = true;
            SettingsManager settings = new SettingsManager(null);

            Assert.False(settings.IsDocumentsEnabled());
            Assert.False(settings.IsMattersEnabled());
            Assert.Throws<NullReferenceException>(() => settings.SyncInterval());
        }
    }
}
