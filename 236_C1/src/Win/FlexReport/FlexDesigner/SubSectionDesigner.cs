/*
 * Supplies the designer behaviour of a report subsection: a hidden-state description, a context
 * menu, and drawing at the subsection's height. GetContextActions builds five commands, enabling
 * each only when the owning designer reports that the action is possible. It ties the expand and
 * collapse commands to the band whose subsection uses this designer.
 */
using System.ComponentModel;
using System.Linq;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.C1Document;
using C1.Win.C1Document.Info;
using C1.Win.C1Document.Util;
using C1.Win.CalviNix;
using C1.Win.Interop;
using DXR=C1.Win.C1Document.Util.DXRendererRect;
using DXRC=C1.Win.C1Document.Util.DXRendererRectCollection;
using SD=System.Drawing;

namespace C1.Win.FlexReport.FlexDesigner
{
	internal class SubSectionDesigner : VisualObjectDesigner
	{
		public SubSectionDesigner(C1FlexReportDesigner designer, SubSection subSection)
			: base(designer, subSection)
		{
		}

		private SubSection SubSection
		{
			get { return (SubSection)_visual; }
		}

		public override string Description
		{
			get
			{
				// A subsection counts as hidden when it or its parent section is not visible;
				// otherwise the description is empty.
				if (!SubSection.Visible || !SubSection.ParentSection.Visible)
					return Strings.SubSectionDesigner.Hidden;
				return string.Empty;
			}
		}

		public override ContextActionCollection GetContextActions()
		{
			ContextActionCollection col = new ContextActionCollection();

			C1.Win.CalviNix.CalviNix cmdAdd = new C1.Win.CalviNix.CalviNix();
			cmdAdd.Text = Strings.SubSectionDesigner.AddSubSection;
			if (_owner.CanAddSubSection)
				cmdAdd.Click += (s_, e_) => _owner.DoAddSubSection(1440d);
			else
				cmdAdd.Enabled = false;

			C1.Win.CalviNix.CalviNix cmdMoveUp = new C1.Win.CalviNix.CalviNix();
			cmdMoveUp.Text = Strings.SubSectionDesigner.MoveSubSectionUp;
			if (_owner.CanMoveSubSection(false))
				cmdMoveUp.Click += (s_, e_) => _owner.DoMoveSubSection(false);
			else
				cmdMoveUp.Enabled = false;

			C1.Win.CalviNix.CalviNix cmdMoveDown = new C1.Win.CalviNix.CalviNix();
			cmdMoveDown.Text = Strings.SubSectionDesigner.MoveSubSectionDown;
			if (_owner.CanMoveSubSection(true))
				cmdMoveDown.Click += (s_, e_) => _owner.DoMoveSubSection(true);
			else
				cmdMoveDown.Enabled = false;

			C1.Win.CalviNix.CalviNix cmdExpandCollapse = new C1.Win.CalviNix.CalviNix();

			// Relies on a band in _owner.Bands whose subsection points back to this designer; the
			// command text and handler are chosen from that band's state when the menu is built,
			// not when it is clicked.
			var band = _owner.Bands.Find(b_ => b_.SubSection.Designer == this);
			if (band.Collapsed)
			{
				cmdExpandCollapse.Text = Strings.VisualObjectDesigner.Expand;
				cmdExpandCollapse.Click += (s_, e_) => band.Collapsed = false;
			}
			else
			{
				cmdExpandCollapse.Text = Strings.VisualObjectDesigner.Collapse;
				cmdExpandCollapse.Click += (s_, e_) => band.Collapsed = true;
			}

			C1.Win.CalviNix.CalviNix cmdCollapseAllButThis = new C1.Win.CalviNix.CalviNix();
			cmdCollapseAllButThis.Text = Strings.VisualObjectDesigner.CollapseAllButThis;
			// Enabled only when this band is expanded and at least one other band is still
			// expanded; the handler collapses every other band and then scrolls so the selection
			// stays in view.
			if (!band.Collapsed)
			{
				if (_owner.Bands.Where(b_ => b_.SubSection.Designer != this).Any(b__ => !b__.Collapsed))
				{
					cmdCollapseAllButThis.Click += (s_, e_) =>
					{
						_owner.Bands.Where(b_ => b_.SubSection.Designer != this).ToList().ForEach(b__ => b__.Collapsed = true);
						_owner.ScrollToSelection();
					};
				}
				else
					cmdCollapseAllButThis.Enabled = false;
			}
			else
				cmdCollapseAllButThis.Enabled = false;

			// Commands are added in this fixed order, which is the order they hold in the
			// collection.
			col.Commands.Add(cmdAdd);
			col.Commands.Add(cmdMoveUp);
			col.Commands.Add(cmdMoveDown);
			col.Commands.Add(cmdExpandCollapse);
			col.Commands.Add(cmdCollapseAllButThis);

			return col;
		}

		public override Thickness GetPadding()
		{
			// No padding, so the content area equals the background area inside the borders.
			return Thickness.Empty;
		}

		public void Draw(DeviceContext dc, float width, IRenderResourcesProvider irrp)
		{
			// Width comes from the caller, while the height is the subsection height converted
			// from twips to DIPs.
			RectF r = new RectF(width, DesignerUtil.TwipsToDips(SubSection.Height));
			base.Draw(dc, r, irrp);
		}
	}
}
