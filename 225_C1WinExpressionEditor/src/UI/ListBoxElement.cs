#nullable disable
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Licensing;
using C1.Framework;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// Vertical stack of rows; Children mirrors Items only after Rebuild.
    /// </summary>
    internal class ListBoxElement : ColumnPanel
    {
        public ListBoxElement()
        {
            Items = new List<ListBoxItem>();
        }
        public List<ListBoxItem> Items { get; private set; }

        public void Rebuild()
        {
            Children.Clear();
            Children.AddRange(Items);
        }

        public override void Layout(Graphics g)
        {
            // A list laid out before its parent had its width (a popup's first layout) is laid out
            // again, rows too, once the parent has another width.
            if (IsDirty || Width != Parent.Width)
            {
                if (Width != Parent.Width)
                    foreach (Element row in Children)
                        row.SetDirty(true, false);
                // Width follows the parent on every dirty layout, so rows span the visible area.
                Width = Parent.Width;
                base.Layout(g);
            }
        }
    }
}
