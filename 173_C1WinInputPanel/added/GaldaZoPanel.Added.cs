// Members GaldaZoPanel.cs calls that the part lacks: finding the component at a point of the panel;
// and the write of a validated component's value to its data source.
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
    public partial class GaldaZoPanel
    {
        /// <summary>
        /// The component whose element is at <paramref name="clientPoint"/>. Unless
        /// <paramref name="hitTestOnly"/> is set, an element holding the mouse capture answers
        /// wherever the mouse is; else a point outside the panel (<paramref name="screenPoint"/>
        /// off its client area) has none.
        /// </summary>
        internal InputComponent GetInputComponent(Point clientPoint, Point screenPoint, bool hitTestOnly)
        {
            Element e = null;
            if (!hitTestOnly)
                e = CapturedElement;
            if (e == null)
            {
                if (!RectangleToScreen(ClientRectangle).Contains(screenPoint) || !ClientRectangle.Contains(clientPoint))
                    return null;
                e = HitTest(clientPoint);
            }
            for (; e != null; e = e.Parent)
            {
                var xie = e as XInputElement;
                if (xie != null && xie.InputComponent != null)
                    return xie.InputComponent;
            }
            return null;
        }
    
        /// <summary>
        /// A component whose element the focus left and that passed validation writes its bound
        /// value to the data source, as a control does for bindings updated on validation.
        /// </summary>
        protected override void OnElementValidated(Element element)
        {
            base.OnElementValidated(element);
            for (Element e = element; e != null; e = e.Parent)
            {
                var xie = e as XInputElement;
                if (xie == null || xie.InputComponent == null)
                    continue;
                foreach (Binding b in xie.InputComponent.DataBindings)
                    if (b.IsBinding && b.DataSourceUpdateMode == DataSourceUpdateMode.OnValidation)
                        b.WriteValue();
                return;
            }
        }
    }
}
