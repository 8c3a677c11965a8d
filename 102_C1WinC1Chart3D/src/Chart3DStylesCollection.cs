using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// 3D chart styles collection.
	/// </summary>
	[Editor(typeof(Chart3DStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DStylesCollection : NotifiersCollection
	{
		internal Chart3DStylesCollection() : base(null){}

		internal Chart3DGroups m_parent;
		/// <summary>
		/// Called by Chart ControlDesigner.
		/// </summary>
		internal Chart3DGroups Parent
		{
			get {return this.m_parent;} 
			set 
			{
				this.m_parent = value; 
				// Reparenting rebinds every style already in the collection.
				foreach(Chart3DStyle style in this)
				{
					style.SetOwner(m_parent);
				}
			}
		}

		/// <summary>
		/// Gets style by the specified index.
		/// </summary>
		public Chart3DStyle this[int index]
		{
			get 
			{
				// An out-of-range index throws IndexOutOfRangeException, not the list's
				// ArgumentOutOfRangeException.
				if (index < 0 || index >= this.Count)
				{
					throw (new System.IndexOutOfRangeException());
				}
				Chart3DStyle c = ((Chart3DStyle)List[index]);
				// The owner is rebound on every read. Styles added through Insert or the raw list
				// get it this way.
				c.SetOwner(this.m_parent);
				return c;
			}
			set 
			{ 
				if (index < 0 || index >= this.Count)
				{
					throw (new System.IndexOutOfRangeException());
				}

				List[index] = value;
				// The owner is bound after the store, by reading the slot back through the getter.
				this[index].SetOwner(this.m_parent);
			}
		}

		/// <summary>
		/// This grows the collection with automatic styles until the index exists. For example,
		/// with Count 2 and index 4, three styles are added. A negative index adds nothing, and the
		/// list read throws.
		/// </summary>
		internal Chart3DStyle GetStyle(int index)
		{
			while (index >= this.Count)
			{
				this.AddNewStyle();
			}
			
			Chart3DStyle c = ((Chart3DStyle)List[index]);
			c.SetOwner(this.m_parent);
			return c;
		}

		/// <summary>
		/// Adds new style to the collection.
		/// </summary>
		public int Add(Chart3DStyle style)
		{
			// The style is added first and bound second. OnInsertComplete runs during List.Add and
			// may fill in its colours and shape.
			int rtn = List.Add(style);
			style.SetOwner(this.m_parent);
			return rtn;
		}

		/// <summary>
		/// Adds new style to the collection.
		/// </summary>
		public Chart3DStyle AddNewStyle()
		{
			Chart3DStyle style = new Chart3DStyle();
			this.List.Add(style);
			style.SetOwner(this.m_parent);
			return style;
		}

		/// <summary>
		/// For a non-negative seed, the result lies in 1 to size - 1, so enum value 0 is never
		/// picked. For example, with 10 values and seed 12, the result is 12 % 9 + 1 = 4.
		/// </summary>
		static internal int getEnumModulo(Type type, int seed)
		{
			//get the length of the enum
			int enumSize = Enum.GetValues(type).Length;
			return(seed%(enumSize -1))+1;
		}

		static internal Color getColorByIndex(int index)
		{
			Color c = Color.Black;
			// For a non-negative index, the result lies in 17 to 140. For example, index 0 gives
			// 17 and index 130 gives 7.
			index = (index + 16)%140 + 1;//Color type has 141 properties and the first 16 colors are not so good =)
			c=(Color)c.GetType().GetProperties()[index].GetValue(null, 
				System.Reflection.BindingFlags.Instance, 
				null, 
				null, 
				System.Globalization.CultureInfo.InvariantCulture);
			return c;
		}

		/// <summary>
		/// Provides appropriate style values if it is not specified
		/// </summary>
		protected override void OnInsertComplete(int n, object value)
		{
			// Only values the caller left unset are filled: an empty line colour, a shape of 0
			// that was not set on purpose, and an empty symbol colour. n is the insert position.
			base.OnInsertComplete(n, value);
			// get item
			Chart3DStyle item = null;
			if (value is Chart3DStyle)
				item = (Chart3DStyle)value;
			
			// validate
			if (item == null)
				return;

			// set color
			if (item.LineStyle.Color.IsEmpty) 
				item.LineStyle.Color = getColorByIndex(n + 7); //7 - the first colors are the more pale

			// m_shapeModified keeps an explicitly chosen shape 0 from being replaced.
			if (item.SymbolStyle.Shape == 0 && !(item.SymbolStyle.m_shapeModified))
				item.SymbolStyle.Shape  = (SymbolShapeEnum) getEnumModulo(item.SymbolStyle.Shape.GetType(), n);

			if (item.SymbolStyle.Color.IsEmpty) item.SymbolStyle.Color = getColorByIndex(n);
				
		}
	
		/// <summary>
		/// String description for the object.
		/// </summary>
		/// <returns>Items count as string</returns>
		public override string ToString()
		{
			return this.Count.ToString(CultureInfo.CurrentCulture) + " styles";
		}

		/// <summary>
		/// Determines whether the specified style exists in the collection.
		/// </summary>
		public bool Contains(Chart3DStyle style)
		{
			return this.List.Contains(style);
		}

		/// <summary>
		/// Copies contained styles to the specified one-dimensional array.
		/// </summary>
		public void CopyTo(Chart3DStyle[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Determines the index of the specified style in the collection.
		/// </summary>
		public int IndexOf(Chart3DStyle style)
		{
			return this.List.IndexOf(style);
		}

		/// <summary>
		/// Inserts style into the collection at the specified index.
		/// </summary>
		public void Insert(int index, Chart3DStyle style)
		{
			this.List.Insert(index, style);
		}

		/// <summary>
		/// Removes the specified style from the collection.
		/// </summary>
		public void Remove(Chart3DStyle style)
		{
			this.List.Remove(style);
		}
	}
}
