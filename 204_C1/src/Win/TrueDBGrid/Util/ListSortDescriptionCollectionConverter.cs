/*
 * Turns list sort descriptions into text: each property name, with " Desc" after descending ones,
 * joined by commas. For example, Name ascending then Date descending gives "Name, Date Desc".
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.TrueDBGrid.Util
{
	internal static class ListSortDescriptionCollectionConverter
		{
		public static string ToString(ListSortDescriptionCollection collection)
		{
			string s = "";
			foreach (ListSortDescription ls in collection)
			{
				if (s != "")
					s += ", ";
				s += ListSortDescriptionCollectionConverter.ToString(ls);
			}
			return s;
		}
		public static string ToString(ListSortDescription listSort)
		{
			string x = listSort.PropertyDescriptor.Name;
			if (listSort.SortDirection == ListSortDirection.Descending)
				x += " Desc";
			return x;
		}
		}
}
