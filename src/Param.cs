/*
 * Holds one grid cell's stored value and its edit rules; the grid keeps this very object, so
 * GetCellData returns the instance that was added.
 */
namespace System.Core.Commons
{
    /// <summary>
    /// One cell's value and its edit rules.
    /// </summary>
    public class Param
    {
        public string ParamName { get; set; }
        public string ParamValue { get; set; }
        public string ShowValue { get; set; }
        public CtrlStyle EditType { get; set; }
        /// <summary>
        /// Digits shown after the decimal point, so with 1 the value 2 shows as "2.0".
        /// </summary>
        public int DotLength { get; set; }
        public int MaxLength { get; set; }
        public string ComboxName { get; set; }
        public bool ReadOnly { get; set; }
        public bool IsHexShow { get; set; }
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
        public float Step { get; set; }
    }
}
