/*
 * Builds a property table for FlexReport serialization that pairs each persisted name with a
 * writer delegate, which takes a writer and a report, and a reader delegate, which takes a reader
 * and a report. Scalars and strings are read by assigning a new value to the report's field.
 * Nested objects and collections are read by filling the instance the report already holds, so
 * those fields must be non-null before reading. Many writers test a condition first (null or
 * empty, ShouldSerialize, Count > 0), so unset state produces no entry at all.
 */
#region Using Directives

using System.Data.Odbc;
using System.Data.OleDb;
using System.Security;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

#endregion

// ReSharper disable CheckNamespace
namespace BELVIVAN.Report
// ReSharper restore CheckNamespace
{
  public partial class FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
  {
    #region PropsTable

    internal partial class PropsTable<T> : C1PropsTable<T> where T : FlexReport
    {
      /// <summary>
      /// Every entry is registered here, once per constructed table, through RegisterProp on the
      /// C1PropsTable base.
      /// </summary>
      public PropsTable()
      {
        // The name is written only when it is non-null and non-empty, so an unnamed report leaves
        // no Name entry and the field keeps whatever value it had before reading.
        RegisterProp(c_Name,
                  (w, rep) => w.WriteIfNotNullOrEmpty(c_Name, rep._reportName),
                  (r, rep) => rep._reportName = r.ReadString());
        // Unlike the name, the data source name goes through WriteString with no emptiness check.
        RegisterProp(c_DataSourceName, 
                  (w, rep) => w.WriteString(c_DataSourceName, rep._dataSourceName),
                  (r, rep) => rep._dataSourceName = r.ReadString());
        // Integer properties pass 0 as the extra WriteInt argument and are read back with ReadInt
        // into the field.
        RegisterProp(c_MaxPages,
                  (w, rep) => w.WriteInt(c_MaxPages, rep._maxPages, 0),
                  (r, rep) => rep._maxPages = r.ReadInt());
        RegisterProp(c_IgnoreScriptErrors,
                  (w, rep) => w.WriteBool(c_IgnoreScriptErrors, rep._ignoreScriptErrors, true),
                  (r, rep) => rep._ignoreScriptErrors = r.ReadBool());
        // The two script flags pass different extra arguments to WriteBool: true for
        // IgnoreScriptErrors and false here.
        RegisterProp(c_ExposeScriptObjects,
                  (w, rep) => w.WriteBool(c_ExposeScriptObjects, rep._exposeScriptObjects, false),
                  (r, rep) => rep._exposeScriptObjects = r.ReadBool());
        // The event script strings and the global scripts below follow the same
        // write-if-non-empty, assign-on-read pattern as Name.
        RegisterProp(c_OnClose,
                  (w, rep) => w.WriteIfNotNullOrEmpty(c_OnClose, rep._onClose),
                  (r, rep) => rep._onClose = r.ReadString());
        RegisterProp(c_OnError,
                  (w, rep) => w.WriteIfNotNullOrEmpty(c_OnError,  rep._onError),
                  (r, rep) => rep._onError = r.ReadString());
        RegisterProp(c_OnNoData,
                  (w, rep) => w.WriteIfNotNullOrEmpty(c_OnNoData, rep._onNoData),
                  (r, rep) => rep._onNoData = r.ReadString());
        RegisterProp(c_OnOpen,
                  (w, rep) => w.WriteIfNotNullOrEmpty(c_OnOpen, rep._onOpen),
                  (r, rep) => rep._onOpen = r.ReadString());
        RegisterProp(c_OnPage,
                  (w, rep) => w.WriteIfNotNullOrEmpty(c_OnPage, rep._onPage),
                  (r, rep) => rep._onPage = r.ReadString());
        RegisterProp(c_OnGlobalScripts,
                  (w, rep) => w.WriteIfNotNullOrEmpty(c_OnGlobalScripts, rep._globalScripts),
                  (r, rep) => rep._globalScripts = r.ReadString());
        // Tag is skipped entirely when null; on read, ReadObject(null, null) produces a new object
        // that replaces _tag.
        RegisterProp(c_Tag,
                  (w, rep) =>
                  {
                    if (rep._tag != null)
                      w.WriteObject(c_Tag, rep._tag, false, true, false);
                  },
                  (r, rep) => rep._tag = r.ReadObject(null, null));
        RegisterProp(c_LabelOffset,
                  (w, rep) => w.WriteInt(c_LabelOffset, rep._labelOffset, 0),
                  (r, rep) => rep._labelOffset = r.ReadInt());
        // The enum is read with the generic ReadEnum so the stored value comes back typed as
        // GrowShrinkModeEnum.
        RegisterProp(c_GrowShrinkMode,
                  (w, rep) => w.WriteEnum(c_GrowShrinkMode, rep._growShrinkMode, GrowShrinkModeEnum.C1Report),
                  (r, rep) => rep._growShrinkMode = r.ReadEnum<GrowShrinkModeEnum>());
        RegisterProp(c_RecordsPerPage, 
                  (w, rep) => w.WriteInt(c_RecordsPerPage, rep._recordsPerPage, 0),
                  (r, rep) => rep._recordsPerPage = r.ReadInt());
        // ReportInfo is written only when it reports something worth saving; reading fills the
        // existing _reportInfo in place instead of replacing the reference.
        RegisterProp(c_ReportInfo,
                  (w, rep) =>
                  {
                    if (rep._reportInfo.ShouldSerialize())
                      w.WriteObject(c_ReportInfo, rep._reportInfo, false);
                  },
                  (r, rep) => r.ReadObject(rep._reportInfo));
        RegisterProp(c_BehaviorOptions,
                  (w, rep) =>
                  {
                    if (rep._behaviorOptions.ShouldSerialize())
                      w.WriteObject(c_BehaviorOptions, rep._behaviorOptions, false);
                  },
                  (r, rep) => r.ReadObject(rep._behaviorOptions));
        // Layout is the one nested object written without any condition, but it is still read into
        // the existing instance.
        RegisterProp(c_Layout,
                  (w, rep) => w.WriteObject(c_Layout, rep._layout, false),
                  (r, rep) => r.ReadObject(rep._layout));
        RegisterProp(c_Font,
                  (w, rep) =>
                  {
                    if (rep._font.ShouldSerialize())
                      w.WriteObject(c_Font, rep._font, false);
                  },
                  (r, rep) => r.ReadObject(rep._font));
        // A collection is written only when it has at least one item; reading appends into the
        // report's existing collection object.
        RegisterProp(c_DataSources, 
                  (w, rep) =>
                  {
                    if (rep._dataSources.Count > 0)
                      w.WriteCollection(c_DataSources, rep._dataSources, false);
                  },
                  (r, rep) => r.ReadCollection(rep._dataSources));
        // Parameters is reached through the property rather than a field, for both writing and
        // reading.
        RegisterProp(c_ReportParameters, 
                  (w, rep) =>
                  {
                    if (rep.Parameters.Count > 0)
                      w.WriteCollection(c_ReportParameters, rep.Parameters, false);
                  },
                  (r, rep) => r.ReadCollection(rep.Parameters));
        RegisterProp(c_Groups, 
                  (w, rep) =>
                  {
                    if (rep._groups.Count > 0)
                      w.WriteCollection(c_Groups, rep._groups, false);
                  },
                  (r, rep) => r.ReadCollection(rep._groups));
        RegisterProp(c_Sections, 
                  (w, rep) =>
                  {
                    if (rep._sections.Count > 0)
                      w.WriteCollection(c_Sections, rep._sections, false);
                  },
                  (r, rep) => r.ReadCollection(rep._sections));
        // Fields differs from the other collections: WriteCollection is called without the false
        // argument, and the reader is given rep.ReadUnknownField as a callback.
        RegisterProp(c_Fields, 
                  (w, rep) =>
                  {
                    if (rep._fields.Count > 0)
                      w.WriteCollection(c_Fields, rep._fields);
                  },
                  (r, rep) => r.ReadCollection(rep._fields, null, rep.ReadUnknownField));
        // Culture is read through ReadCultureInfo and assigned to _culture, replacing the previous
        // value.
        RegisterProp(c_Culture,
                  (w, rep) => w.WriteCultureInfo(c_Culture, rep._culture, null),
                  (r, rep) => rep._culture = r.ReadCultureInfo());
        RegisterProp(c_Watermark,
                  (w, rep) =>
                  {
                    if (rep._watermark.ShouldSerialize())
                      w.WriteObject(c_Watermark, rep._watermark, false);
                  },
                  (r, rep) => r.ReadObject(rep._watermark));
        RegisterProp(c_Overlay,
                  (w, rep) =>
                  {
                    if (rep._overlay.ShouldSerialize())
                      w.WriteObject(c_Overlay, rep._overlay, false);
                  },
                  (r, rep) => r.ReadObject(rep._overlay));
        // RightToLeft is a nullable bool, written only when ShouldSerializeRightToLeft returns
        // true and read back with ReadNullableBool.
        RegisterProp(c_RightToLeft, 
                  (w, rep) =>
                  {
                    if (rep.ShouldSerializeRightToLeft())
                      w.WriteNullableBool(c_RightToLeft, rep._rightToLeft);
                  },
                  (r, rep) => rep._rightToLeft = r.ReadNullableBool());
      }
    }
    #endregion

  }
}
