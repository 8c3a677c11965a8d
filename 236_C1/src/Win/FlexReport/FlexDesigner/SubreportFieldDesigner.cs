using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix;
using C1.Win.Interop;
using C1.Win.C1Document;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Specialization of FieldDesigner designed for use with SubreportField fields (see SubreportField).
	/// </summary>
	internal class SubreportFieldDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Provides a specialization of FieldDesigner for use with SubreportField fields.
		/// </summary>
		public SubreportFieldDesigner(C1FlexReportDesigner owner, SubreportField field)
			: base(owner, field)
		{
		}

		/// <summary>
		/// Gets the SubreportField that this SubreportFieldDesigner encapsulates.
		/// </summary>
		public SubreportField Field
		{
			get
			{
				return (SubreportField)base.Field;
			}
		}

		#region Overridable methods - public section

		/// <summary>
		/// Provides a context action collection for this field.
		/// </summary>
		/// <returns>A ContextActionCollection.</returns>
		public override ContextActionCollection GetContextActions()
		{
			// With no host services or no subreport service no menu is offered, and null is
			// returned in place of an empty collection.
			if (_owner.HostServices == null)
			{
				return null;
			}
			ISubreportDesignService subreportService = _owner.HostServices.GetSubreportDesignService();
			if (subreportService == null)
			{
				return null;
			}
			ContextActionCollection contextActions = new ContextActionCollection();

			bool subreportLinked = Field.Subreport != null;
			CalviNix linkSubreportAction = MakeLinkSubreportAction();
			CalviNix goToSubreportAction = MakeGoToSubreportAction();

			// Both actions are enabled only when a subreport is already set; with none, both are
			// disabled.
			if (subreportLinked)
			{
				linkSubreportAction.Click += (s, e) => { subreportService.LinkSubreport(Field); };
				goToSubreportAction.Click += (s, e) => { subreportService.GoToSubreport(Field.Subreport); };
			}
			else
			{
				linkSubreportAction.Enabled = goToSubreportAction.Enabled = false;
			}

			contextActions.Commands.Add(linkSubreportAction);
			contextActions.Commands.Add(goToSubreportAction);
			return contextActions;
		}

		/// <summary>
		/// Gets a description of this field.
		/// </summary>
		public override string Description
		{
			get
			{
				// A missing subreport and a subreport with an empty name are both shown as empty.
				string name = Field.Subreport != null ? Field.Subreport.ReportName : string.Empty;
				if (string.IsNullOrEmpty(name))
				{
					name = Strings.FieldDesigners.Common.EmptyInParens;
				}
				return string.Format(Strings.FieldDesigners.SubreportField.DescriptionFmt, name);
			}
		}
		public override bool IsDataBound
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Field.Subreport may be null here, and it is passed on unchecked.
		/// </summary>
		public override void DoDoubleClick()
		{
			GoToSubreport(Field.Subreport);
		}
		public override C1FlexReport GetSubreport()
		{
			return Field.Subreport;
		}
		public override void SetSubreport(C1FlexReport subreport)
		{
			Field.Subreport = subreport;
		}
		#endregion

		#region Overridable methods for containing fields
		/// <summary>
		/// When FlexReport needs to draw the content of the RenderingField, it ends up here.
		/// Overriding this function in a subclass will allow the subclass to draw the
		/// contents of the field to the supplied graphics.
		/// This function should use the supplied Graphics instance.
		/// </summary>
		/// <param name="graphics">The Graphics object into which to draw.</param>
		/// <param name="vdp">The drawing parameters, including the content bounds in pixels.</param>
		protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			DrawSubreportContent(graphics, ref vdp, Field.Subreport, Field.SubreportFilter.Expression,
				Field.ParameterValues);
		}
		#endregion
	}
}
