/*
 * Carries the row index for GridParam's RowAdded and RowDeleted events.
 */
namespace System.Windows.GridCtrl
{
    using System;

    public class GridParamRowEventArgs : EventArgs
    {
        public int RowIndex { get; set; }
    }
}
