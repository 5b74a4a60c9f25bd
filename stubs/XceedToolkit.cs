// Stand-in for the Xceed WPF toolkit, which no package registry here serves. Written from the views
// in src/: plain text-box controls under the toolkit's XAML namespace, with the members they use.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A whole number typed as text; text that is no number leaves the value as it was.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
        private int? _value;

        public int Minimum { get; set; }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public int? Value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                    return;
                int? oldValue = _value;
                _value = value;
                Text = value.ToString();
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(oldValue, value));
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            int typed;
            if (int.TryParse(Text, out typed))
                Value = Math.Max(typed, Minimum);
        }
    }

    /// <summary>
    /// A date and time typed as text in the current culture; Text shows the value.
    /// </summary>
    public class DateTimePicker : TextBox
    {
        private DateTime? _value;

        public DateTime? Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : "";
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            DateTime typed;
            _value = DateTime.TryParse(Text, out typed) ? typed : (DateTime?)null;
        }

        /// <summary>
        /// Text that is no date gives way to the value when the control is left.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            Value = _value;
        }
    }

    /// <summary>
    /// A colour typed as text that ColorConverter reads, such as "Red" or "#FF0000"; it starts on
    /// black, and text it cannot read leaves the colour as it was.
    /// </summary>
    public class ColorPicker : TextBox
    {
        private Color? _selectedColor;

        public ColorPicker()
        {
            SelectedColor = Colors.Black;
        }

        public Color? SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                _selectedColor = value;
                SelectedColorText = value.ToString();
                Text = SelectedColorText;
            }
        }

        public string SelectedColorText { get; private set; }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            try
            {
                var typed = ColorConverter.ConvertFromString(Text) as Color?;
                if (typed.HasValue)
                {
                    _selectedColor = typed;
                    SelectedColorText = Text;
                }
            }
            catch (FormatException)
            {
            }
        }
    }
}
