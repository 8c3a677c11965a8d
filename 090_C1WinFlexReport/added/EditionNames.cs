// Type names this edition's report code (090) writes for types that are built under other names: the forced break
// of a section or field, which here is the document's layout break (BreakEnum and ForcePageBreakEnum: a brick's
// ForcePageBreak is its render object's LayoutBreak; 037's ForcePageBreakEnum has the same values, None, Before,
// After, PageBefore..., and is left out of the build step), the section a field lies in (FieldSection, read as
// SectionTypeEnum), and a field's border style, which here is the document's line style (Field.BorderStyle returns
// Border.Style and SetProperties takes it; 037's BorderStyleEnum has the same values and is left out too).
global using BreakEnum = C1.Win.Document.LayoutBreak;
global using ForcePageBreakEnum = C1.Win.Document.LayoutBreak;
global using FieldSection = C1.Win.FlexReport.SectionTypeEnum;
global using BorderStyleEnum = C1.Win.Document.DashStyle;
// The text layout's line-flow flags (TextBrick tests OnVerticalAxis), named LinesFlowDirectionEnum by the document engine.
global using C1TextLinesFlowDirection = C1.Win.Document.Util.LinesFlowDirectionEnum;
