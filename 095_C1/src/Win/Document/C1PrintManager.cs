using System;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
// ReSharper disable CheckNamespace

namespace C1.Win.Document
{
	/// <summary>
	/// Provides base class for print managers.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class C1PrintManager
	{
		private C1DocumentSource _documentSource;
		private C1PrintOptions _options;

		/// <summary>
		/// Prints a document using print options.
		/// </summary>
		/// <param name="options">Print options.</param>
		protected abstract void InternalPrint(C1PrintOptions options);

		/// <summary>
		/// Developer: Allows to post long operation notification for cancelling via <see cref="C1DocumentSource.LongOperation"/> event.
		/// </summary>
		protected bool OnLongOperation(double complete, bool canCancel)
		{
			// DocumentSource must be set; a null source throws NullReferenceException here.
			return DocumentSource.OnLongOperation(complete, canCancel);
		}

		/// <summary>
		/// <para>Returns printed page range according to PrinterSettings and current page count.</para>
		/// <para>If user prints a range of pages set by <see cref="PrinterSettings.FromPage">PrinterSettings.FromPage</see> and <see cref="PrinterSettings.ToPage">PrinterSettings.ToPage</see>
		/// properties, this range can be changed in the case if page count is changed.</para>
		/// </summary>
		/// <param name="printerSettings">PrinterSettings from options.</param>
		/// <param name="pMin">First printed page.</param>
		/// <param name="pMax">Last printed page.</param>
		protected void GetPrintPageRange(PrinterSettings printerSettings, out int pMin, out int pMax)
		{
			// FromPage is clamped to 1..PageCount and ToPage to pMin..PageCount, and a ToPage of 0
			// or less means the last page. With 10 pages, From 0 and To 15 gives 1..10. Any other
			// PrintRange prints every page.
			if (printerSettings.PrintRange == PrintRange.SomePages)
			{
				pMin = Math.Min(Math.Max(printerSettings.FromPage, 1), DocumentSource.PageCount);
				if (printerSettings.ToPage > 0)
				{
					pMax = Math.Min(Math.Max(printerSettings.ToPage, pMin), DocumentSource.PageCount);
				}
				else
				{
					pMax = DocumentSource.PageCount;
				}
				return;
			}
			pMin = 1;
			pMax = DocumentSource.PageCount;
		}

		/// <summary>
		/// Gets or sets document source.
		/// </summary>
		public C1DocumentSource DocumentSource
		{
			get { return _documentSource; }
			set { _documentSource = value; }
		}

		/// <summary>
		/// Gets or sets print options.
		/// </summary>
		public C1PrintOptions Options
		{
			get { return _options; }
			set { _options = value; }
		}

		/// <summary>
		/// Prints document using options will be created.
		/// </summary>
		public void Print()
		{
			// Works on a copy, so the defaults filled in below never alter Options. The copy is
			// shallow, so PrinterSettings is still shared with Options.
			C1PrintOptions options = new C1PrintOptions();
			if (_options != null)
				options.AssignFrom(_options);

			if (options.PrinterSettings == null)
				options.PrinterSettings = new PrinterSettings();

			// The job name falls back to the document name, then to the default string.
			if (string.IsNullOrEmpty(options.PrintJobName))
			{
				options.PrintJobName = _documentSource.DocumentName;
				if (string.IsNullOrEmpty(options.PrintJobName))
					options.PrintJobName = Strings.DefaultPrintJobName;
			}

			InternalPrint(options);
		}
	}
}
