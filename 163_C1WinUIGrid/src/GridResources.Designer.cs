using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Markup;

namespace C1.WinUI.Grid
{
	public class GridResources : Grid.Resources.Resources
	{
		public GridResources()
		{
		}
	}
}
