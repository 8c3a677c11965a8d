/*
 * Defines a grid column bound to a named custom field of a given type rather than to a built-in
 * task property. Name and DataType together decide a cached CustomTaskPropertyDescriptor. The
 * cache is dropped whenever either value changes and is rebuilt on the next read. Name, type and
 * format are saved as XML attributes under a customFieldColumn element. On load, the type name is
 * resolved against the assemblies loaded in the current application domain.
 */
using BELVIVAN.GanttView;
using C1.Schedule.Localization;
using System.ComponentModel;
using System.Reflection;
using System;
using System.Xml;

#nullable disable

namespace C1.GanttView
{
    /// <summary>
    /// The <see cref="CustomFieldColumn"/> type represents the <see cref="BaseColumn"/> type 
    /// objected built for view <see cref="Task"/> objects.
    /// </summary>
    public class CustomFieldColumn : BaseColumn, ICloneable
    {
        #region ** fields

        private string _name = string.Empty;
        /// <summary>
        /// typeof(object) is the default type; it is not written to XML, and assigning null resets
        /// to it.
        /// </summary>
        private Type _dataType = typeof(object);
        /// <summary>
        /// Cached descriptor. It stays null until read with a non-empty name and is cleared by the
        /// Name and DataType setters.
        /// </summary>
        private CustomTaskPropertyDescriptor _prop;

        #endregion
        #region ** ICloneable

        object ICloneable.Clone()
        {
            CustomFieldColumn clone = new CustomFieldColumn();
            // Base fields are copied through the CopyTo override, so the clone matches this
            // column.
            CopyTo(clone);
            return clone;
        }

        internal override void CopyTo(object obj)
        {
            base.CopyTo(obj);
            CustomFieldColumn clone = (CustomFieldColumn)obj;
            clone._name = this._name;
            clone._dataType = this._dataType;
            // Name, type and format are copied, but the cached descriptor is not, so the clone
            // builds its own on first use.
            clone._format = this._format;
        }

        #endregion

        #region ** Persistence

        internal override string GetXmlNodeName()
        {
            // Must match the element name that ColumnCollection.Load checks before creating a
            // CustomFieldColumn.
            return "customFieldColumn";
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            XmlUtil.Write(writer, "name", Name, string.Empty);
            if (ShouldSerializeDataType())
            {
                // Written with Type.ToString. LoadAttributes later compares the stored text with
                // each candidate type's FullName, for example System.Int32.
                writer.WriteAttributeString("dataType", DataType.ToString());
            }
            XmlUtil.Write(writer, "format", Format, string.Empty);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            Name = XmlUtil.Read(node, "name", string.Empty);
            string dataType = XmlUtil.Read(node, "dataType", string.Empty);
            if (dataType.Length > 0)
            {
                // Searches every assembly loaded at this moment, and the first match wins.
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    System.Type classType = assembly.GetType(dataType);
                    // Only a type whose FullName equals the stored string exactly is accepted.
                    if ((classType != null) && (classType.FullName.Equals(dataType)))
                    {
                        DataType = classType;
                        break;
                    }
                }
            }
            else
            {
                // An empty attribute resets the type to object. A non-empty name that matches no
                // loaded type leaves DataType as it was.
                ResetDataType();
            }
            Format = XmlUtil.Read(node, "format", string.Empty);
        }

        #endregion ** Persistence

        #region ** object model

        /// <summary>
        /// Gets or sets the name of the <see cref="CustomFieldColumn"/>.
        /// </summary>
        [C1Description("CustomFieldColumn.Name", "Specifies the name of the custom field.")]
        [DefaultValue("")]
        public string Name
        {
            get 
            { 
                return _name; 
            }
            set
            {
                // Null is stored as empty, so Name is never null; an empty name also stops
                // PropertyDescriptor from building a descriptor.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_name != value)
                {
                    _name = value;
                    // Clearing the cache makes the next PropertyDescriptor read build a descriptor
                    // with the new name.
                    _prop = null;
                    RaisePropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// Gets or sets the type of the <see cref="CustomFieldColumn"/>.
        /// </summary>
        [C1Description("CustomFieldColumn.DataType", "Specifies the data type of the custom field.")]
        [TypeConverter(typeof(ColumnDataTypeConverter))]
        public Type DataType
        {
            get 
            { 
                return _dataType; 
            }
            set
            {
                if (value == null)
                {
                    // Null maps to object, which ResetDataType relies on.
                    value = typeof(object);
                }
                if (_dataType != value)
                {
                    _dataType = value;
                    _prop = null;
                    RaisePropertyChanged("DataType");
                }
            }
        }

        /// <summary>
        /// Determines whether the DataType property should be persisted.
        /// </summary>
        /// <returns>True if DataType is not object, false otherwise.</returns>
        private bool ShouldSerializeDataType()
        {
            return _dataType != typeof(object);
        }

        /// <summary>
        /// Resets the DataType property back to object.
        /// </summary>
        public void ResetDataType()
        {
            // Goes through the setter, so the cache is cleared and a change event raised only if
            // the type was not already object.
            DataType = null;
        }

        /// <summary>
        /// Gets the property descriptor for the column.
        /// </summary>
        internal CustomTaskPropertyDescriptor PropertyDescriptor
        {
            get 
            {
                // Returns null while Name is empty; otherwise it builds the descriptor once and
                // reuses it until Name or DataType changes.
                if (_prop == null && !string.IsNullOrEmpty(Name))
                {
                    _prop = new CustomTaskPropertyDescriptor(Name, DataType);
                }
                return _prop;
            }
        }
        #endregion ** object model
    }
}
