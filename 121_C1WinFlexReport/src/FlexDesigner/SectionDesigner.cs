/*
 * Gives a report section its designer behaviour: a description from its type and visibility, empty
 * padding, and a context menu. The menu finds the band whose subsection belongs to this designer
 * and works through the owner's band list. It can expand or collapse the bands of this section, or
 * collapse every other band. Draw builds the visual size from the caller's width and the section
 * height converted through TwipsToDips.
 */
using System.Linq;

using C1.Win.Command;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.Document;
using C1.Win.Interop;

using Strings = C1.Win.FlexReport.FlexDesigner.Strings;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class SectionDesigner : VisualObjectDesigner
    {
        public SectionDesigner(C1FlexReportDesigner designer, Section section)
            : base(designer, section)
        {
        }

        private Section Section
        {
            get { return (Section)_visual; }
        }

        public override string Description
        {
            get
            {
                // A visible section's description ends with a period; a hidden one gets a comma
                // and the hidden label instead.
                if (Section.Visible)
                    return string.Format(Strings.SectionDesigner.DescriptionFmt, Section.Type, ".");
                else
                    return string.Format(Strings.SectionDesigner.DescriptionFmt, Section.Type, ", " + Strings.SubSectionDesigner.Hidden);
            }
        }
        public override Thickness GetPadding()
        {
            return Thickness.Empty;
        }
        public override ContextActionCollection GetContextActions()
        {
            ContextActionCollection result = new ContextActionCollection();

            // The band whose subsection's owner uses this designer; the expand and collapse
            // actions below all start from it.
            Band band = _owner.Bands.Find(b_ => b_.SubSection.Owner.Designer == this);

            ////////////////////
            // AddSubSection
            CalviNix cmdAdd = new CalviNix();
            cmdAdd.Text = Strings.SectionDesigner.AddSubSection;
            if (_owner.CanAddSubSection)
                cmdAdd.Click += delegate (object s_, ClickEventArgs e_) { _owner.DoAddSubSection(1440); };
            else
                cmdAdd.Enabled = false;

            ////////////////////
            // Expand
            CalviNix cmdExpand = new CalviNix();
            cmdExpand.Text = Strings.VisualObjectDesigner.Expand;
            // Expand is enabled when at least one band of this section is collapsed, and Collapse
            // when at least one is expanded. Each handler queries the bands again on click, so it
            // acts on the section as it is at that moment.
            if (band.GetBandsInSection(_owner).Any(b_ => b_.Collapsed))
                cmdExpand.Click += delegate (object s_, ClickEventArgs e_)
                {
                    band.GetBandsInSection(_owner).ToList().ForEach(b_ => b_.Collapsed = false);
                };
            else
                cmdExpand.Enabled = false;

            ////////////////////
            // Collapse
            CalviNix cmdCollapse = new CalviNix();
            cmdCollapse.Text = Strings.VisualObjectDesigner.Collapse;
            if (band.GetBandsInSection(_owner).Any(b_ => !b_.Collapsed))
                cmdCollapse.Click += delegate (object s_, ClickEventArgs e_)
                {
                    band.GetBandsInSection(_owner).ToList().ForEach(b_ => b_.Collapsed = true);
                };
            else
                cmdCollapse.Enabled = false;

            ////////////////////
            // Collapse All But This
            CalviNix cmdColAllButThis = new CalviNix();
            cmdColAllButThis.Text = Strings.VisualObjectDesigner.CollapseAllButThis;
            // Offered only while this band is expanded and some band outside this section is still
            // expanded; after collapsing those, the view scrolls to the current selection.
            if (!band.Collapsed)
            {
                if (_owner.Bands.Where(b_ => b_.SubSection.Owner.Designer != this)
                    .Any(b__ => !b__.Collapsed))
                    cmdColAllButThis.Click += delegate (object s_, ClickEventArgs e_)
                    {
                        _owner.Bands
                            .Where(b_ => b_.SubSection.Owner.Designer != this)
                            .ToList()
                            .ForEach(b__ => b__.Collapsed = true);
                        _owner.ScrollToSelection();
                    };
                else
                    cmdColAllButThis.Enabled = false;
            }
            else
                cmdColAllButThis.Enabled = false;


            // Commands are added only after every enable state and handler is set, in a fixed menu
            // order.
            result.Commands.Add(cmdAdd);
            result.Commands.Add(cmdExpand);
            result.Commands.Add(cmdCollapse);
            result.Commands.Add(cmdColAllButThis);

            return result;
        }

        public void Draw(DeviceContext dc, float width, IRenderResourcesProvider irrp)
        {
            // Width comes from the caller; height comes from the section, converted through
            // TwipsToDips.
            var visualSize = new RectF(width, DesignerUtil.TwipsToDips(Section.Height));
            Draw(dc, visualSize, irrp);
        }
    }
}
