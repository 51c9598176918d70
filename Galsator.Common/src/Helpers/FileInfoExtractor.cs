/*
 * Turns the single FileObject given at construction into display strings for its name, extension,
 * dates, author, email fields and size. Each getter reads the stored object on its own and returns
 * a fixed fallback ("unknown", "Unknown" or an empty string) when the value is missing. This means
 * the date, author and email getters never return null.
 */
using Galsator.Common.Rest.Model;
using System.IO;

namespace Galsator.Common.Helpers
{
    public class FileInfoExtractor
    {
        private FileObject file;

        public FileInfoExtractor(FileObject file)
        {
            this.file = file;
        }

        public string GetFileName()
        {
            return file.Name;
        }

        public string GetFileExtension()
        {
            return Path.GetExtension(file.Name);
        }

        /// <summary>
        /// Dates use the current culture's short date format, so the text differs by locale. A
        /// missing date gives lowercase "unknown", unlike the author fallback.
        /// </summary>
        public string GetDocumentCreateDate()
        {
            if (file.CreatedOn.HasValue)
            {
                return file.CreatedOn.Value.ToShortDateString();
            }
            return "unknown";
        }

        public string GetDocumentModifiedDate()
        {
            if (file.ModifiedOn.HasValue)
            {
                return file.ModifiedOn.Value.ToShortDateString();
            }
            return "unknown";
        }

        public string GetDocumentAuthor()
        {
            if (file.AuthorName != null)
            {
                return file.AuthorName;
            }

            return "Unknown";
        }

        public string GetDocumentCategory()
        {
            return "";
        }

        /// <summary>
        /// EmailInfo is checked first because files that are not emails can lack it. A null
        /// EmailInfo and a null field both produce an empty string; the same holds for
        /// GetDocumentCC and GetDocumentTo.
        /// </summary>
        public string GetDocumentSubject()
        {
            if (file.EmailInfo == null)
            {
                return "";
            }

            if (file.EmailInfo.Subject != null)
            {
                return file.EmailInfo.Subject;
            }

            return "";
        }

        public string GetDocumentCC()
        {
            if (file.EmailInfo == null)
            {
                return "";
            }

            if (file.EmailInfo.Cc != null)
            {
                return file.EmailInfo.Cc;
            }

            return "";
        }

        public string GetDocumentTo()
        {
            if (file.EmailInfo == null)
            {
                return "";
            }

            if (file.EmailInfo.To != null)
            {
                return file.EmailInfo.To;
            }

            return "";
        }

        /// <summary>
        /// Each step divides by 1024 with integer division and drops the remainder. For example,
        /// 1536 bytes becomes 1 after one step and prints "1 KB", while 1048575 becomes 1023 and
        /// prints "1023 KB". A missing size counts as 0 and prints "0 B".
        /// </summary>
        public string GetFileSize()
        {
            string[] sizes = { "B", "KB", "MB", "GB" };

            var len = file.Size ?? 0;
            var order = 0;
            while (len >= 1024)
            {
                len = len / 1024;
                order++;
            }

            return len.ToString() + " " + sizes[order];
        }
    }
}
