namespace System.Windows.GridCtrl
{
    /// <summary>
    /// One column's definition: its name, header text, and whether it is shown and editable.
    /// </summary>
    public class DataShownGridColumn
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; } = true;
    }
}
