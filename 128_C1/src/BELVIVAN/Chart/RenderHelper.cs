/*
 * Abstract base for drawing helpers: subclasses must accept a target Canvas and may override the
 * empty BeginDraw, EndDraw and Dispose hooks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.Chart
{
    internal abstract class RenderHelper : IDisposable
    {
        public abstract void SetCanvas(Canvas canvas);

        public virtual void BeginDraw(bool redrawAll, Brush brush, Size arrangeSize)
        {

        }

        public virtual void EndDraw(){ }

        public virtual void Dispose()
        {
        }
    }
}
