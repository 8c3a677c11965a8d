using System;
using System.ComponentModel;
using C1.Win.FlexGrid.Util.Styles;
using System.Xml;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents the collection of FieldStyle instances.
	/// </summary>
	public class FieldStyleCollection : BindingList<FieldStyle>
	{
		#region Collection Implementation

		protected override void InsertItem(int index, FieldStyle item)
		{
			// Items record their owning collection; a null item is added without an owner.
			if (item != null)
			{
				item.Owner = this;
			}
			base.InsertItem(index, item);
		}

		#endregion

		#region Events Implementation

		/// <summary>
		/// Called when the list changed.
		/// </summary>
		/// <param name="e">ListChangedEventArgs</param>
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			// After every list change, the All style is reapplied as parent of every other style,
			// so a new All style reaches all items. With no All style, parents are left as they
			// were.
			base.OnListChanged(e);
			MergeWithAllFieldStyle();
		}

		#endregion

		#region Serialization

		internal void Save(XmlWriter writer, string elementName)
		{
			if (Count > 0)
			{
				writer.WriteStartElement(elementName);
				foreach (FieldStyle fieldStyle in Items)
				{
					// Each item is written as a "fieldStyles" element, the name Load looks for.
					fieldStyle.Save(writer, "fieldStyles");
				}
				writer.WriteEndElement();
			}
		}

		internal void Load(XmlNode node)
		{
			ClearAndDispose();

			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "fieldStyles")
                {
					FieldStyle fs = new FieldStyle();
					fs.Load(child);
					Add(fs);
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a new instance of the FieldStyle class, adds a FieldStyle to the collection, and returns the new FieldStyle.
		/// </summary>
		/// <param name="field">A value of the StyleField enumeration that specifies to which field part the style must be applied.</param>
		/// <param name="fieldName">The field name.</param>
		/// <returns>The new instance of the FieldStyle class.</returns>
		public FieldStyle AddFieldStyle(StyleField field, string fieldName)
		{
			FieldStyle fs = CreateFieldStyle(field, fieldName);
			// Keeps at most one style per field (per name for CustomField): the old one is removed
			// and disposed before the new one is added.
			FieldStyle old = this[field, fieldName];
			if (old != null)
			{
				Remove(old);
				old.Dispose();
			}
			Add(fs);
			return fs;
		}

		/// <summary>
		/// Creates FieldStyle.
		/// </summary>
		/// <param name="field">A value of the StyleField enumeration that specifies to which field part the style must be applied.</param>
		/// <param name="fieldName">The field name.</param>
		/// <returns>The new instance of the FieldStyle class.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static FieldStyle CreateFieldStyle(StyleField field, string fieldName)
		{
			return new FieldStyle(FieldStyleCollection._styleContext.AddStyle(), field, fieldName);
		}

        #endregion

        #region Internal

        internal static Style CreateStyle()
		{
			return _styleContext.AddStyle();
		}

		internal void RemoveFromStyleContext(FieldStyle fs)
		{
			FieldStyleCollection._styleContext.RemoveStyle(fs.StyleName);
		}

		internal void ClearAndDispose()
		{
			if (Count > 0)
			{
				FieldStyle[] arr = new FieldStyle[Count];
				Items.CopyTo(arr, 0);
				Clear();
				for (int i = 0; i < arr.Length; i++)
				{
					arr[i].Dispose();
				}
			}
		}

		/// <summary>
		/// Returns the FieldStyle of the specified field from the collection.
		/// </summary>
		/// <param name="field">A value of the StyleField enumeration that specifies to which field the style was assigned.</param>
		/// <param name="fieldName">The field name.</param>
		/// <returns>The FieldStyle of the specified field if it is found in this collection, otherwise, null.</returns>
		internal FieldStyle this[StyleField field, string fieldName]
		{
			get
			{
				foreach (FieldStyle fs in this.Items)
				{
					if (fs.Field == field)
					{
						// The name matters only for CustomField, where it is compared
						// case-sensitively and the stored FieldName must not be null.
						if (field != StyleField.CustomField || fs.FieldName.Equals(fieldName))
						{
							return fs;
						}
					}
				}
				return null;
			}
		}

        #endregion

        #region Helper

        private void MergeWithAllFieldStyle()
		{
			FieldStyle fsAll = this[StyleField.All, null];
			if (fsAll != null)
			{
				foreach (FieldStyle fs in this.Items)
				{
					if (fs != fsAll)
					{
						fs.Parent = fsAll;
						fs.MergeFrom(fsAll);
					}
				}
			}
		}
		#endregion

		#region Data Members
		/// <summary>
		/// One static context holds the styles of all collections and all FieldStyle instances.
		/// </summary>
		private static StyleContext _styleContext = new StyleContext();
		#endregion
    }
}
