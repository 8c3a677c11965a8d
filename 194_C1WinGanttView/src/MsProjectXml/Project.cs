using C1.Win.GanttView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Task = C1.Win.GanttView.Task;

namespace MsProjectXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://schemas.microsoft.com/project")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.microsoft.com/project", IsNullable=false)]
    public class Project : INotifyPropertyChanged {
        
        private string saveVersionField;
        
        private string uIDField;
        
        private string nameField;
        
        private string titleField;
        
        private string subjectField;
        
        private string categoryField;
        
        private string companyField;
        
        private string managerField;
        
        private string authorField;
        
        private System.DateTime creationDateField;

        private bool creationDateFieldSpecified;

        private string revisionField;
        
        private System.DateTime lastSavedField;

        private bool lastSavedFieldSpecified;

        private bool scheduleFromStartField;
        
        private System.DateTime startDateField;

        private bool startDateFieldSpecified;

        private System.DateTime finishDateField;

        private bool finishDateFieldSpecified;

        private ProjectFYStartDate fYStartDateField;

        private bool fYStartDateFieldSpecified;

        private string criticalSlackLimitField;
        
        private string currencyDigitsField;
        
        private string currencySymbolField;
        
        private string currencyCodeField;
        
        private ProjectCurrencySymbolPosition currencySymbolPositionField;

        private bool currencySymbolPositionFieldSpecified;

        private string calendarUIDField;
        
        private System.DateTime defaultStartTimeField;

        private bool defaultStartTimeFieldSpecified;

        private System.DateTime defaultFinishTimeField;

        private bool defaultFinishTimeFieldSpecified;

        private string minutesPerDayField;
        
        private string minutesPerWeekField;
        
        private string daysPerMonthField;
        
        private ProjectDefaultTaskType defaultTaskTypeField;
        
        private ProjectDefaultFixedCostAccrual defaultFixedCostAccrualField;

        private bool defaultFixedCostAccrualFieldSpecified;

        private float defaultStandardRateField;

        private bool defaultStandardRateFieldSpecified;

        private float defaultOvertimeRateField;

        private bool defaultOvertimeRateFieldSpecified;

        private ProjectDurationFormat durationFormatField;

        private bool durationFormatFieldSpecified;

        private ProjectWorkFormat workFormatField;

        private bool workFormatFieldSpecified;

        private bool editableActualCostsField;
        
        private bool honorConstraintsField;
        
        private ProjectEarnedValueMethod earnedValueMethodField;

        private bool earnedValueMethodFieldSpecified;

        private bool insertedProjectsLikeSummaryField;
        
        private bool multipleCriticalPathsField;
        
        private bool newTasksEffortDrivenField;
        
        private bool newTasksEstimatedField;
        
        private bool splitsInProgressTasksField;
        
        private bool spreadActualCostField;
        
        private bool spreadPercentCompleteField;
        
        private bool taskUpdatesResourceField;

        private bool taskUpdatesResourceFieldSpecified;

        private bool fiscalYearStartField;

        private bool fiscalYearStartFieldSpecified;

        private ProjectWeekStartDay weekStartDayField;

        private bool weekStartDayFieldSpecified;

        private bool moveCompletedEndsBackField;
        
        private bool moveRemainingStartsBackField;
        
        private bool moveRemainingStartsForwardField;
        
        private bool moveCompletedEndsForwardField;
        
        private ProjectBaselineForEarnedValue baselineForEarnedValueField;

        private bool baselineForEarnedValueFieldSpecified;

        private bool autoAddNewResourcesAndTasksField;
        
        private System.DateTime statusDateField;

        private bool statusDateFieldSpecified;

        private System.DateTime currentDateField;

        private bool currentDateFieldSpecified;

        private bool microsoftProjectServerURLField;

        private bool microsoftProjectServerURLFieldSpecified;

        private bool autolinkField;

        private bool autolinkFieldSpecified;

        private ProjectNewTaskStartDate newTaskStartDateField;

        private bool newTaskStartDateFieldSpecified;

        private ProjectDefaultTaskEVMethod defaultTaskEVMethodField;

        private bool defaultTaskEVMethodFieldSpecified;

        private bool projectExternallyEditedField;

        private bool projectExternallyEditedFieldSpecified;

        private System.DateTime extendedCreationDateField;

        private bool extendedCreationDateFieldSpecified;

        private bool actualsInSyncField;

        private bool actualsInSyncFieldSpecified;

        private bool removeFilePropertiesField;

        private bool removeFilePropertiesFieldSpecified;

        private bool adminProjectField;

        private bool adminProjectFieldSpecified;

        private string baslineCalendarField;
        
        private bool newTasksAreManualField;

        private bool newTasksAreManualFieldSpecified;

        private bool updateManuallyScheduledTasksWhenEditingLinksField;

        private bool updateManuallyScheduledTasksWhenEditingLinksFieldSpecified;

        private bool keepTaskOnNearestWorkingTimeWhenMadeAutoScheduledField;

        private bool keepTaskOnNearestWorkingTimeWhenMadeAutoScheduledFieldSpecified;

        private ProjectOutlineCode[] outlineCodesField;
        
        private ProjectWBSMasks wBSMasksField;
        
        private ProjectExtendedAttribute[] extendedAttributesField;
        
        private ProjectCalendar[] calendarsField;
        
        private ProjectTask[] tasksField;
        
        private ProjectResource[] resourcesField;
        
        private ProjectAssignment[] assignmentsField;
        private RenvaLin _view;
        private Dictionary<PropertyDescriptor, string> _customFields = new Dictionary<PropertyDescriptor, string>();
        public Project() {
            this.scheduleFromStartField = true;
            this.defaultTaskTypeField = ProjectDefaultTaskType.Item1;
            this.editableActualCostsField = false;
            this.honorConstraintsField = true;
            this.insertedProjectsLikeSummaryField = true;
            this.multipleCriticalPathsField = false;
            this.newTasksEffortDrivenField = true;
            this.newTasksEstimatedField = true;
            this.splitsInProgressTasksField = true;
            this.spreadActualCostField = true;
            this.spreadPercentCompleteField = false;
            this.moveCompletedEndsBackField = false;
            this.moveRemainingStartsBackField = false;
            this.moveRemainingStartsForwardField = false;
            this.moveCompletedEndsForwardField = false;
            this.autoAddNewResourcesAndTasksField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string SaveVersion {
            get {
                return this.saveVersionField;
            }
            set {
                this.saveVersionField = value;
                this.RaisePropertyChanged("SaveVersion");
            }
        }
        
        public string UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
                this.RaisePropertyChanged("UID");
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
                this.RaisePropertyChanged("Title");
            }
        }
        
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
                this.RaisePropertyChanged("Subject");
            }
        }
        
        public string Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
                this.RaisePropertyChanged("Category");
            }
        }
        
        public string Company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
                this.RaisePropertyChanged("Company");
            }
        }
        
        public string Manager {
            get {
                return this.managerField;
            }
            set {
                this.managerField = value;
                this.RaisePropertyChanged("Manager");
            }
        }
        
        public string Author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
                this.RaisePropertyChanged("Author");
            }
        }
        
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
                this.RaisePropertyChanged("CreationDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreationDateSpecified {
            get {
                return this.creationDateFieldSpecified;
            }
            set {
                this.creationDateFieldSpecified = value;
                this.RaisePropertyChanged("CreationDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
                this.RaisePropertyChanged("Revision");
            }
        }
        
        public System.DateTime LastSaved {
            get {
                return this.lastSavedField;
            }
            set {
                this.lastSavedField = value;
                this.RaisePropertyChanged("LastSaved");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastSavedSpecified {
            get {
                return this.lastSavedFieldSpecified;
            }
            set {
                this.lastSavedFieldSpecified = value;
                this.RaisePropertyChanged("LastSavedSpecified");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ScheduleFromStart {
            get {
                return this.scheduleFromStartField;
            }
            set {
                this.scheduleFromStartField = value;
                this.RaisePropertyChanged("ScheduleFromStart");
            }
        }
        
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
                this.RaisePropertyChanged("StartDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartDateSpecified {
            get {
                return this.startDateFieldSpecified;
            }
            set {
                this.startDateFieldSpecified = value;
                this.RaisePropertyChanged("StartDateSpecified");
            }
        }
        
        public System.DateTime FinishDate {
            get {
                return this.finishDateField;
            }
            set {
                this.finishDateField = value;
                this.RaisePropertyChanged("FinishDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishDateSpecified {
            get {
                return this.finishDateFieldSpecified;
            }
            set {
                this.finishDateFieldSpecified = value;
                this.RaisePropertyChanged("FinishDateSpecified");
            }
        }
        
        public ProjectFYStartDate FYStartDate {
            get {
                return this.fYStartDateField;
            }
            set {
                this.fYStartDateField = value;
                this.RaisePropertyChanged("FYStartDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FYStartDateSpecified {
            get {
                return this.fYStartDateFieldSpecified;
            }
            set {
                this.fYStartDateFieldSpecified = value;
                this.RaisePropertyChanged("FYStartDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string CriticalSlackLimit {
            get {
                return this.criticalSlackLimitField;
            }
            set {
                this.criticalSlackLimitField = value;
                this.RaisePropertyChanged("CriticalSlackLimit");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string CurrencyDigits {
            get {
                return this.currencyDigitsField;
            }
            set {
                this.currencyDigitsField = value;
                this.RaisePropertyChanged("CurrencyDigits");
            }
        }
        
        public string CurrencySymbol {
            get {
                return this.currencySymbolField;
            }
            set {
                this.currencySymbolField = value;
                this.RaisePropertyChanged("CurrencySymbol");
            }
        }
        
        public string CurrencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
                this.RaisePropertyChanged("CurrencyCode");
            }
        }
        
        public ProjectCurrencySymbolPosition CurrencySymbolPosition {
            get {
                return this.currencySymbolPositionField;
            }
            set {
                this.currencySymbolPositionField = value;
                this.RaisePropertyChanged("CurrencySymbolPosition");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencySymbolPositionSpecified {
            get {
                return this.currencySymbolPositionFieldSpecified;
            }
            set {
                this.currencySymbolPositionFieldSpecified = value;
                this.RaisePropertyChanged("CurrencySymbolPositionSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string CalendarUID {
            get {
                return this.calendarUIDField;
            }
            set {
                this.calendarUIDField = value;
                this.RaisePropertyChanged("CalendarUID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime DefaultStartTime {
            get {
                return this.defaultStartTimeField;
            }
            set {
                this.defaultStartTimeField = value;
                this.RaisePropertyChanged("DefaultStartTime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultStartTimeSpecified {
            get {
                return this.defaultStartTimeFieldSpecified;
            }
            set {
                this.defaultStartTimeFieldSpecified = value;
                this.RaisePropertyChanged("DefaultStartTimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime DefaultFinishTime {
            get {
                return this.defaultFinishTimeField;
            }
            set {
                this.defaultFinishTimeField = value;
                this.RaisePropertyChanged("DefaultFinishTime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultFinishTimeSpecified {
            get {
                return this.defaultFinishTimeFieldSpecified;
            }
            set {
                this.defaultFinishTimeFieldSpecified = value;
                this.RaisePropertyChanged("DefaultFinishTimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MinutesPerDay {
            get {
                return this.minutesPerDayField;
            }
            set {
                this.minutesPerDayField = value;
                this.RaisePropertyChanged("MinutesPerDay");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MinutesPerWeek {
            get {
                return this.minutesPerWeekField;
            }
            set {
                this.minutesPerWeekField = value;
                this.RaisePropertyChanged("MinutesPerWeek");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string DaysPerMonth {
            get {
                return this.daysPerMonthField;
            }
            set {
                this.daysPerMonthField = value;
                this.RaisePropertyChanged("DaysPerMonth");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(ProjectDefaultTaskType.Item1)]
        public ProjectDefaultTaskType DefaultTaskType {
            get {
                return this.defaultTaskTypeField;
            }
            set {
                this.defaultTaskTypeField = value;
                this.RaisePropertyChanged("DefaultTaskType");
            }
        }
        
        public ProjectDefaultFixedCostAccrual DefaultFixedCostAccrual {
            get {
                return this.defaultFixedCostAccrualField;
            }
            set {
                this.defaultFixedCostAccrualField = value;
                this.RaisePropertyChanged("DefaultFixedCostAccrual");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultFixedCostAccrualSpecified {
            get {
                return this.defaultFixedCostAccrualFieldSpecified;
            }
            set {
                this.defaultFixedCostAccrualFieldSpecified = value;
                this.RaisePropertyChanged("DefaultFixedCostAccrualSpecified");
            }
        }
        
        public float DefaultStandardRate {
            get {
                return this.defaultStandardRateField;
            }
            set {
                this.defaultStandardRateField = value;
                this.RaisePropertyChanged("DefaultStandardRate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultStandardRateSpecified {
            get {
                return this.defaultStandardRateFieldSpecified;
            }
            set {
                this.defaultStandardRateFieldSpecified = value;
                this.RaisePropertyChanged("DefaultStandardRateSpecified");
            }
        }
        
        public float DefaultOvertimeRate {
            get {
                return this.defaultOvertimeRateField;
            }
            set {
                this.defaultOvertimeRateField = value;
                this.RaisePropertyChanged("DefaultOvertimeRate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultOvertimeRateSpecified {
            get {
                return this.defaultOvertimeRateFieldSpecified;
            }
            set {
                this.defaultOvertimeRateFieldSpecified = value;
                this.RaisePropertyChanged("DefaultOvertimeRateSpecified");
            }
        }
        
        public ProjectDurationFormat DurationFormat {
            get {
                return this.durationFormatField;
            }
            set {
                this.durationFormatField = value;
                this.RaisePropertyChanged("DurationFormat");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DurationFormatSpecified {
            get {
                return this.durationFormatFieldSpecified;
            }
            set {
                this.durationFormatFieldSpecified = value;
                this.RaisePropertyChanged("DurationFormatSpecified");
            }
        }
        
        public ProjectWorkFormat WorkFormat {
            get {
                return this.workFormatField;
            }
            set {
                this.workFormatField = value;
                this.RaisePropertyChanged("WorkFormat");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkFormatSpecified {
            get {
                return this.workFormatFieldSpecified;
            }
            set {
                this.workFormatFieldSpecified = value;
                this.RaisePropertyChanged("WorkFormatSpecified");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EditableActualCosts {
            get {
                return this.editableActualCostsField;
            }
            set {
                this.editableActualCostsField = value;
                this.RaisePropertyChanged("EditableActualCosts");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HonorConstraints {
            get {
                return this.honorConstraintsField;
            }
            set {
                this.honorConstraintsField = value;
                this.RaisePropertyChanged("HonorConstraints");
            }
        }
        
        public ProjectEarnedValueMethod EarnedValueMethod {
            get {
                return this.earnedValueMethodField;
            }
            set {
                this.earnedValueMethodField = value;
                this.RaisePropertyChanged("EarnedValueMethod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarnedValueMethodSpecified {
            get {
                return this.earnedValueMethodFieldSpecified;
            }
            set {
                this.earnedValueMethodFieldSpecified = value;
                this.RaisePropertyChanged("EarnedValueMethodSpecified");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool InsertedProjectsLikeSummary {
            get {
                return this.insertedProjectsLikeSummaryField;
            }
            set {
                this.insertedProjectsLikeSummaryField = value;
                this.RaisePropertyChanged("InsertedProjectsLikeSummary");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MultipleCriticalPaths {
            get {
                return this.multipleCriticalPathsField;
            }
            set {
                this.multipleCriticalPathsField = value;
                this.RaisePropertyChanged("MultipleCriticalPaths");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool NewTasksEffortDriven {
            get {
                return this.newTasksEffortDrivenField;
            }
            set {
                this.newTasksEffortDrivenField = value;
                this.RaisePropertyChanged("NewTasksEffortDriven");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool NewTasksEstimated {
            get {
                return this.newTasksEstimatedField;
            }
            set {
                this.newTasksEstimatedField = value;
                this.RaisePropertyChanged("NewTasksEstimated");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool SplitsInProgressTasks {
            get {
                return this.splitsInProgressTasksField;
            }
            set {
                this.splitsInProgressTasksField = value;
                this.RaisePropertyChanged("SplitsInProgressTasks");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool SpreadActualCost {
            get {
                return this.spreadActualCostField;
            }
            set {
                this.spreadActualCostField = value;
                this.RaisePropertyChanged("SpreadActualCost");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SpreadPercentComplete {
            get {
                return this.spreadPercentCompleteField;
            }
            set {
                this.spreadPercentCompleteField = value;
                this.RaisePropertyChanged("SpreadPercentComplete");
            }
        }
        
        public bool TaskUpdatesResource {
            get {
                return this.taskUpdatesResourceField;
            }
            set {
                this.taskUpdatesResourceField = value;
                this.RaisePropertyChanged("TaskUpdatesResource");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaskUpdatesResourceSpecified {
            get {
                return this.taskUpdatesResourceFieldSpecified;
            }
            set {
                this.taskUpdatesResourceFieldSpecified = value;
                this.RaisePropertyChanged("TaskUpdatesResourceSpecified");
            }
        }
        
        public bool FiscalYearStart {
            get {
                return this.fiscalYearStartField;
            }
            set {
                this.fiscalYearStartField = value;
                this.RaisePropertyChanged("FiscalYearStart");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FiscalYearStartSpecified {
            get {
                return this.fiscalYearStartFieldSpecified;
            }
            set {
                this.fiscalYearStartFieldSpecified = value;
                this.RaisePropertyChanged("FiscalYearStartSpecified");
            }
        }
        
        public ProjectWeekStartDay WeekStartDay {
            get {
                return this.weekStartDayField;
            }
            set {
                this.weekStartDayField = value;
                this.RaisePropertyChanged("WeekStartDay");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeekStartDaySpecified {
            get {
                return this.weekStartDayFieldSpecified;
            }
            set {
                this.weekStartDayFieldSpecified = value;
                this.RaisePropertyChanged("WeekStartDaySpecified");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveCompletedEndsBack {
            get {
                return this.moveCompletedEndsBackField;
            }
            set {
                this.moveCompletedEndsBackField = value;
                this.RaisePropertyChanged("MoveCompletedEndsBack");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveRemainingStartsBack {
            get {
                return this.moveRemainingStartsBackField;
            }
            set {
                this.moveRemainingStartsBackField = value;
                this.RaisePropertyChanged("MoveRemainingStartsBack");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveRemainingStartsForward {
            get {
                return this.moveRemainingStartsForwardField;
            }
            set {
                this.moveRemainingStartsForwardField = value;
                this.RaisePropertyChanged("MoveRemainingStartsForward");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveCompletedEndsForward {
            get {
                return this.moveCompletedEndsForwardField;
            }
            set {
                this.moveCompletedEndsForwardField = value;
                this.RaisePropertyChanged("MoveCompletedEndsForward");
            }
        }
        
        public ProjectBaselineForEarnedValue BaselineForEarnedValue {
            get {
                return this.baselineForEarnedValueField;
            }
            set {
                this.baselineForEarnedValueField = value;
                this.RaisePropertyChanged("BaselineForEarnedValue");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BaselineForEarnedValueSpecified {
            get {
                return this.baselineForEarnedValueFieldSpecified;
            }
            set {
                this.baselineForEarnedValueFieldSpecified = value;
                this.RaisePropertyChanged("BaselineForEarnedValueSpecified");
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AutoAddNewResourcesAndTasks {
            get {
                return this.autoAddNewResourcesAndTasksField;
            }
            set {
                this.autoAddNewResourcesAndTasksField = value;
                this.RaisePropertyChanged("AutoAddNewResourcesAndTasks");
            }
        }
        
        public System.DateTime StatusDate {
            get {
                return this.statusDateField;
            }
            set {
                this.statusDateField = value;
                this.RaisePropertyChanged("StatusDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusDateSpecified {
            get {
                return this.statusDateFieldSpecified;
            }
            set {
                this.statusDateFieldSpecified = value;
                this.RaisePropertyChanged("StatusDateSpecified");
            }
        }
        
        public System.DateTime CurrentDate {
            get {
                return this.currentDateField;
            }
            set {
                this.currentDateField = value;
                this.RaisePropertyChanged("CurrentDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentDateSpecified {
            get {
                return this.currentDateFieldSpecified;
            }
            set {
                this.currentDateFieldSpecified = value;
                this.RaisePropertyChanged("CurrentDateSpecified");
            }
        }
        
        public bool MicrosoftProjectServerURL {
            get {
                return this.microsoftProjectServerURLField;
            }
            set {
                this.microsoftProjectServerURLField = value;
                this.RaisePropertyChanged("MicrosoftProjectServerURL");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MicrosoftProjectServerURLSpecified {
            get {
                return this.microsoftProjectServerURLFieldSpecified;
            }
            set {
                this.microsoftProjectServerURLFieldSpecified = value;
                this.RaisePropertyChanged("MicrosoftProjectServerURLSpecified");
            }
        }
        
        public bool Autolink {
            get {
                return this.autolinkField;
            }
            set {
                this.autolinkField = value;
                this.RaisePropertyChanged("Autolink");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutolinkSpecified {
            get {
                return this.autolinkFieldSpecified;
            }
            set {
                this.autolinkFieldSpecified = value;
                this.RaisePropertyChanged("AutolinkSpecified");
            }
        }
        
        public ProjectNewTaskStartDate NewTaskStartDate {
            get {
                return this.newTaskStartDateField;
            }
            set {
                this.newTaskStartDateField = value;
                this.RaisePropertyChanged("NewTaskStartDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NewTaskStartDateSpecified {
            get {
                return this.newTaskStartDateFieldSpecified;
            }
            set {
                this.newTaskStartDateFieldSpecified = value;
                this.RaisePropertyChanged("NewTaskStartDateSpecified");
            }
        }
        
        public ProjectDefaultTaskEVMethod DefaultTaskEVMethod {
            get {
                return this.defaultTaskEVMethodField;
            }
            set {
                this.defaultTaskEVMethodField = value;
                this.RaisePropertyChanged("DefaultTaskEVMethod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultTaskEVMethodSpecified {
            get {
                return this.defaultTaskEVMethodFieldSpecified;
            }
            set {
                this.defaultTaskEVMethodFieldSpecified = value;
                this.RaisePropertyChanged("DefaultTaskEVMethodSpecified");
            }
        }
        
        public bool ProjectExternallyEdited {
            get {
                return this.projectExternallyEditedField;
            }
            set {
                this.projectExternallyEditedField = value;
                this.RaisePropertyChanged("ProjectExternallyEdited");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProjectExternallyEditedSpecified {
            get {
                return this.projectExternallyEditedFieldSpecified;
            }
            set {
                this.projectExternallyEditedFieldSpecified = value;
                this.RaisePropertyChanged("ProjectExternallyEditedSpecified");
            }
        }
        
        public System.DateTime ExtendedCreationDate {
            get {
                return this.extendedCreationDateField;
            }
            set {
                this.extendedCreationDateField = value;
                this.RaisePropertyChanged("ExtendedCreationDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExtendedCreationDateSpecified {
            get {
                return this.extendedCreationDateFieldSpecified;
            }
            set {
                this.extendedCreationDateFieldSpecified = value;
                this.RaisePropertyChanged("ExtendedCreationDateSpecified");
            }
        }
        
        public bool ActualsInSync {
            get {
                return this.actualsInSyncField;
            }
            set {
                this.actualsInSyncField = value;
                this.RaisePropertyChanged("ActualsInSync");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualsInSyncSpecified {
            get {
                return this.actualsInSyncFieldSpecified;
            }
            set {
                this.actualsInSyncFieldSpecified = value;
                this.RaisePropertyChanged("ActualsInSyncSpecified");
            }
        }
        
        public bool RemoveFileProperties {
            get {
                return this.removeFilePropertiesField;
            }
            set {
                this.removeFilePropertiesField = value;
                this.RaisePropertyChanged("RemoveFileProperties");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemoveFilePropertiesSpecified {
            get {
                return this.removeFilePropertiesFieldSpecified;
            }
            set {
                this.removeFilePropertiesFieldSpecified = value;
                this.RaisePropertyChanged("RemoveFilePropertiesSpecified");
            }
        }
        
        public bool AdminProject {
            get {
                return this.adminProjectField;
            }
            set {
                this.adminProjectField = value;
                this.RaisePropertyChanged("AdminProject");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdminProjectSpecified {
            get {
                return this.adminProjectFieldSpecified;
            }
            set {
                this.adminProjectFieldSpecified = value;
                this.RaisePropertyChanged("AdminProjectSpecified");
            }
        }
        
        public string BaslineCalendar {
            get {
                return this.baslineCalendarField;
            }
            set {
                this.baslineCalendarField = value;
                this.RaisePropertyChanged("BaslineCalendar");
            }
        }
        
        public bool NewTasksAreManual {
            get {
                return this.newTasksAreManualField;
            }
            set {
                this.newTasksAreManualField = value;
                this.RaisePropertyChanged("NewTasksAreManual");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NewTasksAreManualSpecified {
            get {
                return this.newTasksAreManualFieldSpecified;
            }
            set {
                this.newTasksAreManualFieldSpecified = value;
                this.RaisePropertyChanged("NewTasksAreManualSpecified");
            }
        }
        
        public bool UpdateManuallyScheduledTasksWhenEditingLinks {
            get {
                return this.updateManuallyScheduledTasksWhenEditingLinksField;
            }
            set {
                this.updateManuallyScheduledTasksWhenEditingLinksField = value;
                this.RaisePropertyChanged("UpdateManuallyScheduledTasksWhenEditingLinks");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UpdateManuallyScheduledTasksWhenEditingLinksSpecified {
            get {
                return this.updateManuallyScheduledTasksWhenEditingLinksFieldSpecified;
            }
            set {
                this.updateManuallyScheduledTasksWhenEditingLinksFieldSpecified = value;
                this.RaisePropertyChanged("UpdateManuallyScheduledTasksWhenEditingLinksSpecified");
            }
        }
        
        public bool KeepTaskOnNearestWorkingTimeWhenMadeAutoScheduled {
            get {
                return this.keepTaskOnNearestWorkingTimeWhenMadeAutoScheduledField;
            }
            set {
                this.keepTaskOnNearestWorkingTimeWhenMadeAutoScheduledField = value;
                this.RaisePropertyChanged("KeepTaskOnNearestWorkingTimeWhenMadeAutoScheduled");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeepTaskOnNearestWorkingTimeWhenMadeAutoScheduledSpecified {
            get {
                return this.keepTaskOnNearestWorkingTimeWhenMadeAutoScheduledFieldSpecified;
            }
            set {
                this.keepTaskOnNearestWorkingTimeWhenMadeAutoScheduledFieldSpecified = value;
                this.RaisePropertyChanged("KeepTaskOnNearestWorkingTimeWhenMadeAutoScheduledSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("OutlineCode", IsNullable=false)]
        public ProjectOutlineCode[] OutlineCodes {
            get {
                return this.outlineCodesField;
            }
            set {
                this.outlineCodesField = value;
                this.RaisePropertyChanged("OutlineCodes");
            }
        }
        
        public ProjectWBSMasks WBSMasks {
            get {
                return this.wBSMasksField;
            }
            set {
                this.wBSMasksField = value;
                this.RaisePropertyChanged("WBSMasks");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ExtendedAttribute", IsNullable=false)]
        public ProjectExtendedAttribute[] ExtendedAttributes {
            get {
                return this.extendedAttributesField;
            }
            set {
                this.extendedAttributesField = value;
                this.RaisePropertyChanged("ExtendedAttributes");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Calendar", IsNullable=false)]
        public ProjectCalendar[] Calendars {
            get {
                return this.calendarsField;
            }
            set {
                this.calendarsField = value;
                this.RaisePropertyChanged("Calendars");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Task", IsNullable=false)]
        public ProjectTask[] Tasks {
            get {
                return this.tasksField;
            }
            set {
                this.tasksField = value;
                this.RaisePropertyChanged("Tasks");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Resource", IsNullable=false)]
        public ProjectResource[] Resources {
            get {
                return this.resourcesField;
            }
            set {
                this.resourcesField = value;
                this.RaisePropertyChanged("Resources");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Assignment", IsNullable=false)]
        public ProjectAssignment[] Assignments {
            get {
                return this.assignmentsField;
            }
            set {
                this.assignmentsField = value;
                this.RaisePropertyChanged("Assignments");
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? handler = PropertyChanged;
            if ((handler != null)) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void HandlePropertyChanged(INotifyPropertyChanged obj) {
            obj.PropertyChanged += (sender, e) => {
                if(e.PropertyName.EndsWith("Specified")) { return; }

                var prop = TypeDescriptor.GetProperties(sender!)[e.PropertyName + "Specified"];
                if(prop != null) {
                    prop.SetValue(sender, true);
                }
            };
        }
        internal PredecessorType ConvertFromMsProjectTaskPredecessorLinkType(ProjectTaskPredecessorLinkType type) {
            return type switch {
                ProjectTaskPredecessorLinkType.Item0 => PredecessorType.FinishToFinish,
                ProjectTaskPredecessorLinkType.Item1 => PredecessorType.FinishToStart,
                ProjectTaskPredecessorLinkType.Item2 => PredecessorType.StartToFinish,
                ProjectTaskPredecessorLinkType.Item3 => PredecessorType.StartToStart,
                _ => PredecessorType.StartToStart
            };
        }
        internal ProjectTaskPredecessorLinkType ConvertToMsProjectTaskPredecessorLinkType(PredecessorType type) {
            return type switch {
                PredecessorType.FinishToFinish => ProjectTaskPredecessorLinkType.Item0,
                PredecessorType.FinishToStart => ProjectTaskPredecessorLinkType.Item1,
                PredecessorType.StartToFinish => ProjectTaskPredecessorLinkType.Item2,
                PredecessorType.StartToStart => ProjectTaskPredecessorLinkType.Item3,
                _ => ProjectTaskPredecessorLinkType.Item1,
            };
        }
        internal DurationUnits ConvertFromMsProjectDurationFormat(ProjectDurationFormat fmt) {
            return fmt switch {
                ProjectDurationFormat.Item3 or ProjectDurationFormat.Item4
                                            or ProjectDurationFormat.Item35 or ProjectDurationFormat.Item36 => DurationUnits.Minutes,
                ProjectDurationFormat.Item5 or ProjectDurationFormat.Item6
                                            or ProjectDurationFormat.Item37 or ProjectDurationFormat.Item38 => DurationUnits.Hours,
                ProjectDurationFormat.Item9 or ProjectDurationFormat.Item10
                                            or ProjectDurationFormat.Item41 or ProjectDurationFormat.Item42 => DurationUnits.Weeks,
                ProjectDurationFormat.Item11 or ProjectDurationFormat.Item12
                                            or ProjectDurationFormat.Item43 or ProjectDurationFormat.Item44 => DurationUnits.Months,
                _ => DurationUnits.Days,
            };
        }
        internal ProjectTaskDurationFormat ConvertToMsProjectDurationFormat(DurationUnits units) {
            return units switch {
                DurationUnits.Weeks => ProjectTaskDurationFormat.Item9,
                DurationUnits.Days => ProjectTaskDurationFormat.Item7,
                DurationUnits.Hours => ProjectTaskDurationFormat.Item5,
                DurationUnits.Minutes => ProjectTaskDurationFormat.Item3,
                _ => ProjectTaskDurationFormat.Item11,
            };
        }
        internal void AssignTimes(WorkingTimes times, ProjectCalendarWeekDay prDW) {
            if (times is DayWorkingTimes) {
                (times as DayWorkingTimes)!.DayTimesKind = prDW.DayWorking ? DayTimesKind.CustomWorkingTime : DayTimesKind.NonworkingTime;
            }
            if (!prDW.DayWorking)
                return;

            TimeInterval[] intervals = new TimeInterval[] { times.Interval_1, times.Interval_2, times.Interval_3, times.Interval_4, times.Interval_5 };
            for (int i = 0; i < 5; ++i) {
                if (i < prDW.WorkingTimes.Items.Length) {
                    intervals[i].Empty = false;
                    intervals[i].From = prDW.WorkingTimes.Items[i].FromTime;
                    intervals[i].To = prDW.WorkingTimes.Items[i].ToTime;
                } else {
                    intervals[i].Empty = true;
                }
            }
        }
        internal void AssignPrTimes(WorkingTimes times, ProjectCalendarWeekDay prDW, int dow) {
            if (times is DayWorkingTimes) {
                DayWorkingTimes wt = times as DayWorkingTimes;
                if (wt!.DayTimesKind == DayTimesKind.NonworkingTime) {
                    prDW.DayWorking = false;
                    return;
                } else if (wt!.DayTimesKind == DayTimesKind.DefaultWorkingTime) {
                    WeekDays wd = Util.DayIndexToWeekDays(dow);
                    if ((_view.Schedule.DefaultDaysOff & wd) == wd) {
                        prDW.DayWorking = false;
                        return;
                    } else {
                        AssignPrTimes(_view.Schedule.DefaultWorkingTimes, prDW, dow);
                        return;
                    }
                }
            }
            prDW.DayWorking = times.IsWorkingTime();
            TimeInterval[] intervals = new TimeInterval[] { times.Interval_1, times.Interval_2, times.Interval_3, times.Interval_4, times.Interval_5 };
            var lst = new List<ProjectCalendarWeekDayWorkingTimesWorkingTime>();
            for (int i = 0; i < 5; ++i) {
                if (!intervals[i].Empty) {
                    ProjectCalendarWeekDayWorkingTimesWorkingTime wt = new ProjectCalendarWeekDayWorkingTimesWorkingTime();
                    HandlePropertyChanged(wt);
                    wt.FromTime = DateTime.SpecifyKind(intervals[i].From, DateTimeKind.Unspecified);
                    wt.ToTime = DateTime.SpecifyKind(intervals[i].To, DateTimeKind.Unspecified);
                    lst.Add(wt);
                }
            }
            prDW.WorkingTimes = new ProjectCalendarWeekDayWorkingTimes();
            prDW.WorkingTimes.Items = lst.ToArray();
        }
        internal void AssignTimes(CalendarException? times, ProjectCalendarExceptionWorkingTimes? workingTimes) {
            if (workingTimes == null)
                return;
            
            TimeInterval[] intervals = new TimeInterval[] { times!.Interval_1, times!.Interval_2, times!.Interval_3, times!.Interval_4, times!.Interval_5 };
            for (int i = 0; i < 5; ++i) {
                if (i < workingTimes.Items.Length) {
                    intervals[i].Empty = false;
                    intervals[i].From = workingTimes.Items[i].FromTime;
                    intervals[i].To = workingTimes.Items[i].ToTime;
                } else {
                    intervals[i].Empty = true;
                }
            }
        }
        internal void AssignPrTimes(CalendarException times, ProjectCalendarExceptionWorkingTimes? workingTimes) {
            if(workingTimes == null)
                return;
            TimeInterval[] intervals = new TimeInterval[] { times!.Interval_1, times!.Interval_2, times!.Interval_3, times!.Interval_4, times!.Interval_5 };
            var lst = new List<ProjectCalendarExceptionWorkingTimesWorkingTime>();
            for (int i = 0; i < 5; ++i) {
                if (!intervals[i].Empty) {
                    ProjectCalendarExceptionWorkingTimesWorkingTime wt = new ProjectCalendarExceptionWorkingTimesWorkingTime();
                    HandlePropertyChanged(wt);
                    wt.FromTime = DateTime.SpecifyKind(intervals[i].From,DateTimeKind.Unspecified);
                    wt.ToTime = DateTime.SpecifyKind(intervals[i].To, DateTimeKind.Unspecified);
                    lst.Add(wt);
                }
            }
            workingTimes.Items = lst.ToArray();
        }
        internal void AssignWorkWeek(BaseWorkWeek workWeek, ProjectCalendarWeekDay[]? prWeekDays) {
            if (prWeekDays == null)
                return;
            foreach (var prd in prWeekDays) {
                switch(prd.DayType) {
                    case ProjectCalendarWeekDayDayType.Item1: AssignTimes(workWeek.SundayTimes, prd); break;
                    case ProjectCalendarWeekDayDayType.Item2: AssignTimes(workWeek.MondayTimes, prd); break;
                    case ProjectCalendarWeekDayDayType.Item3: AssignTimes(workWeek.TuesdayTimes, prd); break;
                    case ProjectCalendarWeekDayDayType.Item4: AssignTimes(workWeek.WednesdayTimes, prd); break;
                    case ProjectCalendarWeekDayDayType.Item5: AssignTimes(workWeek.ThursdayTimes, prd); break;
                    case ProjectCalendarWeekDayDayType.Item6: AssignTimes(workWeek.FridayTimes, prd); break;
                    case ProjectCalendarWeekDayDayType.Item7: AssignTimes(workWeek.SaturdayTimes, prd); break;
                }
            }
        }

        internal void AssignPrWorkWeek(BaseWorkWeek workWeek, ProjectCalendarWeekDay[] prWeekDays) {
            if (prWeekDays == null)
                return;
            DayWorkingTimes[] times = new DayWorkingTimes[] {
                workWeek.SundayTimes, workWeek.MondayTimes, workWeek.TuesdayTimes, workWeek.WednesdayTimes,
                workWeek.ThursdayTimes, workWeek.FridayTimes, workWeek.SaturdayTimes
            };
            for(int i=0; i<7; i++) {
                AssignPrTimes(times[i], prWeekDays[i], i);
            }
        }
        internal ConstraintType ConvertFromMsProjectConstraintType(ProjectTaskConstraintType prConstraintType) {
            return prConstraintType switch {
                ProjectTaskConstraintType.Item0 or ProjectTaskConstraintType.Item1 => ConstraintType.Default,
                ProjectTaskConstraintType.Item2 => ConstraintType.MustStartOn,
                ProjectTaskConstraintType.Item3 => ConstraintType.MustFinishOn,
                ProjectTaskConstraintType.Item4 => ConstraintType.StartNoEarlierThan,
                ProjectTaskConstraintType.Item5 => ConstraintType.StartNoLaterThan,
                ProjectTaskConstraintType.Item6 => ConstraintType.FinishNoEarlierThan,
                _ => ConstraintType.FinishNoLaterThan,
            };
        }
        internal ProjectTaskConstraintType ConvertToMsProjectConstraintType(ConstraintType constraintType) {
            return constraintType switch {
                ConstraintType.MustFinishOn => ProjectTaskConstraintType.Item3,
                ConstraintType.MustStartOn => ProjectTaskConstraintType.Item2,
                ConstraintType.FinishNoEarlierThan => ProjectTaskConstraintType.Item6,
                ConstraintType.StartNoLaterThan => ProjectTaskConstraintType.Item5,
                ConstraintType.StartNoEarlierThan => ProjectTaskConstraintType.Item4,
                ConstraintType.Default => ProjectTaskConstraintType.Item0,
                _ => ProjectTaskConstraintType.Item7,
            };
        }
        internal void ImportCalendarExceptions(CalendarExceptionCollection excColl, ProjectCalendarException[]? prExcs) {
            excColl.Clear();
            if (prExcs != null) {
                foreach (ProjectCalendarException prExc in prExcs) {
                    var calExc = new CalendarException();
                    calExc.Name = prExc.Name;
                    calExc.Workday = prExc.DayWorking;
                    calExc.StartDate = prExc.TimePeriod.FromDate;
                    calExc.FinishDate = prExc.TimePeriod.ToDate;
                    calExc.NumberOfOccurrences = int.Parse(prExc.Occurrences);
                    AssignTimes(calExc, prExc.WorkingTimes);
                    if (!string.IsNullOrEmpty(prExc.DaysOfWeek)) {
                        calExc.RecurrencePattern.WeekDays = (WeekDays)int.Parse(prExc.DaysOfWeek);
                    }
                    if (!string.IsNullOrEmpty(prExc.MonthDay)) {
                        calExc.RecurrencePattern.DayOfMonth = int.Parse(prExc.MonthDay);
                    }
                    if(!string.IsNullOrEmpty(prExc.Period)) {
                        int num = int.Parse(prExc.Period);
                        if(prExc.Type == ProjectCalendarExceptionType.Item4) {
                            if(num <= 12) {
                                calExc.RecurrencePattern.MonthOfYear = num;
                            }
                        }else if(prExc.Type == ProjectCalendarExceptionType.Item6) {
                            if(num <= 5) {
                                calExc.RecurrencePattern.WeekOfMonth = (WeekOfMonth)num;
                            }
                        }
                    }
                    excColl.Add(calExc);
                }
            }
        }
        internal void ExportPrCalendarExceptions(CalendarExceptionCollection excColl, List<ProjectCalendarException> prExcs) {
            foreach (var ce in excColl) {
                ProjectCalendarException prExc = new ProjectCalendarException();
                HandlePropertyChanged(prExc);
                prExc.Name = ce.Name;
                prExc.DayWorking = ce.Workday;
                prExc.TimePeriod = new ProjectCalendarExceptionTimePeriod();
                HandlePropertyChanged(prExc.TimePeriod);
                prExc.TimePeriod.FromDate = DateTime.SpecifyKind(ce.StartDate, DateTimeKind.Unspecified);
                prExc.TimePeriod.ToDate = DateTime.SpecifyKind(ce.FinishDate, DateTimeKind.Unspecified);
                prExc.EnteredByOccurrences = ce.LimitedBy == ExceptionLimitedBy.NumberOfOccurrences;
                prExc.Occurrences = ce.NumberOfOccurrences.ToString();
                prExc.WorkingTimes = new ProjectCalendarExceptionWorkingTimes();
                HandlePropertyChanged(prExc.WorkingTimes);
                AssignPrTimes(ce, prExc.WorkingTimes);
                prExc.Type = ProjectCalendarExceptionType.Item1;
                prExcs.Add(prExc);
            }
        }
        internal static void ImportFromMsProjectXml(string fileName, RenvaLin view, bool roundToDurationUnit = true) {
            System.Xml.Serialization.XmlSerializer Msserializer = new System.Xml.Serialization.XmlSerializer(typeof(Project));
            var xmlReader = System.Xml.XmlReader.Create(fileName);
            Project Msproject = (Project)Msserializer.Deserialize(xmlReader);
            xmlReader.Close();

            view.BeginUpdate();
            view.TaskModel.SuspendTaskModel();

            view.ScheduleFrom = Msproject.ScheduleFromStart ? ScheduleFrom.ProjectStartDate : ScheduleFrom.ProjectFinishDate;
            view.StartDate = Msproject.StartDate;
            view.FinishDate = Msproject.FinishDate;
            view.FirstMonthOfFY = (FirstMonthOfFY)(Msproject.FYStartDate + 1);
            view.UseStartingYearForFY = Msproject.FiscalYearStart;
            view.CultureInfo.DateTimeFormat.FirstDayOfWeek = (DayOfWeek)Msproject.WeekStartDay;
            view.HoursPerDay = double.Parse(Msproject.MinutesPerDay) / 60;
            view.HoursPerWeek = double.Parse(Msproject.MinutesPerWeek) / 60;
            view.DaysPerMonth = int.Parse(Msproject.DaysPerMonth);
            view.Tasks.Clear();
            view.Resources.Clear();
            view.CustomCalendars.Clear();

            if(Msproject.Calendars != null) {
                foreach(var pc in Msproject.Calendars) {
                    if(pc.UID == Msproject.CalendarUID) {
                        Msproject.AssignTimes(view.Schedule.DefaultWorkingTimes, pc.WeekDays[1]);
                        Msproject.AssignWorkWeek(view.DefaultWorkWeek, pc.WeekDays);
                        Msproject.ImportCalendarExceptions(view.CalendarExceptions, pc.Exceptions);
                    } else {
                        var rc = new CustomCalendar();
                        rc.Name = pc.Name;
                        rc.ID = int.Parse(pc.UID);
                        if(pc.WeekDays != null) {
                            var ww = new WorkWeek();
                            ww.Name = "(Default)";
                            ww.StartDate = view.Project.StartDate.AddMonths(-1);
                            ww.FinishDate = view.Project.FinishDate.AddMonths(1);
                            Msproject.AssignWorkWeek(ww, pc.WeekDays);
                            rc.WorkWeeks.Add(ww);
                        }
                        if(pc.WorkWeeks != null) {
                            foreach(var pww in pc.WorkWeeks) {
                                var ww = new WorkWeek();
                                ww.Name = pww.Name;
                                ww.StartDate = pww.TimePeriod.FromDate;
                                ww.FinishDate = pww.TimePeriod.ToDate;
                                Msproject.AssignWorkWeek(ww, pww.WeekDays);
                                rc.WorkWeeks.Add(ww);
                            }
                        }
                        Msproject.ImportCalendarExceptions(rc.CalendarExceptions, pc.Exceptions);
                        view.Schedule.CustomCalendars.Add(rc);
                    }
                }
            }
            if(Msproject.Resources != null) {
                foreach(var pr in Msproject.Resources) {
                    var res = new C1.Win.GanttView.Resource();
                    res.ID = int.Parse(pr.UID);
                    res.Name = pr.Name;
                    res.Cost = pr.Cost;
                    switch (pr.Type) {
                        case ProjectResourceType.Item0: res.ResourceType = C1.Win.GanttView.ResourceType.Material; break;
                        case ProjectResourceType.Item1: res.ResourceType = C1.Win.GanttView.ResourceType.Work; break;
                        default: res.ResourceType = C1.Win.GanttView.ResourceType.NA; break;
                    }
                    if(pr.IsCostResource) {
                        res.ResourceType = C1.Win.GanttView.ResourceType.Cost;
                    }
                    view.Resources.Add(res);
                }
            }
            {   // add custom fields and clear old ones before activating the task model
                for(int i=0; i<view.Columns.Count; ) {
                    if(view.Columns[i] is CustomFieldColumn)
                        view.Columns.RemoveAt(i);
                    else i++;
                }
                if(Msproject.ExtendedAttributes != null) {
                    foreach(var ea in Msproject.ExtendedAttributes) {
                        var cf = new CustomFieldColumn();
                        cf.ID = int.Parse(ea.FieldID);
                        string name = ea.FieldName;
                        cf.Name = name;
                        cf.Caption = string.IsNullOrEmpty(ea.Alias) ? name : ea.Alias;
                        if(name.StartsWith("Cost") || name.StartsWith("Number ")) {
                            cf.DataType = typeof(double);
                        } else if(name.StartsWith("Duration")) {
                            cf.DataType = typeof(long);
                        }else if(name.StartsWith("Date") || name.StartsWith("Start") || name.StartsWith("Finish")) {
                            cf.DataType = typeof(DateTime);
                        }else if(name.StartsWith("Flag")) {
                            cf.DataType = typeof(bool);
                        } else {
                            cf.DataType = typeof(string);
                        }
                        view.Columns.Add(cf);
                    }
                }
            }
            Boolean first = true;
            int level = 1;
            Dictionary<int, Task> lastRows = new Dictionary<int, Task>();
            lastRows[1] = view.ProjectSummary;
            foreach(var pt in Msproject.Tasks) {
                if(first) { // the default one
                    first = false;
                    continue;
                }
                var tsk = new Task();
                view.Tasks.Add(tsk);
                if(!pt.IsNull) {
                    tsk.ID = int.Parse(pt.UID);
                    tsk.Mode = pt.Manual ? TaskMode.Manual : TaskMode.Auto;
                    tsk.Name = pt.Name ?? "";
                    tsk.DurationUnits = Msproject.ConvertFromMsProjectDurationFormat((ProjectDurationFormat)pt.DurationFormat);
                    if (pt.StartText != "") {
                        tsk.Start = roundToDurationUnit ? tsk.RoundToNearestUnit(pt.Start, tsk.DurationUnits) : pt.Start;
                        tsk.Finish = roundToDurationUnit ? tsk.RoundToNearestUnit(pt.Finish, tsk.DurationUnits) : pt.Finish;
                    }
                    if ("NaN".Equals(pt.Duration)) {
                        tsk.Duration = double.NaN;
                    } else {
                        var ts = System.Xml.XmlConvert.ToTimeSpan(pt.Duration);
                        tsk.Duration = Util.ConvertDuration(view.Schedule, ts.TotalMinutes,
                            DurationUnits.Minutes, tsk.DurationUnits);
                    }
                    if(pt.ActiveSpecified) {
                        tsk.Inactive = !pt.Active;
                    }
                    tsk.Notes = pt.Notes;
                    int ol = int.Parse(pt.OutlineLevel);
                    if(level != ol) {
                        if(level < ol) {
                            lastRows[ol] = view.Tasks[view.Tasks.Count - 2];
                        }
                        level = ol;
                    }
                    if (!ReferenceEquals(tsk.OutlineParent, lastRows[level])) {
                        tsk.OutlineParent.RemoveChild(tsk);
                        lastRows[level]?.AdoptChild(tsk);
                    }
                    
                    tsk.Summary = pt.Summary;
                    if(!string.IsNullOrEmpty(pt.CalendarUID)) {
                        tsk.CalendarID = int.Parse(pt.CalendarUID);
                    }
                    if(pt.DeadlineSpecified) {
                        tsk.Deadline = pt.Deadline;
                    }
                    tsk.ConstraintType = Msproject.ConvertFromMsProjectConstraintType(pt.ConstraintType);
                    if(pt.ConstraintDateSpecified) {
                        tsk.ConstraintDate = pt.ConstraintDate;
                    }
                    if (tsk.ConstraintType == ConstraintType.Default && tsk.Mode == TaskMode.Auto && !tsk.Summary) {
                        if (view.ScheduleFrom == ScheduleFrom.ProjectStartDate && tsk.Start != null && tsk.Start != pt.ConstraintDate) {
                            tsk.ConstraintType = ConstraintType.StartNoEarlierThan;
                            tsk.ConstraintDate = tsk.Start;
                        } else if (view.ScheduleFrom == ScheduleFrom.ProjectFinishDate && tsk.Finish != null && tsk.Finish != pt.ConstraintDate) {
                            tsk.ConstraintType = ConstraintType.StartNoLaterThan;
                            tsk.ConstraintDate = tsk.Finish;
                        }
                    }
                    tsk.HideBar = pt.HideBar;
                    tsk.PercentComplete = double.Parse(pt.PercentComplete) / 100.0;
                    if(pt.PredecessorLink != null) {
                        foreach(var pl in pt.PredecessorLink) {
                            double lag = double.Parse(pl.LinkLag) / 10; // tenths of minutes
                            double lag_days = Util.ConvertDuration(view.Schedule, lag, DurationUnits.Minutes, DurationUnits.Days);
                            var pred = new Predecessor(
                                int.Parse(pl.PredecessorUID), Msproject.ConvertFromMsProjectTaskPredecessorLinkType(pl.Type), lag_days);
                            tsk.Predecessors.Add(pred);
                        }
                    }
                    foreach(var pa in Msproject.Assignments) {
                        int rid = int.Parse(pa.ResourceUID);
                        if(pa.TaskUID == pt.UID) {
                            if(rid != -65535) { // not a null assignment
                                var rf = new ResourceRef();
                                rf.ResourceID = rid;
                                tsk.ResourceRefs.Add(rf);
                                if(rf.Resource?.ResourceType == ResourceType.Cost) {
                                    rf.Amount = (double)pa.Cost / 100.0;
                                } else {
                                    rf.Amount = pa.Units;
                                }
                            }
                            if(pa.TimephasedData != null) {
                                List<double> durations = new List<double>();
                                double weDuration = 0;
                                double wnDuration = 0;
                                bool wasWeek = true;
                                foreach(var tp in pa.TimephasedData) {
                                    if(tp.Type == TimephasedDataTypeType.Item0) {
                                        var dr = string.IsNullOrEmpty(tp.Value) ? new TimeSpan(0) : System.Xml.XmlConvert.ToTimeSpan(tp.Value);
                                        double d = Util.GetDuration(tsk.Calendar, view.Schedule, tsk.DurationUnits, tp.Start, tp.Finish);
                                        if (dr == TimeSpan.Zero && view.Schedule.ContainsWorkingTime(tp.Start, tp.Finish) && d != 0) {
                                            if (wasWeek && weDuration != 0) {
                                                durations.Add(weDuration);
                                                weDuration = 0;
                                            }
                                            wnDuration += d;
                                            wasWeek = false;
                                        } else if (dr != TimeSpan.Zero) {
                                            if (!wasWeek && wnDuration != 0) {
                                                durations.Add(wnDuration);
                                                wnDuration = 0;
                                            }
                                            weDuration += d;
                                            wasWeek = true;
                                        }
                                    }
                                }
                                if(weDuration != 0) {
                                    durations.Add(weDuration);
                                }
                                if(durations.Count > 1 && !tsk.Summary) {
                                    tsk.SplitTask(durations.ToArray());
                                }
                            }
                        }
                    }
                    // custom fields
                    if(pt.ExtendedAttribute != null) {
                        foreach(var ea in pt.ExtendedAttribute) {
                            int id = int.Parse(ea.FieldID);
                            foreach(var col in view.Columns) {
                                if(col is CustomFieldColumn && (col as CustomFieldColumn)!.PropertyDescriptor != null && col.ID == id) {
                                    var cf = col as CustomFieldColumn;
                                    var pd = cf!.PropertyDescriptor;
                                    object? value = null;
                                    if(cf.DataType == typeof(bool)) {
                                        value = (ea.Value == "1" ? true : false);
                                    } else if(cf.DataType == typeof(long)) {
                                        value = System.Xml.XmlConvert.ToTimeSpan(ea.Value).TotalMinutes;
                                    } else {
                                        value = TypeDescriptor.GetConverter(cf.DataType!).ConvertFrom(ea.Value!);
                                        if (cf.Name!.StartsWith("Cost")) {
                                            value = (double)value! / 100.0;
                                        }
                                    }
                                    pd!.SetValue(tsk, value);
                                    break;
                                }
                            }
                        }
                    }
                }                
            }
            view.EndUpdate();
            view.TaskModel.ResumeTaskModel();
            view.RefreshTaskModel();
        }
        private class AlterXmlWriter : System.Xml.XmlTextWriter {
            private string? _currName;
            private List<Type> _types = new List<Type>();
            private List<string> _props = new List<string>();
            public AlterXmlWriter(string filename, System.Text.Encoding encoding) : base(filename, encoding) {
                ScanForBoolProps(typeof(Project));
                Formatting = System.Xml.Formatting.Indented;
            }
            private void ScanForBoolProps(Type type) {
                if (_types!.Contains(type))
                    return;
                _types.Add(type);
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(type)) {
                    if (!pd.Name.EndsWith("Specified")) {
                        if (pd.PropertyType == typeof(bool)) {
                            _props.Add(pd.Name);
                        } else {
                            Type? elType = pd.PropertyType.GetElementType();
                            if (elType != null) {
                                ScanForBoolProps(elType);
                            }
                            ScanForBoolProps(pd.PropertyType);
                        }
                    }
                }
            }
            public override void WriteValue(bool value) {
                base.WriteValue(value ? 1 : 0);
            }
            public override void WriteRaw(string data) {
                if (_currName != null && _props!.Contains(_currName)) {
                    base.WriteValue(data == "true" ? "1" : "0");
                }else {
                    base.WriteValue(data);
                }
                _currName = null;
            }
            public override void WriteStartElement(string prefix, string localName, string ns) {
                _currName = localName;
                base.WriteStartElement(prefix, localName, ns);
            }
        }
        
        internal static void ExportToMsProjectXml(string fileName, C1.Win.GanttView.RenvaLin view) {
            var oldSchedulePriority = view.SchedulePriority;
            view.SchedulePriority = SchedulePriority.Duration;
            view.Project.RescheduleTasks();
            var msserializer = new System.Xml.Serialization.XmlSerializer(typeof(Project));
            var prj = new MsProjectXml.Project();
            prj.ExportToMsProjectXml(view);
            var xw = new AlterXmlWriter(fileName, System.Text.Encoding.UTF8);
            msserializer.Serialize(xw, prj);
            xw.Close();
            view.SchedulePriority = oldSchedulePriority;
        }

        private void ExportToMsProjectXml(C1.Win.GanttView.RenvaLin view) {
            _view = view;
            HandlePropertyChanged(this);
            WorkingTimes defWT = view.Schedule.DefaultWorkingTimes;
            TimeInterval[] intervals = new TimeInterval[] { defWT.Interval_1, defWT.Interval_2, defWT.Interval_3, defWT.Interval_4, defWT.Interval_5 };
            DateTime minFrom = DateTime.MaxValue;
            DateTime maxTo = DateTime.MinValue;
            foreach(var ti in intervals) {
                if(!ti.Empty) {
                    if (ti.From < minFrom) minFrom = ti.From;
                    if (ti.To > maxTo) maxTo = ti.To;
                }
            }
            DefaultStartTime = minFrom;
            DefaultFinishTime = maxTo;

            ScheduleFromStart = view.ScheduleFrom == ScheduleFrom.ProjectStartDate;
            StartDate = view.Project.GetProjectStartDate();
            FinishDate = view.Project.GetProjectFinishDate();
            FYStartDate = (ProjectFYStartDate)((int)view.FirstMonthOfFY - 1);
            FiscalYearStart = view.UseStartingYearForFY;
            WeekStartDay = (ProjectWeekStartDay)view.CultureInfo.DateTimeFormat.FirstDayOfWeek;
            MinutesPerDay = (view.HoursPerDay * 60).ToString();
            MinutesPerWeek = (view.HoursPerWeek * 60).ToString();
            int dpm = view.DaysPerMonth; DaysPerMonth = dpm.ToString();
            CalendarUID = "1";
            var lstCalendars = new List<MsProjectXml.ProjectCalendar>();
            var pc = new ProjectCalendar();
            HandlePropertyChanged(pc);
            pc.UID = "1";
            pc.Name = "Standard";
            pc.IsBaseCalendar = true;
            pc.BaseCalendarUID = "-1";
            pc.WeekDays = CreatePrWeekDays();
            AssignPrWorkWeek(view.DefaultWorkWeek, pc.WeekDays);
            var lstExceptions = new List<MsProjectXml.ProjectCalendarException>();
            ExportPrCalendarExceptions(view.CalendarExceptions, lstExceptions);
            pc.Exceptions = lstExceptions.ToArray();
            lstCalendars.Add(pc);
            var calIds = new Hashtable();
            var taskIds = new Hashtable();
            var resIds = new Hashtable();
            int curId = 1; int ucId = 2;
            foreach (var uc in view.Schedule.CustomCalendars) {
                pc = new ProjectCalendar();
                HandlePropertyChanged(pc);
                pc.Name = uc.Name;
                pc.UID = ucId++.ToString();
                calIds.Add(uc.ID, pc.UID);
                pc.IsBaseCalendar = true;
                pc.BaseCalendarUID = "-1";
                pc.WeekDays = CreatePrWeekDays();
                AssignPrWorkWeek(view.DefaultWorkWeek, pc.WeekDays);
                var lstWorkWeeks = new List<MsProjectXml.ProjectCalendarWorkWeek>();
                foreach (var uww in uc.WorkWeeks) {
                    var pww = new MsProjectXml.ProjectCalendarWorkWeek();
                    HandlePropertyChanged(pww);
                    pww.Name = uww.Name;
                    pww.TimePeriod = new ProjectCalendarWorkWeekTimePeriod();
                    HandlePropertyChanged(pww.TimePeriod);
                    pww.TimePeriod.FromDate = DateTime.SpecifyKind(uww.StartDate, DateTimeKind.Unspecified);
                    pww.TimePeriod.ToDate = DateTime.SpecifyKind(uww.FinishDate, DateTimeKind.Unspecified);
                    pww.WeekDays = CreatePrWeekDays();
                    AssignPrWorkWeek(uww, pww.WeekDays);
                    lstWorkWeeks.Add(pww);
                }
                pc.WorkWeeks = lstWorkWeeks.ToArray();
                lstExceptions.Clear();
                ExportPrCalendarExceptions(uc.CalendarExceptions, lstExceptions);
                pc.Exceptions = lstExceptions.ToArray();
                lstCalendars.Add(pc);
            }
            Calendars = lstCalendars.ToArray();
            var lstResources = new List<MsProjectXml.ProjectResource>();
            int rid = 0;
            foreach (var res in view.Resources) {
                var pr = new MsProjectXml.ProjectResource();
                HandlePropertyChanged(pr);
                pr.UID = (++rid).ToString();
                resIds.Add(res.ID, pr.UID);
                pr.Name = res.Name;
                pr.Cost = res.Cost;
                pr.Type = res.ResourceType == ResourceType.Work ? ProjectResourceType.Item1 : ProjectResourceType.Item0;
                pr.MaxUnits = 1.0f;
                pr.IsCostResource = res.ResourceType == ResourceType.Cost;
                lstResources.Add(pr);
            }
            Resources = lstResources.ToArray();
            var lstEas = new List<MsProjectXml.ProjectExtendedAttribute>();
            foreach (var extCol in view.Columns) {
                if (extCol is CustomFieldColumn) {
                    var cf = extCol as CustomFieldColumn;
                    var ea = new ProjectExtendedAttribute();
                    HandlePropertyChanged(ea);
                    ea.FieldName = cf!.Name;
                    ea.Alias = string.IsNullOrEmpty(cf.Caption) ? cf.Name : cf.Caption;
                    ea.FieldID = IsNumericType(cf.DataType!) ? "188743767" : (cf.DataType == typeof(bool) ? "188743752" : (cf.DataType == typeof(DateTime) ? "188743945" : "188743731"));
                    _customFields![cf.PropertyDescriptor!] = ea.FieldID; // save field id for tasks
                    lstEas.Add(ea);
                }
            }
            ExtendedAttributes = lstEas.ToArray();
            var lstAssignments = new List<MsProjectXml.ProjectAssignment>();
            var lstTasks = new List<MsProjectXml.ProjectTask>();
            for(int i = 0; i < view.Tasks.Count; i++) {
                taskIds.Add(view.Tasks[i].ID, (i+1).ToString());
            }
            var tTasks = new List<Task>(view.Tasks);
            tTasks.Insert(0, view.ProjectSummary);
            for (int ti = 0; ti < tTasks.Count; ti++) {
                var tsk = tTasks[ti];
                var msprt = new MsProjectXml.ProjectTask();
                lstTasks.Add(msprt);
                string tuid = ti.ToString();
                msprt.UID = tuid;
                msprt.ID = tuid;
                HandlePropertyChanged(msprt);
                msprt.Type = ProjectTaskType.Item0;
                msprt.IsNull = !tsk.Initialized;
                if (!msprt.IsNull) {
                    msprt.WBS = tuid;
                    msprt.Priority = "500";
                    msprt.Critical = tsk.Start != null || tsk.Finish != null;
                    if(!msprt.Critical) {
                        msprt.StartText = "";
                        msprt.FinishText = "";
                    }
                    msprt.FixedCostAccrual = ProjectTaskFixedCostAccrual.Item3;
                    msprt.Manual = tsk.Mode == TaskMode.Manual;
                    msprt.Name = tsk.Name!;
                    msprt.DurationFormat = ConvertToMsProjectDurationFormat(tsk.DurationUnits);
                    if (tsk.Start != null) {
                        DateTime dt = tsk.Start.Value;
                        if (dt.Date == dt)
                            dt = dt.Add(minFrom.TimeOfDay);
                        if (tsk.PercentComplete > 0) {
                            msprt.ActualStart = dt;
                        }
                        msprt.ManualStart = dt;
                        msprt.Start = dt;
                        msprt.EarlyStart = dt;
                        msprt.LateStart = dt;
                    }
                    if (tsk.Finish != null) {
                        DateTime dt = tsk.Finish.Value;
                        if (dt.Date == dt)
                            dt = dt.AddDays(-1).Add(maxTo.TimeOfDay);
                        msprt.ManualFinish = dt;
                        msprt.Finish = dt;
                        msprt.EarlyFinish = dt;
                        msprt.LateFinish = dt;
                    }
                    double duration = Util.ConvertDuration(view.Schedule, tsk.Duration,
                        tsk.DurationUnits, DurationUnits.Minutes);
                    string durationString = GetDurationString(duration);
                    msprt.Duration = durationString;
                    msprt.ManualDuration = durationString;
                    msprt.RemainingDuration = durationString;
                    msprt.Active = !tsk.Inactive;
                    if(!string.IsNullOrEmpty(tsk.Notes)) {
                        msprt.Notes = tsk.Notes;
                    }
                    msprt.OutlineLevel = tsk.OutlineLevel.ToString();
                    msprt.Summary = tsk.Summary;
                    msprt.CalendarUID = (string?)calIds[tsk.CalendarID];
                    if(tsk.Deadline != null)
                        msprt.Deadline = tsk.Deadline.Value;
                    msprt.ConstraintType = ConvertToMsProjectConstraintType(tsk.ConstraintType);
                    if (tsk.ConstraintDate != null) {
                        msprt.ConstraintDate = tsk.ConstraintDate.Value;
                    }
                    msprt.HideBar = tsk.HideBar;
                    double percentComplete = Math.Round(tsk.PercentComplete * 100);
                    msprt.PercentComplete = percentComplete.ToString();
                    msprt.PercentWorkComplete = msprt.PercentComplete;
                    msprt.PhysicalPercentComplete = "0";
                    msprt.Work = msprt.Duration;
                    double workActual = duration * tsk.PercentComplete;
                    if (tsk.PercentComplete > 0) {
                        msprt.ActualWork = GetDurationString(workActual);
                    }
                    msprt.RemainingWork = GetDurationString(duration - workActual);
                    var lstPreds = new List<ProjectTaskPredecessorLink>();
                    foreach(var pred in tsk.Predecessors) {
                        if(pred.PredecessorTaskID != -1) {
                            var pl = new ProjectTaskPredecessorLink();
                            HandlePropertyChanged(pl);
                            pl.PredecessorUID = taskIds[pred.PredecessorTaskID]!.ToString();
                            pl.Type = ConvertToMsProjectTaskPredecessorLinkType(pred.PredecessorType);
                            double lag = Util.ConvertDuration(view.Schedule,
                                pred.Lag, DurationUnits.Days, DurationUnits.Minutes);
                            pl.LinkLag = (lag * 10).ToString();
                            lstPreds.Add(pl);
                        }
                    }
                    msprt.PredecessorLink = lstPreds.ToArray();
                    if (tsk.Start != null || tsk.Finish != null) {
                        lstAssignments.Add(FillAssignment(null, tsk, msprt, resIds, taskIds, curId++));
                        foreach (var rr in tsk.ResourceRefs) {
                            lstAssignments.Add(FillAssignment(rr, tsk, msprt, resIds, taskIds, curId++));
                        }
                    }
                    if(_customFields!.Count > 0) {
                        var lstEav = new List<ProjectTaskExtendedAttribute>();
                        foreach(var pd in _customFields) {
                            object? currValue = pd.Key.GetValue(tsk);
                            if(currValue != null) {
                                var eav = new ProjectTaskExtendedAttribute();
                                HandlePropertyChanged(eav);
                                eav.FieldID = pd.Value;
                                eav.Value = (currValue.ToString()??"").Replace(",", ".");
                                lstEav.Add(eav);
                            }
                        }
                        if(lstEav.Count > 0)
                            msprt.ExtendedAttribute = lstEav.ToArray();
                    }
                }
            }
            Tasks = lstTasks.ToArray();
            Assignments = lstAssignments.ToArray();
        }
        private ProjectAssignment FillAssignment(ResourceRef? resRef, Task task, ProjectTask prTask, 
            Hashtable resIds, Hashtable taskIds, int id) {
            var pa = new ProjectAssignment();
            HandlePropertyChanged(pa);
            string tid = (string)taskIds[task.ID]!;
            pa.UID = id.ToString();
            pa.TaskUID = tid;
            if(task.Mode == TaskMode.Auto) {
                pa.WorkContour = ProjectAssignmentWorkContour.Item8;
            }
            var lstTPD = new List<TimephasedDataType>();
            if (task.Parts != null && task.Parts.Count > 0) {
                for(int i = 0; i < task.Parts.PartDates.Count-1; i++) {
                    var tpd = new TimephasedDataType();
                    HandlePropertyChanged(tpd);
                    tpd.UID = id.ToString();
                    tpd.Start = i == 0 ? prTask.Start : task.Parts.PartDates[i];
                    tpd.Finish = i + 1 < task.Parts.PartDates.Count - 1 ? 
                        task.Parts.PartDates[i+1] : prTask.Finish;
                    tpd.Type = TimephasedDataTypeType.Item1;
                    tpd.Unit = TimephasedDataTypeUnit.Item2;
                    double val = i % 2 == 0 ? Util.GetDuration(task.Calendar, _view!.Schedule,
                        DurationUnits.Minutes, tpd.Start, tpd.Finish) : 0;
                    tpd.Value = GetDurationString(val);
                    lstTPD.Add(tpd);
                }
            }
            pa.TimephasedData = lstTPD.ToArray();
            if (resRef != null) {
                pa.ResourceUID = resIds[resRef.ResourceID]!.ToString();
                if (resRef.Resource!.ResourceType == ResourceType.Cost) {
                    pa.Cost = (decimal)(resRef.Amount * 100);
                } else {
                    pa.Units = (float)resRef.Amount;
                }
            } else {
                pa.ResourceUID = "-65535";
            }
            if(prTask.StartSpecified)
                pa.Start = prTask.Start;
            if(prTask.FinishSpecified)
                pa.Finish = prTask.Finish;
            if(prTask.StartSpecified && task.PercentComplete > 0) {
                pa.ActualStart = prTask.Start;
                pa.ActualWork = prTask.ActualWork;
            }
            pa.Work = prTask.Duration;
            pa.RemainingWork = prTask.RemainingWork;
            if (resRef == null || resRef.Resource!.ResourceType == ResourceType.Cost)
                pa.Units = 1.0f;
            pa.PercentWorkComplete = prTask.PercentWorkComplete;
            return pa;
        }
        private string GetDurationString(double minutes) {
            if (Double.IsNaN(minutes)) {
                return "NaN";
            }
            var ts = new TimeSpan(0,(int)minutes,0);
            return string.Format("PT{0}H{1}M0S", Math.Truncate(ts.TotalHours), ts.Minutes);
        }
        private ProjectCalendarWeekDay[] CreatePrWeekDays() {
            var prd = new ProjectCalendarWeekDay[7];
            for(int i=1; i<=7; i++) {
                prd[i-1] = new ProjectCalendarWeekDay() { DayType = (ProjectCalendarWeekDayDayType)i };
                HandlePropertyChanged(prd[i-1]);
            }
            return prd;
        }
        private bool IsNumericType(Type o) {
            switch (Type.GetTypeCode(o)) {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
                default:
                    return false;
            }
        }
    }
}
