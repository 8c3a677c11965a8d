/*
 * Keeps per-object property values and bindings outside the objects themselves, in weak tables
 * keyed by the owner, so an entry is dropped along with its owner. SetValue, GetValue and
 * ClearValue share the value table and raise the changing and changed callbacks. SetBinding
 * installs a Binding, subscribes to the source's PropertyChanged, and pushes source values into
 * the target without writing them back. A direct change to the target reaches the source only for
 * TwoWay bindings; in any other mode it drops the binding. IDependencyObjectEx builds Binding
 * objects from a path string or a lambda and forwards them to these methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using static C1.Blazor.Core.ExpressionEx;

namespace C1.Blazor.Core
{
    public class DependencyProperty
    {
        internal object DefaultValue { get; private set; }

        private global::System.Action<object, object, object> _propertyChanging;
        private global::System.Action<object, object, object> _propertyChanged;
        /// <summary>
        /// Holds one entry per owner. An owner with no entry reads DefaultValue, or its own clone
        /// of it.
        /// </summary>
        private ConditionalWeakTable<object, object> _values = new ConditionalWeakTable<object, object>();
        /// <summary>
        /// Holds at most one binding per target for this property; SetBinding replaces an existing
        /// one.
        /// </summary>
        private ConditionalWeakTable<IDependencyObject, Binding> _bindings = new ConditionalWeakTable<IDependencyObject, Binding>();

        internal DependencyProperty(object defaultValue,
            global::System.Action<object, object, object> propertyChanging,
            global::System.Action<object, object, object> propertyChanged
            )
        {
            DefaultValue = defaultValue;
            _propertyChanging = propertyChanging;
            _propertyChanged = propertyChanged;
        }

        internal void SetValue(IDependencyObject o, object value, bool updateBindingSource = true)
        {
            // Falls back to the default, so the callbacks see the same old value that GetValue
            // would have returned.
            if (!_values.TryGetValue(o, out object oldValue))
            {
                oldValue = DefaultValue;
            }

            // Nothing happens when the value is unchanged, meaning both are null or
            // oldValue.Equals(value). For example, setting 5 over a stored 5 raises no callbacks
            // and leaves the binding in place.
            if (!(oldValue == null && value == null) && !(oldValue != null && oldValue.Equals(value)))
            {
                _propertyChanging?.Invoke(o, oldValue, value);

                // ConditionalWeakTable.Add throws on an existing key, so the old entry must be
                // removed first.
                _values.Remove(o);
                _values.Add(o, value);

                // updateBindingSource is false when the value came from the source itself, which
                // stops a source update from being written straight back to it.
                if (updateBindingSource && _bindings.TryGetValue(o, out var binding))
                {
                    if (binding.Mode == BindingMode.TwoWay)
                    {
                        try
                        {
                            // Resolves the source property's type from the path so that
                            // ConvertBack knows what to produce. A failure while resolving,
                            // converting or writing is swallowed, which leaves the target updated
                            // and the source unchanged.
                            Type sourcePropertyType = ExpressionEx.GetPropertyPathExpression(System.Linq.Expressions.Expression.Parameter(binding.Source.GetType(), "o"), binding.Path, false).Type;
                            if (binding.Converter != null)
                            {
                                value = binding.Converter.ConvertBack(value, sourcePropertyType, binding.ConverterParameter, binding.ConverterLanguage);
                            }

                            binding.Source.SetPropertyValue<object>(binding.Path, value, null, null, null);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // A direct set on a OneWay or OneTime target breaks the link. It
                        // unsubscribes and forgets the binding, so later source changes no longer
                        // overwrite the value.
                        DettachNotifications(binding);
                        _bindings.Remove(o);
                    }
                }

                // If ConvertBack ran, value now holds the converted result, and that is what the
                // changed callback receives.
                _propertyChanged?.Invoke(o, oldValue, value);
            }
        }

        internal object GetValue(IDependencyObject o)
        {
            if(!_values.TryGetValue(o, out object value))
            {
                // A cloneable default is cloned and stored on the first read. Each owner then gets
                // its own mutable copy instead of sharing the default instance.
                if (DefaultValue is ICloneable c)
                {
                    value = c.Clone();
                    _values.Add(o, value);
                    return value;
                }
                else
                {
                    return DefaultValue;
                }
            }
            return value;
        }

        internal void ClearValue(IDependencyObject o)
        {
            // Callbacks fire only when an explicit value was stored. Any binding is detached and
            // removed either way.
            if(_values.TryGetValue(o, out object value))
            {
                _propertyChanging?.Invoke(o, value, DefaultValue);
                _values.Remove(o);
                _propertyChanged?.Invoke(o, value, DefaultValue);
            }

            if(_bindings.TryGetValue(o, out var binding))
            {
                DettachNotifications(binding);
                _bindings.Remove(o);
            }
        }

        internal void RemoveBinding(IDependencyObject target, Binding binding)
        {
            if (_bindings.TryGetValue(target, out Binding existedBinding))
            {
                // If the stored binding does not match, ClearValue below still detaches and
                // removes it. So any binding on the target is removed, together with its value.
                if (existedBinding.Equals(binding))
                {
                    DettachNotifications(existedBinding);
                    _bindings.Remove(target);
                }

                ClearValue(target);
            }
        }

        internal void SetBinding(IDependencyObject target, Binding binding)
        {
            // The old handler is unsubscribed before the new one is attached, so the target never
            // takes updates from both sources.
            if (_bindings.TryGetValue(target, out var oldBinding))
            {
                DettachNotifications(oldBinding);
            }

            AttachNotifications(target, binding);

            _bindings.Remove(target);
            _bindings.Add(target, binding);

            // The initial push uses object as the target type and does not write back to the
            // source, even for TwoWay.
            SetValue(target, binding.Execute(typeof(object)), updateBindingSource: false);
        }

        private void AttachNotifications(IDependencyObject target, Binding binding)
        {
            // OneTime bindings never subscribe, so they receive the source value only once, in
            // SetBinding.
            if (binding.Mode != BindingMode.OneTime)
            {
                if (binding.Source is INotifyPropertyChanged npc)
                {
                    // The handler is stored on the Binding so that DettachNotifications can remove
                    // the same delegate later.
                    binding.OnSourcePropertyChanged = (s, e) =>
                    {
                        // A refresh is triggered only when PropertyName equals the whole Path
                        // string; any other name is ignored.
                        if (e.PropertyName == binding.Path)
                        {
                            SetValue(target, binding.Execute(typeof(object)), updateBindingSource: false);
                        }
                    };

                    npc.PropertyChanged += binding.OnSourcePropertyChanged;
                }
            }
        }

        private static void DettachNotifications(Binding binding)
        {
            if (binding.Mode != BindingMode.OneTime)
            {
                if (binding.Source is INotifyPropertyChanged npc)
                {
                    if (binding.OnSourcePropertyChanged != null)
                    {
                        npc.PropertyChanged -= binding.OnSourcePropertyChanged;
                    }
                }
            }
        }
    }

    internal static class IDependencyObjectEx
    {
        /// <summary>
        /// Builds a Binding with no converter parameter or culture and installs it. Any binding
        /// already on the target for dp is replaced.
        /// </summary>
        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, string path, IValueConverter converter = null, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            dp.SetBinding(target, new Binding()
            {
                Source = source,
                Path = path,
                Converter = converter,
                Mode = mode
            }); 
        }

        /// <summary>
        /// The lambda is turned into a path string, and later source notifications are matched
        /// against that string.
        /// </summary>
        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, System.Linq.Expressions.Expression<Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            dp.SetBinding(target, new Binding()
            {
                Source = source,
                Path = expr.GetPropertyPath<T, object>(),
                Converter = converter,
                Mode = mode
            });
        }

        /// <summary>
        /// Only source, path and mode are set, because Binding.Equals compares just those three.
        /// </summary>
        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, string path, BindingMode mode = BindingMode.OneWay)
        {
            dp.RemoveBinding(target, new Binding()
            {
                Source = source,
                Path = path,
                Mode = mode
            });
        }

        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, System.Linq.Expressions.Expression<Func<T, object>> expr, BindingMode mode = BindingMode.OneWay)
        {
            dp.RemoveBinding(target, new Binding()
            {
                Source = source,
                Path = expr.GetPropertyPath<T, object>(),
                Mode = mode
            });
        }
    }
}
