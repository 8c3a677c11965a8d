/*
 * Stores the width and spacing of one page column as values fixed at construction. PageLayout
 * keeps its columns in a PageColumnCollection, and PageLayout.AssignFrom copies the items into its
 * own collection by reference.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace BELVIVAN.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumn
	{
		private double _width;
		private double _spacing;

		public PageColumn(double width, double spacing)
		{
			_width = width;
			_spacing = spacing;
		}

		public double Width
		{
			get
			{
				return _width;
			}
		}

		public double Spacing
		{
			get
			{
				return _spacing;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumnCollection : Collection<PageColumn>
	{
		public PageColumnCollection() { }
	}
}
