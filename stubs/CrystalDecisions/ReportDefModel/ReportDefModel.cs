// Stand-in for the outside report runtime's report definition model (CrystalDecisions.ReportAppServer.ReportDefModel):
// the report's areas (report and page header/footer, group header/footer, details), their sections, and the objects
// placed on them (text with paragraphs, fields with their formats, lines, boxes, pictures, subreports) with position
// and size in twips, font, colours and borders; the print options. Held as plain objects that a program fills in
// code. The runtime's COM interfaces (ISCR*) are classes here; a concrete class of the runtime derives from its
// interface's class. Only the members that 129 (C1.Win.OblaRex) calls, and those a program needs to build a definition.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CrystalDecisions.ReportAppServer.DataDefModel;

[assembly: AssemblyVersion("13.0.4000.0")]

namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
    public enum CrReportObjectKindEnum
    {
        crReportObjectKindField = 1,
        crReportObjectKindText = 2,
        crReportObjectKindLine = 3,
        crReportObjectKindBox = 4,
        crReportObjectKindSubreport = 5,
        crReportObjectKindPicture = 8,
        crReportObjectKindChart = 9,
        crReportObjectKindCrossTab = 10,
        crReportObjectKindBlob = 11,
        crReportObjectKindFieldHeading = 13,
    }

    public enum CrAlignmentEnum
    {
        crAlignmentDefault = 0,
        crAlignmentLeft = 1,
        crAlignmentHorizontalCenter = 2,
        crAlignmentRight = 3,
        crAlignmentJustified = 4,
        crAlignmentDecimal = 5,
    }

    public enum CrLineStyleEnum
    {
        crLineStyleNoLine = 0,
        crLineStyleSingle = 1,
        crLineStyleDouble = 2,
        crLineStyleDash = 3,
        crLineStyleDot = 4,
    }

    public enum CrPaperOrientationEnum
    {
        crPaperOrientationDefault = 0,
        crPaperOrientationPortrait = 1,
        crPaperOrientationLandscape = 2,
    }

    public enum CrPaperSizeEnum
    {
        crPaperSizeDefault = 0,
        crPaperSizePaperLetter = 1,
        crPaperSizePaperLegal = 5,
        crPaperSizePaperA4 = 9,
    }

    public enum CrObjectFormatConditionFormulaTypeEnum
    {
        crESuppressObjectConditionFormula = 0,
        crEKeepTogetherConditionFormula = 1,
        crECloseAtPageBreakConditionFormula = 2,
        crEHorizontalAlignmentConditionFormula = 3,
        crECanGrowObjectConditionFormula = 4,
        crEHyperLinkConditionFormula = 5,
    }

    public enum CrParagraphElementKindEnum
    {
        crParagraphElementKindText = 0,
        crParagraphElementKindField = 1,
        crParagraphElementKindTab = 2,
    }

    public enum CrHourFormatEnum { crHFhh = 0, crHFh = 1, crHFnone = 2 }
    public enum CrMinuteFormatEnum { crMFmm = 0, crMFm = 1, crMFnone = 2 }
    public enum CrSecondFormatEnum { crSFss = 0, crSFs = 1, crSFnone = 2 }
    public enum CrTimeBaseEnum { crTB12Hours = 0, crTB24Hours = 1 }
    public enum CrAMPMFormatEnum { crAMPMBefore = 0, crAMPMAfter = 1 }
    public enum CrMonthFormatEnum { crMFNumeric = 0, crMF2Numeric = 1, crMFAbbreviated = 2, crMFFull = 3, crMFNoMonth = 4 }
    public enum CrDayFormatEnum { crDFNumeric = 0, crDF2Numeric = 1, crDFNoDay = 2 }
    public enum CrYearFormatEnum { crYFNumeric = 0, crYF4Numeric = 1, crYFNoYear = 2 }
    public enum CrDateOrderEnum { crDOYearMonthDay = 0, crDODayMonthYear = 1, crDOMonthDayYear = 2 }
    public enum CrDayOfWeekTypeEnum { crAbbreviated = 0, crFull = 1, crNoDayOfWeek = 2 }
    public enum CrDayOfWeekPositionEnum { crDayOfWeekBefore = 0, crDayOfWeekAfter = 1 }
    public enum CrDateTimeOrderEnum { crDateBeforeTime = 0, crTimeBeforeDate = 1, crDateOnly = 2, crTimeOnly = 3 }
    public enum CrCurrencySymbolTypeEnum { crCSTnone = 0, crCSTFixedSymbol = 1, crCSTFloatingSymbol = 2 }
    public enum CrNegativeTypeEnum { crNegativeTypeNotNegative = 0, crNegativeTypeLeadingMinus = 1, crNegativeTypeTrailingMinus = 2, crNegativeTypeBracketed = 3 }

    [Serializable]
    public class ISCRFont
    {
        public ISCRFont() { Name = "Arial"; Size = 10; Weight = 400; }

        public string Name { get; set; }
        public decimal Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool Strikethrough { get; set; }
        /// <summary>400 is normal, 700 bold.</summary>
        public int Weight { get; set; }
        public int Charset { get; set; }
    }

    /// <summary>A font and a colour (an OLE colour, red in the low byte).</summary>
    [Serializable]
    public class ISCRFontColor
    {
        public ISCRFontColor() { Font = new ISCRFont(); }

        public ISCRFont Font { get; set; }
        public uint Color { get; set; }
    }

    [Serializable]
    public class FontColor : ISCRFontColor
    {
    }

    [Serializable]
    public class ISCRBorder
    {
        /// <summary>0xFFFFFFFF is no colour.</summary>
        public ISCRBorder() { BackgroundColor = 0xFFFFFFFF; }

        public uint BackgroundColor { get; set; }
        public uint BorderColor { get; set; }
        public CrLineStyleEnum LeftLineStyle { get; set; }
        public CrLineStyleEnum TopLineStyle { get; set; }
        public CrLineStyleEnum RightLineStyle { get; set; }
        public CrLineStyleEnum BottomLineStyle { get; set; }
        public bool HasDropShadow { get; set; }
    }

    [Serializable]
    public class Border : ISCRBorder
    {
    }

    [Serializable]
    public class ConditionFormula
    {
        public string Text { get; set; }
    }

    /// <summary>The condition formulas of an object's format, by the property each decides.</summary>
    [Serializable]
    public class ConditionFormulas
    {
        private readonly Dictionary<CrObjectFormatConditionFormulaTypeEnum, ConditionFormula> _formulas =
            new Dictionary<CrObjectFormatConditionFormulaTypeEnum, ConditionFormula>();

        public int Count
        {
            get { return _formulas.Count; }
        }

        /// <summary>The formula of the property, or null where there is none.</summary>
        public ConditionFormula this[CrObjectFormatConditionFormulaTypeEnum type]
        {
            get { ConditionFormula formula; return _formulas.TryGetValue(type, out formula) ? formula : null; }
            set { _formulas[type] = value; }
        }
    }

    [Serializable]
    public class ISCRObjectFormat
    {
        public ISCRObjectFormat() { ConditionFormulas = new ConditionFormulas(); }

        public bool EnableSuppress { get; set; }
        public bool EnableCanGrow { get; set; }
        public bool EnableKeepTogether { get; set; }
        public bool EnableCloseAtPageBreak { get; set; }
        public string HyperlinkText { get; set; }
        public CrAlignmentEnum HorizontalAlignment { get; set; }
        public ConditionFormulas ConditionFormulas { get; set; }
    }

    [Serializable]
    public class ObjectFormat : ISCRObjectFormat
    {
    }

    /// <summary>An object placed on a section; position and size in twips, relative to the section.</summary>
    [Serializable]
    public class ISCRReportObject
    {
        public ISCRReportObject() { Format = new ObjectFormat(); Border = new Border(); }

        public string Name { get; set; }
        public CrReportObjectKindEnum Kind { get; protected set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public ObjectFormat Format { get; set; }
        public Border Border { get; set; }
        /// <summary>The section the object stands on, set when it is added to a section.</summary>
        public string SectionName { get; set; }
        public int SectionCode { get; set; }
    }

    [Serializable]
    public class ISCRCommonFieldFormat
    {
        public bool EnableSuppressIfDuplicated { get; set; }
    }

    [Serializable]
    public class ISCRNumericFieldFormat
    {
        public ISCRNumericFieldFormat() { EnableUseLeadZero = true; NegativeFormat = CrNegativeTypeEnum.crNegativeTypeLeadingMinus; }

        public CrCurrencySymbolTypeEnum CurrencySymbolFormat { get; set; }
        public int NDecimalPlaces { get; set; }
        public bool EnableUseLeadZero { get; set; }
        public CrNegativeTypeEnum NegativeFormat { get; set; }
    }

    [Serializable]
    public class ISCRDateFieldFormat
    {
        /// <summary>M/d/yyyy.</summary>
        public ISCRDateFieldFormat()
        {
            MonthFormat = CrMonthFormatEnum.crMFNumeric;
            DayFormat = CrDayFormatEnum.crDFNumeric;
            YearFormat = CrYearFormatEnum.crYF4Numeric;
            DateOrder = CrDateOrderEnum.crDOMonthDayYear;
            DateFirstSeparator = "/";
            DateSecondSeparator = "/";
            DatePrefixSeparator = "";
            DateSuffixSeparator = "";
            DayOfWeekType = CrDayOfWeekTypeEnum.crNoDayOfWeek;
            DayOfWeekSeparator = "";
        }

        public CrMonthFormatEnum MonthFormat { get; set; }
        public CrDayFormatEnum DayFormat { get; set; }
        public CrYearFormatEnum YearFormat { get; set; }
        public CrDateOrderEnum DateOrder { get; set; }
        public string DatePrefixSeparator { get; set; }
        public string DateFirstSeparator { get; set; }
        public string DateSecondSeparator { get; set; }
        public string DateSuffixSeparator { get; set; }
        public CrDayOfWeekTypeEnum DayOfWeekType { get; set; }
        public CrDayOfWeekPositionEnum DayOfWeekPosition { get; set; }
        public string DayOfWeekSeparator { get; set; }
    }

    [Serializable]
    public class ISCRTimeFieldFormat
    {
        /// <summary>h:mmtt.</summary>
        public ISCRTimeFieldFormat()
        {
            HourFormat = CrHourFormatEnum.crHFh;
            MinuteFormat = CrMinuteFormatEnum.crMFmm;
            SecondFormat = CrSecondFormatEnum.crSFnone;
            TimeBase = CrTimeBaseEnum.crTB12Hours;
            AMPMFormat = CrAMPMFormatEnum.crAMPMAfter;
            HourMinuteSeparator = ":";
            MinuteSecondSeparator = ":";
        }

        public CrHourFormatEnum HourFormat { get; set; }
        public CrMinuteFormatEnum MinuteFormat { get; set; }
        public CrSecondFormatEnum SecondFormat { get; set; }
        public CrTimeBaseEnum TimeBase { get; set; }
        public CrAMPMFormatEnum AMPMFormat { get; set; }
        public string HourMinuteSeparator { get; set; }
        public string MinuteSecondSeparator { get; set; }
    }

    [Serializable]
    public class ISCRDateTimeFieldFormat
    {
        public ISCRDateTimeFieldFormat() { DateTimeSeparator = ""; }

        public CrDateTimeOrderEnum DateTimeOrder { get; set; }
        public string DateTimeSeparator { get; set; }
    }

    /// <summary>How a field's value is shown, by its type.</summary>
    [Serializable]
    public class ISCRFieldFormat
    {
        public ISCRFieldFormat()
        {
            CommonFormat = new ISCRCommonFieldFormat();
            NumericFormat = new ISCRNumericFieldFormat();
            DateFormat = new ISCRDateFieldFormat();
            TimeFormat = new ISCRTimeFieldFormat();
            DateTimeFormat = new ISCRDateTimeFieldFormat();
        }

        public ISCRCommonFieldFormat CommonFormat { get; set; }
        public ISCRNumericFieldFormat NumericFormat { get; set; }
        public ISCRDateFieldFormat DateFormat { get; set; }
        public ISCRTimeFieldFormat TimeFormat { get; set; }
        public ISCRDateTimeFieldFormat DateTimeFormat { get; set; }
    }

    /// <summary>A field on a section: DataSource is the field's formula form ("{Table.Column}", "{@Formula}",
    /// "Sum ({Table.Column}, {Table.GroupColumn})", "PageNumber").</summary>
    [Serializable]
    public class ISCRFieldObject : ISCRReportObject
    {
        public ISCRFieldObject() { Kind = CrReportObjectKindEnum.crReportObjectKindField; FieldFormat = new ISCRFieldFormat(); FontColor = new FontColor(); }

        public string DataSource { get; set; }
        public CrFieldValueTypeEnum FieldValueType { get; set; }
        public ISCRFieldFormat FieldFormat { get; set; }
        public FontColor FontColor { get; set; }
    }

    [Serializable]
    public class FieldObject : ISCRFieldObject
    {
    }

    [Serializable]
    public class ISCRParagraphElement
    {
        public CrParagraphElementKindEnum Kind { get; protected set; }
        /// <summary>The element's own font and colour; null where it has none, and then its text object's when read back.</summary>
        public FontColor FontColor { get; set; }
    }

    [Serializable]
    public class ISCRParagraphTextElement : ISCRParagraphElement
    {
        public ISCRParagraphTextElement() { Kind = CrParagraphElementKindEnum.crParagraphElementKindText; }

        public string Text { get; set; }
    }

    [Serializable]
    public class ISCRParagraphFieldElement : ISCRParagraphElement
    {
        public ISCRParagraphFieldElement() { Kind = CrParagraphElementKindEnum.crParagraphElementKindField; FieldFormat = new ISCRFieldFormat(); }

        public string DataSource { get; set; }
        public ISCRFieldFormat FieldFormat { get; set; }
    }

    [Serializable]
    public class ISCRParagraphTabElement : ISCRParagraphElement
    {
        public ISCRParagraphTabElement() { Kind = CrParagraphElementKindEnum.crParagraphElementKindTab; }
    }

    [Serializable]
    public class ISCRParagraphElements : List<ISCRParagraphElement>
    {
    }

    [Serializable]
    public class ISCRParagraph
    {
        public ISCRParagraph() { ParagraphElements = new ISCRParagraphElements(); }

        public ISCRParagraphElements ParagraphElements { get; set; }
    }

    [Serializable]
    public class ISCRParagraphs : List<ISCRParagraph>
    {
    }

    /// <summary>Text made of paragraphs, each of text, field and tab elements.</summary>
    [Serializable]
    public class ISCRTextObject : ISCRReportObject
    {
        public ISCRTextObject() { Kind = CrReportObjectKindEnum.crReportObjectKindText; FontColor = new FontColor(); Paragraphs = new ISCRParagraphs(); }

        public FontColor FontColor { get; set; }
        public ISCRParagraphs Paragraphs { get; set; }

        // An element with no font of its own carries its object's, as in the runtime's model.
        [OnDeserialized]
        private void GiveElementsTheFont(StreamingContext context)
        {
            foreach (ISCRParagraph paragraph in Paragraphs)
                foreach (ISCRParagraphElement element in paragraph.ParagraphElements)
                    if (element.FontColor == null)
                        element.FontColor = FontColor;
        }
    }

    [Serializable]
    public class TextObject : ISCRTextObject
    {
    }

    [Serializable]
    public class ISCRLineObject : ISCRReportObject
    {
        public ISCRLineObject() { Kind = CrReportObjectKindEnum.crReportObjectKindLine; LineStyle = CrLineStyleEnum.crLineStyleSingle; }

        public uint LineColor { get; set; }
        public int LineThickness { get; set; }
        public CrLineStyleEnum LineStyle { get; set; }
    }

    [Serializable]
    public class LineObject : ISCRLineObject
    {
    }

    /// <summary>A box; it may end on another section (EndSectionName), Bottom then counts from that section's top.</summary>
    [Serializable]
    public class ISCRBoxObject : ISCRReportObject
    {
        public ISCRBoxObject() { Kind = CrReportObjectKindEnum.crReportObjectKindBox; FillColor = 0xFFFFFFFF; LineStyle = CrLineStyleEnum.crLineStyleSingle; }

        public string EndSectionName { get; set; }
        public int Bottom { get; set; }
        public uint FillColor { get; set; }
        public uint LineColor { get; set; }
        public int LineThickness { get; set; }
        public CrLineStyleEnum LineStyle { get; set; }
        public int CornerEllipseWidth { get; set; }
        public int CornerEllipseHeight { get; set; }
        public bool EnableExtendToBottomOfSection { get; set; }
    }

    [Serializable]
    public class BoxObject : ISCRBoxObject
    {
    }

    [Serializable]
    public class ISCRByteArray
    {
        public byte[] ByteArray { get; set; }
    }

    [Serializable]
    public class ISCRPictureObject : ISCRReportObject
    {
        public ISCRPictureObject() { Kind = CrReportObjectKindEnum.crReportObjectKindPicture; }

        public ISCRByteArray PictureData { get; set; }
    }

    [Serializable]
    public class ISCRBlobFieldObject : ISCRReportObject
    {
        public ISCRBlobFieldObject() { Kind = CrReportObjectKindEnum.crReportObjectKindBlob; }

        public string DataSourceName { get; set; }
    }

    [Serializable]
    public class SubreportObject : ISCRReportObject
    {
        public SubreportObject() { Kind = CrReportObjectKindEnum.crReportObjectKindSubreport; }

        public string SubreportName { get; set; }
        public bool EnableOnDemand { get; set; }
    }

    [Serializable]
    public class ReportObjects : List<ISCRReportObject>
    {
    }

    [Serializable]
    public class SectionFormat
    {
        /// <summary>0xFFFFFFFF is no colour.</summary>
        public SectionFormat() { BackgroundColor = 0xFFFFFFFF; }

        public bool EnableSuppress { get; set; }
        public bool EnableSuppressIfBlank { get; set; }
        public bool EnableKeepTogether { get; set; }
        public bool EnablePrintAtBottomOfPage { get; set; }
        public bool EnableNewPageBefore { get; set; }
        public bool EnableNewPageAfter { get; set; }
        public uint BackgroundColor { get; set; }
    }

    /// <summary>A section of an area; its height in twips.</summary>
    [Serializable]
    public class ISCRSection
    {
        public ISCRSection() { Format = new SectionFormat(); ReportObjects = new ReportObjects(); }

        public string Name { get; set; }
        public int Height { get; set; }
        public SectionFormat Format { get; set; }
        public ReportObjects ReportObjects { get; private set; }

        /// <summary>Places an object on the section (it takes the section's name) and answers it.</summary>
        public T Add<T>(T reportObject) where T : ISCRReportObject
        {
            reportObject.SectionName = Name;
            ReportObjects.Add(reportObject);
            return reportObject;
        }
    }

    [Serializable]
    public class ISCRAreaFormat
    {
        public bool EnableSuppress { get; set; }
        public bool EnableHideForDrillDown { get; set; }
        public bool EnableKeepTogether { get; set; }
        public bool EnableNewPageBefore { get; set; }
        public bool EnableNewPageAfter { get; set; }
    }

    [Serializable]
    public class ISCRGroupAreaFormat : ISCRAreaFormat
    {
        public bool EnableKeepGroupTogether { get; set; }
    }

    /// <summary>An area (report header, page header, a group header, details, ...): its sections.</summary>
    [Serializable]
    public class ISCRArea
    {
        public ISCRArea() { Format = new ISCRAreaFormat(); Sections = new List<ISCRSection>(); }

        public string Name { get; set; }
        public ISCRAreaFormat Format { get; set; }
        public List<ISCRSection> Sections { get; private set; }

        /// <summary>Adds a section of the height given, named after the area ("PageHeaderSection1", ...).</summary>
        public ISCRSection AddSection(int height)
        {
            var section = new ISCRSection { Name = Name + "Section" + (Sections.Count + 1), Height = height };
            Sections.Add(section);
            return section;
        }
    }

    /// <summary>The report's layout: its areas in print order, group areas by group index.</summary>
    [Serializable]
    public class ISCRReportDefinition
    {
        private readonly List<ISCRArea> _groupHeaderAreas = new List<ISCRArea>();
        private readonly List<ISCRArea> _groupFooterAreas = new List<ISCRArea>();

        public ISCRReportDefinition()
        {
            ReportHeaderArea = new ISCRArea { Name = "ReportHeader" };
            PageHeaderArea = new ISCRArea { Name = "PageHeader" };
            DetailArea = new ISCRArea { Name = "Detail" };
            ReportFooterArea = new ISCRArea { Name = "ReportFooter" };
            PageFooterArea = new ISCRArea { Name = "PageFooter" };
        }

        public ISCRArea ReportHeaderArea { get; private set; }
        public ISCRArea PageHeaderArea { get; private set; }
        public ISCRArea DetailArea { get; private set; }
        public ISCRArea ReportFooterArea { get; private set; }
        public ISCRArea PageFooterArea { get; private set; }

        public int GroupAreaCount
        {
            get { return _groupHeaderAreas.Count; }
        }

        /// <summary>Adds the header and footer areas of the next group (kept with the data definition's group of the same index).</summary>
        public void AddGroupAreas()
        {
            int n = _groupHeaderAreas.Count + 1;
            _groupHeaderAreas.Add(new ISCRArea { Name = "GroupHeader" + n, Format = new ISCRGroupAreaFormat() });
            _groupFooterAreas.Add(new ISCRArea { Name = "GroupFooter" + n, Format = new ISCRGroupAreaFormat() });
        }

        public ISCRArea get_GroupHeaderArea(int groupIndex)
        {
            return _groupHeaderAreas[groupIndex];
        }

        public ISCRArea get_GroupFooterArea(int groupIndex)
        {
            return _groupFooterAreas[groupIndex];
        }

        /// <summary>The section of that name in any area, or null.</summary>
        public ISCRSection FindSectionByName(string name)
        {
            var areas = new List<ISCRArea> { ReportHeaderArea, PageHeaderArea };
            areas.AddRange(_groupHeaderAreas);
            areas.Add(DetailArea);
            areas.AddRange(_groupFooterAreas);
            areas.Add(ReportFooterArea);
            areas.Add(PageFooterArea);
            foreach (ISCRArea area in areas)
                foreach (ISCRSection section in area.Sections)
                    if (section.Name == name)
                        return section;
            return null;
        }
    }

    [Serializable]
    public class ISCRSummaryInfo
    {
        public string Title { get; set; }
        public string Author { get; set; }
    }

    [Serializable]
    public class PageMargins
    {
        /// <summary>Quarter-inch margins, in twips.</summary>
        public PageMargins() { Left = Top = Right = Bottom = 360; }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
    }

    /// <summary>Paper, orientation and margins; widths in twips.</summary>
    [Serializable]
    public class PrintOptions
    {
        public PrintOptions()
        {
            PaperSize = CrPaperSizeEnum.crPaperSizePaperLetter;
            PaperOrientation = CrPaperOrientationEnum.crPaperOrientationPortrait;
            PageMargins = new PageMargins();
            PageContentWidth = 12240 - 2 * 360;
        }

        public CrPaperSizeEnum PaperSize { get; set; }
        public CrPaperOrientationEnum PaperOrientation { get; set; }
        public PageMargins PageMargins { get; set; }
        public int PageContentWidth { get; set; }
    }
}
