/*
 * Converts a report definition read through the CrystalDecisions Report Application Server object
 * model into a C1FlexReport. Import drives the whole run: page layout, then the connection and SQL
 * record source, then groups and parameters, then every area and section, whose report objects go
 * to per-object converters, and finally post-processing for percent-of-sum totals and boxes that
 * span sections. Inputs and shared results (warnings, the table-prefix flag, specified group
 * names, collected fields) pass through the ImportContext. The only state kept here is the alias
 * map, which ImportDataSource fills and GetOrderByFieldName reads. Groups must exist before areas
 * are imported, and areas before post-processing, because later steps index what earlier steps
 * create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Win.FlexReport;
using C1.Win.OblaRex.Converters;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using CrystalDecisions.ReportAppServer.DataDefModel;


namespace C1.Win.OblaRex
{
    /// <summary>
    /// One instance handles one report or subreport. The alias map is filled by Dictionary.Add and
    /// never cleared, so Import is meant to run once per instance; a second run would hit duplicate
    /// keys.
    /// </summary>
    class ReportRASConverter
    {
        /// <summary>
        /// Attribute names looked up in a connection's property bag. The QE_ pair is read for
        /// connections of kind crConnectionInfoKindCRQE, and the other pair for every other kind.
        /// </summary>
        const string QE_ServerDescription = "QE_ServerDescription";
        const string QE_DatabaseName = "QE_DatabaseName";
        const string Conninfo_ServerName = "Server Name";
        const string Conninfo_DatabaseName = "Database Name";

        /// <summary>
        /// Shared state for the import: the source definitions, subreport flag, warning sink and
        /// the collections that other converters fill.
        /// </summary>
        private readonly ImportContext _context;
        /// <summary>
        /// Maps each table alias to its table name. GetOrderByFieldName uses it to turn an alias in
        /// a sort field's long name back into a table name.
        /// </summary>
        private Dictionary<string, string> _tableAlias;

        public ReportRASConverter(ImportContext context)
        {
            this._context = context;

            _tableAlias = new Dictionary<string, string>();
        }

        /// <summary>
        /// Fills flexReport from the context in a fixed order. ImportGroup must run before the area
        /// loop below, because that loop reads flexReport.Groups[i] for each data-definition group.
        /// PostImport must run last, since it works on fields and subsections created by
        /// ImportArea.
        /// </summary>
        public void Import(C1FlexReport flexReport)
        {
            // The report is registered with the context's filter before anything else is imported
            // into it.
            this._context.Filter.Reports.Add(flexReport);
            flexReport.ReportName = this._context.ReportName;
            // A non-empty summary title replaces the context's report name. An empty or null title
            // keeps that name.
            string reportName = this._context.CrSummaryInfo.Title;
            if (!string.IsNullOrEmpty(reportName))
            {
                flexReport.ReportName = reportName;
            }

            // Subreports keep their host's page layout, so only a main report copies print
            // options. If the newer RAS print API is missing at run time, the legacy engine's
            // print options are read instead.
            if (!this._context.IsSubReport)
            {
                try
                {
                    InitialLayout(flexReport);
                }
                catch (MissingMethodException)
                {
                    // CrystalDecisions.ReportAppServer.DataDefModel is not found.
                    InitialLayoutLegacy(flexReport);
                }
            }

            ISCRReportDefinition crReport = this._context.CrReportDef;
            ISCRDataDefinition crDatadef = this._context.CrDataDef;


            // The data source is imported first. ImportDataSource also fills _tableAlias, which
            // GenerateOrderBy relies on later in that same method.
            ImportDataSource(flexReport);
            ImportGroup(flexReport);
            ImportParameterFields(flexReport);
            ImportArea(crReport.ReportHeaderArea, flexReport.Sections.Header);
            ImportArea(crReport.ReportFooterArea, flexReport.Sections.Footer);
            // A subreport has no page header or page footer of its own, so those two areas are
            // skipped for it.
            if (!this._context.IsSubReport)
            {
                ImportArea(crReport.PageHeaderArea, flexReport.Sections.PageHeader);
                ImportArea(crReport.PageFooterArea, flexReport.Sections.PageFooter);
            }

            ImportArea(crReport.DetailArea, flexReport.Sections.Detail);
            // Assumes ImportGroup added one flex group per data-definition group, in the same
            // order, so index i refers to the same group on both sides. The group's header and
            // footer areas are fetched by that same index.
            for (int groupCount = crDatadef.Groups.Count, i = 0; i < groupCount; i++)
            {
                Group frGroup = flexReport.Groups[i];
                ISCRArea crHeaderArea = crReport.get_GroupHeaderArea(i);
                ImportArea(crHeaderArea, frGroup.SectionHeader);

                ISCRArea crFooterArea = crReport.get_GroupFooterArea(i);
                ImportArea(crFooterArea, frGroup.SectionFooter);

                // Keep-group-together is read only from the group header area's format. When it is
                // set, the group is kept together with its first detail row.
                ISCRGroupAreaFormat crGroupArea = crHeaderArea.Format as ISCRGroupAreaFormat;
                if (crGroupArea != null)
                {
                    if (crGroupArea.EnableKeepGroupTogether)
                    {
                        frGroup.KeepTogether = KeepTogetherEnum.FirstDetail;
                    }
                }
            }
            // Runs after every area is imported, because percent fields and cross-section boxes
            // refer to subsections and fields that already exist.
            PostImport(flexReport);
        }

        /// <summary>
        /// Copies page content width, orientation, the four margins and paper size from the RAS
        /// print options. Orientation and paper size go through the Utils converters; the other
        /// values are copied unchanged.
        /// </summary>
        private void InitialLayout(C1FlexReport flexReport)
        {
            if (this._context.IsSubReport) return;
            if (this._context.CrDocument == null) return;

            ISCRPrintOutputController crPrintOutput = this._context.CrDocument.PrintOutputController;

            // A MissingMethodException from here makes Import fall back to InitialLayoutLegacy.
            PrintOptions crPrintOptions = crPrintOutput.GetPrintOptions();

            Layout flexLayout = flexReport.Layout;
            flexLayout.Width = crPrintOptions.PageContentWidth;
            flexLayout.Orientation = Utils.ConvertPaperOrientation(crPrintOptions.PaperOrientation);

            PageMargins crMargins = crPrintOptions.PageMargins;
            flexLayout.MarginLeft = crMargins.Left;
            flexLayout.MarginTop = crMargins.Top;
            flexLayout.MarginRight = crMargins.Right;
            flexLayout.MarginBottom = crMargins.Bottom;
            flexLayout.PaperSize = Utils.ConvertPaperSize(crPrintOptions.PaperSize);

        }

        /// <summary>
        /// Same mapping as InitialLayout, but it reads the engine ReportDocument's print options,
        /// whose margins use the leftMargin/topMargin style of field names.
        /// </summary>
        private void InitialLayoutLegacy(C1FlexReport flexReport)
        {
            if (this._context.IsSubReport) return;
            if (this._context.ReportDocument == null) return;

            CrystalDecisions.CrystalReports.Engine.PrintOptions crPrintOptions = this._context.ReportDocument.PrintOptions;

            Layout flexLayout = flexReport.Layout;
            flexLayout.Width = crPrintOptions.PageContentWidth;
            flexLayout.Orientation = Utils.ConvertPaperOrientation(crPrintOptions.PaperOrientation);

            CrystalDecisions.Shared.PageMargins crMargins = crPrintOptions.PageMargins;
            flexLayout.MarginLeft = crMargins.leftMargin;
            flexLayout.MarginTop = crMargins.topMargin;
            flexLayout.MarginRight = crMargins.rightMargin;
            flexLayout.MarginBottom = crMargins.bottomMargin;
            flexLayout.PaperSize = Utils.ConvertPaperSize(crPrintOptions.PaperSize);
        }

        /// <summary>
        /// Adds one flex group for each group in the data definition, in definition order. The
        /// group-by expression comes from the condition field's formula.
        /// </summary>
        private void ImportGroup(C1FlexReport flexReport)
        {
            ISCRDataDefinition crDataDefinition = this._context.CrDataDef;
            foreach (ISCRGroup crSGroup in crDataDefinition.Groups)
            {
                var conditionField = crSGroup.ConditionField;
                var groupBy = this._context.GetExpression(conditionField.FormulaForm);
                // The sort direction is taken from the first sort entry whose field has the same
                // name as the group's condition field. If no sort matches, FirstOrDefault gives
                // the default value of the converted direction type.
                var sortDirection = crDataDefinition.Sorts
                    .Cast<ISCRSort>()
                    .Where(sortField => sortField.SortField.Name == conditionField.Name)
                    .Select(sortField => Utils.ConvertSortDirection(sortField.Direction))
                    .FirstOrDefault();
                // Each group is named after its condition field with " Group" appended, for
                // example "Country Group" for a field named Country.
                var frGroup = flexReport.Groups.Add(
                    crSGroup.ConditionField.Name + " Group",
                    groupBy,
                    sortDirection
                    );
                // Only specified-value grouping (named groups defined by filters) needs extra
                // handling. Other option types keep the plain group-by set above.
                ISCRSpecifiedGroupOptions options = crSGroup.Options as ISCRSpecifiedGroupOptions;
                if (options != null)
                {
                    ImportSpecifiedGroupOptions(flexReport, frGroup, options, conditionField);
                }
            }
        }

        /// <summary>
        /// Rewrites a specified-value group as two script functions appended to the report's global
        /// scripts. One returns the index of the first filter that matches; the other maps that
        /// index back to the filter's name. The group then groups and sorts by that index.
        /// </summary>
        private void ImportSpecifiedGroupOptions(C1FlexReport flexReport, Group frGroup, ISCRSpecifiedGroupOptions options, ISCRField conditionField)
        {
            int filterCount = options.SpecifiedValueFilters.Count;
            // With no filters there is nothing to map, so the ordinary group-by set by ImportGroup
            // stays in place.
            if (filterCount == 0) return;

            // Function names come from the group header section's name, so each specified group
            // gets its own pair of functions.
            string groupOptionObjectName = frGroup.SectionHeader.Name + "_Global";
            StringBuilder groupValueScript = new StringBuilder();
            StringBuilder groupNameScript = new StringBuilder();
            groupValueScript.AppendLine();
            groupNameScript.AppendLine();

            string groupValueFuncName = groupOptionObjectName + "_GroupValue";
            string groupNameFuncName = groupOptionObjectName + "_GroupName";

            // Example with filters A (index 0) and B (index 1): GroupValue becomes "If exprA Then
            // GroupValue=0 ElseIf exprB Then GroupValue=1 EndIf". GroupName becomes "If
            // GroupValue()=0 Then GroupName="A" ElseIf GroupValue()=1 Then GroupName="B" EndIf".
            groupValueScript.AppendLine(string.Format("Function {0}()", groupValueFuncName));
            groupNameScript.AppendLine(string.Format("Function {0}()", groupNameFuncName));

            // Filter order decides the result. The first filter whose expression is true wins, and
            // its index is also the group's sort key.
            for (int i = 0; i < filterCount; i++)
            {
                ISCRFilter crSpecifiedValueFilter = options.SpecifiedValueFilters[i];

                CommonFilterConverter converter = new CommonFilterConverter(this._context);
                string filterExpr = converter.GetFilterExpression(crSpecifiedValueFilter);

                // The first filter opens the If block, and each later filter adds an ElseIf branch
                // to it.
                if (i == 0)
                {
                    groupValueScript.AppendLine(string.Format("  If {0} Then", filterExpr));
                    groupNameScript.AppendLine(string.Format("  If {0}()={1} Then", groupValueFuncName, i));
                }
                else
                {
                    groupValueScript.AppendLine(string.Format("  ElseIf {0} Then", filterExpr));
                    groupNameScript.AppendLine(string.Format("  ElseIf {0}()={1} Then", groupValueFuncName, i));
                }
                groupValueScript.AppendLine(string.Format("    {0}={1}", groupValueFuncName, i));
                // The filter's Name is inserted between double quotes as written, with no
                // escaping.
                groupNameScript.AppendLine(string.Format("    {0}=\"{1}\"", groupNameFuncName, crSpecifiedValueFilter.Name));
            }
            groupValueScript.AppendLine("  EndIf");
            groupValueScript.AppendLine("End Function");

            groupNameScript.AppendLine("  EndIf");
            groupNameScript.AppendLine("End Function");

            // Both functions are appended to any scripts already present, so several specified
            // groups add up.
            flexReport.GlobalScripts += groupValueScript.ToString();
            flexReport.GlobalScripts += groupNameScript.ToString();

            // Grouping and sorting ascending on the returned index shows groups in filter order,
            // not in order of their names.
            frGroup.GroupBy = groupValueFuncName + "()";
            frGroup.Sort = SortEnum.Ascending;
            frGroup.SortExpression = groupValueFuncName + "()";

            // Records the name function under the condition field's name so other converters can
            // show the group name. Dictionary.Add throws if two groups share one condition field
            // name.
            this._context.SpecifiedGroupName.Add(conditionField.Name, groupNameFuncName + "()");
        }

        /// <summary>
        /// Creates one report parameter per parameter field, copying its multi-value flag,
        /// description (used as the prompt), name and data type, plus its default values as allowed
        /// values.
        /// </summary>
        private void ImportParameterFields(C1FlexReport flexReport)
        {
            foreach (ISCRParameterField crParam in this._context.CrDataDef.ParameterFields)
            {
                ReportParameter reportParameter = new ReportParameter();

                reportParameter.MultiValue = crParam.AllowMultiValue;
                reportParameter.Prompt = crParam.Description;

                CrFieldValueTypeEnum crType = crParam.Type;
                reportParameter.Name = crParam.Name;
                // Currency and number fields both map to Float, and all signed and unsigned
                // integer widths up to 32 bits map to Integer. Any type not listed here becomes
                // String.
                switch (crType)
                {
                    case CrFieldValueTypeEnum.crFieldValueTypeBooleanField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.Boolean;
                        break;
                    case CrFieldValueTypeEnum.crFieldValueTypeCurrencyField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.Float;
                        break;
                    case CrFieldValueTypeEnum.crFieldValueTypeDateField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.Date;
                        break;
                    case CrFieldValueTypeEnum.crFieldValueTypeDateTimeField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.DateTime;
                        break;
                    case CrFieldValueTypeEnum.crFieldValueTypeInt8sField:
                    case CrFieldValueTypeEnum.crFieldValueTypeInt8uField:
                    case CrFieldValueTypeEnum.crFieldValueTypeInt16sField:
                    case CrFieldValueTypeEnum.crFieldValueTypeInt16uField:
                    case CrFieldValueTypeEnum.crFieldValueTypeInt32sField:
                    case CrFieldValueTypeEnum.crFieldValueTypeInt32uField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.Integer;
                        break;
                    case CrFieldValueTypeEnum.crFieldValueTypeNumberField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.Float;
                        break;
                    case CrFieldValueTypeEnum.crFieldValueTypeTimeField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.Time;
                        break;
                    case CrFieldValueTypeEnum.crFieldValueTypeStringField:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.String;
                        break;
                    default:
                        reportParameter.DataType = C1.Win.C1Document.ParameterType.String;
                        break;
                }
                // Import param DefaultValues
                foreach (var crValue in crParam.DefaultValues)
                {
                    // Only discrete default values with a non-null Value are kept. Range values
                    // and null values are skipped.
                    ISCRParameterFieldDiscreteValue crDiscreteValue = crValue as ISCRParameterFieldDiscreteValue;
                    if (crDiscreteValue != null && crDiscreteValue.Value!=null)
                    {
                        // The label is the value's description, or the value's ToString() when the
                        // description is null.
                        reportParameter.AllowedValuesDefinition.Values.Add(new ReportLabeledValue(crDiscreteValue.Value, crDiscreteValue.Description ?? crDiscreteValue.Value.ToString()));
                    }
                }

                flexReport.Parameters.Add(reportParameter);
            }
        }

        /// <summary>
        /// Post-processing that needs the finished section tree: percent-of-sum fields first, then
        /// cross-section boxes.
        /// </summary>
        private void PostImport(C1FlexReport flexReport)
        {
            ImportPercentOfSumFields(flexReport);
            ImportCrossSectionBox(flexReport);
        }

        /// <summary>
        /// For each expression collected in PercentOfSumFields, adds one hidden calculated
        /// grand-total field to the report footer. It then divides every field that uses that
        /// expression by the grand-total field's value.
        /// </summary>
        private void ImportPercentOfSumFields(C1FlexReport flexReport)
        {
            if (this._context.IsSubReport) return;
            if (this._context.PercentOfSumFields == null) return;

            // Each key is the expression text that becomes the grand-total field's Text. The value
            // stored under the key is the list of fields to rewrite.
            foreach (var key in this._context.PercentOfSumFields.Keys)
            {
                // A fresh GUID keeps field names unique. Replacing its dashes leaves only hex
                // digits and underscores, so the name can be used directly in an expression.
                string keyUID = System.Guid.NewGuid().ToString().Replace('-', '_');
                Field field = new Field();
                field.Name = "GrandTotalField_" + keyUID;
                field.Text = key;
                field.Calculated = true;
                field.Visible = false;

                flexReport.Sections.Footer.Fields.Add(field);

                var fields = this._context.PercentOfSumFields[key];
                foreach (var fld in fields)
                {
                    // Example: a field with Text "Sum(Amount)" becomes
                    // "Sum(Amount)/GrandTotalField_3f2a..._....Value" and shows as a percentage.
                    fld.Text = fld.Text + "/" + field.Name + ".Value";
                    fld.Format = "Percent";
                }
            }
        }

        /// <summary>
        /// Rebuilds boxes that span several sections as separate pieces in each subsection they
        /// cross. Boxes whose start and end sections fail CheckCrossSectionObjectCanBeConverted are
        /// skipped.
        /// </summary>
        private void ImportCrossSectionBox(C1FlexReport flexReport)
        {
            if (this._context.CrossSectionObjects == null || this._context.CrossSectionObjects.Count == 0) return;

            // The list is built once, in top-to-bottom print order, and shared by the check and
            // the piece creation for every box.
            var sortedSubsections = GetFlexReportSubSectionOrderedLists(flexReport);
            foreach (ISCRBoxObject oneCSObject in this._context.CrossSectionObjects)
            {
                if (CheckCrossSectionObjectCanBeConverted(oneCSObject, sortedSubsections))
                {
                    CreateCrossSectionObjectPieces(oneCSObject, sortedSubsections);
                }
            }
        }

        /// <summary>
        /// A box is accepted when its start and end subsections belong to the same flex section. It
        /// is also accepted when it starts in GroupHeader1 to GroupHeader4 and ends in the section
        /// type whose enum value is one greater. Every other span is rejected.
        /// </summary>
        private static bool CheckCrossSectionObjectCanBeConverted(ISCRBoxObject csObject, List<SubSection> orderedSectionList)
        {
            // Subsections are matched by name, which ImportSection copied from the source
            // sections.
            Section startSection = orderedSectionList.Find(subsection => subsection.Name == csObject.SectionName).ParentSection;
            Section endSection = orderedSectionList.Find(subsection => subsection.Name == csObject.EndSectionName).ParentSection;
            if (startSection == endSection)
            {
                return true;
            }

            if (startSection.Type == SectionTypeEnum.GroupHeader1 ||
                startSection.Type == SectionTypeEnum.GroupHeader2 ||
                startSection.Type == SectionTypeEnum.GroupHeader3 ||
                startSection.Type == SectionTypeEnum.GroupHeader4)
            {
                // Relies on the numeric order of SectionTypeEnum: the start type plus one must
                // equal the end type.
                if (endSection.Type == (startSection.Type+1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lists all subsections in print order: report header, page header, group headers from
        /// outer to inner, detail, group footers from inner to outer, report footer, page footer.
        /// With two groups the order is H, PH, G0H, G1H, D, G1F, G0F, F, PF.
        /// </summary>
        private static List<SubSection> GetFlexReportSubSectionOrderedLists(C1FlexReport report)
        {
            List<SubSection> sortedSubsections = new List<SubSection>();

            foreach (var subsection in report.Sections.Header.SubSections)
            {
                sortedSubsections.Add(subsection);
            }
            foreach (var subsection in report.Sections.PageHeader.SubSections)
            {
                sortedSubsections.Add(subsection);
            }
            int groupCount = report.Groups.Count;
            for (int i = 0; i < groupCount; ++i)
            {
                foreach (var subsection in report.Groups[i].SectionHeader.SubSections)
                {
                    sortedSubsections.Add(subsection);
                }
            }
            foreach (var subsection in report.Sections.Detail.SubSections)
            {
                sortedSubsections.Add(subsection);
            }
            // Footers are walked in reverse so the innermost group's footer comes first, mirroring
            // the header order.
            for (int i = groupCount - 1; i >= 0; --i)
            {
                foreach (var subsection in report.Groups[i].SectionFooter.SubSections)
                {
                    sortedSubsections.Add(subsection);
                }
            }
            foreach (var subsection in report.Sections.Footer.SubSections)
            {
                sortedSubsections.Add(subsection);
            }
            foreach (var subsection in report.Sections.PageFooter.SubSections)
            {
                sortedSubsections.Add(subsection);
            }

            return sortedSubsections;
        }

        /// <summary>
        /// Walks the ordered subsections. After the start subsection is seen, every later
        /// subsection up to and including the end one gets a new box piece. The start subsection
        /// itself gets no piece here.
        /// </summary>
        private void CreateCrossSectionObjectPieces(ISCRBoxObject csObject, List<SubSection> subSections)
        {
            bool sectionFound = false;
            foreach (SubSection subsection in subSections)
            {
                // Matching the start name only sets the flag, so the end check in the else branch
                // is never run for the start subsection.
                if (csObject.SectionName == subsection.Name)
                {
                    sectionFound = true;
                }
                else
                {
                    // If the end subsection is reached before the start one, the loop stops
                    // without adding any piece.
                    bool endSectionFound = csObject.EndSectionName == subsection.Name;
                    if (sectionFound)
                    {
                        // A new converter and field are made per subsection, and the field is
                        // added before ImportReportObject positions it within that subsection.
                        BoxObjectConverter cnv = new BoxObjectConverter(this._context, csObject);
                        FieldBase field = cnv.CreateField();
                        subsection.Fields.Add(field);
                        cnv.ImportReportObject(subsection, field);
                    }
                    if (endSectionFound)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies area-level formatting to a flex section, then maps the area's sections onto the
        /// flex section's subsections by position. A null area, such as a missing group area, is
        /// ignored.
        /// </summary>
        private void ImportArea(ISCRArea crArea, Section flexSection)
        {
            if (crArea == null) return;

            ISCRAreaFormat crAreaFormat = crArea.Format;
            // Keep-together maps to KeepTogether; otherwise the section may split if it is too
            // large. A section stays visible only when it is neither suppressed nor hidden for
            // drill-down.
            flexSection.SplitBehavior = crAreaFormat.EnableKeepTogether ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfLarge;
            flexSection.Visible = !crAreaFormat.EnableSuppress && !crAreaFormat.EnableHideForDrillDown;
            // Repeat is set to true for every imported section, whatever the source format says.
            flexSection.Repeat = true;

            // Both flags give a break before and after. A break after alone is ignored on the
            // report footer, and a break before alone is ignored on the report header. If neither
            // flag is set, ForcePageBreak is left as it was.
            if (crAreaFormat.EnableNewPageAfter && crAreaFormat.EnableNewPageBefore)
            {
                flexSection.ForcePageBreak = ForcePageBreakEnum.BeforeAndAfter;
            }
            else if (crAreaFormat.EnableNewPageAfter && flexSection.Type != SectionTypeEnum.Footer)
            {
                flexSection.ForcePageBreak = ForcePageBreakEnum.After;
            }
            else if (crAreaFormat.EnableNewPageBefore && flexSection.Type != SectionTypeEnum.Header)
            {
                flexSection.ForcePageBreak = ForcePageBreakEnum.Before;
            }

            // Existing subsections are reused by index, and more are added when needed. For
            // example, an area with 3 sections on a flex section that already has 1 subsection
            // reuses index 0 and adds two.
            int subsecIndex = 0;
            foreach (ISCRSection crSection in crArea.Sections)
            {
                SubSection flexSubSection = flexSection.SubSections.Count > subsecIndex ? flexSection.SubSections[subsecIndex] : flexSection.SubSections.Add();
                subsecIndex ++;
                ImportSection(crSection, flexSubSection);
            }
        }

        /// <summary>
        /// Copies name, height and section-level format into a subsection, then converts each
        /// report object in it. The field is added to the subsection before ImportReportObject
        /// runs.
        /// </summary>
        private void ImportSection(ISCRSection crSection, SubSection flexSubSection)
        {
            flexSubSection.Name = crSection.Name;
            flexSubSection.Height = crSection.Height;

            SectionFormat crSectionFormat = crSection.Format;
            flexSubSection.Visible = !crSectionFormat.EnableSuppress;
            // Suppress-if-blank is mapped to a subsection that may shrink. When that flag is off,
            // AutoHeight is not changed.
            if (crSectionFormat.EnableSuppressIfBlank)
                flexSubSection.AutoHeight = AutoSizeBehavior.CanShrink;
            flexSubSection.SplitBehavior = crSectionFormat.EnableKeepTogether ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfLarge;
            flexSubSection.PrintAtPageBottom = crSectionFormat.EnablePrintAtBottomOfPage;

            // A white background is not copied, so the subsection keeps its existing back color;
            // any other color is set explicitly.
            System.Drawing.Color bkColor = Utils.ConvertColorFromUint(crSectionFormat.BackgroundColor);
            if (bkColor.ToArgb() != System.Drawing.Color.White.ToArgb())
            {
                flexSubSection.BackColor = bkColor;
            }

            // Unlike areas, subsections take page-break flags without any exception for the report
            // header or footer.
            if (crSectionFormat.EnableNewPageAfter && crSectionFormat.EnableNewPageBefore)
            {
                flexSubSection.ForcePageBreak = ForcePageBreakEnum.BeforeAndAfter;
            }
            else if (crSectionFormat.EnableNewPageAfter)
            {
                flexSubSection.ForcePageBreak = ForcePageBreakEnum.After;
            }
            else if (crSectionFormat.EnableNewPageBefore)
            {
                flexSubSection.ForcePageBreak = ForcePageBreakEnum.Before;
            }

            // The factory picks a converter for each object kind, and each converter creates its
            // own field type.
            foreach (ISCRReportObject crReportObj in crSection.ReportObjects)
            {
                var cnv = ReportObjectConverterFactory.GetReportObjectConverter(this._context, crReportObj);
                FieldBase field = cnv.CreateField();
                flexSubSection.Fields.Add(field);
                cnv.ImportReportObject(flexSubSection, field);
            }

        }

        /// <summary>
        /// Builds the connection string and a SQL select for the first data source. Tables without
        /// links are listed plainly; linked tables are merged into one nested join expression.
        /// Whenever the tables cannot be joined into a single expression, it adds a warning and
        /// returns without setting RecordSource.
        /// </summary>
        private void ImportDataSource(C1FlexReport flexReport)
        {
            var crDatabase = this._context.CrDatabase;

            // With no tables there is neither a connection nor a query to build.
            if (crDatabase.Tables.Count <= 0) return;

            // tableLinkStatus records whether each table name takes part in any link. Unlinked
            // tables are appended after the join expression at the end.
            Dictionary<string, bool> tableLinkStatus = new Dictionary<string, bool>();
            // Link columns per table alias, so that they are selected even when the report itself
            // does not use them.
            Dictionary<string, List<string>> tableLinkFields = new Dictionary<string, List<string>>();

            // init tableLinkStatus
            ConnectionInfo connInfo1 = crDatabase.Tables[0].ConnectionInfo;
            tableLinkStatus.Add(crDatabase.Tables[0].Name, false);
            // Alias and name keys use Dictionary.Add, so two tables with the same name or alias
            // throw here or in the loop.
            _tableAlias.Add(crDatabase.Tables[0].Alias, crDatabase.Tables[0].Name);
            // Starts at 1 because table 0 supplies the reference connection that every other table
            // is compared against. Table 0 is registered in tableLinkStatus and _tableAlias
            // before the loop.
            for (int i = 1; i < crDatabase.Tables.Count; i++)
            {
                ISCRTable crTable = crDatabase.Tables[i];
                ISCRConnectionInfo crConnInfo = crTable.ConnectionInfo;
                tableLinkStatus.Add(crTable.Name, false);
                _tableAlias.Add(crTable.Alias, crTable.Name);

                // Table names are compared by server and database only. If any table uses a
                // different source, the first table's connection is still imported, a warning is
                // added and no record source is built.
                if (!this.IsConnectionsEqual(connInfo1, crConnInfo))
                {
                    ImportConnectionInfo(connInfo1, flexReport);
                    this._context.AddWarningWhenImportDataSource("Report's data source cannot be imported automatically because tables reference different data sources.");
                    return;
                }
            }
            ImportConnectionInfo(connInfo1, flexReport);

            ISCRDataDefinition crDataDefinition = this._context.CrDataDef;
            // Must run after _tableAlias is filled above, because GetOrderByFieldName reads it.
            // The clause is either empty or starts with a line break and "order by".
            string orderByClause = this.GenerateOrderBy(crDataDefinition.Sorts);

            // Stored in the shared context so that field converters can refer to columns by the
            // prefixed names chosen here.
            this._context.IsFieldWithTablePrefix = crDatabase.Tables.Count > 1;
            StringBuilder selectVariableDef = new StringBuilder();
            StringBuilder fromVariableDef = new StringBuilder();

            // Without links, every table that has fields goes into a comma-separated from list,
            // which joins the tables with no condition.
            if (crDatabase.TableLinks.Count <= 0)
            {
                foreach (ISCRTable table in crDatabase.Tables)
                {
                    if (table.DataFields.Count <= 0) continue;
                    fromVariableDef.Append(String.Format("[{0}], ", table.Name));

                    foreach (ISCRField field in table.DataFields)
                    {
                        // Fields the report never uses are left out of the select list.
                        if (field.UseCount <= 0) continue;

                        // With several tables each column gets a unique alias, for example
                        // "[Orders].[Amount] as [O_Amount], " for alias O. With a single table it
                        // is just "[Amount], ".
                        string selectItem = this._context.IsFieldWithTablePrefix ?
                            String.Format("[{0}].[{1}] as [{2}_{3}], ", table.Name, field.Name, table.Alias, field.Name) :
                            String.Format("[{0}], ", field.Name);
                        selectVariableDef.Append(selectItem);
                    }
                }
                // If nothing is selected, or no table has fields, a warning with no text is added
                // instead of emitting an empty query.
                if (selectVariableDef.Length <= 0 || fromVariableDef.Length <= 0)
                {

                    this._context.AddWarningWhenImportDataSource(null);
                    return;
                }

                // Drops the trailing ", " left by the last appended item.
                selectVariableDef.Remove(selectVariableDef.Length - 2, 2);
                fromVariableDef.Remove(fromVariableDef.Length - 2, 2);
                // Result, for example: "select [Amount], [Date]" then a line break, "from
                // [Orders]" and any order-by clause.
                flexReport.DataSources[0].RecordSource = String.Format(
@"select {0}
from {1}{2}", selectVariableDef, fromVariableDef, orderByClause
            );
                return;
            }

            // Each dictionary is one connected set of joined tables. Every table name in a set
            // maps to the same StringBuilder, which holds that set's whole join expression.
            List<Dictionary<string, StringBuilder>> tableLinkList = new List<Dictionary<string, StringBuilder>>();
            for (int i = 0; i < crDatabase.TableLinks.Count; i++)
            {
                TableLink crTableLink = crDatabase.TableLinks[i];

                // A link needs at least one field pair, and equal numbers of source and target
                // fields, because GenerateLinkTable pairs them by index.
                if (crTableLink.TargetFieldNames.Count != crTableLink.SourceFieldNames.Count ||
                    crTableLink.TargetFieldNames.Count <= 0)
                {
                    this._context.AddWarningWhenImportDataSource(null);
                    return;
                }

                // Link fields are recorded by alias, and later read back by each table's Alias
                // when the select list is built.
                AddLinkFields(tableLinkFields, crTableLink.SourceTableAlias, crTableLink.SourceFieldNames);
                AddLinkFields(tableLinkFields, crTableLink.TargetTableAlias, crTableLink.TargetFieldNames);

                // Links name tables by alias, while the join text and the status map use real
                // table names.
                string leftTableName = crDatabase.Tables.FindTableByAlias(crTableLink.SourceTableAlias).Name;
                tableLinkStatus[leftTableName] = true;
                string rightTableName = crDatabase.Tables.FindTableByAlias(crTableLink.TargetTableAlias).Name;
                tableLinkStatus[rightTableName] = true;

                StringBuilder leftLinkTables = null;
                StringBuilder rightLinkTables = null;
                int leftTableIndex = -1;
                int rightTableIndex = -1;

                // Finds which join set, if any, already holds each side of the link. The first
                // match for each side is kept.
                for (int j = 0; j < tableLinkList.Count; j ++)
                {
                    Dictionary<string, StringBuilder> oneTableLinks = tableLinkList[j];
                    if (leftTableIndex == -1 && oneTableLinks.TryGetValue(leftTableName, out leftLinkTables))
                    {
                        leftTableIndex = j;
                    }
                    if (rightTableIndex == -1 && oneTableLinks.TryGetValue(rightTableName, out rightLinkTables))
                    {
                        rightTableIndex = j;
                    }
                }

                // The left table is already joined and the right is new: the right table is joined
                // onto the left set's expression and added to that set under the same builder.
                if (leftLinkTables != null && rightLinkTables == null)
                {
                    if (!GenerateLinkTable(leftLinkTables, new StringBuilder("[" + rightTableName + "]"), crTableLink, crDatabase))
                    {
                        return;
                    }
                    tableLinkList[leftTableIndex].Add(rightTableName, leftLinkTables);
                }
                else if (leftLinkTables == null && rightLinkTables != null)
                {
                    // The right table is already joined and the left is new. The new text is built
                    // in a separate builder, then copied back into the shared right builder, so
                    // every table already mapped to it sees the new expression.
                    StringBuilder leftBuilder = new StringBuilder("[" + leftTableName + "]");
                    if (!GenerateLinkTable(leftBuilder, rightLinkTables, crTableLink, crDatabase))
                    {
                        return;
                    }
                    rightLinkTables.Clear().Append(leftBuilder.ToString());
                    tableLinkList[rightTableIndex].Add(leftTableName, rightLinkTables);
                }
                else if (leftLinkTables == null)
                {
                    // Neither table is joined yet: a new set starts whose expression is "([left]
                    // join [right] on ...)", shared by both names.
                    StringBuilder selectBuilder = new StringBuilder("[" + leftTableName + "]");
                    if (!GenerateLinkTable(selectBuilder, new StringBuilder("[" + rightTableName + "]"), crTableLink, crDatabase))
                    {
                        return;
                    }
                    // Example: Orders (alias O) linked to Customers (alias C) on CustID = ID with
                    // an equal join produces "([Orders] inner join [Customers] on
                    // [Orders].[CustID] = [Customers].[ID])" for both keys.
                    Dictionary<string, StringBuilder> oneLink = new Dictionary<string, StringBuilder>
                    {
                        {leftTableName, selectBuilder},
                        {rightTableName, selectBuilder}
                    };
                    tableLinkList.Add(oneLink);
                }
                else if (leftLinkTables != rightLinkTables)
                {
                    // The two sides are in different sets: the right set's expression is joined
                    // onto the left one, every name from the right set is pointed at the left
                    // builder, and the right set is removed.
                    if (!GenerateLinkTable(leftLinkTables, rightLinkTables, crTableLink, crDatabase))
                    {
                        return;
                    }
                    foreach (string key in tableLinkList[rightTableIndex].Keys)
                    {
                        tableLinkList[leftTableIndex][key] = leftLinkTables;
                    }
                    // Removing by index is done last, because tableLinkList[rightTableIndex] is
                    // still read in the loop above.
                    tableLinkList.RemoveAt(rightTableIndex);
                }
                else
                {
                    // Both tables already share one expression, so this link would close a loop.
                    // That shape is not supported, and the import stops with a warning.
                    this._context.AddWarningWhenImportDataSource(null);
                    return;
                }
            }

            // All links must end up in exactly one connected set; otherwise no single from clause
            // can be written.
            if (tableLinkList.Count != 1 || tableLinkList[0].Count == 0)
            {
                this._context.AddWarningWhenImportDataSource(null);
                return;
            }

            // With links present, every selected column is always written with the table prefix
            // and an alias, whatever IsFieldWithTablePrefix says.
            foreach (ISCRTable table in crDatabase.Tables)
            {
                List<string> fields;
                tableLinkFields.TryGetValue(table.Alias, out fields);
                foreach (ISCRField field in table.DataFields)
                {
                    // A field is skipped only when the report does not use it and it is not one of
                    // that table's link fields.
                    if (field.UseCount <= 0 && (fields==null || !fields.Contains(field.Name))) continue;

                    string selectItem = String.Format("[{0}].[{1}] as [{2}_{3}], ", table.Name, field.Name, table.Alias, field.Name);
                    selectVariableDef.Append(selectItem);
                }
            }

            if (selectVariableDef.Length <= 0)
            {
                this._context.AddWarningWhenImportDataSource(null);
                return;
            }
            selectVariableDef.Remove(selectVariableDef.Length - 2, 2);
            // Every key in the single remaining set maps to the same builder, so any of its values
            // gives the whole join expression.
            StringBuilder bldr = tableLinkList[0].Values.FirstOrDefault();
            if (bldr == null || bldr.Length <= 0)
            {
                this._context.AddWarningWhenImportDataSource(null);
                return;
            }
            // Strips the outer parentheses that GenerateLinkTable wrapped around the complete
            // expression.
            bldr.Remove(0, 1);
            bldr.Remove(bldr.Length - 1, 1);

            // Tables that take part in no link are appended after the join with commas, so they
            // are combined with it without a join condition.
            StringBuilder tableName = new StringBuilder();
            foreach (string key in tableLinkStatus.Keys)
            {
                if (!tableLinkStatus[key])
                {
                    tableName.Append(String.Format("[{0}], ", key));
                }
            }

            if (tableName.Length > 0)
            {
                bldr.Append(", ");
                bldr.Append(tableName.Remove(tableName.Length - 2, 2));
            }

            // For the two-table example the from clause is "[Orders] inner join [Customers] on
            // [Orders].[CustID] = [Customers].[ID]", followed by any order-by clause.
            flexReport.DataSources[0].RecordSource = String.Format(
@"select {0}
from {1}{2}", selectVariableDef, bldr, orderByClause);
        }

        /// <summary>
        /// Appends a link's field names to the list kept for that alias, creating the list the
        /// first time the alias appears. Duplicates are kept.
        /// </summary>
        private void AddLinkFields(Dictionary<string, List<string>> tableLinks,
            string tableAlias,
            ISCRStrings fieldNames)
        {
            List<string> fields;
            if (!tableLinks.TryGetValue(tableAlias, out fields))
            {
                fields = new List<string>();
                tableLinks.Add(tableAlias, fields);
            }

            fields.AddRange(fieldNames.Cast<string>());
        }

        /// <summary>
        /// Server and database names are compared without regard to case. Missing attributes read
        /// as empty strings, so two connections that lack both attributes count as equal.
        /// </summary>
        private bool IsConnectionsEqual(ISCRConnectionInfo crConnection1, ISCRConnectionInfo crConnection2)
        {
            return String.Equals(GetServerName(crConnection1), GetServerName(crConnection2), StringComparison.OrdinalIgnoreCase) &&
                String.Equals(GetDatabaseName(crConnection1), GetDatabaseName(crConnection2), StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Returns the name of the server the database resides at.
        /// </summary>
        private static string GetServerName(ISCRConnectionInfo crConnection)
        {
            // CRQE connections store the server under QE_ServerDescription, while other kinds use
            // "Server Name".
            if (crConnection.Kind == CrConnectionInfoKindEnum.crConnectionInfoKindCRQE)
            {
                return GetAttribute(crConnection.Attributes, QE_ServerDescription);
            }
            else
            {
                return GetAttribute(crConnection.Attributes, Conninfo_ServerName);
            }
        }

        /// <summary>
        /// Returns the name of the database.
        /// </summary>
        private static string GetDatabaseName(ISCRConnectionInfo crConnection)
        {
            if (crConnection.Kind == CrConnectionInfoKindEnum.crConnectionInfoKindCRQE)
            {
                return GetAttribute(crConnection.Attributes, QE_DatabaseName);
            }
            else
            {
                return GetAttribute(crConnection.Attributes, Conninfo_DatabaseName);
            }
        }

        /// <summary>
        /// Gets attribute value from property bag.
        /// </summary>
        private static string GetAttribute(ISCRPropertyBag attrs, string name)
        {
            // Never returns null: a missing attribute and a null value both give an empty string.
            if (attrs.Contains(name))
            {
                object obj = attrs[name];
                return obj == null ? "" : obj.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Sets the first data source's provider and connection string from one connection. A
        /// server path ending in .mdb uses OLEDB with the Jet provider; otherwise both a server and
        /// a database name are needed for a SQL connection.
        /// </summary>
        private void ImportConnectionInfo(ISCRConnectionInfo crConnection, C1FlexReport flexReport)
        {
            string server = GetServerName(crConnection);
            // Server names containing "xtreme", compared in lower case, are redirected to
            // Utils.XtremeSamplePath before the .mdb test, so that path decides the branch taken.
            if (server != null && server.ToLower().Contains("xtreme"))
            {
                // Can't find "xtreme" database.
                server = Utils.XtremeSamplePath;
            }
            // Here the server value is used as the database file path itself, and no database name
            // or credentials are added.
            if (server != null && server.ToLower().EndsWith(".mdb"))
            {
                // Access data source
                DataSource ds = flexReport.DataSources[0];
                ds.DataProvider = DataProvider.OLEDB;
                ds.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + server;
            }
            else
            {
                string database = GetDatabaseName(crConnection);

                // An empty server or database means the source is not a supported kind, so a
                // warning is added and the data source is left unchanged.
                if (!String.IsNullOrEmpty(server) && !String.IsNullOrEmpty(database))
                {
                    string connectionStirng = String.Format("Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};", server, database);
                    // A user name switches to SQL login with Persist Security Info. The password
                    // is added only when it is non-empty.
                    if (!String.IsNullOrEmpty(crConnection.UserName))
                    {
                        connectionStirng += String.Format("Persist Security Info=True;User ID={0};", crConnection.UserName);
                        if (!String.IsNullOrEmpty(crConnection.Password))
                        {
                            connectionStirng += String.Format("Password={0};", crConnection.Password);
                        }
                    }
                    else
                    {
                        // With no user name, Windows integrated security is used instead.
                        connectionStirng += "Integrated Security=SSPI;";
                    }

                    DataSource ds = flexReport.DataSources[0];
                    ds.ConnectionString = connectionStirng;
                    ds.DataProvider = DataProvider.Sql;
                }
                else
                {
                    this._context.AddWarningWhenImportDataSource(
                        String.Format("Report uses unsupported data source.\r\nServer=[{0}]\r\nDatabaseName=[{1}]",
                        server, database));
                }
            }
        }

        /// <summary>
        /// Generate order by clause.
        /// </summary>
        private string GenerateOrderBy(ISCRSorts crSortFields)
        {
            // Builds the order-by text from the definition's sorts. Only database-field sorts are
            // kept, since formula and other field kinds have no column to order on.
            StringBuilder result = new StringBuilder();

            for (int i = 0; i < crSortFields.Count; i++)
            {
                ISCRSort crSortField = crSortFields[i];

                ISCRField sortFld = crSortField.SortField;
                if (sortFld.Kind != CrFieldKindEnum.crFieldKindDBField) continue;

                string orderFieldName = this.GetOrderByFieldName(crSortField.SortField);

                // Example: sorts on Orders.Amount descending and Customers.Name ascending give
                // "order by [Orders].[Amount] desc, [Customers].[Name]".
                result.Append(crSortField.Direction == CrSortDirectionEnum.crSortDirectionDescendingOrder ?
                    String.Format("{0} desc, ", orderFieldName) :
                    String.Format("{0}, ", orderFieldName));
            }

            // The prefix is inserted and the trailing ", " removed only when at least one sort was
            // kept; otherwise the result is an empty string.
            if (result.Length > 0)
            {
                result.Insert(0, "\r\norder by ");
                result.Remove(result.Length - 2, 2);
            }

            return result.ToString();
        }

        /// <summary>
        /// Splits the field's long name on '.'. Exactly two parts give "[table].[field]", with the
        /// first part swapped for a table name when it matches a known alias. Any other shape falls
        /// back to the field's plain Name, unbracketed.
        /// </summary>
        private string GetOrderByFieldName(ISCRField crSortField)
        {
            string[] paths = crSortField.get_LongName(CeLocale.ceLocaleUserDefault).Split('.');
            if (paths.Length != 2)
            {
                return crSortField.Name;
            }
            string tableName = paths[0];
            string fieldName = paths[1];

            string alias;
            // The map is keyed by alias, so a long name whose prefix is already a table name and
            // not an alias is left as it is.
            if (!this._tableAlias.TryGetValue(tableName, out alias))
            {
                alias = tableName;
            }
            return String.Format("[{0}].[{1}]", alias, fieldName);
        }

        /// <summary>
        /// Appends the join keyword, the right-hand expression and the on-condition to leftBuilder,
        /// then wraps the whole builder in parentheses. It returns false after adding a warning
        /// when the join type has no mapping.
        /// </summary>
        private bool GenerateLinkTable(
            StringBuilder leftBuilder,
            StringBuilder rightBuilder,
            TableLink crTableLink,
            ISCRDatabase crDatabase)
        {
            // Left and right outer joins keep their direction. Equal, plain outer and advanced
            // joins all become inner joins, and any other join type is rejected.
            switch (crTableLink.JoinType)
            {
                case CrTableJoinTypeEnum.crTableJoinTypeLeftOuterJoin:
                    leftBuilder.Append(" left outer join ");
                    break;
                case CrTableJoinTypeEnum.crTableJoinTypeRightOuterJoin:
                    leftBuilder.Append(" right outer join ");
                    break;
                case CrTableJoinTypeEnum.crTableJoinTypeEqualJoin:
                case CrTableJoinTypeEnum.crTableJoinTypeOuterJoin:
                case CrTableJoinTypeEnum.crTableJoinTypeAdvance:
                    leftBuilder.Append(" inner join ");
                    break;
                default:
                    this._context.AddWarningWhenImportDataSource(null);
                    return false;
            }

            // rightBuilder may itself be a parenthesised join expression when two join sets are
            // being merged.
            leftBuilder.Append(rightBuilder);
            leftBuilder.Append(" on ");
            // leftTable holds the link's target table and rightTable its source table. The
            // condition below therefore reads source field = target field.
            ISCRTable leftTable = crDatabase.Tables.FindTableByAlias(crTableLink.TargetTableAlias);
            ISCRTable rightTable = crDatabase.Tables.FindTableByAlias(crTableLink.SourceTableAlias);

            // Field pairs are matched by index; the caller has already checked that both name
            // lists are non-empty and equal in length.
            leftBuilder.Append(string.Format("[{0}].[{1}] = [{2}].[{3}]",
                                             rightTable.Name,
                                             crTableLink.SourceFieldNames[0],
                                             leftTable.Name,
                                             crTableLink.TargetFieldNames[0]));

            // Each further field pair is appended after the first condition with "and".
            for (int j = 1; j < crTableLink.TargetFieldNames.Count; ++j)
            {
                leftBuilder.Append(string.Format("and [{0}].[{1}] = [{2}].[{3}]",
                                                 rightTable.Name,
                                                 crTableLink.SourceFieldNames[j],
                                                 leftTable.Name,
                                                 crTableLink.TargetFieldNames[j]));
            }

            // The parentheses keep each nested join together when it is joined again. The
            // outermost pair is removed once the whole expression is built.
            leftBuilder.Insert(0, '(');
            leftBuilder.Append(")");
            return true;
        }

    }
}
