namespace System.Core.Commons
{
    /// <summary>
    /// One entry of a drop-down list: the stored key and the shown text.
    /// </summary>
    public class ComboxItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
