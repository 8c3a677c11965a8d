/*
 * Supplies the design-time smart-tag panel for a C1Calendar. Initialize stores the component as
 * Calendar, and ActionLists adds a CalendarActionList after whatever lists the base designer
 * returns. The action list exposes proxy properties that read from the calendar, its theme or its
 * schedule's calendar info, and that write back through the designer's SetPropertyValue instead of
 * assigning directly. Setters that touch the theme call DirtyTheme to raise a change and repaint.
 * Setters that change which items should be listed refresh the panel through
 * DesignerActionUIService. The set of items shown depends on the calendar's visual style and on
 * whether a Schedule is assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using C1.Schedule;
using C1.Win.Schedule;
using C1.Win.Schedule.UI;
using C1.Win.Schedule.Design.Server.Converters;
using C1.Win.Design.Server.Actions;
using C1.Win.Schedule.Localization;
using C1.Win.Design.Server.Converters;
using C1.Win.Design.Server.Designers.Generic;
using SmartAssembly.Attributes;

#pragma warning disable
namespace C1.Win.Schedule.Design.Server.Designers
{
    internal class C1CalendarDesigner : C1ControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            // Calendar is assigned before base.Initialize, so it already holds the component while
            // base initialization runs. The cast throws InvalidCastException if the component is
            // not a C1Calendar.
            Calendar = (C1Calendar)component;
            base.Initialize(component);
        }

        /// <summary>
        /// Only Initialize assigns this property, so it is null until the designer has been
        /// initialized.
        /// </summary>
        public C1Calendar Calendar { get; private set; }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection is built on every read. The base lists come first and the
                // calendar list last, so the base items appear ahead of the calendar items on the
                // panel.
                DesignerActionListCollection actionLists = new DesignerActionListCollection();
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new CalendarActionList(this));
                return actionLists;
            }
        }

        #region ** action list class

        /// <summary>
        /// Each property and method name here must match the member-name strings passed to the
        /// action items in GetSortedActionItems, because the panel looks those members up by name.
        /// </summary>
        internal class CalendarActionList : DesignerActionList
        {
            private readonly C1CalendarDesigner _designer;
            /// <summary>
            /// This can be null when the site offers no such service, which is why every Refresh
            /// call on it uses the null-conditional operator.
            /// </summary>
            private readonly DesignerActionUIService _designerActionUIService;

            public CalendarActionList(C1CalendarDesigner designer) : base(designer.Component)
            {
                _designer = designer;
                _designerActionUIService = GetService<DesignerActionUIService>();
            }

            private C1Calendar Calendar
            {
                get { return _designer.Calendar; }
            }

            #region ** methods

            /// <summary>
            /// Raise ComponentChanged on the current theme.
            /// </summary>
            internal void DirtyTheme()
            {
                // The descriptor for XmlDefinition is looked up on the theme object, not on the
                // calendar. Raising ComponentChanged with it reports the theme as modified, and
                // Refresh then repaints the calendar.
                PropertyDescriptor pd = _designer.GetProperties(Calendar.Theme)["XmlDefinition"];
                _designer.RaiseComponentChanged(pd);
                Calendar.Refresh();
            }

            #endregion

            #region ** designeractionitemcollection

            /// <summary>
            /// Items are grouped by the category strings Data, Appearance, Appearance1 and
            /// Appearance2. With a Custom visual style and a Schedule assigned, the method returns
            /// 3 + 5 + 2 + 1 = 11 items. With neither, it returns 4.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();

                // DESIGN
                items.Add(new DesignerActionPropertyItem("Schedule", "Schedule", "Data", null));
                items.Add(new DesignerActionPropertyItem("CalendarDimensions", DesignStrings.Misc.CalendarDimensions, "Data", null));
                items.Add(new DesignerActionPropertyItem("ShowWeekNumbers", DesignStrings.Misc.ShowWeekNumbers, "Data", null));

                // APPEARANCE
                if (Calendar.GetVisualStyle() == VisualStyle.Custom)
                {
                    items.Add(new DesignerActionPropertyItem("PrevMonth", DesignStrings.Misc.PreviousMonth, "Appearance", null));
                    items.Add(new DesignerActionPropertyItem("NextMonth", DesignStrings.Misc.NextMonth, "Appearance", null));
                    items.Add(new DesignerActionPropertyItem("DayHeader", DesignStrings.Misc.DayHeaderFormat, "Appearance", null));
                    items.Add(new DesignerActionPropertyItem("MonthHeader", DesignStrings.Misc.MonthHeaderFormat, "Appearance", null));
                    items.Add(new DesignerActionPropertyItem("BaseFont", DesignStrings.Misc.BaseFont, "Appearance", null));
                }

                // APPEARANCE 1
                if (Calendar.Schedule != null)
                {
                    items.Add(new DesignerActionPropertyItem("FirstDate", DesignStrings.Misc.FirstDate, "Appearance1", null));
                    items.Add(new DesignerActionPropertyItem("WeekStart", DesignStrings.Misc.WeekStart, "Appearance1", null));
                }
                
                // APPEARANCE 2
                items.Add(new DesignerActionMethodItem(this, "RestoreDefaults", DesignStrings.DesignActions.ResetAppearance, "Appearance2", true));

                return items;
            }

            #endregion

            #region ** action properties

            /// <summary>
            /// Gets or sets the Schedule property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public C1Schedule Schedule
            {
                get { return Calendar.Schedule; }
                set
                {
                    // The values are compared by reference, so assigning the same instance again
                    // does nothing. The refresh afterwards rebuilds the panel, because the
                    // Schedule value decides whether FirstDate and WeekStart are shown.
                    if (Calendar.Schedule != value)
                    {
                        _designer.SetPropertyValue(value, "Schedule", "Set Schedule");
                        _designerActionUIService?.Refresh(Calendar);
                    }
                }
            }

            /// <summary>
            /// Gets or sets the CalendarTheme attribute in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [Editor("C1.Win.Schedule.Design.BaseThemeEditor, C1.Win.Schedule.6.Design", typeof(UITypeEditor))]
            public CalendarTheme Theme
            {
                get { return Calendar.Theme; }
                set
                {
                    if (Calendar.Theme != value)
                    {
                        // The order is: store the new theme, mark it dirty and repaint, then
                        // refresh the panel so its items are read again from the new theme.
                        _designer.SetPropertyValue(value, "Theme", "Set Theme");
                        DirtyTheme();
                        _designerActionUIService?.Refresh(Calendar);
                    }
                }
            }

            /// <summary>
            /// Gets or sets the PrevMonth property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(ImageConverter))]
            public Image PrevMonth
            {
                get { return Calendar.Theme.ImagePrevious; }
                set
                {
                    if (Calendar.Theme.ImagePrevious != value)
                    {
                        // This overload targets Calendar.Theme, so the change is recorded on the
                        // theme object's ImagePrevious property and not on the calendar itself.
                        _designer.SetPropertyValue(Calendar.Theme, value, "ImagePrevious", "Set Theme ImagePrevious");
                        DirtyTheme();
                    }
                }
            }

            /// <summary>
            /// Gets or sets the NextMonth property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(ImageConverter))]
            public Image NextMonth
            {
                get { return Calendar.Theme.ImageNext; }
                set
                {
                    if (Calendar.Theme.ImageNext != value)
                    {
                        _designer.SetPropertyValue(Calendar.Theme, value, "ImageNext", "Set Theme ImageNext");
                        DirtyTheme();
                    }
                }
            }

            /// <summary>
            /// Gets or sets the FirstDate property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public DateTime FirstDate
            {
                get { return Calendar.Schedule.CalendarInfo.FirstDate; }
                set
                {
                    // Only dates from 1970-01-01 inclusive up to, but not including,
                    // DateTime.MaxValue are stored. For example, 1969-12-31 is rejected, and the
                    // refresh makes the panel read the getter again, so it shows the stored date.
                    // There is no equality check, so an unchanged valid date is still passed to
                    // SetPropertyValue.
                    if (value >= new DateTime(1970, 1, 1) && value < DateTime.MaxValue)
                        _designer.SetPropertyValue(Calendar.CalendarInfo, value, "FirstDate", "Set CalendarInfo FirstDate");
                    else
                        _designerActionUIService?.Refresh(Calendar);
                }
            }

            /// <summary>
            /// Gets or sets the WeekStart property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(DayOfWeekConverter))]
            public DayOfWeek WeekStart
            {
                get { return Calendar.Schedule.CalendarInfo.WeekStart; }
                set
                {
                    // The value is set only when it differs from the current week start, and
                    // Refresh repaints the calendar to show the new first day.
                    if (Calendar.Schedule.CalendarInfo.WeekStart != value)
                    {
                        _designer.SetPropertyValue(Calendar.CalendarInfo, value, "WeekStart", "Set CalendarInfo WeekStart");
                        Calendar.Refresh();
                    }
                }
            }

            /// <summary>
            /// Gets or sets the DayHeader property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(DayHeaderTextConverter))]
            public string DayHeader
            {
                get { return Calendar.Theme.DayHeader.Format; }
                set
                {
                    try
                    {
                        // The format is checked by formatting the current local time with
                        // CalendarInfo.Culture, and the resulting string is discarded. A null or
                        // empty format falls back to the default general pattern, so it passes the
                        // check.
                        DateTime dt = DateTime.UtcNow;
                        dt = dt.ToLocalTime();
                        dt.ToString(value, C1.Schedule.CalendarInfo.Culture);
                    }
                    catch (FormatException e)
                    {
                        // Only a FormatException is caught here. The error is shown and the method
                        // returns before SetPropertyValue, so the stored format stays as it was.
                        // Any other exception propagates.
                        _designer.DisplayError(e);
                        return;
                    }
                    _designer.SetPropertyValue(Calendar.Theme.DayHeader, value, "Format", "Set Theme DayHeader Format");
                    DirtyTheme();
                }
            }

            /// <summary>
            /// Gets or sets the MonthHeader property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(MonthHeaderTextConverter))]
            public string MonthHeader
            {
                get { return Calendar.Theme.Header.Format; }
                set
                {
                    // Uses the same trial-format check as DayHeader, but a format that passes is
                    // written to Theme.Header instead of Theme.DayHeader.
                    try
                    {
                        DateTime dt = DateTime.UtcNow;
                        dt = dt.ToLocalTime();
                        dt.ToString(value, C1.Schedule.CalendarInfo.Culture);
                    }
                    catch (FormatException e)
                    {
                        _designer.DisplayError(e);
                        return;
                    }
                    _designer.SetPropertyValue(Calendar.Theme.Header, value, "Format", "Set Theme Header Format");
                    DirtyTheme();
                }
            }

            /// <summary>
            /// Gets or sets the font of the calendar base appearance in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public Font BaseFont
            {
                // The getter reads Font through the designer's property descriptor on
                // Theme.Common. The setter compares against Common.Font but writes a property
                // named BaseFont on the Theme.
                get { return (Font)_designer.GetProperty(Calendar.Theme.Common, "Font").GetValue(Calendar.Theme.Common); }
                set
                {
                    if (Calendar.Theme.Common.Font != value)
                    {
                        _designer.SetPropertyValue(Calendar.Theme, value, "BaseFont", "Set Theme BaseFont");
                        DirtyTheme();
                        _designerActionUIService?.Refresh(Calendar);
                    }
                }
            }

            /// <summary>
            /// Gets or sets the ShowWeekNumbers property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool ShowWeekNumbers
            {
                get { return Calendar.ShowWeekNumbers; }
                // There is no equality check here, so every assignment, even of the current value,
                // goes through SetPropertyValue.
                set { _designer.SetPropertyValue(value, "ShowWeekNumbers", "Set ShowWeekNumbers"); }
            }

            /// <summary>
            /// Gets or sets the CalendarDimensions property in Design time.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(DimensionsConverter))]
            public string CalendarDimensions
            {
                get { return Calendar.CalendarDimensions.ToString(); }
                set
                {
                    int newValue = Calendar.CalendarDimensions;
                    // TryParse overwrites the initial value of newValue. Only whole numbers from 1
                    // to 12 are stored. For example, "4" sets 4, while "0", "13" and "abc" show
                    // the InvalidCalendarDimensions message and leave the calendar unchanged.
                    if (int.TryParse(value, out newValue))
                    {
                        if (newValue < 1 || newValue > 12)
                        {
                            _designer.DisplayError(DesignStrings.Misc.InvalidCalendarDimensions);
                        }
                        else
                        {
                            _designer.SetPropertyValue(int.Parse(value), "CalendarDimensions", "Set CalendarDimensions");
                        }
                    }
                    else
                    {
                        _designer.DisplayError(DesignStrings.Misc.InvalidCalendarDimensions);
                    }
                }
            }

            #endregion

            #region ** action methods

            /// <summary>
            /// Restores all appearance-related properties to their default values.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void RestoreDefaults()
            {
                // ClearThemes is called statically on CalendarTheme, not on this calendar's theme.
                // Resetting the visual style then changes whether the Custom-only Appearance items
                // are listed, so the panel is refreshed last to rebuild them.
                C1.Win.Schedule.UI.CalendarTheme.ClearThemes();
                Calendar.ResetVisualStyle();
                _designerActionUIService?.Refresh(Calendar);
            }

            #endregion
        }

        #endregion
    }
}
#pragma warning restore
