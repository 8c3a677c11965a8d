/*
 * Contracts for external data sources and report owners: an external recordset hands out a
 * cursor-style recordset, and report owners receive bricks and outline levels.
 */
using System;
using BELVIVAN.Report.Rendering;

namespace BELVIVAN.Report
{
	public interface IC1FlexReportExternalRecordset
	{
		void EditParams();
		IC1FlexReportRecordset GetRecordset();
		string Caption { get; }
		string Params { get; set; }
	}

	public interface IC1FlexReportRecordset
	{
		string[] GetFieldNames();
		Type[] GetFieldTypes();
		object GetFieldValue(int fieldIndex);
		bool BOF();
		bool EOF();
		void MoveFirst();
		void MoveLast();
		void MovePrevious();
		void MoveNext();
		int GetBookmark();
		void SetBookmark(int bkmk);
		int Count { get; }
	}

	internal interface IC1ReportOwner
	{
		FlexReport ParentReport { get; }
		bool RightToLeft { get; }
		void AddBrick(BrickBase brick);
		/// <summary>
		/// PushOutline and PopOutline are expected in matching pairs that nest outline levels.
		/// </summary>
		void PushOutline(OutlineInfo outline);
		void PopOutline();
	}
}
