using Galsator.Common.Rest.Model;
using Galsator.Common.Rest.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Galsator.Common.Helpers;

namespace Galsator.Common.Utility
{
    /// <summary>
    /// A singleton class that contains a background worker to handle uploading
    /// a list of files asynchronously.
    /// </summary>
    public class FileTransferManager
    {
        /// <summary>
        /// Logger shared by every instance; messages below carry a "FileTransferManager" prefix so
        /// they can be found in a shared log.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FileTransferManager));
        /// <summary>
        /// Temporary staging folder for files queued for creation. CreateFileUploadInfo copies
        /// content here, and every file in it is deleted after each upload batch finishes.
        /// </summary>
        private static String FILE_TRANSFER_DIRECTORY = Global.WorkingPath + "File Transfer Documents\\";

        private IOfficeService officeService;
        private static FileTransferManager transferManager;

        private BackgroundWorker fileUploadWorker;
        private BackgroundWorker fileDownloadWorker;

        private readonly SynchronizationContext UIThreadContext;

        private List<EventHandler<FileDownloadEventArgs>> oneTimePostDownloadEventHandlers;
        private List<EventHandler<FileUploadEventArgs>> oneTimePostUploadEventHandlers;

        private event EventHandler<FileDownloadEventArgs> afterDownload;
        private event EventHandler<FileUploadEventArgs> afterUpload;
        private event EventHandler global_BeforeTransfer;
        private event EventHandler<FileTransferCompleteEventArgs> global_AfterTransfer;

        /// <summary>
        /// Private so that only Initialize can build the instance. The context is kept so that
        /// handlers can be marshalled back to the UI thread from worker completion.
        /// </summary>
        private FileTransferManager(IOfficeService officeService, SynchronizationContext UIThreadContext)
        {
            this.officeService = officeService;

            this.UIThreadContext = UIThreadContext;

            // download bgw
            fileDownloadWorker = new BackgroundWorker();
            fileDownloadWorker.DoWork += new DoWorkEventHandler(fileDownloadWorker_DoWork);
            fileDownloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(fileDownloadWorker_RunWorkerCompleted);

            // upload bgw
            fileUploadWorker = new BackgroundWorker();
            fileUploadWorker.DoWork += new DoWorkEventHandler(fileUploadWorker_DoWork);
            fileUploadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(fileUploadWorker_RunWorkerCompleted);

            // one-time event handler tracking
            oneTimePostDownloadEventHandlers = new List<EventHandler<FileDownloadEventArgs>>();
            oneTimePostUploadEventHandlers = new List<EventHandler<FileUploadEventArgs>>();
        }

        /// <summary>
        /// Only the first call has any effect; later calls keep the first service and context. Call
        /// this before GetInstance, which returns null until then.
        /// </summary>
        public static void Initialize(IOfficeService officeService, SynchronizationContext UIThreadContext)
        {
            // initialize the singleton object
            if (FileTransferManager.transferManager == null)
            {
                FileTransferManager.transferManager = new FileTransferManager(officeService, UIThreadContext);
            }
        }

        /// <summary>
        /// Returns null if Initialize has not been called yet.
        /// </summary>
        public static FileTransferManager GetInstance()
        {
            // return the singleton object
            return FileTransferManager.transferManager;
        }

        /// <summary>
        /// Add a "global" callback function to run before download or upload files. Note: This callback
        /// function has no arguments (does not receive file list).
        /// 
        /// The callback function will be applied for all uploads/downloads started for the rest of
        /// the life of this class.
        /// </summary>
        /// <param name="callback">Handler function to run before file transfer started</param>
        public void addGlobalPreTransferEventHandler(EventHandler callback)
        {
            // add the callback to the global pre transfer event handler
            this.global_BeforeTransfer += callback;
        }

        /// <summary>
        /// Add a "global" callback function to run after download or upload files has completed.
        /// 
        /// The callback function will be applied for all uploads/downloads started after this
        /// function has been executed for the rest of the life of this class.
        /// </summary>
        /// <param name="callback">Handler function to run after file transfer has completed</param>
        public void addGlobalPostTransferEventHandler(EventHandler<FileTransferCompleteEventArgs> callback)
        {
            // add the callback to the global post transfer event handler
            this.global_AfterTransfer += callback;
        }

        /// <summary>
        /// Add a ONE-TIME callback function to run after download has completed.
        /// </summary>
        /// <param name="callback">Handler function to run after download has completed (one-time)</param>
        public void addOneTimePostDownloadEventHandler(EventHandler<FileDownloadEventArgs> callback)
        {
            // add the callback to the post download event handler
            this.afterDownload += callback;
            // Tracked separately so removeOneTimePostDownloadEventHandlers can unsubscribe exactly
            // these handlers once a batch completes, leaving any other subscribers in place.
            this.oneTimePostDownloadEventHandlers.Add(callback);
        }

        /// <summary>
        /// Add a ONE-TIME callback function to run after upload has completed.
        /// </summary>
        /// <param name="callback">Handler function to run after upload has completed (one-time)</param>
        public void addOneTimePostUploadEventHandler(EventHandler<FileUploadEventArgs> callback)
        {
            // add the callback to the post upload event handler
            this.afterUpload += callback;
            // Tracked for removal after the next upload batch completes.
            this.oneTimePostUploadEventHandlers.Add(callback);
        }

        /// <summary>
        /// Used internally by the FileTransferManager to remove the one-time download callback function(s)
        /// after they have been executed.
        /// </summary>
        private void removeOneTimePostDownloadEventHandlers()
        {
            // remove one-time event handlers
            foreach (EventHandler<FileDownloadEventArgs> callback in this.oneTimePostDownloadEventHandlers)
            {
                // Removing a delegate that was added twice removes only one subscription. The list
                // holds it twice as well, so each copy is removed.
                this.afterDownload -= callback;
            }

            // reset the list
            this.oneTimePostDownloadEventHandlers.Clear();
        }

        /// <summary>
        /// Used internally by the FileTransferManager to remove the one-time upload callback function(s)
        /// after they have been executed.
        /// </summary>
        private void removeOneTimePostUploadEventHandlers()
        {
            // remove one-time event handlers
            foreach (EventHandler<FileUploadEventArgs> callback in this.oneTimePostUploadEventHandlers)
            {
                this.afterUpload -= callback;
            }

            // reset the list
            this.oneTimePostUploadEventHandlers.Clear();
        }

        /// <summary>
        /// Used internally by the FileTransferManager to execute the on-upload-finished callback
        /// function registered by a call to addOneTimePostUploadEventHandler()
        /// </summary>
        protected virtual void onFileUploadFinished(FileUploadEventArgs e)
        {
            //execute on-upload-finished callback function
            if (this.afterUpload != null)
            {
                // Runs every handler currently on the event, including one-time handlers that were
                // registered for earlier calls and not yet removed.
                this.afterUpload(this, e);
            }
        }

        /// <summary>
        /// Used internally by the FileTransferManager to execute the on-download-finished callback
        /// function registered by a call to addOneTimePostDownloadEventHandler()
        /// </summary>
        protected virtual void onFileDownloadFinished(FileDownloadEventArgs e)
        {
            //execute on-download-finished callback function
            if (this.afterDownload != null)
            {
                this.afterDownload(this, e);
            }
        }

        /// <summary>
        /// Used internally by the FileTransferManager to execute the global pre-transfer callback
        /// function registered by a call to addGlobalPreTransferEventHandler()
        /// </summary>
        protected virtual void onTransferStarted(EventArgs e)
        {
            // execute the global pre-transfer callback
            if (this.global_BeforeTransfer != null)
            {
                this.global_BeforeTransfer(this, e);
            }
        }

        /// <summary>
        /// Used internally by the FileTransferManager to execute the global post-transfer callback
        /// function registered by a call to addGlobalPostTransferEventHandler()
        /// </summary>
        protected virtual void onTransferFinished(FileTransferCompleteEventArgs e)
        {
            // execute the global post-transfer callback
            if (this.global_AfterTransfer != null)
            {
                this.global_AfterTransfer(this, e);
            }
        }

        /// <summary>
        /// Start bulk file downloads with a list of fileId - filePath (eg. 12345 - d:/downloads/) pairs
        /// </summary>
        /// <param name="downloadRequests">list of downloadInfo objects with file ids, paths, and names</param>
        /// <param name="callback">callback function to run after all files have been downloaded</param>
        /// <param name="callbackArguments">list of non-file arguments to be passed to the callback function</param>
        public void startBulkFileDownloads(List<FileDownloadInfo> downloadRequests,
            EventHandler<FileDownloadEventArgs> callback = null, List<object> callbackArguments = null)
        {
            // set the callback function, unless a running batch makes RunWorkerAsync below throw
            if (callback != null && !this.fileDownloadWorker.IsBusy)
            {
                // Registered before the worker starts so it is in place when completion fires.
                this.addOneTimePostDownloadEventHandler(callback);
            }

            // execute the global pre-transfer handler
            this.UIThreadContext.Send(delegate
            {
                this.onTransferStarted(EventArgs.Empty);
            }, null);

            // run the file downloads
            FileDownloadEventArgs arguments = new FileDownloadEventArgs(downloadRequests, null, callbackArguments);
            // RunWorkerAsync throws InvalidOperationException while a previous download is still
            // running. The callback was not added then, so it never runs.
            this.fileDownloadWorker.RunWorkerAsync(arguments);
            // A null downloadRequests makes this throw, but only after the worker has been started
            // with it.
            log.Info("FileTransferManager - startBulkFileDownloads() has started with " + downloadRequests.Count
                + " files");
        }

        private void fileDownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FileDownloadEventArgs arguments = (FileDownloadEventArgs)e.Argument;
            List<FileDownloadInfo> fileDownloads = arguments.downloadRequests;
            List<FileTransferResult> results = new List<FileTransferResult>();

            List<FileObject> fileObjects = new List<FileObject>();

            // Every file is written to the first request's filePath. Per-file paths after the
            // first are ignored, so the path must be a directory ending in a separator. For
            // example, "d:\dl\" + "a.pdf" gives "d:\dl\a.pdf".
            String directoryPath = "";
            // An empty list produces an empty result list. The completion handlers still run.
            if (fileDownloads.Count > 0)
            {
                directoryPath = fileDownloads[0].filePath;

                foreach (FileDownloadInfo d in fileDownloads)
                {
                    FileObject fileObj = new FileObject();
                    fileObj.Id = d.fileID;
                    fileObj.Name = d.fileName;
                    fileObjects.Add(fileObj);
                }

                // A single result covers the whole batch, with
                // "fileDownloadWorker"/"startBulkFileDownloads" in the id and name slots.
                // IOExceptions for individual files are handled inside downloadDocumentsToFolder
                // and do not mark this result as failed.
                try
                {
                    log.Info("FileTransferManager - downloadDocumentsToFolder() started with " + fileObjects.Count
                        + " files");
                    this.downloadDocumentsToFolder(fileObjects, directoryPath, true);
                    results.Add(new FileTransferResult("fileDownloadWorker", "startBulkFileDownloads", true, null));
                }
                catch (Exception ex)
                {
                    log.Error("FileTransferManager - Error downloading files, Exception: " + ex);
                    results.Add(new FileTransferResult("fileDownloadWorker", "startBulkFileDownloads", false, ex));
                }
            }

            // set the results object of the event args
            arguments.downloadResults = results;
            // The same args object becomes the result, so callbacks see both the original requests
            // and the results.
            e.Result = arguments;
        }

        private void fileDownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, reading e.Result throws here. The null-list case in DoWork would
            // end up on this path.
            FileDownloadEventArgs fileDownloadEventArgs = (FileDownloadEventArgs)e.Result;
            FileTransferCompleteEventArgs transferResultEventArgs = new FileTransferCompleteEventArgs(
                fileDownloadEventArgs.downloadResults);

            // execute the on-transfer-finished handler function
            UIThreadContext.Send(delegate
            {
                this.onTransferFinished(transferResultEventArgs);
            }, null);

            // execute the on-file-download-finished handler function
            UIThreadContext.Send(delegate
            {
                this.onFileDownloadFinished(fileDownloadEventArgs);
            }, null);

            // remove one-time event handlers
            this.removeOneTimePostDownloadEventHandlers();

            log.Info("FileTransferManager - downloadDocumentsToFolder() finished processing all files");
        }

        /// <summary>
        /// Start bulk file uploads with a list of uploadInfo objects (either CheckInUploadInfo or CreateFileUploadInfo)
        /// </summary>
        /// <param name="uploadRequests">list of upload info objects</param>
        /// <param name="callback">callback function to run after all files have been uploaded</param>
        /// <param name="callbackArguments">list of non-file arguments to be passed to the callbacks function</param>
        public void startBulkFileUploads(List<IFileUploadInfo> uploadRequests,
            EventHandler<FileUploadEventArgs> callback = null, List<Object> callbackArguments = null)
        {
            // set the callback function, unless a running batch makes RunWorkerAsync below throw
            if (callback != null && !this.fileUploadWorker.IsBusy)
            {
                this.addOneTimePostUploadEventHandler(callback);
            }

            // execute the global pre-transfer handler
            this.UIThreadContext.Send(delegate
            {
                this.onTransferStarted(EventArgs.Empty);
            }, null);

            // run the file uploads
            FileUploadEventArgs arguments = new FileUploadEventArgs(uploadRequests, null, callbackArguments);
            // Throws InvalidOperationException if an upload batch is already running.
            this.fileUploadWorker.RunWorkerAsync(arguments);
            log.Info("FileTransferManager - startBulkFileUploads() has started with " + uploadRequests.Count
                    + " files");
        }

        private void fileUploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FileUploadEventArgs arguments = (FileUploadEventArgs) e.Argument;
            List<IFileUploadInfo> fileUploads = arguments.uploadRequests;
            List<FileTransferResult> results = new List<FileTransferResult>();

            // upload each file, keeping a list of successful/failed uploads
            foreach (IFileUploadInfo file in fileUploads)
            {
                try
                {
                    // An exact type match is used, so subclasses of either info type are skipped.
                    // Unknown types are also recorded as successes without any upload.
                    if (file.GetType() == typeof(CreateFileUploadInfo))
                    {
                        // create the file on the server
                        CreateFileUploadInfo createFileInfo = (CreateFileUploadInfo) file;
                        // A file given without its content is sent with the staged copy.
                        if (createFileInfo.file.Content == null)
                        {
                            using (Stream staged = createFileInfo.content)
                            {
                                createFileInfo.file.Content = new FileContent { Content = streamToByteArray(staged) };
                            }
                        }

                        officeService.CreateFile(createFileInfo.file);

                        log.Info("FileTransferManager - finished creating file Name: " + createFileInfo.fileName);
                    }
                    else if (file.GetType() == typeof(CheckInUploadInfo))
                    {
                        //upload the file
                        CheckInUploadInfo checkInInfo = (CheckInUploadInfo) file;

                        //CheckOut the file first
                        if (!checkInInfo.initialStateCheckedOutByMe)
                        {
                            officeService.CheckOut(checkInInfo.file);
                        }
                        
                        //CheckIn file content
                        FileContent fileContent = new FileContent();
                        // The whole stream is buffered in memory. The stream is not closed here.
                        fileContent.Content = streamToByteArray(checkInInfo.content);
                        fileContent.FileId = checkInInfo.fileID;

                        FileCheckIn fileCheckIn = new FileCheckIn();
                        fileCheckIn.Content = fileContent;
                        fileCheckIn.Comments = checkInInfo.versionComments;

                        officeService.CheckIn(fileCheckIn);

                        log.Info("FileTransferManager - finished uploading file Name: " + checkInInfo.fileName);
                    }

                    // succeeded
                    results.Add(new FileTransferResult(file.fileID, file.fileName, true, null));
                }
                catch (Exception ex)
                {
                    log.Error("FileTransferManager - Error uploading file Name: " + file.fileName + ", Exception: " + ex);
                    results.Add(new FileTransferResult(file.fileID, file.fileName, false, ex));
                }

                // sleep 250ms between uploads
                Thread.Sleep(250);
            }

            // set the results object of the event args
            arguments.uploadResults = results;
            e.Result = arguments;
        }
    
        private void fileUploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // remove the file transfer directory of all the files that have been uploaded
            if (Directory.Exists(FILE_TRANSFER_DIRECTORY))
            {
                log.Info("FileTransferManager - Deleting files from temp folder...");
                foreach (string file in System.IO.Directory.GetFiles(FILE_TRANSFER_DIRECTORY)) 
                {
                    // An IOException here, for example on a locked file, escapes the handler
                    // before any callbacks run.
                    System.IO.File.Delete(file);
                }
            }

            // finished uploading files, invoke post transfer handler for each file
            FileUploadEventArgs fileUploadEventArgs = (FileUploadEventArgs)e.Result;
            FileTransferCompleteEventArgs transferResultEventArgs = new FileTransferCompleteEventArgs(
                fileUploadEventArgs.uploadResults);

            // execute the on-transfer-finished handler function
            UIThreadContext.Send(delegate
            {
                this.onTransferFinished(transferResultEventArgs);
            }, null);

            // execute the on-file-upload-finished handler function
            UIThreadContext.Send(delegate
            {
                this.onFileUploadFinished(fileUploadEventArgs);
            }, null);

            // remove one-time event handlers
            this.removeOneTimePostUploadEventHandlers();

            log.Info("FileTransferManager - startBulkFileUploads() completed.");
        }

        /// <summary>
        /// Contains the necessary info for downloading a file from the server
        /// </summary>
        public class FileDownloadInfo
        {
            public String fileID { get; private set; }
            public String filePath { get; private set; }
            public String fileName { get; private set; }

            /// <summary>
            /// Copies the id and name out of the FileObject. A later change to that object is not
            /// reflected here.
            /// </summary>
            public FileDownloadInfo(FileObject file, String filePath)
            {
                this.fileID = file.Id;
                this.fileName = file.Name;
                this.filePath = filePath;
            }
        }

        /// <summary>
        /// An EventArgs class specifically for managing file downloads
        /// </summary>
        public class FileDownloadEventArgs : EventArgs
        {
            public List<FileDownloadInfo> downloadRequests { get; private set; }

            public List<FileTransferResult> downloadResults { get; set; }

            public List<Object> callbackArguments { get; private set; }

            public FileDownloadEventArgs(List<FileDownloadInfo> downloadRequests, List<FileTransferResult> downloadResults,
                List<object> callbackArguments)
            {
                this.downloadRequests = downloadRequests;
                this.downloadResults = downloadResults;
                this.callbackArguments = callbackArguments;
            }
        }

        /// <summary>
        /// An EventArgs class specifically for handling file uploads
        /// </summary>
        public class FileUploadEventArgs : EventArgs
        {
            public List<IFileUploadInfo> uploadRequests { get; private set; }

            public List<FileTransferResult> uploadResults { get; set; }

            public List<Object> callbackArguments { get; private set; }

            public FileUploadEventArgs(List<IFileUploadInfo> uploadRequests, List<FileTransferResult> uploadResults,
                List<object> callbackArguments)
            {
                this.uploadRequests = uploadRequests;
                this.uploadResults = uploadResults;
                this.callbackArguments = callbackArguments;
            }       
        }

        /// <summary>
        /// A file object containing the necessary info for checking in a file
        /// </summary>
        public class CheckInUploadInfo : IFileUploadInfo
        {
            public FileObject file { get; private set; }

            public string fileName { get; private set; }

            public string fileID { get; private set; }

            public bool initialStateCheckedOutByMe { get; private set; }

            public string versionComments { get; private set; }

            public Stream content { get; private set; }

            /// <summary>
            /// Initialize a file object for check-in request, must include a file and its new content
            /// </summary>
            public CheckInUploadInfo(FileObject file, Stream content, string versionComments, bool initialStateCheckedOutByMe)
            {
                this.file = file;
                this.fileName = file.Name;
                this.fileID = file.Id;
                this.content = content;
                this.versionComments = versionComments;
                this.initialStateCheckedOutByMe = initialStateCheckedOutByMe;
            }
        }

        /// <summary>
        /// A file object containing the necessary info for creating a file
        /// </summary>
        public class CreateFileUploadInfo : IFileUploadInfo
        {
            // file path where this file is stored
            private String filePath;

            /// <summary>
            /// Each read opens a new FileStream that the caller must dispose. It returns null once
            /// the staged file has been deleted after a batch.
            /// </summary>
            public System.IO.Stream content { 
                get 
                {
                    // return the content stream on demand
                    if(System.IO.File.Exists(this.filePath))
                    {
                        // FileMode.Open with the default access opens for read and write, so this
                        // fails if another handle holds the file exclusively.
                        return new System.IO.FileStream(this.filePath, System.IO.FileMode.Open);
                    }
                    else
                    { 
                        return null;
                    }
                }
            }

            public string fileName { get; private set; }

            public string fileID { get {
                // A fixed marker, since the server assigns the id on creation. Results for created
                // files report this value.
                return "N/A"; // fileID is not used for create requests
            } }

            public FileObject file { get; private set; }

            /// <summary>
            /// Initialize a file object for create request, must include a file and its content
            /// </summary>
            public CreateFileUploadInfo(FileObject file, Stream content)
            {
                this.file = file;
                this.fileName = file.Name;

                // transfer the file from source/temp dir to the file transfer directory
                if (!System.IO.Directory.Exists(FILE_TRANSFER_DIRECTORY))
                {
                    System.IO.Directory.CreateDirectory(FILE_TRANSFER_DIRECTORY);
                }

                // keep only the file name part so the copy stays inside the file transfer directory
                String invalidChars = new string(Path.GetInvalidFileNameChars());
                // A null name becomes empty, which is then rejected below.
                String localName = Regex.Replace(file.Name ?? String.Empty,
                    string.Format("[{0}]", Regex.Escape(invalidChars)), "");

                // Two requests with the same name share one staged path, so the later one
                // overwrites the earlier copy.
                this.filePath = FILE_TRANSFER_DIRECTORY + localName;

                String transferDirFull = Path.GetFullPath(FILE_TRANSFER_DIRECTORY).TrimEnd(Path.DirectorySeparatorChar);
                String targetDirFull = Path.GetDirectoryName(Path.GetFullPath(this.filePath));
                // Rejects names that reduce to nothing, as well as names such as ".." that would
                // resolve outside the transfer folder. The comparison ignores case, as Windows
                // paths do.
                if (localName.Length == 0 || targetDirFull == null
                    || !String.Equals(targetDirFull.TrimEnd(Path.DirectorySeparatorChar), transferDirFull,
                        StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("Invalid file name: " + file.Name);
                }

                using (var fileStream = new FileStream(this.filePath, FileMode.Create))
                {
                    // Rewinds the stream in case the caller has already read it.
                    content.Position = 0;
                    content.CopyTo(fileStream);
                    fileStream.Flush();
                }

                //the content stream is no longer needed, close it
                content.Dispose();

            }
        }

        /// <summary>
        /// Encapsulates a pending file upload request
        /// </summary>
        public interface IFileUploadInfo
        {
            System.IO.Stream content { get; }

            String fileName { get; }

            String fileID { get; }
        }

        /// <summary>
        /// Encapsulates the result of a single file transfer (upload or download)
        /// </summary>
        public class FileTransferResult
        {
            public String fileID { get; private set; }
            public String fileName { get; private set; }

            /// <summary>
            /// True if the file transfer succeeded, false otherwise
            /// </summary>
            public bool success { get; private set; }

            /// <summary>
            /// The exception thrown if the transfer failed. Null otherwise.
            /// </summary>
            public Exception error { get; private set; }

            public FileTransferResult(String fileID, String fileName, bool success, Exception error)
            {
                this.fileID = fileID;
                this.fileName = fileName;
                this.success = success;
                this.error = error;
            }
        }

        /// <summary>
        /// Encapsulates the results of a bulk file transfer (upload or download)
        /// </summary>
        public class FileTransferCompleteEventArgs : EventArgs
        {
            public List<FileTransferResult> transferResults { get; set; }

            public FileTransferCompleteEventArgs(List<FileTransferResult> transferResults)
            {
                this.transferResults = transferResults;
            }
        }

        /// <summary>
        /// Reads until Length bytes have been read, because Read may return fewer than requested.
        /// Streams over 2 GB overflow in Convert.ToInt32. If the stream ends early, Read returns 0
        /// and the loop never exits.
        /// </summary>
        public static byte[] streamToByteArray(System.IO.Stream stream)
        {
            byte[] data = new byte[stream.Length];
            stream.Position = 0;
            int len = 0;
            while (len < stream.Length)
                len += stream.Read(data, len, Convert.ToInt32(stream.Length) - len);

            return data;
        }

        /// <summary>
        /// canCancel is not read. With no directory given, files go to "Session Documents" under
        /// the working path and existing files are overwritten.
        /// </summary>
        private void downloadDocumentsToFolder(List<FileObject> documents, String directory = null, bool canCancel = false)
        {
            DocumentManager manager = new DocumentManager(this.officeService);
            Settings settings = officeService.GetSettings();
            StringCollection FileNameList = new StringCollection();

            bool customDir;
            bool MissingDocFoundOnServer = false;

            if (directory == null)
            {
                directory = Global.WorkingPath + @"Session Documents\";

                if (!Directory.Exists(Global.WorkingPath + @"Session Documents\"))
                {
                    Directory.CreateDirectory(Global.WorkingPath + @"Session Documents\");
                }

                customDir = false;
            }
            else
            {
                // dir is not null, meaning working path is already validated
                customDir = true;
            }

            foreach (var doc in documents)
            {
                if (doc == null)
                {
                    log.Info("FileTransferManager - downloadDocumentsToFolder() document is null");
                    // Null entries are not treated as errors. They only trigger the summary log
                    // line at the end.
                    MissingDocFoundOnServer = true;
                }
                else
                {
                    string downloadedDocFileName = doc.Name;
                    String invalidChars = new string(Path.GetInvalidFileNameChars());

                    Regex r = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
                    // Strips characters that are invalid in a file name, so a name cannot add
                    // subfolders. For example, "a/b.pdf" becomes "ab.pdf".
                    downloadedDocFileName = r.Replace(downloadedDocFileName, "");
                    var fileName = directory + downloadedDocFileName;

                    invalidChars = new string(Path.GetInvalidPathChars());
                    Regex pathRegex = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
                    fileName = pathRegex.Replace(fileName, "");

                    FileStream file = null;
                    BinaryWriter writer = null;

                    var extension = Path.GetExtension(fileName);
                    var extLength = extension.Length;
                    // Keeps the full path under the classic 260-character limit. A 300-character
                    // path with ".pdf" becomes the first 235 characters plus ".pdf", 239 in total.
                    // A very long extension would make the Substring length negative.
                    if (fileName.Length >= 240)
                    {
                        fileName = fileName.Substring(0, 239 - extLength) + extension;
                    }

                    // Only caller-chosen folders keep existing files by picking a new name. The
                    // default folder overwrites them.
                    if (customDir)
                    {
                        // sanitize filename (append if duplicate, etc)
                        fileName = this.appendFileName(fileName);
                    }

                    try
                    {
                        // The target file is created before the content is known, so a document
                        // with no content is left behind as an empty file.
                        file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                        writer = new BinaryWriter(file);
                        // This branch tests ContentType but then reads Content, so a null Content
                        // with a non-null ContentType throws NullReferenceException. That
                        // exception is not an IOException and aborts the rest of the loop.
                        if (doc.ContentType != null && doc.Content.Content != null)
                        {
                            writer.Write(doc.Content.Content);
                            FileNameList.Add(fileName);
                        }
                        else if (doc.Id != null)
                        {
                            // Fetches the content from the server when it was not supplied. A
                            // missing file sets the warning flag.
                            FileObject serverFile = officeService.GetFile(doc.Id, true);
                            if (serverFile != null)
                            {
                                doc.Content = serverFile.Content;
                            }
                            if (doc.Content != null)
                            {
                                writer.Write(doc.Content.Content);
                                FileNameList.Add(fileName);
                            }
                            else
                            {
                                MissingDocFoundOnServer = true;
                            }
                        }
                        log.Info("FileTransferManager - document Name: " + doc.Name + ", download succeeded ");
                    }
                    catch (IOException ex)
                    {
                        log.Error("FileTransferManager - document Name: " + doc.Name + ", download failed Exception: " + ex);
                        Global.HandleError(ex);
                    }
                    finally
                    {
                        if (writer != null)
                        {
                            writer.Close();
                            writer = null;
                        }

                        if (file != null)
                        {
                            file.Close();
                            file = null;
                        }
                    }
                }
                // The 250 ms delay applies per document, including null entries.
                Thread.Sleep(250);
            }
            // The missing-document message is written to the log only, not shown to the user.
            if (MissingDocFoundOnServer)
            {
                log.Error("One or more of the selected documents is no longer present in the "
                                + (settings.SystemName != null ? settings.SystemName : "System")
                                + " database. Please refresh your "
                                + (settings.SystemName != null ? settings.SystemName : "System") + " view.");
            }
        }

        /// <summary>
        /// Appends a number at the end of a file name to ensure that the filepath is unique. Used in
        /// downloadDocumentsToFolder(). Return the modified file path.
        /// </summary>
        /// <param name="fileName">File path of the file whose name is to be modified</param>
        /// <returns></returns>

        private String appendFileName(String fileName)
        {
            var FI = new FileInfo(fileName);
            int i = 1;
            bool alreadyAppended = false;

            // This is the last period in the whole path, so for "d:\a.b\file" the number goes into
            // the folder name. Names without a period never set alreadyAppended.
            int lastIndexOfPeriod = fileName.LastIndexOf('.');

            while (FI.Exists)
            {
                if (!alreadyAppended)
                {
                    if (lastIndexOfPeriod != -1)
                    {
                        fileName = fileName.Insert(lastIndexOfPeriod, "(" + i + ")");
                        alreadyAppended = true;
                    }
                    else
                    {
                        fileName += "(" + i + ")";
                    }
                }
                else
                {
                    // Removes the previous suffix before inserting the next one. For example,
                    // "(9)" is 3 characters and is replaced by "(10)".
                    fileName = fileName.Remove(lastIndexOfPeriod, ("(" + (i - 1) + ")").Length);
                    fileName = fileName.Insert(lastIndexOfPeriod, "(" + i + ")");
                }

                i++;
                FI = new FileInfo(fileName);
            }

            return fileName;
        }
    }
}
