/*
 * Gives a subreport field its designer behaviour. It exposes the linked report through
 * GetSubreport and SetSubreport and describes the field by that report's name. It never counts as
 * data-bound. It draws placeholder content from the report, its filter expression and its
 * parameter values. Context actions depend on the host's subreport design service.
 */
using System.Drawing.Drawing2D;
using C1.Win.Command;
using C1.Util.DX.Direct2D;
using C1.Win.Document;
using C1.Win.Document.Util;
using DX = C1.Util.DX;

using Strings = C1.Win.FlexReport.FlexDesigner.Strings;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class SubreportFieldDesigner : FieldBaseDesigner
    {
        public SubreportFieldDesigner(C1FlexReportDesigner owner, SubreportField field)
            : base(owner, field)
        {
        }

        public new SubreportField Field
        {
            get { return (SubreportField)base.Field; }
        }

        public override ContextActionCollection GetContextActions()
        {
            // Without host services, or without a subreport design service, null is returned and
            // the field gets no context actions.
            if (_owner.HostServices == null)
                return null;
            var subreportService = _owner.HostServices.GetSubreportDesignService();
            if (subreportService == null)
                return null;

            var result = new ContextActionCollection();

            bool hasSubreport = Field.Subreport != null;
            CalviNix cmdLink = MakeLinkSubreportAction();
            CalviNix cmdGoTo = MakeGoToSubreportAction();

            // Both actions are disabled while no subreport is assigned; otherwise each click hands
            // the field, or its report, to the service.
            if (hasSubreport)
            {
                cmdLink.Click += (s, e) => subreportService.LinkSubreport(Field);
                cmdGoTo.Click += (s, e) => subreportService.GoToSubreport(Field.Subreport);
            }
            else
            {
                cmdLink.Enabled = cmdGoTo.Enabled = false;
            }

            result.Commands.Add(cmdLink);
            result.Commands.Add(cmdGoTo);

            return result;
        }
        public override string Description
        {
            get
            {
                string name = Field.Subreport != null ? Field.Subreport.ReportName : string.Empty;
                // A missing subreport and an empty report name both fall back to the empty label.
                if (string.IsNullOrEmpty(name))
                    name = Strings.FieldDesigners.Common.EmptyInParens;
                return string.Format(Strings.FieldDesigners.SubreportField.DescriptionFmt, name);
            }
        }
        public override bool IsDataBound
        {
            get { return false; }
        }
        public override void DoDoubleClick()
        {
            // Passes the field's Subreport as it stands, which is null when none is assigned.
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

        protected override void DrawContent(Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            DrawSubreportContent(graphics, ref vdp, Field.Subreport, Field.SubreportFilter.Expression, Field.ParameterValues);
        }
    }
}
