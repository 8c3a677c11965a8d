/*
 * Design-time designer for the schedule control that adds a smart-tag panel of common settings.
 * Initialize stores the component as Schedule, which ActionLists and the nested ScheduleActionList
 * then read. The action list exposes proxy properties that read straight from the control, its
 * data storages, theme or calendar info, and write through the designer's SetPropertyValue helper.
 * Several setters then report the theme as changed and refresh the panel, so that items shown only
 * under certain conditions appear or disappear.
 */
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Schedule.Localization;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Designers.Types;
using System.ComponentModel.Design.Serialization;
using Microsoft.WinForms.Utilities.Extensions;
using Microsoft.WinForms.Utilities.Shared;
using System;
using Microsoft.DotNet.DesignTools.Extenders;
using C1.Win.Schedule.UI;
using System.Windows.Forms;
using System.Drawing;
using C1.Schedule;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing.Design;
using C1.Win.Design;
using SmartAssembly.Attributes;

namespace C1.Win.Schedule.Design.Server.Designers
{
    internal class C1ScheduleDesigner : C1ControlDesigner
    {
        /// <summary>
        /// The cast throws InvalidCastException if the component is not a C1Schedule, and Schedule
        /// is set before base initialization runs.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            Schedule = (C1Schedule)component;
            base.Initialize(component);
        }

        /// <summary>
        /// Stays null until Initialize runs.
        /// </summary>
        public C1Schedule Schedule { get; private set; }

        /// <summary>
        /// Builds a new collection on each read: the base lists first, then one ScheduleActionList
        /// bound to this designer.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                var actionLists = new DesignerActionListCollection();
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new ScheduleActionList(this));

                return actionLists;
            }
        }

        /// <summary>
        /// Smart-tag list whose public properties and methods are bound by name: each name given
        /// through nameof in GetSortedActionItems must match a member here, or the panel cannot
        /// find it.
        /// </summary>
        internal class ScheduleActionList : DesignerActionList
        {
            private readonly C1ScheduleDesigner _designer;
            /// <summary>
            /// Null when the host offers no such service; every use goes through ?. so panel
            /// refreshes are then skipped.
            /// </summary>
            private readonly DesignerActionUIService _designerActionUIService;
            public ScheduleActionList(C1ScheduleDesigner designer) : base(designer.Component)
            {
                _designer = designer;
                _designerActionUIService = GetService<DesignerActionUIService>();
            }

            /// <summary>
            /// Reads the designer's stored control on every access instead of caching it.
            /// </summary>
            C1Schedule Schedule => _designer.Schedule;

            /// <summary>
            /// Reports a change to the current theme's XmlDefinition and repaints the control, so
            /// an edit made through Theme, Title or BaseFont is also announced as a change to the
            /// theme definition.
            /// </summary>
            private void DirtyTheme()
            {
                // The descriptor is looked up by name on whatever object Schedule.Theme returns at
                // this moment.
                var propTheme = _designer.GetProperties(Schedule.Theme)["XmlDefinition"];
                _designer.RaiseComponentChanged(propTheme);
                Schedule.Refresh();
            }

            /// <summary>
            /// Rebuilt whenever the panel asks for items, so the two conditional entries follow the
            /// current state; setters that call Refresh make the panel ask again. The third
            /// argument is the category that groups the items into Data, Appearance and Behavior
            /// sections.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection();

                // Each data-source item fills the same localized format string with the storage
                // kind, such as "Appointment".
                items.Add(new DesignerActionPropertyItem(nameof(AppointmentDataSource), string.Format(DesignStrings.Misc.ChooseDataSource, "Appointment"), "Data"));
                items.Add(new DesignerActionPropertyItem(nameof(CategoryDataSource), string.Format(DesignStrings.Misc.ChooseDataSource, "Category"), "Data"));
                items.Add(new DesignerActionPropertyItem(nameof(ContactDataSource), string.Format(DesignStrings.Misc.ChooseDataSource, "Contact"), "Data"));
                items.Add(new DesignerActionPropertyItem(nameof(OwnerDataSource), string.Format(DesignStrings.Misc.ChooseDataSource, "Owner"), "Data"));
                items.Add(new DesignerActionPropertyItem(nameof(LabelDataSource), string.Format(DesignStrings.Misc.ChooseDataSource, "Label"), "Data"));
                items.Add(new DesignerActionPropertyItem(nameof(ResourceDataSource), string.Format(DesignStrings.Misc.ChooseDataSource, "Resource"), "Data"));
                items.Add(new DesignerActionPropertyItem(nameof(StatusDataSource), string.Format(DesignStrings.Misc.ChooseDataSource, "Status"), "Data"));
                // BaseFont is listed only while the visual style is Custom.
                if (Schedule.GetVisualStyle() == VisualStyle.Custom)
                {
                    items.Add(new DesignerActionPropertyItem(nameof(BaseFont), DesignStrings.Misc.BaseFont, "Appearance"));
                }
                items.Add(new DesignerActionPropertyItem(nameof(ViewType), DesignStrings.Misc.DefaultView, "Appearance"));
                items.Add(new DesignerActionPropertyItem(nameof(WeekViewStyle), DesignStrings.Misc.WeekViewStyle, "Appearance"));
                items.Add(new DesignerActionPropertyItem(nameof(TimeLineStyle), DesignStrings.Misc.TimeLineStyle, "Appearance"));
                items.Add(new DesignerActionPropertyItem(nameof(ShowWorkTimeOnly), DesignStrings.Misc.DisplayWorkTimeOnly, "Appearance"));
                items.Add(new DesignerActionPropertyItem(nameof(ShowAllDayArea), DesignStrings.Misc.DisplayAllDayArea, "Appearance"));
                items.Add(new DesignerActionPropertyItem(nameof(ShowTitle), DesignStrings.Misc.ShowTitle, "Appearance"));
                // Both conditions must hold: with ShowTitle true but a non-Custom style, no Title
                // entry is listed. The ShowTitle setter refreshes the panel so that this check
                // runs again.
                if (ShowTitle && Schedule.GetVisualStyle() == VisualStyle.Custom)
                {
                    items.Add(new DesignerActionPropertyItem(nameof(Title), DesignStrings.Misc.TitleText, "Appearance"));
                }

                items.Add(new DesignerActionPropertyItem(nameof(TimeInterval), DesignStrings.Misc.TimeInterval, "Behavior"));
                items.Add(new DesignerActionPropertyItem(nameof(WeekStart), DesignStrings.Misc.WeekStart, "Behavior"));
                items.Add(new DesignerActionPropertyItem(nameof(EditOptions), DesignStrings.Misc.EditOptions, "Behavior"));
                items.Add(new DesignerActionPropertyItem(nameof(ShowReminderForm), DesignStrings.Misc.ShowReminderForm, "Behavior"));
                items.Add(new DesignerActionPropertyItem(nameof(ShowContextMenu), DesignStrings.Misc.ShowContextMenu, "Behavior"));
                items.Add(new DesignerActionPropertyItem(nameof(ShowAppointmentToolTip), DesignStrings.Misc.ShowAppointmentToolTip, "Behavior"));
                // Invokes RestoreDefaults by name; the separate "Appearance1" category keeps it
                // apart from the property items, and the final true also exposes it as a designer
                // verb.
                items.Add(new DesignerActionMethodItem(this, nameof(RestoreDefaults), DesignStrings.DesignActions.ResetAppearance, "Appearance1", true));

                return items;
            }

            /// <summary>
            /// AttributeProvider(typeof(IListSource)) gives the property grid the attributes of
            /// IListSource, which is the usual way to get the data-source picker for an
            /// object-typed property.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object AppointmentDataSource
            {
                // Assumes DataStorage is a C1ScheduleStorage; any other type throws
                // InvalidCastException in both the getter and the setter.
                get => ((C1ScheduleStorage)Schedule.DataStorage).AppointmentStorage.DataSource;
                set
                {
                    // != on object compares references, so picking the same source again sends no
                    // change and no refresh.
                    if (((C1ScheduleStorage)Schedule.DataStorage).AppointmentStorage.DataSource != value)
                    {
                        // Passing the storage as the first argument directs the write at the
                        // storage's DataSource rather than at the schedule itself.
                        _designer.SetPropertyValue(((C1ScheduleStorage)Schedule.DataStorage).AppointmentStorage, value, "DataSource", "Set AppointmentStorage DataSource");
                        // Makes the panel rebuild its items after the new source is set.
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object CategoryDataSource
            {
                get => ((C1ScheduleStorage)Schedule.DataStorage).CategoryStorage.DataSource;
                set
                {
                    // Same reference check and storage-targeted write as AppointmentDataSource;
                    // the remaining data-source properties repeat this pattern for their own
                    // storages.
                    if (((C1ScheduleStorage)Schedule.DataStorage).CategoryStorage.DataSource != value)
                    {
                        _designer.SetPropertyValue(((C1ScheduleStorage)Schedule.DataStorage).CategoryStorage, value, "DataSource", "Set CategoryStorage DataSource");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object OwnerDataSource
            {
                get => ((C1ScheduleStorage)Schedule.DataStorage).OwnerStorage.DataSource;
                set
                {
                    if (((C1ScheduleStorage)Schedule.DataStorage).OwnerStorage.DataSource != value)
                    {
                        _designer.SetPropertyValue(((C1ScheduleStorage)Schedule.DataStorage).OwnerStorage, value, "DataSource", "Set OwnerStorage DataSource");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object ContactDataSource
            {
                get => ((C1ScheduleStorage)Schedule.DataStorage).ContactStorage.DataSource;
                set
                {
                    if (((C1ScheduleStorage)Schedule.DataStorage).ContactStorage.DataSource != value)
                    {
                        _designer.SetPropertyValue(((C1ScheduleStorage)Schedule.DataStorage).ContactStorage, value, "DataSource", "Set ContactStorage DataSource");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object LabelDataSource
            {
                get => ((C1ScheduleStorage)Schedule.DataStorage).LabelStorage.DataSource;
                set
                {
                    if (((C1ScheduleStorage)Schedule.DataStorage).LabelStorage.DataSource != value)
                    {
                        _designer.SetPropertyValue(((C1ScheduleStorage)Schedule.DataStorage).LabelStorage, value, "DataSource", "Set LabelStorage DataSource");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object ResourceDataSource
            {
                get => ((C1ScheduleStorage)Schedule.DataStorage).ResourceStorage.DataSource;
                set
                {
                    if (((C1ScheduleStorage)Schedule.DataStorage).ResourceStorage.DataSource != value)
                    {
                        _designer.SetPropertyValue(((C1ScheduleStorage)Schedule.DataStorage).ResourceStorage, value, "DataSource", "Set ResourceStorage DataSource");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            public object StatusDataSource
            {
                get => ((C1ScheduleStorage)Schedule.DataStorage).StatusStorage.DataSource;
                set
                {
                    if (((C1ScheduleStorage)Schedule.DataStorage).StatusStorage.DataSource != value)
                    {
                        _designer.SetPropertyValue(((C1ScheduleStorage)Schedule.DataStorage).StatusStorage, value, "DataSource", "Set StatusStorage DataSource");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            /// <summary>
            /// The editor is named by an assembly-qualified string rather than typeof, so its type
            /// is resolved by name when the grid needs it.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [Editor("C1.Win.Schedule.Design.BaseThemeEditor, C1.Win.Schedule.6.Design", typeof(UITypeEditor))]
            public ScheduleTheme Theme
            {
                get => Schedule.Theme;
                set
                {
                    if (Schedule.Theme != value)
                    {
                        // Replaces the theme first, so DirtyTheme then reports the XmlDefinition
                        // of the new theme, because Schedule.Theme already returns the new value.
                        _designer.SetPropertyValue(value, nameof(Theme), "Set Theme");
                        DirtyTheme();
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool ShowTitle
            {
                get => Schedule.ShowTitle;
                set
                {
                    if (Schedule.ShowTitle != value)
                    {
                        // The refresh matters here because the Title item is listed only while
                        // ShowTitle is true.
                        _designer.SetPropertyValue(value, nameof(C1Schedule.ShowTitle), "Set ShowTitle");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool ShowAllDayArea
            {
                get => Schedule.ShowAllDayArea;
                set
                {
                    if (Schedule.ShowAllDayArea != value)
                    {
                        _designer.SetPropertyValue(value, nameof(C1Schedule.ShowAllDayArea), "Set ShowAllDayArea");
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool ShowReminderForm
            {
                get => Schedule.ShowReminderForm;
                set
                {
                    // Unlike the setters above, this one and the later plain setters write without
                    // first comparing values, and they do not refresh the panel, so none of them
                    // changes which items are listed.
                    _designer.SetPropertyValue(value, nameof(C1Schedule.ShowReminderForm), "Set ShowReminderForm");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool ShowContextMenu
            {
                get => Schedule.ShowContextMenu;
                set
                {
                    _designer.SetPropertyValue(value, nameof(C1Schedule.ShowContextMenu), "Set ShowContextMenu");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool ShowAppointmentToolTip
            {
                get => Schedule.ShowAppointmentToolTip;
                set
                {
                    _designer.SetPropertyValue(value, nameof(C1Schedule.ShowAppointmentToolTip), "Set ShowAppointmentToolTip");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public string Title
            {
                // Proxies the theme's TitleText rather than a property of the schedule.
                get => Schedule.Theme.TitleText;
                set
                {
                    if (Schedule.Theme.TitleText != value)
                    {
                        // The target is the theme object; DirtyTheme then also reports the theme
                        // definition as changed.
                        _designer.SetPropertyValue(Schedule.Theme, value, nameof(ScheduleTheme.TitleText), "Set Theme TitleText");
                        DirtyTheme();
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            /// <summary>
            /// The editor is named by string, as for Theme.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [Editor("C1.Win.Design.FlagEditor, C1.Win.6.Design", typeof(UITypeEditor))]
            public EditOptions EditOptions
            {
                get => Schedule.EditOptions;
                set
                {
                    _designer.SetPropertyValue(value, nameof(Schedule.EditOptions), "Set EditOptions");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public ScheduleViewEnum ViewType
            {
                get => Schedule.ViewType;
                set
                {
                    _designer.SetPropertyValue(value, nameof(Schedule.ViewType), "Set ViewType");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public WeekViewStyleEnum WeekViewStyle
            {
                get => Schedule.WeekViewStyle;
                set
                {
                    _designer.SetPropertyValue(value, nameof(Schedule.WeekViewStyle), "Set WeekViewStyle");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public TimeLineStyleEnum TimeLineStyle
            {
                get => Schedule.TimeLineStyle;
                set
                {
                    _designer.SetPropertyValue(value, nameof(Schedule.TimeLineStyle), "Set TimeLineStyle");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool ShowWorkTimeOnly
            {
                get => Schedule.ShowWorkTimeOnly;
                set
                {
                    _designer.SetPropertyValue(value, nameof(Schedule.ShowWorkTimeOnly), "Set ShowWorkTimeOnly");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(C1.Schedule.TimeScaleEnumConverter))]
            public C1.Schedule.TimeScaleEnum TimeInterval
            {
                // Proxies a CalendarInfo setting; the TypeConverter attribute controls how the
                // enum values are shown and parsed in the panel.
                get => Schedule.CalendarInfo.TimeInterval;
                set
                {
                    // Targeting CalendarInfo sends the write to that object's TimeInterval rather
                    // than to the schedule.
                    _designer.SetPropertyValue(Schedule.CalendarInfo, value, nameof(Schedule.CalendarInfo.TimeInterval), "Set CalendarInfo TimeInterval");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            [TypeConverter(typeof(C1.Schedule.DayOfWeekConverter))]
            public DayOfWeek WeekStart
            {
                get => Schedule.CalendarInfo.WeekStart;
                set
                {
                    // Targets CalendarInfo in the same way as TimeInterval.
                    _designer.SetPropertyValue(Schedule.CalendarInfo, value, nameof(Schedule.CalendarInfo.WeekStart), "Set CalendarInfo WeekStart");
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public Font BaseFont
            {
                // Reads Font on Theme.Common through the designer's property descriptor instead of
                // reading the property directly.
                get => (Font)_designer.GetProperty(Schedule.Theme.Common, nameof(Schedule.Theme.Common.Font)).GetValue(Schedule.Theme.Common);
                set
                {
                    // The comparison uses Theme.Common.Font, while the write below goes to a
                    // property named "BaseFont" on Schedule.Theme, taken from this proxy's own
                    // name.
                    if (Schedule.Theme.Common.Font != value)
                    {
                        _designer.SetPropertyValue(Schedule.Theme, value, nameof(BaseFont), "Set Theme BaseFont");
                        // Because the font is part of the theme, DirtyTheme reports the theme
                        // definition as changed and repaints the control.
                        DirtyTheme();
                        _designerActionUIService?.Refresh(Schedule);
                    }
                }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void RestoreDefaults()
            {
                // Passing null as the member in the changing and changed notifications signals
                // that any part of the component may have changed.
                _designer.RaiseComponentChanging(null);
                // ClearThemes is called on the ScheduleTheme type itself, not on this schedule's
                // theme instance, and it runs before the visual style is reset.
                ScheduleTheme.ClearThemes();
                Schedule.ResetVisualStyle();
                _designer.RaiseComponentChanged(null);
                // The refresh re-evaluates the BaseFont and Title conditions, which both depend on
                // the visual style that was just reset.
                _designerActionUIService?.Refresh(Schedule);
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SetAppointmentMappings()
            {
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SetCategoryMappings()
            {
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SetOwnerMappings()
            {
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SetContactMappings()
            {
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SetLabelMappings()
            {
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SetResourceMappings()
            {
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void SetStatusMappings()
            {
            }
        }
    }
}
