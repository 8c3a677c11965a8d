/*
 * Registers design-time metadata for the BELVIVAN GanttView types and supplies starting content
 * for new RenvaLin items. AttributeTableHook uses the inherited Builder to attach attributes by
 * full type name: NewItemTypes on the RenvaLin Columns property, a FeatureAttribute that links
 * RenvaLin to RenvaLinDefaults, and BrowsableAttribute.No on a set of helper types.
 * RenvaLinDefaults.InitializeDefaults then fills a RenvaLin model item with fourteen
 * TaskPropertyColumn columns, sets its StartDate to the current date, and adds sixty Task items.
 * All target types are named by strings, so the compiler does not check these names.
 */
using System.ComponentModel;
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.GanttView.Design
{
    /// <summary>
    /// Design-time attribute table; the registrations live in the AttributeTableHook override, and
    /// the base class supplies Builder.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        #region Design-time metadata
        /// <summary>
        /// Each call pairs a type name, optionally a property name, with attribute instances. A
        /// misspelled or renamed type or property is not caught at compile time.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // with the following, the newly dropped new columns will auto create a binding to the right property
            // and it will display a nice column name "Task Id" (instead of TaskId)
            // the column is also immediate visible in design time
            // NewItemTypes : We suggest our users add this type when creating new items for a given property. Our controls will use this attribute to recognise which types of columns can be dropped inside us.
            // AttributeGroup on Property : Every time we drag the property into our column, all these attributes are captured and used to create the new column instance.
            // https://docs.microsoft.com/en-gb/archive/blogs/visualstudio/designer-visible-invisible-schmizible-feature
            Builder.AddCustomAttributes("BELVIVAN.GanttView.RenvaLin", "Columns", new NewItemTypesAttribute("C1.GanttView.TaskPropertyColumn"));
            // A second NewItemTypes attribute on the same Columns property, so both
            // TaskPropertyColumn and CustomFieldColumn are offered as new column types, not just
            // one.
            Builder.AddCustomAttributes("BELVIVAN.GanttView.RenvaLin", "Columns", new NewItemTypesAttribute("C1.GanttView.CustomFieldColumn"));
            // Load initial columns and tasks
            Builder.AddCustomAttributes("BELVIVAN.GanttView.RenvaLin", new FeatureAttribute(typeof(RenvaLinDefaults)));

            // Hide partial class controls
            Builder.AddCustomAttributes("BELVIVAN.GanttView.AdvancedFilterEditor", BrowsableAttribute.No);
            // Same BrowsableAttribute.No pattern as the line above, repeated for each helper
            // editor, options and print type; adding another hidden type needs only one more line
            // of this form.
            Builder.AddCustomAttributes("BELVIVAN.GanttView.BarStyleOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.ConflictResolverOption", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.CreateNewCalendarEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.DateRangeFilterEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.FieldStylesOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.GridColumnsOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.GroupByEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.LayoutOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.LinkEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.ManagerCalendarsEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.MoreFilterEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.PrintPageTemplate", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.PrintOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.PrintPreview", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.ProjectInfoOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.RecurrenceEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.ResourcesOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.SortOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.TaskInfoOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.TimescaleOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.UsingResourceFilterEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.WorkingTimeEditor", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.WorkingTimeOptions", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.ZoomOptions", BrowsableAttribute.No);
            // Even though not a partial class but library does not need to expose them
            Builder.AddCustomAttributes("BELVIVAN.GanttView.DragNotification", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.SplitTaskNotification", BrowsableAttribute.No);
            Builder.AddCustomAttributes("BELVIVAN.GanttView.PrintPageContent", BrowsableAttribute.No);
        }
        #endregion
    }

    /// <summary>
    /// Default initializer that the FeatureAttribute in AttributeTableHook binds to RenvaLin; it
    /// edits only the model item and context it is handed.
    /// </summary>
    internal class RenvaLinDefaults : DefaultInitializer
    {
        /// <summary>
        /// Builds the default column set, then the start date, then the task rows, all through the
        /// model API. The designer therefore records them as model changes rather than as direct
        /// object assignments.
        /// </summary>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // The base initializer runs first, and it is given only the item, not the context.
            base.InitializeDefaults(item);
            // One TypeIdentifier serves every column. Each column still needs its own CreateItem
            // call, because one ModelItem cannot be added to the collection twice.
            var taskPropertyColumnType = new TypeIdentifier("C1.GanttView.TaskPropertyColumn");
            var newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            // Property names the task property the column binds to; Caption is the header text.
            // Mode and Name never set Visible, so they keep the column type's default, while every
            // later column sets it to false.
            newColumn.Properties["Property"].SetValue("Mode");
            // Collection.Add appends, so the order of these blocks is the column order: Task Mode,
            // then Task Name, then Duration, and so on.
            newColumn.Properties["Caption"].SetValue("Task Mode");
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Name");
            newColumn.Properties["Caption"].SetValue("Task Name");
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Duration");
            newColumn.Properties["Caption"].SetValue("Duration");
            // From here on each column exists in the model but starts hidden; a user can show it
            // later without adding a new column.
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("DurationUnits");
            newColumn.Properties["Caption"].SetValue("Duration Units");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Start");
            newColumn.Properties["Caption"].SetValue("Start");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Finish");
            newColumn.Properties["Caption"].SetValue("Finish");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("PercentComplete");
            // The only caption that differs from its property name in more than spacing:
            // PercentComplete is shown as "% Complete".
            newColumn.Properties["Caption"].SetValue("% Complete");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("ConstraintType");
            newColumn.Properties["Caption"].SetValue("Constraint Type");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("ConstraintDate");
            newColumn.Properties["Caption"].SetValue("Constraint Date");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Predecessors");
            newColumn.Properties["Caption"].SetValue("Predecessors");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Deadline");
            newColumn.Properties["Caption"].SetValue("Deadline");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Calendar");
            newColumn.Properties["Caption"].SetValue("Calendar");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("ResourceNames");
            newColumn.Properties["Caption"].SetValue("Resource Names");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            newColumn = ModelFactory.CreateItem(context, taskPropertyColumnType);
            newColumn.Properties["Property"].SetValue("Notes");
            newColumn.Properties["Caption"].SetValue("Notes");
            newColumn.Properties["Visible"].SetValue(false);
            item.Properties["Columns"].Collection.Add(newColumn);
            // The value is written into the model, so the stored start is the date on which this
            // initializer ran, and it is not re-evaluated later.
            item.Properties["StartDate"].SetValue(System.DateTime.Today);
            // Task items are created from this identifier with no properties set, so each row
            // starts with the Task type's defaults.
            var altask = new TypeIdentifier("C1.GanttView.Task");
            // i runs from 0 to 59, so exactly sixty empty tasks are appended after the columns;
            // changing the bound changes the starting row count.
            for (var i = 0; i < 60; i++)
            {
                // A fresh ModelItem on every pass, for the same reason as the columns: each
                // collection entry must be a distinct item.
                var newTask = ModelFactory.CreateItem(context, altask);
                item.Properties["Tasks"].Collection.Add(newTask);
            }
        }
    }
}
