/*
 * Renders the calendar's years as a grid of clickable Slot components. The container is a
 * 4-column, 3-row CSS grid sized to the panel width. Each year slot the calendar supplies gets a
 * CSS class and a merged style from its enabled, in-decade and highlighted flags. Clicking an
 * enabled slot puts the calendar in year view on that year. Refresh only invalidates, so the next
 * render reads the slots from the calendar again.
 */
using System;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;
using System.Collections.Generic;
namespace C1.Blazor.Calendar
{
	internal class CalendarYearsPanel : CalendarPanel
	{
		private const int MaxColumn = 3;
		private const int MinColumn = 0;
		private const int MaxRow = 2;
		private const int MinRow = 0;

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(1, "div");
			builder.AddAttribute(2, "style", CreateBoundStyle());
			builder.AddAttribute(3, "class", "c1-calendar-year-panel");
			builder.AddContent(5, new RenderFragment(CreateYearsSelectionFragment));
			builder.CloseElement();
		}

		private void CreateYearsSelectionFragment(RenderTreeBuilder builder)
		{
			// Slots outside rows 0–2 and columns 0–3 are dropped, so at most 12 cells render.
			var slots = Calendar.GetYearSlots()
				.Where((i) => i.Column >= MinColumn && i.Column <= MaxColumn)
				.Where((i) => i.Row >= MinRow && i.Row <= MaxRow).ToList();

			foreach (var slot in slots)
			{
				(C1Style style, string class_) = CreateYearSlotStyle(slot);

				builder.OpenComponent<Slot>(2);
				if (!string.IsNullOrEmpty(class_))
					builder.AddAttribute(3, "Class", class_);
				builder.AddAttribute(4, "Style", style);
				builder.AddAttribute(7, "Content",
					new RenderFragment(treeBuilder =>
					{
						treeBuilder.AddContent(0, GetDisplayYear(slot.Year, "yyyy"));
					}));
				// Disabled slots get a default callback with no handler, so clicking them does
				// nothing.
				builder.AddAttribute(8,"OnClick",
					slot.IsEnabled ? EventCallback.Factory.Create<MouseEventArgs>(this, (e) =>
					{
						Calendar.ChangeViewMode(CalendarViewMode.Year);
						Calendar.GoToYear(slot.Year);
					}) : 
					default(EventCallback<MouseEventArgs>));

				builder.CloseComponent();
			}
		}


		private C1Style CreateBoundStyle()
		{
			var boundedStyle = new C1Style()
			{
				Display = C1StyleDisplay.Grid
			};
			// The counts come from the bounds: 3+1 gives 4 columns and 2+1 gives 3 rows, each
			// sized by a ratio of 100 over its count.
			boundedStyle["grid-template-columns"] = $"repeat({MaxColumn + 1}, {C1CalendarLayoutEx.ToRatioString(100, 4)})";
			boundedStyle["grid-template-rows"] = $"repeat({MaxRow+1}, {C1CalendarLayoutEx.ToRatioString(100,3)})";
			boundedStyle["width"] = CalculatePanelWidth();
			// The component's own Style is merged after the grid and width settings are built.
			boundedStyle.Merge(Style);
			return boundedStyle;
		}


		private (C1Style style, string class_) CreateYearSlotStyle(C1Calendar.CalendarYearSlotInfo slot)
		{
			var slotCssClasses = new List<string>();
			var slotStyle = new C1Style();

			// The disabled state is checked before the adjacent state. Highlight styling and its
			// class are added on top of whichever branch ran.
			if (!slot.IsEnabled)
			{
				slotCssClasses.Add("disabled-slot");
				slotStyle.Merge(Calendar.ActualDisabledYearStyle);
			}
			else if (!slot.IsInDecade)
			{
				slotCssClasses.Add("adjacent-slot");
				slotStyle.Merge(Calendar.ActualAdjacentYearStyle);
			}
			else
			{
				slotStyle.Merge(Calendar.ActualYearStyle);
			}

			if (slot.IsHighlighted)
			{
				slotCssClasses.Add("selected-slot");
				slotStyle.Merge(Calendar.ActualSelectionStyle);
			}

			return (slotStyle, String.Join(' ', slotCssClasses));
		}

		public override void Refresh(bool keepSlotContent = false)
		{
			Invalidate();
		}

		private string GetDisplayYear(int year, string yearFormat)
		{
			// The year is formatted through January 1 of that year, because only the year part is
			// shown.
			var date = new DateTime(year, 1, 1);
			return date.ToString(yearFormat);
		}
	}
}
