// The forced break of a section, which this edition's report names ForcePageBreakEnum and 090 builds as the
// document's layout break (090's added/EditionNames.cs; its values None, Before, After, BeforeAndAfter).
global using ForcePageBreakEnum = C1.Win.Document.LayoutBreak;
