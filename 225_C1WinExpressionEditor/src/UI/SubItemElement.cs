/*
 * Shows one row of the operand tree as a two-column grid. The first column indents by nesting
 * level and can hold an expand button; the second shows the item text. A left mouse down selects
 * the row through the owning group, and a double click toggles the group when the row carries the
 * button.
 */
using C1.ExpressionEditor.Engine;
using C1.Framework;
using System;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    class SubItemElement : GridPanel
    {
        #region fields

        private ItemType _type;
        private TreeItemElement _owner;
        private TextElement _textElement;

        private ExpandBtnElement _expandButton;

        #endregion
        #region constructors

        public SubItemElement(TreeItemElement owner, string name, ItemType type, int level)
        {
            this._owner = owner;
            this._type = type;
            this._textElement = new TextElement(name);
            this._textElement.Style = new Style();
            this._textElement.Style.WordWrap = false;
            this.HitTestable = true;
            this.Columns.Add();
            // The indent grows with level. Example: if Scale returns 16 for the button width plus
            // 4, level 2 gives a 32 pixel first column.
            this.Columns[0].Width = level * C1.Win.ExpressionEditor.Util.HighDpiHelper.Scale(C1.Win.ExpressionEditor.Properties.Resources.ExpandButtonOpen.Width + 4);
            this.Columns.Add();
            this.Rows.Add();
            this[0, 1].Element = this._textElement;

        }
        #endregion

        #region methods

        /// <summary>
        /// Called by the group when its second row is added, so only the header row gets a button.
        /// </summary>
        internal void ShowButton()
        {
            this._expandButton = new ExpandBtnElement(this._owner);
            this[0, 0].Element = this._expandButton;
        }

        /// <summary>
        /// Does nothing for rows without a button.
        /// </summary>
        internal void SetButtonState(bool isOpen)
        {
            if (this._expandButton != null)
            {
                this._expandButton.SetState(isOpen);
            }
        }
        #endregion

        #region properties
        public ItemType ItemType
        {
            get
            {
                return _type;
            }
        }

        public string Text
        {
            get
            {
                return _textElement.Text;
            }
        }
        #endregion

        #region events

        public override void OnMouseLeaveHover(EventArgs e)
        {
        }

        /// <summary>
        /// These empty overrides run nothing, not even the base handling.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                _owner.Select(this);
            }
        }

        public override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (_expandButton != null)
            {
                _expandButton.ToggleButton();
            }
        }
        #endregion
    }
}
