/*
 * Registers designer metadata for the scheduler assembly's types in one hook, keyed by type name
 * strings. Internal building blocks are passed to the base class helpers NoBrowsable, Part and
 * BasicBlendOnly. The two main controls get their designer features: C1Calendar gets its context
 * menu and suggested-action panel, and C1Scheduler gets SchedulerMenuActionsProvider and
 * C1SchedulerDefaults. The tables from the three metadata classes are added last.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using MTD = Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using BELVIVAN;
using System.Windows.Controls;

namespace BELVIVAN.Schedule.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			NoBrowsable("BindingTargetsBridge");
			// The open generic name PropertyBridge<> is hidden from the toolbox directly through
			// Builder with ToolboxBrowsableAttribute.No. The NoBrowsable call that follows handles
			// the plain name.
			Builder.AddCustomAttributes("PropertyBridge<>", new Attribute[] { ToolboxBrowsableAttribute.No });
			NoBrowsable("PropertyBridge");
			NoBrowsable("ValidationErrorIndicator");

			BasicBlendOnly("AutoDistributionGrid");
			NoBrowsable("CoverElementChunk");
			NoBrowsable("CoverElementsPane");
			NoBrowsable("NestedPropertySetter");
			NoBrowsable("RecChoiceControl");
			NoBrowsable("VisualIntervalPresenter");
			Part("AppointmentsCoverPane");
			Part("C1SchedulerPresenter");
			Part("VisualIntervalGroupsPresenter");
			Part("VisualIntervalsPresenter");
			Part("TimeRuler");
			Part("TimeRulerHelper");
			BasicBlendOnly("AppointmentWrapPanel");
			BasicBlendOnly("EditAppointmentControl");
			BasicBlendOnly("ShowRemindersControl");

			Main("C1Calendar");

			// The calendar is registered under two names. The menu feature uses the short name
			// here, while the suggested-action and documentation attributes use the
			// namespace-qualified name through Builder.
			AddCustomAttributes("C1Calendar",
					 new FeatureAttribute(typeof(CalendarMenuActionsProvider)));

			//SuggestedActionProvider
			Builder.AddCustomAttributes("BELVIVAN.Schedule.C1Calendar", new Attribute[] { new FeatureAttribute(typeof(CalendarSuggestedActionProvider)) });

			//Documentation
			Builder.AddCustomAttributes("BELVIVAN.Schedule.C1Calendar", new DocumentationAttribute("https://docs.example/wpf/online-scheduler/Using_the_Calendar_Control.html"));

			NoBrowsable("C1CalendarItem");
			NoBrowsable("MonthSlotPresenter");
			NoBrowsable("DaySlotPresenter");
			NoBrowsable("DayOfWeekSlotPresenter");
			NoBrowsable("WeekNumberSlotPresenter");
			Part("C1CalendarPresenter");
			Part("DaysOfWeekPresenter");
			Part("WeekNumbersPresenter");
			Part("C1CalendarItemPresenter");
			Part("ShiftingCanvas");
			BasicBlendOnly("PilePanel");
			BasicBlendOnly("EditCollectionControl");
			BasicBlendOnly("EditRecurrenceControl");
			BasicBlendOnly("SelectFromListScene");

			Main("C1Scheduler");
			AddCustomAttributes("C1Scheduler",
				new FeatureAttribute(typeof(SchedulerMenuActionsProvider)));

			// C1SchedulerDefaults supplies the 480 by 400 starting size when a scheduler is
			// placed.
			AddCustomAttributes("C1Scheduler",
				new FeatureAttribute(typeof(C1SchedulerDefaults)));

			Builder.AddTable(new SchedulerMetadata().CreateTable());
			Builder.AddTable(new CalendarHelperMetadata().CreateTable());
			Builder.AddTable(new CalendarMetadata().CreateTable());
		}
	}
}
