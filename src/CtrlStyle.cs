namespace System.Core.Commons
{
    /// <summary>
    /// The kind of editor a Param gets in the grid.
    /// </summary>
    public enum CtrlStyle
    {
        Text,
        Numeric,
        HTextBox,
        DateTime,
        Combox,
        CheckBox,
    }
}
