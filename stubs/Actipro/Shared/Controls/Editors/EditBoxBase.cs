// Stand-in for Actipro's typed edit boxes (ActiproSoftware.Windows.Controls.Editors): a text box
// whose text is parsed into a nullable Value when the user presses Enter or leaves the box.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Editors
{
    /// <summary>
    /// Pressing Enter or losing keyboard focus commits the text. Blank text clears Value, trimmed
    /// text that TryParse accepts in the current culture becomes Value, and other text is dropped.
    /// The box is then rewritten from Value through Format, as it also is whenever Value changes.
    /// </summary>
    public abstract class EditBoxBase<T> : TextBox where T : struct
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?), typeof(EditBoxBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected abstract bool TryParse(string text, out T value);

        protected abstract string Format(T value);

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            this.Commit();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.Commit();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        // Text that does not parse goes back to the current value; empty text clears it.
        private void Commit()
        {
            T parsed;
            if (string.IsNullOrWhiteSpace(this.Text))
            {
                this.Value = null;
            }
            else if (this.TryParse(this.Text.Trim(), out parsed))
            {
                this.Value = parsed;
            }
            this.ShowValue();
        }

        private void ShowValue()
        {
            this.Text = this.Value.HasValue ? this.Format(this.Value.Value) : string.Empty;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EditBoxBase<T>)d).ShowValue();
        }
    }

    public class Int32EditBox : EditBoxBase<int>
    {
        protected override bool TryParse(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }

        protected override string Format(int value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }

    public class DoubleEditBox : EditBoxBase<double>
    {
        protected override bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value);
        }

        protected override string Format(double value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
