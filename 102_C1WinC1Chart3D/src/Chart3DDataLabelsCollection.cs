using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Globalization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// This collection provides a list of 3D datalables.
	/// </summary>
	[Editor(typeof(Chart3DDataLabelsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DDataLabelsCollection : NotifiersCollection
	{

		/// <summary>
		/// The collection is created without an owner. Chart3DGroups assigns Owner after
		/// construction.
		/// </summary>
		internal Chart3DDataLabelsCollection() : base(null){}

		/// <summary>
		/// Gets data label with the specified index.
		/// </summary>
		public Chart3DDataLabel this[int index]
		{
			get
			{
				return ((Chart3DDataLabel)List[index]);
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		///  Gets data label by its text.
		/// </summary>
		public Chart3DDataLabel this[string text]
		{
			get 
			{
				// This is a linear, case-sensitive search. The first label with matching text wins
				// when texts repeat, and null is returned when none matches.
				int i = 0, max = Count;
				for (; i < max; i++)
				{
					Chart3DDataLabel D = this[i];
					if (D.Text == text)
					{
						return D;
					}
				}
				return null;
			}
		}


		/// <summary>
		/// Adds new label to the collection.
		/// </summary>
		public Chart3DDataLabel AddNewLabel()
		{
			// Unlike Add, this returns the new label rather than its position.
			Chart3DDataLabel dl = new Chart3DDataLabel();
			this.List.Add(dl);
			return dl;
		}

		/// <summary>
		/// Adds new label to the collection.
		/// </summary>
		public int Add(Chart3DDataLabel label)
		{
			return this.List.Add(label);
		}

		/// <summary>
		/// Adds new label to the collection.
		/// </summary>
		public int Add(int index, string text)
		{
			// Index is the label's own data index, which can differ from its position in this
			// collection. The properties are set before the label is added.
			Chart3DDataLabel dl = new Chart3DDataLabel();
			dl.Index = index;
			dl.Text = text;
			return this.List.Add(dl);
		}

		/// <summary>
		/// String description for the object.
		/// </summary>
		/// <returns>Items count as string</returns>
		public override string ToString()
		{
			return this.Count.ToString(CultureInfo.CurrentCulture) + " labels";
		}

		/// <summary>
		/// Determines whether the specified label exists in the collection.
		/// </summary>
		public bool Contains(Chart3DDataLabel lbl)
		{
			return this.List.Contains(lbl);
		}

		/// <summary>
		/// Copies contained labels to the specified one-dimensional array.
		/// </summary>
		public void CopyTo(Chart3DDataLabel[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Determines the index of the specified label in the collection.
		/// </summary>
		public int IndexOf(Chart3DDataLabel lbl)
		{
			return this.List.IndexOf(lbl);
		}

		/// <summary>
		/// Inserts label into the collection at the specified index.
		/// </summary>
		public void Insert(int index, Chart3DDataLabel lbl)
		{
			this.List.Insert(index, lbl);
		}

		/// <summary>
		/// Removes the specified label from the collection.
		/// </summary>
		public void Remove(Chart3DDataLabel lbl)
		{
			this.List.Remove(lbl);
		}
	}
}
