/*
 * Orders ListView rows by the text of one column, for use as a sorter. On each call it treats that
 * column as dates, as file sizes or as plain text, choosing the kind from the x row's text.
 * sortDir sets the direction: 0 sorts ascending and any other value sorts descending.
 */
using Galsator.Common.Rest.Model;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Galsator.Common.Helpers
{
    public class ListViewItemComparer : IComparer
    {
        private int col;
        private int sortDir;

        /// <summary>
        /// sortDir keeps its default of 0, so this compares column 0 in ascending order.
        /// </summary>
        public ListViewItemComparer()
        {
            col = 0;
        }

        public ListViewItemComparer(int column, int sortDir)
        {
            col = column;
            this.sortDir = sortDir;
        }

        public int Compare(object x, object y)
        {
            bool isDate = false;
            bool isSize = false;
            int returnVal = 0;

            try
            {
                // A row that lacks the column compares as equal to any other row.
                if (col >= ((ListViewItem)x).SubItems.Count || col >= ((ListViewItem)y).SubItems.Count)
                {
                    return returnVal;
                }

                string xText = ((ListViewItem)x).SubItems[col].Text;
                string yText = ((ListViewItem)y).SubItems[col].Text;

                DateTime date1 = new DateTime();
                DateTime date2 = new DateTime();

                int size1 = 0;
                int size2 = 0;

                // A date comparison is used only when both texts parse as dates. If only x parses,
                // isDate stays false and the size branch is skipped, so the two texts are compared
                // as plain strings.
                if (DateTime.TryParse(xText, out date1))
                {
                    isDate = DateTime.TryParse(yText, out date2);
                }
                else if (xText.EndsWith(" B") || xText.EndsWith(" KB") || xText.EndsWith(" MB") || xText.EndsWith(" GB"))
                {
                    // Text ending in a size unit, such as the output of GetFileSize, is compared
                    // by the byte count in each row's Tag. This makes "1023 B" sort below "1 KB".
                    // Both Tags must hold a FileObject, or the resulting exception is caught
                    // below.
                    var file1 = (FileObject)((ListViewItem)x).Tag;
                    var file2 = (FileObject)((ListViewItem)y).Tag;

                    size1 = file1.Size ?? 0;
                    size2 = file2.Size ?? 0;
                    isSize = true;
                }

                if (sortDir == 0)
                {
                    if (isDate)
                    {
                        returnVal = DateTime.Compare(date1, date2);
                    }
                    else if (isSize)
                    {
                        returnVal = size1.CompareTo(size2);
                    }
                    else
                    {
                        returnVal = String.Compare(xText, yText);
                    }
                }
                else
                {
                    if (isDate)
                    {
                        returnVal = DateTime.Compare(date2, date1);
                    }
                    else if (isSize)
                    {
                        returnVal = size2.CompareTo(size1);
                    }
                    else
                    {
                        returnVal = String.Compare(yText, xText);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is reported and returnVal is still 0, so the failing pair is treated
                // as equal.
                Global.HandleError(e);
            }

            return returnVal;
        }
    }
}
