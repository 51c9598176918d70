/*
 * Turns local files and saved emails into FileObject records, hands them to Controller.InsertFile
 * for upload, and passes copy, move and delete calls to IOfficeService. For a path, translate
 * builds the record. It takes author and dates from the OpenXml package properties of .docx, .xlsx
 * and .pptx files, or from the PDF info dictionary of .pdf files, through getOfficeObjectMetaData
 * and populateOfficeInformation. Email files instead get sender, recipients, subject and date
 * through EmailInfo. Metadata travels as a dictionary with fixed string keys such as Creator and
 * Created Date, read through getMetadataObject so that a missing key yields null.
 */
using System;
using System.Collections.Generic;
using Galsator.Common.Rest.Model;
using Galsator.Common.Helpers;
using System.IO;
using Galsator.Common.Rest.Service;
using System.Globalization;

using DocumentFormat.OpenXml.Packaging;
using System.Text.RegularExpressions;
using System.Linq;
using static Galsator.Common.Utility.FileTransferManager;

namespace Galsator.Common.Utility
{
    public class DocumentManager
    {
        private const string EMPTY_SUBJECT = "No Subject";

        /// <summary>
        /// Built from the same service passed to the constructor.
        /// </summary>
        private Controller controller;
        private IOfficeService officeService;

        public DocumentManager(IOfficeService officeService)
        {
            this.officeService = officeService;
            controller = new Controller(officeService);
        }

        // Prepares the upload of a file into the selected folder
        public CreateFileUploadInfo addToFolder(FileObject item, FolderObject folder, string filePath = null)
        {
            try
            {
                string documentName = string.Empty;
                string errorMessage = string.Empty;
                FileObject file;
                // The email check is case-sensitive on item.Name, but the email itself is read
                // from filePath, so this path needs filePath set.
                if (item.Name.EndsWith(".eml") || item.Name.EndsWith(".msg"))
                {
                    // The email record replaces item, so only the fields handleEmailItem sets,
                    // plus FolderId, reach the upload.
                    file = handleEmailItem(filePath);
                }
                else
                {
                    file = item;
                }
                file.FolderId = folder.Id;
                // InsertFile shows its own errors and returns null, so most failures surface there
                // and not in the catch below.
                CreateFileUploadInfo info = controller.InsertFile(file, ref documentName, ref errorMessage, filePath);
                return info;
            }
            catch (Exception e)
            {
                Global.ShowError(e.Message, e);
            }
            return null;
        }

        public CreateFileUploadInfo addToFolder(string filePath, FolderObject targetFolder, string fileName)
        {
            // Builds the record from the file on disk, then uploads it from that same path.
            FileObject file = translate(filePath, true);
            return addToFolder(file, targetFolder, filePath);
        }




        /// <summary>
        /// Treats any path not ending in .eml as .msg. The name is built from the subject, an
        /// underscore, the sent date as current-culture text and the extension, for example
        /// Invoice_&lt;date&gt;.eml. It therefore always has a dot, and InsertFile keeps it as is.
        /// </summary>
        private FileObject handleEmailItem(string emailFile)
        {
            string extension;
            if (emailFile.EndsWith(".eml"))
            {
                extension = "eml";
            }
            else
            {
                extension = "msg";
            }
            FileObject file = new FileObject();
            file.EmailInfo = new Galsator.Common.Rest.Model.EmailInfo();
            Galsator.Common.Utility.EmailInfo emailInfo = new Galsator.Common.Utility.EmailInfo(emailFile);
            file.EmailInfo.From = emailInfo.from;
            file.EmailInfo.Subject = emailInfo.subject;
            file.EmailInfo.To = emailInfo.getToAsString();
            file.EmailInfo.Cc = emailInfo.getCcAsString();
            file.EmailInfo.Date = emailInfo.date;
            file.Name = emailInfo.subject + "_" + emailInfo.date + "." + extension;
            file.AuthoredDate = emailInfo.date;
            return file;
        }
        /// <summary>
        /// Copies a document to a new folder.
        /// </summary>
        /// <param name="toCopy">The document that will be copied</param>
        /// <param name="newFolder">The destination folder of the copied document</param>
        public void copyDocument(FileObject toCopy, FolderObject newFolder)
        {
            try
            {
                officeService.CopyFile(toCopy, newFolder);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Gets the OpenXml metadata for any OpenXml based extension
        /// </summary>
        private Dictionary<string, Object> getOfficeObjectMetaData(String filename)
        {
            // The result always holds Creator, Created Date and Modified Date. The OpenXml types
            // add Modified By, Revision, Name and Type, and the fallback adds Name and Type.
            Dictionary<string, Object> meta = new Dictionary<string, object>();
            try
            {
                OpenXmlPackage doc;
                String extension = Path.GetExtension(filename);
                // The extension match is case-sensitive, so REPORT.DOCX goes to the fallback.
                switch (extension)
                {
                    case ".docx":
                        // Opened read-only; officeFileMetaData closes the package.
                        doc = WordprocessingDocument.Open(filename, false);
                        meta = officeFileMetaData(doc);
                        break;
                    case ".xlsx":
                        doc = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(filename, false);
                        meta = officeFileMetaData(doc);
                        break;
                    case ".pptx":
                        doc = DocumentFormat.OpenXml.Packaging.PresentationDocument.Open(filename, false);
                        meta = officeFileMetaData(doc);
                        break;
                    case ".pdf":
                        iTextSharp.text.pdf.PdfReader pdf = new iTextSharp.text.pdf.PdfReader(filename);
                        DateTime time;
                        if (pdf.Info.ContainsKey("CreationDate"))
                        {
                            // Free-form dates are parsed first. Otherwise the value is read as a
                            // PDF date string through translatePDFDate, which keeps only the day.
                            if (DateTime.TryParse((String)pdf.Info["CreationDate"], out time))
                            {
                                meta.Add("Created Date", time);
                            }
                            else
                            {
                                DateTime created = translatePDFDate((String)pdf.Info["CreationDate"]);
                                meta.Add("Created Date", created);
                            }
                        }
                        else
                        {
                            // A PDF without a creation date gets the current time.
                            meta.Add("Created Date", DateTime.Now);
                        }
                        if (pdf.Info.ContainsKey("ModDate"))
                        {
                            DateTime modTime;
                            if (DateTime.TryParse((String)pdf.Info["ModDate"], out modTime))
                            {
                                meta.Add("Modified Date", modTime);
                            }
                            else
                            {
                                DateTime modified = translatePDFDate((String)pdf.Info["ModDate"]);
                                meta.Add("Modified Date", modified);
                            }
                        }
                        else
                        {
                            meta.Add("Modified Date", DateTime.Now);
                        }
                        if (pdf.Info.ContainsKey("Author"))
                        {
                            // The info value is added as stored; populateOfficeInformation later
                            // casts it to string.
                            meta.Add("Creator", pdf.Info["Author"]);
                        }
                        else
                        {
                            meta.Add("Creator", null);
                        }
                        break;
                    default:
                        meta.Add("Creator", null);
                        meta.Add("Created Date", DateTime.Now);
                        meta.Add("Modified Date", DateTime.Now);
                        meta.Add("Name", "Unknown");
                        meta.Add("Type", "Unknown");
                        break;
                }
            }
            catch
            {
                // A PDF may fail after its first dates were added, so start again from empty.
                meta.Clear();
                meta.Add("Creator", null);
                meta.Add("Created Date", DateTime.Now);
                meta.Add("Modified Date", DateTime.Now);
                meta.Add("Name", "Unknown");
                meta.Add("Type", "Unknown");
            }
            return meta;
        }

        /// <summary>
        /// Gathers metadata from an Open Xml document
        /// </summary>
        public Dictionary<string, Object> officeFileMetaData(OpenXmlPackage document)
        {
            // Created and Modified are nullable and may be absent. The indexer then stores null,
            // and populateOfficeInformation puts the current time in its place.
            System.IO.Packaging.PackageProperties props = document.PackageProperties;
            Dictionary<String, Object> meta = new Dictionary<string, object>();
            meta.Add("Creator", props.Creator);
            meta["Created Date"] = props.Created;
            meta["Modified Date"] = props.Modified;
            meta.Add("Modified By", props.LastModifiedBy);
            meta.Add("Revision", props.Revision);
            meta.Add("Name", props.Title);
            meta.Add("Type", props.ContentType);
            // Closes the package passed in, so callers must not use it afterwards.
            document.Close();

            return meta;
        }

        /// <summary>
        /// Reads a PDF date of the form D:YYYYMMDDHHmmSS by position: characters 2-5 are the year,
        /// 6-7 the month and 8-9 the day. These are rebuilt as MM/dd/yyyy and parsed with the
        /// invariant culture into local midnight, so time and offset are dropped. Strings shorter
        /// than 10 characters make Substring throw, which getOfficeObjectMetaData catches and
        /// answers with defaults.
        /// </summary>
        public DateTime translatePDFDate(string info)
        {
            string year = info.Substring(2, 4);
            string month = info.Substring(6, 2);
            string day = info.Substring(8, 2);
            return DateTime.SpecifyKind(Convert.ToDateTime(month + "/" + day + "/" + year, CultureInfo.InvariantCulture), DateTimeKind.Local);
        }

        /// <summary>
        /// Creates a new document initialized with default values.
        /// </summary>
        public FileObject translate(string filePath, bool setModifiedFlag)
        {
            FileObject doc = new FileObject();

            FileInfo info = new FileInfo(filePath);

            //Remove unsafe characters
            string fileName = info.Name;
            if (!string.IsNullOrEmpty(fileName))
            {
                fileName = Regex.Replace(fileName, @"[^0-9a-zA-Z]+", "");
            }
            else
            {
                fileName = EMPTY_SUBJECT;
            }

            // A path that does not exist returns an empty FileObject with no name or dates.
            if (File.Exists(filePath))
            {
                // Any other file type keeps these two defaults, so its AuthoredDate becomes the
                // current time. The four known types replace the whole dictionary.
                Dictionary<String, Object> meta = new Dictionary<string, object>();
                meta["Created Date"] = DateTime.Now;
                meta["Modified Date"] = DateTime.Now;
                // Case-sensitive, matching the switch in getOfficeObjectMetaData.
                if (filePath.EndsWith(".docx")
                    || filePath.EndsWith(".xlsx")
                    || filePath.EndsWith(".pptx")
                    || filePath.EndsWith(".pdf"))
                {
                    meta = getOfficeObjectMetaData(filePath);
                    populateOfficeInformation(doc, meta);
                }
                doc.AuthoredDate = getMetadataObject("Created Date", meta) != null ? (DateTime?)getMetadataObject("Created Date", meta) : DateTime.Now;
                // The name is kept as found on disk, extension included.
                doc.Name = info.Name;
            }
            return doc;
        }

        /// <summary>
        /// Extracts the metadata from OfficeMetaData object into a Document
        /// </summary>
        /// <param name="file"></param>
        /// <param name="metadata"></param>
        public void populateOfficeInformation(FileObject file, Dictionary<String, Object> metadata)
        {
            // Missing or null entries become an empty string for names and the current time for
            // dates. PDFs never carry Modified By, so it ends up empty for them.
            file.AuthorName = getMetadataObject("Creator", metadata) != null ? (String)getMetadataObject("Creator", metadata) : "";
            file.ModifiedBy = getMetadataObject("Modified By", metadata) != null ? (String)getMetadataObject("Modified By", metadata) : "";
            file.ModifiedOn = getMetadataObject("Modified Date", metadata) != null ? (DateTime?)getMetadataObject("Modified Date", metadata) : DateTime.Now;
            file.CreatedOn = getMetadataObject("Created Date", metadata) != null ? (DateTime?)getMetadataObject("Created Date", metadata) : DateTime.Now;
        }

        /// <summary>
        /// Function to let us not worry about exceptions when getting the specific object from metadata
        /// </summary>
        public Object getMetadataObject(String key, Dictionary<String, Object> metadata)
        {
            Object obj = null;
            try
            {
                // TryGetValue leaves obj null for a missing key; a null key or null dictionary
                // throws, and the catch turns that into null.
                metadata.TryGetValue(key, out obj);
            }
            catch
            {
                return null;
            }
            return obj;
        }

        /// <summary>
        /// Moves a document to a new folder.
        /// </summary>
        public void moveDocument(FileObject toMove, FolderObject newFolder)
        {
            // Only passes the call to the service; failures go back to the caller.
            try
            {
                officeService.MoveFile(toMove, newFolder);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void remove(FileObject file)
        {
            // No catch here, so service errors reach the caller directly.
            officeService.DeleteFile(file);
        }

    }
}
