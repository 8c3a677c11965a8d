/*
 * Design-time designer for C1Accordion. Initialize stores the control and, unless the control is
 * inherited read-only, does two things: it adds an adorner holding a SelectionGlyph so that mouse
 * input reaches the accordion's elements, and it subscribes to page expand changes. Dispose undoes
 * both. A newly dropped accordion gets one expanded page created through the designer host. The
 * smart tag adds an action that opens the Pages property editor, and the scroll overrides map
 * scrollbar drags and hit tests onto the accordion's own ScrollPosition.
 */
using C1.Framework;
using C1.Util.Win.Win32.SB;
using C1.Win.Accordion.Design.Server.Glyphs;
using C1.Win.Accordion.Localization;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using SmartAssembly.Attributes;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RenderDesigner = Microsoft.DotNet.DesignTools.Designers.Behaviors;

namespace C1.Win.Accordion.Design.Server.Designers
{
    internal class C1AccordionDesigner : C1ControlWithScrollbarDesigner
    {
        private IDesignerHost _host;
        private RenderDesigner.Adorner _adorner;

        public override void Initialize(IComponent component)
        {
            // Accordion is set before base.Initialize; the SelectionGlyph created below reads it
            // back through this designer.
            Accordion = (C1Accordion)component;

            base.Initialize(component);

            // Inherited read-only controls get no adorner and no event hook, so _adorner stays
            // null and Dispose has to check it.
            if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
            {
                _adorner = new RenderDesigner.Adorner();
                BehaviorService.Adorners.Add(_adorner);
                _adorner.Glyphs.Add(new SelectionGlyph(this));
                _host = Accordion.Site?.GetService<IDesignerHost>();

                this.Accordion.PageExpandStateChanged += Accordion_PageExpandStateChanged;
            }
        }

        /// <summary>
        /// Moves selection back to the accordion and reports the page's IsExpanded property as
        /// changed, so the host's change notifications see the new expand state.
        /// </summary>
        private void Accordion_PageExpandStateChanged(object sender, PageExpandStateChangedEventArgs e)
        {
            SelectionService.ClearSelection();
            SelectionService.SetSelectedComponent(Accordion, SelectionTypes.Click);
            RaiseComponentChanged(e.Page, GetProperty(e.Page, "IsExpanded"));
        }

        /// <summary>
        /// Creates the first page through the designer host, so it is a sited component of the
        /// design rather than a bare control. The page is numbered 1 and expanded before the base
        /// defaults are applied.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            var site = Accordion.Site;
            if (site != null)
            {
                var host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                var page = (C1AccordionPage)host.CreateComponent(typeof(C1AccordionPage));
                page.HeaderText = string.Format(DesignStrings.Misc.PageName, 1);
                page.IsExpanded = true;
                Accordion.Pages.Add(page);
            }

            base.InitializeNewComponent(defaultValues);
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard ensures the handler is removed and the adorner taken out of
            // BehaviorService only once, before base disposal.
            if (disposing && !IsDisposed)
            {
                if (Accordion != null)
                {
                    Accordion.PageExpandStateChanged -= Accordion_PageExpandStateChanged;
                }
                if (_adorner != null)
                {
                    _adorner.Glyphs.Clear();
                    BehaviorService.Adorners.Remove(_adorner);
                    _adorner = null;
                }
                _host = null;
            }

            base.Dispose(disposing);
        }

        #region interface

        /// <summary>
        /// Only page designers and page controls may be parented into the accordion.
        /// </summary>
        public bool CanParent(ControlDesigner controlDesigner) => (controlDesigner is C1AccordionPageDesigner);
        public bool CanParent(Control control) => (control is C1AccordionPage);

        #endregion

        internal C1Accordion Accordion { get; private set; }

        /// <summary>
        /// Offset of the accordion within the adorner window. The glyph adds it to turn control
        /// coordinates into adorner coordinates and subtracts it before hit testing.
        /// </summary>
        internal Point ControlToAdornerOffset => BehaviorService.ControlToAdornerWindow(Accordion);

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                var lists = new DesignerActionListCollection();
                lists.AddRange(base.ActionLists);
                lists.Add(new AccordionActionList(this));
                return lists;
            }
        }

        /// <summary>
        /// Smart-tag list added after the base lists. Its one item calls EditPages by the string
        /// name "EditPages", so the public method name must keep matching that string.
        /// </summary>
        internal class AccordionActionList : DesignerActionList
        {
            private C1AccordionDesigner _designer;

            public AccordionActionList(C1AccordionDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection
                {
                    new DesignerActionMethodItem(this, "EditPages", DesignStrings.Action.EditPages, "Behavior", true),
                };
                return items;
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void EditPages()
            {
                _designer.EditPages();
            }
        }

        private void EditPages()
        {
            // Closes the open smart-tag panel before the Pages editor opens.
            HideUI();
            InvokePropertyEditor("Pages");
        }

        private void HideUI()
        {
            var service = Accordion.Site?.GetService<DesignerActionUIService>();
            service?.HideUI(this.Accordion);
        }

        /// <summary>
        /// Turns a drag delta on the scrollbar into a scroll offset. The ratio is the visible size
        /// over the scrollable size, so dividing by it scales the delta up. Example: a scrollable
        /// rectangle 200 high with a ScrollSize 800 high gives a ratio of 0.25, so a drag of 10
        /// moves Y by 40. Vertical orientation changes only Y; horizontal changes only X.
        /// </summary>
        public override void SetScrollPosition(Point delta)
        {
            var control = Control as C1Accordion;
            if (control == null) return;
            Size size, currentSize;
            float ratio;
            int xOffset, yOffset;
            if (control.Orientation == Orientation.Vertical)
            {
                size = control.ScrollableRectangle.Size;
                currentSize = control.ScrollSize;
                ratio = (float)size.Height / currentSize.Height;

                xOffset = control.ScrollPosition.X;
                yOffset = control.ScrollPosition.Y + (int)(delta.Y / ratio);
            }
            else
            {
                size = control.ScrollableRectangle.Size;
                currentSize = control.ScrollSize;
                ratio = (float)size.Width / currentSize.Width;

                // The horizontal delta is subtracted, which matches the negated ScrollPosition.X
                // that GetScrollBarHitInfo reads as the current position.
                xOffset = control.ScrollPosition.X + (int)(-delta.X / ratio);
                yOffset = control.ScrollPosition.Y;
            }
            control.ScrollPosition = new Point(xOffset, yOffset);
        }

        /// <summary>
        /// Sorts a screen point on the horizontal bar into left or right arrow, page left or right,
        /// or thumb. Vertical orientation, and any point off a bar, return ScrollBars.None with
        /// HTNOWHERE.
        /// </summary>
        public override (ScrollBars scrollBar, SBH SBH) GetScrollBarHitInfo(Point screenCoordinates)
        {
            var control = Control as C1Accordion;
            if (control == null)
            {
                return (ScrollBars.None, SBH.HTNOWHERE);
            }

            var clientPt = control.PointToClient(screenCoordinates);
            var scrollBar = HitTestScrollBars(clientPt);
            if (scrollBar == ScrollBars.None) { return (ScrollBars.None, SBH.HTNOWHERE); }

            int scrollSize, position, clientSize;

            if (control.Orientation == Orientation.Vertical)
            {
                return (ScrollBars.None, SBH.HTNOWHERE);
            }
            else
            {
                scrollSize = control.ThemeScrollBars.HorizontalScrollBarHeight;
                position = clientPt.X;

                // Each arrow zone is one bar-height wide. With a height of 17 and a client width
                // of 300, X up to 17 is the left arrow and X from 283 on is the right arrow.
                if (position <= scrollSize) { return (scrollBar, SBH.HTLEFTARROW); }

                clientSize = control.ClientSize.Width;
                if (position >= clientSize - scrollSize) { return (scrollBar, SBH.HTRIGHTARROW); }

                // Thumb position and length are scaled by client width over document width.
                // Example: width 300, document 1200, ScrollPosition.X of -400. The ratio is 0.25,
                // the thumb starts at 100 and its length is (300-34)*0.25 = 66, so X below 100 is
                // page left and X above 17+100+66 = 183 is page right.
                var documentSize = control.ScrollSize.Width;
                var curPos = -control.ScrollPosition.X;
                var ratio = (float)clientSize / documentSize;

                var curPixPos = (int)(curPos * ratio);
                if (position < curPixPos) { return (scrollBar, SBH.HTPAGELEFT); }

                var curPixLength = (int)((clientSize - scrollSize * 2) * ratio);
                if (position > scrollSize + curPixPos + curPixLength) { return (scrollBar, SBH.HTPAGERIGHT); }
            }

            return (scrollBar, SBH.HTTHUMB);
        }

        /// <summary>
        /// Compares the point with the edges of ScrollableRectangle. A vertical bar is hit when X
        /// is left of its right edge and Y is at or below its bottom. A horizontal bar is hit when
        /// Y is below its bottom and X is not past its right edge.
        /// </summary>
        internal ScrollBars HitTestScrollBars(Point clientPt)
        {
            var control = Control as C1Accordion;
            if (control == null) return ScrollBars.None;

            if (control.ScrollBars == ScrollBars.None) { return ScrollBars.None; }

            var rcCurrent = control.ScrollableRectangle;

            if (control.Orientation == Orientation.Vertical)
            {
                if (clientPt.X >= rcCurrent.Right || clientPt.Y < rcCurrent.Bottom) { return ScrollBars.None; }
                return ScrollBars.Vertical;
            }

            if (clientPt.Y <= rcCurrent.Bottom || clientPt.X > rcCurrent.Right) { return ScrollBars.None; }

            return ScrollBars.Horizontal;
        }
    }
}
