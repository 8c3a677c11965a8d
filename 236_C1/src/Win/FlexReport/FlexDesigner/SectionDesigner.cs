/*
 * Supplies designer behavior for a report Section: a description that notes hidden sections, zero
 * padding, a context menu for adding subsections and expanding or collapsing bands, and drawing at
 * the section's full height. The context menu first finds the Band whose subsection's owner
 * designer is this one. It then enables each command only when the command would change something;
 * for example, Expand is enabled only if some band in the section is collapsed. Click handlers
 * query the owner's bands again when they run, so they act on the state at click time.
 */
using System.Linq;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.C1Document;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Implements ISelectable and IVisualDesigner for Section.
	/// </summary>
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
				if (Section.Visible)
				{
					return string.Format(Strings.SectionDesigner.DescriptionFmt, Section.Type, ".");
				}
				else
				{
					return string.Format(Strings.SectionDesigner.DescriptionFmt, Section.Type, ", " + Strings.SubSectionDesigner.Hidden);
				}
			}
		}

		public override Thickness GetPadding()
		{
			return Thickness.Empty;
		}

		public override ContextActionCollection GetContextActions()
		{
			ContextActionCollection contextActions = new ContextActionCollection();
			// Locates the band belonging to this section designer; the expand, collapse and
			// collapse-all-but commands are all built around it.
			Band band = _owner.Bands.Find(b_ => b_.SubSection.Owner.Designer == this);

			CalviNix addSubSectionAction = new CalviNix();
			addSubSectionAction.Text = Strings.SectionDesigner.AddSubSection;
			if (_owner.CanAddSubSection)
			{
				addSubSectionAction.Click += (s_, e_) => { _owner.DoAddSubSection(1440.0); };
			}
			else
			{
				addSubSectionAction.Enabled = false;
			}

			CalviNix expandAction = new CalviNix();
			expandAction.Text = Strings.VisualObjectDesigner.Expand;
			// Expand is enabled only when at least one band in this section is collapsed, and
			// clicking expands every band in the section.
			if (band.GetBandsInSection(_owner).Any(b_ => b_.Collapsed))
			{
				expandAction.Click += (s_, e_) =>
				{
					band.GetBandsInSection(_owner).ToList().ForEach(b_ => { b_.Collapsed = false; });
				};
			}
			else
			{
				expandAction.Enabled = false;
			}

			CalviNix collapseAction = new CalviNix();
			collapseAction.Text = Strings.VisualObjectDesigner.Collapse;
			// Collapse mirrors Expand: it is enabled only while some band in the section is still
			// expanded.
			if (band.GetBandsInSection(_owner).Any(b_ => !b_.Collapsed))
			{
				collapseAction.Click += (s_, e_) =>
				{
					band.GetBandsInSection(_owner).ToList().ForEach(b_ => { b_.Collapsed = true; });
				};
			}
			else
			{
				collapseAction.Enabled = false;
			}

			CalviNix collapseAllButAction = new CalviNix();
			collapseAllButAction.Text = Strings.VisualObjectDesigner.CollapseAllButThis;
			// Enabled only when this band is expanded and at least one band of another section
			// designer is still expanded. Clicking collapses those other bands and then scrolls to
			// the selection.
			if (!band.Collapsed)
			{
				if (_owner.Bands.Where(b_ => b_.SubSection.Owner.Designer != this).Any(b__ => !b__.Collapsed))
				{
					collapseAllButAction.Click += (s_, e_) =>
					{
						_owner.Bands.Where(b_ => b_.SubSection.Owner.Designer != this).ToList().ForEach(b__ => { b__.Collapsed = true; });
						_owner.ScrollToSelection();
					};
				}
				else
				{
					collapseAllButAction.Enabled = false;
				}
			}
			else
			{
				collapseAllButAction.Enabled = false;
			}

			// Commands are added in a fixed order whether or not they are enabled.
			contextActions.Commands.Add(addSubSectionAction);
			contextActions.Commands.Add(expandAction);
			contextActions.Commands.Add(collapseAction);
			contextActions.Commands.Add(collapseAllButAction);
			return contextActions;
		}

		/// <summary>
		/// Draws the section using the full height of the section.
		/// </summary>
		/// <param name="dc">A DeviceContext instance used to draw on.</param>
		/// <param name="width">The width of the drawing in DIPs.</param>
		/// <param name="irrp">The provider of rendering resources.</param>
		public void Draw(DeviceContext dc, float width, IRenderResourcesProvider irrp)
		{
			// Section.Height is in twips and is converted to DIPs to match the given width, so the
			// drawing spans the section's full height.
			RectF bounds = new RectF(width, DesignerUtil.TwipsToDips(Section.Height));
			Draw(dc, bounds, irrp);
		}
	}
}
