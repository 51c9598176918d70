/*
 * Checks uploads and downloads through the FileTransferManager instance against one shared
 * InMemoryOfficeService. DocumentManager.addToFolder reads a local file into a create request and
 * leaves a staged copy under "File Transfer Documents" in Global.WorkingPath. startBulkFileUploads
 * and startBulkFileDownloads run a batch and report through a callback. The Upload and Download
 * helpers wait for that callback with Dialogs.WaitFor before reading the results. The service, the
 * manager and the staging folder are shared, so documents created or checked in by one test stay
 * visible to the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Common.Utility;
using Galsator.Stubs;
using Xunit;
using static Galsator.Common.Utility.FileTransferManager;

namespace Galsator.Tests
{
    public class TransferTests
    {
        /// <summary>
        /// FileTransferManager keeps the service of its first Initialize, so these tests share one.
        /// </summary>
        private static readonly InMemoryOfficeService service = new InMemoryOfficeService();
        /// <summary>
        /// The folder where addToFolder leaves staged copies; a finished upload batch empties it.
        /// </summary>
        private static readonly string staging = Path.Combine(Global.WorkingPath, "File Transfer Documents");

        /// <summary>
        /// A static constructor runs Initialize once, before any test of the class uses the
        /// manager.
        /// </summary>
        static TransferTests()
        {
            FileTransferManager.Initialize(service, new SynchronizationContext());
        }

        private static string WriteFile(string name, string text)
        {
            // Source files get their own folder, created when needed, apart from the staging
            // folder the manager fills.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Global.WorkingPath, "galsator-sources")).FullName, name);
            File.WriteAllText(path, text);
            return path;
        }

        private static List<FileTransferResult> Upload(params IFileUploadInfo[] uploads)
        {
            FileUploadEventArgs done = null;
            // The callback stores the event data, and WaitFor polls until it is set. The results
            // are read only after the batch has reported.
            FileTransferManager.GetInstance().startBulkFileUploads(uploads.ToList(), (sender, e) => done = e);
            Dialogs.WaitFor(() => done != null);
            return done.uploadResults;
        }

        private static string[] Texts(FileTransferResult result)
        {
            // Flattens a result to four strings so a whole result compares in one assert. A
            // missing error gives null.
            return new[] { result.fileID, result.fileName, result.success.ToString(), result.error?.Message };
        }

        [Fact]
        public void AddToFolderStagesTheUploadOfAFile()
        {
            string path = WriteFile("galsator-notes.txt", "meeting notes");
            FolderObject folder = service.GetFolder("f-m03-1");

            CreateFileUploadInfo info = new DocumentManager(service).addToFolder(path, folder, "galsator-notes.txt");

            Assert.Equal("galsator-notes.txt", info.fileName);
            Assert.Equal(folder.Id, info.file.FolderId);
            // 13 is the byte count of "meeting notes" in UTF-8.
            Assert.Equal(13, info.file.Size);
            Assert.Equal("meeting notes", Encoding.UTF8.GetString(info.file.Content.Content));
            // The staged stream holds the same text as the request's content.
            using (StreamReader staged = new StreamReader(info.content))
            {
                Assert.Equal("meeting notes", staged.ReadToEnd());
            }
        }

        /// <summary>
        /// Another program holds the file open for reading: the upload only reads it too.
        /// </summary>
        [Fact]
        public void AddToFolderReadsAFileThatIsOpenElsewhere()
        {
            string path = WriteFile("galsator-open.txt", "open notes");
            CreateFileUploadInfo info = null;

            // While this handle is open, any attempt to open the file for writing fails. The empty
            // message list shows addToFolder read the file without one.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Empty(Dialogs.Run(() => info = new DocumentManager(service).addToFolder(path, service.GetFolder("f-m03-1"), "galsator-open.txt")));
            }

            Assert.Equal("open notes", Encoding.UTF8.GetString(info.file.Content.Content));
        }

        [Fact]
        public void AddToFolderNamesAnEmailBySubjectAndDate()
        {
            string path = WriteFile("galsator-mail.eml", "From: Ann Lee <ann@example.com>\r\nTo: Bob Roe <bob@example.com>\r\n"
                + "Subject: Budget\r\nDate: Fri, 15 Mar 2024 09:30:00 +0000\r\n\r\nHello\r\n");
            // The expected name uses DateTime's default text for the local sent time, so it
            // follows the culture the test runs in.
            DateTime sent = new DateTime(2024, 3, 15, 9, 30, 0, DateTimeKind.Utc).ToLocalTime();

            // This overload takes the FileObject first and the path last. It names the upload from
            // the email's subject and date, not from the file name.
            CreateFileUploadInfo info = new DocumentManager(service).addToFolder(new FileObject { Name = "galsator-mail.eml" }, service.GetFolder("f-m03-1"), path);

            Assert.Equal("Budget_" + sent + ".eml", info.file.Name);
            // The stored sender is quoted although the header has no quotes, and CC stays empty
            // because the mail has no Cc header.
            Assert.Equal(new[] { "\"Ann Lee\" <ann@example.com>", "Budget", "Bob Roe,\r\n", "" },
                new[] { info.file.EmailInfo.From, info.file.EmailInfo.Subject, info.file.EmailInfo.To, info.file.EmailInfo.Cc });
            Assert.Equal(sent, info.file.AuthoredDate);
        }

        [Fact]
        public void AddToFolderWarnsOfAFileOverTheSizeLimit()
        {
            InMemoryOfficeService limited = new InMemoryOfficeService();
            // A limit of 0 MB makes any non-empty file too large.
            limited.GetSettings().DocumentUploadSizeLimit = 0;
            string path = WriteFile("galsator-large.txt", "too large");
            CreateFileUploadInfo info = null;

            List<string> shown = Dialogs.Run(() => info = new DocumentManager(limited).addToFolder(path, limited.GetFolder("f-m03-1"), "galsator-large.txt"));

            // An oversize file yields no request, only one warning that names the file and its
            // size.
            Assert.Null(info);
            Assert.Single(shown);
            Assert.StartsWith("Size of galsator-large.txt (", shown[0]);
            Assert.EndsWith(" MB) exceeds the file upload limit of 0 MB", shown[0]);
        }

        [Fact]
        public void BulkUploadCreatesFilesAndChecksInVersions()
        {
            DocumentManager manager = new DocumentManager(service);
            // A new file for folder f-m04-1; the service receives its content only when the batch
            // runs.
            CreateFileUploadInfo create = manager.addToFolder(WriteFile("galsator-brief.txt", "brief"), service.GetFolder("f-m04-1"), "galsator-brief.txt");
            // Checks in d2 with new content. false marks it as not checked out by the user, so the
            // manager checks it out first.
            CheckInUploadInfo checkIn = new CheckInUploadInfo(service.GetFile("d2", false), new MemoryStream(Encoding.UTF8.GetBytes("amended answer")), "amended", false);
            // A create request made with its content only, not through addToFolder.
            CreateFileUploadInfo bare = new CreateFileUploadInfo(new FileObject { Name = "galsator-bare.txt", FolderId = "f-m04-1" }, new MemoryStream(Encoding.UTF8.GetBytes("bare")));
            int started = 0;
            int finished = 0;
            // The global handlers stay on the shared manager for later batches. They fire once per
            // batch, not once per file: three files give 1 and 1.
            FileTransferManager.GetInstance().addGlobalPreTransferEventHandler((sender, e) => started++);
            FileTransferManager.GetInstance().addGlobalPostTransferEventHandler((sender, e) => finished++);
            // The addToFolder call above has left at least one staged file.
            Assert.NotEmpty(Directory.GetFiles(staging));

            List<FileTransferResult> results = Upload(create, checkIn, bare);

            // The result for a created file reads N/A as its id; the service's id for the new file
            // is read from create.file below.
            Assert.Equal(new[] { "N/A", "galsator-brief.txt", "True", null }, Texts(results[0]));
            Assert.Equal(new[] { "d2", "Answer.txt", "True", null }, Texts(results[1]));
            Assert.Equal("brief", Encoding.UTF8.GetString(service.GetFile(create.file.Id, true).Content.Content));
            Assert.Equal("f-m04-1", service.GetFile(create.file.Id, false).FolderId);
            Assert.Equal("amended answer", Encoding.UTF8.GetString(service.GetFile("d2", true).Content.Content));
            Assert.Equal("bare", Encoding.UTF8.GetString(service.GetFile(bare.file.Id, true).Content.Content));
            // After the batch, the staging folder holds no files.
            Assert.Empty(Directory.GetFiles(staging));
            Assert.Equal(new[] { 1, 1 }, new[] { started, finished });

            // The one-time callback of the first batch does not run for the second.
            Assert.Empty(Upload());
            // An empty batch still raises each global handler once, taking both counts to 2.
            Assert.Equal(new[] { 2, 2 }, new[] { started, finished });
        }

        /// <summary>
        /// A document not checked out by the user is checked out first; one marked as checked out
        /// goes straight to check-in, which the server refuses when it is not.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void CheckInChecksOutFirstUnlessAlreadyCheckedOut(bool initialStateCheckedOutByMe, bool succeeds)
        {
            FileObject file = service.GetFile("d4", false);

            // One byte of content is enough, because only whether the check-in is accepted
            // matters.
            FileTransferResult result = Upload(new CheckInUploadInfo(file, new MemoryStream(new byte[] { 1 }), "", initialStateCheckedOutByMe)).Single();

            Assert.Equal(succeeds, result.success);
            Assert.Equal(succeeds ? null : "The document Engagement letter.txt is not checked out.", result.error?.Message);
        }

        private static List<FileTransferResult> Download(string directory, params string[] ids)
        {
            FileDownloadEventArgs done = null;
            // Each request gets the directory with a trailing separator added.
            List<FileDownloadInfo> requests = ids.Select(id => new FileDownloadInfo(service.GetFile(id, false), directory + Path.DirectorySeparatorChar)).ToList();
            FileTransferManager.GetInstance().startBulkFileDownloads(requests, (sender, e) => done = e);
            Dialogs.WaitFor(() => done != null);
            return done.downloadResults;
        }

        private static string EmptyFolder(string name)
        {
            // Creates the folder if needed and deletes its files, so earlier runs leave nothing
            // behind. Subfolders are left as they are.
            string directory = Directory.CreateDirectory(Path.Combine(Global.WorkingPath, name)).FullName;
            foreach (string file in Directory.GetFiles(directory))
            {
                File.Delete(file);
            }
            return directory;
        }

        [Fact]
        public void BulkDownloadWritesEachDocumentIntoTheFolder()
        {
            string directory = EmptyFolder("galsator-downloads");

            List<FileTransferResult> results = Download(directory, "d1", "d3");

            // Two documents give a single result for the whole batch. Its id and name fields hold
            // "fileDownloadWorker" and "startBulkFileDownloads", not a document's id and name.
            Assert.Equal(new[] { "fileDownloadWorker", "startBulkFileDownloads", "True", null }, Texts(results.Single()));
            Assert.Equal("Acme Corporation files this complaint against Beta Holdings.", File.ReadAllText(Path.Combine(directory, "Complaint.txt")));
            Assert.Equal("Office Supplies Ltd will deliver paper monthly.", File.ReadAllText(Path.Combine(directory, "Supply agreement.txt")));
        }

        /// <summary>
        /// A second batch while the first runs is refused, and its callback never runs.
        /// </summary>
        [Fact]
        public void BulkDownloadRefusesASecondBatchWhileOneRuns()
        {
            string directory = EmptyFolder("galsator-busy") + Path.DirectorySeparatorChar;
            List<FileDownloadInfo> requests = new List<FileDownloadInfo> { new FileDownloadInfo(service.GetFile("d1", false), directory) };
            FileDownloadEventArgs done = null;
            int refusedCallbacks = 0;

            // The first batch starts without a wait, so the second call below comes while it runs.
            FileTransferManager.GetInstance().startBulkFileDownloads(requests, (sender, e) => done = e);
            Assert.Throws<InvalidOperationException>(() => FileTransferManager.GetInstance().startBulkFileDownloads(requests, (sender, e) => refusedCallbacks++));
            // Waiting lets the first batch finish before another test uses the shared manager.
            Dialogs.WaitFor(() => done != null);

            Assert.Equal(0, refusedCallbacks);
        }

        [Fact]
        public void BulkDownloadNumbersANameAlreadyInTheFolder()
        {
            string directory = EmptyFolder("galsator-numbered");
            // A file already named Complaint.txt is left untouched.
            File.WriteAllText(Path.Combine(directory, "Complaint.txt"), "kept");

            // d1 is asked for twice. The first copy becomes Complaint(1).txt and the second
            // Complaint(2).txt, counting up past names already in use.
            Download(directory, "d1", "d1");

            Assert.Equal("kept", File.ReadAllText(Path.Combine(directory, "Complaint.txt")));
            Assert.StartsWith("Acme", File.ReadAllText(Path.Combine(directory, "Complaint(1).txt")));
            Assert.StartsWith("Acme", File.ReadAllText(Path.Combine(directory, "Complaint(2).txt")));
        }
    }
}
