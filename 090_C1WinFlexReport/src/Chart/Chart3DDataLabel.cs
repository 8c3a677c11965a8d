using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Class represents collection of <see cref="Chart3D.DataLabel"/> objects.
	/// </summary>
	public class Chart3DDataLabelsCollection : ChartObjectCollection<Chart3DDataLabel>
	{
        /// <summary>Deserialize method to Add Elements</summary>
        /// <param name="obj">object that do contain basegroup element</param>
        internal override void SerializeAdd(object obj)
        {
            // Loading goes through InternalAdd, so the same ownership check and parent assignment
            // apply as for Add.
            this.InternalAdd((Chart3DDataLabel)obj);
        }


        /// <summary>
        /// A label can belong to only one collection: adding a label that already has a parent
        /// throws, and the parent is set only after the base insert completes.
        /// </summary>
        internal override void OnInsertComplete(int index, Chart3DDataLabel label)
        {
            if (label.Parent != null)
                throw new ArgumentException(String.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart3DValueLabel"));

            base.OnInsertComplete(index, label);
            label.Parent = this;
        }

        /// <summary>
        /// The parent is cleared after removal so the label can be added to a collection again.
        /// </summary>
        internal override void OnRemove(int index, Chart3DDataLabel label)
        {
            base.OnRemove(index, label);
            label.Parent = null;
        }

        /// <summary>
        /// Parents are cleared by enumerating this collection after base.OnClear, so this relies on
        /// the items still being enumerable at that point.
        /// </summary>
        internal override void OnClear()
        {
            base.OnClear();
            foreach (Chart3DDataLabel label in (IEnumerable<Chart3DDataLabel>)this)
            {
                label.Parent = null;
            }
        }

        /// <summary>
        /// Adds new DataLabel.
        /// </summary>
		/// <param name="label">The new <see cref="Chart3D.DataLabel"/> to add.</param>
        public void Add(Chart3DDataLabel label)
		{
            this.InternalAdd(label);
		}

        /// <summary>
        /// Adds new data label to the collection.
        /// </summary>
        /// <returns>The new added <see cref="Chart3D.DataLabel"/>.</returns>
        public Chart3DDataLabel AddNewLabel()
        {
            Chart3DDataLabel newLabel = new Chart3DDataLabel();
            Add(newLabel);
            return newLabel;
		}
        /// <summary>
        /// Removes the data label from the specified index.
        /// </summary>
		/// <param name="index">The zero-based index to remove the value from.</param>
        public void RemoveAt(int index)
		{
            this.InternalRemoveAt(index);
		}

        /// <summary>
        /// Removes the data label from the collection.
        /// </summary>
		/// <param name="label">The data label to remove.</param>
		public void Remove(Chart3DDataLabel label)
		{
            // Removing a label that is not in the collection does nothing.
            int index = IndexOf(label);
            
            if (index >= 0)
            {
                RemoveAt(index);
            }            
		}
        /// <summary>Removes the all items from the collection.</summary>
        public void Clear()
        {
            this.InternalClear();
        }
    } //end of class


	/// <summary>
	/// Class represents the label the 3DChart.
	/// </summary>
	public class Chart3DDataLabel : ChartObject
	{
        /// <summary>
        /// These keys name the properties in change notifications and in the serialized data, so
        /// renaming them affects stored documents.
        /// </summary>
        private const string c_Index = "Index";
        private const string c_Text = "Text";
        private const int c_DefIndex = 0;
        private const string c_DefText = "";

        /// <summary>
        /// Gets or sets series index to which label is related.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// Gets or sets label text.
        /// </summary>
        private string _text = c_DefText;
        /// <summary>
        /// Set and cleared only by the owning collection; a non-null value blocks adding the label
        /// to another collection.
        /// </summary>
        internal Chart3DDataLabelsCollection Parent { get; set; }

        /// <summary>Represents the label index.</summary>
		[
		C1Description("Chart3DDataLabel.Index", "The label index. Represents the row (RowLabels) or column (ColumnLabels) number."),
		System.ComponentModel.DefaultValue(0),
		System.ComponentModel.NotifyParentProperty(true),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public int Index
		{
			get { return _index; }
			set
			{
                if (_index == value)
                {
                    return;
                }

                _index = value;
                OnPropertyChanged(c_Index);
			}
		}

        /// <summary>Represents the label text.</summary>
		[
		C1Description("Chart3DDataLabel.Text", "The label text."),
        System.ComponentModel.DefaultValue(""),
		System.ComponentModel.NotifyParentProperty(true),
		System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public string Text
		{
			get { return _text; }
			set
			{
                if (_text == value)
                {
                    return;
                }
                
                _text = value;
                OnPropertyChanged(c_Text);
			}
		}

        /// <summary>
        /// Must match the defaults used by the writers in PropsTable, which skip values equal to
        /// the default.
        /// </summary>
        internal override bool IsDefault { get { return base.IsDefault && _index == c_DefIndex && _text == c_DefText; } }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            Chart3DDataLabel label = source as Chart3DDataLabel;
            if (label == null)
            {
                return;
            }
             
            // Fields are copied directly, so copying raises no property change for Index or Text.
            _index = label._index;
            _text = label._text;
        }

        #region IC1Serializable

        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private sealed class PropsTable : C1.Win.Document.Serialization.C1PropsTable<Chart3DDataLabel>
        {
            public PropsTable()
            {
                // register properties
                base.RegisterProp(c_Index, (w, o) => w.WriteInt(c_Index, o._index, c_DefIndex)
                    , (r, o) => o._index = r.ReadInt()
                    );
                base.RegisterProp(c_Text, (w, o) => w.WriteString(c_Text, o._text, c_DefText)
                    , (r, o) => o._text = r.ReadString()
                    );
            }
        }
#endregion
    }
} //end of namespace
