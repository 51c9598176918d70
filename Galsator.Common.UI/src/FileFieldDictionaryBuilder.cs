/*
 * Builds a map from column header text to the value shown for one file, so a row can be filled
 * column by column. Values come from a FileInfoExtractor built once for the file. Only headers
 * that match one of the known names get an entry; any other column is left out of the map.
 */
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Galsator.Common.UI
{

    public class FileFieldDictionaryBuilder
    {
        FileObject file;
        ListView.ColumnHeaderCollection columns;

        public FileFieldDictionaryBuilder(FileObject file, ListView.ColumnHeaderCollection columns)
        {
            this.file = file;
            this.columns = columns;
        }

        /// <summary>
        /// Keys are the header texts, in column order. Example: columns "File Name", "Notes" and
        /// "Author" give two entries, for "File Name" and "Author".
        /// </summary>
        public Dictionary<string, string> Build()
        {
            var fileInformation = new Dictionary<string, string>();
            var fileInfoExtractor = new FileInfoExtractor(file);


            // The foreach casts each header to ColumnHeaderExt, though only its Text is read.
            foreach (ColumnHeaderExt col in columns)
            {
                try
                {
                    switch (col.Text)
                    {
                        case "File Name":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetFileName());
                            break;

                        case "File Size":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetFileSize());
                            break;

                        case "File Type":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetFileExtension());
                            break;

                        case "Author":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetDocumentAuthor());
                            break;
                        case "Category":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetDocumentCategory());
                            break;
                        case "Date Created":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetDocumentCreateDate());
                            break;
                        case "Date Modified":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetDocumentModifiedDate());
                            break;
                        case "CC":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetDocumentCC());
                            break;
                        case "To":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetDocumentTo());
                            break;
                        case "Subject":
                            fileInformation.Add(col.Text, fileInfoExtractor.GetDocumentSubject());
                            break;
                    }
                }
                catch
                {
                    // When an extractor getter throws, the column still gets an entry, a single
                    // space, so the row keeps a cell for it.
                    fileInformation.Add(col.Text, " ");
                }
            }

            return fileInformation;
        }

    }


}
