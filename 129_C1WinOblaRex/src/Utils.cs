/*
 * Converts report definitions read through the Crystal Reports RAS libraries into FlexReport
 * settings: colors, line styles, alignment, paper, sort order, fonts and .NET format strings. Two
 * values are found once on first read and then cached in static fields. The first is whether the
 * four RAS assemblies load and are recent enough. The second is the path to the xtreme.mdb sample.
 * Formula helpers pull the argument out of aggregate calls such as "Sum (...)" and map special
 * field names to expressions. GetFormat sends each field value type to the date, time, date-time
 * or numeric format builder, which assemble custom format strings piece by piece.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

using RASReportDef = CrystalDecisions.ReportAppServer.ReportDefModel;
using DdmCrFieldValueTypeEnum = CrystalDecisions.ReportAppServer.DataDefModel.CrFieldValueTypeEnum;
using RdmCrLineStyleEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrLineStyleEnum;
using RdmCrAlignmentEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrAlignmentEnum;
using RdmCrPaperSizeEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrPaperSizeEnum;
using PaperSizeEnum = CrystalDecisions.Shared.PaperSize;
using RdmCrPaperOrientationEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrPaperOrientationEnum;
using PaperOrientation = CrystalDecisions.Shared.PaperOrientation;
using RdmCrHourFormatEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrHourFormatEnum;
using RdmCrMinuteFormatEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrMinuteFormatEnum;
using RdmCrSecondFormatEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrSecondFormatEnum;
using RdmCrTimeBaseEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrTimeBaseEnum;
using RdmCrAMPMFormatEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrAMPMFormatEnum;
using RdmCrMonthFormatEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrMonthFormatEnum;
using RdmCrDayFormatEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrDayFormatEnum;
using RdmCrYearFormatEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrYearFormatEnum;
using RdmCrDateOrderEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrDateOrderEnum;
using RdmCrDayOfWeekTypeEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrDayOfWeekTypeEnum;
using RdmCrDayOfWeekPositionEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrDayOfWeekPositionEnum;
using RdmCrDateTimeOrderEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrDateTimeOrderEnum;
using RdmCrCurrencySymbolTypeEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrCurrencySymbolTypeEnum;
using RdmCrNegativeTypeEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrNegativeTypeEnum;
using RdmCrReportObjectKindEnum = CrystalDecisions.ReportAppServer.ReportDefModel.CrReportObjectKindEnum;
using DmdCrSortDirectionEnum = CrystalDecisions.ReportAppServer.DataDefModel.CrSortDirectionEnum;

namespace C1.Win.OblaRex
{
  /// <summary>
  /// Every member is static. The static constructor fills two lookup tables once, and the two
  /// install checks are computed on first use and then cached.
  /// </summary>
  internal class Utils
  {
    #region RAS const, properties

    // RAS file names
    private const string RASClientDocName = "CrystalDecisions.ReportAppServer.ClientDoc, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";
    /// <summary>
    /// Full strong names are tried first. If any of these loads throws an IOException, all four
    /// assemblies are loaded again by the partial names below.
    /// </summary>
    private const string RASControllersName = "CrystalDecisions.ReportAppServer.Controllers, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";
    private const string RASDataDefModelName = "CrystalDecisions.ReportAppServer.DataDefModel, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";
    private const string RASReportDefModelName = "CrystalDecisions.ReportAppServer.ReportDefModel, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";

    // partial name
    private const string RASClientDocPartialName = "CrystalDecisions.ReportAppServer.ClientDoc";
    /// <summary>
    /// Partial names let the loader accept whatever version of each assembly is available. They are
    /// used only after a full-name load has failed with an IOException.
    /// </summary>
    private const string RASControllersPartialName = "CrystalDecisions.ReportAppServer.Controllers";
    private const string RASDataDefModelPartialName = "CrystalDecisions.ReportAppServer.DataDefModel";
    private const string RASReportDefModelPartialName = "CrystalDecisions.ReportAppServer.ReportDefModel";

    /// <summary>
    /// The ClientDoc assembly version must be at least this value for IsRASInstalledAndSupported to
    /// be true.
    /// </summary>
    public static readonly System.Version MinSupportedRASVersion = new System.Version(13, 0, 2000, 0);
    public static readonly System.Version MinSupportedRASFileVersion = new System.Version(13, 0, 14, 1720);

    /// <summary>
    /// Maps an exact special field name to the expression text that replaces it and the value type
    /// that text produces.
    /// </summary>
    private static readonly IDictionary<string, Tuple<string, DdmCrFieldValueTypeEnum>> SpecialVars =
      new Dictionary<string, Tuple<string, DdmCrFieldValueTypeEnum>>();
    /// <summary>
    /// Maps a summary operation name, matched as a prefix of a formula, to the function name
    /// written into the converted expression. PercentOfSum deliberately maps to Sum.
    /// </summary>
    private static readonly IDictionary<string, string> AggregateNames = new Dictionary<string, string>();

    /// <summary>
    /// Null means the RAS check has not run yet. After the first check it holds the cached result.
    /// </summary>
    private static bool? _isRASInstalledAndSupported;
    /// <summary>
    /// Null until XtremeSamplePath is first read. FindXtremeSample then assigns it a non-null value
    /// on every path.
    /// </summary>
    private static string _xtremeSamplePath;

    /// <summary>
    /// Fills both tables before any static member is used, so the Try* helpers can look names up
    /// without further setup.
    /// </summary>
    static Utils()
    {
      SpecialVars.Add("ReportTitle", Tuple.Create("Report.ReportName", DdmCrFieldValueTypeEnum.crFieldValueTypeStringField));
      SpecialVars.Add("PrintDate", Tuple.Create("Now()", DdmCrFieldValueTypeEnum.crFieldValueTypeDateField));
      SpecialVars.Add("PrintTime", Tuple.Create("Now()", DdmCrFieldValueTypeEnum.crFieldValueTypeTimeField));
      SpecialVars.Add("PageNumber", Tuple.Create("[Page]", DdmCrFieldValueTypeEnum.crFieldValueTypeNumberField));
      SpecialVars.Add("PageCount", Tuple.Create("[Pages]", DdmCrFieldValueTypeEnum.crFieldValueTypeNumberField));

      // Keys are matched with StartsWith in TryConvertAggregate and TryGetAggregate, so a new key
      // that is a prefix of another key would also match formulas meant for the longer name.
      AggregateNames.Add("Sum", "Sum");
      AggregateNames.Add("Count", "Count");
      AggregateNames.Add("Average", "Avg");
      AggregateNames.Add("Minimum", "Min");
      AggregateNames.Add("Maximum", "Max");
      AggregateNames.Add("PopVariance", "VarP");
      AggregateNames.Add("SampleVariance", "Var");
      AggregateNames.Add("PopStandardDeviation", "StDevP");
      AggregateNames.Add("SampleStandardDeviation", "StDev");
      AggregateNames.Add("PercentOfSum", "Sum");
    }

    /// <summary>
    /// Runs the assembly check only the first time it is read and returns the cached flag after
    /// that.
    /// </summary>
    public static bool IsRASInstalledAndSupported
    {
      get
      {
        // If the check threw before assigning the flag, it stays null and the check runs again on
        // the next read.
        if (!_isRASInstalledAndSupported.HasValue)
        {
          VerifyRasInstalledAndSupported();
        }
        // Treats a flag that is still unset as false, so callers get a plain bool.
        return _isRASInstalledAndSupported.HasValue && _isRASInstalledAndSupported.Value;
      }
    }

    /// <summary>
    /// Loads the ClientDoc, Controllers, DataDefModel and ReportDefModel assemblies and records the
    /// ClientDoc version. The result is true only when all four load and that version is at or
    /// above MinSupportedRASVersion.
    /// </summary>
    private static void VerifyRasInstalledAndSupported()
    {
      //
      // Checking if RAS installed.
      //
      if (_isRASInstalledAndSupported.HasValue)
      {
        return;
      }

      Assembly clientDocAssembly = null; Assembly controllersAssembly = null;
      Assembly dataDefModelAssembly = null; Assembly reportDefModelAssembly = null;
      try
      {
        // FileNotFoundException derives from IOException, so a missing exact version falls through
        // to the partial-name loads.
        try
        {
          clientDocAssembly = Assembly.Load(RASClientDocName);
          controllersAssembly = Assembly.Load(RASControllersName);
          dataDefModelAssembly = Assembly.Load(RASDataDefModelName);
          reportDefModelAssembly = Assembly.Load(RASReportDefModelName);
        }
        catch (IOException)
        {
          // An IOException raised here is not caught by the outer handler and propagates to the
          // caller. Only BadImageFormatException is absorbed, which leaves any assemblies not yet
          // loaded as null.
          clientDocAssembly = Assembly.Load(RASClientDocPartialName);
          controllersAssembly = Assembly.Load(RASControllersPartialName);
          dataDefModelAssembly = Assembly.Load(RASDataDefModelPartialName);
          reportDefModelAssembly = Assembly.Load(RASReportDefModelPartialName);
        }
      }
      catch (BadImageFormatException)
      {
      }
      // All four assemblies must have loaded. A single null makes the install check false.
      bool isRASInstalled = 
        (clientDocAssembly != null) && 
        (controllersAssembly != null) && 
        (dataDefModelAssembly != null) && 
        (reportDefModelAssembly != null);
      // check version here
      if (clientDocAssembly != null)
      {
        // RASVersion comes from the assembly identity, while RASFileVersion below comes from the
        // file on disk. The two can differ.
        RASVersion = clientDocAssembly.GetName().Version;
        try
        {
          // Any failure reading the file version is ignored and leaves RASFileVersion unchanged.
          RASFileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(clientDocAssembly.Location).FileVersion;
        }
        catch { }
      }

      // The version comparison runs only when ClientDoc loaded, so RASVersion holds a value read
      // in this call.
      bool isRASSupported = (clientDocAssembly != null) && 
        (RASVersion >= MinSupportedRASVersion);
      _isRASInstalledAndSupported = isRASInstalled && isRASSupported;
    }

    /// <summary>
    /// Both fields are set as a side effect of VerifyRasInstalledAndSupported. They keep their
    /// default values until IsRASInstalledAndSupported has been read.
    /// </summary>
    public static System.Version RASVersion;
    public static string RASFileVersion;

    /// <summary>
    /// Returns the cached path. On the first read it runs the file search, and the search leaves a
    /// non-null value even when no file is found.
    /// </summary>
    public static string XtremeSamplePath
    {
      get
      {
        if (_xtremeSamplePath != null)
        {
          return _xtremeSamplePath;
        }
        FindXtremeSample();
        return _xtremeSamplePath;
      }
    }

    /// <summary>
    /// Searches a fixed list of folders under Program Files, looking in each immediate subfolder
    /// for Databases\xtreme.mdb. The first file that exists wins. Otherwise it tries one more fixed
    /// path, and if that is also missing it keeps the hard-coded default.
    /// </summary>
    private static void FindXtremeSample()
    {
      const string relativePath = "\\Databases\\xtreme.mdb";
      string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      // The default is assigned before the search, so the property never returns null, even though
      // this path may not exist.
      _xtremeSamplePath = "c:\\Program Files\\Microsoft Visual Studio .NET\\Crystal Reports\\Samples\\Database\\xtreme.mdb";

      List<string> specifiedLocations = new List<string>();
      specifiedLocations.Add("\\Microsoft Visual Studio 11.0\\Crystal Reports\\Samples");
      specifiedLocations.Add("\\Microsoft Visual Studio 10.0\\Crystal Reports\\Samples");
      specifiedLocations.Add("\\Microsoft Visual Studio 9.0\\Crystal Reports\\Samples");
      specifiedLocations.Add("\\Microsoft Visual Studio 8\\Crystal Reports\\Samples");
      specifiedLocations.Add("\\Business Objects\\Common\\3.5\\Samples");
      specifiedLocations.Add("\\Business Objects\\Crystal Reports 11\\Samples");
      specifiedLocations.Add("\\Crystal Decisions\\Crystal Reports 10\\Samples");
      specifiedLocations.Add("\\Crystal Decisions\\Crystal Reports 9\\Samples");

      // Locations are checked in list order, so an earlier entry wins when several contain the
      // file.
      foreach (string location in specifiedLocations)
      {
        if (Directory.Exists(programFiles + location))
        {
          // For example, for location L and subfolder S, the candidate is programFiles + L +
          // "\S\Databases\xtreme.mdb".
          foreach (string crPath in Directory.GetDirectories(programFiles + location))
          {
            string xtremePath = crPath + relativePath;
            if (File.Exists(xtremePath))
            {
              _xtremeSamplePath = xtremePath;
              return;
            }
          }
        }
      }

      // Fallback checked only after every listed location has failed. If this file is missing too,
      // the default set above remains.
      string xtremePath1 = programFiles + @"\Microsoft Visual Studio .NET\Crystal Reports\Samples\Databases\xtreme.mdb";
      if (File.Exists(xtremePath1))
      {
        _xtremeSamplePath = xtremePath1;
        return;
      }
    }
    #endregion // RAS const, properties

    #region public static
    /// <summary>
    /// Returns the zero-based position of obj among the report objects of its own section, found by
    /// Equals. If obj is not found, the result equals the number of objects in that section.
    /// </summary>
    public static short GetElementIndex(ImportContext context, RASReportDef.ISCRReportObject obj)
    {
      // find section index
      RASReportDef.ReportObjects objects = context.CrReportDef.FindSectionByName(obj.SectionName).ReportObjects;
      short iCurElementIdx = 0;
      foreach (object curObj in objects)
      {
        // The index is returned before it is incremented, so the first object gets 0.
        if (curObj.Equals(obj))
          return iCurElementIdx;
        ++iCurElementIdx;
      }
      // Reached only when nothing matched, so the returned value equals the section's object
      // count.
      return iCurElementIdx;
    }

    /// <summary>
    /// Counts only subreport objects that come before obj in its section. This gives obj's
    /// zero-based index among the subreports.
    /// </summary>
    public static short GetSubreportIndex(ImportContext context, RASReportDef.ISCRReportObject obj)
    {
      // find section index
      RASReportDef.ReportObjects objects = context.CrReportDef.FindSectionByName(obj.SectionName).ReportObjects;
      short iCurElementIdx = 0;
      foreach (RASReportDef.ISCRReportObject curObj in objects)
      {
        // The match is checked before the kind test, so obj itself is never counted. For example,
        // with objects [text, subreport A, field, subreport B], B gets 1.
        if (curObj.Equals(obj))
          return iCurElementIdx;
        if (curObj.Kind == RdmCrReportObjectKindEnum.crReportObjectKindSubreport)
          iCurElementIdx++;
      }
      // If obj is not found, this returns the total number of subreports in the section.
      return iCurElementIdx;
    }

    /// <summary>
    /// 0xFFFFFFFF becomes transparent. Any other value is read by ColorTranslator.FromOle as an OLE
    /// color with red in the low byte, so 0x0000FF gives red.
    /// </summary>
    public static Color ConvertColorFromUint(uint color)
    {
      return (color == 0xFFFFFFFF) ? C1.Win.Interop.C1Colors.Transparent : ColorTranslator.FromOle((int) color);
    }

    /// <summary>
    /// Maps a RAS line style to a dash style. The line thickness is set separately by GetLineWidth.
    /// </summary>
    public static C1.Win.C1Document.DashStyle ConvertLineStyle(RdmCrLineStyleEnum crLineStyle)
    {
      switch (crLineStyle)
      {
        case RdmCrLineStyleEnum.crLineStyleDash:
          return C1.Win.C1Document.DashStyle.Dash;
        case RdmCrLineStyleEnum.crLineStyleDot:
          return C1.Win.C1Document.DashStyle.Dot;
        case RdmCrLineStyleEnum.crLineStyleSingle:
        // Double lines have no separate dash style and are drawn solid. GetLineWidth gives them
        // the larger width instead.
        case RdmCrLineStyleEnum.crLineStyleDouble:
          return C1.Win.C1Document.DashStyle.Solid;
        case RdmCrLineStyleEnum.crLineStyleNoLine:
          return C1.Win.C1Document.DashStyle.None;
        // Styles not listed here are drawn solid.
        default:
          return C1.Win.C1Document.DashStyle.Solid;// it is actually None
      }
    }

    /// <summary>
    /// Only the horizontal part is carried over. Every matched case uses the Top vertical variant.
    /// </summary>
    public static C1.Win.FlexReport.FieldAlignEnum ConvertAlignmentEnum(RdmCrAlignmentEnum crAlignment)
    {
      switch (crAlignment)
      {
        // Decimal alignment has no direct counterpart and is treated as right alignment.
        case RdmCrAlignmentEnum.crAlignmentDecimal:
          return C1.Win.FlexReport.FieldAlignEnum.RightTop;
        case RdmCrAlignmentEnum.crAlignmentHorizontalCenter:
          return C1.Win.FlexReport.FieldAlignEnum.CenterTop;
        case RdmCrAlignmentEnum.crAlignmentJustified:
          return C1.Win.FlexReport.FieldAlignEnum.JustTop;
        case RdmCrAlignmentEnum.crAlignmentLeft:
          return C1.Win.FlexReport.FieldAlignEnum.LeftTop;
        case RdmCrAlignmentEnum.crAlignmentRight:
          return C1.Win.FlexReport.FieldAlignEnum.RightTop;
        // Any other alignment gives the raw value -1 cast to the enum rather than a named member.
        default:
          return (C1.Win.FlexReport.FieldAlignEnum)(-1);
      }
    }

    /// <summary>
    /// An orientation not listed falls back to Default.
    /// </summary>
    public static C1.Win.FlexReport.OrientationEnum ConvertPaperOrientation(RdmCrPaperOrientationEnum paperOrientation)
    {
      switch (paperOrientation)
      {
        case RdmCrPaperOrientationEnum.crPaperOrientationDefault: return C1.Win.FlexReport.OrientationEnum.Default;
        case RdmCrPaperOrientationEnum.crPaperOrientationLandscape: return C1.Win.FlexReport.OrientationEnum.Landscape;
        case RdmCrPaperOrientationEnum.crPaperOrientationPortrait: return C1.Win.FlexReport.OrientationEnum.Portrait;
      }
      return C1.Win.FlexReport.OrientationEnum.Default;
    }
    /// <summary>
    /// Same mapping as the overload above, for the orientation enum from CrystalDecisions.Shared.
    /// </summary>
    public static C1.Win.FlexReport.OrientationEnum ConvertPaperOrientation(PaperOrientation paperOrientation)
    {
      switch (paperOrientation)
      {
        case PaperOrientation.DefaultPaperOrientation: return C1.Win.FlexReport.OrientationEnum.Default;
        case PaperOrientation.Landscape: return C1.Win.FlexReport.OrientationEnum.Landscape;
        case PaperOrientation.Portrait: return C1.Win.FlexReport.OrientationEnum.Portrait;
      }
      return C1.Win.FlexReport.OrientationEnum.Default;
    }

    /// <summary>
    /// Drops the first 16 characters of the enum member's name and parses the rest as a PaperKind,
    /// ignoring case. A name that parses to nothing gives Letter.
    /// </summary>
    public static System.Drawing.Printing.PaperKind ConvertPaperSize(RdmCrPaperSizeEnum paperSize)
    {
      string value = paperSize.ToString();
      // A name of 16 characters or fewer has nothing left to parse and is treated as Custom.
      if (value.Length > 16)
      {
        PaperKind pk;
        if (!Enum.TryParse<PaperKind>(value.Substring(16), true, out pk))
        {
          pk = PaperKind.Letter;
        }
        return pk;
      }
      // Custom is returned only for short names. Longer names that fail to parse become Letter
      // above.
      return PaperKind.Custom;
    }

    /// <summary>
    /// Drops the first 5 characters of the member name and parses the rest as a PaperKind, ignoring
    /// case. If that fails the result is Letter.
    /// </summary>
    public static System.Drawing.Printing.PaperKind ConvertPaperSize(PaperSizeEnum paperSize)
    {
      PaperKind pk;
      if (!Enum.TryParse<PaperKind>(paperSize.ToString().Substring(5), true, out pk))
      {
        pk = PaperKind.Letter;
      }
      return pk;
    }

    /// <summary>
    /// Top-N sorting counts as ascending and bottom-N as descending. Any other direction gives
    /// NoSort.
    /// </summary>
    public static C1.Win.FlexReport.SortEnum ConvertSortDirection(DmdCrSortDirectionEnum sortDirection)
    {
      switch (sortDirection)
      {
        case DmdCrSortDirectionEnum.crSortDirectionAscendingOrder:
        case DmdCrSortDirectionEnum.crSortDirectionTopNOrder:
          return C1.Win.FlexReport.SortEnum.Ascending;
        case DmdCrSortDirectionEnum.crSortDirectionDescendingOrder:
        case DmdCrSortDirectionEnum.crSortDirectionBottomNOrder:
          return C1.Win.FlexReport.SortEnum.Descending;
        default:
          return C1.Win.FlexReport.SortEnum.NoSort;
      }
    }

    /// <summary>
    /// Looks up the exact, case-sensitive special field name. For example, "PageNumber" gives
    /// "[Page]". When the name is not found, expression is null.
    /// </summary>
    public static bool TryConvertSpecialVar(string formula, out string expression)
    {
      Tuple<string, DdmCrFieldValueTypeEnum> crExpressionVarType;
      if (SpecialVars.TryGetValue(formula, out crExpressionVarType))
      {
        expression = crExpressionVarType.Item1;
        return true;
      }
      expression = null;
      return false;
    }

    /// <summary>
    /// Same lookup as TryConvertSpecialVar, but returns the value type, so "PrintTime" gives the
    /// time field type. When the name is not found, valueType is the unknown field type.
    /// </summary>
    public static bool TryGetSpecialVarValueType(string formula, out DdmCrFieldValueTypeEnum valueType)
    {
      Tuple<string, DdmCrFieldValueTypeEnum> crExpressionVarType;
      if (SpecialVars.TryGetValue(formula, out crExpressionVarType))
      {
        valueType = crExpressionVarType.Item2;
        return true;
      }
      valueType = DdmCrFieldValueTypeEnum.crFieldValueTypeUnknownField;
      return false;
    }

    /// <summary>
    /// Finds the first aggregate key that the formula starts with. It keeps the text after the
    /// first '(' up to the first ',' and then the first ')', converts that text through
    /// context.GetExpression, and wraps it in the mapped function. If no key matches, expression is
    /// the untouched formula.
    /// </summary>
    public static bool TryConvertAggregate(ImportContext context, string formula, out string expression)
    {
      foreach (var aggregateName in AggregateNames.Keys)
      {
        // The prefix match is case-sensitive and ignores anything after the name. For example,
        // "Average ({T.X})" matches "Average".
        if (formula.StartsWith(aggregateName))
        {
          // Each cut is skipped when its character is missing, so "Sum {T.X}" with no parentheses
          // keeps the whole text.
          int idx = formula.IndexOf('(');
          if (idx > -1)
          {
            formula = formula.Substring(idx + 1);
          }
          // For example, "Sum ({Orders.Amount}, {Customer.Name})" becomes "{Orders.Amount},
          // {Customer.Name})" and then "{Orders.Amount}". Any grouping argument after the comma is
          // dropped.
          idx = formula.IndexOf(',');
          if (idx > -1)
          {
            formula = formula.Substring(0, idx);
          }
          // Removes the closing parenthesis when there was no comma, so "Average({T.X})" becomes
          // "{T.X}" here.
          idx = formula.IndexOf(')');
          if (idx > -1)
          {
            formula = formula.Substring(0, idx);
          }
          // The field reference is converted by the import context before wrapping. For example,
          // "Average({T.X})" gives "Avg(" + GetExpression("{T.X}") + ")".
          formula = context.GetExpression(formula);
          expression = string.Format("{0}({1})", AggregateNames[aggregateName], formula);
          return true;
        }
      }
      expression = formula;
      return false;
    }

    /// <summary>
    /// Splits the formula the same way as TryConvertAggregate but does not convert anything. It
    /// returns the matched key name, such as "Average", not the function name "Avg". When no key
    /// matches, parameters holds the original formula.
    /// </summary>
    public static bool TryGetAggregate(string formula, out string aggregate, out string parameters)
    {
      foreach (var aggregateName in AggregateNames.Keys)
      {
        if (formula.StartsWith(aggregateName))
        {
          int idx = formula.IndexOf('(');
          if (idx > -1)
          {
            formula = formula.Substring(idx + 1);
          }
          idx = formula.IndexOf(',');
          if (idx > -1)
          {
            formula = formula.Substring(0, idx);
          }
          idx = formula.IndexOf(')');
          if (idx > -1)
          {
            formula = formula.Substring(0, idx);
          }
          // parameters is the raw field text, for example "{Orders.Amount}" from "Sum
          // ({Orders.Amount}, {Customer.Name})".
          aggregate = aggregateName;
          parameters = formula ;
          return true;
        }
      }
      aggregate = null;
      parameters = formula;
      return false;
    }

    /// <summary>
    /// Null gives an empty string. Text not wrapped in braces is returned unchanged.
    /// </summary>
    public static string GetFieldFormula(string formula)
    {
      if (formula == null)
      {
        return string.Empty;
      }
      // Only a formula that both starts with '{' and ends with '}' is trimmed. For example,
      // "{Orders.Amount,x}" becomes "{Orders.Amount}".
      if (formula.StartsWith("{") && formula.EndsWith("}"))
      {
        formula = formula.Substring(1, formula.Length - 2);
        // remove qualified field long name - ex. Command.Industry(chr)
        int idx = formula.IndexOf(',');
        if (idx > -1)
          formula = formula.Substring(0, idx);

        // Braces are put back so the result keeps the same field-reference form as the input.
        formula = "{" + formula + "}";
      }
      return formula;
    }

    /// <summary>
    /// No line gives 0 and a double line gives 30. Every other style gives 15.
    /// </summary>
    public static int GetLineWidth(RdmCrLineStyleEnum crLineStyle)
    {
      switch (crLineStyle)
      {
        case RdmCrLineStyleEnum.crLineStyleNoLine:
          return 0;
        case RdmCrLineStyleEnum.crLineStyleDouble:
          return 30;
        default:
          return 15;
      }
    }

    /// <summary>
    /// Chooses a format builder by value type. Date, time and date-time fields use the matching
    /// builders. Boolean, string, memo, blob, chart and unknown fields get an empty string. Every
    /// other type goes to the numeric builder.
    /// </summary>
    public static string GetFormat(DdmCrFieldValueTypeEnum valueType, RASReportDef.ISCRFieldFormat fieldFormat)
    {
      string strFormat = string.Empty;
      switch (valueType)
      {
        // Date-time fields need all three format objects, because the date-time order decides
        // which parts are used.
        case DdmCrFieldValueTypeEnum.crFieldValueTypeDateTimeField:
          strFormat = GetDateTimeFormatString(fieldFormat.DateTimeFormat, fieldFormat.DateFormat, fieldFormat.TimeFormat);
          break;
        case DdmCrFieldValueTypeEnum.crFieldValueTypeDateField:
          strFormat = GetDateFormatString(fieldFormat.DateFormat);
          break;
        case DdmCrFieldValueTypeEnum.crFieldValueTypeTimeField:
          strFormat = GetTimeFormatString(fieldFormat.TimeFormat);
          break;
        case DdmCrFieldValueTypeEnum.crFieldValueTypeBooleanField:
        case DdmCrFieldValueTypeEnum.crFieldValueTypeStringField:
        case DdmCrFieldValueTypeEnum.crFieldValueTypePersistentMemoField:
        case DdmCrFieldValueTypeEnum.crFieldValueTypeBlobField:
        case DdmCrFieldValueTypeEnum.crFieldValueTypeChartField:
        case DdmCrFieldValueTypeEnum.crFieldValueTypeUnknownField:
          break;
        default:
          // These type codes also get no format and skip the numeric builder.
          int typeCode = (int)valueType;
          if ((typeCode >= 21 && typeCode <= 24) || typeCode == 100 || typeCode == 101)
          {
            break;
          }
          // Any exception from the numeric builder is caught and a message is written to the
          // console. The format then stays an empty string.
          try
          {
            strFormat = GetNumericFormatString(fieldFormat.NumericFormat);
          }
          catch (Exception)
          {
            System.Console.WriteLine("not currency...");
          }
          break;
      }
      return strFormat;
    }

    /// <summary>
    /// Builds a .NET time format from the hour, minute and second choices, placing separators only
    /// between parts that are shown. Hours are lowercase for a 12-hour base and uppercase
    /// otherwise, and "tt" is added for 12-hour times.
    /// </summary>
    public static string GetTimeFormatString(RASReportDef.ISCRTimeFieldFormat crTimeFormat)
    {
      string timeFormatString = string.Empty;
      string hourFormatString = string.Empty;
      string minuteFormatString = string.Empty;
      string secondsFormatString = string.Empty;
      switch (crTimeFormat.HourFormat)
      {
        case RdmCrHourFormatEnum.crHFhh:
          hourFormatString = "hh";
          break;
        case RdmCrHourFormatEnum.crHFh:
          hourFormatString = "h";
          break;
      }

      switch (crTimeFormat.MinuteFormat)
      {
        case RdmCrMinuteFormatEnum.crMFmm:
          minuteFormatString = "mm";
          break;
        case RdmCrMinuteFormatEnum.crMFm:
          minuteFormatString = "m";
          break;
      }

      switch (crTimeFormat.SecondFormat)
      {
        case RdmCrSecondFormatEnum.crSFss:
          secondsFormatString = "ss";
          break;
        case RdmCrSecondFormatEnum.crSFs:
          secondsFormatString = "s";
          break;
      }

      // An hour format of none leaves an empty string, so changing the case has no effect then.
      hourFormatString = (crTimeFormat.TimeBase == RdmCrTimeBaseEnum.crTB12Hours)
        ? hourFormatString.ToLower() : hourFormatString.ToUpper();

      bool isHoursShown = crTimeFormat.HourFormat != RdmCrHourFormatEnum.crHFnone;
      bool isMinutesShown = crTimeFormat.MinuteFormat != RdmCrMinuteFormatEnum.crMFnone;
      bool isSecondsShown = crTimeFormat.SecondFormat != RdmCrSecondFormatEnum.crSFnone;

      // Each separator is appended early and removed again when the next part is missing. For
      // example, hh, mm, no seconds and ":" separators give "hh:" then "hh:mm:" and then "hh:mm".
      if (isHoursShown)
      {
        timeFormatString += hourFormatString + crTimeFormat.HourMinuteSeparator;
        if (isMinutesShown)
        {
          timeFormatString += minuteFormatString + crTimeFormat.MinuteSecondSeparator;
          if (isSecondsShown)
          {
            timeFormatString += secondsFormatString;
          }
          else
          {
            // Removes exactly the trailing minute-second separator by its length, so separators
            // with more than one character are removed whole.
            if (crTimeFormat.MinuteSecondSeparator.Length > 0)
            {
              timeFormatString = timeFormatString.Remove(timeFormatString.Length - crTimeFormat.MinuteSecondSeparator.Length);
            }
          }
        }
        else if (isSecondsShown)
        {
          // With no minutes, seconds follow the hour-minute separator directly, so "hh", "ss" and
          // ":" give "hh:ss".
          timeFormatString += secondsFormatString;
        }
        else if (crTimeFormat.HourMinuteSeparator.Length > 0)
        {
          // Hours alone drop their trailing separator, so "HH:" becomes "HH".
          timeFormatString = timeFormatString.Remove(timeFormatString.Length - crTimeFormat.HourMinuteSeparator.Length);
        }
      }
      else if (isMinutesShown)
      {
        timeFormatString += minuteFormatString + crTimeFormat.MinuteSecondSeparator;
        if (isSecondsShown)
        {
          timeFormatString += secondsFormatString;
        }
        else
        {
          if (crTimeFormat.MinuteSecondSeparator.Length > 0)
          {
            timeFormatString = timeFormatString.Remove(timeFormatString.Length - crTimeFormat.MinuteSecondSeparator.Length);
          }
        }
      }
      else if (isSecondsShown)
      {
        timeFormatString += secondsFormatString;
      }

      // The AM/PM marker is added with no space. For example, "hh:mm" gives "hh:mmtt" when it
      // comes after, or "tthh:mm" when it comes before.
      if (crTimeFormat.TimeBase == RdmCrTimeBaseEnum.crTB12Hours)
      {
        timeFormatString = (crTimeFormat.AMPMFormat == RdmCrAMPMFormatEnum.crAMPMAfter)
          ? timeFormatString + "tt" : "tt" + timeFormatString;
      }

      return timeFormatString;
    }

    /// <summary>
    /// Turns the month, day and year choices into .NET format parts, orders them by DateOrder with
    /// the configured separators, and adds the prefix, suffix and an optional day-of-week name. For
    /// example, MM, dd, yyyy in month-day-year order with "/" separators gives "MM/dd/yyyy".
    /// </summary>
    public static string GetDateFormatString(RASReportDef.ISCRDateFieldFormat dateFmt)
    {
      // Calc month
      string strMonFormat = string.Empty;
      switch (dateFmt.MonthFormat)
      {
        case RdmCrMonthFormatEnum.crMFNumeric:// numeric
          strMonFormat = "M";
          break;
        case RdmCrMonthFormatEnum.crMF2Numeric:// numeric2
          strMonFormat = "MM";
          break;
        case RdmCrMonthFormatEnum.crMFAbbreviated:// abbreviated
          strMonFormat = "MMM";
          break;
        case RdmCrMonthFormatEnum.crMFFull:// full
          strMonFormat = "MMMM";
          break;
      }

      // calc day
      string strDayFormat = string.Empty;
      switch (dateFmt.DayFormat)
      {
        case RdmCrDayFormatEnum.crDFNumeric:// numeric
          strDayFormat = "d";
          break;
        case RdmCrDayFormatEnum.crDF2Numeric:// numeric2
          strDayFormat = "dd";
          break;
      }

      // calc year
      string strYearFormat = string.Empty;
      switch (dateFmt.YearFormat)
      {
        case RdmCrYearFormatEnum.crYFNumeric:// numeric
          strYearFormat = "yy";
          break;
        case RdmCrYearFormatEnum.crYF4Numeric:// numeric
          strYearFormat = "yyyy";
          break;
      }

      // calc order
      string strFullFormat = string.Empty;
      // If DateOrder matches none of these three cases, the date part stays empty and the prefix
      // and suffix are left out too.
      switch (dateFmt.DateOrder)
      {
        case RdmCrDateOrderEnum.crDOMonthDayYear:// mm/dd/yyyy
          strFullFormat = dateFmt.DatePrefixSeparator +
            CombineThreePartOfDate(dateFmt.DateFirstSeparator, dateFmt.DateSecondSeparator,
                                strMonFormat, strDayFormat, strYearFormat) + dateFmt.DateSuffixSeparator;
          break;
        case RdmCrDateOrderEnum.crDODayMonthYear:// dd-mm-yyyy
          strFullFormat = dateFmt.DatePrefixSeparator +
            CombineThreePartOfDate(dateFmt.DateFirstSeparator, dateFmt.DateSecondSeparator,
                                strDayFormat, strMonFormat, strYearFormat) + dateFmt.DateSuffixSeparator;
          break;
        case RdmCrDateOrderEnum.crDOYearMonthDay:// yy-mm-dd
          strFullFormat = dateFmt.DatePrefixSeparator +
            CombineThreePartOfDate(dateFmt.DateFirstSeparator, dateFmt.DateSecondSeparator,
                                strYearFormat, strMonFormat, strDayFormat) + dateFmt.DateSuffixSeparator;
          break;
      }//switch(dateFmt.DateOrder)

      // calc a the day of week tag
      string strDayOfWeek = string.Empty;
      switch (dateFmt.DayOfWeekType)
      {
        case RdmCrDayOfWeekTypeEnum.crAbbreviated:
          strDayOfWeek = "ddd";
          break;
        case RdmCrDayOfWeekTypeEnum.crFull:
          strDayOfWeek = "dddd";
          break;
        default:
          break;
      }

      // use day of week tag
      string fullString = strFullFormat;
      // The day-of-week name is joined with its own separator on the chosen side. For example, an
      // abbreviated name before, with ", ", gives "ddd, MM/dd/yyyy".
      if (dateFmt.DayOfWeekType != RdmCrDayOfWeekTypeEnum.crNoDayOfWeek)
      {
        if (dateFmt.DayOfWeekPosition == RdmCrDayOfWeekPositionEnum.crDayOfWeekBefore)
        {
          fullString = strDayOfWeek + dateFmt.DayOfWeekSeparator + strFullFormat;
        }
        else
        {
          fullString = strFullFormat + dateFmt.DayOfWeekSeparator + strDayOfWeek;
        }
      }
      return fullString;
    }

    /// <summary>
    /// Joins up to three parts, skipping empty ones. The first separator follows the first part
    /// whenever anything comes after it. The second separator is used only when both the second and
    /// third parts are present.
    /// </summary>
    public static string CombineThreePartOfDate(string firstSeparator, string secondSeparator,
        string firstPart, string secondPart, string thirdPart)
    {
      bool hasFirst = !string.IsNullOrEmpty(firstPart);
      bool hasSecond = !string.IsNullOrEmpty(secondPart);
      bool hasThird = !string.IsNullOrEmpty(thirdPart);

      StringBuilder strFormat = new StringBuilder();

      if (hasFirst)
      {
        strFormat.Append(firstPart);
        // When the second part is empty, the first separator joins the first and third parts, so
        // ("/", "-", "MM", "", "yyyy") gives "MM/yyyy".
        if (hasSecond || hasThird)
        {
          strFormat.Append(firstSeparator);
        }
      }
      if (hasSecond)
      {
        strFormat.Append(secondPart);
        if (hasThird)
        {
          strFormat.Append(secondSeparator);
        }
      }
      if (hasThird)
      {
        strFormat.Append(thirdPart);
      }
      return strFormat.ToString();
    }

    /// <summary>
    /// Combines the date and time formats in the configured order. There is always a space after
    /// DateTimeSeparator, so an empty separator gives "MM/dd/yyyy hh:mmtt".
    /// </summary>
    public static string GetDateTimeFormatString(
        RASReportDef.ISCRDateTimeFieldFormat crDateTimeFormat,
        RASReportDef.ISCRDateFieldFormat crDateFormat,
        RASReportDef.ISCRTimeFieldFormat crTimeFormat)
    {
      switch (crDateTimeFormat.DateTimeOrder)
      {
        case RdmCrDateTimeOrderEnum.crDateOnly:
          return GetDateFormatString(crDateFormat);
        case RdmCrDateTimeOrderEnum.crDateBeforeTime:
          return string.Format("{0}{1} {2}", GetDateFormatString(crDateFormat),
              crDateTimeFormat.DateTimeSeparator, GetTimeFormatString(crTimeFormat));
        case RdmCrDateTimeOrderEnum.crTimeOnly:
          return GetTimeFormatString(crTimeFormat);
        case RdmCrDateTimeOrderEnum.crTimeBeforeDate:
          return string.Format("{0}{1} {2}", GetTimeFormatString(crTimeFormat),
              crDateTimeFormat.DateTimeSeparator, GetDateFormatString(crDateFormat));
        // Any order not listed is treated as date before time.
        default:
          return string.Format("{0}{1} {2}", GetDateFormatString(crDateFormat),
              crDateTimeFormat.DateTimeSeparator, GetTimeFormatString(crTimeFormat));
      }
    }

    /// <summary>
    /// Currency formats collapse to the standard "C" format with the decimal count, for example
    /// "C2". Other numbers get a custom positive;negative pattern with group separators.
    /// </summary>
    public static string GetNumericFormatString(RASReportDef.ISCRNumericFieldFormat crNumericFormat)
    {
      // When a currency symbol is set, the leading-zero and negative-style settings below do not
      // apply.
      if (crNumericFormat.CurrencySymbolFormat != RdmCrCurrencySymbolTypeEnum.crCSTnone)
      {
        return "C" + crNumericFormat.NDecimalPlaces.ToString();
      }
      // With a leading zero, values below one show "0". Without it, "#,###" shows nothing for the
      // integer part.
      string strFormat = (crNumericFormat.EnableUseLeadZero) ? "#,##0" : "#,###";
      if (crNumericFormat.NDecimalPlaces > 0)
      {
        strFormat += "." + new string('0', crNumericFormat.NDecimalPlaces);
      }

      string strNFormat = string.Empty;
      // For example, "#,##0.00" with bracketed negatives gives the negative section "(#,##0.00)".
      // A negative style not listed leaves this section empty.
      switch (crNumericFormat.NegativeFormat)
      {
        case RdmCrNegativeTypeEnum.crNegativeTypeBracketed:
          strNFormat = string.Format("({0})", strFormat);
          break;
        case RdmCrNegativeTypeEnum.crNegativeTypeLeadingMinus:
          strNFormat = string.Format("-{0}", strFormat);
          break;
        case RdmCrNegativeTypeEnum.crNegativeTypeNotNegative:
          strNFormat = strFormat;
          break;
        case RdmCrNegativeTypeEnum.crNegativeTypeTrailingMinus:
          strNFormat = string.Format("{0}-", strFormat);
          break;
      }

      // For example, leading zero, 2 decimals and trailing minus give "#,##0.00;#,##0.00-".
      return string.Format("{0};{1}", strFormat, strNFormat);
    }

    /// <summary>
    /// Builds a new GDI+ Font in points, which the caller owns and should dispose. Bold, italic,
    /// strikeout and underline come from the flags, and the charset is carried over.
    /// </summary>
    public static Font ConvertFontFromRASFont(RASReportDef.ISCRFont crFont)
    {
      FontStyle fntStyle = FontStyle.Regular;
      if (crFont.Bold)
        fntStyle |= FontStyle.Bold;
      if (crFont.Italic)
        fntStyle |= FontStyle.Italic;
      if (crFont.Strikethrough)
        fntStyle |= FontStyle.Strikeout;
      if (crFont.Underline)
        fntStyle |= FontStyle.Underline;
      // A weight above 400 adds Bold even when the Bold flag itself is false.
      if (crFont.Weight > 400)// force Bold
        fntStyle |= FontStyle.Bold;

      // The charset is cast to byte, so only its low 8 bits are kept.
      return new Font(crFont.Name, (float) crFont.Size, fntStyle, GraphicsUnit.Point, (byte)crFont.Charset);
    }

    /// <summary>
    /// Copies the RAS font settings onto an existing FlexReport font holder instead of creating a
    /// Font object.
    /// </summary>
    public static void ConvertFont(RASReportDef.ISCRFont crFont, C1.Win.FlexReport.FontHolder font)
    {
      // A null holder is ignored, with nothing copied.
      if (font == null) return;

      font.Bold = crFont.Bold;
      font.Italic = crFont.Italic;
      font.Strikethrough = crFont.Strikethrough;
      font.Underline = crFont.Underline;
      // Runs after Bold is assigned so that a heavy weight overrides a false Bold flag.
      if (crFont.Weight > 400)// force Bold
        font.Bold = true;

      font.Name = crFont.Name;
      font.Size = (float) crFont.Size;
      // As in ConvertFontFromRASFont, only the low 8 bits of the charset are kept.
      font.GdiCharSet = (byte) crFont.Charset;
    }

    #endregion // public static
  }
}
