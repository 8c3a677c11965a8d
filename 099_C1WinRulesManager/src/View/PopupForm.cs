/*
 * Drop-down for a list pane with two placements. In Picker mode the list keeps its own width and
 * sits over the owner so that its current item lines up with it. Otherwise it takes the owner's
 * width, opens below and flips above when it would reach the primary screen's working-area height.
 */
using System.Windows.Forms;
using C1.Framework;
using C1.Util;
using C1.Util.Base;

namespace C1.Win.RulesManager.View
{
    internal class PopupForm<T> : DropDownForm
    {
        private PopupPlacement _look;

        public PopupForm(C1.Framework.Element owner, IListElement<T> pane) : base(owner, (C1.Framework.Element)pane)
        {
        }

        public PopupPlacement PopupPlacement
        {
            get { return _look; }
            set
            {
                if (_look != value)
                {
                    _look = value;

                    if(_look == PopupPlacement.Picker && Pane.AutoWidth == false)
                    {
                        // Only a switch into Picker with a fixed-width pane resets Pane.Width to
                        // -1.
                        Pane.Width = -1;
                    }
                }
            }
        }

        protected override System.Drawing.Point PopupLocation
        {
            get 
            {
                var point = base.PopupLocation;

                if (_look == PopupPlacement.Picker)
                {
                    // Picker mode moves the list up so the current item lines up with the owner. With
                    // no current item (CurrentIndex of -1) no item offset is applied.
                    var index = ((IListElement<T>)Pane).CurrentIndex;
                    if (index >= 0)
                    {
                        point.Y -= Pane.Children[index].Location.Y;
                    }
                    // Cancels the owner height that the base location added.
                    point.Y -= Owner.Height;
                }
                else if (point.Y + Height >= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
                {
                    point.Y -= Height + Owner.Height;
                }

                return point;
            }
        }

        protected override void UpdateSize()
        {
            if (_look != PopupPlacement.Picker)
            {
                Pane.Width = Owner.Width;
            }

            base.UpdateSize();
        }
    }
}
