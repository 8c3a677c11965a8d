using System;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.Calendar
{
    public static class BindingUtils
    {
        /// <summary>
        /// Mirrors Binding.DoNothing; the field is mutable and is returned by the converter below.
        /// </summary>
        public static object DoNothing = Binding.DoNothing;

        /// <summary>
        /// Sets up a mode <see cref="BindingMode.OneWay"/> binding between the <paramref name="sourceProperty"/>
        /// of the <paramref name="sourceObject"/> and the <paramref name="targProperty"/> of the <paramref name="targetObject"/>.
        /// The binding supports only propagation of the values different from the default values of the <paramref name="sourceProperty"/>.
        /// </summary>
        /// <param name="sourceObject">Source object of the binding.</param>
        /// <param name="sourceProperty">Source property of the binding.</param>
        /// <param name="sourcePropertyName">Name of the <paramref name="sourceProperty"/>.</param>
        /// <param name="targetObject">Target object of the binding.</param>
        /// <param name="targProperty">Target property of the binding.</param>
        /// <param name="propagateDefault">
        /// Indicates whether default values of the source object should be taken into account when propagating the value.
        /// Should be true for Reference Type properties.
        /// </param>
        public static void SetupPropagationBinding(DependencyObject sourceObject, DependencyProperty sourceProperty, string sourcePropertyName, DependencyObject targetObject, DependencyProperty targProperty, bool propagateDefault)
        {
            var binding = new Binding(sourcePropertyName)
            {
                Mode = BindingMode.OneWay,
                Source = sourceObject
            };

            // Without the converter a source still at its default value would overwrite the
            // target's value.
            if (!propagateDefault)
            {
                binding.Converter = new PropagateNonDefaultConverter(sourceObject, sourceProperty);
            }

            BindingOperations.SetBinding(targetObject, targProperty, binding);
        }

        /// <summary>
        /// Converts the value threating the default values of the <see cref="SourceProperty"/> as <see cref="Binding.DoNothing"/>.
        /// </summary>
        public class PropagateNonDefaultConverter : IValueConverter
        {
            readonly DependencyObject _sourceObject;
            readonly DependencyProperty _sourceProperty;

            public PropagateNonDefaultConverter(DependencyObject sourceObject, DependencyProperty sourceProperty)
            {
                if (sourceObject == null)
                {
                    throw new ArgumentNullException(nameof(sourceObject));
                }
                if (sourceProperty == null)
                {
                    throw new ArgumentNullException(nameof(sourceProperty));
                }

                _sourceObject = sourceObject;
                _sourceProperty = sourceProperty;
            }

            DependencyObject SourceObject
            {
                get { return _sourceObject; }
            }

            DependencyProperty SourceProperty
            {
                get { return _sourceProperty; }
            }

            #region IValueConverter Members

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Checked on each conversion, so a source later reset to default stops pushing
                // values.
                var source = DependencyPropertyHelper.GetValueSource(SourceObject, SourceProperty);

                // restrict default source. 
                if (source.BaseValueSource == BaseValueSource.Default)
                {
                    // DoNothing leaves the target's value untouched instead of pushing the
                    // default.
                    return BindingUtils.DoNothing;
                }
                return value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The binding is one-way, so values never flow back.
                return DoNothing;
            }

            #endregion
        }

    }
}
