using System;
using System.Windows.Data;
using BELVIVAN.Input;
using System.Windows;
using BELVIVAN.Core;
using System.Reflection;
using System.Linq;
using System.ComponentModel;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the basic class of PropertyAttribute and MethodAttribute.
    /// </summary>
    public class MemberAttribute
    {

        private string _memberName;
        /// <summary>
        /// Gets or sets an value tag to the member.
        /// </summary>
        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets name displayed in property grid
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this property is browsable.
        /// </summary>
        public bool Browsable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Object which usually is the item in <see cref="C1PropertyGrid.SelectedObjects"/> collection. Normally you don't need to access this property.
        /// </summary>
        public object SelectedObject
        {
            get;
            internal set;

        }
        /// <summary>
        /// Gets or sets Name of the member (usually it is name of object's property).
        /// </summary>
        public string MemberName
        {
            get
            {
                return this._memberName;
            }
            set
            {
                this._memberName = value;
                // The display name follows the member name only while it is null or empty, so a
                // name set earlier is kept.
                if(string.IsNullOrEmpty(DisplayName))
                {
                    DisplayName = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value of belonged Category. The categories is represented in property grid as header rows
        /// and related properties usually are collapsed under the header.
        /// </summary>
        public string Category
        {
            get;
            set;
        }
        

        // Sets the MemberAttribute's property values attribute.
        internal virtual void Merge(MemberAttribute attribute)
        {
            if (attribute != null)
            {
                // DisplayName is copied before MemberName. If the source DisplayName is empty,
                // MemberName's setter then fills it with the member name.
                this.DisplayName = attribute.DisplayName;
                this.MemberName = attribute.MemberName;
                this.Browsable = attribute.Browsable;
                this.Category = attribute.Category;
                this.Tag = attribute.Tag;
            }
        }
    }

    /// <summary>
    /// Represents a list of property display characteristics.
    /// </summary>
    public class PropertyAttribute : MemberAttribute
    {

        private PropertyInfo _info;
        /// <summary>
        /// Gets or sets a value representing index indicating order in which are properties displayed.
        /// Value -1 means that property follows defalt order.
        /// </summary>
        public int DisplayIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the minimum value for the property (for numeric properties displayed via NumericBox).
        /// </summary>
        public Double MinimumValue
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the maximum value for the property (for numeric properties displayed via NumericBox).
        /// </summary>
        public Double MaximumValue
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the default value for the underlying property. If value of property is set to default value it is not saved.
        /// </summary>
        public Object DefaultValue
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the object which provides editor control and handles edit operations.
        /// </summary>
        public ITypeEditorControl Editor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Binding which will control how underlying property values will be retrieved.
        /// Default value generates new Binding object with Path set to the underlying property name and Mode set to OneWay.
        /// </summary>
        public System.Windows.Data.Binding PropertyBinding
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the format used for displaying values from underlying property in editor.
        /// </summary>
        public string Format
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the help description.
        /// </summary>
        public string Description
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this property is readonly.
        /// If property is not browsable it means that it also will be displayed as readonly.
        /// </summary>
        public bool ReadOnly
        {
            get;
            set;
        }
        /// <summary>
        /// Gets a value indicating whether this property is attached.
        /// </summary>
        /// <remarks>
        /// Attached property won't be resolved as dependency property
        /// </remarks>
        public bool IsAttached
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a cached property info by member name and type.
        /// </summary>
        public PropertyInfo PropertyInfo
        {
            get
            {
                // Without a SelectedObject there is no type to search, so the result is null.
                if (SelectedObject != null)
                {
                    // An attached property is not found on the object's own type, so the
                    // PropertyInfo stored at construction is used instead.
                    if (IsAttached)
                    {
                        return _info;
                    }
                    else
                    {
                        return GetPropertyInfo(C1PropertyGrid.GetObjectType(SelectedObject), MemberName);
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        private PropertyInfo GetPropertyInfo(Type target, string path)
        {
          
            if (target == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            // A dotted path is resolved one segment at a time; "A.B" looks up A on the target,
            // then B on A's type. A missing segment makes property null, and reading PropertyType
            // then throws.
            if (path.Contains("."))
            {
                var name = path.Substring(0, path.IndexOf('.'));
                var property = target.GetProperty(name);
                var subtype = property.PropertyType;
                return GetPropertyInfo(subtype, path.Substring(path.IndexOf('.') + 1));
            }

            // Only properties declared on each type are searched, walking base types. This makes
            // the property declared lowest in the hierarchy win, so the search does not hit the
            // AmbiguousMatchException a hidden property would otherwise cause.
            return target.GetProperty(path, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance) ?? GetPropertyInfo(target.BaseType, path);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAttribute"/> class.
        /// </summary>
        public PropertyAttribute()
        {
            // NaN means "no limit", and NumericEditor checks for it before applying a limit.
            this.MinimumValue = System.Double.NaN;
            this.MaximumValue = System.Double.NaN;
            this.Browsable = true;
        }

        internal PropertyAttribute(object selectedObject, PropertyInfo info)
            : this()
        {
            if (info != null)
            {
                // SelectedObject, MemberName and _info must be set before SetAttributes, because
                // GetAttribute reads PropertyInfo, which depends on them.
                SelectedObject = selectedObject;
                MemberName = info.Name;
                IsAttached = info is AttachedPropertyInfo;
                                
                _info = info;
                SetAttributes();
            }
        }

        /// <summary>
        /// Every field is copied, including NaN limits and null values, so the merged attribute
        /// replaces all values rather than only the ones that were set.
        /// </summary>
        internal override void Merge(MemberAttribute attribute)
        {
            base.Merge(attribute);
            var pAttribute = attribute as PropertyAttribute;
            if (pAttribute != null)
            {
                this.MinimumValue = pAttribute.MinimumValue;
                this.MaximumValue = pAttribute.MaximumValue;
                this.DefaultValue = pAttribute.DefaultValue;
                this.DisplayIndex = pAttribute.DisplayIndex;
                this.Editor = pAttribute.Editor;
                this.PropertyBinding = pAttribute.PropertyBinding;
                this.Format = pAttribute.Format;
                this.Description = pAttribute.Description;
                this.ReadOnly = pAttribute.ReadOnly;
            }
        }
        /// <summary>
        /// Sets attributes values.
        /// </summary>
        /// <remarks>
        /// Attributes sets and their prority (if multiple attributes are present)
        /// <list type="table">
        ///  <item>
        ///    <description> 
        ///    <see cref="DisplayAttribute"/> and
        ///    <see cref="System.ComponentModel.DataAnnotations.DisplayAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="DisplayFormatAttribute"/> and
        ///    <see cref="System.ComponentModel.DataAnnotations.DisplayFormatAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="System.ComponentModel.DefaultValueAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="EditorAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="MaximumValueAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="MinimumValueAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="BrowsableAttribute"/> and
        ///    <see cref="System.ComponentModel.BrowsableAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="System.ComponentModel.CategoryAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="PropertyBindingAttribute"/>
        ///    </description>
        ///  </item>
        ///  <item>
        ///    <description>
        ///    <see cref="System.ComponentModel.ReadOnlyAttribute"/>
        ///    </description>
        ///  </item>
        /// </list> 
        /// </remarks>
        private void SetAttributes()
        {
            if (this.GetAttribute<DisplayAttribute>() != null)
            {
                var displayAttribute = this.GetAttribute<DisplayAttribute>();
                if (displayAttribute.GetName() != null)
                {
                    this.DisplayName = displayAttribute.GetName();
                }
                if (displayAttribute.GetGroupName() != null)
                {
                    this.Category = displayAttribute.GetGroupName();
                }
                // A display attribute without an order sets DisplayIndex to -1, meaning the
                // default order.
                DisplayIndex = displayAttribute.GetOrder() ?? -1;
            }
            else
            {
                // The DataAnnotations DisplayAttribute is used only when the other
                // DisplayAttribute is absent.
                if (this.GetAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>() != null)
                {
                    var displayAttribute = this.GetAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>();
                    if (displayAttribute.GetName() != null)
                    {
                        this.DisplayName = displayAttribute.GetName();
                    }
                    if (displayAttribute.GetGroupName() != null)
                    {
                        this.Category = displayAttribute.GetGroupName();
                    }
                    DisplayIndex = displayAttribute.GetOrder() ?? -1;
                    
                }
            }
            // The description is taken from the other DisplayAttribute first and falls back to the
            // DataAnnotations one.
            Description = (this.GetAttribute<DisplayAttribute>()?.GetDescription()) ??
                    this.GetAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>()?.GetDescription();

            if (this.GetAttribute<DisplayFormatAttribute>() != null)
            {
                this.Format = this.GetAttribute<DisplayFormatAttribute>().DataFormatString;
            }
            else
            {
                if (this.GetAttribute<System.ComponentModel.DataAnnotations.DisplayFormatAttribute>() != null)
                {
                    this.Format = this.GetAttribute<System.ComponentModel.DataAnnotations.DisplayFormatAttribute>().DataFormatString;
                }
            }
            if (this.GetAttribute<System.ComponentModel.DefaultValueAttribute>() != null)
            {
                DefaultValue = this.GetAttribute<System.ComponentModel.DefaultValueAttribute>().Value;
            }
            if (this.GetAttribute<EditorAttribute>() != null)
            {
                var editor = this.GetAttribute<EditorAttribute>().EditorInstance;
                if (editor != null)
                    this.Editor = editor;
            }
            if (this.GetAttribute<MaximumValueAttribute>() != null)
            {
                MaximumValue = this.GetAttribute<MaximumValueAttribute>().MaximumValue;
            }
            if (this.GetAttribute<MinimumValueAttribute>() != null)
            {
                MinimumValue = this.GetAttribute<MinimumValueAttribute>().MinimumValue;
            }
            if (this.GetAttribute<BrowsableAttribute>() != null)
            {
                Browsable = this.GetAttribute<BrowsableAttribute>().Browsable;
            }
            else
            {
                if (this.GetAttribute<System.ComponentModel.BrowsableAttribute>() != null)
                {
                    Browsable = this.GetAttribute<System.ComponentModel.BrowsableAttribute>().Browsable;
                }
            }
            // CategoryAttribute is read after the display group, so it overrides the group name
            // when both are present.
            if (this.GetAttribute<System.ComponentModel.CategoryAttribute>() != null)
            {
                Category = this.GetAttribute<System.ComponentModel.CategoryAttribute>().Category;
            }
            if (this.GetAttribute<PropertyBindingAttribute>() != null)
            {
                PropertyBinding = this.GetAttribute<PropertyBindingAttribute>().PropertyBinding;
            }
            if (this.GetAttribute<System.ComponentModel.ReadOnlyAttribute>() != null)
            {
                ReadOnly = this.GetAttribute<System.ComponentModel.ReadOnlyAttribute>().IsReadOnly;
            }
        }
        // Retrieves the attribute from the PropertyAttribute’s PropertyInfo.
        private T GetAttribute<T>()
        {
            if (this.PropertyInfo != null)
            {
                // Inherited attributes are included, and only the first match is used.
                var attr = this.PropertyInfo.GetCustomAttributes(typeof(T), true);

                if (attr.Length == 0)
                {
                    return default(T);
                }
                else
                {
                    return (T)attr[0];
                }

            }
            return default(T);
        }
    }

    /// <summary>
    /// Represents a list of method display characteristics.
    /// </summary>
    public class MethodAttribute : MemberAttribute
    {

        /// <summary>
        /// Gets or sets array of parameter types used to seek underlying method.
        /// </summary>
        /// <remarks>
        /// Only specify a sufficient parameter list that the method is able to be resolved. 
        /// </remarks>
        public Type[] Parameters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets array of parameter values used to invoke underlying method.
        /// </summary>
        /// <remarks>
        /// In case these values are known in the designer view.
        /// </remarks>
        public object[] ParameterValues
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a cached method info by member name and parameters types.
        /// </summary>
        public MethodInfo MethodInfo
        {
            get
            {
                // A MethodInfo is found only when Parameters matches the method's parameter types
                // exactly; a Parameters value of null makes GetMethod throw.
                return this.SelectedObject != null ? C1PropertyGrid.GetObjectType(this.SelectedObject).GetMethod(MemberName, Parameters) : null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodAttribute"/> class.
        /// </summary>
        public MethodAttribute()
        {
            // An empty array (never null) means a parameterless method.
            Parameters = Array.Empty<Type>();
        }

        internal MethodAttribute(object SelectedObject, MethodInfo info) : this()
        {
            if (info != null)
            {

                this.DisplayName = this.MemberName = info.Name;
                this.Browsable = true;
                this.Parameters = info.GetParameters().Select(pi => pi.ParameterType).ToArray();
                // One slot per parameter, each null until a value is assigned.
                this.ParameterValues = new object[this.Parameters.Length];
                this.SelectedObject = SelectedObject;
            }
        }
        internal override void Merge(MemberAttribute attribute)
        {
            base.Merge(attribute);
            var mAttribute = attribute as MethodAttribute;
            if (mAttribute != null)
            {
                this.Parameters = mAttribute.Parameters;
                this.ParameterValues = mAttribute.ParameterValues;
            }
        }
    }
}
