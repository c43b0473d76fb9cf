using System;

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// Represents an integer value of a view model with its range.
    /// </summary>
    public class IntParameter : Parameter
    {
        private int _value;

        public IntParameter(int min, int max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Occurs when the value has changed.
        /// </summary>
        public event EventHandler ValueChanged;

        public int Min { get; }

        public int Max { get; }

        /// <summary>
        /// Gets or sets the value; a change raises <see cref="ValueChanged"/>.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                if (_value == value) { return; }
                _value = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
