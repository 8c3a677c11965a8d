/*
 * Shows a caption in the main form's status text and a wait cursor for the life of a using block.
 * It then puts back the text and cursor captured when it was created.
 */
using System;
using System.Windows.Forms;

namespace GardeRel.Utils
{
	//-------------------------------------------------------------------------
	public class LongOperation : IDisposable
	{
		//---------------------------------------------------------------------
		private Cursor _previousCursor;
		private string _previousStatusText;

		//---------------------------------------------------------------------
		public LongOperation(string caption)
		{
			_previousStatusText = MainForm.Instance.StatusText;
			_previousCursor = Cursor.Current;

			MainForm.Instance.StatusText = caption;
			Cursor.Current = Cursors.WaitCursor;
		}

		//---------------------------------------------------------------------
		public LongOperation(string captionMask, params object[] args)
			: this(String.Format(captionMask, args))
		{
		}

		//---------------------------------------------------------------------
		public void Dispose()
		{
			// Because this restores saved values, nested instances come out right only when they
			// are disposed in reverse order of creation.
			Cursor.Current = _previousCursor;
			MainForm.Instance.StatusText = _previousStatusText;
		}
	}
}
