/*
 * Drives a paginated export in a fixed order: Init once, then ExportPage for each page in Range,
 * then ExportFinished. Deinit runs in a finally block, so cleanup happens even when a page or a
 * cancellation throws.
 */
using System;
using System.Collections.Generic;
using BELVIVAN.Document.Util;
using System.Windows;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Base class for classes providing documents render logic (rasterization, metafiles, etc.)
	/// </summary>
	public abstract class GraphicsFilter : ExportFilter
	{
		internal abstract void Init();

		internal abstract void Deinit();

		internal abstract void ExportFinished();

		internal abstract void ExportPage(C1Page page);

		internal override bool IsPaginated()
		{
			return true;
		}

		internal override void InternalExport(IExecutionContext context)
		{
			Init();
			try
			{
				int totalPages = this.Range.GetPageCount(1, Pages.Count);
				int currentPage = 1;
				IEnumerator<int> pageNumbers = Range.GetEnumerator(1, Pages.Count);
				while (pageNumbers.MoveNext())
				{
					ExportPage(Pages[pageNumbers.Current - 1]);
					// Progress is the fraction of the range done, e.g. the third of four pages
					// reports 0.75; a cancellation throws here after that page is written.
					context.LongOperationThrowIfCancelled((double)currentPage / totalPages);
					currentPage++;
				}
				ExportFinished();
			}
			finally
			{
				Deinit();
			}
		}
	}
}
