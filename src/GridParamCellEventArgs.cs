/*
 * Event data for GridParam's cell events: the DataGridView cell involved and the Param it shows.
 */
namespace System.Windows.GridCtrl
{
    using System;
    using System.Core.Commons;
    using System.Windows.Forms;

    public class GridParamCellEventArgs : EventArgs
    {
        public DataGridViewCell GridCell { get; set; }
        public Param ParaData { get; set; }
    }
}
