/*
 * A popup list row that pairs an item's icon with its name. Both parts are hit-testable, so a
 * click on either one can be traced back to this row through its parent. On each dirty layout the
 * name text is given the parent's width before the row lays out.
 */
#nullable disable
using System.Drawing;
using C1.Util.Licensing;
using C1.ExpressionEditor.Engine;
using C1.Framework;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ListBoxItem : RowPanel
    {
        private TextElement _textElement;
        public ListBoxItem(ExpressionItem item, Image icon)
        {
            Item = item;
            ImageElement = new ImageElement(icon);
            ImageElement.HitTestable = true;
            _textElement = new TextElement(item.Name);
            _textElement.HitTestable = true;
            Children.Add(ImageElement);
            Children.Add(_textElement);
            HitTestable = true;
            Style = new Style(this);
        }

        public ImageElement ImageElement { get; private set; }

        public string Name 
        {
            get => Item.Name;        
        }
        public ExpressionItem Item { get; private set; }

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                _textElement.Width = Parent.Width;
                base.Layout(g);
            }
        }
    }
}
