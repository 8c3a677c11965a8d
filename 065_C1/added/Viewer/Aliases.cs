// The newer ribbon edition's base of the items with an icon (buttons, split buttons), which the viewer's button
// elements take: in this edition (120, reading 202's model) those members (SmallImage, LargeImage, FlipImageRtl,
// TextImageRelation) are RibbonItem's own.
global using RibbonIconItem = C1.Win.Ribbon.RibbonItem;
