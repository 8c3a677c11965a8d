using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MsProjectXml
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public class ProjectTask : INotifyPropertyChanged
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string UID
        {
            get => this.uIDField;
            set
            {
                this.uIDField = value;
                this.RaisePropertyChanged("UID");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string ID
        {
            get => this.idField;
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("ID");
            }
        }

        /// <remarks/>
        public string Name
        {
            get => this.nameField;
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <remarks/>
        public ProjectTaskType Type
        {
            get => this.typeField;
            set
            {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified
        {
            get => this.typeFieldSpecified;
            set
            {
                this.typeFieldSpecified = value;
                this.RaisePropertyChanged("TypeSpecified");
            }
        }

        /// <remarks/>
        public bool IsNull
        {
            get => this.isNullField;
            set
            {
                this.isNullField = value;
                this.RaisePropertyChanged("IsNull");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsNullSpecified
        {
            get => this.isNullFieldSpecified;
            set
            {
                this.isNullFieldSpecified = value;
                this.RaisePropertyChanged("IsNullSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime CreateDate
        {
            get => this.createDateField;
            set
            {
                this.createDateField = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreateDateSpecified
        {
            get => this.createDateFieldSpecified;
            set
            {
                this.createDateFieldSpecified = value;
                this.RaisePropertyChanged("CreateDateSpecified");
            }
        }

        /// <remarks/>
        public string Contact
        {
            get => this.contactField;
            set
            {
                this.contactField = value;
                this.RaisePropertyChanged("Contact");
            }
        }

        /// <remarks/>
        public string WBS
        {
            get => this.wBSField;
            set
            {
                this.wBSField = value;
                this.RaisePropertyChanged("WBS");
            }
        }

        /// <remarks/>
        public string WBSLevel
        {
            get => this.wBSLevelField;
            set
            {
                this.wBSLevelField = value;
                this.RaisePropertyChanged("WBSLevel");
            }
        }

        /// <remarks/>
        public string OutlineNumber
        {
            get => this.outlineNumberField;
            set
            {
                this.outlineNumberField = value;
                this.RaisePropertyChanged("OutlineNumber");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string OutlineLevel
        {
            get => this.outlineLevelField;
            set
            {
                this.outlineLevelField = value;
                this.RaisePropertyChanged("OutlineLevel");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string Priority
        {
            get => this.priorityField;
            set
            {
                this.priorityField = value;
                this.RaisePropertyChanged("Priority");
            }
        }

        /// <remarks/>
        public System.DateTime Start
        {
            get => this.startField;
            set
            {
                this.startField = value;
                this.RaisePropertyChanged("Start");
            }
        }

        /// <remarks/>
        public string StartText { get; set; }

        /// <remarks/>
        public string FinishText { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartSpecified
        {
            get => this.startFieldSpecified;
            set
            {
                this.startFieldSpecified = value;
                this.RaisePropertyChanged("StartSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime Finish
        {
            get => this.finishField;
            set
            {
                this.finishField = value;
                this.RaisePropertyChanged("Finish");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishSpecified
        {
            get => this.finishFieldSpecified;
            set
            {
                this.finishFieldSpecified = value;
                this.RaisePropertyChanged("FinishSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string Duration
        {
            get => this.durationField;
            set
            {
                this.durationField = value;
                this.RaisePropertyChanged("Duration");
            }
        }

        /// <remarks/>
        public ProjectTaskDurationFormat DurationFormat
        {
            get => this.durationFormatField;
            set
            {
                this.durationFormatField = value;
                this.RaisePropertyChanged("DurationFormat");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DurationFormatSpecified
        {
            get => this.durationFormatFieldSpecified;
            set
            {
                this.durationFormatFieldSpecified = value;
                this.RaisePropertyChanged("DurationFormatSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string Work
        {
            get => this.workField;
            set
            {
                this.workField = value;
                this.RaisePropertyChanged("Work");
            }
        }

        /// <remarks/>
        public System.DateTime Stop
        {
            get => this.stopField;
            set
            {
                this.stopField = value;
                this.RaisePropertyChanged("Stop");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StopSpecified
        {
            get => this.stopFieldSpecified;
            set
            {
                this.stopFieldSpecified = value;
                this.RaisePropertyChanged("StopSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime Resume
        {
            get => this.resumeField;
            set
            {
                this.resumeField = value;
                this.RaisePropertyChanged("Resume");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResumeSpecified
        {
            get => this.resumeFieldSpecified;
            set
            {
                this.resumeFieldSpecified = value;
                this.RaisePropertyChanged("ResumeSpecified");
            }
        }

        /// <remarks/>
        public bool ResumeValid
        {
            get => this.resumeValidField;
            set
            {
                this.resumeValidField = value;
                this.RaisePropertyChanged("ResumeValid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResumeValidSpecified
        {
            get => this.resumeValidFieldSpecified;
            set
            {
                this.resumeValidFieldSpecified = value;
                this.RaisePropertyChanged("ResumeValidSpecified");
            }
        }

        /// <remarks/>
        public bool EffortDriven
        {
            get => this.effortDrivenField;
            set
            {
                this.effortDrivenField = value;
                this.RaisePropertyChanged("EffortDriven");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EffortDrivenSpecified
        {
            get => this.effortDrivenFieldSpecified;
            set
            {
                this.effortDrivenFieldSpecified = value;
                this.RaisePropertyChanged("EffortDrivenSpecified");
            }
        }

        /// <remarks/>
        public bool Recurring
        {
            get => this.recurringField;
            set
            {
                this.recurringField = value;
                this.RaisePropertyChanged("Recurring");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecurringSpecified
        {
            get => this.recurringFieldSpecified;
            set
            {
                this.recurringFieldSpecified = value;
                this.RaisePropertyChanged("RecurringSpecified");
            }
        }

        /// <remarks/>
        public bool OverAllocated
        {
            get => this.overAllocatedField;
            set
            {
                this.overAllocatedField = value;
                this.RaisePropertyChanged("OverAllocated");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverAllocatedSpecified
        {
            get => this.overAllocatedFieldSpecified;
            set
            {
                this.overAllocatedFieldSpecified = value;
                this.RaisePropertyChanged("OverAllocatedSpecified");
            }
        }

        /// <remarks/>
        public bool Estimated
        {
            get => this.estimatedField;
            set
            {
                this.estimatedField = value;
                this.RaisePropertyChanged("Estimated");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EstimatedSpecified
        {
            get => this.estimatedFieldSpecified;
            set
            {
                this.estimatedFieldSpecified = value;
                this.RaisePropertyChanged("EstimatedSpecified");
            }
        }

        /// <remarks/>
        public bool Milestone
        {
            get => this.milestoneField;
            set
            {
                this.milestoneField = value;
                this.RaisePropertyChanged("Milestone");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MilestoneSpecified
        {
            get => this.milestoneFieldSpecified;
            set
            {
                this.milestoneFieldSpecified = value;
                this.RaisePropertyChanged("MilestoneSpecified");
            }
        }

        /// <remarks/>
        public bool Summary
        {
            get => this.summaryField;
            set
            {
                this.summaryField = value;
                this.RaisePropertyChanged("Summary");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SummarySpecified
        {
            get => this.summaryFieldSpecified;
            set
            {
                this.summaryFieldSpecified = value;
                this.RaisePropertyChanged("SummarySpecified");
            }
        }

        /// <remarks/>
        public bool DisplayAsSummary
        {
            get => this.displayAsSummaryField;
            set
            {
                this.displayAsSummaryField = value;
                this.RaisePropertyChanged("DisplayAsSummary");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayAsSummarySpecified
        {
            get => this.displayAsSummaryFieldSpecified;
            set
            {
                this.displayAsSummaryFieldSpecified = value;
                this.RaisePropertyChanged("DisplayAsSummarySpecified");
            }
        }

        /// <remarks/>
        public bool Critical
        {
            get => this.criticalField;
            set
            {
                this.criticalField = value;
                this.RaisePropertyChanged("Critical");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CriticalSpecified
        {
            get => this.criticalFieldSpecified;
            set
            {
                this.criticalFieldSpecified = value;
                this.RaisePropertyChanged("CriticalSpecified");
            }
        }

        /// <remarks/>
        public bool IsSubproject
        {
            get => this.isSubprojectField;
            set
            {
                this.isSubprojectField = value;
                this.RaisePropertyChanged("IsSubproject");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSubprojectSpecified
        {
            get => this.isSubprojectFieldSpecified;
            set
            {
                this.isSubprojectFieldSpecified = value;
                this.RaisePropertyChanged("IsSubprojectSpecified");
            }
        }

        /// <remarks/>
        public bool IsSubprojectReadOnly
        {
            get => this.isSubprojectReadOnlyField;
            set
            {
                this.isSubprojectReadOnlyField = value;
                this.RaisePropertyChanged("IsSubprojectReadOnly");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSubprojectReadOnlySpecified
        {
            get => this.isSubprojectReadOnlyFieldSpecified;
            set
            {
                this.isSubprojectReadOnlyFieldSpecified = value;
                this.RaisePropertyChanged("IsSubprojectReadOnlySpecified");
            }
        }

        /// <remarks/>
        public string SubprojectName
        {
            get => this.subprojectNameField;
            set
            {
                this.subprojectNameField = value;
                this.RaisePropertyChanged("SubprojectName");
            }
        }

        /// <remarks/>
        public bool ExternalTask
        {
            get => this.externalTaskField;
            set
            {
                this.externalTaskField = value;
                this.RaisePropertyChanged("ExternalTask");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExternalTaskSpecified
        {
            get => this.externalTaskFieldSpecified;
            set
            {
                this.externalTaskFieldSpecified = value;
                this.RaisePropertyChanged("ExternalTaskSpecified");
            }
        }

        /// <remarks/>
        public string ExternalTaskProject
        {
            get => this.externalTaskProjectField;
            set
            {
                this.externalTaskProjectField = value;
                this.RaisePropertyChanged("ExternalTaskProject");
            }
        }

        /// <remarks/>
        public System.DateTime EarlyStart
        {
            get => this.earlyStartField;
            set
            {
                this.earlyStartField = value;
                this.RaisePropertyChanged("EarlyStart");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarlyStartSpecified
        {
            get => this.earlyStartFieldSpecified;
            set
            {
                this.earlyStartFieldSpecified = value;
                this.RaisePropertyChanged("EarlyStartSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime EarlyFinish
        {
            get => this.earlyFinishField;
            set
            {
                this.earlyFinishField = value;
                this.RaisePropertyChanged("EarlyFinish");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarlyFinishSpecified
        {
            get => this.earlyFinishFieldSpecified;
            set
            {
                this.earlyFinishFieldSpecified = value;
                this.RaisePropertyChanged("EarlyFinishSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime LateStart
        {
            get => this.lateStartField;
            set
            {
                this.lateStartField = value;
                this.RaisePropertyChanged("LateStart");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LateStartSpecified
        {
            get => this.lateStartFieldSpecified;
            set
            {
                this.lateStartFieldSpecified = value;
                this.RaisePropertyChanged("LateStartSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime LateFinish
        {
            get => this.lateFinishField;
            set
            {
                this.lateFinishField = value;
                this.RaisePropertyChanged("LateFinish");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LateFinishSpecified
        {
            get => this.lateFinishFieldSpecified;
            set
            {
                this.lateFinishFieldSpecified = value;
                this.RaisePropertyChanged("LateFinishSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string StartVariance
        {
            get => this.startVarianceField;
            set
            {
                this.startVarianceField = value;
                this.RaisePropertyChanged("StartVariance");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string FinishVariance
        {
            get => this.finishVarianceField;
            set
            {
                this.finishVarianceField = value;
                this.RaisePropertyChanged("FinishVariance");
            }
        }

        /// <remarks/>
        public float WorkVariance
        {
            get => this.workVarianceField;
            set
            {
                this.workVarianceField = value;
                this.RaisePropertyChanged("WorkVariance");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkVarianceSpecified
        {
            get => this.workVarianceFieldSpecified;
            set
            {
                this.workVarianceFieldSpecified = value;
                this.RaisePropertyChanged("WorkVarianceSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string FreeSlack
        {
            get => this.freeSlackField;
            set
            {
                this.freeSlackField = value;
                this.RaisePropertyChanged("FreeSlack");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string StartSlack
        {
            get => this.startSlackField;
            set
            {
                this.startSlackField = value;
                this.RaisePropertyChanged("StartSlack");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string FinishSlack
        {
            get => this.finishSlackField;
            set
            {
                this.finishSlackField = value;
                this.RaisePropertyChanged("FinishSlack");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotalSlack
        {
            get => this.totalSlackField;
            set
            {
                this.totalSlackField = value;
                this.RaisePropertyChanged("TotalSlack");
            }
        }

        /// <remarks/>
        public float FixedCost
        {
            get => this.fixedCostField;
            set
            {
                this.fixedCostField = value;
                this.RaisePropertyChanged("FixedCost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedCostSpecified
        {
            get => this.fixedCostFieldSpecified;
            set
            {
                this.fixedCostFieldSpecified = value;
                this.RaisePropertyChanged("FixedCostSpecified");
            }
        }

        /// <remarks/>
        public ProjectTaskFixedCostAccrual FixedCostAccrual
        {
            get => this.fixedCostAccrualField;
            set
            {
                this.fixedCostAccrualField = value;
                this.RaisePropertyChanged("FixedCostAccrual");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedCostAccrualSpecified
        {
            get => this.fixedCostAccrualFieldSpecified;
            set
            {
                this.fixedCostAccrualFieldSpecified = value;
                this.RaisePropertyChanged("FixedCostAccrualSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string PercentComplete
        {
            get => this.percentCompleteField;
            set
            {
                this.percentCompleteField = value;
                this.RaisePropertyChanged("PercentComplete");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string PercentWorkComplete
        {
            get => this.percentWorkCompleteField;
            set
            {
                this.percentWorkCompleteField = value;
                this.RaisePropertyChanged("PercentWorkComplete");
            }
        }

        /// <remarks/>
        public decimal Cost
        {
            get => this.costField;
            set
            {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSpecified
        {
            get => this.costFieldSpecified;
            set
            {
                this.costFieldSpecified = value;
                this.RaisePropertyChanged("CostSpecified");
            }
        }

        /// <remarks/>
        public decimal OvertimeCost
        {
            get => this.overtimeCostField;
            set
            {
                this.overtimeCostField = value;
                this.RaisePropertyChanged("OvertimeCost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OvertimeCostSpecified
        {
            get => this.overtimeCostFieldSpecified;
            set
            {
                this.overtimeCostFieldSpecified = value;
                this.RaisePropertyChanged("OvertimeCostSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string OvertimeWork
        {
            get => this.overtimeWorkField;
            set
            {
                this.overtimeWorkField = value;
                this.RaisePropertyChanged("OvertimeWork");
            }
        }

        /// <remarks/>
        public System.DateTime ActualStart
        {
            get => this.actualStartField;
            set
            {
                this.actualStartField = value;
                this.RaisePropertyChanged("ActualStart");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualStartSpecified
        {
            get => this.actualStartFieldSpecified;
            set
            {
                this.actualStartFieldSpecified = value;
                this.RaisePropertyChanged("ActualStartSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime ActualFinish
        {
            get => this.actualFinishField;
            set
            {
                this.actualFinishField = value;
                this.RaisePropertyChanged("ActualFinish");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualFinishSpecified
        {
            get => this.actualFinishFieldSpecified;
            set
            {
                this.actualFinishFieldSpecified = value;
                this.RaisePropertyChanged("ActualFinishSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string ActualDuration
        {
            get => this.actualDurationField;
            set
            {
                this.actualDurationField = value;
                this.RaisePropertyChanged("ActualDuration");
            }
        }

        /// <remarks/>
        public decimal ActualCost
        {
            get => this.actualCostField;
            set
            {
                this.actualCostField = value;
                this.RaisePropertyChanged("ActualCost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualCostSpecified
        {
            get => this.actualCostFieldSpecified;
            set
            {
                this.actualCostFieldSpecified = value;
                this.RaisePropertyChanged("ActualCostSpecified");
            }
        }

        /// <remarks/>
        public decimal ActualOvertimeCost
        {
            get => this.actualOvertimeCostField;
            set
            {
                this.actualOvertimeCostField = value;
                this.RaisePropertyChanged("ActualOvertimeCost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualOvertimeCostSpecified
        {
            get => this.actualOvertimeCostFieldSpecified;
            set
            {
                this.actualOvertimeCostFieldSpecified = value;
                this.RaisePropertyChanged("ActualOvertimeCostSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string ActualWork
        {
            get => this.actualWorkField;
            set
            {
                this.actualWorkField = value;
                this.RaisePropertyChanged("ActualWork");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string ActualOvertimeWork
        {
            get => this.actualOvertimeWorkField;
            set
            {
                this.actualOvertimeWorkField = value;
                this.RaisePropertyChanged("ActualOvertimeWork");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string RegularWork
        {
            get => this.regularWorkField;
            set
            {
                this.regularWorkField = value;
                this.RaisePropertyChanged("RegularWork");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string RemainingDuration
        {
            get => this.remainingDurationField;
            set
            {
                this.remainingDurationField = value;
                this.RaisePropertyChanged("RemainingDuration");
            }
        }

        /// <remarks/>
        public decimal RemainingCost
        {
            get => this.remainingCostField;
            set
            {
                this.remainingCostField = value;
                this.RaisePropertyChanged("RemainingCost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingCostSpecified
        {
            get => this.remainingCostFieldSpecified;
            set
            {
                this.remainingCostFieldSpecified = value;
                this.RaisePropertyChanged("RemainingCostSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string RemainingWork
        {
            get => this.remainingWorkField;
            set
            {
                this.remainingWorkField = value;
                this.RaisePropertyChanged("RemainingWork");
            }
        }

        /// <remarks/>
        public decimal RemainingOvertimeCost
        {
            get => this.remainingOvertimeCostField;
            set
            {
                this.remainingOvertimeCostField = value;
                this.RaisePropertyChanged("RemainingOvertimeCost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingOvertimeCostSpecified
        {
            get => this.remainingOvertimeCostFieldSpecified;
            set
            {
                this.remainingOvertimeCostFieldSpecified = value;
                this.RaisePropertyChanged("RemainingOvertimeCostSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string RemainingOvertimeWork
        {
            get => this.remainingOvertimeWorkField;
            set
            {
                this.remainingOvertimeWorkField = value;
                this.RaisePropertyChanged("RemainingOvertimeWork");
            }
        }

        /// <remarks/>
        public float ACWP
        {
            get => this.aCWPField;
            set
            {
                this.aCWPField = value;
                this.RaisePropertyChanged("ACWP");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ACWPSpecified
        {
            get => this.aCWPFieldSpecified;
            set
            {
                this.aCWPFieldSpecified = value;
                this.RaisePropertyChanged("ACWPSpecified");
            }
        }

        /// <remarks/>
        public float CV
        {
            get => this.cvField;
            set
            {
                this.cvField = value;
                this.RaisePropertyChanged("CV");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CVSpecified
        {
            get => this.cvFieldSpecified;
            set
            {
                this.cvFieldSpecified = value;
                this.RaisePropertyChanged("CVSpecified");
            }
        }

        /// <remarks/>
        public ProjectTaskConstraintType ConstraintType
        {
            get => this.constraintTypeField;
            set
            {
                this.constraintTypeField = value;
                this.RaisePropertyChanged("ConstraintType");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConstraintTypeSpecified
        {
            get => this.constraintTypeFieldSpecified;
            set
            {
                this.constraintTypeFieldSpecified = value;
                this.RaisePropertyChanged("ConstraintTypeSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string CalendarUID
        {
            get => this.calendarUIDField;
            set
            {
                this.calendarUIDField = value;
                this.RaisePropertyChanged("CalendarUID");
            }
        }

        /// <remarks/>
        public System.DateTime ConstraintDate
        {
            get => this.constraintDateField;
            set
            {
                this.constraintDateField = value;
                this.RaisePropertyChanged("ConstraintDate");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConstraintDateSpecified
        {
            get => this.constraintDateFieldSpecified;
            set
            {
                this.constraintDateFieldSpecified = value;
                this.RaisePropertyChanged("ConstraintDateSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime Deadline
        {
            get => this.deadlineField;
            set
            {
                this.deadlineField = value;
                this.RaisePropertyChanged("Deadline");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeadlineSpecified
        {
            get => this.deadlineFieldSpecified;
            set
            {
                this.deadlineFieldSpecified = value;
                this.RaisePropertyChanged("DeadlineSpecified");
            }
        }

        /// <remarks/>
        public bool LevelAssignments
        {
            get => this.levelAssignmentsField;
            set
            {
                this.levelAssignmentsField = value;
                this.RaisePropertyChanged("LevelAssignments");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelAssignmentsSpecified
        {
            get => this.levelAssignmentsFieldSpecified;
            set
            {
                this.levelAssignmentsFieldSpecified = value;
                this.RaisePropertyChanged("LevelAssignmentsSpecified");
            }
        }

        /// <remarks/>
        public bool LevelingCanSplit
        {
            get => this.levelingCanSplitField;
            set
            {
                this.levelingCanSplitField = value;
                this.RaisePropertyChanged("LevelingCanSplit");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelingCanSplitSpecified
        {
            get => this.levelingCanSplitFieldSpecified;
            set
            {
                this.levelingCanSplitFieldSpecified = value;
                this.RaisePropertyChanged("LevelingCanSplitSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string LevelingDelay
        {
            get => this.levelingDelayField;
            set
            {
                this.levelingDelayField = value;
                this.RaisePropertyChanged("LevelingDelay");
            }
        }

        /// <remarks/>
        public ProjectTaskLevelingDelayFormat LevelingDelayFormat
        {
            get => this.levelingDelayFormatField;
            set
            {
                this.levelingDelayFormatField = value;
                this.RaisePropertyChanged("LevelingDelayFormat");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelingDelayFormatSpecified
        {
            get => this.levelingDelayFormatFieldSpecified;
            set
            {
                this.levelingDelayFormatFieldSpecified = value;
                this.RaisePropertyChanged("LevelingDelayFormatSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime PreLeveledStart
        {
            get => this.preLeveledStartField;
            set
            {
                this.preLeveledStartField = value;
                this.RaisePropertyChanged("PreLeveledStart");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreLeveledStartSpecified
        {
            get => this.preLeveledStartFieldSpecified;
            set
            {
                this.preLeveledStartFieldSpecified = value;
                this.RaisePropertyChanged("PreLeveledStartSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime PreLeveledFinish
        {
            get => this.preLeveledFinishField;
            set
            {
                this.preLeveledFinishField = value;
                this.RaisePropertyChanged("PreLeveledFinish");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreLeveledFinishSpecified
        {
            get => this.preLeveledFinishFieldSpecified;
            set
            {
                this.preLeveledFinishFieldSpecified = value;
                this.RaisePropertyChanged("PreLeveledFinishSpecified");
            }
        }

        /// <remarks/>
        public string Hyperlink
        {
            get => this.hyperlinkField;
            set
            {
                this.hyperlinkField = value;
                this.RaisePropertyChanged("Hyperlink");
            }
        }

        /// <remarks/>
        public string HyperlinkAddress
        {
            get => this.hyperlinkAddressField;
            set
            {
                this.hyperlinkAddressField = value;
                this.RaisePropertyChanged("HyperlinkAddress");
            }
        }

        /// <remarks/>
        public string HyperlinkSubAddress
        {
            get => this.hyperlinkSubAddressField;
            set
            {
                this.hyperlinkSubAddressField = value;
                this.RaisePropertyChanged("HyperlinkSubAddress");
            }
        }

        /// <remarks/>
        public bool IgnoreResourceCalendar
        {
            get => this.ignoreResourceCalendarField;
            set
            {
                this.ignoreResourceCalendarField = value;
                this.RaisePropertyChanged("IgnoreResourceCalendar");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IgnoreResourceCalendarSpecified
        {
            get => this.ignoreResourceCalendarFieldSpecified;
            set
            {
                this.ignoreResourceCalendarFieldSpecified = value;
                this.RaisePropertyChanged("IgnoreResourceCalendarSpecified");
            }
        }

        /// <remarks/>
        public string Notes
        {
            get => this.notesField;
            set
            {
                this.notesField = value;
                this.RaisePropertyChanged("Notes");
            }
        }

        /// <remarks/>
        public bool HideBar
        {
            get => this.hideBarField;
            set
            {
                this.hideBarField = value;
                this.RaisePropertyChanged("HideBar");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HideBarSpecified
        {
            get => this.hideBarFieldSpecified;
            set
            {
                this.hideBarFieldSpecified = value;
                this.RaisePropertyChanged("HideBarSpecified");
            }
        }

        /// <remarks/>
        public bool Rollup
        {
            get => this.rollupField;
            set
            {
                this.rollupField = value;
                this.RaisePropertyChanged("Rollup");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RollupSpecified
        {
            get => this.rollupFieldSpecified;
            set
            {
                this.rollupFieldSpecified = value;
                this.RaisePropertyChanged("RollupSpecified");
            }
        }

        /// <remarks/>
        public float BCWS
        {
            get => this.bCWSField;
            set
            {
                this.bCWSField = value;
                this.RaisePropertyChanged("BCWS");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWSSpecified
        {
            get => this.bCWSFieldSpecified;
            set
            {
                this.bCWSFieldSpecified = value;
                this.RaisePropertyChanged("BCWSSpecified");
            }
        }

        /// <remarks/>
        public float BCWP
        {
            get => this.bCWPField;
            set
            {
                this.bCWPField = value;
                this.RaisePropertyChanged("BCWP");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWPSpecified
        {
            get => this.bCWPFieldSpecified;
            set
            {
                this.bCWPFieldSpecified = value;
                this.RaisePropertyChanged("BCWPSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string PhysicalPercentComplete
        {
            get => this.physicalPercentCompleteField;
            set
            {
                this.physicalPercentCompleteField = value;
                this.RaisePropertyChanged("PhysicalPercentComplete");
            }
        }

        /// <remarks/>
        public ProjectTaskEarnedValueMethod EarnedValueMethod
        {
            get => this.earnedValueMethodField;
            set
            {
                this.earnedValueMethodField = value;
                this.RaisePropertyChanged("EarnedValueMethod");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarnedValueMethodSpecified
        {
            get => this.earnedValueMethodFieldSpecified;
            set
            {
                this.earnedValueMethodFieldSpecified = value;
                this.RaisePropertyChanged("EarnedValueMethodSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PredecessorLink")]
        public ProjectTaskPredecessorLink[] PredecessorLink
        {
            get => this.predecessorLinkField;
            set
            {
                this.predecessorLinkField = value;
                this.RaisePropertyChanged("PredecessorLink");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string ActualWorkProtected
        {
            get => this.actualWorkProtectedField;
            set
            {
                this.actualWorkProtectedField = value;
                this.RaisePropertyChanged("ActualWorkProtected");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string ActualOvertimeWorkProtected
        {
            get => this.actualOvertimeWorkProtectedField;
            set
            {
                this.actualOvertimeWorkProtectedField = value;
                this.RaisePropertyChanged("ActualOvertimeWorkProtected");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtendedAttribute")]
        public ProjectTaskExtendedAttribute[] ExtendedAttribute
        {
            get => this.extendedAttributeField;
            set
            {
                this.extendedAttributeField = value;
                this.RaisePropertyChanged("ExtendedAttribute");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Baseline")]
        public ProjectTaskBaseline[] Baseline
        {
            get => this.baselineField;
            set
            {
                this.baselineField = value;
                this.RaisePropertyChanged("Baseline");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OutlineCode")]
        public ProjectTaskOutlineCode[] OutlineCode
        {
            get => this.outlineCodeField;
            set
            {
                this.outlineCodeField = value;
                this.RaisePropertyChanged("OutlineCode");
            }
        }

        /// <remarks/>
        public bool IsPublished
        {
            get => this.isPublishedField;
            set
            {
                this.isPublishedField = value;
                this.RaisePropertyChanged("IsPublished");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsPublishedSpecified
        {
            get => this.isPublishedFieldSpecified;
            set
            {
                this.isPublishedFieldSpecified = value;
                this.RaisePropertyChanged("IsPublishedSpecified");
            }
        }

        /// <remarks/>
        public string StatusManager
        {
            get => this.statusManagerField;
            set
            {
                this.statusManagerField = value;
                this.RaisePropertyChanged("StatusManager");
            }
        }

        /// <remarks/>
        public System.DateTime CommitmentStart
        {
            get => this.commitmentStartField;
            set
            {
                this.commitmentStartField = value;
                this.RaisePropertyChanged("CommitmentStart");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CommitmentStartSpecified
        {
            get => this.commitmentStartFieldSpecified;
            set
            {
                this.commitmentStartFieldSpecified = value;
                this.RaisePropertyChanged("CommitmentStartSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime CommitmentFinish
        {
            get => this.commitmentFinishField;
            set
            {
                this.commitmentFinishField = value;
                this.RaisePropertyChanged("CommitmentFinish");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CommitmentFinishSpecified
        {
            get => this.commitmentFinishFieldSpecified;
            set
            {
                this.commitmentFinishFieldSpecified = value;
                this.RaisePropertyChanged("CommitmentFinishSpecified");
            }
        }

        /// <remarks/>
        public ProjectTaskCommitmentType CommitmentType
        {
            get => this.commitmentTypeField;
            set
            {
                this.commitmentTypeField = value;
                this.RaisePropertyChanged("CommitmentType");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CommitmentTypeSpecified
        {
            get => this.commitmentTypeFieldSpecified;
            set
            {
                this.commitmentTypeFieldSpecified = value;
                this.RaisePropertyChanged("CommitmentTypeSpecified");
            }
        }

        /// <remarks/>
        public bool Active
        {
            get => this.activeField;
            set
            {
                this.activeField = value;
                this.RaisePropertyChanged("Active");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActiveSpecified
        {
            get => this.activeFieldSpecified;
            set
            {
                this.activeFieldSpecified = value;
                this.RaisePropertyChanged("ActiveSpecified");
            }
        }

        /// <remarks/>
        public bool Manual
        {
            get => this.manualField;
            set
            {
                this.manualField = value;
                this.RaisePropertyChanged("Manual");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManualSpecified
        {
            get => this.manualFieldSpecified;
            set
            {
                this.manualFieldSpecified = value;
                this.RaisePropertyChanged("ManualSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime ManualStart
        {
            get => this.manualStartField;
            set
            {
                this.manualStartField = value;
                this.RaisePropertyChanged("ManualStart");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManualStartSpecified
        {
            get => this.manualStartSpecified;
            set
            {
                this.manualStartSpecified = value;
                this.RaisePropertyChanged("ManualStartSpecified");
            }
        }

        /// <remarks/>
        public System.DateTime ManualFinish
        {
            get => this.manualFinishField;
            set
            {
                this.manualFinishField = value;
                this.RaisePropertyChanged("ManualFinish");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManualFinishSpecified
        {
            get => this.manualFinishSpecified;
            set
            {
                this.manualFinishSpecified = value;
                this.RaisePropertyChanged("ManualFinishSpecified");
            }
        }

        /// <remarks/>
        public string ManualDuration
        {
            get => this.manualDurationField;
            set
            {
                this.manualDurationField = value;
                this.RaisePropertyChanged("ManualDuration");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TimephasedData")]
        public TimephasedDataType[] TimephasedData
        {
            get => this.timephasedDataField;
            set
            {
                this.timephasedDataField = value;
                this.RaisePropertyChanged("TimephasedData");
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string uIDField;

        private string idField;

        private string nameField;

        private ProjectTaskType typeField;

        private bool typeFieldSpecified;

        private bool isNullField;

        private bool isNullFieldSpecified;

        private System.DateTime createDateField;

        private bool createDateFieldSpecified;

        private string contactField;

        private string wBSField;

        private string wBSLevelField;

        private string outlineNumberField;

        private string outlineLevelField;

        private string priorityField;

        private System.DateTime startField;

        private bool startFieldSpecified;

        private System.DateTime finishField;

        private bool finishFieldSpecified;

        private string durationField;

        private ProjectTaskDurationFormat durationFormatField;

        private bool durationFormatFieldSpecified;

        private string workField;

        private System.DateTime stopField;

        private bool stopFieldSpecified;

        private System.DateTime resumeField;

        private bool resumeFieldSpecified;

        private bool resumeValidField;

        private bool resumeValidFieldSpecified;

        private bool effortDrivenField;

        private bool effortDrivenFieldSpecified;

        private bool recurringField;

        private bool recurringFieldSpecified;

        private bool overAllocatedField;

        private bool overAllocatedFieldSpecified;

        private bool estimatedField;

        private bool estimatedFieldSpecified;

        private bool milestoneField;

        private bool milestoneFieldSpecified;

        private bool summaryField;

        private bool summaryFieldSpecified;

        private bool displayAsSummaryField;

        private bool displayAsSummaryFieldSpecified;

        private bool criticalField;

        private bool criticalFieldSpecified;

        private bool isSubprojectField;

        private bool isSubprojectFieldSpecified;

        private bool isSubprojectReadOnlyField;

        private bool isSubprojectReadOnlyFieldSpecified;

        private string subprojectNameField;

        private bool externalTaskField;

        private bool externalTaskFieldSpecified;

        private string externalTaskProjectField;

        private System.DateTime earlyStartField;

        private bool earlyStartFieldSpecified;

        private System.DateTime earlyFinishField;

        private bool earlyFinishFieldSpecified;

        private System.DateTime lateStartField;

        private bool lateStartFieldSpecified;

        private System.DateTime lateFinishField;

        private bool lateFinishFieldSpecified;

        private string startVarianceField;

        private string finishVarianceField;

        private float workVarianceField;

        private bool workVarianceFieldSpecified;

        private string freeSlackField;

        private string startSlackField;

        private string finishSlackField;

        private string totalSlackField;

        private float fixedCostField;

        private bool fixedCostFieldSpecified;

        private ProjectTaskFixedCostAccrual fixedCostAccrualField;

        private bool fixedCostAccrualFieldSpecified;

        private string percentCompleteField;

        private string percentWorkCompleteField;

        private decimal costField;

        private bool costFieldSpecified;

        private decimal overtimeCostField;

        private bool overtimeCostFieldSpecified;

        private string overtimeWorkField;

        private System.DateTime actualStartField;

        private bool actualStartFieldSpecified;

        private System.DateTime actualFinishField;

        private bool actualFinishFieldSpecified;

        private string actualDurationField;

        private decimal actualCostField;

        private bool actualCostFieldSpecified;

        private decimal actualOvertimeCostField;

        private bool actualOvertimeCostFieldSpecified;

        private string actualWorkField;

        private string actualOvertimeWorkField;

        private string regularWorkField;

        private string remainingDurationField;

        private decimal remainingCostField;

        private bool remainingCostFieldSpecified;

        private string remainingWorkField;

        private decimal remainingOvertimeCostField;

        private bool remainingOvertimeCostFieldSpecified;

        private string remainingOvertimeWorkField;

        private float aCWPField;

        private bool aCWPFieldSpecified;

        private float cvField;

        private bool cvFieldSpecified;

        private ProjectTaskConstraintType constraintTypeField;

        private bool constraintTypeFieldSpecified;

        private string calendarUIDField;

        private System.DateTime constraintDateField;

        private bool constraintDateFieldSpecified;

        private System.DateTime deadlineField;

        private bool deadlineFieldSpecified;

        private bool levelAssignmentsField;

        private bool levelAssignmentsFieldSpecified;

        private bool levelingCanSplitField;

        private bool levelingCanSplitFieldSpecified;

        private string levelingDelayField;

        private ProjectTaskLevelingDelayFormat levelingDelayFormatField;

        private bool levelingDelayFormatFieldSpecified;

        private System.DateTime preLeveledStartField;

        private bool preLeveledStartFieldSpecified;

        private System.DateTime preLeveledFinishField;

        private bool preLeveledFinishFieldSpecified;

        private string hyperlinkField;

        private string hyperlinkAddressField;

        private string hyperlinkSubAddressField;

        private bool ignoreResourceCalendarField;

        private bool ignoreResourceCalendarFieldSpecified;

        private string notesField;

        private bool hideBarField;

        private bool hideBarFieldSpecified;

        private bool rollupField;

        private bool rollupFieldSpecified;

        private float bCWSField;

        private bool bCWSFieldSpecified;

        private float bCWPField;

        private bool bCWPFieldSpecified;

        private string physicalPercentCompleteField;

        private ProjectTaskEarnedValueMethod earnedValueMethodField;

        private bool earnedValueMethodFieldSpecified;

        private ProjectTaskPredecessorLink[] predecessorLinkField;

        private string actualWorkProtectedField;

        private string actualOvertimeWorkProtectedField;

        private ProjectTaskExtendedAttribute[] extendedAttributeField;

        private ProjectTaskBaseline[] baselineField;

        private ProjectTaskOutlineCode[] outlineCodeField;

        private bool isPublishedField;

        private bool isPublishedFieldSpecified;

        private string statusManagerField;

        private System.DateTime commitmentStartField;

        private bool commitmentStartFieldSpecified;

        private System.DateTime commitmentFinishField;

        private bool commitmentFinishFieldSpecified;

        private ProjectTaskCommitmentType commitmentTypeField;

        private bool commitmentTypeFieldSpecified;

        private bool activeField;

        private bool activeFieldSpecified;

        private bool manualField;

        private bool manualFieldSpecified;

        private System.DateTime manualStartField;

        private bool manualStartSpecified;

        private System.DateTime manualFinishField;

        private bool manualFinishSpecified;

        private string manualDurationField;

        private TimephasedDataType[] timephasedDataField;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
