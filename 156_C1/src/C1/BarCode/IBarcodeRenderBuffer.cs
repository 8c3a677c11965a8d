namespace C1.BarCode
{
	using System.Collections;
	using System.Windows;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	#region BarcodeRenderer
	internal interface IBarcodeRenderBuffer
	{
		/// <summary>
		/// Each Append method adds the modules for one encoded pattern string and returns false if
		/// the buffer rejects the data.
		/// </summary>
		bool AppendPattern505(string data505);
		bool AppendPattern93(string data93);
		void GuardBar(bool startEnd);
		bool AppendPatternS2(string dataS2);
		bool AppendPatternS(string dataS);
		bool AppendPatternS4(string dataS4);
		bool AppendPattern412(string data412);
		/// <summary>
		/// Buffered bars and labels, in the order they were appended.
		/// </summary>
		IEnumerable<RenderBuffer.BufferItem> Items { get; }
		void AppendLabel(char ch);
		/// <summary>
		/// Kept apart from AppendLabel so that check-digit text can be left out on its own (see
		/// OmitLabelOptions).
		/// </summary>
		void AppendChecksumLabel(char ch);
	}
	#endregion
}
