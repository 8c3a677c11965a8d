/*
 * Decides per element type T whether a Deleted state can be read. DataRow and DataRowView types
 * are fixed to unavailable, and types carrying DeletedStateIsAvailableAttribute take its value.
 * Any other type leaves the setting null, so the answer comes from the source passed in.
 */
using System.Reflection;
using System.Collections.Generic;
using System.Data;
using C1.LiveLinq.Collections;

namespace C1.LiveLinq
{
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "This is exactly what I want here")]
    internal static class DeletedStateOf<T>
    {
        private static readonly bool? _isAvailable;

        static DeletedStateOf()
        {
            var type = typeof(T);
            if (typeof(DataRow).IsAssignableFrom(typeof(T)) || typeof(DataRowView).IsAssignableFrom(typeof(T)))
            {
                _isAvailable = false;
                return;
            }
            var attribute = type.GetCustomAttribute<DeletedStateIsAvailableAttribute>();
            _isAvailable = attribute == null ? null : (bool?)attribute.IsAvailable;
        }
                
        public static bool IsAvailable() { return IsAvailable(null); }
        public static bool IsAvailable(IObservableSource<T> source)
        {
            // With no per-type setting, a null source counts as available; otherwise the source's
            // IsDeletedStateAvailable decides.
            return _isAvailable == null ? source == null || source.IsDeletedStateAvailable : _isAvailable.GetValueOrDefault();
        }
    }
}
