using System;
using System.Windows.Forms;

namespace Evvetia.Common.Controls
{
    /// <summary>
    /// Text box for a non-negative whole number. Only digits can be typed; on leaving, the text is
    /// written with <see cref="Pattern"/> (e.g. "000" shows 7 as "007"). An empty box is the value 0,
    /// and the value 0 is shown as <see cref="NullValue"/> (empty when null).
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private string _pattern;
        private string _nullValue;

        /// <summary>Largest value allowed; 0 means no limit.</summary>
        public int MaxValue { get; set; }

        public string NullValue
        {
            get => _nullValue;
            set
            {
                _nullValue = value;
                Value = Value;
            }
        }

        public string Pattern
        {
            get => _pattern;
            set
            {
                _pattern = value;
                Value = Value;
            }
        }

        public int Value
        {
            get => int.TryParse(Text, out var value) ? value : 0;
            set
            {
                if (MaxValue > 0 && value > MaxValue)
                {
                    value = MaxValue;
                }

                Text = value == 0 ? NullValue ?? string.Empty : value.ToString(Pattern);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }

            base.OnKeyPress(e);
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            Value = Value;
            base.OnValidating(e);
        }
    }
}
