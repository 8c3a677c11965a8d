using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// A collection of Chart3DAxisLabel objects.
	/// </summary>
	[Editor(typeof(C1.Win.C1Chart3D.Chart3DAxisLabelsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DAxisLabelsCollection : NotifiersCollection
	{
		/// <summary>
		/// Public constructor, so that you can set your labels manually.
		/// </summary>
		public Chart3DAxisLabelsCollection() : base(null) 
		{
		}

		/// <summary>
		/// Creates a new instance of c1chart labels collection owned by specified object.
		/// </summary>
		/// <param name="owner">Owner of collection, must be Component or NotifiersCollection.</param>
		internal Chart3DAxisLabelsCollection(INotifyChanges owner) : base(owner) {}
	
		public Chart3DAxisLabel this[int index] 
		{
			get 
			{
				return (Chart3DAxisLabel)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Searches the collection based on label text.
		/// Returns null if not found.
		/// </summary>
		public Chart3DAxisLabel this[string text] 
		{
			get
			{
				// Returns the first match in list order, so with duplicate texts later labels are
				// never found. Comparison is ordinal and case-sensitive, and a null text argument
				// matches labels whose Text is null.
				int c = this.Count;
				for (int i = 0; i < c; i++)
				{
					// A null entry throws NullReferenceException here.
					Chart3DAxisLabel label = this[i];
					if (label.Text == text)
					{
						return label;
					}
				}
				return null;
			}
		}
	
		public Chart3DAxisLabel AddNewLabel()
		{
			Chart3DAxisLabel label = new Chart3DAxisLabel();
			// Goes through List, so the new label is given the collection's owner and the chart is
			// notified.
			this.List.Add(label);
			return label;
		}

		public int Add(Chart3DAxisLabel label)
		{
			return this.List.Add(label);
		}

		public int Add(double value, string text)
		{
			Chart3DAxisLabel label = new Chart3DAxisLabel();
			// Runs before the insert, while the label has no owner, so these two sets notify
			// nothing; the single notification comes from the insert.
			label.Value = value;
			label.Text = text;
			return List.Add(label);
		}

		public bool Contains(Chart3DAxisLabel lbl)
		{
			return List.Contains(lbl); 
		}

		public void CopyTo(Chart3DAxisLabel[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(Chart3DAxisLabel lbl)
		{
			return List.IndexOf(lbl);
		}

		public void Insert(int index, Chart3DAxisLabel lbl)
		{
			List.Insert(index, lbl);
		}

		public void Remove(Chart3DAxisLabel lbl)
		{
			List.Remove(lbl);
		}
	}
}
