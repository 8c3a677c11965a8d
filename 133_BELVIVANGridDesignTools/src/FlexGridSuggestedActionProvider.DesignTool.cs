/*
 * Supplies the designer's Common panel for a grid, along with the commands that add or remove its
 * filter row. Group tokens are Token_Group_Specific plus 1 to 5. Property tokens are chained one
 * after another from Token_Property_Content plus 1, so these static fields depend on being
 * declared and initialized top to bottom. Initialize shows the name property, calls the base, and
 * then adds groups for columns, editing, selection, filtering and appearance. The filtering group
 * offers Enable or Disable depending on whether Rows already holds a filter row, and each command
 * takes the grid's ModelItem as its parameter and edits Rows through the designer model.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Grid.DesignTools
{
    public class FlexGridSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Group tokens are offsets from the base's specific-group value, so Columns through
        /// Appearance take the values base+1 to base+5.
        /// </summary>
        static private int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_Columns = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Editing = new ActionToken(TokenGroupSpecific + 2);
        internal static ActionToken Token_Group_Selection = new ActionToken(TokenGroupSpecific + 3);
        internal static ActionToken Token_Group_Filtering = new ActionToken(TokenGroupSpecific + 4);
        internal static ActionToken Token_Group_Appearance = new ActionToken(TokenGroupSpecific + 5);

        static private int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Each property token is the previous one plus 1: if Token_Property_Content were 100,
        /// ItemsSource would be 101, AutoGenerateColumns 102, and so on up to HeadersVisibility at
        /// 107.
        /// </summary>
        internal static ActionToken Token_Property_ItemsSource = new ActionToken(TokenPropertyContent + 1);
        /// <summary>
        /// C# initializes static fields in textual order, so this line reads ItemsSource only after
        /// it has been set; moving a line above the one it reads would make it start from 0.
        /// </summary>
        internal static ActionToken Token_Property_AutoGenerateColumns = new ActionToken(Token_Property_ItemsSource.Value + 1);
        internal static ActionToken Token_Property_IsReadOnly = new ActionToken(Token_Property_AutoGenerateColumns.Value + 1);
        internal static ActionToken Token_Property_NewRowPosition = new ActionToken(Token_Property_IsReadOnly.Value + 1);
        internal static ActionToken Token_Property_SelectionMode = new ActionToken(Token_Property_NewRowPosition.Value + 1);
        internal static ActionToken Token_Property_Columns = new ActionToken(Token_Property_SelectionMode.Value + 1);
        internal static ActionToken Token_Property_HeadersVisibility = new ActionToken(Token_Property_Columns.Value + 1);

        public override string Header { get { return "Common"; } }

        public override void Initialize()
        {
            // Set before base.Initialize and before any group is added.
            ShowNameProperty = true;
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Columns,
                new PropertyAction(Token_Property_ItemsSource, "ItemsSource"),
                new PropertyAction(Token_Property_AutoGenerateColumns, "AutoGenerateColumns"),
                new PropertyAction(Token_Property_Columns, "Columns")
            ));

            AddGroup(new ActionGroup(Token_Group_Editing,
                new PropertyAction(Token_Property_IsReadOnly, "IsReadOnly"),
                new PropertyAction(Token_Property_NewRowPosition, "NewRowPosition")
            ));

            AddGroup(new ActionGroup(Token_Group_Selection,
                new PropertyAction(Token_Property_SelectionMode, "SelectionMode")
            ));

            // The check runs only here, so whether the label reads Enable or Disable reflects Rows
            // as it stood when Initialize ran.
            if (this.ContainsFilterRow())
            {
                AddGroup(new ActionGroup(Token_Group_Filtering,
                    new CommandAction("Disable Filter Row", new DisableFilterRowCommand(), ModelItem)
                ));
            }
            else
            {
                AddGroup(new ActionGroup(Token_Group_Filtering,
                    new CommandAction("Enable Filter Row", new EnableFilterRowCommand(), ModelItem)
                ));
            }

            AddGroup(new ActionGroup(Token_Group_Appearance,
                new PropertyAction(Token_Property_HeadersVisibility, "HeadersVisibility")
            ));
        }

        /// <summary>
        /// Returns false when no ModelItem is attached. Otherwise it returns true if any item in
        /// the grid's Rows collection is of type GridFilterRow, so a grid with rows of two other
        /// types plus one filter row yields true.
        /// </summary>
        private bool ContainsFilterRow()
        {
            var flexGrid = ModelItem;
            if (flexGrid != null)
            {
                ModelProperty rows = flexGrid.Properties["Rows"];
                TypeIdentifier filterRowType = new TypeIdentifier("BELVIVAN.Grid.GridFilterRow");
                return rows.Collection.Where(r => r.IsItemOfType(filterRowType)).FirstOrDefault() != null;
            }
            return false;
        }
    }

    /// <summary>
    /// CanExecute always returns true and the event is never raised, so the action is never
    /// disabled.
    /// </summary>
    internal class EnableFilterRowCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// A parameter that is null or not a ModelItem is ignored without error.
        /// </summary>
        public void Execute(object parameter)
        {
            var flexGrid = parameter as ModelItem;
            if (flexGrid != null)
            {
                ModelProperty rows = flexGrid.Properties["Rows"];
                // The new filter row gets AutoComplete and a placeholder text before it is
                // inserted.
                var fRow = ModelFactory.CreateItem(flexGrid.Context, new TypeIdentifier("BELVIVAN.Grid.GridFilterRow"));
                fRow.Properties["AutoComplete"].SetValue(true);
                fRow.Properties["Placeholder"].SetValue("Enter text to filter");
                // Index 0 places the filter row above all existing rows. No existing filter row is
                // checked for here; the provider offers this command only when ContainsFilterRow
                // is false.
                rows.Collection.Insert(0, fRow);
            }
        }
    }

    internal class DisableFilterRowCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var flexGrid = parameter as ModelItem;
            if (flexGrid != null)
            {
                ModelProperty rows = flexGrid.Properties["Rows"];
                TypeIdentifier filterRowType = new TypeIdentifier("BELVIVAN.Grid.GridFilterRow");
                // Only the first filter row found is removed; any later ones stay in Rows.
                var fRow = rows.Collection.Where(r => r.IsItemOfType(filterRowType)).FirstOrDefault();
                if (fRow != null)
                {
                    rows.Collection.Remove(fRow);
                }
            }
        }
    }

    /// <summary>
    /// Appends a GridColumn whose header is numbered from the current column count.
    /// </summary>
    internal class AddBoundColumnCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var flexGrid = parameter as ModelItem;
            if (flexGrid != null)
            {
                ModelProperty panel = flexGrid.Properties["Columns"];
                var column = ModelFactory.CreateItem(flexGrid.Context, new TypeIdentifier("BELVIVAN.Grid.GridColumn"));
                // The number is count + 1, so with two columns present the new header reads
                // "Column 3"; after a removal, numbers can repeat.
                column.Properties["Header"].SetValue($"Column {panel.Collection.Count() + 1}");
                panel.Collection.Add(column);
            }
        }
    }
}
