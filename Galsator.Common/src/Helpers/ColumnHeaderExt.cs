/*
 * Adds two plain Boolean fields, both false by default, to a WinForms ColumnHeader.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galsator.Common.Helpers
{
    [DesignerCategory("Code")]
    public class ColumnHeaderExt : ColumnHeader
    {
        #region data members
        public Boolean Visible;
        public Boolean Accessible;
        #endregion
    }
}
