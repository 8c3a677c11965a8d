// Type names 037's files write for types that are built under other names, as 090's added/EditionNames.cs gives them to
// the WinForms report: a field's border style is the document's line style (Field.BorderStyle returns Border.Style and
// SetProperties takes it; 037's BorderStyleEnum, with the same values, is left out of Enums.cs by the step OwnCopies);
// the forced break of a section or field is its render object's LayoutBreak (ForcePageBreakEnum, PageBreak; 037's
// ForcePageBreakEnum, with the same values, is left out likewise); the section a field lies in (FieldSections); the
// report's grow/shrink mode (GrowShrinkMode); the text layout's line-flow flags (FlowDirections).
global using BorderStyleEnum = BELVIVAN.Document.DashStyle;
global using ForcePageBreakEnum = BELVIVAN.Document.LayoutBreak;
global using PageBreak = BELVIVAN.Document.LayoutBreak;
global using FieldSections = BELVIVAN.Report.SectionTypeEnum;
global using GrowShrinkMode = BELVIVAN.Report.GrowShrinkModeEnum;
global using FlowDirections = BELVIVAN.Document.Util.LinesFlowDirectionEnum;
