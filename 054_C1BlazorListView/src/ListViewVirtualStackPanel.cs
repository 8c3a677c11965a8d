using System;
using C1.Blazor.Core;

namespace C1.Blazor.ListView
{
	/// <summary>
	/// Represents the "virtual stack panel" - internal view for the <see cref="C1ListView"/> control used to display its content virtually.
	/// </summary>
	public class ListViewVirtualStackPanel<TItem> : C1View
	{
		private C1Rect _viewport;
		internal C1Rect Viewport
		{
			get
			{
				return _viewport;
			}
			set
			{
				// Skipping equal values avoids a re-render on every scroll event that leaves the
				// visible rectangle unchanged.
				if (_viewport == value)
				{
					return;
				}

				_viewport = value;
				Invalidate();
			}
		}

		internal C1ListView<TItem> ListView
		{
			get; set;
		}

		private C1.DataCollection.IDataCollection<object> Items => ListView?.Items;

		/// <inheritdoc/>
		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			if (Items == null)
			{
				return;
			}

			// A zero or negative height means layout has not happened yet, so no rows can be
			// visible.
			if (Viewport.Height <= 0)
			{
				return;
			}

			double rowHeight = ListView.ItemHeight;

			// build rows
			builder.OpenElement(0, "div");
			{
				// Extra grid row reserved for the loading indicator only while more items can be
				// loaded.
				const int loaderHeight = 43; // approximately
				var layoutStyle = new C1Style
				{
					Display = C1StyleDisplay.Grid,
					GridTemplateColumns = "1fr",
					GridTemplateRows = $"repeat({Items.Count},{(C1StyleLength)rowHeight})" +
						(((C1.DataCollection.IDataCollection<object>)Items).CanLoadMoreItems() ? $" {(C1StyleLength)loaderHeight}" : ""),
				};
				builder.AddAttribute(1, "style", layoutStyle);

				// determine first/last visible item
				int firstItem = MathEx.Between(0, Items.Count - 1, (int)Math.Floor(Viewport.Top / rowHeight));
				// With rowHeight 40 and viewport 100..300, rows 2 through 8 are drawn; both ends
				// are clamped to the valid indexes.
				int lastItem = MathEx.Between(0, Items.Count - 1, (int)Math.Ceiling(Viewport.Bottom / rowHeight), true);

				for (int index = firstItem; index <= lastItem; index++)
				{
					// require index accuracy
					// this allows Blazor to control diff
					// but we can't use data item because we don't know it is unique
					int key = index;

					// The index is the key, so a row element is reused for the same position even
					// if the data item changes.
					var dataItem = Items[key];

					builder.OpenElement(2, "div");
					builder.SetKey(key);
					builder.AddAttribute(3, "class", "list-view-row");

					// applying style
					var itemStyle = new C1Style(ListView.ItemStyle);
					// if there is a custom separator width - use it
					if (ListView.SeparatorWidth != 1)
					{
						// Half the separator width as margin so adjacent rows share the gap
						// evenly.
						itemStyle.BorderWidth = new C1Thickness(0, ListView.SeparatorWidth, 0, ListView.SeparatorWidth);
						itemStyle.Margin = new C1Thickness(0, ListView.SeparatorWidth / 2, 0, ListView.SeparatorWidth / 2);
					}
					PrepareItemStyle(index, itemStyle);
					// Cleared after the owner's customization, so a custom height cannot break
					// alignment with the grid rows.
					itemStyle.Height = null; // height determined by grid row
					// CSS grid rows are 1-based, so index 0 goes in row 1.
					itemStyle.GridRow = index + 1; // position item within grid
					builder.AddAttribute(4, "style", itemStyle);

					// adding events
					builder.AddAttribute(5, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(
						this, e => OnClick(e, key)));
					builder.AddAttribute(6, "ondblclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(
						this, e => OnDoubleClick(e, key)));

					// load item content with item template
					var itemContent = GetItemContent(index);
					builder.AddContent(7, itemContent);

					builder.CloseElement();
				}

				// just in case the check for infinite loop when scrolling down is invalid - add one more LoadMoreItemsAsync here
				if (((C1.DataCollection.IDataCollection<object>)Items).CanLoadMoreItems())
				{
					// Only when the viewport reaches past the last item row, so loading starts as
					// the user scrolls to the end.
					if (Viewport.Bottom > Items.Count * rowHeight)
					{
						// Seq numbers 20+ keep the loader's frames distinct from the row frames
						// for Blazor's diff.
						builder.OpenElement(20, "div");
						builder.AddAttribute(21, "class", "list-view-row");
						var loaderStyle = new C1Style
						{
							Padding = 8,
							JustifyContent = C1StyleJustifyContent.Center,
							BorderWidth = new C1Thickness(0),
							GridRow = Items.Count + 1, // position loader within grid
						};
						builder.AddAttribute(22, "style", loaderStyle);
						builder.OpenComponent<C1.Blazor.Core.C1ActivityIndicator>(23);
						builder.AddAttribute(24, "style", new C1Style { Height = C1StyleLength.FitParent});
						builder.CloseComponent();
						builder.CloseElement();

						// infinite loading
						((C1.DataCollection.IDataCollection<object>)Items).LoadMoreItemsAsync(cancellationToken: default);
					}
				}
			}
			builder.CloseElement();
		}

		// delegate to the owner
		void PrepareItemStyle(int index, C1Style style) => ListView.PrepareItemStyle(index, style);
		Microsoft.AspNetCore.Components.RenderFragment GetItemContent(int index) => ListView.GetItemContent(index);
		void OnClick(Microsoft.AspNetCore.Components.Web.MouseEventArgs originalArgs, int index) => ListView.OnItemTapped(originalArgs, index);
		void OnDoubleClick(Microsoft.AspNetCore.Components.Web.MouseEventArgs originalArgs, int index) => ListView.OnItemDoubleTapped(originalArgs, index);
	}
}
