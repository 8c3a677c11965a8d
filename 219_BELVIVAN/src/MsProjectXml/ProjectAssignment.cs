namespace MsProjectXml {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public class ProjectAssignment : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string uIDField;
        
        private string taskUIDField;
        
        private string resourceUIDField;
        
        private string percentWorkCompleteField;
        
        private decimal actualCostField;
        
        private bool actualCostFieldSpecified;
        
        private System.DateTime actualFinishField;
        
        private bool actualFinishFieldSpecified;
        
        private decimal actualOvertimeCostField;
        
        private bool actualOvertimeCostFieldSpecified;
        
        private string actualOvertimeWorkField;
        
        private System.DateTime actualStartField;
        
        private bool actualStartFieldSpecified;
        
        private string actualWorkField;
        
        private float aCWPField;
        
        private bool aCWPFieldSpecified;
        
        private bool confirmedField;
        
        private bool confirmedFieldSpecified;
        
        private decimal costField;
        
        private bool costFieldSpecified;
        
        private ProjectAssignmentCostRateTable costRateTableField;
        
        private bool costRateTableFieldSpecified;
        
        private float costVarianceField;
        
        private bool costVarianceFieldSpecified;
        
        private float cvField;
        
        private bool cvFieldSpecified;
        
        private string delayField;
        
        private System.DateTime finishField;
        
        private bool finishFieldSpecified;
        
        private string finishVarianceField;
        
        private string hyperlinkField;
        
        private string hyperlinkAddressField;
        
        private string hyperlinkSubAddressField;
        
        private float workVarianceField;
        
        private bool workVarianceFieldSpecified;
        
        private bool hasFixedRateUnitsField;
        
        private bool hasFixedRateUnitsFieldSpecified;
        
        private bool fixedMaterialField;
        
        private bool fixedMaterialFieldSpecified;
        
        private string levelingDelayField;
        
        private ProjectAssignmentLevelingDelayFormat levelingDelayFormatField;
        
        private bool levelingDelayFormatFieldSpecified;
        
        private bool linkedFieldsField;
        
        private bool linkedFieldsFieldSpecified;
        
        private bool milestoneField;
        
        private bool milestoneFieldSpecified;
        
        private string notesField;
        
        private bool overallocatedField;
        
        private bool overallocatedFieldSpecified;
        
        private decimal overtimeCostField;
        
        private bool overtimeCostFieldSpecified;
        
        private string overtimeWorkField;
        
        private float peakUnitsField;
        
        private bool peakUnitsFieldSpecified;
        
        private string rateScaleField;
        
        private string regularWorkField;
        
        private decimal remainingCostField;
        
        private bool remainingCostFieldSpecified;
        
        private decimal remainingOvertimeCostField;
        
        private bool remainingOvertimeCostFieldSpecified;
        
        private string remainingOvertimeWorkField;
        
        private string remainingWorkField;
        
        private bool responsePendingField;
        
        private bool responsePendingFieldSpecified;
        
        private System.DateTime startField;
        
        private bool startFieldSpecified;
        
        private System.DateTime stopField;
        
        private bool stopFieldSpecified;
        
        private System.DateTime resumeField;
        
        private bool resumeFieldSpecified;
        
        private string startVarianceField;
        
        private bool summaryField;
        
        private bool summaryFieldSpecified;
        
        private float svField;
        
        private bool svFieldSpecified;
        
        private float unitsField;
        
        private bool unitsFieldSpecified;
        
        private bool updateNeededField;
        
        private bool updateNeededFieldSpecified;
        
        private float vACField;
        
        private bool vACFieldSpecified;
        
        private string workField;
        
        private ProjectAssignmentWorkContour workContourField;
        
        private bool workContourFieldSpecified;
        
        private float bCWSField;
        
        private bool bCWSFieldSpecified;
        
        private float bCWPField;
        
        private bool bCWPFieldSpecified;
        
        private ProjectAssignmentBookingType bookingTypeField;
        
        private bool bookingTypeFieldSpecified;
        
        private string actualWorkProtectedField;
        
        private string actualOvertimeWorkProtectedField;
        
        private System.DateTime creationDateField;
        
        private bool creationDateFieldSpecified;
        
        private string assnOwnerField;
        
        private string assnOwnerGuidField;
        
        private decimal budgetCostField;
        
        private bool budgetCostFieldSpecified;
        
        private string budgetWorkField;
        
        private ProjectAssignmentExtendedAttribute[] extendedAttributeField;
        
        private ProjectAssignmentBaseline[] baselineField;
        
        private object f404000Field;
        
        private object f404001Field;
        
        private object f404002Field;
        
        private object f404003Field;
        
        private object f404004Field;
        
        private object f404005Field;
        
        private object f404006Field;
        
        private object f404007Field;
        
        private object f404008Field;
        
        private object f404009Field;
        
        private object f40400aField;
        
        private object f40400bField;
        
        private object f40400cField;
        
        private object f40400dField;
        
        private object f40400eField;
        
        private object f40400fField;
        
        private object f404010Field;
        
        private object f404011Field;
        
        private object f404012Field;
        
        private object f404013Field;
        
        private object f404014Field;
        
        private object f404015Field;
        
        private object f404016Field;
        
        private object f404017Field;
        
        private object f404018Field;
        
        private object f404019Field;
        
        private object f40401aField;
        
        private object f40401bField;
        
        private object f40401cField;
        
        private object f40401dField;
        
        private object f40401eField;
        
        private object f40401fField;
        
        private object f404020Field;
        
        private object f404021Field;
        
        private object f404022Field;
        
        private object f404023Field;
        
        private object f404024Field;
        
        private object f404025Field;
        
        private object f404026Field;
        
        private object f404027Field;
        
        private object f404028Field;
        
        private object f404029Field;
        
        private object f40402aField;
        
        private object f40402bField;
        
        private object f40402cField;
        
        private object f40402dField;
        
        private object f40402eField;
        
        private object f40402fField;
        
        private object f404030Field;
        
        private object f404031Field;
        
        private object f404032Field;
        
        private object f404033Field;
        
        private object f404034Field;
        
        private object f404035Field;
        
        private object f404036Field;
        
        private object f404037Field;
        
        private object f404038Field;
        
        private object f404039Field;
        
        private object f40403aField;
        
        private object f40403bField;
        
        private object f40403cField;
        
        private object f40403dField;
        
        private object f40403eField;
        
        private object f40403fField;
        
        private object f404040Field;
        
        private object f404041Field;
        
        private object f404042Field;
        
        private object f404043Field;
        
        private object f404044Field;
        
        private object f404045Field;
        
        private object f404046Field;
        
        private object f404047Field;
        
        private object f404048Field;
        
        private object f404049Field;
        
        private object f40404aField;
        
        private object f40404bField;
        
        private object f40404cField;
        
        private object f40404dField;
        
        private object f40404eField;
        
        private object f40404fField;
        
        private object f404050Field;
        
        private object f404051Field;
        
        private object f404052Field;
        
        private object f404053Field;
        
        private object f404054Field;
        
        private object f404055Field;
        
        private object f404056Field;
        
        private object f404057Field;
        
        private object f404058Field;
        
        private object f404059Field;
        
        private object f40405aField;
        
        private object f40405bField;
        
        private object f40405cField;
        
        private object f40405dField;
        
        private object f40405eField;
        
        private object f40405fField;
        
        private object f404060Field;
        
        private object f404061Field;
        
        private object f404062Field;
        
        private object f404063Field;
        
        private object f404064Field;
        
        private object f404065Field;
        
        private object f404066Field;
        
        private object f404067Field;
        
        private object f404068Field;
        
        private object f404069Field;
        
        private object f40406aField;
        
        private object f40406bField;
        
        private object f40406cField;
        
        private object f40406dField;
        
        private object f40406eField;
        
        private object f40406fField;
        
        private object f404070Field;
        
        private object f404071Field;
        
        private object f404072Field;
        
        private object f404073Field;
        
        private object f404074Field;
        
        private object f404075Field;
        
        private object f404076Field;
        
        private object f404077Field;
        
        private object f404078Field;
        
        private object f404079Field;
        
        private object f40407aField;
        
        private object f40407bField;
        
        private object f40407cField;
        
        private object f40407dField;
        
        private object f40407eField;
        
        private object f40407fField;
        
        private object f404080Field;
        
        private object f404081Field;
        
        private object f404082Field;
        
        private object f404083Field;
        
        private object f404084Field;
        
        private object f404085Field;
        
        private object f404086Field;
        
        private object f404087Field;
        
        private object f404088Field;
        
        private object f404089Field;
        
        private object f40408aField;
        
        private object f40408bField;
        
        private object f40408cField;
        
        private object f40408dField;
        
        private object f40408eField;
        
        private object f40408fField;
        
        private object f404090Field;
        
        private object f404091Field;
        
        private object f404092Field;
        
        private object f404093Field;
        
        private object f404094Field;
        
        private object f404095Field;
        
        private object f404096Field;
        
        private object f404097Field;
        
        private object f404098Field;
        
        private object f404099Field;
        
        private object f40409aField;
        
        private object f40409bField;
        
        private object f40409cField;
        
        private object f40409dField;
        
        private object f40409eField;
        
        private object f40409fField;
        
        private object f4040a0Field;
        
        private object f4040a1Field;
        
        private object f4040a2Field;
        
        private object f4040a3Field;
        
        private object f4040a4Field;
        
        private object f4040a5Field;
        
        private object f4040a6Field;
        
        private object f4040a7Field;
        
        private object f4040a8Field;
        
        private object f4040a9Field;
        
        private object f4040aaField;
        
        private object f4040abField;
        
        private object f4040acField;
        
        private object f4040adField;
        
        private object f4040aeField;
        
        private object f4040afField;
        
        private object f4040b0Field;
        
        private object f4040b1Field;
        
        private object f4040b2Field;
        
        private object f4040b3Field;
        
        private object f4040b4Field;
        
        private object f4040b5Field;
        
        private object f4040b6Field;
        
        private object f4040b7Field;
        
        private object f4040b8Field;
        
        private object f4040b9Field;
        
        private object f4040baField;
        
        private object f4040bbField;
        
        private object f4040bcField;
        
        private object f4040bdField;
        
        private object f4040beField;
        
        private object f4040bfField;
        
        private object f4040c0Field;
        
        private object f4040c1Field;
        
        private object f4040c2Field;
        
        private object f4040c3Field;
        
        private object f4040c4Field;
        
        private object f4040c5Field;
        
        private object f4040c6Field;
        
        private object f4040c7Field;
        
        private object f4040c8Field;
        
        private TimephasedDataType[] timephasedDataField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
                this.RaisePropertyChanged("UID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string TaskUID {
            get {
                return this.taskUIDField;
            }
            set {
                this.taskUIDField = value;
                this.RaisePropertyChanged("TaskUID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ResourceUID {
            get {
                return this.resourceUIDField;
            }
            set {
                this.resourceUIDField = value;
                this.RaisePropertyChanged("ResourceUID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string PercentWorkComplete {
            get {
                return this.percentWorkCompleteField;
            }
            set {
                this.percentWorkCompleteField = value;
                this.RaisePropertyChanged("PercentWorkComplete");
            }
        }
        
        /// <remarks/>
        public decimal ActualCost {
            get {
                return this.actualCostField;
            }
            set {
                this.actualCostField = value;
                this.RaisePropertyChanged("ActualCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualCostSpecified {
            get {
                return this.actualCostFieldSpecified;
            }
            set {
                this.actualCostFieldSpecified = value;
                this.RaisePropertyChanged("ActualCostSpecified");
            }
        }
        
        /// <remarks/>
        public System.DateTime ActualFinish {
            get {
                return this.actualFinishField;
            }
            set {
                this.actualFinishField = value;
                this.RaisePropertyChanged("ActualFinish");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualFinishSpecified {
            get {
                return this.actualFinishFieldSpecified;
            }
            set {
                this.actualFinishFieldSpecified = value;
                this.RaisePropertyChanged("ActualFinishSpecified");
            }
        }
        
        /// <remarks/>
        public decimal ActualOvertimeCost {
            get {
                return this.actualOvertimeCostField;
            }
            set {
                this.actualOvertimeCostField = value;
                this.RaisePropertyChanged("ActualOvertimeCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualOvertimeCostSpecified {
            get {
                return this.actualOvertimeCostFieldSpecified;
            }
            set {
                this.actualOvertimeCostFieldSpecified = value;
                this.RaisePropertyChanged("ActualOvertimeCostSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualOvertimeWork {
            get {
                return this.actualOvertimeWorkField;
            }
            set {
                this.actualOvertimeWorkField = value;
                this.RaisePropertyChanged("ActualOvertimeWork");
            }
        }
        
        /// <remarks/>
        public System.DateTime ActualStart {
            get {
                return this.actualStartField;
            }
            set {
                this.actualStartField = value;
                this.RaisePropertyChanged("ActualStart");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualStartSpecified {
            get {
                return this.actualStartFieldSpecified;
            }
            set {
                this.actualStartFieldSpecified = value;
                this.RaisePropertyChanged("ActualStartSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualWork {
            get {
                return this.actualWorkField;
            }
            set {
                this.actualWorkField = value;
                this.RaisePropertyChanged("ActualWork");
            }
        }
        
        /// <remarks/>
        public float ACWP {
            get {
                return this.aCWPField;
            }
            set {
                this.aCWPField = value;
                this.RaisePropertyChanged("ACWP");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ACWPSpecified {
            get {
                return this.aCWPFieldSpecified;
            }
            set {
                this.aCWPFieldSpecified = value;
                this.RaisePropertyChanged("ACWPSpecified");
            }
        }
        
        /// <remarks/>
        public bool Confirmed {
            get {
                return this.confirmedField;
            }
            set {
                this.confirmedField = value;
                this.RaisePropertyChanged("Confirmed");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConfirmedSpecified {
            get {
                return this.confirmedFieldSpecified;
            }
            set {
                this.confirmedFieldSpecified = value;
                this.RaisePropertyChanged("ConfirmedSpecified");
            }
        }
        
        /// <remarks/>
        public decimal Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSpecified {
            get {
                return this.costFieldSpecified;
            }
            set {
                this.costFieldSpecified = value;
                this.RaisePropertyChanged("CostSpecified");
            }
        }
        
        /// <remarks/>
        public ProjectAssignmentCostRateTable CostRateTable {
            get {
                return this.costRateTableField;
            }
            set {
                this.costRateTableField = value;
                this.RaisePropertyChanged("CostRateTable");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostRateTableSpecified {
            get {
                return this.costRateTableFieldSpecified;
            }
            set {
                this.costRateTableFieldSpecified = value;
                this.RaisePropertyChanged("CostRateTableSpecified");
            }
        }
        
        /// <remarks/>
        public float CostVariance {
            get {
                return this.costVarianceField;
            }
            set {
                this.costVarianceField = value;
                this.RaisePropertyChanged("CostVariance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostVarianceSpecified {
            get {
                return this.costVarianceFieldSpecified;
            }
            set {
                this.costVarianceFieldSpecified = value;
                this.RaisePropertyChanged("CostVarianceSpecified");
            }
        }
        
        /// <remarks/>
        public float CV {
            get {
                return this.cvField;
            }
            set {
                this.cvField = value;
                this.RaisePropertyChanged("CV");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CVSpecified {
            get {
                return this.cvFieldSpecified;
            }
            set {
                this.cvFieldSpecified = value;
                this.RaisePropertyChanged("CVSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Delay {
            get {
                return this.delayField;
            }
            set {
                this.delayField = value;
                this.RaisePropertyChanged("Delay");
            }
        }
        
        /// <remarks/>
        public System.DateTime Finish {
            get {
                return this.finishField;
            }
            set {
                this.finishField = value;
                this.RaisePropertyChanged("Finish");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishSpecified {
            get {
                return this.finishFieldSpecified;
            }
            set {
                this.finishFieldSpecified = value;
                this.RaisePropertyChanged("FinishSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string FinishVariance {
            get {
                return this.finishVarianceField;
            }
            set {
                this.finishVarianceField = value;
                this.RaisePropertyChanged("FinishVariance");
            }
        }
        
        /// <remarks/>
        public string Hyperlink {
            get {
                return this.hyperlinkField;
            }
            set {
                this.hyperlinkField = value;
                this.RaisePropertyChanged("Hyperlink");
            }
        }
        
        /// <remarks/>
        public string HyperlinkAddress {
            get {
                return this.hyperlinkAddressField;
            }
            set {
                this.hyperlinkAddressField = value;
                this.RaisePropertyChanged("HyperlinkAddress");
            }
        }
        
        /// <remarks/>
        public string HyperlinkSubAddress {
            get {
                return this.hyperlinkSubAddressField;
            }
            set {
                this.hyperlinkSubAddressField = value;
                this.RaisePropertyChanged("HyperlinkSubAddress");
            }
        }
        
        /// <remarks/>
        public float WorkVariance {
            get {
                return this.workVarianceField;
            }
            set {
                this.workVarianceField = value;
                this.RaisePropertyChanged("WorkVariance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkVarianceSpecified {
            get {
                return this.workVarianceFieldSpecified;
            }
            set {
                this.workVarianceFieldSpecified = value;
                this.RaisePropertyChanged("WorkVarianceSpecified");
            }
        }
        
        /// <remarks/>
        public bool HasFixedRateUnits {
            get {
                return this.hasFixedRateUnitsField;
            }
            set {
                this.hasFixedRateUnitsField = value;
                this.RaisePropertyChanged("HasFixedRateUnits");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasFixedRateUnitsSpecified {
            get {
                return this.hasFixedRateUnitsFieldSpecified;
            }
            set {
                this.hasFixedRateUnitsFieldSpecified = value;
                this.RaisePropertyChanged("HasFixedRateUnitsSpecified");
            }
        }
        
        /// <remarks/>
        public bool FixedMaterial {
            get {
                return this.fixedMaterialField;
            }
            set {
                this.fixedMaterialField = value;
                this.RaisePropertyChanged("FixedMaterial");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedMaterialSpecified {
            get {
                return this.fixedMaterialFieldSpecified;
            }
            set {
                this.fixedMaterialFieldSpecified = value;
                this.RaisePropertyChanged("FixedMaterialSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string LevelingDelay {
            get {
                return this.levelingDelayField;
            }
            set {
                this.levelingDelayField = value;
                this.RaisePropertyChanged("LevelingDelay");
            }
        }
        
        /// <remarks/>
        public ProjectAssignmentLevelingDelayFormat LevelingDelayFormat {
            get {
                return this.levelingDelayFormatField;
            }
            set {
                this.levelingDelayFormatField = value;
                this.RaisePropertyChanged("LevelingDelayFormat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelingDelayFormatSpecified {
            get {
                return this.levelingDelayFormatFieldSpecified;
            }
            set {
                this.levelingDelayFormatFieldSpecified = value;
                this.RaisePropertyChanged("LevelingDelayFormatSpecified");
            }
        }
        
        /// <remarks/>
        public bool LinkedFields {
            get {
                return this.linkedFieldsField;
            }
            set {
                this.linkedFieldsField = value;
                this.RaisePropertyChanged("LinkedFields");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LinkedFieldsSpecified {
            get {
                return this.linkedFieldsFieldSpecified;
            }
            set {
                this.linkedFieldsFieldSpecified = value;
                this.RaisePropertyChanged("LinkedFieldsSpecified");
            }
        }
        
        /// <remarks/>
        public bool Milestone {
            get {
                return this.milestoneField;
            }
            set {
                this.milestoneField = value;
                this.RaisePropertyChanged("Milestone");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MilestoneSpecified {
            get {
                return this.milestoneFieldSpecified;
            }
            set {
                this.milestoneFieldSpecified = value;
                this.RaisePropertyChanged("MilestoneSpecified");
            }
        }
        
        /// <remarks/>
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
                this.RaisePropertyChanged("Notes");
            }
        }
        
        /// <remarks/>
        public bool Overallocated {
            get {
                return this.overallocatedField;
            }
            set {
                this.overallocatedField = value;
                this.RaisePropertyChanged("Overallocated");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverallocatedSpecified {
            get {
                return this.overallocatedFieldSpecified;
            }
            set {
                this.overallocatedFieldSpecified = value;
                this.RaisePropertyChanged("OverallocatedSpecified");
            }
        }
        
        /// <remarks/>
        public decimal OvertimeCost {
            get {
                return this.overtimeCostField;
            }
            set {
                this.overtimeCostField = value;
                this.RaisePropertyChanged("OvertimeCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OvertimeCostSpecified {
            get {
                return this.overtimeCostFieldSpecified;
            }
            set {
                this.overtimeCostFieldSpecified = value;
                this.RaisePropertyChanged("OvertimeCostSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string OvertimeWork {
            get {
                return this.overtimeWorkField;
            }
            set {
                this.overtimeWorkField = value;
                this.RaisePropertyChanged("OvertimeWork");
            }
        }
        
        /// <remarks/>
        public float PeakUnits {
            get {
                return this.peakUnitsField;
            }
            set {
                this.peakUnitsField = value;
                this.RaisePropertyChanged("PeakUnits");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PeakUnitsSpecified {
            get {
                return this.peakUnitsFieldSpecified;
            }
            set {
                this.peakUnitsFieldSpecified = value;
                this.RaisePropertyChanged("PeakUnitsSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string RateScale {
            get {
                return this.rateScaleField;
            }
            set {
                this.rateScaleField = value;
                this.RaisePropertyChanged("RateScale");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string RegularWork {
            get {
                return this.regularWorkField;
            }
            set {
                this.regularWorkField = value;
                this.RaisePropertyChanged("RegularWork");
            }
        }
        
        /// <remarks/>
        public decimal RemainingCost {
            get {
                return this.remainingCostField;
            }
            set {
                this.remainingCostField = value;
                this.RaisePropertyChanged("RemainingCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingCostSpecified {
            get {
                return this.remainingCostFieldSpecified;
            }
            set {
                this.remainingCostFieldSpecified = value;
                this.RaisePropertyChanged("RemainingCostSpecified");
            }
        }
        
        /// <remarks/>
        public decimal RemainingOvertimeCost {
            get {
                return this.remainingOvertimeCostField;
            }
            set {
                this.remainingOvertimeCostField = value;
                this.RaisePropertyChanged("RemainingOvertimeCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingOvertimeCostSpecified {
            get {
                return this.remainingOvertimeCostFieldSpecified;
            }
            set {
                this.remainingOvertimeCostFieldSpecified = value;
                this.RaisePropertyChanged("RemainingOvertimeCostSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string RemainingOvertimeWork {
            get {
                return this.remainingOvertimeWorkField;
            }
            set {
                this.remainingOvertimeWorkField = value;
                this.RaisePropertyChanged("RemainingOvertimeWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string RemainingWork {
            get {
                return this.remainingWorkField;
            }
            set {
                this.remainingWorkField = value;
                this.RaisePropertyChanged("RemainingWork");
            }
        }
        
        /// <remarks/>
        public bool ResponsePending {
            get {
                return this.responsePendingField;
            }
            set {
                this.responsePendingField = value;
                this.RaisePropertyChanged("ResponsePending");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResponsePendingSpecified {
            get {
                return this.responsePendingFieldSpecified;
            }
            set {
                this.responsePendingFieldSpecified = value;
                this.RaisePropertyChanged("ResponsePendingSpecified");
            }
        }
        
        /// <remarks/>
        public System.DateTime Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
                this.RaisePropertyChanged("Start");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartSpecified {
            get {
                return this.startFieldSpecified;
            }
            set {
                this.startFieldSpecified = value;
                this.RaisePropertyChanged("StartSpecified");
            }
        }
        
        /// <remarks/>
        public System.DateTime Stop {
            get {
                return this.stopField;
            }
            set {
                this.stopField = value;
                this.RaisePropertyChanged("Stop");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StopSpecified {
            get {
                return this.stopFieldSpecified;
            }
            set {
                this.stopFieldSpecified = value;
                this.RaisePropertyChanged("StopSpecified");
            }
        }
        
        /// <remarks/>
        public System.DateTime Resume {
            get {
                return this.resumeField;
            }
            set {
                this.resumeField = value;
                this.RaisePropertyChanged("Resume");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResumeSpecified {
            get {
                return this.resumeFieldSpecified;
            }
            set {
                this.resumeFieldSpecified = value;
                this.RaisePropertyChanged("ResumeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StartVariance {
            get {
                return this.startVarianceField;
            }
            set {
                this.startVarianceField = value;
                this.RaisePropertyChanged("StartVariance");
            }
        }
        
        /// <remarks/>
        public bool Summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
                this.RaisePropertyChanged("Summary");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SummarySpecified {
            get {
                return this.summaryFieldSpecified;
            }
            set {
                this.summaryFieldSpecified = value;
                this.RaisePropertyChanged("SummarySpecified");
            }
        }
        
        /// <remarks/>
        public float SV {
            get {
                return this.svField;
            }
            set {
                this.svField = value;
                this.RaisePropertyChanged("SV");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SVSpecified {
            get {
                return this.svFieldSpecified;
            }
            set {
                this.svFieldSpecified = value;
                this.RaisePropertyChanged("SVSpecified");
            }
        }
        
        /// <remarks/>
        public float Units {
            get {
                return this.unitsField;
            }
            set {
                this.unitsField = value;
                this.RaisePropertyChanged("Units");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitsSpecified {
            get {
                return this.unitsFieldSpecified;
            }
            set {
                this.unitsFieldSpecified = value;
                this.RaisePropertyChanged("UnitsSpecified");
            }
        }
        
        /// <remarks/>
        public bool UpdateNeeded {
            get {
                return this.updateNeededField;
            }
            set {
                this.updateNeededField = value;
                this.RaisePropertyChanged("UpdateNeeded");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UpdateNeededSpecified {
            get {
                return this.updateNeededFieldSpecified;
            }
            set {
                this.updateNeededFieldSpecified = value;
                this.RaisePropertyChanged("UpdateNeededSpecified");
            }
        }
        
        /// <remarks/>
        public float VAC {
            get {
                return this.vACField;
            }
            set {
                this.vACField = value;
                this.RaisePropertyChanged("VAC");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VACSpecified {
            get {
                return this.vACFieldSpecified;
            }
            set {
                this.vACFieldSpecified = value;
                this.RaisePropertyChanged("VACSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string Work {
            get {
                return this.workField;
            }
            set {
                this.workField = value;
                this.RaisePropertyChanged("Work");
            }
        }
        
        /// <remarks/>
        public ProjectAssignmentWorkContour WorkContour {
            get {
                return this.workContourField;
            }
            set {
                this.workContourField = value;
                this.RaisePropertyChanged("WorkContour");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkContourSpecified {
            get {
                return this.workContourFieldSpecified;
            }
            set {
                this.workContourFieldSpecified = value;
                this.RaisePropertyChanged("WorkContourSpecified");
            }
        }
        
        /// <remarks/>
        public float BCWS {
            get {
                return this.bCWSField;
            }
            set {
                this.bCWSField = value;
                this.RaisePropertyChanged("BCWS");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWSSpecified {
            get {
                return this.bCWSFieldSpecified;
            }
            set {
                this.bCWSFieldSpecified = value;
                this.RaisePropertyChanged("BCWSSpecified");
            }
        }
        
        /// <remarks/>
        public float BCWP {
            get {
                return this.bCWPField;
            }
            set {
                this.bCWPField = value;
                this.RaisePropertyChanged("BCWP");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWPSpecified {
            get {
                return this.bCWPFieldSpecified;
            }
            set {
                this.bCWPFieldSpecified = value;
                this.RaisePropertyChanged("BCWPSpecified");
            }
        }
        
        /// <remarks/>
        public ProjectAssignmentBookingType BookingType {
            get {
                return this.bookingTypeField;
            }
            set {
                this.bookingTypeField = value;
                this.RaisePropertyChanged("BookingType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BookingTypeSpecified {
            get {
                return this.bookingTypeFieldSpecified;
            }
            set {
                this.bookingTypeFieldSpecified = value;
                this.RaisePropertyChanged("BookingTypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualWorkProtected {
            get {
                return this.actualWorkProtectedField;
            }
            set {
                this.actualWorkProtectedField = value;
                this.RaisePropertyChanged("ActualWorkProtected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualOvertimeWorkProtected {
            get {
                return this.actualOvertimeWorkProtectedField;
            }
            set {
                this.actualOvertimeWorkProtectedField = value;
                this.RaisePropertyChanged("ActualOvertimeWorkProtected");
            }
        }
        
        /// <remarks/>
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
                this.RaisePropertyChanged("CreationDate");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        public string AssnOwner {
            get {
                return this.assnOwnerField;
            }
            set {
                this.assnOwnerField = value;
                this.RaisePropertyChanged("AssnOwner");
            }
        }
        
        /// <remarks/>
        public string AssnOwnerGuid {
            get {
                return this.assnOwnerGuidField;
            }
            set {
                this.assnOwnerGuidField = value;
                this.RaisePropertyChanged("AssnOwnerGuid");
            }
        }
        
        /// <remarks/>
        public decimal BudgetCost {
            get {
                return this.budgetCostField;
            }
            set {
                this.budgetCostField = value;
                this.RaisePropertyChanged("BudgetCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BudgetCostSpecified {
            get {
                return this.budgetCostFieldSpecified;
            }
            set {
                this.budgetCostFieldSpecified = value;
                this.RaisePropertyChanged("BudgetCostSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string BudgetWork {
            get {
                return this.budgetWorkField;
            }
            set {
                this.budgetWorkField = value;
                this.RaisePropertyChanged("BudgetWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtendedAttribute")]
        public ProjectAssignmentExtendedAttribute[] ExtendedAttribute {
            get {
                return this.extendedAttributeField;
            }
            set {
                this.extendedAttributeField = value;
                this.RaisePropertyChanged("ExtendedAttribute");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Baseline")]
        public ProjectAssignmentBaseline[] Baseline {
            get {
                return this.baselineField;
            }
            set {
                this.baselineField = value;
                this.RaisePropertyChanged("Baseline");
            }
        }
        
        /// <remarks/>
        public object f404000 {
            get {
                return this.f404000Field;
            }
            set {
                this.f404000Field = value;
                this.RaisePropertyChanged("f404000");
            }
        }
        
        /// <remarks/>
        public object f404001 {
            get {
                return this.f404001Field;
            }
            set {
                this.f404001Field = value;
                this.RaisePropertyChanged("f404001");
            }
        }
        
        /// <remarks/>
        public object f404002 {
            get {
                return this.f404002Field;
            }
            set {
                this.f404002Field = value;
                this.RaisePropertyChanged("f404002");
            }
        }
        
        /// <remarks/>
        public object f404003 {
            get {
                return this.f404003Field;
            }
            set {
                this.f404003Field = value;
                this.RaisePropertyChanged("f404003");
            }
        }
        
        /// <remarks/>
        public object f404004 {
            get {
                return this.f404004Field;
            }
            set {
                this.f404004Field = value;
                this.RaisePropertyChanged("f404004");
            }
        }
        
        /// <remarks/>
        public object f404005 {
            get {
                return this.f404005Field;
            }
            set {
                this.f404005Field = value;
                this.RaisePropertyChanged("f404005");
            }
        }
        
        /// <remarks/>
        public object f404006 {
            get {
                return this.f404006Field;
            }
            set {
                this.f404006Field = value;
                this.RaisePropertyChanged("f404006");
            }
        }
        
        /// <remarks/>
        public object f404007 {
            get {
                return this.f404007Field;
            }
            set {
                this.f404007Field = value;
                this.RaisePropertyChanged("f404007");
            }
        }
        
        /// <remarks/>
        public object f404008 {
            get {
                return this.f404008Field;
            }
            set {
                this.f404008Field = value;
                this.RaisePropertyChanged("f404008");
            }
        }
        
        /// <remarks/>
        public object f404009 {
            get {
                return this.f404009Field;
            }
            set {
                this.f404009Field = value;
                this.RaisePropertyChanged("f404009");
            }
        }
        
        /// <remarks/>
        public object f40400a {
            get {
                return this.f40400aField;
            }
            set {
                this.f40400aField = value;
                this.RaisePropertyChanged("f40400a");
            }
        }
        
        /// <remarks/>
        public object f40400b {
            get {
                return this.f40400bField;
            }
            set {
                this.f40400bField = value;
                this.RaisePropertyChanged("f40400b");
            }
        }
        
        /// <remarks/>
        public object f40400c {
            get {
                return this.f40400cField;
            }
            set {
                this.f40400cField = value;
                this.RaisePropertyChanged("f40400c");
            }
        }
        
        /// <remarks/>
        public object f40400d {
            get {
                return this.f40400dField;
            }
            set {
                this.f40400dField = value;
                this.RaisePropertyChanged("f40400d");
            }
        }
        
        /// <remarks/>
        public object f40400e {
            get {
                return this.f40400eField;
            }
            set {
                this.f40400eField = value;
                this.RaisePropertyChanged("f40400e");
            }
        }
        
        /// <remarks/>
        public object f40400f {
            get {
                return this.f40400fField;
            }
            set {
                this.f40400fField = value;
                this.RaisePropertyChanged("f40400f");
            }
        }
        
        /// <remarks/>
        public object f404010 {
            get {
                return this.f404010Field;
            }
            set {
                this.f404010Field = value;
                this.RaisePropertyChanged("f404010");
            }
        }
        
        /// <remarks/>
        public object f404011 {
            get {
                return this.f404011Field;
            }
            set {
                this.f404011Field = value;
                this.RaisePropertyChanged("f404011");
            }
        }
        
        /// <remarks/>
        public object f404012 {
            get {
                return this.f404012Field;
            }
            set {
                this.f404012Field = value;
                this.RaisePropertyChanged("f404012");
            }
        }
        
        /// <remarks/>
        public object f404013 {
            get {
                return this.f404013Field;
            }
            set {
                this.f404013Field = value;
                this.RaisePropertyChanged("f404013");
            }
        }
        
        /// <remarks/>
        public object f404014 {
            get {
                return this.f404014Field;
            }
            set {
                this.f404014Field = value;
                this.RaisePropertyChanged("f404014");
            }
        }
        
        /// <remarks/>
        public object f404015 {
            get {
                return this.f404015Field;
            }
            set {
                this.f404015Field = value;
                this.RaisePropertyChanged("f404015");
            }
        }
        
        /// <remarks/>
        public object f404016 {
            get {
                return this.f404016Field;
            }
            set {
                this.f404016Field = value;
                this.RaisePropertyChanged("f404016");
            }
        }
        
        /// <remarks/>
        public object f404017 {
            get {
                return this.f404017Field;
            }
            set {
                this.f404017Field = value;
                this.RaisePropertyChanged("f404017");
            }
        }
        
        /// <remarks/>
        public object f404018 {
            get {
                return this.f404018Field;
            }
            set {
                this.f404018Field = value;
                this.RaisePropertyChanged("f404018");
            }
        }
        
        /// <remarks/>
        public object f404019 {
            get {
                return this.f404019Field;
            }
            set {
                this.f404019Field = value;
                this.RaisePropertyChanged("f404019");
            }
        }
        
        /// <remarks/>
        public object f40401a {
            get {
                return this.f40401aField;
            }
            set {
                this.f40401aField = value;
                this.RaisePropertyChanged("f40401a");
            }
        }
        
        /// <remarks/>
        public object f40401b {
            get {
                return this.f40401bField;
            }
            set {
                this.f40401bField = value;
                this.RaisePropertyChanged("f40401b");
            }
        }
        
        /// <remarks/>
        public object f40401c {
            get {
                return this.f40401cField;
            }
            set {
                this.f40401cField = value;
                this.RaisePropertyChanged("f40401c");
            }
        }
        
        /// <remarks/>
        public object f40401d {
            get {
                return this.f40401dField;
            }
            set {
                this.f40401dField = value;
                this.RaisePropertyChanged("f40401d");
            }
        }
        
        /// <remarks/>
        public object f40401e {
            get {
                return this.f40401eField;
            }
            set {
                this.f40401eField = value;
                this.RaisePropertyChanged("f40401e");
            }
        }
        
        /// <remarks/>
        public object f40401f {
            get {
                return this.f40401fField;
            }
            set {
                this.f40401fField = value;
                this.RaisePropertyChanged("f40401f");
            }
        }
        
        /// <remarks/>
        public object f404020 {
            get {
                return this.f404020Field;
            }
            set {
                this.f404020Field = value;
                this.RaisePropertyChanged("f404020");
            }
        }
        
        /// <remarks/>
        public object f404021 {
            get {
                return this.f404021Field;
            }
            set {
                this.f404021Field = value;
                this.RaisePropertyChanged("f404021");
            }
        }
        
        /// <remarks/>
        public object f404022 {
            get {
                return this.f404022Field;
            }
            set {
                this.f404022Field = value;
                this.RaisePropertyChanged("f404022");
            }
        }
        
        /// <remarks/>
        public object f404023 {
            get {
                return this.f404023Field;
            }
            set {
                this.f404023Field = value;
                this.RaisePropertyChanged("f404023");
            }
        }
        
        /// <remarks/>
        public object f404024 {
            get {
                return this.f404024Field;
            }
            set {
                this.f404024Field = value;
                this.RaisePropertyChanged("f404024");
            }
        }
        
        /// <remarks/>
        public object f404025 {
            get {
                return this.f404025Field;
            }
            set {
                this.f404025Field = value;
                this.RaisePropertyChanged("f404025");
            }
        }
        
        /// <remarks/>
        public object f404026 {
            get {
                return this.f404026Field;
            }
            set {
                this.f404026Field = value;
                this.RaisePropertyChanged("f404026");
            }
        }
        
        /// <remarks/>
        public object f404027 {
            get {
                return this.f404027Field;
            }
            set {
                this.f404027Field = value;
                this.RaisePropertyChanged("f404027");
            }
        }
        
        /// <remarks/>
        public object f404028 {
            get {
                return this.f404028Field;
            }
            set {
                this.f404028Field = value;
                this.RaisePropertyChanged("f404028");
            }
        }
        
        /// <remarks/>
        public object f404029 {
            get {
                return this.f404029Field;
            }
            set {
                this.f404029Field = value;
                this.RaisePropertyChanged("f404029");
            }
        }
        
        /// <remarks/>
        public object f40402a {
            get {
                return this.f40402aField;
            }
            set {
                this.f40402aField = value;
                this.RaisePropertyChanged("f40402a");
            }
        }
        
        /// <remarks/>
        public object f40402b {
            get {
                return this.f40402bField;
            }
            set {
                this.f40402bField = value;
                this.RaisePropertyChanged("f40402b");
            }
        }
        
        /// <remarks/>
        public object f40402c {
            get {
                return this.f40402cField;
            }
            set {
                this.f40402cField = value;
                this.RaisePropertyChanged("f40402c");
            }
        }
        
        /// <remarks/>
        public object f40402d {
            get {
                return this.f40402dField;
            }
            set {
                this.f40402dField = value;
                this.RaisePropertyChanged("f40402d");
            }
        }
        
        /// <remarks/>
        public object f40402e {
            get {
                return this.f40402eField;
            }
            set {
                this.f40402eField = value;
                this.RaisePropertyChanged("f40402e");
            }
        }
        
        /// <remarks/>
        public object f40402f {
            get {
                return this.f40402fField;
            }
            set {
                this.f40402fField = value;
                this.RaisePropertyChanged("f40402f");
            }
        }
        
        /// <remarks/>
        public object f404030 {
            get {
                return this.f404030Field;
            }
            set {
                this.f404030Field = value;
                this.RaisePropertyChanged("f404030");
            }
        }
        
        /// <remarks/>
        public object f404031 {
            get {
                return this.f404031Field;
            }
            set {
                this.f404031Field = value;
                this.RaisePropertyChanged("f404031");
            }
        }
        
        /// <remarks/>
        public object f404032 {
            get {
                return this.f404032Field;
            }
            set {
                this.f404032Field = value;
                this.RaisePropertyChanged("f404032");
            }
        }
        
        /// <remarks/>
        public object f404033 {
            get {
                return this.f404033Field;
            }
            set {
                this.f404033Field = value;
                this.RaisePropertyChanged("f404033");
            }
        }
        
        /// <remarks/>
        public object f404034 {
            get {
                return this.f404034Field;
            }
            set {
                this.f404034Field = value;
                this.RaisePropertyChanged("f404034");
            }
        }
        
        /// <remarks/>
        public object f404035 {
            get {
                return this.f404035Field;
            }
            set {
                this.f404035Field = value;
                this.RaisePropertyChanged("f404035");
            }
        }
        
        /// <remarks/>
        public object f404036 {
            get {
                return this.f404036Field;
            }
            set {
                this.f404036Field = value;
                this.RaisePropertyChanged("f404036");
            }
        }
        
        /// <remarks/>
        public object f404037 {
            get {
                return this.f404037Field;
            }
            set {
                this.f404037Field = value;
                this.RaisePropertyChanged("f404037");
            }
        }
        
        /// <remarks/>
        public object f404038 {
            get {
                return this.f404038Field;
            }
            set {
                this.f404038Field = value;
                this.RaisePropertyChanged("f404038");
            }
        }
        
        /// <remarks/>
        public object f404039 {
            get {
                return this.f404039Field;
            }
            set {
                this.f404039Field = value;
                this.RaisePropertyChanged("f404039");
            }
        }
        
        /// <remarks/>
        public object f40403a {
            get {
                return this.f40403aField;
            }
            set {
                this.f40403aField = value;
                this.RaisePropertyChanged("f40403a");
            }
        }
        
        /// <remarks/>
        public object f40403b {
            get {
                return this.f40403bField;
            }
            set {
                this.f40403bField = value;
                this.RaisePropertyChanged("f40403b");
            }
        }
        
        /// <remarks/>
        public object f40403c {
            get {
                return this.f40403cField;
            }
            set {
                this.f40403cField = value;
                this.RaisePropertyChanged("f40403c");
            }
        }
        
        /// <remarks/>
        public object f40403d {
            get {
                return this.f40403dField;
            }
            set {
                this.f40403dField = value;
                this.RaisePropertyChanged("f40403d");
            }
        }
        
        /// <remarks/>
        public object f40403e {
            get {
                return this.f40403eField;
            }
            set {
                this.f40403eField = value;
                this.RaisePropertyChanged("f40403e");
            }
        }
        
        /// <remarks/>
        public object f40403f {
            get {
                return this.f40403fField;
            }
            set {
                this.f40403fField = value;
                this.RaisePropertyChanged("f40403f");
            }
        }
        
        /// <remarks/>
        public object f404040 {
            get {
                return this.f404040Field;
            }
            set {
                this.f404040Field = value;
                this.RaisePropertyChanged("f404040");
            }
        }
        
        /// <remarks/>
        public object f404041 {
            get {
                return this.f404041Field;
            }
            set {
                this.f404041Field = value;
                this.RaisePropertyChanged("f404041");
            }
        }
        
        /// <remarks/>
        public object f404042 {
            get {
                return this.f404042Field;
            }
            set {
                this.f404042Field = value;
                this.RaisePropertyChanged("f404042");
            }
        }
        
        /// <remarks/>
        public object f404043 {
            get {
                return this.f404043Field;
            }
            set {
                this.f404043Field = value;
                this.RaisePropertyChanged("f404043");
            }
        }
        
        /// <remarks/>
        public object f404044 {
            get {
                return this.f404044Field;
            }
            set {
                this.f404044Field = value;
                this.RaisePropertyChanged("f404044");
            }
        }
        
        /// <remarks/>
        public object f404045 {
            get {
                return this.f404045Field;
            }
            set {
                this.f404045Field = value;
                this.RaisePropertyChanged("f404045");
            }
        }
        
        /// <remarks/>
        public object f404046 {
            get {
                return this.f404046Field;
            }
            set {
                this.f404046Field = value;
                this.RaisePropertyChanged("f404046");
            }
        }
        
        /// <remarks/>
        public object f404047 {
            get {
                return this.f404047Field;
            }
            set {
                this.f404047Field = value;
                this.RaisePropertyChanged("f404047");
            }
        }
        
        /// <remarks/>
        public object f404048 {
            get {
                return this.f404048Field;
            }
            set {
                this.f404048Field = value;
                this.RaisePropertyChanged("f404048");
            }
        }
        
        /// <remarks/>
        public object f404049 {
            get {
                return this.f404049Field;
            }
            set {
                this.f404049Field = value;
                this.RaisePropertyChanged("f404049");
            }
        }
        
        /// <remarks/>
        public object f40404a {
            get {
                return this.f40404aField;
            }
            set {
                this.f40404aField = value;
                this.RaisePropertyChanged("f40404a");
            }
        }
        
        /// <remarks/>
        public object f40404b {
            get {
                return this.f40404bField;
            }
            set {
                this.f40404bField = value;
                this.RaisePropertyChanged("f40404b");
            }
        }
        
        /// <remarks/>
        public object f40404c {
            get {
                return this.f40404cField;
            }
            set {
                this.f40404cField = value;
                this.RaisePropertyChanged("f40404c");
            }
        }
        
        /// <remarks/>
        public object f40404d {
            get {
                return this.f40404dField;
            }
            set {
                this.f40404dField = value;
                this.RaisePropertyChanged("f40404d");
            }
        }
        
        /// <remarks/>
        public object f40404e {
            get {
                return this.f40404eField;
            }
            set {
                this.f40404eField = value;
                this.RaisePropertyChanged("f40404e");
            }
        }
        
        /// <remarks/>
        public object f40404f {
            get {
                return this.f40404fField;
            }
            set {
                this.f40404fField = value;
                this.RaisePropertyChanged("f40404f");
            }
        }
        
        /// <remarks/>
        public object f404050 {
            get {
                return this.f404050Field;
            }
            set {
                this.f404050Field = value;
                this.RaisePropertyChanged("f404050");
            }
        }
        
        /// <remarks/>
        public object f404051 {
            get {
                return this.f404051Field;
            }
            set {
                this.f404051Field = value;
                this.RaisePropertyChanged("f404051");
            }
        }
        
        /// <remarks/>
        public object f404052 {
            get {
                return this.f404052Field;
            }
            set {
                this.f404052Field = value;
                this.RaisePropertyChanged("f404052");
            }
        }
        
        /// <remarks/>
        public object f404053 {
            get {
                return this.f404053Field;
            }
            set {
                this.f404053Field = value;
                this.RaisePropertyChanged("f404053");
            }
        }
        
        /// <remarks/>
        public object f404054 {
            get {
                return this.f404054Field;
            }
            set {
                this.f404054Field = value;
                this.RaisePropertyChanged("f404054");
            }
        }
        
        /// <remarks/>
        public object f404055 {
            get {
                return this.f404055Field;
            }
            set {
                this.f404055Field = value;
                this.RaisePropertyChanged("f404055");
            }
        }
        
        /// <remarks/>
        public object f404056 {
            get {
                return this.f404056Field;
            }
            set {
                this.f404056Field = value;
                this.RaisePropertyChanged("f404056");
            }
        }
        
        /// <remarks/>
        public object f404057 {
            get {
                return this.f404057Field;
            }
            set {
                this.f404057Field = value;
                this.RaisePropertyChanged("f404057");
            }
        }
        
        /// <remarks/>
        public object f404058 {
            get {
                return this.f404058Field;
            }
            set {
                this.f404058Field = value;
                this.RaisePropertyChanged("f404058");
            }
        }
        
        /// <remarks/>
        public object f404059 {
            get {
                return this.f404059Field;
            }
            set {
                this.f404059Field = value;
                this.RaisePropertyChanged("f404059");
            }
        }
        
        /// <remarks/>
        public object f40405a {
            get {
                return this.f40405aField;
            }
            set {
                this.f40405aField = value;
                this.RaisePropertyChanged("f40405a");
            }
        }
        
        /// <remarks/>
        public object f40405b {
            get {
                return this.f40405bField;
            }
            set {
                this.f40405bField = value;
                this.RaisePropertyChanged("f40405b");
            }
        }
        
        /// <remarks/>
        public object f40405c {
            get {
                return this.f40405cField;
            }
            set {
                this.f40405cField = value;
                this.RaisePropertyChanged("f40405c");
            }
        }
        
        /// <remarks/>
        public object f40405d {
            get {
                return this.f40405dField;
            }
            set {
                this.f40405dField = value;
                this.RaisePropertyChanged("f40405d");
            }
        }
        
        /// <remarks/>
        public object f40405e {
            get {
                return this.f40405eField;
            }
            set {
                this.f40405eField = value;
                this.RaisePropertyChanged("f40405e");
            }
        }
        
        /// <remarks/>
        public object f40405f {
            get {
                return this.f40405fField;
            }
            set {
                this.f40405fField = value;
                this.RaisePropertyChanged("f40405f");
            }
        }
        
        /// <remarks/>
        public object f404060 {
            get {
                return this.f404060Field;
            }
            set {
                this.f404060Field = value;
                this.RaisePropertyChanged("f404060");
            }
        }
        
        /// <remarks/>
        public object f404061 {
            get {
                return this.f404061Field;
            }
            set {
                this.f404061Field = value;
                this.RaisePropertyChanged("f404061");
            }
        }
        
        /// <remarks/>
        public object f404062 {
            get {
                return this.f404062Field;
            }
            set {
                this.f404062Field = value;
                this.RaisePropertyChanged("f404062");
            }
        }
        
        /// <remarks/>
        public object f404063 {
            get {
                return this.f404063Field;
            }
            set {
                this.f404063Field = value;
                this.RaisePropertyChanged("f404063");
            }
        }
        
        /// <remarks/>
        public object f404064 {
            get {
                return this.f404064Field;
            }
            set {
                this.f404064Field = value;
                this.RaisePropertyChanged("f404064");
            }
        }
        
        /// <remarks/>
        public object f404065 {
            get {
                return this.f404065Field;
            }
            set {
                this.f404065Field = value;
                this.RaisePropertyChanged("f404065");
            }
        }
        
        /// <remarks/>
        public object f404066 {
            get {
                return this.f404066Field;
            }
            set {
                this.f404066Field = value;
                this.RaisePropertyChanged("f404066");
            }
        }
        
        /// <remarks/>
        public object f404067 {
            get {
                return this.f404067Field;
            }
            set {
                this.f404067Field = value;
                this.RaisePropertyChanged("f404067");
            }
        }
        
        /// <remarks/>
        public object f404068 {
            get {
                return this.f404068Field;
            }
            set {
                this.f404068Field = value;
                this.RaisePropertyChanged("f404068");
            }
        }
        
        /// <remarks/>
        public object f404069 {
            get {
                return this.f404069Field;
            }
            set {
                this.f404069Field = value;
                this.RaisePropertyChanged("f404069");
            }
        }
        
        /// <remarks/>
        public object f40406a {
            get {
                return this.f40406aField;
            }
            set {
                this.f40406aField = value;
                this.RaisePropertyChanged("f40406a");
            }
        }
        
        /// <remarks/>
        public object f40406b {
            get {
                return this.f40406bField;
            }
            set {
                this.f40406bField = value;
                this.RaisePropertyChanged("f40406b");
            }
        }
        
        /// <remarks/>
        public object f40406c {
            get {
                return this.f40406cField;
            }
            set {
                this.f40406cField = value;
                this.RaisePropertyChanged("f40406c");
            }
        }
        
        /// <remarks/>
        public object f40406d {
            get {
                return this.f40406dField;
            }
            set {
                this.f40406dField = value;
                this.RaisePropertyChanged("f40406d");
            }
        }
        
        /// <remarks/>
        public object f40406e {
            get {
                return this.f40406eField;
            }
            set {
                this.f40406eField = value;
                this.RaisePropertyChanged("f40406e");
            }
        }
        
        /// <remarks/>
        public object f40406f {
            get {
                return this.f40406fField;
            }
            set {
                this.f40406fField = value;
                this.RaisePropertyChanged("f40406f");
            }
        }
        
        /// <remarks/>
        public object f404070 {
            get {
                return this.f404070Field;
            }
            set {
                this.f404070Field = value;
                this.RaisePropertyChanged("f404070");
            }
        }
        
        /// <remarks/>
        public object f404071 {
            get {
                return this.f404071Field;
            }
            set {
                this.f404071Field = value;
                this.RaisePropertyChanged("f404071");
            }
        }
        
        /// <remarks/>
        public object f404072 {
            get {
                return this.f404072Field;
            }
            set {
                this.f404072Field = value;
                this.RaisePropertyChanged("f404072");
            }
        }
        
        /// <remarks/>
        public object f404073 {
            get {
                return this.f404073Field;
            }
            set {
                this.f404073Field = value;
                this.RaisePropertyChanged("f404073");
            }
        }
        
        /// <remarks/>
        public object f404074 {
            get {
                return this.f404074Field;
            }
            set {
                this.f404074Field = value;
                this.RaisePropertyChanged("f404074");
            }
        }
        
        /// <remarks/>
        public object f404075 {
            get {
                return this.f404075Field;
            }
            set {
                this.f404075Field = value;
                this.RaisePropertyChanged("f404075");
            }
        }
        
        /// <remarks/>
        public object f404076 {
            get {
                return this.f404076Field;
            }
            set {
                this.f404076Field = value;
                this.RaisePropertyChanged("f404076");
            }
        }
        
        /// <remarks/>
        public object f404077 {
            get {
                return this.f404077Field;
            }
            set {
                this.f404077Field = value;
                this.RaisePropertyChanged("f404077");
            }
        }
        
        /// <remarks/>
        public object f404078 {
            get {
                return this.f404078Field;
            }
            set {
                this.f404078Field = value;
                this.RaisePropertyChanged("f404078");
            }
        }
        
        /// <remarks/>
        public object f404079 {
            get {
                return this.f404079Field;
            }
            set {
                this.f404079Field = value;
                this.RaisePropertyChanged("f404079");
            }
        }
        
        /// <remarks/>
        public object f40407a {
            get {
                return this.f40407aField;
            }
            set {
                this.f40407aField = value;
                this.RaisePropertyChanged("f40407a");
            }
        }
        
        /// <remarks/>
        public object f40407b {
            get {
                return this.f40407bField;
            }
            set {
                this.f40407bField = value;
                this.RaisePropertyChanged("f40407b");
            }
        }
        
        /// <remarks/>
        public object f40407c {
            get {
                return this.f40407cField;
            }
            set {
                this.f40407cField = value;
                this.RaisePropertyChanged("f40407c");
            }
        }
        
        /// <remarks/>
        public object f40407d {
            get {
                return this.f40407dField;
            }
            set {
                this.f40407dField = value;
                this.RaisePropertyChanged("f40407d");
            }
        }
        
        /// <remarks/>
        public object f40407e {
            get {
                return this.f40407eField;
            }
            set {
                this.f40407eField = value;
                this.RaisePropertyChanged("f40407e");
            }
        }
        
        /// <remarks/>
        public object f40407f {
            get {
                return this.f40407fField;
            }
            set {
                this.f40407fField = value;
                this.RaisePropertyChanged("f40407f");
            }
        }
        
        /// <remarks/>
        public object f404080 {
            get {
                return this.f404080Field;
            }
            set {
                this.f404080Field = value;
                this.RaisePropertyChanged("f404080");
            }
        }
        
        /// <remarks/>
        public object f404081 {
            get {
                return this.f404081Field;
            }
            set {
                this.f404081Field = value;
                this.RaisePropertyChanged("f404081");
            }
        }
        
        /// <remarks/>
        public object f404082 {
            get {
                return this.f404082Field;
            }
            set {
                this.f404082Field = value;
                this.RaisePropertyChanged("f404082");
            }
        }
        
        /// <remarks/>
        public object f404083 {
            get {
                return this.f404083Field;
            }
            set {
                this.f404083Field = value;
                this.RaisePropertyChanged("f404083");
            }
        }
        
        /// <remarks/>
        public object f404084 {
            get {
                return this.f404084Field;
            }
            set {
                this.f404084Field = value;
                this.RaisePropertyChanged("f404084");
            }
        }
        
        /// <remarks/>
        public object f404085 {
            get {
                return this.f404085Field;
            }
            set {
                this.f404085Field = value;
                this.RaisePropertyChanged("f404085");
            }
        }
        
        /// <remarks/>
        public object f404086 {
            get {
                return this.f404086Field;
            }
            set {
                this.f404086Field = value;
                this.RaisePropertyChanged("f404086");
            }
        }
        
        /// <remarks/>
        public object f404087 {
            get {
                return this.f404087Field;
            }
            set {
                this.f404087Field = value;
                this.RaisePropertyChanged("f404087");
            }
        }
        
        /// <remarks/>
        public object f404088 {
            get {
                return this.f404088Field;
            }
            set {
                this.f404088Field = value;
                this.RaisePropertyChanged("f404088");
            }
        }
        
        /// <remarks/>
        public object f404089 {
            get {
                return this.f404089Field;
            }
            set {
                this.f404089Field = value;
                this.RaisePropertyChanged("f404089");
            }
        }
        
        /// <remarks/>
        public object f40408a {
            get {
                return this.f40408aField;
            }
            set {
                this.f40408aField = value;
                this.RaisePropertyChanged("f40408a");
            }
        }
        
        /// <remarks/>
        public object f40408b {
            get {
                return this.f40408bField;
            }
            set {
                this.f40408bField = value;
                this.RaisePropertyChanged("f40408b");
            }
        }
        
        /// <remarks/>
        public object f40408c {
            get {
                return this.f40408cField;
            }
            set {
                this.f40408cField = value;
                this.RaisePropertyChanged("f40408c");
            }
        }
        
        /// <remarks/>
        public object f40408d {
            get {
                return this.f40408dField;
            }
            set {
                this.f40408dField = value;
                this.RaisePropertyChanged("f40408d");
            }
        }
        
        /// <remarks/>
        public object f40408e {
            get {
                return this.f40408eField;
            }
            set {
                this.f40408eField = value;
                this.RaisePropertyChanged("f40408e");
            }
        }
        
        /// <remarks/>
        public object f40408f {
            get {
                return this.f40408fField;
            }
            set {
                this.f40408fField = value;
                this.RaisePropertyChanged("f40408f");
            }
        }
        
        /// <remarks/>
        public object f404090 {
            get {
                return this.f404090Field;
            }
            set {
                this.f404090Field = value;
                this.RaisePropertyChanged("f404090");
            }
        }
        
        /// <remarks/>
        public object f404091 {
            get {
                return this.f404091Field;
            }
            set {
                this.f404091Field = value;
                this.RaisePropertyChanged("f404091");
            }
        }
        
        /// <remarks/>
        public object f404092 {
            get {
                return this.f404092Field;
            }
            set {
                this.f404092Field = value;
                this.RaisePropertyChanged("f404092");
            }
        }
        
        /// <remarks/>
        public object f404093 {
            get {
                return this.f404093Field;
            }
            set {
                this.f404093Field = value;
                this.RaisePropertyChanged("f404093");
            }
        }
        
        /// <remarks/>
        public object f404094 {
            get {
                return this.f404094Field;
            }
            set {
                this.f404094Field = value;
                this.RaisePropertyChanged("f404094");
            }
        }
        
        /// <remarks/>
        public object f404095 {
            get {
                return this.f404095Field;
            }
            set {
                this.f404095Field = value;
                this.RaisePropertyChanged("f404095");
            }
        }
        
        /// <remarks/>
        public object f404096 {
            get {
                return this.f404096Field;
            }
            set {
                this.f404096Field = value;
                this.RaisePropertyChanged("f404096");
            }
        }
        
        /// <remarks/>
        public object f404097 {
            get {
                return this.f404097Field;
            }
            set {
                this.f404097Field = value;
                this.RaisePropertyChanged("f404097");
            }
        }
        
        /// <remarks/>
        public object f404098 {
            get {
                return this.f404098Field;
            }
            set {
                this.f404098Field = value;
                this.RaisePropertyChanged("f404098");
            }
        }
        
        /// <remarks/>
        public object f404099 {
            get {
                return this.f404099Field;
            }
            set {
                this.f404099Field = value;
                this.RaisePropertyChanged("f404099");
            }
        }
        
        /// <remarks/>
        public object f40409a {
            get {
                return this.f40409aField;
            }
            set {
                this.f40409aField = value;
                this.RaisePropertyChanged("f40409a");
            }
        }
        
        /// <remarks/>
        public object f40409b {
            get {
                return this.f40409bField;
            }
            set {
                this.f40409bField = value;
                this.RaisePropertyChanged("f40409b");
            }
        }
        
        /// <remarks/>
        public object f40409c {
            get {
                return this.f40409cField;
            }
            set {
                this.f40409cField = value;
                this.RaisePropertyChanged("f40409c");
            }
        }
        
        /// <remarks/>
        public object f40409d {
            get {
                return this.f40409dField;
            }
            set {
                this.f40409dField = value;
                this.RaisePropertyChanged("f40409d");
            }
        }
        
        /// <remarks/>
        public object f40409e {
            get {
                return this.f40409eField;
            }
            set {
                this.f40409eField = value;
                this.RaisePropertyChanged("f40409e");
            }
        }
        
        /// <remarks/>
        public object f40409f {
            get {
                return this.f40409fField;
            }
            set {
                this.f40409fField = value;
                this.RaisePropertyChanged("f40409f");
            }
        }
        
        /// <remarks/>
        public object f4040a0 {
            get {
                return this.f4040a0Field;
            }
            set {
                this.f4040a0Field = value;
                this.RaisePropertyChanged("f4040a0");
            }
        }
        
        /// <remarks/>
        public object f4040a1 {
            get {
                return this.f4040a1Field;
            }
            set {
                this.f4040a1Field = value;
                this.RaisePropertyChanged("f4040a1");
            }
        }
        
        /// <remarks/>
        public object f4040a2 {
            get {
                return this.f4040a2Field;
            }
            set {
                this.f4040a2Field = value;
                this.RaisePropertyChanged("f4040a2");
            }
        }
        
        /// <remarks/>
        public object f4040a3 {
            get {
                return this.f4040a3Field;
            }
            set {
                this.f4040a3Field = value;
                this.RaisePropertyChanged("f4040a3");
            }
        }
        
        /// <remarks/>
        public object f4040a4 {
            get {
                return this.f4040a4Field;
            }
            set {
                this.f4040a4Field = value;
                this.RaisePropertyChanged("f4040a4");
            }
        }
        
        /// <remarks/>
        public object f4040a5 {
            get {
                return this.f4040a5Field;
            }
            set {
                this.f4040a5Field = value;
                this.RaisePropertyChanged("f4040a5");
            }
        }
        
        /// <remarks/>
        public object f4040a6 {
            get {
                return this.f4040a6Field;
            }
            set {
                this.f4040a6Field = value;
                this.RaisePropertyChanged("f4040a6");
            }
        }
        
        /// <remarks/>
        public object f4040a7 {
            get {
                return this.f4040a7Field;
            }
            set {
                this.f4040a7Field = value;
                this.RaisePropertyChanged("f4040a7");
            }
        }
        
        /// <remarks/>
        public object f4040a8 {
            get {
                return this.f4040a8Field;
            }
            set {
                this.f4040a8Field = value;
                this.RaisePropertyChanged("f4040a8");
            }
        }
        
        /// <remarks/>
        public object f4040a9 {
            get {
                return this.f4040a9Field;
            }
            set {
                this.f4040a9Field = value;
                this.RaisePropertyChanged("f4040a9");
            }
        }
        
        /// <remarks/>
        public object f4040aa {
            get {
                return this.f4040aaField;
            }
            set {
                this.f4040aaField = value;
                this.RaisePropertyChanged("f4040aa");
            }
        }
        
        /// <remarks/>
        public object f4040ab {
            get {
                return this.f4040abField;
            }
            set {
                this.f4040abField = value;
                this.RaisePropertyChanged("f4040ab");
            }
        }
        
        /// <remarks/>
        public object f4040ac {
            get {
                return this.f4040acField;
            }
            set {
                this.f4040acField = value;
                this.RaisePropertyChanged("f4040ac");
            }
        }
        
        /// <remarks/>
        public object f4040ad {
            get {
                return this.f4040adField;
            }
            set {
                this.f4040adField = value;
                this.RaisePropertyChanged("f4040ad");
            }
        }
        
        /// <remarks/>
        public object f4040ae {
            get {
                return this.f4040aeField;
            }
            set {
                this.f4040aeField = value;
                this.RaisePropertyChanged("f4040ae");
            }
        }
        
        /// <remarks/>
        public object f4040af {
            get {
                return this.f4040afField;
            }
            set {
                this.f4040afField = value;
                this.RaisePropertyChanged("f4040af");
            }
        }
        
        /// <remarks/>
        public object f4040b0 {
            get {
                return this.f4040b0Field;
            }
            set {
                this.f4040b0Field = value;
                this.RaisePropertyChanged("f4040b0");
            }
        }
        
        /// <remarks/>
        public object f4040b1 {
            get {
                return this.f4040b1Field;
            }
            set {
                this.f4040b1Field = value;
                this.RaisePropertyChanged("f4040b1");
            }
        }
        
        /// <remarks/>
        public object f4040b2 {
            get {
                return this.f4040b2Field;
            }
            set {
                this.f4040b2Field = value;
                this.RaisePropertyChanged("f4040b2");
            }
        }
        
        /// <remarks/>
        public object f4040b3 {
            get {
                return this.f4040b3Field;
            }
            set {
                this.f4040b3Field = value;
                this.RaisePropertyChanged("f4040b3");
            }
        }
        
        /// <remarks/>
        public object f4040b4 {
            get {
                return this.f4040b4Field;
            }
            set {
                this.f4040b4Field = value;
                this.RaisePropertyChanged("f4040b4");
            }
        }
        
        /// <remarks/>
        public object f4040b5 {
            get {
                return this.f4040b5Field;
            }
            set {
                this.f4040b5Field = value;
                this.RaisePropertyChanged("f4040b5");
            }
        }
        
        /// <remarks/>
        public object f4040b6 {
            get {
                return this.f4040b6Field;
            }
            set {
                this.f4040b6Field = value;
                this.RaisePropertyChanged("f4040b6");
            }
        }
        
        /// <remarks/>
        public object f4040b7 {
            get {
                return this.f4040b7Field;
            }
            set {
                this.f4040b7Field = value;
                this.RaisePropertyChanged("f4040b7");
            }
        }
        
        /// <remarks/>
        public object f4040b8 {
            get {
                return this.f4040b8Field;
            }
            set {
                this.f4040b8Field = value;
                this.RaisePropertyChanged("f4040b8");
            }
        }
        
        /// <remarks/>
        public object f4040b9 {
            get {
                return this.f4040b9Field;
            }
            set {
                this.f4040b9Field = value;
                this.RaisePropertyChanged("f4040b9");
            }
        }
        
        /// <remarks/>
        public object f4040ba {
            get {
                return this.f4040baField;
            }
            set {
                this.f4040baField = value;
                this.RaisePropertyChanged("f4040ba");
            }
        }
        
        /// <remarks/>
        public object f4040bb {
            get {
                return this.f4040bbField;
            }
            set {
                this.f4040bbField = value;
                this.RaisePropertyChanged("f4040bb");
            }
        }
        
        /// <remarks/>
        public object f4040bc {
            get {
                return this.f4040bcField;
            }
            set {
                this.f4040bcField = value;
                this.RaisePropertyChanged("f4040bc");
            }
        }
        
        /// <remarks/>
        public object f4040bd {
            get {
                return this.f4040bdField;
            }
            set {
                this.f4040bdField = value;
                this.RaisePropertyChanged("f4040bd");
            }
        }
        
        /// <remarks/>
        public object f4040be {
            get {
                return this.f4040beField;
            }
            set {
                this.f4040beField = value;
                this.RaisePropertyChanged("f4040be");
            }
        }
        
        /// <remarks/>
        public object f4040bf {
            get {
                return this.f4040bfField;
            }
            set {
                this.f4040bfField = value;
                this.RaisePropertyChanged("f4040bf");
            }
        }
        
        /// <remarks/>
        public object f4040c0 {
            get {
                return this.f4040c0Field;
            }
            set {
                this.f4040c0Field = value;
                this.RaisePropertyChanged("f4040c0");
            }
        }
        
        /// <remarks/>
        public object f4040c1 {
            get {
                return this.f4040c1Field;
            }
            set {
                this.f4040c1Field = value;
                this.RaisePropertyChanged("f4040c1");
            }
        }
        
        /// <remarks/>
        public object f4040c2 {
            get {
                return this.f4040c2Field;
            }
            set {
                this.f4040c2Field = value;
                this.RaisePropertyChanged("f4040c2");
            }
        }
        
        /// <remarks/>
        public object f4040c3 {
            get {
                return this.f4040c3Field;
            }
            set {
                this.f4040c3Field = value;
                this.RaisePropertyChanged("f4040c3");
            }
        }
        
        /// <remarks/>
        public object f4040c4 {
            get {
                return this.f4040c4Field;
            }
            set {
                this.f4040c4Field = value;
                this.RaisePropertyChanged("f4040c4");
            }
        }
        
        /// <remarks/>
        public object f4040c5 {
            get {
                return this.f4040c5Field;
            }
            set {
                this.f4040c5Field = value;
                this.RaisePropertyChanged("f4040c5");
            }
        }
        
        /// <remarks/>
        public object f4040c6 {
            get {
                return this.f4040c6Field;
            }
            set {
                this.f4040c6Field = value;
                this.RaisePropertyChanged("f4040c6");
            }
        }
        
        /// <remarks/>
        public object f4040c7 {
            get {
                return this.f4040c7Field;
            }
            set {
                this.f4040c7Field = value;
                this.RaisePropertyChanged("f4040c7");
            }
        }
        
        /// <remarks/>
        public object f4040c8 {
            get {
                return this.f4040c8Field;
            }
            set {
                this.f4040c8Field = value;
                this.RaisePropertyChanged("f4040c8");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TimephasedData")]
        public TimephasedDataType[] TimephasedData {
            get {
                return this.timephasedDataField;
            }
            set {
                this.timephasedDataField = value;
                this.RaisePropertyChanged("TimephasedData");
            }
        }

        // implementation of INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
