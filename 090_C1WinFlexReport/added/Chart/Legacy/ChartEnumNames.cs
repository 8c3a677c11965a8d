// The legacy chart field's enums are the chart control's (176 C1.Win.C1Chart, 102 C1.Win.C1Chart3D) under the report's
// names: Chart3DRenderer assigns one to the other (des.ZoneMethod = src.ZoneMethod) and the names the report's files
// use are the control's values. The label attachment and arrangement settings are the report's own chart objects
// (ChartLabelSettings.cs); their method and options enums the 2D control's. Values the report names and the controls'
// enums lacked: Chart2DType.Scatter (ChartEnums.cs), the 3D control's Auto annotation and Rot3D text rotation (added to
// its enums, 102 added/Enums.cs); ChartAxisId is the report's own (ChartEnums.cs). The report's enums the 3D renderer
// gives the 3D control go by name (ChartEnumConversion, through the build step).
global using ChartHatchStyle = C1.Win.C1Chart.HatchStyleEnum;
global using Chart2DTickMarks = C1.Win.C1Chart.TickMarksEnum;
global using Chart2DTickLabels = C1.Win.C1Chart.TickLabelsEnum;

global using Chart2DAnnotationMethod = C1.Win.C1Chart.AnnotationMethodEnum;
global using ChartLabelCompass = C1.Win.C1Chart.LabelCompassEnum;
global using ChartAxisLabelsSource = C1.Win.C1Chart.AxisLabelsSourceEnum;
global using Chart3DLayoutOption = C1.Win.C1Chart3D.DataLayoutEnum; // the 3D data layout under its other name (Chart3DUnboundData)
global using ChartAxisAlignment = C1.Win.C1Chart.AlignHorzEnum;
global using ChartAttachMethod = C1.Win.C1Chart.AttachMethodEnum;
global using ChartAutoLabelArrangementMethod = C1.Win.C1Chart.AutoLabelArrangementMethodEnum;
global using ChartAutoLabelArrangementOptions = C1.Win.C1Chart.AutoLabelArrangementOptions;
global using ChartAlarmZoneShape = C1.Win.C1Chart.AlarmZoneShapeEnum;
global using ChartAlignVert = C1.Win.C1Chart.AlignVertEnum;
global using ChartAlignHorz = C1.Win.C1Chart.AlignHorzEnum;
global using ChartAlignImage = C1.Win.C1Chart.AlignImageEnum;
global using Chart3DBarFormat = C1.Win.C1Chart3D.BarFormatEnum;
global using Chart3DAnnotationMethod = C1.Win.C1Chart3D.AnnotationMethodEnum;
global using Chart3DAnnoPosition = C1.Win.C1Chart3D.AnnoPositionEnum;
global using Chart3DZoneMethod = C1.Win.C1Chart3D.ZoneMethodEnum;
global using Chart3DContourMethod = C1.Win.C1Chart3D.ContourMethodEnum;
global using Chart3DType = C1.Win.C1Chart3D.Chart3DTypeEnum;
global using Chart3DTextRotation = C1.Win.C1Chart3D.RotationEnum;
global using Chart3DLegendType = C1.Win.C1Chart3D.LegendTypeEnum;
global using Chart3DLegendSeparator = C1.Win.C1Chart3D.LegendSeparatorEnum;
global using Chart3DDataLayout = C1.Win.C1Chart3D.DataLayoutEnum;
global using Chart3DView3D = C1.Win.C1Chart3D.View3DEnum;
