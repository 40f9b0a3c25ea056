// Every test drives WinForms controls, so none runs beside another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GridCtrl.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Core.Commons;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Components;
    using System.Windows.GridCtrl;

    /// <summary>
    /// A shown Form holding a GridParam with a column of each kind, as a program builds it.
    /// </summary>
    class TestGrid : IDisposable
    {
        /// <summary>
        /// Builds the grid in the order a program does: columns, then ConstructGrid, then the
        /// grid's own "Band" list, then CmbUtil for "Scan". The Form is shown last, so its controls
        /// are created and laid out before any test clicks.
        /// </summary>
        public TestGrid()
        {
            this.Form = new Form();
            // There are nine columns, 0 No, 1 Name, 2 Power, 3 RxFreq, 4 Band, 5 Scan, 6 Date, 7
            // Busy and 8 Note, and tests address cells by these indices. Note has Editable false,
            // so clicking it opens no editor.
            this.Grid = new GridParam(this.Form, new DataShownGridColumn[]
            {
                new DataShownGridColumn() { Name = "No", Text = "No." },
                new DataShownGridColumn() { Name = "Name", Text = "Name" },
                new DataShownGridColumn() { Name = "Power", Text = "Power" },
                new DataShownGridColumn() { Name = "RxFreq", Text = "Rx Freq" + Environment.NewLine + "MHz" },
                new DataShownGridColumn() { Name = "Band", Text = "Band" },
                new DataShownGridColumn() { Name = "Scan", Text = "Scan" },
                new DataShownGridColumn() { Name = "Date", Text = "Date" },
                new DataShownGridColumn() { Name = "Busy", Text = "Busy" },
                new DataShownGridColumn() { Name = "Note", Text = "Note", Editable = false },
            });
            this.Grid.ConstructGrid();
            // Band and Scan both map key "1" to their second item, so a default Row shows "25 kHz"
            // and "List 1".
            this.Grid.RegisterComboBoxDataSource("Band", new ComboxItem[] { Item("0", "12.5 kHz"), Item("1", "25 kHz") });
            this.Grid.CmbUtil = new ComboxUtil(new Dictionary<string, ComboxItem[]>()
            {
                { "Scan", new ComboxItem[] { Item("0", "Off"), Item("1", "List 1") } },
            });
            this.Form.Show();
        }

        public Form Form { get; private set; }
        public GridParam Grid { get; private set; }

        public DataGridView Dgv
        {
            // GridParam puts its DataGridView straight onto the Form beside its editors, so it is
            // looked up the same way.
            get { return this.Editor<DataGridView>(); }
        }

        public static ComboxItem Item(string key, string value)
        {
            return new ComboxItem() { Key = key, Value = value };
        }

        /// <summary>
        /// Returns fresh Params on each call, so one row's edits do not touch another's. Values
        /// line up with the columns by index, and Note gets a Text editor although its column is
        /// not editable.
        /// </summary>
        public static Param[] Row(string name)
        {
            return new Param[]
            {
                new Param() { ParamName = "No", ParamValue = "1", EditType = CtrlStyle.Text },
                new Param() { ParamName = "Name", ParamValue = name, EditType = CtrlStyle.Text, MaxLength = 6 },
                new Param() { ParamName = "Power", ParamValue = "2", EditType = CtrlStyle.Numeric, MaxValue = 10, Step = 1, DotLength = 1 },
                new Param() { ParamName = "RxFreq", ParamValue = "400.125", EditType = CtrlStyle.HTextBox, DotLength = 5, MinValue = 400, MaxValue = 470 },
                new Param() { ParamName = "Band", ParamValue = "1", EditType = CtrlStyle.Combox, ComboxName = "Band" },
                new Param() { ParamName = "Scan", ParamValue = "1", EditType = CtrlStyle.Combox, ComboxName = "Scan" },
                new Param() { ParamName = "Date", ParamValue = "2026-12-13", EditType = CtrlStyle.DateTime },
                new Param() { ParamName = "Busy", ParamValue = "1", EditType = CtrlStyle.CheckBox },
                new Param() { ParamName = "Note", ParamValue = "fixed", EditType = CtrlStyle.Text },
            };
        }

        /// <summary>
        /// The one control of that exact type on the Form: the grid or one of its editors.
        /// </summary>
        public T Editor<T>() where T : Control
        {
            // Matching the exact type stops an HTextBox, which is a TextBox, from giving
            // Editor<TextBox> two matches; Single throws if the control is missing or doubled.
            return this.Form.Controls.OfType<T>().Single(c => c.GetType() == typeof(T));
        }

        public void Click(int row, int col)
        {
            // DataGridViewCellEventArgs takes the column first, then the row.
            Raise(this.Dgv, "OnCellClick", new DataGridViewCellEventArgs(col, row));
        }

        public static void Raise(Control ctrl, string method, EventArgs e)
        {
            // Finds the non-public instance method whose one parameter is the argument's exact
            // runtime type, such as OnKeyPress(KeyPressEventArgs), and invokes it. An exception
            // thrown inside arrives wrapped in TargetInvocationException, which is why callers
            // read InnerException.
            ctrl.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null).Invoke(ctrl, new object[] { e });
        }

        public void Dispose()
        {
            // Disposing the Form also disposes every control on it, the grid and its editors
            // included.
            this.Form.Dispose();
        }
    }
}
