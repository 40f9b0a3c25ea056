namespace GridCtrl.Tests
{
    using System;
    using System.Core.Commons;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.Components;
    using System.Windows.GridCtrl;
    using Xunit;

    /// <summary>
    /// The rules GridParam rests on: frequency snapping, how cells show their Params, when and how
    /// an editor opens, and what the frequency editor takes.
    /// </summary>
    public class GridRuleTests
    {
        [Theory]
        [InlineData(400.125, 400.125)]      // on a step
        [InlineData(433.3305, 433.33)]      // nearer a 5 kHz step, down
        [InlineData(433.3345, 433.335)]     // nearer a 5 kHz step, up
        [InlineData(433.332, 433.33125)]    // nearer a 6.25 kHz step, down
        [InlineData(433.318, 433.31875)]    // nearer a 6.25 kHz step, up
        [InlineData(399, 400.005)]          // below the band
        [InlineData(470, 470)]              // at the top of the band
        [InlineData(480, 470)]              // above the band
        public void HandleFrequencySnapsIntoBand(double freq, double expected)
        {
            Assert.Equal(expected, GridComm.HandleFrequency(400, 470, freq), 6);
        }

        [Fact]
        public void CellsShowParamsByKind()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));
                Param number = new Param() { ParamValue = "abc", EditType = CtrlStyle.Numeric, DotLength = 2 };
                Param band = new Param() { ParamValue = "9", EditType = CtrlStyle.Combox, ComboxName = "Band" };
                Param scan = new Param() { ParamValue = "7", EditType = CtrlStyle.Combox, ComboxName = "Scan" };

                t.Grid.SetCellValue(0, 2, number);
                t.Grid.SetCellValue(0, 4, band);
                t.Grid.SetCellValue(0, 5, scan);
                t.Grid.SetCellValue(0, 6, new Param() { ParamValue = "5", EditType = CtrlStyle.CheckBox });
                t.Grid.SetCellValue(0, 7, new Param() { ParamValue = "x", EditType = CtrlStyle.CheckBox });

                // An unparsable number shows as zero and keeps its value; an unmatched key shows
                // the first item and takes its key, from the grid's list or from ComboxUtil's.
                Assert.Equal("0.00", t.Dgv.Rows[0].Cells[2].Value);
                Assert.Equal("abc", number.ParamValue);
                Assert.Equal("12.5 kHz", t.Dgv.Rows[0].Cells[4].Value);
                Assert.Equal("0", band.ParamValue);
                Assert.Equal("Off", t.Dgv.Rows[0].Cells[5].Value);
                Assert.Equal("0", scan.ParamValue);
                Assert.Equal("√", t.Dgv.Rows[0].Cells[6].Value);
                Assert.Equal("×", t.Dgv.Rows[0].Cells[7].Value);
            }
        }

        [Fact]
        public void ClickOpensEditorByColumnAndHex()
        {
            using (TestGrid t = new TestGrid())
            {
                t.Grid.AddRow(TestGrid.Row("A"));
                t.Click(0, 8);
                Assert.False(t.Editor<TextBox>().Visible);

                // A hex Param's digits are read, shown and stored as hex; text that is no hex throws.
                Param hex = new Param() { ParamValue = "1A", EditType = CtrlStyle.Numeric, MaxValue = 255, Step = 1, IsHexShow = true };
                t.Grid.SetCellValue(0, 2, hex);
                Assert.Equal("1A", t.Dgv.Rows[0].Cells[2].Value);
                t.Click(0, 2);
                Assert.True(t.Editor<NumericUpDown>().Hexadecimal);
                Assert.Equal(26, t.Editor<NumericUpDown>().Value);
                t.Editor<NumericUpDown>().UpButton();
                Assert.Equal("1B", hex.ParamValue);
                Assert.Equal("1B", t.Dgv.Rows[0].Cells[2].Value);

                t.Grid.SetCellValue(0, 2, new Param() { ParamValue = "1G", EditType = CtrlStyle.Numeric, MaxValue = 255, IsHexShow = true });
                Exception ex = Record.Exception(() => t.Click(0, 2));
                Assert.IsType<FormatException>(ex.InnerException);
            }
        }

        [Fact]
        public void FrequencyEditorTakesDigitsUpToDecimalPlaces()
        {
            using (HTextBox box = new HTextBox(true) { DecimalPlaces = 2, Text = "433.12" })
            {
                box.SelectionStart = box.Text.Length;
                Assert.Equal(new bool[] { true, true, true, false }, new char[] { '5', '.', 'a', '\b' }.Select(c => Refuses(box, c)));
                box.SelectionStart = 0;
                Assert.False(Refuses(box, '4'));
                Assert.Equal(433.12m, box.Value);

                box.ClearWhenDelete = true;
                TestGrid.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal(string.Empty, box.Text);
                Assert.Equal(0m, box.Value);
            }
        }

        /// <summary>
        /// True when the box refuses the typed character.
        /// </summary>
        private static bool Refuses(HTextBox box, char c)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(c);
            TestGrid.Raise(box, "OnKeyPress", e);
            return e.Handled;
        }
    }
}
