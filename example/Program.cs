/*
 * Shows a demo window: a Form with a GridParam of eight columns, one editor kind each, filled with
 * four rows of sample Params, and every grid event written to the console. The grid is built from
 * its column definitions first. It is then given its drop-down lists, then its event handlers, and
 * only then its rows, the same order the tests use, so the RowAdded handler sees all four rows.
 * Application.Run then keeps the window open until it is closed.
 */
namespace GridCtrl.Example
{
    using System;
    using System.Collections.Generic;
    using System.Core.Commons;
    using System.Windows.Forms;
    using System.Windows.Forms.Components;
    using System.Windows.GridCtrl;

    /// <summary>
    /// Opens a Form with a GridParam holding a column of each kind, and writes each grid event to
    /// the console.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// WinForms needs the UI thread in a single-threaded apartment for its COM-based parts,
        /// such as the clipboard and drag and drop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form form = new Form() { Text = "GridParam", Width = 900, Height = 300 };
            // Each column's Name matches the ParamName of the Param at the same position in a row,
            // and the newline gives a two-line header.
            GridParam grid = new GridParam(form, new DataShownGridColumn[]
            {
                new DataShownGridColumn() { Name = "No", Text = "No." },
                new DataShownGridColumn() { Name = "Name", Text = "Name" },
                new DataShownGridColumn() { Name = "Power", Text = "Power" },
                new DataShownGridColumn() { Name = "RxFreq", Text = "Rx Freq" + Environment.NewLine + "MHz" },
                new DataShownGridColumn() { Name = "Band", Text = "Band width" },
                new DataShownGridColumn() { Name = "Scan", Text = "Scan list" },
                new DataShownGridColumn() { Name = "Date", Text = "Date" },
                new DataShownGridColumn() { Name = "Busy", Text = "Busy lock" },
            });
            grid.ConstructGrid();
            // A Combox Param picks its list by ComboxName: "Band" is registered with the grid, and
            // "Scan" comes through CmbUtil. ParamValue holds a Key and the cell shows that item's
            // Value, so "1" shows "25 kHz".
            grid.RegisterComboBoxDataSource("Band", new ComboxItem[]
            {
                new ComboxItem() { Key = "0", Value = "12.5 kHz" },
                new ComboxItem() { Key = "1", Value = "25 kHz" },
            });
            // The scan lists are only known to the program's own ComboxUtil.
            grid.CmbUtil = new ComboxUtil(new Dictionary<string, ComboxItem[]>()
            {
                { "Scan", new ComboxItem[] { new ComboxItem() { Key = "0", Value = "Off" }, new ComboxItem() { Key = "1", Value = "List 1" } } },
            });
            grid.RowAdded += (s, e) => Console.WriteLine("RowAdded " + e.RowIndex);
            grid.RowDeleted += (s, e) => Console.WriteLine("RowDeleted " + e.RowIndex);
            grid.CellValueChanged += (s, e) => Console.WriteLine("CellValueChanged " + e.ParaData.ParamName + " = " + e.ParaData.ParamValue);
            grid.CellClicked += (s, e) => Console.WriteLine("CellClicked " + e.GridCell.RowIndex + "," + e.GridCell.ColumnIndex);
            grid.CellDoubleClicked += (s, e) => Console.WriteLine("CellDoubleClicked " + e.GridCell.RowIndex + "," + e.GridCell.ColumnIndex);
            for (int i = 0; i < 4; i++)
            {
                // Row i gets number i + 1 and a frequency 1 MHz higher, so the third row (i = 2)
                // reads 3, CH3, 402.125.
                grid.AddRow(new Param[]
                {
                    new Param() { ParamName = "No", ParamValue = (i + 1).ToString(), EditType = CtrlStyle.Text, ReadOnly = true },
                    new Param() { ParamName = "Name", ParamValue = "CH" + (i + 1), EditType = CtrlStyle.Text, MaxLength = 8 },
                    new Param() { ParamName = "Power", ParamValue = "2", EditType = CtrlStyle.Numeric, MinValue = 0, MaxValue = 10, Step = 1 },
                    new Param() { ParamName = "RxFreq", ParamValue = (400.125 + i).ToString(), EditType = CtrlStyle.HTextBox, DotLength = 5, MinValue = 400, MaxValue = 470 },
                    new Param() { ParamName = "Band", ParamValue = "1", EditType = CtrlStyle.Combox, ComboxName = "Band" },
                    new Param() { ParamName = "Scan", ParamValue = "0", EditType = CtrlStyle.Combox, ComboxName = "Scan" },
                    new Param() { ParamName = "Date", ParamValue = "2026-12-13", EditType = CtrlStyle.DateTime },
                    new Param() { ParamName = "Busy", ParamValue = "1", EditType = CtrlStyle.CheckBox },
                });
            }
            Application.Run(form);
        }
    }
}
