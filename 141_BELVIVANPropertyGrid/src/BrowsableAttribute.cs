using System.Windows.Data;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
	/// Specifies whether a property should be browsable (i.e.should be shown in the PropertyGrid).
    /// </summary>
    public class BrowsableAttribute : System.Attribute
    {
        /// <summary>
        /// Gets a value indicating whether the property will be browsable in the PropertyGrid should be browsable.
        /// </summary>
        public bool Browsable { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsableAttribute"/> class.
        /// </summary>
        /// <param name="isBrowsable">A boolean value indicating whether the property will be browsable in the PropertyGrid should be browsable.</param>
        public BrowsableAttribute(bool isBrowsable)
        {
            Browsable = isBrowsable;
        }
    }
    /// <summary>
    ///  Specifies the minimum value of a property.
    /// </summary>
    public class MinimumValueAttribute : System.Attribute
    {
        /// <summary>
        /// Gets the minimum value of the property.
        /// </summary>
        public double MinimumValue { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="MinimumValueAttribute"/> class.
        /// </summary>
        /// <param name="minimumValue">The minimum value of the property.</param>
        public MinimumValueAttribute(double minimumValue)
        {
            MinimumValue = minimumValue;
        }
    }
    /// <summary>
    ///  Specifies the maximum value of a property.
    /// </summary>
    public class MaximumValueAttribute : System.Attribute
    {
        /// <summary>
        /// Gets the maximum value of the property.
        /// </summary>
        public double MaximumValue { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="MaximumValueAttribute"/> class.
        /// </summary>
        /// <param name="maximumValue">The maximum value of the property.</param>
        public MaximumValueAttribute(double maximumValue)
        {
            MaximumValue = maximumValue;
        }
    }
    /// <summary>
    /// 	Specifies the UI type editor that will be used for editing the property.
    /// </summary>
    public class EditorAttribute : System.Attribute
    {
        /// <summary>
        /// Gets a value representing the UI type editor that will be used for editing the property.
        /// </summary>
        public System.Type Editor { get; private set; }

        /// <summary>
        /// Gets an instance of the the UI type editor that will be used for editing the property.
        /// </summary>
        public ITypeEditorControl EditorInstance
        {
            // Each read builds a fresh editor instance, so two reads never share one control.
            get
            {
                try
                {
                    // Any failure to build the editor, such as a type with no usable constructor
                    // or one not implementing the interface, is swallowed and yields null.
                    return TypeEx.New<ITypeEditorControl>(Editor) as ITypeEditorControl;
                }
                catch
                {
                    // Callers must treat null as "no custom editor" and fall back to their own
                    // choice.
                    return null;
                }

            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorAttribute"/> class.
        /// </summary>
        /// <param name="editor">A value representing the UI type editor that will be used for editing the property.</param>
        public EditorAttribute(System.Type editor)
        {
            Editor = editor;
        }
    }
    /// <summary>
    /// Specifies the binding relation of the editor UI and the source property.
    /// 
    /// </summary>
    [System.CLSCompliant(false)]
    public class PropertyBindingAttribute : System.Attribute
    {
        /// <summary>
        /// Gets or sets the Binding.
        /// </summary>
        public System.Windows.Data.Binding PropertyBinding
        {
            get;
            private set;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBindingAttribute"/> class.
        /// </summary>
        public PropertyBindingAttribute(System.Windows.Data.Binding binding)
        {
            PropertyBinding = binding;
        }
    }
    /// <summary>
    /// Specifies the display information of property or method,such as the order of the property displayed in <see cref="C1PropertyGrid"/>.
    /// </summary>
    public class DisplayAttribute : System.Attribute
    {
        private string _description;
        private string _name;
        /// <summary>
        /// Order is nullable so that "not set" can be told apart from an explicit zero; GetOrder
        /// exposes that difference.
        /// </summary>
        private int? _order;
        /// <summary>
        /// Fields are generated by default; only an explicit false turns this off.
        /// </summary>
        private bool _autoGenerateField = true;
        private string _groupName;

        /// <summary>
        /// Retrieves the value of the <see cref="Description"/> property.
        /// </summary>
        /// <returns>The value associated with the description.</returns>
        public string GetDescription()
        {
            return _description;
        }

        /// <summary>
        /// Retrieves the value of the <see cref="Name"/> property.
        /// </summary>
        /// <returns>The value associated with the name.</returns>
        public string GetName()
        {
            return _name;
        }

        /// <summary>
        /// Retrieves the value of the <see cref="Order"/> property, or null if not set.
        /// </summary>
        /// <returns>The value associated with the order, or null if not set.</returns>
        public int? GetOrder()
        {
            return _order;
        }

        /// <summary>
        /// Retrieves the value of the <see cref="AutoGenerateField"/> property.
        /// </summary>
        /// <returns>The value associated with the <see cref="AutoGenerateField"/> property.</returns>
        public bool GetAutoGenerateField()
        {
            return _autoGenerateField;
        }

        /// <summary>
        /// Retrieves the value of the <see cref="GroupName"/> property.
        /// </summary>
        /// <returns>The value associated with the desired GroupName.</returns>
        public string GetGroupName()
        {
            return _groupName;
        }

        /// <summary>
        /// Gets or sets a value used for grid column captions and tooltips.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Gets or sets a value used for grid column labels.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets a value used to specify the order in the property displayed.
        /// </summary>
        public int Order
        {
            get
            {
                // Reading Order before it has been assigned throws; code that only wants to test
                // for an order must call GetOrder instead.
                if (_order == null)
                {
                    throw new System.InvalidOperationException();
                }
                return _order.Value;
            }
            set
            {
                _order = value;
            }
        }

        /// <summary>
        /// Gets or sets a value used for automatically generating a BindingAttribute property to its description method.
        /// </summary>
        public bool AutoGenerateField
        {
            get
            {
                return _autoGenerateField;
            }
            set
            {
                _autoGenerateField = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that is used to group fields in the grid.
        /// </summary>
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
            }
        }
    }
    /// <summary>
    /// Specifies the format used for displaying a property in <see cref="C1PropertyGrid"></see>.
    /// </summary>
    public class DisplayFormatAttribute : System.Attribute
    {
        /// <summary>
        /// Gets or sets the format string to apply for displaying the property.
        /// </summary>
        public string DataFormatString
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A helper class for the attatching of <see cref="ITypeEditorControl"/>
    /// </summary>
    internal static class BindingHelper
    {
        public static void BindEditor(System.Windows.Controls.Control editor, string DependencyPropertyName, System.Windows.DependencyProperty dp, PropertyGroup group, IValueConverter converter = null)
        {
            // Reading the first entry throws when the group is empty, so a group must always hold
            // at least one property.
            var firstProp = group.Properties[0];
            // Several properties edited at once go through the group's own binding, which merges
            // their values; a single property binds straight to its source.
            if (group.Properties.Count > 1)
            {
                group.BindDataControl(editor, DependencyPropertyName, dp, converter);

            }
            else
            {
                BindEditor(editor, dp, group.Properties[0], converter);
            }
        }
        internal static void BindEditor(System.Windows.Controls.Control editor, System.Windows.DependencyProperty dp, PropertyAttribute pa, IValueConverter converter)
        {
            Binding propertyBinding = null;
            // A binding supplied through PropertyBindingAttribute replaces the generated one
            // entirely, including mode, validation and converter.
            if (pa.PropertyBinding != null)
            {
                propertyBinding = pa.PropertyBinding;
                // A supplied binding without a Source resolves its path against the DataContext,
                // so the selected object is set there for it.
                if (pa.PropertyBinding.Source == null)
                {
                    editor.DataContext = pa.SelectedObject;
                }
            }
            else
            {
                // Attached properties need the parenthesized path form, e.g. "(Grid.Row)", or WPF
                // looks for a plain CLR property of that name.
                propertyBinding = pa.IsAttached ? new System.Windows.Data.Binding("(" + pa.MemberName + ")") : new System.Windows.Data.Binding(pa.MemberName);
                // Read-only sources get OneWay so the editor never tries to write back and raise a
                // binding error.
                propertyBinding.Mode = IsReadOnlySource(pa) ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay;

                // These three flags route exceptions and IDataErrorInfo errors from the setter
                // into WPF validation instead of losing them silently.
                propertyBinding.NotifyOnValidationError = true;
                propertyBinding.ValidatesOnExceptions = true;
                propertyBinding.ValidatesOnDataErrors = true;
                propertyBinding.Converter = converter;
                propertyBinding.Source = pa.SelectedObject;
            }
            editor.SetBinding(dp, propertyBinding);
        }

        private static bool IsReadOnlySource(PropertyAttribute pa)
        {
            var property = pa.PropertyInfo;
            if (!property.CanWrite)
            {
                return true;
            }

            // The runtime type of the selected object is checked first because a dependency
            // property may be registered on a subclass rather than on the declaring type.
            var targetType = pa.SelectedObject != null ? pa.SelectedObject.GetType() : property.DeclaringType;
            var dpd = System.ComponentModel.DependencyPropertyDescriptor.FromName(property.Name, targetType, targetType);
            if (dpd != null)
            {
                // A registered dependency property decides read-only status by its own metadata,
                // even when a CLR setter exists.
                return dpd.IsReadOnly;
            }
            // GetSetMethod returns only public setters, so a property with a private setter is
            // also treated as read-only.
            return property.GetSetMethod() == null;
        }

    }
}
