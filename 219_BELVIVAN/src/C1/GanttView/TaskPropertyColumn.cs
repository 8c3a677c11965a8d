/*
 * Defines a grid column that shows one built-in task property. Setting Property outside
 * initialization sets the column's text alignment and a localized caption from a fixed table of
 * properties. InitColumn writes both values through TypeDescriptor property descriptors. The
 * property, the base attributes and the format are saved under a taskPropertyColumn element.
 */
using BELVIVAN.GanttView;
using BELVIVAN.Localization;
using C1.Schedule.Localization;
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml;

#nullable disable

namespace C1.GanttView
{
    /// <summary>
    /// The <see cref="TaskPropertyColumn"/> type represents a <see cref="BaseColumn"/> 
    /// that shows a property of the <see cref="Task"/> objects.
    /// </summary>
    public class TaskPropertyColumn : BaseColumn, ICloneable
    {
        #region ** fields

        private TaskProperty _property;

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPropertyColumn"/> class.
        /// </summary>
        public TaskPropertyColumn()
        {
        }

        #endregion

        #region ** ICloneable

        object ICloneable.Clone()
        {
            TaskPropertyColumn clone = new TaskPropertyColumn();
            CopyTo(clone);
            return clone;
        }

        internal override void CopyTo(object obj)
        {
            base.CopyTo(obj);
            TaskPropertyColumn clone = (TaskPropertyColumn)obj;
            // The property field is copied directly, so InitColumn does not run for the clone.
            clone._property = this._property;
            clone._format = this._format;
        }

        #endregion

        #region ** Persistence

        internal override string GetXmlNodeName()
        {
            // Must match the element name that ColumnCollection.Load checks before creating a
            // TaskPropertyColumn.
            return "taskPropertyColumn";
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            // The property is written before the base attributes, with TaskProperty.None passed as
            // the default.
            XmlUtil.WriteEnum<TaskProperty>(writer, "property", Property, TaskProperty.None);
            base.SaveAttributes(writer);
            XmlUtil.Write(writer, "format", Format, string.Empty);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            // The property is set first and the base attributes after it, in the same order that
            // SaveAttributes writes them.
            Property = XmlUtil.ReadEnum<TaskProperty>(node, "property", TaskProperty.None);
            base.LoadAttributes(node);
            Format = XmlUtil.Read(node, "format", string.Empty);
        }

        #endregion ** Persistence

        #region ** object model

        /// <summary>
        /// Gets or sets the <see cref="TaskProperty"/> shown in the column.
        /// </summary>
        [C1Description("TaskPropertyColumn.Property", "Selects a property of the Task object.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(TaskProperty.None)]
        public TaskProperty Property
        {
            get
            {
                return _property;
            }
            set
            {
                // Assigning the current value does nothing: InitColumn is not called and no change
                // event is raised.
                if (_property != value)
                {
                    _property = value;
                    // While Initializing is true, caption and alignment are left alone, so values
                    // set during initialization are not replaced.
                    if (!Initializing)
                    {
                        InitColumn();
                    }
                    // The change event carries the name TaskProperty.
                    RaisePropertyChanged("TaskProperty");
                }
            }
        }

        /// <summary>
        /// Sets the text alignment and caption of the column according to its property.
        /// </summary>
        internal void InitColumn()
        {
            // Alignment and caption are set through their property descriptors, following the
            // component model path instead of a direct field write.
            PropertyDescriptor textAlign = TypeDescriptor.GetProperties(this).Find("TextAlign", false);
            // Example: Duration and PercentComplete align right; every other property, including
            // None, aligns left.
            bool alignRight = _property == TaskProperty.Duration || _property == TaskProperty.PercentComplete;
            textAlign.SetValue(this, alignRight ? HorizontalAlignment.Right : HorizontalAlignment.Left);

            PropertyDescriptor caption = TypeDescriptor.GetProperties(this).Find("Caption", false);
            string key;
            string defaultCaption;
            switch (_property)
            {
                // None clears the caption and returns early; alignment was already set to left
                // above.
                case TaskProperty.None:
                    caption.SetValue(this, string.Empty);
                    return;
                case TaskProperty.Name:
                    // Each case sets a resource key and a default caption, and both go to
                    // C1Localizer.GetString with the EnumNames section name.
                    key = "TaskProperty_TaskName";
                    defaultCaption = "Task Name";
                    break;
                case TaskProperty.Mode:
                    key = "TaskProperty_TaskMode";
                    defaultCaption = "Task Mode";
                    break;
                case TaskProperty.Calendar:
                    key = "TaskProperty_Calendar";
                    defaultCaption = "Calendar";
                    break;
                case TaskProperty.Duration:
                    key = "TaskProperty_Duration";
                    defaultCaption = "Duration";
                    break;
                case TaskProperty.DurationUnits:
                    key = "TaskProperty_DurationUnits";
                    defaultCaption = "Duration Units";
                    break;
                case TaskProperty.Start:
                    key = "TaskProperty_Start";
                    defaultCaption = "Start";
                    break;
                case TaskProperty.Finish:
                    key = "TaskProperty_Finish";
                    defaultCaption = "Finish";
                    break;
                case TaskProperty.PercentComplete:
                    key = "TaskProperty_PercentComplete";
                    defaultCaption = "% Complete";
                    break;
                case TaskProperty.Deadline:
                    key = "TaskProperty_Deadline";
                    defaultCaption = "Deadline";
                    break;
                case TaskProperty.ConstraintType:
                    key = "TaskProperty_ConstraintType";
                    defaultCaption = "Constraint Type";
                    break;
                case TaskProperty.ConstraintDate:
                    key = "TaskProperty_ConstraintDate";
                    defaultCaption = "Constraint Date";
                    break;
                case TaskProperty.Predecessors:
                    key = "TaskProperty_Predecessors";
                    defaultCaption = "Predecessors";
                    break;
                case TaskProperty.ResourceNames:
                    key = "TaskProperty_ResourceNames";
                    defaultCaption = "Resource Names";
                    break;
                case TaskProperty.Notes:
                    key = "TaskProperty_Notes";
                    defaultCaption = "Notes";
                    break;
                default:
                    // A property with no case keeps its existing caption; only the alignment above
                    // was changed.
                    return;
            }
            caption.SetValue(this, GetLocalizedCaption(key, defaultCaption));
        }

        private static string GetLocalizedCaption(string key, string defaultCaption)
        {
            // Looks up the key in the resource assembly named by RenvaLin.resourceAssemblyName,
            // section EnumNames, passing the default caption and a null last argument.
            return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", key, defaultCaption, null);
        }

        #endregion ** object model
    }
}
