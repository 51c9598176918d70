/*
 * Checks small helpers in isolation: FileInfoExtractor's size text and fallback values, the
 * ListViewItemComparer and FolderComparer orderings, and ApplicationUtility.FormatURL. Every case
 * builds its FileObject, list items or URL inline, with no service involved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galsator.Common;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Xunit;

namespace Galsator.Tests
{
    public class HelperTests
    {
        [Theory]
        [InlineData(null, "0 B")]
        [InlineData(1536, "1 KB")]
        [InlineData(1048575, "1023 KB")]
        [InlineData(int.MaxValue, "1 GB")]
        public void FileSizeIsShownInWholeUnits(int? size, string expected)
        {
            // Sizes are cut down to whole units. 1536 bytes is 1.5 KB and shows as 1 KB. 1048575
            // is just under 1 MB and shows as 1023 KB. int.MaxValue is just under 2 GB and shows
            // as 1 GB. A null size counts as 0 B.
            Assert.Equal(expected, new FileInfoExtractor(new FileObject { Size = size }).GetFileSize());
        }

        [Fact]
        public void FileInfoExtractorFillsMissingValues()
        {
            FileInfoExtractor bare = new FileInfoExtractor(new FileObject { Name = "notes.txt" });
            // A file with only a name gets its extension from that name, "unknown" for both dates,
            // "Unknown" for the author, and empty text for subject, To and CC.
            Assert.Equal(new[] { "notes.txt", ".txt", "unknown", "unknown", "Unknown", "", "", "" },
                new[] { bare.GetFileName(), bare.GetFileExtension(), bare.GetDocumentCreateDate(), bare.GetDocumentModifiedDate(),
                    bare.GetDocumentAuthor(), bare.GetDocumentSubject(), bare.GetDocumentTo(), bare.GetDocumentCC() });

            DateTime created = new DateTime(2024, 3, 15);
            FileInfoExtractor email = new FileInfoExtractor(new FileObject
            {
                Name = "Budget.msg",
                CreatedOn = created,
                AuthorName = "Ann Lee",
                EmailInfo = new Common.Rest.Model.EmailInfo { Subject = "Budget", To = "Bob,", Cc = "Dan," }
            });
            // The create date is shown as the current culture's short date, and the email fields
            // are taken from EmailInfo as stored.
            Assert.Equal(new[] { created.ToShortDateString(), "Ann Lee", "Budget", "Bob,", "Dan," },
                new[] { email.GetDocumentCreateDate(), email.GetDocumentAuthor(), email.GetDocumentSubject(), email.GetDocumentTo(), email.GetDocumentCC() });
        }

        /// <summary>
        /// Column 0 holds text, 1 dates, 2 sizes (compared by the files' byte counts, not the
        /// text); sortDir 0 is ascending, anything else descending.
        /// </summary>
        [Theory]
        [InlineData(0, 0, -1)]
        [InlineData(0, 1, 1)]
        [InlineData(1, 0, 1)]
        [InlineData(1, 1, -1)]
        [InlineData(2, 0, -1)]
        [InlineData(2, 1, 1)]
        [InlineData(3, 0, 0)]
        public void ListViewItemComparerSortsByColumnKind(int column, int sortDir, int expectedSign)
        {
            // Compared as text, "900 B" would sort after "1 KB". By the 900 and 1100 bytes in the
            // tags, apple comes first, so column 2 ascending gives -1.
            ListViewItem apple = new ListViewItem(new[] { "apple", "2024-03-15", "900 B" }) { Tag = new FileObject { Size = 900 } };
            // Pear's date is earlier, so column 1 ascending gives 1. Column 3 lies past the last
            // subitem and compares as equal.
            ListViewItem pear = new ListViewItem(new[] { "pear", "2023-12-01", "1 KB" }) { Tag = new FileObject { Size = 1100 } };

            Assert.Equal(expectedSign, Math.Sign(new ListViewItemComparer(column, sortDir).Compare(apple, pear)));
        }

        [Fact]
        public void FolderComparerSortsByNameAndCountsAFailureAsEqual()
        {
            List<FolderObject> folders = new List<FolderObject> { new FolderObject { Name = "Pleadings" }, new FolderObject { Name = "Correspondence" } };
            folders.Sort(new FolderComparer());
            Assert.Equal("Correspondence", folders[0].Name);

            // A folder with no name makes the comparison fail, and the comparer answers 0 rather
            // than throwing.
            Assert.Equal(0, new FolderComparer().Compare(new FolderObject(), folders[0]));
        }

        [Theory]
        [InlineData("https://docs.example.com/login", "https://docs.example.com/")]
        [InlineData(" https://docs.example.com/Login ", "https://docs.example.com/")]
        [InlineData(" https://docs.example.com ", " https://docs.example.com ")]
        public void FormatURLDropsTheLoginPage(string url, string expected)
        {
            // Only a trailing login page is dropped, in any letter case and after trimming spaces.
            // A URL without one comes back unchanged, spaces included.
            Assert.Equal(expected, ApplicationUtility.FormatURL(url));
        }
    }
}
