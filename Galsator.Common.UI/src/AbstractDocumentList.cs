/*
 * A ListView base for document lists that adds row highlighting under the pointer, cell tooltips,
 * drag-over acceptance and column sorting whose column and direction persist in UserSettings.
 * Subclasses supply the count of droppable files and the loading of items. The mouse handlers
 * share previousHoveredItem and previousHoveredSubItem: hover records the cell under the pointer
 * and shows its text, move hides that tip once the pointer leaves the cell, and both move and
 * drag-over repaint the row under the pointer through highlight.
 */
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using Galsator.Utility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Galsator.Common.UI
{
    [DesignerCategory("Code")]
    public abstract class AbstractDocumentList : ListView
    {
        protected const int SORT_ASC = 0;
        protected const int SORT_DESC = 1;

        protected ColumnHeader sorted;
        protected ToolTip listViewTip = new ToolTip();
        protected ListViewItem previousHoveredItem;
        protected ListViewItem.ListViewSubItem previousHoveredSubItem;
        protected string ext = string.Empty;
        
        /// <summary>
        /// Number of files in the dragged data that the subclass counts as new; OnDragOver allows a
        /// drop only when this is exactly 1.
        /// </summary>
        protected abstract int countNewDraggedFiles(IDataObject data);
        public abstract void loadDocuments(System.Collections.Generic.List<FileObject> versions);

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            
            // Getting the cursor position over the ListView
            Point mousePosition;
            // Control.MousePosition is in screen coordinates, so it is mapped to client
            // coordinates before hit-testing.
            mousePosition = this.PointToClient(Control.MousePosition);
            // Checking if the above position corresponds to an item
            ListViewHitTestInfo info = this.HitTest(mousePosition);
            previousHoveredSubItem = info.SubItem;
            // The tip is shown 20 pixels right of and below the pointer, and only when the cell's
            // text differs from the tooltip text set for the list.
            if(previousHoveredSubItem != null && listViewTip.GetToolTip(this) != previousHoveredSubItem.Text)
            {                 
                listViewTip.Show(previousHoveredSubItem.Text, this, mousePosition.X + 20, mousePosition.Y + 20);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ListViewItem item = GetItemAt(e.X, e.Y);
            ListViewItem.ListViewSubItem subItem = null;
            if (item != null)
            {
                subItem = item.GetSubItemAt(e.X, e.Y);
            }
            highlight(item);

            // previousHoveredSubItem is set only by OnMouseHover; the tip is hidden once the
            // pointer is on another cell and no longer inside the recorded cell's bounds.
            if (previousHoveredSubItem != null && !ReferenceEquals(subItem, previousHoveredSubItem))
            {
                Point position = Control.MousePosition;
                if (!previousHoveredSubItem.Bounds.Contains(this.PointToClient(position)))
                {                 
                    listViewTip.Hide(this);
                }
            }
        }

        protected ListViewItem screenPointToItem(int x, int y)
        {
            Point point = this.PointToClient(new Point(x, y));
            return this.GetItemAt(point.X, point.Y);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            // DragEventArgs gives screen coordinates, hence the conversion in screenPointToItem.
            ListViewItem itemData = screenPointToItem(e.X, e.Y);

            if (itemData != null && 1 == countNewDraggedFiles(e.Data))
            {
                e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
                highlight(itemData);
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            this.sort(e.Column, false);
        }

        /// <summary>
        /// Clicking the saved sort column again flips its direction, while another column, or
        /// sortAsc true, starts ascending. E.g. with column 2 saved as descending, clicking column
        /// 2 gives ascending, and clicking column 3 gives ascending on column 3.
        /// </summary>
        protected void sort(int col, bool sortAsc = false)
        {
            ListViewItem item = null;
            ColumnHeader column = this.Columns[col];

            // The first selected item is remembered so it can be selected again after the new
            // comparer reorders the items.
            if (SelectedItems.Count > 0)
            {
                item = SelectedItems[0];
            }

            int sortDirection = UserSettings.getInstance().SortDocDirection;
            if (col == UserSettings.getInstance().SortDocColumn && sortAsc == false)
            {
                sortDirection = sortDirection == SORT_ASC ? SORT_DESC : SORT_ASC;
            }
            else
            {
                sortDirection = SORT_ASC;
            }

            // Saving sort status
            UserSettings.getInstance().SortDocColumn = col;
            UserSettings.getInstance().SortDocDirection = sortDirection;

            // Set the list sorter from the ColumnClick parameters
            this.ListViewItemSorter = new ListViewItemComparer(col, sortDirection);
            
            // Assigning ListViewItemSorter above resorts the list; the arrow image then marks the
            // sorted column.
            if (sortDirection == SORT_ASC)
            {
                this.Columns[col].ImageIndex = (int)IL_IMAGE_INDEX.ARROW_UP;
            }
            else if (sortDirection == SORT_DESC)
            {
                this.Columns[col].ImageIndex = (int)IL_IMAGE_INDEX.ARROW_DOWN;
            }


            // Reset the previous image to default
            if (sorted != null && !ReferenceEquals(sorted, column))
            {
                sorted.ImageIndex = (int)IL_IMAGE_INDEX.EMPTY_SMALL;
            }
            sorted = column;

            if (item!=null)
            {
                // The item is looked up by reference, because the sort changed its index.
                int idx = Items.IndexOf(item);
                Items[idx].Selected = true;
            }
        }

        /// <summary>
        /// Paints the row under the pointer light blue and gives the previously painted row an
        /// empty Color, so it takes the list's own colour again; a null item only clears the
        /// previous row.
        /// </summary>
        private void highlight(ListViewItem item)
        {
            if (item != null)
            {
                //control hover color set to set back to default
                item.BackColor = Color.LightBlue;
                if (previousHoveredItem != null)
                {
                    if (!item.Equals(previousHoveredItem))
                    {
                        previousHoveredItem.BackColor = new Color();
                    }
                }
            }
            else
            {
                if (previousHoveredItem != null)
                {
                    previousHoveredItem.BackColor = new Color();
                }
            }

            // Stored even when null, so the next call has nothing left to clear.
            previousHoveredItem = item;
        }
    }
}
