/*
 * xUnit tests of GridParam as a program uses it. Most build a TestGrid, whose row has one column
 * of each editor kind, act on it, and read results back from the DataGridView's cells, the Params,
 * or lists filled by event handlers. Clicks, key presses and scrolls are raised by calling the
 * controls' protected On methods through reflection, so no real input is needed.
 */
namespace GridCtrl.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Core.Commons;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.Components;
    using System.Windows.GridCtrl;
    using Xunit;

    /// <summary>
    /// What a program does with GridParam, one test each, through the grid as the program uses it.
    /// </summary>
    public class GridParamTests
    {
        /// <summary>
        /// Cell values of one row in column order; Convert.ToString gives an empty string for a
        /// null cell.
        /// </summary>
        private static string[] Shown(DataGridView dgv, int row)
        {
            return dgv.Rows[row].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray();
        }

        /// <summary>
        /// Column 1 holds TestGrid's Name Param, so this lists the rows' names top to bottom, for
        /// checking order after inserts and deletes.
        /// </summary>
        private static string[] Names(DataGridView dgv)
        {
            return dgv.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
        }

        [Fact]
        public void BuildsGridFromColumnDefinitions()
        {
            using (Form form = new Form())
            {
                GridParam grid = new GridParam(form, new DataShownGridColumn[]
                {
                    new DataShownGridColumn() { Name = "Name", Text = "Name" },
                    new DataShownGridColumn() { Name = "RxFreq", Text = "Rx Freq" + Environment.NewLine + "MHz" },
                    new DataShownGridColumn() { Name = "Id", Text = "Id", Visible = false },
                });
                grid.ColumnPerCharWidth = 5;
                grid.SelectMode = DataGridViewSelectionMode.CellSelect;
                // The listener is removed right after AllowMultiSelect is set, so only what is
                // written through Trace by that setter lands here; the last assertion expects
                // nothing with CellSelect mode chosen.
                StringWriter traced = new StringWriter();
                TextWriterTraceListener listener = new TextWriterTraceListener(traced);
                Trace.Listeners.Add(listener);
                grid.AllowMultiSelect = true;
                Trace.Listeners.Remove(listener);
                grid.ConstructGrid();

                // Single checks that ConstructGrid put exactly one DataGridView on the Form.
                DataGridView dgv = form.Controls.OfType<DataGridView>().Single();
                Assert.Equal(new string[] { "Name", "RxFreq", "Id" }, dgv.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal("Rx Freq" + Environment.NewLine + "MHz", dgv.Columns[1].HeaderText);
                // The expected widths are 8 pixels per character of the header's longest line: 4
                // for "Name", and 7 for "Rx Freq", whose "MHz" line is shorter.
                Assert.Equal(4 * 8, dgv.Columns[0].Width);
                Assert.Equal(7 * 8, dgv.Columns[1].Width);
                Assert.False(dgv.Columns[2].Visible);
                Assert.Equal(DataGridViewSelectionMode.CellSelect, dgv.SelectionMode);
                Assert.True(dgv.MultiSelect);
                Assert.Equal(string.Empty, traced.ToString());
            }
        }

        [Fact]
        public void AddRowShowsEachKindUpToMaxRowsCount()
        {
            using (TestGrid t = new TestGrid())
            {
                List<int> added = new List<int>();
                t.Grid.RowAdded += (s, e) => added.Add(e.RowIndex);
                // With room for two rows, the third AddRow returns -1 and raises no RowAdded, so
                // the handler sees only 0 and 1.
                t.Grid.MaxRowsCount = 2;

                Assert.Equal(0, t.Grid.AddRow(TestGrid.Row("A")));
                Assert.Equal(1, t.Grid.AddRow(TestGrid.Row("B")));
                Assert.Equal(-1, t.Grid.AddRow(TestGrid.Row("C")));
                Assert.Equal(new int[] { 0, 1 }, added);
                // Power 2 with DotLength 1 shows "2.0", and RxFreq with DotLength 5 shows
                // "400.12500". Key "1" shows "25 kHz" and "List 1", and Busy "1" shows "√".
                Assert.Equal(new string[] { "1", "A", "2.0", "400.12500", "25 kHz", "List 1", "2026-12-13", "√", "fixed" }, Shown(t.Dgv, 0));
            }
        }

        [Fact]
        public void InsertRowAtIndexOrAboveCurrentTrimsTail()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));
                t.Grid.AddRow(TestGrid.Row("B"));
                t.Grid.MaxRowsCount = 3;
                List<int> deleted = new List<int>();
                t.Grid.RowDeleted += (s, e) => deleted.Add(e.RowIndex);

                // Rows are A, B; inserting C at 1 gives A, C, B.
                t.Grid.InsertRow(1, TestGrid.Row("C"));
                t.Dgv.CurrentCell = t.Dgv.Rows[2].Cells[1];
                // With no index, the row goes in at the current row, 2, giving A, C, D, B. Four
                // rows exceed MaxRowsCount 3, so B, now at index 3, is dropped and reported.
                Assert.Equal(2, t.Grid.InsertRow(TestGrid.Row("D")));

                Assert.Equal(new string[] { "A", "C", "D" }, Names(t.Dgv));
                Assert.Equal(new int[] { 3 }, deleted);
            }
        }

        [Fact]
        public void PasteRowAndSetCellValueOverwrite()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));

                Assert.True(t.Grid.PasteRow(0, TestGrid.Row("P")));
                // Only one row exists, so pasting at index 1 returns false and changes nothing.
                Assert.False(t.Grid.PasteRow(1, TestGrid.Row("Q")));
                // SetCellValue replaces the Param of row 0, column 2, and DotLength 2 shows 7 as
                // "7.00".
                Assert.True(t.Grid.SetCellValue(0, 2, new Param() { ParamValue = "7", EditType = CtrlStyle.Numeric, DotLength = 2 }));

                Assert.Equal(new string[] { "P" }, Names(t.Dgv));
                Assert.Equal("7.00", t.Dgv.Rows[0].Cells[2].Value);
            }
        }

        [Fact]
        public void DeleteRowTellsRowDeletedAndThrowsOutOfRange()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));
                t.Grid.AddRow(TestGrid.Row("B"));
                List<int> deleted = new List<int>();
                t.Grid.RowDeleted += (s, e) => deleted.Add(e.RowIndex);

                t.Grid.DeleteRow(0);

                Assert.Equal(new string[] { "B" }, Names(t.Dgv));
                Assert.Equal(new int[] { 0 }, deleted);
                // One row is left, so index 1 is past the end; the test expects
                // NullReferenceException.
                Assert.Throws<NullReferenceException>(() => t.Grid.DeleteRow(1));
            }
        }

        [Fact]
        public void ReadsParamsBack()
        {
            using (TestGrid t = new TestGrid())
            {
                Param[] row = TestGrid.Row("A");
                t.Grid.AddRow(row);
                t.Grid.AddRow(TestGrid.Row("B"));

                Assert.Equal(2, t.Grid.RowsCount);
                Assert.Equal(row, t.Grid.GetRowDatas(0));
                // The same instance comes back, not a copy: the grid keeps the caller's Params,
                // and edits made in the grid show in them.
                Assert.Same(row[3], t.Grid.GetCellData(0, 3));
                List<Param[]> all = t.Grid.GetGridDatas();
                Assert.Equal(new string[] { "A", "B" }, all.Select(r => r[1].ParamValue));
            }
        }

        [Fact]
        public void ClearRemovesRowsAndClosesEditor()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));
                // Clicking the Name cell opens the text box editor over it.
                t.Click(0, 1);
                Assert.True(t.Editor<TextBox>().Visible);

                t.Grid.Clear();

                Assert.Equal(0, t.Grid.RowsCount);
                // Clear also hides an open editor, so none is left over a row that is gone.
                Assert.False(t.Editor<TextBox>().Visible);
            }
        }

        [Fact]
        public void LockedCellIsGreyAndOpensNoEditor()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));

                t.Grid.SetCellEditable(0, 1, false);
                t.Click(0, 1);
                // A locked cell's text turns grey (208, 208, 208) and clicking it leaves the
                // editor hidden; unlocking makes the next click open it again.
                Assert.Equal(Color.FromArgb(208, 208, 208), t.Dgv.Rows[0].Cells[1].Style.ForeColor);
                Assert.False(t.Editor<TextBox>().Visible);

                t.Grid.SetCellEditable(0, 1, true);
                t.Click(0, 1);
                Assert.True(t.Editor<TextBox>().Visible);
            }
        }

        [Fact]
        public void DropDownListsFromGridThenComboxUtil()
        {
            using (TestGrid t = new TestGrid())
            {
                // A null item and a repeated key are left out of the registered list.
                t.Grid.RegisterComboBoxDataSource("Band", new List<ComboxItem>() { null, TestGrid.Item("0", "A"), TestGrid.Item("0", "A again"), TestGrid.Item("1", "B") });
                t.Grid.AddRow(TestGrid.Row("A"));
                // One ComboBox serves every Combox column and is refilled with the clicked cell's
                // list.
                ComboBox combo = t.Editor<ComboBox>();

                t.Click(0, 4);
                // With the null and the repeated key "0" dropped, the list is 0:A, 1:B, so the
                // row's key "1" shows "B".
                Assert.Equal("B", t.Dgv.Rows[0].Cells[4].Value);
                Assert.Equal(new string[] { "A", "B" }, combo.Items.Cast<System.Collections.DictionaryEntry>().Select(d => (string)d.Value));

                // Scan has no list registered with the grid, so it is filled from CmbUtil, and key
                // "1" selects index 1.
                t.Click(0, 5);
                Assert.Equal(new string[] { "Off", "List 1" }, combo.Items.Cast<System.Collections.DictionaryEntry>().Select(d => (string)d.Value));
                Assert.Equal(1, combo.SelectedIndex);
            }
        }

        [Fact]
        public void EditsEachKindInPlaceAndTellsOnce()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));
                List<string> changed = new List<string>();
                t.Grid.CellValueChanged += (s, e) => changed.Add(e.ParaData.ParamName + "=" + e.ParaData.ParamValue);
                int pressed = 0;
                // The handler given for the Name column is expected to run once, for the one key
                // press raised below.
                t.Grid.SetsPressEventHandler("Name", (s, e) => pressed++);

                t.Click(0, 1);
                TextBox text = t.Editor<TextBox>();
                Assert.Equal(6, text.MaxLength);
                text.Text = "Z";
                TestGrid.Raise(text, "OnKeyPress", new KeyPressEventArgs('Z'));
                // Return commits the typed text, reported as Name=Z.
                TestGrid.Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Return));

                t.Click(0, 2);
                // UpButton adds Step 1 to Power 2, giving 3, which DotLength 1 shows as "3.0".
                t.Editor<NumericUpDown>().UpButton();

                t.Click(0, 3);
                HTextBox freq = t.Editor<HTextBox>();
                freq.Text = "433.332";
                // Leaving the box commits 433.332, snapped into the band. The 6.25 kHz step
                // 433.33125 is 0.75 kHz away, nearer than the 5 kHz step 433.330 at 2 kHz, so
                // 433.33125 is stored.
                TestGrid.Raise(freq, "OnLeave", EventArgs.Empty);

                t.Click(0, 4);
                t.Editor<ComboBox>().SelectedIndex = 0;

                t.Click(0, 6);
                t.Editor<DateTimePicker>().Value = new DateTime(2027, 1, 2);

                t.Click(0, 7);
                t.Editor<CheckBox>().Checked = false;

                Assert.Equal(1, pressed);
                // Each edit is reported once and in order; Scan was never edited, so it is absent.
                Assert.Equal(new string[] { "Name=Z", "Power=3.0", "RxFreq=433.33125", "Band=0", "Date=2027-01-02", "Busy=0" }, changed);
                // Band key 0 shows "12.5 kHz" and the unchecked box shows "×".
                Assert.Equal(new string[] { "1", "Z", "3.0", "433.33125", "12.5 kHz", "List 1", "2027-01-02", "×", "fixed" }, Shown(t.Dgv, 0));
            }
        }

        [Fact]
        public void PositionAndSelection()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));
                t.Grid.AddRow(TestGrid.Row("B"));

                t.Dgv.CurrentCell = t.Dgv.Rows[1].Cells[2];
                Assert.Equal(1, t.Grid.CurrentRowIndex);
                // CurrentCellIndex is the column index of the current cell.
                Assert.Equal(2, t.Grid.CurrentCellIndex);
                Assert.Same(t.Dgv.Rows[1].Cells[2], t.Grid.CurrentCell);
                Assert.Equal(GridParam.GridSelectStyle.Cell, t.Grid.SelectType);

                t.Click(0, 0);
                // A click in column 0 switches the grid to whole-row selection and selects that
                // row.
                Assert.Equal(DataGridViewSelectionMode.FullRowSelect, t.Dgv.SelectionMode);
                Assert.True(t.Dgv.Rows[0].Selected);
                Assert.Equal(GridParam.GridSelectStyle.Row, t.Grid.SelectType);

                t.Grid.CurrentRowIndex = 0;
                // Setting CurrentRowIndex moves to that row and keeps it selected.
                Assert.True(t.Dgv.Rows[0].Selected);
            }
        }

        [Fact]
        public void TellsClickAndDoubleClick()
        {
            using (TestGrid t = new TestGrid())
            {
                Param[] row = TestGrid.Row("A");
                t.Grid.AddRow(row);
                List<GridParamCellEventArgs> clicked = new List<GridParamCellEventArgs>();
                List<GridParamCellEventArgs> doubleClicked = new List<GridParamCellEventArgs>();
                t.Grid.CellClicked += (s, e) => clicked.Add(e);
                t.Grid.CellDoubleClicked += (s, e) => doubleClicked.Add(e);

                t.Click(0, 0);
                t.Click(0, 2);
                // Column 1, row 0: the Name cell.
                TestGrid.Raise(t.Dgv, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, 0));

                // ParaData is the very Param added for the clicked cell, and GridCell is the
                // DataGridView cell.
                Assert.Equal(new Param[] { row[0], row[2] }, clicked.Select(e => e.ParaData));
                Assert.Same(t.Dgv.Rows[0].Cells[2], clicked[1].GridCell);
                Assert.Same(t.Dgv.Rows[0].Cells[1], doubleClicked.Single().GridCell);
            }
        }

        [Fact]
        public void EditorFollowsItsCellOnScroll()
        {
            using (TestGrid t = new TestGrid())
            {
                // Thirty rows overflow the form's height, so the vertical scroll bar is in use.
                for (int i = 0; i < 30; i++)
                {
                    t.Grid.AddRow(TestGrid.Row("R" + i));
                }
                t.Click(5, 1);
                TextBox text = t.Editor<TextBox>();
                int top = text.Top;

                // VerticalScrollBar is not public on DataGridView, so it is read through
                // reflection.
                ScrollBar bar = (ScrollBar)typeof(DataGridView).GetProperty("VerticalScrollBar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(t.Dgv);
                // Scroll by two row heights; the open editor's Top is expected to move up by the
                // same amount, so it stays over row 5.
                TestGrid.Raise(bar, "OnScroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 2 * t.Dgv.Rows[0].Height));

                Assert.Equal(top - 2 * t.Dgv.Rows[0].Height, text.Top);
            }
        }
    }
}
