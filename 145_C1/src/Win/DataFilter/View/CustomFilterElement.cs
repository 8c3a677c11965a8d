/*
 * Hosts the filter's own WinForms control inside the element tree and keeps this element's height
 * equal to the control's height plus margins and padding. On any filter property change,
 * UpdateControl reads filter.Control again. It first detaches SizeChanged from the previous
 * control, so a replaced control can no longer resize this element. Gaining focus scrolls the
 * element into view and passes focus on to the hosted control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
    internal class CustomFilterElement : ControlHostElement, IFocusContainer
    {
        private readonly CustomFilter _filter;

        public CustomFilterElement(CustomFilter filter)
        {
            HitTestable = true;
            Focusable = true;

            _filter = filter;
            _filter.PropertyChanged += Filter_PropertyChanged;
            Style = new Style();

            UpdateControl();
        }

        public void UpdateControl()
        {
            if (Control != null)
                Control.SizeChanged -= Control_SizeChanged;

            Control = _filter.Control;

            if (Control != null)
                Control.SizeChanged += Control_SizeChanged;
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            // Example: a control 100 high with Margins.Height 4 and Padding.Height 6 gives a
            // height of 110.
            Height = Control.Height + Style.Margins.Height + Style.Padding.Height;
        }

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateControl();
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            ((XView)HostControl).ScrollIntoView(this);
            Control?.Focus();
        }

        public override void Layout(Graphics g)
        {
            // Height is recomputed only when the element is dirty, so a clean element keeps its
            // last size.
            if (IsDirty)
            {
                base.Layout(g);
                if (Control != null)
                    Height = Control.Height + Style.Margins.Height + Style.Padding.Height;
            }
        }

        public List<Element> GetFocusableElements()
        {
            return new List<Element> { this };
        }
    }
}
