using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Contains information about data source.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
	public class DataSourceInfo
	{
		private Exception _error;
		/// <summary>
		/// Fields are split by kind into three lists; a field is expected to land in only one of
		/// them.
		/// </summary>
		private List<FieldInfo> _fields = new List<FieldInfo>();
		private List<FieldInfo> _textFields = new List<FieldInfo>();
		private List<FieldInfo> _imageFields = new List<FieldInfo>();

		internal DataSourceInfo()
		{
		}

		/// <summary>
		/// Empties all three field lists together and records the error, if any, so a failed read
		/// leaves no stale fields behind.
		/// </summary>
		internal void Clear(Exception error = null)
		{
			_fields.Clear();
			_textFields.Clear();
			_imageFields.Clear();
			_error = error;
		}

		/// <summary>
		/// Gets list of FieldInfo for all numeric and datetime dataSource fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<FieldInfo> Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets list of FieldInfo for normal text dataSource fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<FieldInfo> TextFields
		{
			get { return _textFields; }
		}

		/// <summary>
		/// Gets list of FieldInfo for image dataSource fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<FieldInfo> ImageFields
		{
			get { return _imageFields; }
		}

		/// <summary>
		/// Gets exception which occured during reading of data source fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Exception Error
		{
			get { return _error; }
		}
	}
}
