// The page layout's design-time editor: 217's full document partials name it for the PageLayout
// property (Editor(typeof(PageLayoutEditor), typeof(UITypeEditor))). It is 036's C1.FenleVel.Design.PageLayoutEditor,
// in the design assembly that references this one, so this assembly cannot name it: here the property's editor is the
// plain type editor (no designer host runs in this build).
global using PageLayoutEditor = System.Drawing.Design.UITypeEditor;
