/*
 * Toggles one tree group open or closed when clicked: a click flips the button's own state and
 * image through SetState, then calls Open or Close on the owning TreeItemElement.
 */
using C1.Framework;
using System;

namespace C1.Win.ExpressionEditor.UI
{
    class ExpandBtnElement : ImageElement
    {
        private bool _isOpen;
        private TreeItemElement _item;
        public ExpandBtnElement(TreeItemElement item)
        {
            _isOpen = false;
            _item = item;
            //Allow mouse events on the Button.
            this.HitTestable = true;
            //Attach an image to the Button
            this.Image = Properties.Resources.ExpandButtonOpen;
            this.Style = new Style();
            this.Style.ImageAlignment = C1.Framework.ImageAlignment.MiddleRight;
        }

        /// <summary>
        /// Flips the stored state first, so the branch below reads the new value: a closed button
        /// opens the group, and an open one closes it.
        /// </summary>
        public void ToggleButton()
        {
            SetState(!_isOpen);
            if (_isOpen)
                _item.Open();
            else
                _item.Close();
        }

        /// <summary>
        /// Only swaps the image and never opens or closes the group, so the group itself can call
        /// it to keep the button in step.
        /// </summary>
        public void SetState(bool isOpen)
        {
            _isOpen = isOpen;
            if (_isOpen)
                this.Image = Properties.Resources.ExpandButtonClose;
            else
                this.Image = Properties.Resources.ExpandButtonOpen;
        }


        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ToggleButton();
        }
    }
}
