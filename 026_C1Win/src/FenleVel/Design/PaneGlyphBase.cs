using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
    /// <summary>
    /// Base for the pane glyphs. It gives typed access to the pane designer and its control.
    /// </summary>
    internal abstract class PaneGlyphBase : CustomizableAreaGlyph
    {
        public PaneGlyphBase(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
        }

        /// <summary>
        /// This cast throws if the glyph was built with a designer that is not a
        /// FenleVelPaneDesigner.
        /// </summary>
        public new FenleVelPaneDesigner Designer
        {
            get { return (FenleVelPaneDesigner)base.Designer; }
        }

        public FenleVelPane Control
        {
            get { return Designer.Control; }
        }
    }
}
