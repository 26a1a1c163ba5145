// A small stand-in written for this project, replacing the Xceed.Wpf.Toolkit library.
// It holds only the members the program calls: the base class of spin boxes.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A spin box: a text box showing <see cref="Value"/> with up and down buttons beside it.
    /// Typed text becomes the value on Enter or when focus leaves (text that does not parse is
    /// put back); the buttons and the Up/Down keys step the value. The template supplies
    /// PART_TextBox, PART_IncreaseButton and PART_DecreaseButton.
    /// </summary>
    [TemplatePart(Name = TextBoxPartName, Type = typeof(TextBox))]
    [TemplatePart(Name = IncreaseButtonPartName, Type = typeof(ButtonBase))]
    [TemplatePart(Name = DecreaseButtonPartName, Type = typeof(ButtonBase))]
    public abstract class UpDownBase<T> : Control
    {
        private const string TextBoxPartName = "PART_TextBox";
        private const string IncreaseButtonPartName = "PART_IncreaseButton";
        private const string DecreaseButtonPartName = "PART_DecreaseButton";

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnValueChanged, OnCoerceValue));

        private TextBox _textBox;
        private ButtonBase _increaseButton;
        private ButtonBase _decreaseButton;

        protected UpDownBase()
        {
        }

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            if (_textBox != null)
            {
                _textBox.LostKeyboardFocus -= TextBox_LostKeyboardFocus;
                _textBox.PreviewKeyDown -= TextBox_PreviewKeyDown;
            }

            if (_increaseButton != null)
            {
                _increaseButton.Click -= IncreaseButton_Click;
            }

            if (_decreaseButton != null)
            {
                _decreaseButton.Click -= DecreaseButton_Click;
            }

            base.OnApplyTemplate();

            _textBox = GetTemplateChild(TextBoxPartName) as TextBox;
            _increaseButton = GetTemplateChild(IncreaseButtonPartName) as ButtonBase;
            _decreaseButton = GetTemplateChild(DecreaseButtonPartName) as ButtonBase;

            if (_textBox != null)
            {
                _textBox.LostKeyboardFocus += TextBox_LostKeyboardFocus;
                _textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            }

            if (_increaseButton != null)
            {
                _increaseButton.Click += IncreaseButton_Click;
            }

            if (_decreaseButton != null)
            {
                _decreaseButton.Click += DecreaseButton_Click;
            }

            UpdateText();
        }

        /// <summary>Returns the value one step up from the current one.</summary>
        protected abstract T IncrementValue(T value);

        /// <summary>Returns the value one step down from the current one.</summary>
        protected abstract T DecrementValue(T value);

        /// <summary>Parses typed text; returns false when the text is not a valid value.</summary>
        protected abstract bool TryParseValue(string text, out T value);

        /// <summary>Formats a value for the text box.</summary>
        protected abstract string FormatValue(T value);

        /// <summary>Keeps a value within the allowed range; the base class allows any value.</summary>
        protected virtual T CoerceToRange(T value)
        {
            return value;
        }

        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
            UpdateText();
        }

        /// <summary>Takes the text box's text as the new value, or restores the text if it is invalid.</summary>
        protected void CommitText()
        {
            if (_textBox == null)
            {
                return;
            }

            T parsed;
            if (TryParseValue(_textBox.Text, out parsed))
            {
                Value = parsed;
            }

            // Shows the value actually taken: formatted, clamped, or the previous one.
            UpdateText();
        }

        private void UpdateText()
        {
            if (_textBox != null)
            {
                _textBox.Text = FormatValue(Value);
            }
        }

        private void Step(bool up)
        {
            CommitText();
            Value = up ? IncrementValue(Value) : DecrementValue(Value);
        }

        private void IncreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Step(true);
        }

        private void DecreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Step(false);
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CommitText();
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    CommitText();
                    break;
                case Key.Escape:
                    UpdateText();
                    break;
                case Key.Up:
                    Step(true);
                    e.Handled = true;
                    break;
                case Key.Down:
                    Step(false);
                    e.Handled = true;
                    break;
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UpDownBase<T>)d).OnValueChanged((T)e.OldValue, (T)e.NewValue);
        }

        private static object OnCoerceValue(DependencyObject d, object baseValue)
        {
            return ((UpDownBase<T>)d).CoerceToRange((T)baseValue);
        }
    }
}
