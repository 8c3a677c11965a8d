// The property names of the report's serializer table (C1FlexReport.6.cs), as the WPF edition (037, FlexReport.6.cs)
// declares them beside its table.
namespace C1.Win.FlexReport
{
	public partial class C1FlexReport
	{
		internal partial class PropsTable<T>
		{
			const string c_Name = "Name";
			const string c_MaxPages = "MaxPages";
			const string c_IgnoreScriptErrors = "IgnoreScriptErrors";
			const string c_ExposeScriptObjects = "ExposeScriptObjects";
			const string c_OnOpen = "OnOpen";
			const string c_OnClose = "OnClose";
			const string c_OnNoData = "OnNoData";
			const string c_OnPage = "OnPage";
			const string c_OnError = "OnError";
			const string c_OnGlobalScripts = "GlobalScripts";
			const string c_Tag = "Tag";
			const string c_LabelOffset = "LabelOffset";
			const string c_GrowShrinkMode = "GrowShrinkMode";
			const string c_RecordsPerPage = "RecordsPerPage";
			const string c_ReportInfo = "ReportInfo";
			const string c_BehaviorOptions = "BehaviorOptions";
			const string c_Layout = "Layout";
			const string c_Font = "Font";
			const string c_Groups = "Groups";
			const string c_Sections = "Sections";
			const string c_DataSources = "DataSources";
			const string c_ReportParameters = "ReportParameters";
			const string c_Fields = "Fields";
			const string c_Culture = "Culture";
			const string c_Watermark = "Watermark";
			const string c_Overlay = "Overlay";
			const string c_DataSourceName = "DataSourceName";
			const string c_RightToLeft = "RightToLeft";
		}
	}
}
