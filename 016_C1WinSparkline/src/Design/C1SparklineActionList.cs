/*
 * Supplies the sparkline designer's smart-tag panel with one action that opens the control's about
 * box. The action list is built on first request and then reused, and the method item reaches the
 * private ShowAboutBox by its name.
 */
using System.ComponentModel.Design;

namespace C1.Win.Sparkline.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1SparklineActionList : DesignerActionList
    {
        C1SparklineDesigner _designer;
        C1Sparkline _sparkline;
        DesignerActionItemCollection _actions;

        public C1SparklineActionList(C1SparklineDesigner designer)
            : base(designer.Component)
        {
            _designer = designer;
            _sparkline = designer.Component as C1Sparkline;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();

                _actions.Add(new DesignerActionMethodItem(
                    this, "ShowAboutBox",
                    C1SparklineDesigner.GetAboutVerbCaption(_sparkline.GetType().Name)));
            }
            return _actions;
        }

        /// <summary>
        /// Called by the designer framework through the name given to the method item, not called
        /// directly.
        /// </summary>
        void ShowAboutBox()
        {
            _sparkline.ShowAboutBox();
        }
    }
}
