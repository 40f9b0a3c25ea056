namespace System.Windows.Forms.Components
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// A text box for a decimal number. Value is not clamped to Minimum and Maximum: the caller
    /// applies its own range rule when it commits.
    /// </summary>
    public class HTextBox : TextBox
    {
        public HTextBox(bool isDigital)
        {
            this.IsDigital = isDigital;
        }

        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public int DecimalPlaces { get; set; }
        public bool IsDigital { get; set; }
        public bool ClearWhenDelete { get; set; }

        /// <summary>
        /// The number in Text, or 0 when Text is empty or no number.
        /// </summary>
        public decimal Value
        {
            get
            {
                decimal value;
                decimal.TryParse(this.Text, out value);
                return value;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // With IsDigital only digits and one decimal point are taken, and no more than
            // DecimalPlaces digits after the point. The text is checked as it would be after the key.
            if (this.IsDigital && !char.IsControl(e.KeyChar))
            {
                string text = this.Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, e.KeyChar.ToString());
                int dotIndex = text.IndexOf('.');
                if (!(char.IsDigit(e.KeyChar) || e.KeyChar == '.') ||
                    (dotIndex != -1 && (text.LastIndexOf('.') != dotIndex || text.Length - dotIndex - 1 > this.DecimalPlaces)))
                {
                    e.Handled = true;
                }
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.ClearWhenDelete && e.KeyCode == Keys.Delete)
            {
                this.Text = string.Empty;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
