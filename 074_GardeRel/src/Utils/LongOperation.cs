/*
 * Shows a caption as the main form's status text with a wait cursor for a using block. Dispose
 * restores the previous text and cursor, and MainForm.Instance must already be set.
 */
using System;
using System.Windows.Forms;
using GardeRel.Classes;

namespace GardeRel.Utils
{
	public class LongOperation : IDisposable 
	{
		#region ctor
		public LongOperation(string caption)
		{
			_previousStatusText = MainForm.Instance.StatusText;
			_previousCursor = Cursor.Current;

			MainForm.Instance.StatusText = caption;
			Cursor.Current = Cursors.WaitCursor;
		}

		public LongOperation(string captionMask, params object[] args) :
			this(string.Format(captionMask, args))
		{
		}
		#endregion

		#region Fields
		private Cursor _previousCursor;
		private string _previousStatusText;
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Cursor.Current = _previousCursor;
			MainForm.Instance.StatusText = _previousStatusText;
		}

		#endregion
	}
}
