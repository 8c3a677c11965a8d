// The smart-tag item of a preview designer's own user interface, in no part, written from its
// callers (the preview control's and the parts' designers add it with the designer): turns the designer's glyphs
// and floaties (EnableUI) on or off.
namespace C1.Win.FenleVel.Design
{
    using System.ComponentModel;
    using System.ComponentModel.Design;

    internal class UiActionList : DesignerActionList
    {
        private readonly FenleVelDesignerBase _designer;

        public UiActionList(FenleVelDesignerBase designer)
            : base(designer.Component)
        {
            _designer = designer;
        }

        /// <summary>Whether the designer shows its glyphs and floaties.</summary>
        public bool EnableUI
        {
            get { return _designer.EnableUI; }
            set
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)["EnableUI"];
                // Through the descriptor where the designer offers the property, so the change is heard.
                if (pd != null)
                    pd.SetValue(Component, value);
                else
                    _designer.EnableUI = value;
            }
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            items.Add(new DesignerActionPropertyItem("EnableUI", DesignStrings.PreviewDesignerBase.EnableDesignerUI));
            return items;
        }
    }
}
