/*
 * Evaluates a binding once on demand: GetValue attaches it to Object, reads the result against the
 * proxy's DataContext, then clears the property so nothing stays bound.
 */
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.Chart
{
    internal class DataBindingProxy : FrameworkElement
    {

        public object Object
        {
            get { return (object)GetValue(ObjectProperty); }
            set { SetValue(ObjectProperty, value); }
        }

        public static readonly DependencyProperty ObjectProperty =
            DependencyProperty.Register("Object", typeof(object), typeof(DataBindingProxy), new PropertyMetadata(null));


        public object GetValue(BindingBase bnd)
        {
            SetBinding(ObjectProperty, bnd);
            var value = Object;
            ClearValue(ObjectProperty);
            return value;
        }
    }
}
