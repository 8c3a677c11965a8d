/*
 * Holds the fields found for a data source, with separate text and image subsets, plus any error
 * raised while reading it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BELVIVAN.Report
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DataSourceInfo
	{
		Exception _error;
		List<FieldInfo> _fields = new List<FieldInfo>();
		List<FieldInfo> _textFields = new List<FieldInfo>();
		List<FieldInfo> _imageFields = new List<FieldInfo>();

		internal DataSourceInfo()
		{
		}

		/// <summary>
		/// Empties all three lists together and records the given error. Called with no argument,
		/// it also resets Error to null.
		/// </summary>
		internal void Clear(Exception error = null)
		{
			_fields.Clear();
			_textFields.Clear();
			_imageFields.Clear();
			_error = error;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<FieldInfo> Fields { get { return _fields; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<FieldInfo> TextFields { get { return _textFields; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<FieldInfo> ImageFields { get { return _imageFields; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Exception Error { get { return _error; } }
	}
}
