/*
 * Builds the property list for tasks in one of two modes. When the value is a BaseTask, the list
 * holds that task's own properties plus one descriptor per named custom field column, sorted into
 * a fixed order. For any other value, it uses the project set through SetProject. Each visible,
 * captioned column of that project's view then becomes a descriptor named by the column's caption,
 * bound either to a Grid-prefixed BaseTask property or to a custom field. The two nested
 * descriptor classes route edits through the task's change command methods when they apply, and
 * otherwise assign the value directly.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.GanttView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class TaskConverter : TypeConverter
    {
        /// <summary>
        /// Used only when the value passed to GetProperties is not a BaseTask. If no project has
        /// been set, such a call returns the base result.
        /// </summary>
        private Project _project;
        internal void SetProject(Project project)
        {
            _project = project;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = null;
            bool skipStandardProperties = false;
            Project project = null;

            // A task supplies its own project, and in this mode the standard properties of that
            // instance are kept.
            if (value is BaseTask)
            {
                project = ((BaseTask)value).Project;
            }
            else
            {
                // Without a task, the stored project is used and the list is built from the view's
                // columns alone.
                project = _project;
                skipStandardProperties = true;
            }

            // With no project or no view there are no columns to describe, so the base converter's
            // result is returned.
            if ((project == null) || (project.View == null))
            {
                return base.GetProperties(context, value, attributes);
            }

            ArrayList arrayList = new ArrayList();

            if (skipStandardProperties)
            {
                Attribute[] emptyAttributes = new Attribute[0];
                // Custom fields typed as object get ObjectConverter attached. The only other extra
                // attributes are the converters added for duration and percent below.
                Attribute[] dictionaryAttributes = new Attribute[]
                {
                    new TypeConverterAttribute(typeof(ObjectConverter))
                };

                // Descriptors come from the BaseTask type rather than from an instance, because in
                // this mode there is no task at hand.
                properties = TypeDescriptor.GetProperties(typeof(BaseTask), emptyAttributes);

                foreach (BaseColumn column in project.View.Columns)
                {
                    // Hidden columns and columns with an empty caption produce no descriptor, so
                    // the list follows the view's visible columns in their order.
                    if ((column.Visible == true) && (column.Caption.Length > 0))
                    {
                        if (column is TaskPropertyColumn)
                        {
                            TaskPropertyColumn propertyColumn = column as TaskPropertyColumn;

                            // Columns bound to no task property are skipped.
                            if (propertyColumn.Property != TaskProperty.None)
                            {
                                PropertyDescriptor pd = null;

                                // Several task properties are exposed through Grid-prefixed
                                // counterparts; for example, a Start column looks up GridStart.
                                // Any other enum value looks up the property named like that enum
                                // member.
                                if (propertyColumn.Property == TaskProperty.Mode)
                                    pd = properties.Find("GridTaskMode", false);
                                else if (propertyColumn.Property == TaskProperty.Start)
                                    pd = properties.Find("GridStart", false);
                                else if (propertyColumn.Property == TaskProperty.Finish)
                                    pd = properties.Find("GridFinish", false);
                                else if (propertyColumn.Property == TaskProperty.Duration)
                                    pd = properties.Find("GridDuration", false);
                                else if (propertyColumn.Property == TaskProperty.DurationUnits)
                                    pd = properties.Find("GridDurationUnits", false);
                                else if (propertyColumn.Property == TaskProperty.PercentComplete)
                                    pd = properties.Find("GridPercent", false);
                                else if (propertyColumn.Property == TaskProperty.ConstraintType)
                                    pd = properties.Find("GridConstraintType", false);
                                else if (propertyColumn.Property == TaskProperty.ConstraintDate)
                                    pd = properties.Find("GridConstraintDate", false);
                                else if (propertyColumn.Property == TaskProperty.Predecessors)
                                    pd = properties.Find("GridPredecessors", false);
                                else
                                    pd = properties.Find(propertyColumn.Property.ToString(), false);

                                Attribute[] attributeList = emptyAttributes;

                                // Duration and percent columns get their own type converters,
                                // attached through the attribute list.
                                if (pd.Name == "GridDuration")
                                {
                                    attributeList = new Attribute[1];
                                    attributeList[0] = new TypeConverterAttribute(typeof(DurationConverter));
                                }
                                else if (pd.Name == "GridPercent")
                                {
                                    attributeList = new Attribute[1];
                                    attributeList[0] = new TypeConverterAttribute(typeof(GridPercentConverter));
                                }

                                // The wrapper keeps reading and writing the real property, while
                                // the column caption becomes its name.
                                arrayList.Add(new StandardPropertyDescriptor(pd, column.Caption, attributeList));
                            }
                        }
                        else if (column is CustomFieldColumn)
                        {
                            Attribute[] attributeList = emptyAttributes;
                            CustomFieldColumn fieldColumn = (CustomFieldColumn)column;

                            if (fieldColumn.DataType == typeof(object))
                            {
                                attributeList = dictionaryAttributes;
                            }

                            // A custom field needs a name, which is used to read and write its
                            // value, and a caption, which becomes the descriptor's name.
                            if ((fieldColumn.Name.Length > 0) && (fieldColumn.Caption.Length > 0))
                            {
                                arrayList.Add(new CustomPropertyDescriptor(fieldColumn.Name,
                                    fieldColumn.Caption, fieldColumn.DataType, attributeList));
                            }
                        }
                    }
                }
            }
            else
            {
                // Every descriptor of the instance that matches the given attributes is kept as
                // is.
                properties = TypeDescriptor.GetProperties(value, attributes);

                foreach (PropertyDescriptor pd in properties)
                {
                    arrayList.Add(pd);
                }

                Attribute[] emptyAttributes = new Attribute[0];
                Attribute[] dictionaryAttributes = new Attribute[]
                {
                    new TypeConverterAttribute(typeof(ObjectConverter))
                };

                // Custom fields are added here whether or not their columns are visible; only a
                // name and a caption are required.
                foreach (BaseColumn column in project.View.Columns)
                {
                    Attribute[] attributeList = emptyAttributes;
                    CustomFieldColumn fieldColumn = column as CustomFieldColumn;

                    if ((fieldColumn != null) && (fieldColumn.Name.Length > 0) && (fieldColumn.Caption.Length > 0))
                    {
                        if (fieldColumn.DataType == typeof(object))
                        {
                            attributeList = dictionaryAttributes;
                        }

                        arrayList.Add(new CustomPropertyDescriptor(fieldColumn.Name,
                            fieldColumn.Caption, fieldColumn.DataType, attributeList));
                    }
                }
            }

            // The ArrayList is copied into an array because the PropertyDescriptorCollection is
            // built from one.
            PropertyDescriptor[] props = new PropertyDescriptor[arrayList.Count];
            arrayList.CopyTo(props, 0);
            properties = new PropertyDescriptorCollection(props);

            // Only the task mode is sorted. The listed names lead in this order, and the rest,
            // including custom fields named by their caption, follow alphabetically. The column
            // mode keeps column order.
            if (skipStandardProperties == false)
            {
                properties = properties.Sort(new string[]
                    {
                        "Name",
                        "Mode",
                        "Calendar",
                        "FieldStyles",
                        "BarStyles",
                        "Duration",
                        "DurationUnits",
                        "Start",
                        "Finish",
                        "PercentComplete",
                        "Deadline",
                        "ConstraintType",
                        "ConstraintDate",
                        "Milestone",
                        "Predecessors",
                        "ResourceRefs",
                        "Notes"
                    });
            }

            return properties;
        }
        /// <summary>
        /// Exposes an existing BaseTask property under a column caption with its own attributes,
        /// and hands reads and writes to the wrapped descriptor.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType()]
        private class StandardPropertyDescriptor : TypeConverter.SimplePropertyDescriptor
        {
            private PropertyDescriptor _pd;

            public StandardPropertyDescriptor(PropertyDescriptor pd, string caption, Attribute[] attributes)
                : base(pd.ComponentType, caption, pd.PropertyType, attributes)
            {
                _pd = pd;
            }

            /// <summary>
            /// Any component that is not a task reads as null.
            /// </summary>
            public override object GetValue(object instance)
            {
                if (instance is BaseTask)
                {
                    return _pd.GetValue(instance);
                }

                return null;
            }

            public override void SetValue(object instance, object value)
            {
                // Writing a value equal to the current one does nothing and raises no change
                // event.
                if ((instance is BaseTask) && (object.Equals(_pd.GetValue(instance), value) == false))
                {
                    // Percent complete is left unchanged on an inactive task, and the write
                    // returns without raising ValueChanged.
                    if (string.Equals(_pd.Name, "GridPercent"))
                    {
                        var task = instance as BaseTask;

                        if ((task != null) && task.Inactive)
                        {
                            return;
                        }
                    }

                    Type instanceType = instance.GetType();
                    // The change command method is non-public, so it is found by reflection on the
                    // runtime type. If it is absent, the property is set directly.
                    MethodInfo mi = instanceType.GetMethod("InvokeStandardPropertyChangeCommand",
                        BindingFlags.Instance | BindingFlags.NonPublic);

                    bool commandInvokeStatus = false;

                    if (mi != null)
                    {
                        // Its return value is cast to bool. True means the command applied the
                        // change, so the direct set below is skipped.
                        commandInvokeStatus = (bool)mi.Invoke(instance, new object[]
                            {
                                _pd, instance, value
                            });
                    }

                    if (commandInvokeStatus == false)
                    {
                        _pd.SetValue(instance, value);
                    }

                    // ValueChanged is raised whichever route applied the value.
                    OnValueChanged(instance, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Exposes a custom field of a task under its caption. The field name is kept separately
        /// because the descriptor's own name is the caption.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType()]
        private class CustomPropertyDescriptor : TypeConverter.SimplePropertyDescriptor
        {
            private string _name;
            public CustomPropertyDescriptor(string name, string caption, Type dataType, Attribute[] attributes)
                : base(typeof(BaseTask), caption, dataType, attributes)
            {
                _name = name;
            }

            /// <summary>
            /// Reads go through GetFieldValue with the field name and null as the second argument,
            /// and components that are not tasks read as null.
            /// </summary>
            public override object GetValue(object instance)
            {
                if (instance is BaseTask)
                {
                    return ((BaseTask)instance).GetFieldValue(_name, null);
                }

                return null;
            }

            public override void SetValue(object instance, object value)
            {
                BaseTask task = instance as BaseTask;

                // Unchanged values and components that are not tasks are ignored.
                if ((task != null) && (object.Equals(value, task.GetFieldValue(_name, null)) == false))
                {
                    // The command route is tried first, and the field is written directly only
                    // when it reports false. ValueChanged fires after either route.
                    if (task.InvokeCustomPropertyChangeCommand(_name, value) == false)
                    {
                        task.SetFieldValue(_name, value);
                    }

                    OnValueChanged(instance, EventArgs.Empty);
                }
            }
        }
    }
}
