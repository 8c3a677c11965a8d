/*
 * Supplies the cells and editors for a group-by grid whose rows carry GroupItem data, plus the
 * localized option lists its dialog binds to. Row headers become TextBlocks captioned "Group By".
 * In column 1, both the bound cell and its TextBox editor are shown only on rows whose type is
 * CustomField and are hidden on other rows. The two static factories build fresh lists of
 * GanttViewEnumItem entries, each pairing a localized name with an enum value, in the order the
 * dialog lists them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Grid;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView {
    internal class GroupByCellFactory : GridCellFactory {
        /// <summary>
        /// Row headers get a TextBlock so UpdateRowHeaders can set its text; every other cell type
        /// keeps the content type the base class chooses.
        /// </summary>
        public override object GetCellContentType(GridCellType cellType, GridCellRange rng) {
            if (cellType == GridCellType.RowHeader) {
                return typeof(TextBlock);
            }
            return base.GetCellContentType(cellType, rng);
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange rng, FrameworkElement cellContent) {
            // Base binding runs first, then visibility is forced back to Visible, so each bind
            // starts shown and only the column 1 rule below can hide the content again.
            base.BindCellContent(cellType, rng, cellContent);
            cellContent.Visibility = Visibility.Visible;
            // The row's data item is read as a GroupItem, and its Type decides what column 1
            // shows.
            var item = Grid.Rows[rng.Row].DataItem as GroupItem;
            if (cellType == GridCellType.RowHeader) {
                // The cast inside relies on GetCellContentType having returned a TextBlock for row
                // headers.
                UpdateRowHeaders(cellContent);
            } else if (rng.Column == 1) {
                // CustomField rows return early and keep column 1 Visible.
                if (item.Type.Equals(GroupType.CustomField)) {
                    return;
                } else {
                    // Only the Cell type is hidden here, so other cell types in column 1 stay
                    // Visible even on rows that are not CustomField.
                    if (cellType == GridCellType.Cell) {
                        cellContent.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        public override FrameworkElement CreateCellEditor(GridCellRange rng) {
            // Mirrors BindCellContent for editing: the editor starts Visible and, in column 1, a
            // TextBox editor becomes read-only and hidden unless the row's type is CustomField, so
            // only custom-field rows can be typed into there.
            var content = base.CreateCellEditor(rng);
            content.Visibility = Visibility.Visible;
            var item = Grid.Rows[rng.Row].DataItem as GroupItem;
            if (rng.Column == 1) { 
                if(content is TextBox c) {
                    c.IsReadOnly = !item.Type.Equals(GroupType.CustomField);
                    c.Visibility = c.IsReadOnly ? Visibility.Hidden : Visibility.Visible;
                }
            }
            return content;
        }

        /// <summary>
        /// Sets the localized caption, falling back to "Group By" when the resource has no entry.
        /// </summary>
        private void UpdateRowHeaders(FrameworkElement cellContent) {
            (cellContent as TextBlock).Text = C1Localizer.GetString("BELVIVAN.GanttView", "GroupByDialog", "Text_GroupBy", "Group By");
        }

        /// <summary>
        /// Create group type items used in RenvaLin dialog.
        /// </summary>
        internal static List<GanttViewEnumItem> CreateGroupTypeItems() =>
            new List<GanttViewEnumItem>(){
                new GanttViewEnumItem(){
                    // Entries appear in this order, each Name looked up under EnumNames with the
                    // English text as the fallback.
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_None", "None"),
                    Value = GroupType.None
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_TaskMode", "Task Mode"),
                    Value = GroupType.TaskMode
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_TaskComplete", "Task Complete vs Task Incomplete"),
                    Value = GroupType.TaskComplete
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_Duration", "Duration"),
                    Value = GroupType.Duration
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_Milestones", "Milestones"),
                    Value = GroupType.Milestones
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_Resource", "Resource"),
                    Value = GroupType.Resource
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_Status", "Status"),
                    Value = GroupType.Status
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_ConstraintType", "Constraint Type"),
                    Value = GroupType.ConstraintType
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "GroupType_CustomField", "Custom Field"),
                    Value = GroupType.CustomField
                }
            }; 
        
        /// <summary>
        /// Create order items used in RenvaLin dialog.
        /// </summary>
        internal static List<GanttViewEnumItem> CreateOrderItems() =>
            new List<GanttViewEnumItem>(){
                new GanttViewEnumItem(){ 
                    // Ascending comes first, so index 0 maps to AscDesc.Asc and index 1 to
                    // AscDesc.Desc.
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "GroupByDialog", "Text_Ascending", "Ascending"),
                    Value = AscDesc.Asc
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "GroupByDialog", "Text_Descending", "Descending"),
                    Value = AscDesc.Desc
                }
            };
    }
}
