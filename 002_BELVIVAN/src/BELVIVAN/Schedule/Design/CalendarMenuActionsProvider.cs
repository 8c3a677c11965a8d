/*
 * Adds a calendar context menu to the designer with a Theme drop-down and a Reset Appearance
 * command. The constructor builds the whole menu once. Every theme entry shares
 * themeAction_Execute, which tells the entries apart by their Name; the display text is only a
 * caption. Both handlers work on the primary selected item through its model properties. Both
 * swallow any exception, so a failing edit never surfaces from the menu.
 */
using System;
using System.Text;

using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using C1.Util.Localization;

namespace BELVIVAN.Schedule.Design
{
    public class CalendarMenuActionsProvider : PrimarySelectionContextMenuProvider
    {
        public CalendarMenuActionsProvider()
        {
            // The outer group holds the Theme drop-down and the reset action. It is added to Items
            // only at the end, after it has been filled.
            MenuGroup designerActionsGroup = new MenuGroup("CalendarGroup", "C1Calendar");

            #region Theme

            // HasDropDown shows the theme entries as a submenu instead of placing them inline in
            // the group.
            MenuGroup themeActions = new MenuGroup("Theme", C1Localizer.GetString("Theme"));
            themeActions.HasDropDown = true;

            MenuAction themeDefault = new MenuAction("Default");
            // The handler writes Name, not the caption, to RequestedTheme. "Default" is the one
            // Name that the handler treats as clearing the theme instead.
            themeDefault.Name = "Default";
            themeDefault.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeDefault);

            MenuAction themeOffice2016Black = new MenuAction("Office 2016 Black");
            // Each Name is its caption with the spaces removed: "Office 2016 Black" becomes
            // Office2016Black. A new theme needs both strings and the same Execute handler.
            themeOffice2016Black.Name = "Office2016Black";
            themeOffice2016Black.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2016Black);

            MenuAction themeOffice2016Colorful = new MenuAction("Office 2016 Colorful");
            themeOffice2016Colorful.Name = "Office2016Colorful";
            themeOffice2016Colorful.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2016Colorful);

            MenuAction themeOffice2016DarkGray = new MenuAction("Office 2016 DarkGray");
            themeOffice2016DarkGray.Name = "Office2016DarkGray";
            themeOffice2016DarkGray.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2016DarkGray);

            MenuAction themeOffice2016White = new MenuAction("Office 2016 White");
            themeOffice2016White.Name = "Office2016White";
            themeOffice2016White.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2016White);

            MenuAction themeOffice2010Black = new MenuAction("Office 2010 Black");
            themeOffice2010Black.Name = "Office2010Black";
            themeOffice2010Black.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2010Black);

            MenuAction themeOffice2010Blue = new MenuAction("Office 2010 Blue");
            themeOffice2010Blue.Name = "Office2010Blue";
            themeOffice2010Blue.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2010Blue);

            MenuAction themeOffice2010Silver = new MenuAction("Office 2010 Silver");
            themeOffice2010Silver.Name = "Office2010Silver";
            themeOffice2010Silver.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2010Silver);

            MenuAction themeOffice2007Black = new MenuAction("Office 2007 Black");
            themeOffice2007Black.Name = "Office2007Black";
            themeOffice2007Black.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2007Black);

            MenuAction themeOffice2007Blue = new MenuAction("Office 2007 Blue");
            themeOffice2007Blue.Name = "Office2007Blue";
            themeOffice2007Blue.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2007Blue);

            MenuAction themeOffice2007Silver = new MenuAction("Office 2007 Silver");
            themeOffice2007Silver.Name = "Office2007Silver";
            themeOffice2007Silver.Execute += new EventHandler<MenuActionEventArgs>(themeAction_Execute);
            themeActions.Items.Add(themeOffice2007Silver);

            designerActionsGroup.Items.Add(themeActions);

            #endregion

            // Reset Appearance is a plain action in the outer group, not part of the theme
            // drop-down.
            MenuAction resetAppearanceAction = new MenuAction(C1Localizer.GetString("Reset Appearance"));
            resetAppearanceAction.Execute += new EventHandler<MenuActionEventArgs>(resetAppearanceAction_Execute);
            designerActionsGroup.Items.Add(resetAppearanceAction);

            Items.Add(designerActionsGroup);
        }

        /// <summary>
        /// Clears twenty properties of the selected item: fonts, borders, brushes, month-header
        /// styling and both theme properties. All the clears run inside one editing scope, so
        /// Complete commits them together. An exception on any property name skips Complete and is
        /// swallowed.
        /// </summary>
        private void resetAppearanceAction_Execute(object sender, MenuActionEventArgs e)
        {
            ModelItem modelItem = e.Selection.PrimarySelection;
            try
            {
                using (ModelEditingScope scope = modelItem.BeginEdit())
                {
                    modelItem.Properties["FontStyle"].ClearValue();
                    modelItem.Properties["FontWeight"].ClearValue();
                    modelItem.Properties["FontSize"].ClearValue();
                    modelItem.Properties["FontFamily"].ClearValue();

                    modelItem.Properties["BorderThickness"].ClearValue();
                    modelItem.Properties["Background"].ClearValue();
                    modelItem.Properties["BorderBrush"].ClearValue();
                    modelItem.Properties["Foreground"].ClearValue();

                    modelItem.Properties["MonthHeaderBackground"].ClearValue();
                    modelItem.Properties["MonthHeaderForeground"].ClearValue();
                    modelItem.Properties["NavigationButtonBrush"].ClearValue();

                    modelItem.Properties["DaysOfWeekBorderBrush"].ClearValue();
                    modelItem.Properties["SelectedDayBrush"].ClearValue();
                    modelItem.Properties["TodayBrush"].ClearValue();
                    modelItem.Properties["WeekendBrush"].ClearValue();

                    modelItem.Properties["MonthHeaderFontFamily"].ClearValue();
                    modelItem.Properties["MonthHeaderFontSize"].ClearValue();
                    modelItem.Properties["MonthHeaderFontWeight"].ClearValue();

                    // Clearing Theme and RequestedTheme here leaves the same end state as choosing
                    // Default from the theme menu.
                    modelItem.Properties["Theme"].ClearValue();
                    modelItem.Properties["RequestedTheme"].ClearValue();
                    scope.Complete();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a theme by clearing Theme and then setting RequestedTheme from the chosen
        /// entry's Name. For example, the Office 2010 Silver entry writes Office2010Silver, while
        /// Default leaves both properties cleared. Unlike the reset, these edits run outside an
        /// editing scope.
        /// </summary>
        private void themeAction_Execute(object sender, MenuActionEventArgs e)
        {
            MenuAction commandAction = sender as MenuAction;
            // Returns silently when the event was not raised by a MenuAction, because the Name is
            // needed to know which theme was chosen.
            if (commandAction == null)
                return;

            ModelItem modelItem = e.Selection.PrimarySelection;
            try
            {

                // Theme is cleared on every pick, so after any choice only RequestedTheme can hold
                // a theme value.
                modelItem.Properties["Theme"].ClearValue();
                var requestedThemePrperty = modelItem.Properties["RequestedTheme"];
                // Clearing first means a Default pick leaves no stale value from an earlier theme.
                requestedThemePrperty.ClearValue();
                if(commandAction.Name != "Default")
                   requestedThemePrperty.SetValue(commandAction.Name);
            }
            catch
            {
            }
        }
    }
}
