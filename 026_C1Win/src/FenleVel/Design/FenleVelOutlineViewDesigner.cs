using C1.Util.Design.Floaties;
using System.Windows.Forms;
#if !GRAPECITY
using CompatDesigner;
#endif

namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FenleVelOutlineViewDesigner : FenleVelPartDesignerBase
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            InitializeComplete();
        }

        #region Public properties
        public FenleVelOutlineView Control
        {
            get { return Component as FenleVelOutlineView; }
        }
        #endregion

        protected override void AddGlyphs(GlyphManager manager)
        {
            base.AddGlyphs(manager);
            manager.Glyphs.Add(new OutlineViewGlyph(this, manager));
        }
    }
}
