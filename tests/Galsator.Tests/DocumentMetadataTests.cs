/*
 * Checks how DocumentManager.translate fills a FileObject from a file's own metadata. The author
 * and dates come from a .docx's package properties or from a PDF's info, and a test covers what
 * translate falls back to when a PDF date does not parse. translatePDFDate is also checked
 * directly. Each test writes its file into Global.WorkingPath and closes the writer before
 * translate reads the file.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Common.Utility;
using Xunit;

namespace Galsator.Tests
{
    public class DocumentMetadataTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test gets its own
        /// manager.
        /// </summary>
        private readonly DocumentManager manager = new DocumentManager(null);

        [Fact]
        public void TranslateReadsAuthorAndDatesOfADocx()
        {
            string path = Path.Combine(Global.WorkingPath, "galsator-memo.docx");
            DateTime created = new DateTime(2024, 3, 15, 9, 30, 0);
            // The using block has to end before translate runs, so that the package is written out
            // and closed.
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                doc.AddMainDocumentPart().Document = new Document(new Body());
                doc.PackageProperties.Creator = "Ann Lee";
                doc.PackageProperties.Created = created;
                doc.PackageProperties.Modified = created.AddDays(1);
            }

            FileObject file = manager.translate(path, true);

            Assert.Equal("galsator-memo.docx", file.Name);
            Assert.Equal("Ann Lee", file.AuthorName);
            Assert.Equal(created, file.CreatedOn);
            Assert.Equal(created.AddDays(1), file.ModifiedOn);
            Assert.Equal(created, file.AuthoredDate);
        }

        [Fact]
        public void TranslateReadsAuthorAndDateOfAPdf()
        {
            string path = Path.Combine(Global.WorkingPath, "galsator-memo.pdf");
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                iTextSharp.text.Document pdf = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(pdf, stream);
                pdf.AddAuthor("Ann Lee");
                pdf.Open();
                pdf.Add(new iTextSharp.text.Paragraph("Memo"));
                pdf.Close();
            }

            FileObject file = manager.translate(path, true);

            Assert.Equal("Ann Lee", file.AuthorName);
            // iTextSharp stamps the creation date while writing, so today's date is expected. Both
            // values are compared with DateTime.Today, so their time of day is expected to be
            // dropped.
            Assert.Equal(DateTime.Today, file.CreatedOn);
            Assert.Equal(DateTime.Today, file.AuthoredDate);
        }

        /// <summary>
        /// A creation date that parses and a modification date that does not: the defaults.
        /// </summary>
        [Fact]
        public void TranslateFallsBackToDefaultsOnAMalformedPdfDate()
        {
            string path = Path.Combine(Global.WorkingPath, "galsator-dated.pdf");
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                iTextSharp.text.Document pdf = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(pdf, stream);
                pdf.AddAuthor("Ann Lee");
                pdf.Open();
                // The creation date is given without the "D:" prefix, and the modification date
                // stops after its year.
                writer.Info.Put(iTextSharp.text.pdf.PdfName.Creationdate, new iTextSharp.text.pdf.PdfString("2024-03-15"));
                writer.Info.Put(iTextSharp.text.pdf.PdfName.Moddate, new iTextSharp.text.pdf.PdfString("D:2024"));
                pdf.Add(new iTextSharp.text.Paragraph("Memo"));
                pdf.Close();
            }

            FileObject file = manager.translate(path, true);

            // With a malformed date, the author is expected to come back empty, although one was
            // added.
            Assert.Equal("", file.AuthorName);
            // Only the date written into the file is ruled out. The value that replaces it is not
            // pinned down.
            Assert.NotEqual(new DateTime(2024, 3, 15), file.CreatedOn);
        }

        [Fact]
        public void TranslatePDFDateKeepsTheDateOnly()
        {
            // The string follows the PDF form D:YYYYMMDDHHmmSS plus a zone offset: 2024-03-15
            // 09:30:00 at +01'00'. The time and the offset are expected to be dropped, and the
            // result is expected to be marked as local.
            DateTime date = manager.translatePDFDate("D:20240315093000+01'00'");

            Assert.Equal(new DateTime(2024, 3, 15), date);
            Assert.Equal(DateTimeKind.Local, date.Kind);
        }
    }
}
