/*
 * One row of ListElement, showing an item's Definition text. A left press selects it through the
 * owning list and a double click inserts it into the expression; mouse up and leave-hover are
 * overridden empty without calling the base, so the row's pressed state follows
 * ListElement.Select. UpdateStyle applies the operand theme with no border and copies padding,
 * margins and font into the hot, pressed and hot-pressed states so the row keeps its size and font
 * in every state.
 */
using System;
using C1.ExpressionEditor.Engine;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ListItemElement : TextElement, IStyledPanelElement
    {
        private ExpressionItem _item;
        private ListElement _owner;

        public ListItemElement( ListElement list, ExpressionItem item)
            : base(item.Definition)
        {
            _item = item;
            _owner = list;            
            HitTestable = true;
            this.UpdateStyle();
        }

        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }

        public ExpressionItem Item
        {
            get { return _item; }
        }

        public void UpdateStyle()
        {            
            if (Style == null)
                Style = new Style();                
            Theme.Operands.ApplyToStyle(Style);
            Style.Border = new Thickness(0);
            Style.Hot.Padding = Style.Padding;
            Style.Hot.Margins = Style.Margins;
            Style.Hot.Font = Style.Font;
            Style.Pressed.Padding = Style.Padding;
            Style.Pressed.Margins = Style.Margins;
            Style.Pressed.Font = Style.Font;
            Style.HotPressed.Padding = Style.Padding;
            Style.HotPressed.Margins = Style.Margins;
            Style.HotPressed.Font = Style.Font;
            SetDirty();
        }

        /// <summary>
        /// Left empty; the base handler is not called.
        /// </summary>
        public override void OnMouseLeaveHover(EventArgs e)
        {            
        }

        /// <summary>
        /// Left empty; the base handler is not called.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {            
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button selects.
            if (e.Button == MouseButtons.Left)
                _owner.Select(_item);
        }

        public override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            _owner.InsertItem(_item);
        }
    }
}
