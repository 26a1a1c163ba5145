// A small stand-in written for this project, replacing the Xceed.Wpf.Toolkit library.
// It holds only the members the program calls: a spin box for nullable decimal values.

using System.Globalization;
using System.Windows;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A spin box for a decimal value that may be empty (null). The buttons step by
    /// <see cref="Increment"/>, and the value is kept within <see cref="Minimum"/> and
    /// <see cref="Maximum"/> when those are set.
    /// </summary>
    public class DecimalUpDown : UpDownBase<decimal?>
    {
        /// <summary>
        /// Minimum and Maximum default to null in this stub, which means no bound; in the Xceed
        /// toolkit they default to decimal.MinValue and decimal.MaxValue, so code that reads these
        /// properties gets null here where the toolkit gives those values.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(decimal?), typeof(DecimalUpDown), new PropertyMetadata(null, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(decimal?), typeof(DecimalUpDown), new PropertyMetadata(null, OnRangeChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(decimal?), typeof(DecimalUpDown), new PropertyMetadata((decimal?)1m));

        static DecimalUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DecimalUpDown),
                new FrameworkPropertyMetadata(typeof(DecimalUpDown)));
        }

        public decimal? Minimum
        {
            get { return (decimal?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public decimal? Maximum
        {
            get { return (decimal?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public decimal? Increment
        {
            get { return (decimal?)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        protected override decimal? IncrementValue(decimal? value)
        {
            return (value ?? 0m) + (Increment ?? 1m);
        }

        protected override decimal? DecrementValue(decimal? value)
        {
            return (value ?? 0m) - (Increment ?? 1m);
        }

        protected override bool TryParseValue(string text, out decimal? value)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                value = null;
                return true;
            }

            decimal parsed;
            if (decimal.TryParse(text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out parsed))
            {
                value = parsed;
                return true;
            }

            value = null;
            return false;
        }

        protected override string FormatValue(decimal? value)
        {
            return value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }

        protected override decimal? CoerceToRange(decimal? value)
        {
            if (!value.HasValue)
            {
                return value;
            }

            decimal result = value.Value;
            if (Maximum.HasValue && result > Maximum.Value)
            {
                result = Maximum.Value;
            }

            if (Minimum.HasValue && result < Minimum.Value)
            {
                result = Minimum.Value;
            }

            return result;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }
    }
}
