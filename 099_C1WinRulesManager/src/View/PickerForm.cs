/*
 * Places the drop-down above its owner with right edges aligned. It shifts the base below-owner
 * point up by both heights and right by the width difference.
 */
namespace C1.Win.RulesManager.View
{
    internal class PickerForm : DropDownForm
    {
        public PickerForm(C1.Framework.Element owner, C1.Framework.Element pane) : base(owner, pane)
        {
        }

        protected override System.Drawing.Point PopupLocation
        {
            get 
            {
                var point = base.PopupLocation;

                point.Y -= Owner.Height + Pane.Height;
                point.X += Owner.Width - Pane.Width;

                return point;
            }
        }
    }
}
