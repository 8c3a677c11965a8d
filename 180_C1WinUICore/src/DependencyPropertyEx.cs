/*
 * Registers dependency properties with typed change callbacks and reads a property's default value
 * for a given owner type.
 */
namespace C1.WinUI.Core
{
    using System;
    using Microsoft.UI.Xaml;

    internal static class DependencyPropertyEx
    {
        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue, Action<C, P, P> propertyChanging = null,
            Action<C, P, P> propertyChanged = null, bool bindsTwoWayByDefault = false) where C : DependencyObject
        {
            // One metadata callback runs both actions in order, changing before changed, and both
            // run after the new value is already stored; the old and new values are cast to P and
            // the owner to C.
            void callback(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                propertyChanging?.Invoke(d as C, (P)e.OldValue, (P)e.NewValue);
                propertyChanged?.Invoke(d as C, (P)e.OldValue, (P)e.NewValue);
            }

            return DependencyProperty.Register(propertyName, typeof(P), typeof(C), new PropertyMetadata(defaultValue, new PropertyChangedCallback(callback)));
        }

        public static object GetDefaultValue(this DependencyProperty property, Type type)
        {
            return property.GetMetadata(type).DefaultValue;
        }
    }
}
