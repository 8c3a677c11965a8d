/*
 * Options groups six settings into three pairs, one pair for each scheduling conflict: a task
 * starting on a nonworking day, a constraint type met when moving a task, and a task moved outside
 * the project. In each pair, a flag says whether the resolver dialog is shown, and an enum says
 * how the conflict is resolved. The class is XML-serializable, with each setting written as an
 * attribute of an "options" element. The nested OptionsTypeConverter lists each flag next to its
 * resolution in the property grid. GanttHitTestInfo extends the grid hit test with the row of the
 * cell under a routed event's position.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.Schedule.Localization;
using BELVIVAN.Grid;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// RenvaLin options.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "options")]
    public class Options
    {
        /// <summary>
        /// All three ask flags start true.
        /// </summary>
        bool _askAboutNonworkingStart = true;
        /// <summary>
        /// Starts at MoveToNextWorking, the value named in the property's DefaultValue attribute.
        /// </summary>
        ResolveStartConflict _resolveStartConflict = ResolveStartConflict.MoveToNextWorking;
        bool _askAboutConstraintType = true;
        /// <summary>
        /// This field has no initializer, so it starts at the zero value of ResolveConflict.
        /// </summary>
        ResolveConflict _resolveConstrainType;
        bool _askAboutProjectLimits = true;
        /// <summary>
        /// Starts at Continue, the value named in the property's DefaultValue attribute.
        /// </summary>
        ResolveConflict _resolveProjectLimits = ResolveConflict.Continue;

        #region Properties

        /// <summary>
        /// Indicates whether the Constraint Type dialog will be shown on moving task.
        /// </summary>
        [C1Description("Options.AskAboutConstraintType", "Indicates whether the Constraint Type dialog will be shown on moving task.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.Xml.Serialization.XmlAttribute(AttributeName = "askAboutConstraintType")]
        public bool AskAboutConstraintType
        {
            get { return _askAboutConstraintType; }
            set { _askAboutConstraintType = value; }
        }

        /// <summary>
        /// Defines how the constraint type conflict will be resolved.
        /// </summary>
        [C1Description("Options.HowToResolveConstraintType", "Defines how the constraint type conflict will be resolved.")]
        [DefaultValue(ResolveConflict.Cancel)]
        [System.Xml.Serialization.XmlAttribute(AttributeName = "howToResolveConstraintType")]
        public ResolveConflict HowToResolveConstraintType
        {
            get { return _resolveConstrainType; }
            set { _resolveConstrainType = value; }
        }

        /// <summary>
        /// Indicates whether the Conflict Resolver dialog will be shown on creating task starting from nonworking day.
        /// </summary>
        [C1Description("Options.AskAboutNonworkingStart", "Indicates whether the Conflict Resolver dialog will be shown on create task starting from nonworking day.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.Xml.Serialization.XmlAttribute(AttributeName = "askAboutNonworkingStart")]
        public bool AskAboutNonworkingStart
        {
            get { return _askAboutNonworkingStart; }
            set { _askAboutNonworkingStart = value; }
        }

        /// <summary>
        /// Defines how the task start conflict will be resolved.
        /// </summary>
        [C1Description("Options.HowToResolveStartConflict", "Defines how the task starting conflict will be resolved.")]
        [DefaultValue(ResolveStartConflict.MoveToNextWorking)]
        [System.Xml.Serialization.XmlAttribute(AttributeName = "howToResolveStartConflict")]
        public ResolveStartConflict HowToResolveStartConflict
        {
            get { return _resolveStartConflict; }
            set { _resolveStartConflict = value; }
        }

        /// <summary>
        /// Indicates whether the Conflict Resolver dialog will be shown on moving task to outside the project.
        /// </summary>
        [C1Description("Options.AskAboutProjectLimits", "Indicates whether the Conflict Resolver dialog will be shown on moving task to outside the project.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.Xml.Serialization.XmlAttribute(AttributeName = "askAboutProjectLimits")]
        public bool AskAboutProjectLimits
        {
            get { return _askAboutProjectLimits; }
            set { _askAboutProjectLimits = value; }
        }

        /// <summary>
        /// Defines how the project limits conflict will be resolved.
        /// </summary>
        [C1Description("Options.HowToResolveProjectLimits", "Defines how the project limits conflict will be resolved.")]
        [DefaultValue(ResolveConflict.Continue)]
        [System.Xml.Serialization.XmlAttribute(AttributeName = "howToResolveProjectLimits")]
        public ResolveConflict HowToResolveProjectLimits
        {
            get { return _resolveProjectLimits; }
            set { _resolveProjectLimits = value; }
        }

        #endregion Properties

        // Converter for the Options type descriptor
        internal class OptionsTypeConverter : GenericExpandableConverter
        {
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // Orders the settings so each Ask flag is followed by its resolution, and the
                // pairs run start conflict, constraint type, then project limits.
                return base.GetProperties(context, value, attributes).Sort(new[] {
                    "AskAboutNonworkingStart", "HowToResolveStartConflict",
                    "AskAboutConstraintType", "HowToResolveConstraintType",
                    "AskAboutProjectLimits", "HowToResolveProjectLimits" });
            }
        }
    }

    /// <summary>
    /// Hit-test data for a FlexGrid pointer event, with the grid row under the pointer added.
    /// </summary>
    internal class GanttHitTestInfo : GridHitTestInfo
    {
        /// <summary>
        /// The base hit test is built from a wrapper around the grid and the routed event, so the
        /// base and this class describe the same event.
        /// </summary>
        internal GanttHitTestInfo(FlexGrid grid, RoutedEventArgs e) :
            base(grid, new BELVIVAN.Core.GaldaZoEventArgs(grid, e))
        {
            // GetCellAtPosition returns a pair, and the row of its second item is stored. It is
            // read once, so it reflects the position when the event arrived.
            this.CurrentRow = grid.GetCellAtPosition(e).Item2.Row;
        }

        /// <summary>
        /// The private setter keeps the row fixed after construction.
        /// </summary>
        public int CurrentRow { get; private set; }
    }
}
