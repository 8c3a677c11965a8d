/*
 * Carries the item that ListElement reports through SelectionChanged; Item is set only in the
 * constructor.
 */
using System;
using C1.ExpressionEditor.Engine;

namespace C1.Win.ExpressionEditor.UI
{
    internal class SelectItemEventArgs : EventArgs
    {
        public SelectItemEventArgs(ExpressionItem item)
        {
            Item = item;
        }

        public ExpressionItem Item { get; private set; }
    }
}
