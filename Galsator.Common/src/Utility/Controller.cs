/*
 * Groups the file and folder steps that call IOfficeService. InsertFile checks a local file's size
 * against the upload limit from GetSettings and loads its bytes through GetBytes. It then returns
 * an upload info that carries both the bytes and an open read stream. On any failure it maps the
 * exception text to a user message and returns null. createSubFolder asks the service for a folder
 * under a parent and reports the outcome as an integer code, and GetFilePath picks a free local
 * file name.
 */
using System;
using Galsator.Common.Rest.Model;
using Galsator.Common.Helpers;
using System.IO;
using Galsator.Common.Rest.Service;
using static Galsator.Common.Utility.FileTransferManager;
using log4net;

namespace Galsator.Common.Utility
{
    public class Controller
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Controller));
        private string appPath;
        private IOfficeService officeService;

        public Controller(IOfficeService officeService)
        {
            this.officeService = officeService;
        }

        /// <summary>
        /// Reads the whole file into one array sized by the stream length at open time, and
        /// disposes the reader and stream before returning. It throws if the path cannot be opened.
        /// </summary>
        public byte[] GetBytes(string path)
        {
            byte[] data = null;

            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (BinaryReader binaryReader = new BinaryReader(fs))
            {
                data = binaryReader.ReadBytes((Int32)fs.Length);
            }

            return data;
        }

        /// <summary>
        /// Returns the path unchanged if nothing exists there. Otherwise it puts a counter before
        /// the extension until the name is free: with C:\docs\a.txt and C:\docs\a(1).txt present,
        /// the loop returns C:\docs\a(2).txt. The path is always rebuilt with a backslash
        /// separator.
        /// </summary>
        public string GetFilePath(string path)
        {
            int count = 1;

            string directory = Path.GetDirectoryName(path);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);

            string result = string.Format("{0}\\{1}{2}", directory, fileNameWithoutExtension, extension);

            while (File.Exists(result))
            {
                result = string.Format("{0}\\{1}({2}){3}", directory, fileNameWithoutExtension, count++, extension);
            }

            return result;
        }

        private void CreateAppDirectory()
        {
            appPath = Global.WorkingPath;

            if (!Directory.Exists(appPath))
            {
                Directory.CreateDirectory(appPath);
            }
        }

        /// <summary>
        /// Returns an upload info for file, or null when the size limit is exceeded or any step
        /// throws. Errors are shown to the user here, not rethrown. documentName names the file
        /// only when fullPath is null.
        /// </summary>
        public CreateFileUploadInfo InsertFile(FileObject file, ref string documentName, ref string errorMessage, string fullPath = null)
        {
            string fileName = string.Empty;
            Settings settings = null;
            try
            {
                // Fetched first, so a settings failure reaches the catch before anything is read
                // from disk.
                settings = officeService.GetSettings();
                fileName = file.Name;
                // A name with no dot gets ContentType as its extension, so Name report with
                // ContentType pdf becomes report.pdf, and file.Name is updated to match.
                if (fileName!=null && !file.Name.Contains("."))
                {
                    fileName = file.Name + "." + file.ContentType;
                    file.Name =  fileName;
                }
                // Without an explicit path, the file is expected under the working folder's
                // Galsator subfolder, named documentName.
                if (fullPath == null)
                {
                    fullPath = Global.WorkingPath + "Galsator\\" + documentName;
                }

                FileInfo fi = new FileInfo(fullPath);
                // Files over int.MaxValue bytes make Convert.ToInt32 throw OverflowException,
                // which ends in the generic catch branch.
                file.Size = Convert.ToInt32(fi.Length);
                // Converts bytes to MB with 1048576 = 1024 x 1024. For example, 3,145,728 bytes
                // give 3.0, and a limit of 2 triggers the warning, after which the method falls
                // through to return null.
                float MB = fi.Length / 1048576.0f;
                float sizeLimit = settings.DocumentUploadSizeLimit;
                if (MB > sizeLimit)
                {
                    Global.ShowWarning("Size of " + fileName + " (" + MB + " MB) exceeds the file upload limit of " + settings.DocumentUploadSizeLimit + " MB");
                }
                else
                {
                    log.Debug("InsertFile() - Creating FileUploadInfo for file id: " + file.Id);
                    // The content is read fully into memory, and a separate stream on the same
                    // path is also handed to the upload info. Both only read the file.
                    file.Content = new FileContent { Content = GetBytes(fullPath) };
					FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read); 
					// The stream is not disposed here; it stays open inside the returned upload
					// info.
					return new CreateFileUploadInfo(file, fs);
                }
            }
            catch (Exception e)
            {
                // Picks the user message by substring of the exception text; every branch ends at
                // return null.
                if (e.Message.Contains("not unique"))
                {
                    Global.ShowError(fileName + " already exists in the selected project. Please re-name this document and try again.", e);
                }
                else if (e.Message.Contains("Document larger"))
                {
                    fileName = file.Name;
                    if (!file.Name.Contains(".")) { fileName = file.Name + "." + file.ContentType; file.Name =  fileName;}
                    if (fullPath == null)
                    {
                        fullPath = Global.WorkingPath + "Galsator\\" + fileName;
                    }
                    FileInfo fi = new FileInfo(fullPath);
                    // Integer division here truncates, so a 5.9 MB file is shown as 5.
                    Global.ShowError("Size of " + fileName + "(" + (fi.Length / 1048576) + " MB) exceeds the file upload limit of " + settings.DocumentUploadSizeLimit + " MB", e);
                }
                else if (e.Message.ToLower().Contains("not allowed to create"))
                {
                    Global.ShowError("You do not have rights to perform this action.", e);
                }
                else if (e.Message.Contains("without a parent"))
                {
                    Global.ShowError("The target directory has been deleted from the database. Your view will be refreshed.", e);
                }
                else if (e.Message.Contains("Could not find file"))
                {
                    // FileInfo.Length throws FileNotFoundException when fullPath names a
                    // directory, which is the case this message describes.
                    Global.ShowError("Folders are not uploadable through the Outlook Plug-in.", e);
                }
                else
                {
                    Global.ShowError(e.Message, e);
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a folder named name under parentFolder and returns a code: 3 for success, 2 for
        /// no rights, 1 when the parent is gone, and 0 for anything else, including a duplicate
        /// name.
        /// </summary>
        public int createSubFolder(string name, FolderObject parentFolder)
        {
            try
            {
                FolderObject folder = new FolderObject();
                folder.Name = name;
                folder.ParentId = parentFolder.Id;
                log.Debug("Pre createSubFolder");
                // A null or empty id from CreateFolder counts as failure; the thrown exception
                // goes to the generic branch and yields 0.
                if (String.IsNullOrEmpty(officeService.CreateFolder(folder)))
                {
                    log.Debug("SubFolder not created");
                    throw new Exception("The subfolder was not created");
                }
                log.Debug("Post createSubFolder");
                return 3;

            }
            catch (Exception e)
            {
                // A duplicate name is logged and shown, but it falls through to return 0 and gets
                // no code of its own.
                if (e.Message.Contains("already exists"))
                {
                    Global.HandleError(e);
                    Global.ShowError("A folder with the name \"" + name + "\" already exists in the selected parent folder. Please re-name and try again.", e);
                }
                else
                {
                    if (e.Message.Contains("not allowed"))
                    {
                        Global.HandleError(e);
                        Global.ShowError("You do not have rights to create a folder here.", e);
                        return 2;
                    }
                    else if (e.Message.Contains("empty parent"))
                    {
                        Global.HandleError(e);
                        Global.ShowError("The parent folder no longer exists in the Database.  Refreshing your plug-in...", e);
                        return 1;
                    }
                    else
                    {
                        Global.ShowError(e.Message, e);
                    }
                }
            }
            return 0;
        }
    }
}
