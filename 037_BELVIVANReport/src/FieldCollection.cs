using System.Collections.Generic;
using System;
using System.Windows;

namespace BELVIVAN.Report
{
	public abstract class FieldCollection : ReportObjectCollection<FieldBase>
	{
		internal override bool InternalIsReadOnly()
		{
			return false;
		}

		/// <summary>
		/// Function adds new field.textValue can be binding value.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="text"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <returns></returns>
		[Obsolete("This method adds a field of the legacy 'do-it-all' Field type, which usually is sub-optimal. In most situations it is better to" +
		          " create a suitable specialized field type (such as TextField) and add it to the Fields collection instead.")]
		public Field Add(string name, string text, double left, double top, double width, double height)
		{
			// Zero width or height is accepted; only negative sizes are rejected.
			if (width < 0.0f || height < 0.0f)
				throw new ArgumentException(Strings.InvalidFieldDimensions);

			Field result = new Field();
			result.Name = name;
			result.Text = text;
			result.Left = left;
			result.Top = top;
			result.Width = width;
			result.Height = height;

			InternalAdd(result);

			return result;
		}

		[Obsolete]
		public Field Add(string name, string text, Rect rc)
		{
			return Add(name, text, rc.Left, rc.Top, rc.Width, rc.Height);
		}

		/// <summary>
		/// Adds specified object.Object can be added only once.If you want to add same object twice you need to make its clone.
		/// </summary>
		/// <param name="field"></param>
		public FieldBase Add(FieldBase field)
		{
			FieldBase fieldToAdd;
			// A field already owned by a report is cloned rather than moved, so the original stays
			// in its report; the returned object is the one actually added.
			if (field.ParentReport != null)
				fieldToAdd = field.Clone();
			else
				fieldToAdd = field;
			InternalAdd(fieldToAdd);
			return fieldToAdd;
		}

		/// <summary>
		/// Remove field at specified index.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Remove field at specified index.
		/// </summary>
		/// <param name="index"></param>
		public void Remove(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Remove field with specified name.
		/// </summary>
		/// <param name="name"></param>
		public void Remove(string name)
		{
			int ind = IndexByName(name);
			// An unknown name is ignored rather than raising an error.
			if (ind >= 0)
				InternalRemoveAt(ind);
		}

		/// <summary>
		/// Remove specified field.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(FieldBase item)
		{
			int index = IndexOf(item);
			if (index >= 0)
				InternalRemoveAt(index);
		}
	}

	internal abstract class VirtualFieldCollection : FieldCollection
	{
		internal override void SerializeAdd(object obj)
		{
			//ignore it, loading of such objects makes no sense
			throw new InvalidOperationException();
		}

		internal override void AddInt(FieldBase field)
		{
			var r = Report;
			// Ownership is set even when there is no report; the field is stored only in the
			// report's shared list, never in this collection itself.
			field.ParentReport = r;
			if (r != null)
				r.FieldList.Add(field);
		}

		internal override void RemoveAtInt(int index)
		{
			var r = Report;
			// With no report there is no shared list, so nothing is removed.
			if (r != null)
			{
				var t = this[index];
				if (t != null)
				{
					// Ownership is cleared before removal so the field can later be added
					// elsewhere without being cloned.
					t.ParentReport = null;
					r.FieldList.Remove(t);
				}
			}
		}
		internal override void ClearInt()
		{
			var r = Report;

			// Walks backwards so that RemoveAt does not shift the indexes of entries still to be
			// visited.
			for (int i = r.FieldList.Count - 1; i >= 0; i--)
			{
				var t = r.FieldList[i];
				if (IsFieldBelongsToCollection(t))
				{
					t.ParentReport = null;
					r.FieldList.RemoveAt(i);
				}
			}
		}

		internal abstract bool IsFieldBelongsToCollection(FieldBase field);

		public override FieldBase this[int index]
		{
			get
			{
				if (index < 0)
					throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));

				FlexReport r = Report;
				if (r == null)
					throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));

				int i = -1;
				// Index is the position among matching fields only, counted in the report's shared
				// list order; for example, index 1 is the second matching field, whatever sits
				// between them.
				foreach (var f in r.FieldList)
				{
					if (IsFieldBelongsToCollection(f))
					{
						i++;
						if (i == index)
							return f;
					}
				}
				throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));
			}
		}

		public override int Count
		{
			get
			{
				var r = Report;
				if (r == null)
					return 0;

				int c = 0;
				// Counting rescans the whole shared list on every call.
				foreach (FieldBase f in r.FieldList)
				{
					if (IsFieldBelongsToCollection(f))
						c++;
				}
				return c;
			}
		}
	}
}
