/*
 * Builds a design-time context menu for the selected scheduler control and turns each menu click
 * into property edits on that control's designer model item. The constructor creates the menu
 * tree: a View dropdown, a Theme dropdown and a Reset Appearance action. Each action's Execute
 * event points at one of three handlers. The View and Theme handlers read the clicked action's
 * Name to choose the value they write. All three handlers act on the primary selection that
 * arrives in the event args, so no state is held between clicks.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using C1.Util.Localization;

namespace BELVIVAN.Schedule.Design
{
    /// <summary>
    /// Derives from the primary-selection provider, so the menu is offered for the selected item,
    /// and every handler edits that item alone.
    /// </summary>
    class SchedulerMenuActionsProvider : Microsoft.VisualStudio.DesignTools.Extensibility.Interaction.PrimarySelectionContextMenuProvider
    {
        public SchedulerMenuActionsProvider()
        {
            // The first argument is a fixed group id; the second is the caption shown in the menu
            // and is not localized.
            var schedulerGroup = new MenuGroup("SchedulerGroup", "C1Scheduler");

            // Only the captions go through the localizer. Each action's Name is the fixed key that
            // viewAction_Execute switches on, so renaming one here needs a matching case there.
            var viewMenuGroup = new MenuGroup("View", C1Localizer.GetString("View"));
            viewMenuGroup.HasDropDown = true;
            var viewAction = new MenuAction(C1Localizer.GetString("One Day"));
            viewAction.Name = "OneDayStyle";
            viewAction.Execute += viewAction_Execute;
            viewMenuGroup.Items.Add(viewAction);
            viewAction = new MenuAction(C1Localizer.GetString("Work Week"));
            viewAction.Name = "WorkingWeekStyle";
            viewAction.Execute += viewAction_Execute;
            viewMenuGroup.Items.Add(viewAction);
            viewAction = new MenuAction(C1Localizer.GetString("Week"));
            viewAction.Name = "WeekStyle";
            viewAction.Execute += viewAction_Execute;
            viewMenuGroup.Items.Add(viewAction);
            viewAction = new MenuAction(C1Localizer.GetString("Month"));
            viewAction.Name = "MonthStyle";
            viewAction.Execute += viewAction_Execute;
            viewMenuGroup.Items.Add(viewAction);
            schedulerGroup.Items.Add(viewMenuGroup);
            // Time Line is added after viewMenuGroup has already been placed in schedulerGroup. It
            // still shows because the group object is shared, and it appears last in the dropdown.
            viewAction = new MenuAction(C1Localizer.GetString("Time Line"));
            viewAction.Name = "TimeLineStyle";
            viewAction.Execute += viewAction_Execute;
            viewMenuGroup.Items.Add(viewAction);

            // Theme captions are not localized. Each Name except "Default" is written verbatim
            // into RequestedTheme by themeAction_Execute, so a Name must be a value that property
            // accepts.
            var themeMenuGroup = new MenuGroup("Theme", C1Localizer.GetString("Theme"));
            themeMenuGroup.HasDropDown = true;
            var themeAction = new MenuAction("Default");
            themeAction.Name = "Default";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2016 Black");
            themeAction.Name = "Office2016Black";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2016 Colorful");
            themeAction.Name = "Office2016Colorful";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2016 DarkGray");
            themeAction.Name = "Office2016DarkGray";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2016 White");
            themeAction.Name = "Office2016White";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2010 Black");
            themeAction.Name = "Office2010Black";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2010 Blue");
            themeAction.Name = "Office2010Blue";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2010 Silver");
            themeAction.Name = "Office2010Silver";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2007 Black");
            themeAction.Name = "Office2007Black";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2007 Blue");
            themeAction.Name = "Office2007Blue";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            themeAction = new MenuAction("Office 2007 Silver");
            themeAction.Name = "Office2007Silver";
            themeAction.Execute += themeAction_Execute;
            themeMenuGroup.Items.Add(themeAction);
            schedulerGroup.Items.Add(themeMenuGroup);

            // No Name is set because the reset handler never inspects its sender.
            var resetAppearenceAction = new MenuAction(C1Localizer.GetString("Reset Appearance"));
            resetAppearenceAction.Execute += resetAppearanceAction_Execute;
            schedulerGroup.Items.Add(resetAppearenceAction);

            this.Items.Add(schedulerGroup);
        }

        /// <summary>
        /// Clears a fixed list of font, border, brush, style, view and theme properties so that
        /// each one falls back to its default or inherited value.
        /// </summary>
        private void resetAppearanceAction_Execute(object sender, MenuActionEventArgs e)
        {
            var modelItem = e.Selection.PrimarySelection;
            try
            {
                // The clears share one editing scope, so they apply as a single designer change.
                // Only Complete commits them; if a clear throws first, disposing the scope undoes
                // the clears already made.
                using (var scope = modelItem.BeginEdit())
                {
                    modelItem.Properties["FontStyle"].ClearValue();
                    modelItem.Properties["FontWeight"].ClearValue();
                    modelItem.Properties["FontSize"].ClearValue();
                    modelItem.Properties["FontFamily"].ClearValue();
                    modelItem.Properties["BorderThickness"].ClearValue();
                    modelItem.Properties["Background"].ClearValue();
                    modelItem.Properties["BorderBrush"].ClearValue();
                    modelItem.Properties["TodayBackground"].ClearValue();
                    modelItem.Properties["ControlBackground"].ClearValue();
                    modelItem.Properties["ControlForeground"].ClearValue();
                    modelItem.Properties["Foreground"].ClearValue();
                    modelItem.Properties["AppointmentForeground"].ClearValue();
                    modelItem.Properties["AlternatingBackground"].ClearValue();
                    modelItem.Properties["SelectedBackground"].ClearValue();
                    modelItem.Properties["Style"].ClearValue();
                    // ViewType and both theme properties are cleared as well, so a reset also
                    // drops any view or theme picked from this menu.
                    modelItem.Properties["ViewType"].ClearValue();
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
        /// Maps the clicked action's Name to a ViewType value. For example, "WorkingWeekStyle"
        /// writes "WorkingWeek" and "TimeLineStyle" writes "TimeLine".
        /// </summary>
        void viewAction_Execute(object sender, MenuActionEventArgs e)
        {
            var menuAction = sender as MenuAction;
            if (menuAction == null) { return; }
            var modelItem = e.Selection.PrimarySelection;
            // Starts at "Month", so "MonthStyle", which has no case of its own, and any
            // unrecognized Name both end up writing "Month".
            string value = "Month";
            switch (menuAction.Name)
            {
                case "OneDayStyle":
                    value = "Day";
                    break;
                case "WorkingWeekStyle":
                    value = "WorkingWeek";
                    break;
                case "WeekStyle":
                    value = "Week";
                    break;
                case "TimeLineStyle":
                    value = "TimeLine";
                    break;
                default:
                    break;
            }
            // Unlike the other handlers, this write uses no try block and no editing scope.
            modelItem.Properties["ViewType"].SetValue(value);
        }

        /// <summary>
        /// Applies the chosen theme through RequestedTheme only, and clears Theme so that the two
        /// properties never both carry a value after a click.
        /// </summary>
        void themeAction_Execute(object sender, MenuActionEventArgs e)
        {
            var menuAction = sender as MenuAction;
            if (menuAction == null) { return; }
            var modelItem = e.Selection.PrimarySelection;
            try
            {
                modelItem.Properties["Theme"].ClearValue();
                var prop = modelItem.Properties["RequestedTheme"];
                // RequestedTheme is cleared before being set, so picking "Default" leaves both
                // properties cleared. Picking "Office2010Blue" clears both and then sets
                // RequestedTheme to "Office2010Blue".
                prop.ClearValue();
                if (menuAction.Name != "Default")
                {
                    prop.SetValue(menuAction.Name);
                }
            }
            catch { }
        }
    }
}
