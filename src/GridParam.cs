/*
 * Displays rows of Param objects in a DataGridView and edits each cell through a separate input
 * control laid over the cell, not through the grid's own editing. The constructor creates six
 * hidden editors on the parent control. ConstructGrid must be called next: it builds the read-only
 * columns and hooks click, double-click and scroll. AddRow, InsertRow, PasteRow and SetCellValue
 * all pass each Param to SetsGridCellValue, which sets the cell text from the Param's EditType and
 * keeps the Param in the cell's Tag. A click loads the matching editor from that Param and shows
 * it over the cell; InputCtrlTextChanged then writes the edited value back and raises
 * CellValueChanged.
 */
namespace System.Windows.GridCtrl
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Components;
    using System.Core.Commons;
    /// <summary>
    /// Holds a single edit session at a time: m_EditCtrl, m_EditCell and m_CurrParam describe the
    /// open editor, and m_CancelTrick suppresses commits while rows are being filled.
    /// </summary>
    public class GridParam
    {
        /// <summary>
        /// colNames is kept and later indexed by grid column index, so its order must match the
        /// columns CreateGrid builds. Only the editors exist after this call; the grid is created
        /// by ConstructGrid, and most members that touch m_Dgv need that call first.
        /// </summary>
        public GridParam(Control parent, DataShownGridColumn[] colNames)
        {
            this.m_ColNames = colNames;
            this.m_Parent = parent;
            this.m_TextCtrl = new System.Windows.Forms.TextBox();
            this.m_NupdCtrl = new System.Windows.Forms.NumericUpDown();
            this.m_ComboCtrl = new System.Windows.Forms.ComboBox();
            this.m_DateTimeCtrl = new System.Windows.Forms.DateTimePicker();
            this.m_HtxtCtrl = new HTextBox(true);
            this.m_CkboxCtrl = new System.Windows.Forms.CheckBox();
            // Every editor starts hidden; the click handler shows one at a time over the clicked
            // cell.
            this.m_TextCtrl.Visible = this.m_NupdCtrl.Visible = this.m_ComboCtrl.Visible = this.m_DateTimeCtrl.Visible = this.m_HtxtCtrl.Visible = this.m_CkboxCtrl.Visible = false;
            // DropDownList lets the user pick only listed entries, so a committed value is always
            // a registered Key.
            this.m_ComboCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_ComboCtrl.FlatStyle = FlatStyle.Popup;
            this.m_ComboCtrl.MaxDropDownItems = 10;
            this.m_DateTimeCtrl.Format = DateTimePickerFormat.Custom;
            // Matches the "yyyy-MM-dd" format used when a date is committed, so a stored date
            // reads back through DateTime.TryParse on the next click.
            this.m_DateTimeCtrl.CustomFormat = "yyyy-MM-dd";
            this.m_CkboxCtrl.Text = "";
            Font ctrlFont = new Font(FontFamily.GenericSansSerif, 9F);
            this.m_ComboCtrl.Font = this.m_NupdCtrl.Font = this.m_TextCtrl.Font = this.m_HtxtCtrl.Font = ctrlFont;
            // The editors are children of the parent, like the grid, so their positions are later
            // given in parent coordinates by adding the grid's Location.
            parent.Controls.AddRange(new Control[] { this.m_NupdCtrl, this.m_TextCtrl, this.m_ComboCtrl, this.m_DateTimeCtrl, this.m_HtxtCtrl, this.m_CkboxCtrl });
        }

        /// <summary>
        /// Reads m_SelectMode, m_AllowMultiSelect and m_ColPerCharWidth when it runs, so those
        /// settings must be made before ConstructGrid to shape the new grid. Every column is a text
        /// column whose width comes from its header text.
        /// </summary>
        private void CreateGrid()
        {
            this.m_Dgv = new DataGridView();
            Font rowFont = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Regular);
            Font headerFont = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Bold);
            // Users cannot add, delete or resize rows or columns; rows change only through this
            // class's methods.
            this.m_Dgv.AllowUserToAddRows = false;
            this.m_Dgv.AllowUserToDeleteRows = false;
            this.m_Dgv.AllowUserToResizeRows = false;
            this.m_Dgv.AllowUserToResizeColumns = false;
            this.m_Dgv.ShowCellErrors = false;
            this.m_Dgv.ShowRowErrors = false;
            this.m_Dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // The fixed 40-pixel header, together with WrapMode True below, leaves room for header
            // text that wraps onto a second line.
            this.m_Dgv.ColumnHeadersHeight = 40;
            this.m_Dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            this.m_Dgv.RowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.m_Dgv.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ButtonFace;
            this.m_Dgv.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.m_Dgv.Dock = DockStyle.Fill;
            this.m_Dgv.RowHeadersVisible = false;
            // The same ROW_HEIGHT is given to rows created by InsertRow, so all rows keep one
            // height.
            this.m_Dgv.RowTemplate.Height = ROW_HEIGHT;
            this.m_Dgv.TabIndex = 0;
            this.m_Dgv.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.m_Dgv.SelectionMode = m_SelectMode;
            this.m_Dgv.ScrollBars = ScrollBars.Both;
            
            this.m_Dgv.MultiSelect = m_AllowMultiSelect;
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();

            int nMaxLength = 0;
            for (int i = 0; i < m_ColNames.Length; i++)
            {
                DataShownGridColumn dscol = m_ColNames[i];
                DataGridViewColumn col = new DataGridViewTextBoxColumn();
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

                // Width uses the longest line of the header. For a header "Rx Freq" + NewLine +
                // "(MHz)", the lines are 7 and 5 characters long, so at the default 15 pixels per
                // character the width is 7 * 15 = 105. A header with no NewLine uses its full
                // length.
                nMaxLength = dscol.Text.Length;
                if (dscol.Text.IndexOf(System.Environment.NewLine) != -1)
                {
                    string[] strTexts = dscol.Text.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    if (strTexts.Length > 0)
                    {
                        nMaxLength = strTexts[0].Length;
                        for (int j = 0; j < strTexts.Length; j++)
                        {
                            if (strTexts[j].Length > nMaxLength)
                            {
                                nMaxLength = strTexts[j].Length;
                            }
                        }
                    }
                }
                col.Width = nMaxLength * m_ColPerCharWidth;
                
                col.Visible = dscol.Visible;
                col.HeaderText = dscol.Text;
                col.Name = dscol.Name;
                // Every column is read-only, so the grid never opens its own editor; all editing
                // goes through the overlay controls shown by the click handler.
                col.ReadOnly = true;
                // Disabling sort keeps rows in the order they were added, so row indices passed to
                // the public methods stay stable.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.DefaultCellStyle.Font =rowFont;
                col.HeaderCell.Style.Font = headerFont;

                list.Add(col);
            }
            this.m_Dgv.Columns.AddRange(list.ToArray());
            if (m_Parent != null)
            {
                m_Parent.Controls.Add(this.m_Dgv);
                this.m_Dgv.Dock = DockStyle.Fill;
            }

            m_Dgv.CellClick += new DataGridViewCellEventHandler(m_DataGrid_CellClick);
            m_Dgv.CellDoubleClick += new DataGridViewCellEventHandler(DatagridCellDoubleClick);
            m_Dgv.Scroll +=new ScrollEventHandler(m_Dgv_Scroll);
            CtrlHandlers.SetControlForbiddenCCP(m_HtxtCtrl);           
        }
         
        /// <summary>
        /// Ignores header double-clicks (RowIndex -1). It raises CellDoubleClicked with the grid as
        /// sender and only the cell; unlike CellClicked, ParaData is not filled in.
        /// </summary>
        private void DatagridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (CellDoubleClicked != null)
            {
                CellDoubleClicked(m_Dgv, new GridParamCellEventArgs()
                {
                    GridCell = m_Dgv.Rows[e.RowIndex].Cells[e.ColumnIndex]
                });
            }
        }
        /// <summary>
        /// Must be called once, after the constructor and before any row is added.
        /// </summary>
        public void ConstructGrid() 
        {
            CreateGrid();
        }
        #region properties
        /// <summary>
        /// Zero means no limit. AddRow refuses to add once the count equals this value, and
        /// InsertRow and PasteRow trim rows from the end down to it.
        /// </summary>
        public uint MaxRowsCount
        {
            get { return m_MaxRowsCount; }
            set { m_MaxRowsCount = value; }
        }
        public int RowsCount
        {
            get { return m_Dgv.Rows.Count; }
        }
        /// <summary>
        /// The getter returns -1 when there is no current row. The setter only marks the row as
        /// selected. A value at or above the row count is ignored, and the exception from a
        /// negative index is caught and dropped.
        /// </summary>
        public int CurrentRowIndex
        {
            get
            {
                if (m_Dgv.CurrentRow != null)
                {
                    return m_Dgv.CurrentRow.Index;
                }
                return -1;
            }
            set
            {
                if (this.CurrentRowIndex != value)
                {
                    try
                    {
                        if (m_Dgv.Rows.Count > value)
                        {
                            m_Dgv.Rows[value].Selected = true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
            }
        }
        /// <summary>
        /// Returns the column index of the current cell, or -1 when there is none.
        /// </summary>
        public int CurrentCellIndex
        {
            get 
            {
                if (m_Dgv.CurrentCell != null)
                {
                    return m_Dgv.CurrentCell.ColumnIndex;
                }
                return -1;
            }
        }
        /// <summary>
        /// When true, a click in column 0 switches the grid to FullRowSelect and selects the whole
        /// row, and no editor opens for that click.
        /// </summary>
        public bool FirstColumnSelectMode
        {
            get { return m_FirstColumnSelectMode; }
            set { m_FirstColumnSelectMode = value; }
        }
        /// <summary>
        /// Applied when the grid is built, and put back on each click while FirstColumnSelectMode
        /// is false.
        /// </summary>
        public DataGridViewSelectionMode SelectMode
        {
            get { return m_SelectMode; }
            set {  m_SelectMode = value; }
        }

        public ComboxUtil CmbUtil {get;set;}

        /// <summary>
        /// Values below 8 are raised to 8, so setting 5 stores 8. The value is read only while
        /// columns are built.
        /// </summary>
        public int ColumnPerCharWidth
        {
            get { return m_ColPerCharWidth; }
            set 
            {
                this.m_ColPerCharWidth = value;
                if (this.m_ColPerCharWidth < 8)
                {
                    this.m_ColPerCharWidth = 8;
                }
            }
        }

        public enum GridSelectStyle : byte
        {
            None,
            Cell,
            Row,
            Column,
        }
        /// <summary>
        /// Checks are made in order: one selected cell, then one selected row, then one selected
        /// column. With three columns and one full row selected, SelectedCells holds 3, so the
        /// result is Row. Two selected rows give None.
        /// </summary>
        public GridSelectStyle SelectType
        {
            get
            {
                GridSelectStyle style = GridSelectStyle.None;
                if (m_Dgv.SelectedCells.Count == 1)
                {
                    style = GridSelectStyle.Cell;
                }
                else if (m_Dgv.SelectedRows.Count == 1)
                {
                    style = GridSelectStyle.Row;
                }
                else if (m_Dgv.SelectedColumns.Count == 1)
                {
                    style = GridSelectStyle.Column;
                }
                return style;
            }
        }

        /// <summary>
        /// Before the grid exists the value is only stored, and CreateGrid applies it; afterwards
        /// it is written to both the grid and the field.
        /// </summary>
        public bool AllowMultiSelect
        {
            get {
                if (m_Dgv != null)
                {
                    return m_Dgv.MultiSelect;
                }
                return m_AllowMultiSelect; 
            }
            set {
                if (m_Dgv != null)
                {
                    m_Dgv.MultiSelect = value; 
                }
                m_AllowMultiSelect = value;
            }
        }
        #endregion

        /// <summary>
        /// The key is matched against Param.ParamName. When a TextBox editor is bound for a Param
        /// with that name, BindExt attaches the handler to its KeyPress. Registering the same key
        /// again replaces the earlier handler.
        /// </summary>
        public void SetsPressEventHandler(string contrlKey, KeyPressEventHandler handler)
        {
            DictPressHandlers[contrlKey] = handler;
        }

        private byte[] m_NullChannel = new byte[16];

        /// <summary>
        /// Appends one row and returns its index, or -1 when MaxRowsCount is reached. colParams[i]
        /// goes to column i. RowAdded is raised with the new row as sender.
        /// </summary>
        public int AddRow(Param[] colParams)
        {
            int newRowIndex = -1; 
            // The limit compares for equality: with MaxRowsCount 3 and 3 rows present, -1 is
            // returned and nothing changes.
            if (m_MaxRowsCount != 0 && m_MaxRowsCount == m_Dgv.Rows.Count)
            {
                return newRowIndex;
            }
            
            // Hides any open editor and empties the shared combo box before the new cells are
            // filled.
            DisableAllControls();
            
            newRowIndex = m_Dgv.Rows.Add();
            try
            {
                // Filling a combo cell reuses m_ComboCtrl. The flag makes InputCtrlTextChanged
                // return at once if an editor event fires during the fill, so nothing is committed
                // to m_EditCell.
                m_CancelTrick = true;
                {
                    DataGridViewCell cell;
                    for (int i = 0; i < colParams.Length; i++)
                    {
                        cell = m_Dgv.Rows[newRowIndex].Cells[i];
                        SetsGridCellValue( cell,colParams[i]);
                    }
                }
            }
            finally 
            {
                // Cleared in finally so that a failing cell still leaves later edits able to
                // commit.
                m_CancelTrick = false;
            }
            if (RowAdded != null)
            {
                RowAdded(m_Dgv.Rows[newRowIndex], new GridParamRowEventArgs() { RowIndex = newRowIndex });
            }
            return newRowIndex;
        }

        /// <summary>
        /// Sets the cell text from the Param's EditType and always stores the Param in cell.Tag.
        /// GetsParam, the click handler and the commit step all find the Param there. A null cell
        /// returns without touching anything.
        /// </summary>
        private void SetsGridCellValue(DataGridViewCell cell, Param para)
        {
            if (cell == null)
            {
                return;
            }
            switch (para.EditType)
            {
                // Text and DateTime values are shown exactly as stored.
                case CtrlStyle.Text:
                    cell.Value = para.ParamValue;
                    break;
                case CtrlStyle.Numeric:
                case CtrlStyle.HTextBox:
                    decimal value;
                    decimal.TryParse(para.ParamValue, out value);
                    // The cell shows the value with DotLength decimals, or a hex value as stored. An
                    // unparsable value shows as zero, so "abc" with DotLength 2 displays "0.00".
                    // ParamValue itself is left as given.
                    cell.Value = para.IsHexShow ? para.ParamValue : value.ToString("f" + para.DotLength);
                    // ShowValue gets the raw ParamValue, not the formatted cell text: "3.14159"
                    // with DotLength 2 shows "3.14" while ShowValue stays "3.14159".
                    para.ShowValue = para.ParamValue;
                    break;
                case CtrlStyle.DateTime:
                    cell.Value = para.ParamValue;
                    break;
                // The whole combo branch is skipped when CmbUtil is null; the cell then keeps its
                // earlier text but still gets the Param in its Tag. The display text is looked up
                // first in the registered source, then in the list CmbUtil builds, and finally
                // falls back to the first entry.
                case CtrlStyle.Combox:
                    if (CmbUtil != null)
                    {
                        // m_ComboCtrl is used here as a scratch list. DataSource is cleared before
                        // Items because the item list cannot be changed while it is bound.
                        m_ComboCtrl.DataSource = null; m_ComboCtrl.Items.Clear();

                        string firstItemText = string.Empty, comboxval = string.Empty, firstItemKey = string.Empty;
                        if (m_DictComboSrc.ContainsKey(para.ComboxName))
                        {
                            ComboxItem[] cmbItems = m_DictComboSrc[para.ComboxName];
                            foreach (ComboxItem item in cmbItems)
                            {
                                // Matching is an exact string comparison of Key against
                                // ParamValue, so "01" does not match a key of "1".
                                if (item.Key.ToString() == para.ParamValue)
                                {
                                    comboxval = item.Value;

                                    break;
                                }
                            }
                            // Registration rejects empty arrays, so item 0 always exists here. It
                            // is the fallback: firstItemText holds that item's display Value and
                            // firstItemKey holds its Key.
                            firstItemKey = cmbItems[0].Key;
                            firstItemText = cmbItems[0].Value;
                        }
                        // Runs only when the registered source has no match. Any exception is
                        // swallowed: for example, if ConstructCombox leaves the list empty,
                        // Items[0] throws and the earlier fallback values stay.
                        if (string.IsNullOrEmpty(comboxval))
                        {
                            try
                            {
                                CmbUtil.ConstructCombox(m_ComboCtrl, para.ComboxName, false);
                                // Expects ConstructCombox to fill Items with DictionaryEntry
                                // values; the first entry replaces the registered fallback.
                                var item = (System.Collections.DictionaryEntry)m_ComboCtrl.Items[0];
                                firstItemKey = item.Key.ToString();
                                firstItemText = item.Value.ToString();
                                CmbUtil.SetSelectedItem(m_ComboCtrl,ComboxUtil.ComboFieldType.Code, para.ParamValue);
                                comboxval = CmbUtil.GetSelectedText(m_ComboCtrl);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // When no entry matched, the cell shows the first entry and ParamValue is
                        // overwritten with its key. With keys "0" and "1", a ParamValue of "9"
                        // becomes "0".
                        if (string.IsNullOrEmpty(comboxval))
                        {
                            cell.Value = firstItemText;
                            para.ParamValue = firstItemKey;
                        }
                        else
                        {
                            cell.Value = comboxval;
                        }
                    }
                    break;
                // Any nonzero integer counts as checked: "2" shows CheckedStr, while "0" and
                // unparsable text such as "yes" show UnCheckStr.
                case CtrlStyle.CheckBox:
                    int intValue;
                    int.TryParse(para.ParamValue, out intValue);
                    cell.Value = intValue != 0 ? CheckedStr : UnCheckStr;
                    break;
                // An unknown EditType only logs a warning; the cell text stays as it was, but the
                // Param is still stored in Tag below.
                default:
                    Log.Warn("Unknown CtrlStyle.");
                    break;
            }
            cell.Tag = para;
        }
        
        /// <summary>
        /// Removes rows from the end until the count is at most MaxRowsCount. With a limit of 5 and
        /// 6 rows after an insert, row 5 is removed. Each removal raises RowDeleted with this
        /// GridParam as sender, whereas DeleteRow passes the removed row.
        /// </summary>
        private void ChecksRowExceeds()
        {
            //How many row can insert 
            if (m_MaxRowsCount != 0)
            {
                //delete the un_showed rows at the tail
                while (m_Dgv.Rows.Count > m_MaxRowsCount)
                {
                    int rowIndex = m_Dgv.Rows.Count - 1;
                    m_Dgv.Rows.RemoveAt(rowIndex);
                    if (RowDeleted != null)
                    {
                        RowDeleted(this, new GridParamRowEventArgs()
                        {
                            RowIndex = rowIndex
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing when either index is out of range; otherwise the Param
        /// replaces the cell's text and Tag.
        /// </summary>
        public bool SetCellValue(int rowIndex, int colIndex, Param data)
        {
            if (rowIndex < RowsCount && 
                rowIndex >= 0 &&
                colIndex >= 0 &&
                colIndex < m_Dgv.Columns.Count)
            {
                SetsGridCellValue(m_Dgv.Rows[rowIndex].Cells[colIndex], data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites an existing row column by column; the row count does not change. Returns
        /// false when rowIndex is at or past the end.
        /// </summary>
        public bool PasteRow(int rowIndex, Param[] colParams)
        {
            if (rowIndex >= RowsCount)
            {
                return false;
            }
            for (int i = 0; i < colParams.Length;i++ )
            {
                SetsGridCellValue(m_Dgv.Rows[rowIndex].Cells[i], colParams[i]);
            }
            ChecksRowExceeds();
            return true;
        }

        /// <summary>
        /// Inserts at rowIndex and shifts later rows down. The cells come from the grid's column
        /// templates through CreateCells. Unlike AddRow, this raises no RowAdded and does not set
        /// m_CancelTrick. A row pushed past MaxRowsCount is trimmed from the end.
        /// </summary>
        public void InsertRow(int rowIndex, Param[] colParams)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            newRow.Height = ROW_HEIGHT;
            newRow.CreateCells(m_Dgv);
            m_Dgv.Rows.Insert(rowIndex, newRow);
            for (int i = 0; i < colParams.Length; i++)
            {
                SetsGridCellValue(m_Dgv.Rows[rowIndex].Cells[i], colParams[i]);
            }
            ChecksRowExceeds();
        }

        /// <summary>
        /// Inserts above the current row, so the grid must have a current row. If row 2 is current,
        /// the new row takes index 2, the old row moves to 3, and 2 is returned.
        /// </summary>
        public int InsertRow(Param[] colParams)
        {
            int rowIndex = m_Dgv.CurrentRow.Index;
            DataGridViewRow newRow = new DataGridViewRow();
            newRow.Height = ROW_HEIGHT;
            newRow.CreateCells(m_Dgv);
            m_Dgv.Rows.Insert(rowIndex, newRow);
            for (int i = 0; i < colParams.Length; i++)
            {
                SetsGridCellValue(m_Dgv.Rows[rowIndex].Cells[i], colParams[i]);
            }
            ChecksRowExceeds();
            return rowIndex;
        }

        /// <summary>
        /// Raises RowDeleted with the removed row as sender. An index outside the row range throws
        /// NullReferenceException with the index in its message.
        /// </summary>
        public void DeleteRow(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < m_Dgv.Rows.Count)
            {
                DataGridViewRow row = m_Dgv.Rows[rowIndex];
                m_Dgv.Rows.RemoveAt(rowIndex);
                if (RowDeleted != null)
                {
                    RowDeleted(row, new GridParamRowEventArgs() { RowIndex = rowIndex });
                }
            }
            else
            {
                throw new NullReferenceException("there is no row index: " + rowIndex);
            }
        }

        /// <summary>
        /// Numbers column 0 from 1 in row order and writes the same number into each cell's Param.
        /// Every row's first cell must hold a Param in its Tag.
        /// </summary>
        private void FormatChanelIdCell()
        {
            for (int i = 0; i < m_Dgv.Rows.Count;i++ )
            {
                m_Dgv.Rows[i].Cells[0].Value = i + 1;
                m_Dgv.Rows[i].Cells[0].Style.BackColor = SystemColors.ButtonFace;
                (m_Dgv.Rows[i].Cells[0].Tag as Param).ParamValue = (i + 1).ToString();
            }
        }

        /// <summary>
        /// Returns an empty array for an out-of-range row. An entry is null for a cell whose Tag is
        /// not a Param.
        /// </summary>
        public Param[] GetRowDatas(int rowIndex)
        {
            Param[] datas = new Param[0];
            List<Param> list = new List<Param>();
            if (rowIndex >= 0 && rowIndex < RowsCount)
            {
                for(int i = 0;i < m_Dgv.Columns.Count;i++)
                {
                    list.Add(GetsParam(m_Dgv.Rows[rowIndex].Cells[i]));
                }
                datas = list.ToArray();
            }
            return datas;
        }

        /// <summary>
        /// Returns null when either index is out of range.
        /// </summary>
        public Param GetCellData(int rowIndex, int colIndex)
        {
            Param data = null;
            if (rowIndex >= 0 && rowIndex < RowsCount &&
                colIndex >= 0 && colIndex < m_Dgv.Columns.Count)
            {
                data = GetsParam(m_Dgv.Rows[rowIndex].Cells[colIndex]);
            }
            return data;
        }

        /// <summary>
        /// One list is reused for every row; ToArray copies it, so the Clear at the start of the
        /// next row does not empty arrays already added.
        /// </summary>
        public List<Param[]> GetGridDatas()
        {
            List<Param[]> datas = new List<Param[]>();
            List<Param> list = new List<Param>();
            for (int i = 0; i < m_Dgv.Rows.Count; i++)
            {
                list.Clear();
                for (int j = 0; j < m_Dgv.Columns.Count; j++)
                {
                    list.Add(GetsParam(m_Dgv.Rows[i].Cells[j]));                   
                }
                datas.Add(list.ToArray());
            }
            return datas;
        }

        /// <summary>
        /// Unbinds and hides all six editors, then removes every row along with its Params.
        /// Registered combo sources and key-press handlers are kept.
        /// </summary>
        public void Clear()
        {
            this.BindExt(m_CkboxCtrl, false);
            this.BindExt(m_ComboCtrl, false);
            this.BindExt(m_DateTimeCtrl, false);
            this.BindExt(m_HtxtCtrl, false);
            this.BindExt(m_NupdCtrl, false);
            this.BindExt(m_TextCtrl, false);

            DisableAllControls();
            m_Dgv.Rows.Clear();
        }

        /// <summary>
        /// Cells are already read-only in the grid, so the Param's ReadOnly flag is what stops the
        /// click handler from opening an editor. The cell text turns black when editable and
        /// m_DisableColor grey when not.
        /// </summary>
        public void SetCellEditable(int rowIndex, int columnIndex, bool editable)
        {
            if (rowIndex >= 0 && rowIndex < m_Dgv.Rows.Count && columnIndex >= 0 && columnIndex < m_Dgv.Columns.Count)
            {
                DataGridViewCell cell = m_Dgv.Rows[rowIndex].Cells[columnIndex];
                cell.ReadOnly = !editable;
                if (editable)
                {
                    cell.Style.ForeColor = cell.Style.SelectionForeColor = Color.Black;
                }
                else
                {
                    cell.Style.ForeColor = cell.Style.SelectionForeColor = m_DisableColor;
                }

                Param para = m_Dgv.Rows[rowIndex].Cells[columnIndex].Tag as Param;
                if (para != null)
                {
                    para.ReadOnly = !editable;
                }
            }
        }

        /// <summary>
        /// Register the zone of contents which response to a special type combo box.
        /// </summary>
        /// <param name="comboxName">Custom name which identify the combo box</param>
        /// <param name="itemArray">Contents of items for combo box</param>
        public void RegisterComboBoxDataSource(string comboxName, ComboxItem[] itemArray)
        {
            // Null or empty input throws NullReferenceException, and nothing is registered.
            if (itemArray == null || itemArray.Length == 0)
            {
                throw new NullReferenceException("Null or empty in the ComboxItem Array: itemArray");
            }
            
            // Null items are dropped, and only the first item for each key is kept: keys "1", "2",
            // "1" register two items, with the first "1" winning. Registering the same comboxName
            // again replaces the earlier array.
            List<string> keys = new List<string>();
            List<ComboxItem> items = new List<ComboxItem>();
            foreach (ComboxItem item in itemArray)
            {
                if (item != null && !keys.Contains(item.Key))
                {
                    keys.Add(item.Key);
                    items.Add(item);
                }
            }
            m_DictComboSrc[comboxName] = items.ToArray();
        }

        /// <summary>
        /// Calls ToArray on itemList, so a null list throws NullReferenceException before the array
        /// overload runs.
        /// </summary>
        public void RegisterComboBoxDataSource(string comboxName, List<ComboxItem> itemList)
        {
            RegisterComboBoxDataSource(comboxName, itemList.ToArray());
        }

        #region private methods
        /// <summary>
        /// With bindFlag true, attaches Leave, KeyDown and the value-change event that fits the
        /// control type to the commit handlers. With false, detaches them, and LostFocus too.
        /// Removing with a new delegate works because delegates compare equal by target and method.
        /// The TextBox key-press handler is found through m_CurrParam, so binding must happen after
        /// m_CurrParam is set, and unbinding before it changes.
        /// </summary>
        private void BindExt(Control ctrl, bool bindFlag)
        {
            if (bindFlag)
            {
                ctrl.Leave += new EventHandler(InputCtrlFocusLeaved);
                ctrl.KeyDown += new KeyEventHandler(TextCtrlKeyDown);
                ComboBox cmb = ctrl as ComboBox;
                if (cmb != null)
                {
                    cmb.SelectedIndexChanged += new EventHandler(InputCtrlTextChanged);
                    return;
                }
                NumericUpDown nupd = ctrl as NumericUpDown;
                if (nupd != null)
                {
                    nupd.ValueChanged += new EventHandler(InputCtrlTextChanged);
                    return;
                }
                CheckBox ckbox = ctrl as CheckBox;
                if (ckbox != null)
                {
                    ckbox.CheckedChanged += new EventHandler(InputCtrlTextChanged);
                    return;
                }
                DateTimePicker dateTimePicker = ctrl as DateTimePicker;
                if (dateTimePicker != null)
                {
                    // The DateTimePicker branch has no return and goes on to the TextBox check,
                    // which does not match it.
                    dateTimePicker.ValueChanged += new EventHandler(InputCtrlTextChanged);
                }
                // A TextBox gets no value-change hook, so typed text is committed only on Enter or
                // when the box loses focus.
                TextBox txtbox = ctrl as TextBox;
                if (txtbox != null)
                {
                    if (m_CurrParam == null)
                    {
                        return;
                    }
                    if (DictPressHandlers.ContainsKey(m_CurrParam.ParamName))
                    {
                        txtbox.KeyPress += DictPressHandlers[m_CurrParam.ParamName];
                    }
                }
            }
            else
            {
                ctrl.Leave -= new EventHandler(InputCtrlFocusLeaved);
                ctrl.KeyDown -= new KeyEventHandler(TextCtrlKeyDown);
                // Removes one LostFocus subscription that the click handler adds each time it
                // shows an editor.
                ctrl.LostFocus -= EditCtrlLostFocus;
                ComboBox cmb = ctrl as ComboBox;
                if (cmb != null)
                {
                    cmb.SelectedIndexChanged -= new EventHandler(InputCtrlTextChanged);
                    return;
                }
                NumericUpDown nupd = ctrl as NumericUpDown;
                if (nupd != null)
                {
                    nupd.ValueChanged -= new EventHandler(InputCtrlTextChanged);
                    return;
                }
                CheckBox ckbox = ctrl as CheckBox;
                if (ckbox != null)
                {
                    ckbox.CheckedChanged -= new EventHandler(InputCtrlTextChanged);
                    return;
                }
                DateTimePicker dateTimePicker = ctrl as DateTimePicker;
                if (dateTimePicker != null)
                {
                    dateTimePicker.ValueChanged -= new EventHandler(InputCtrlTextChanged);
                }
                TextBox txtbox = ctrl as TextBox;
                if (txtbox != null)
                {
                    if (m_CurrParam == null)
                    {
                        return;
                    }
                    if (DictPressHandlers.ContainsKey(m_CurrParam.ParamName))
                    {
                        txtbox.KeyPress -= DictPressHandlers[m_CurrParam.ParamName];
                    }
                }
            }     
        }

        /// <summary>
        /// Hides the open editor and every other editor; the date picker is hidden only when it is
        /// the open editor. DataSource is cleared before Items because the item list cannot be
        /// changed while bound.
        /// </summary>
        private void DisableAllControls()
        {
            if (m_EditCtrl != null)
            {
                m_EditCtrl.Visible = false;
            }
            m_ComboCtrl.Visible = false;
            m_HtxtCtrl.Visible =false;
            m_NupdCtrl.Visible = false;
            m_TextCtrl.Visible = false;
            m_CkboxCtrl.Visible = false;

            m_ComboCtrl.DataSource = null;
            m_ComboCtrl.Items.Clear();
        }

        private bool m_FirstColumnSelectMode = true;
        private DataGridViewSelectionMode m_SelectMode = DataGridViewSelectionMode.RowHeaderSelect;
        /// <summary>
        /// CellClicked is raised first for any data row, before any editability check. The handler
        /// then either selects the whole row (column 0 mode) or loads the editor that matches the
        /// Param's EditType. It unbinds that editor first so loading values does not commit, then
        /// places it over the cell, binds it and focuses it.
        /// </summary>
        private void m_DataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && CellClicked != null)
            {
                DataGridViewCell cell = m_Dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
                CellClicked(m_Dgv, new GridParamCellEventArgs() { GridCell = cell, ParaData = GetsParam(cell) });
            }
            // With this mode on, a click in column 0 returns after selecting the row, so no editor
            // opens for the first column.
            if (m_FirstColumnSelectMode)
            {
                if (0 == e.ColumnIndex && e.RowIndex >= 0)
                {
                    m_Dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    m_Dgv.Rows[e.RowIndex].Selected = true;
                    return;
                }
            }
            else
            {
                m_Dgv.SelectionMode = m_SelectMode;
            }
            // Header clicks (RowIndex -1) end here; a cell without a Param, a column marked not
            // Editable, or a read-only Param also opens no editor.
            if (e.RowIndex >= 0)
            {
                Param para = m_Dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as Param;
                if (para == null)
                {
                    return;
                }
                if (!(m_ColNames[e.ColumnIndex].Editable))
                {
                    return; 
                }
                if (para.ReadOnly)
                {
                    return;
                }

                string val = para.ParamValue;
                decimal value;
                
                switch (para.EditType)
                {
                    // The range, step, decimal places and hex mode come from the Param. Value is
                    // reset to Minimum first, and a parsed value outside the range also falls back
                    // to it: with range 0 to 100, "150" opens as 0.
                    case CtrlStyle.Numeric:
                        this.BindExt(m_NupdCtrl, false);
                        m_NupdCtrl.Maximum = (decimal)para.MaxValue;
                        m_NupdCtrl.Minimum = (decimal)para.MinValue;
                        m_NupdCtrl.Increment = (decimal)para.Step;
                        m_NupdCtrl.DecimalPlaces = para.DotLength;
                        m_NupdCtrl.Hexadecimal = para.IsHexShow;
                        m_NupdCtrl.Value = m_NupdCtrl.Minimum;
                        if (!string.IsNullOrEmpty(para.ParamValue))
                        {
                            // In hex mode the stored text must parse as a hex integer, or a
                            // FormatException is thrown. So "10" becomes 16 and "1A" 26.
                            if (para.IsHexShow)
                            {
                                int intVal = 0;
                                if (!int.TryParse(para.ParamValue, System.Globalization.NumberStyles.HexNumber, null, out intVal))
                                {
                                    throw new FormatException("String '" + para.ParamValue + "' can not convert to Int32.");
                                }
                                val = Convert.ToInt32(para.ParamValue, 16).ToString();
                            }
                            decimal.TryParse(val, out value);
                            m_NupdCtrl.Value = (value >= m_NupdCtrl.Minimum && value <= m_NupdCtrl.Maximum) ? value : m_NupdCtrl.Minimum;
                        }
                        m_EditCtrl = m_NupdCtrl;
                        break;

                    // MaxLength from the Param limits how many characters can be typed.
                    case CtrlStyle.Text:
                        this.BindExt(m_TextCtrl, false);
                        m_TextCtrl.Text = para.ParamValue;
                        m_TextCtrl.MaxLength = para.MaxLength;
                        m_EditCtrl = m_TextCtrl;
                        break;

                    // The text is shown with DotLength decimals: "12.5" with DotLength 3 opens as
                    // "12.500". Unparsable text opens as zero.
                    case CtrlStyle.HTextBox:
                        this.BindExt(m_HtxtCtrl, false);
                        decimal.TryParse(para.ParamValue, out value);
                        m_HtxtCtrl.Minimum = (decimal)para.MinValue;
                        m_HtxtCtrl.Maximum = (decimal)para.MaxValue;
                        m_HtxtCtrl.DecimalPlaces = para.DotLength;
                        m_HtxtCtrl.IsDigital = true;
                        m_HtxtCtrl.Text = value.ToString("f" + para.DotLength);
                        m_HtxtCtrl.ClearWhenDelete = false;
                        m_EditCtrl = m_HtxtCtrl;
                        break;

                    // The registered items are bound through a BindingSource as DictionaryEntry
                    // values, showing Value and returning Key. The commit step reads SelectedItem
                    // as a DictionaryEntry.
                    case CtrlStyle.Combox:
                        this.BindExt(m_ComboCtrl, false);
                        m_ComboCtrl.Items.Clear();
                        if (m_DictComboSrc.ContainsKey(para.ComboxName))
                        {
                            List<System.Collections.DictionaryEntry> dictionList = new List<System.Collections.DictionaryEntry>();
                            foreach(ComboxItem item  in m_DictComboSrc[para.ComboxName])
                            {
                                if (item == null)
                                {
                                    Log.Warn("Null item in ComboBox name:" + para.ComboxName );
                                    break;
                                }
                                dictionList.Add(new System.Collections.DictionaryEntry(item.Key, item.Value));
                            }
                            BindingSource bindSource = new BindingSource();
                            bindSource.DataSource = dictionList;
                            m_ComboCtrl.DataSource = bindSource;
                            m_ComboCtrl.DisplayMember = "Value";
                            m_ComboCtrl.ValueMember = "Key";
                        }
                        else
                        {
                            Log.Warn("Not found comboName:" + para.ComboxName + " in registered datasource.");
                        }
                        // When nothing was bound, CmbUtil builds the list instead; any exception,
                        // including one from a null CmbUtil, is logged and ignored.
                        if (m_ComboCtrl.Items.Count == 0)
                        {
                            try
                            {
                                CmbUtil.ConstructCombox(m_ComboCtrl, para.ComboxName, false);
                            }
                            catch (Exception)
                            {
                                Log.Warn("Not found comboName:" + para.ComboxName);
                            }
                        }

                        if (!string.IsNullOrEmpty(para.ParamValue))
                        {
                            CmbUtil.SetSelectedItem(m_ComboCtrl, ComboxUtil.ComboFieldType.Code, para.ParamValue);
                        }
                        // When ParamValue matched no entry, the first entry is selected, so the
                        // drop-down never opens with nothing selected.
                        if (-1 == m_ComboCtrl.SelectedIndex && m_ComboCtrl.Items.Count != 0)
                        {
                            m_ComboCtrl.SelectedIndex = 0;
                        }

                        m_EditCtrl = m_ComboCtrl;
                        m_ComboCtrl.Refresh();
                        break;

                    case CtrlStyle.DateTime:
                        this.BindExt(m_DateTimeCtrl, false);
                        DateTime dateTime;
                        // Unparsable or empty text opens the picker on the current date and time.
                        m_DateTimeCtrl.Value = DateTime.TryParse(para.ParamValue, out dateTime) ? dateTime : DateTime.Now;
                        m_EditCtrl = m_DateTimeCtrl;
                        break;
                    case CtrlStyle.CheckBox:
                        this.BindExt(m_CkboxCtrl, false);
                        int checkInt;
                        int.TryParse(para.ParamValue, out checkInt);
                        m_EditCtrl = m_CkboxCtrl;
                        // Any nonzero integer opens the box checked, the same rule
                        // SetsGridCellValue uses.
                        m_CkboxCtrl.Checked = 0 != checkInt;
                        break;
                }

                // Current param being editing.
                m_CurrParam = para;
                // The cell rectangle is relative to the grid; adding the grid's Location gives
                // parent coordinates. The insets keep the grid lines visible: a rectangle at
                // (100,50) of 80x25 with the grid at (0,0) places the editor at (101,51), sized
                // 78x24.
                if (m_EditCtrl != null)
                {
                    this.BindExt(m_EditCtrl, true);
                    Rectangle rect = m_Dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                    m_EditCtrl.SetBounds(rect.Left + m_Dgv.Location.X + 1, rect.Top + m_Dgv.Location.Y + 1, rect.Width - 2, rect.Height - 1);
                    m_EditCtrl.Visible = true;
                    m_EditCtrl.Focus();
                }
                // The combo list opens at once, so one click shows the choices.
                if (m_EditCtrl == m_ComboCtrl)
                {
                    m_ComboCtrl.DroppedDown = true;
                }
                
                // Recorded for the commit step and for re-placing the editor on scroll.
                m_EditCell = m_Dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
                m_EditCtrl.BringToFront();
                // Hides the editor whenever it loses focus; a handler is added on every click, and
                // each BindExt(false) removes one.
                m_EditCtrl.LostFocus += EditCtrlLostFocus;
                
            }
        }

        /// <summary>
        /// Keeps the open editor over its cell while the grid scrolls, using the same offsets as
        /// the click handler.
        /// </summary>
        private void m_Dgv_Scroll(object sender, ScrollEventArgs e)
        {
            if (m_EditCell != null && m_EditCtrl.Visible)
            {     
                Rectangle rect = m_Dgv.GetCellDisplayRectangle(m_EditCell.ColumnIndex, m_EditCell.RowIndex, true);
                m_EditCtrl.SetBounds(rect.Left + m_Dgv.Location.X + 1, rect.Top + m_Dgv.Location.Y + 1, rect.Width - 2, rect.Height - 1);
            }
        }

        private void EditCtrlLostFocus(object sender, EventArgs e)
        {
            m_EditCtrl.Visible = false;
        }

        /// <summary>
        /// Delete on the numeric editor clears its text only. Return detaches the handlers, hides
        /// the control and commits straight away, whichever editor sent it.
        /// </summary>
        private void TextCtrlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (sender == m_NupdCtrl)
                {
                    m_NupdCtrl.ResetText();
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                Control ctrl = sender as Control;
                if (ctrl != null)
                {
                    ctrl.Leave -= new EventHandler(InputCtrlFocusLeaved);
                    ctrl.KeyDown -= new KeyEventHandler(TextCtrlKeyDown);
                    ctrl.TextChanged -= new EventHandler(InputCtrlTextChanged);
                    ctrl.Visible = false;
                    InputCtrlTextChanged(sender, e);
                }
            }
        }

        private void ComboCtrlSelectedIndexChanged(object sender, EventArgs e)
        {
            InputCtrlTextChanged(sender, e);
        }

        /// <summary>
        /// Commits the edit when focus leaves the editor. The handlers are detached first so that
        /// hiding the control cannot start a second commit.
        /// </summary>
        private void InputCtrlFocusLeaved(object sender, EventArgs e)
        {
            if (sender != null)
            {
                Control ctrl = sender as Control;
                ctrl.Leave -= new EventHandler(InputCtrlFocusLeaved);
                ctrl.KeyDown -= new KeyEventHandler(TextCtrlKeyDown);
                ctrl.TextChanged -= new EventHandler(InputCtrlTextChanged);

                ctrl.Visible = false;
                InputCtrlTextChanged(sender, e);
            }
        }

        /// <summary>
        /// Writes the open editor's value into the Param in m_EditCell's Tag and into the cell,
        /// then hides and unbinds the editor and raises CellValueChanged with the cell as sender.
        /// It does nothing while m_CancelTrick is set.
        /// </summary>
        private void InputCtrlTextChanged(object sender, EventArgs e)
        {
            if (m_CancelTrick)
            {
                return;
            }
            if (m_EditCell != null)
            {
                // Leave is detached before the editor is hidden below, or hiding the focused
                // editor would commit a second time.
                m_EditCtrl.Leave -= new EventHandler(InputCtrlFocusLeaved);
                int rowIndex = m_EditCell.RowIndex;
                object cellShowValue = null;
                Param data = m_EditCell.Tag as Param;
                switch (data.EditType)
                {
                    case CtrlStyle.Text:
                        cellShowValue = m_EditCtrl.Text;
                        data.ParamValue = m_EditCtrl.Text;
                        break;
                    case CtrlStyle.Numeric:
                        // A hex Param is stored in hex digits, as the click reads it.
                        data.ParamValue = data.IsHexShow ? Convert.ToInt32(m_NupdCtrl.Value).ToString("X") : m_NupdCtrl.Value.ToString("f" + data.DotLength);
                        cellShowValue = data.ParamValue;
                        break;
                    case CtrlStyle.Combox:
                        // With nothing selected, the cell text is set to null, the Param is left
                        // unchanged and no event is raised.
                        if (m_ComboCtrl.SelectedItem == null)
                        {
                            m_ComboCtrl.Visible = false;
                            m_EditCell.Value = cellShowValue;
                            return;
                        }
                        // The Key becomes ParamValue and the Value text becomes both ShowValue and
                        // the cell text. The data source is then released.
                        data.ParamValue = ((System.Collections.DictionaryEntry)m_ComboCtrl.SelectedItem).Key.ToString();
                        cellShowValue = ((System.Collections.DictionaryEntry)m_ComboCtrl.SelectedItem).Value;
                        data.ShowValue = cellShowValue.ToString();
                        m_ComboCtrl.Leave -= new EventHandler(InputCtrlFocusLeaved);
                        m_ComboCtrl.SelectedIndexChanged -= new EventHandler(ComboCtrlSelectedIndexChanged);
                        m_ComboCtrl.Visible = false;
                        m_ComboCtrl.DataSource = null;
                        break;
                    case CtrlStyle.DateTime:
                        cellShowValue = (m_EditCtrl as DateTimePicker).Value.ToString("yyyy-MM-dd");
                        data.ParamValue = cellShowValue.ToString();
                        m_EditCtrl.Visible = false;
                        break;
                    case CtrlStyle.HTextBox:
                        // The HTextBox value goes through GridComm.HandleFrequency together with
                        // the Param's MinValue and MaxValue, and the result is stored with
                        // DotLength decimals.
                        double frequency = GridComm.HandleFrequency(data.MinValue, data.MaxValue, (double)m_HtxtCtrl.Value);
                        data.ParamValue = frequency.ToString("f" + data.DotLength);
                        cellShowValue = data.ParamValue;                        
                        m_HtxtCtrl.Visible = false;
                        break;
                    case CtrlStyle.CheckBox:
                        // "1" or "0" is stored, which SetsGridCellValue reads back with its
                        // nonzero test.
                        data.ParamValue = m_CkboxCtrl.Checked ? "1" : "0";
                        data.ShowValue = m_CkboxCtrl.Checked ? CheckedStr : UnCheckStr;
                        cellShowValue = data.ShowValue;
                        m_CkboxCtrl.Visible = false;
                        break;
                }
                m_EditCell.Value = cellShowValue;
                m_EditCtrl.Visible = false;
                m_Dgv.Refresh();
                // Unbinding here means a later change to the hidden editor cannot commit again to
                // this cell.
                this.BindExt(m_EditCtrl, false);
                if (CellValueChanged != null)
                {
                    CellValueChanged(m_EditCell, new GridParamCellEventArgs()
                    {
                        GridCell = m_EditCell,
                        ParaData = data
                    });
                }
            }
        }
        #endregion

        #region properties
        public System.Windows.Forms.DataGridViewCell CurrentCell
        {
            get { return m_Dgv.CurrentCell; }        
        }

        /// <summary>
        /// Returns null for a null cell or a Tag that is not a Param.
        /// </summary>
        internal static Param GetsParam(DataGridViewCell cell)
        {
            Param result = null;
            if (cell != null)
            {
                result = cell.Tag as Param;
            }
            return result;
        }

        #endregion

        #region events
        /// <summary>
        /// The sender differs by event: RowAdded passes the new row; RowDeleted passes the removed
        /// row from DeleteRow or this GridParam from trimming; CellClicked and CellDoubleClicked
        /// pass the grid; CellValueChanged passes the edited cell.
        /// </summary>
        public event EventHandler<GridParamRowEventArgs> RowAdded;
        public event EventHandler<GridParamRowEventArgs> RowDeleted;
        public event EventHandler<GridParamCellEventArgs> CellValueChanged;
        public event EventHandler<GridParamCellEventArgs> CellDoubleClicked;
        public event EventHandler<GridParamCellEventArgs> CellClicked;
        #endregion

        #region fields
        /// <summary>
        /// Text colour for cells that SetCellEditable makes non-editable.
        /// </summary>
        private Color m_DisableColor = Color.FromArgb(208, 208, 208);
        /// <summary>
        /// Key-press handlers keyed by Param.ParamName, attached to the TextBox editor by BindExt.
        /// </summary>
        private Dictionary<string, KeyPressEventHandler> DictPressHandlers = new Dictionary<string, KeyPressEventHandler>();
        #endregion        

        #region

        /// <summary>
        /// The texts shown in CheckBox cells for checked and unchecked values, both when rows are
        /// filled and when an edit is committed.
        /// </summary>
        private string CheckedStr = "√";
        private string UnCheckStr = "×";
        private const int FREQ_TIME1 = 5000;
        private const int FREQ_TIME2 = 6250;
        private const int FREQ_RW_TIMES = 100000;
        private const int ROW_HEIGHT = 25;
        private const int CHANEL_START_ADDR = 16;

        private const int CHANEL_RX_FREQ_ADDR = 16;
        private const int CHANEL_TX_FREQ_ADDR = 20;
        private const int CHANEL_RX_CTC_ADDR = (CHANEL_RX_FREQ_ADDR + 8);
        private const int CHANEL_TX_CTC_ADDR = (CHANEL_RX_CTC_ADDR + 2);

        private const int CHANEL_SCAN_POWER_ADDR = 28;
        private const int CHANEL_TUO_WANG_ADDR = 29;
        private const char SPACE_CHAR = ' ';
        private DataGridView m_Dgv;
        private System.Windows.Forms.TextBox m_TextCtrl;
        private HTextBox m_HtxtCtrl;
        private System.Windows.Forms.NumericUpDown m_NupdCtrl;
        private System.Windows.Forms.ComboBox m_ComboCtrl;
        /// <summary>
        /// The editor opened by the most recent click; null until the first edit.
        /// </summary>
        private System.Windows.Forms.Control m_EditCtrl = null;
        
        private System.Windows.Forms.DateTimePicker m_DateTimeCtrl;  
        private System.Windows.Forms.CheckBox m_CkboxCtrl; 
        private System.Windows.Forms.Control m_Parent;

        /// <summary>
        /// Combo sources by name, with null items and duplicate keys already removed at
        /// registration.
        /// </summary>
        private Dictionary<string, ComboxItem[]> m_DictComboSrc = new Dictionary<string, ComboxItem[]>();

        // Column names
        private DataShownGridColumn[] m_ColNames;

        /// <summary>
        /// Param of the cell being edited; BindExt uses its ParamName to find the key-press
        /// handler.
        /// </summary>
        private Param m_CurrParam;

        /// <summary>
        /// Pixels per header character; the default of 15 sits above the setter's floor of 8.
        /// </summary>
        private int m_ColPerCharWidth = 15;
        
        /// <summary>
        /// Cell the open editor writes to; it stays set after the editor is hidden.
        /// </summary>
        private DataGridViewCell m_EditCell;
        /// <summary>
        /// Flag for which is executing selecting cell by action program.
        /// </summary>
        private volatile bool m_CancelTrick;
        /// <summary>
        /// Zero means no row limit.
        /// </summary>
        private uint m_MaxRowsCount = 0;
        /// <summary>
        /// Applied to the grid by CreateGrid; until then the AllowMultiSelect getter returns this
        /// stored value.
        /// </summary>
        private bool m_AllowMultiSelect = false;
        #endregion
    }
}
