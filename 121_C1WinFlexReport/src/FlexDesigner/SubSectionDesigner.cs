/*
 * Designer for a report sub-section: it reports a hidden-state description, supplies no padding,
 * draws itself at a given width with its height taken from the model, and builds the context menu
 * of sub-section commands. Each action's availability is decided when the menu is built. It does
 * this by querying the owning designer's Can checks and the collapsed state of the band tied to
 * this designer. The click handlers then call back into that owner or flip the band's Collapsed
 * flag.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.Command;
using C1.Win.Interop;
using System.Linq;
using C1.Win.Document;
using C1.Win.Document.Util;

namespace C1.Win.FlexReport.FlexDesigner
{
    class SubSectionDesigner : VisualObjectDesigner
    {
        #region ** fields

        #endregion

        #region ** ctor

        public SubSectionDesigner(C1FlexReportDesigner designer, SubSection subSection)
            :
            base(designer, subSection)
        {
        }
        #endregion

        #region ** object model

        /// <summary>
        /// Casts the stored visual back to SubSection; the cast holds because the constructor only
        /// accepts a SubSection.
        /// </summary>
        private SubSection SubSection
        {
            get
            {
                return (SubSection)_visual;
            }
        }

        public override string Description
        {
            get
            {
                // Shows the hidden text when either the sub-section itself or its parent section
                // is not visible; otherwise the description is empty.
                if (!this.SubSection.Visible || !this.SubSection.ParentSection.Visible)
                    return Strings.SubSectionDesigner.Hidden;
                return string.Empty;
            }
        }

        #endregion

        #region ** commands

        public override ContextActionCollection GetContextActions()
        {
            var actions = new ContextActionCollection();

            // add sub-section
            var cmdAdd = new CalviNix();
            cmdAdd.Text = Strings.SubSectionDesigner.AddSubSection;
            // Availability is checked once here, so a later change in the owner's state does not
            // re-enable or disable an action that is already built.
            if (_owner.CanAddSubSection)
                cmdAdd.Click += (s_, e_) =>
            {
                    _owner.DoAddSubSection(1440);
            };
            else
                cmdAdd.Enabled = false;

            // move sub-section up
            var cmdMoveUp = new CalviNix();
            cmdMoveUp.Text = Strings.SubSectionDesigner.MoveSubSectionUp;
            if (_owner.CanMoveSubSection(false))
                cmdMoveUp.Click += (s_, e_) =>
                    _owner.DoMoveSubSection(false);
            else
                cmdMoveUp.Enabled = false;

            // move sub-section down
            var cmdMoveDown = new CalviNix();
            cmdMoveDown.Text = Strings.SubSectionDesigner.MoveSubSectionDown;
            if (_owner.CanMoveSubSection(true))
                cmdMoveDown.Click += (s_, e_) =>
                    _owner.DoMoveSubSection(true);
            else
                cmdMoveDown.Enabled = false;

            // collapse / expand
            var cmdCollapse = new CalviNix();
            // Finds the band whose sub-section's designer is this very object; the casts to object
            // force a reference comparison. The code below expects such a band to exist.
            Band band = _owner.Bands.Find(b_ => (object)b_.SubSection.Designer == (object)this);
            // The label and the handler both follow the state at build time: an expanded band gets
            // Collapse, and a collapsed band gets Expand.
            if (band.Collapsed)
            {
                cmdCollapse.Text = Strings.VisualObjectDesigner.Expand;
                cmdCollapse.Click += (s_, e_) =>
                    band.Collapsed = false;
            }
            else
            {
                cmdCollapse.Text = Strings.VisualObjectDesigner.Collapse;
                cmdCollapse.Click += (s_, e_) =>
                    band.Collapsed = true;
            }

            // collapse all but this
            var cmdCollAllButThis = new CalviNix();
            cmdCollAllButThis.Text = Strings.VisualObjectDesigner.CollapseAllButThis;
            // Enabled only when this band is expanded and at least one other band is expanded;
            // otherwise there is nothing to collapse.
            if (!band.Collapsed)
            {
                if (_owner.Bands.Where(b_ => (object)b_.SubSection.Designer != (object)this).Any(b__ => !b__.Collapsed))
                {
                    cmdCollAllButThis.Click += (s_, e_) =>
                    {
                        // Collapses every band except this one, then scrolls to the selection.
                        _owner.Bands.Where(b_ => b_.SubSection.Designer != (object)this).ToList().ForEach(b__ => b__.Collapsed = true);
                        _owner.ScrollToSelection();
                    };
                }
                else
                {
                    cmdCollAllButThis.Enabled = false;
                }
            }
            else
            {
                cmdCollAllButThis.Enabled = false;
            }

            // Actions are added in a fixed order, so the menu reads add, move up, move down,
            // collapse/expand, collapse all but this.
            actions.Commands.Add(cmdAdd);
            actions.Commands.Add(cmdMoveUp);
            actions.Commands.Add(cmdMoveDown);
            actions.Commands.Add(cmdCollapse);
            actions.Commands.Add(cmdCollAllButThis);

            return actions;
        }

        #endregion

        /// <summary>
        /// No padding, so the base drawing pass makes content bounds equal the background bounds.
        /// </summary>
        public override C1.Win.Interop.Thickness GetPadding()
        {
            return C1.Win.Interop.Thickness.Empty;
        }

        public void Draw(DeviceContext dc, float width, IRenderResourcesProvider irrp)
        {
            // SubSection.Height is in twips and is converted to DIPs; for example, 1440 twips (one
            // inch) gives 96 DIPs.
            RectF b = new RectF(width, DesignerUtil.TwipsToDips(this.SubSection.Height));
            Draw(dc, b, irrp);
        }
        #region ** overrides

        #endregion
    }
}
