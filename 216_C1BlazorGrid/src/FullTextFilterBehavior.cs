/*
 * A grid behavior that filters the attached grid's data collection by a free-text query and marks
 * matching text in cells with HighlightStyle. Attaching wraps the grid's cell factory in a
 * HighlightCellFactory and subscribes to grid events, and detaching undoes both in reverse order.
 * Setting FilterString goes through the delayed, semaphore-guarded FilterBy(), while changes to
 * the matching options call UpdateFilter directly. The query becomes a filter over columns whose
 * filter path resolves to string or enum types, or to numeric or DateTime types when MatchNumbers
 * is set. The cell factory reads the same properties at render time to highlight matches.
 */
using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
	[C1.CodeGeneration.C1Behavior]
	public class FullTextFilterBehavior : C1Behavior<FlexGrid>, IDependencyObject
	{
		static C1Font DefaultHighlightFont = C1Font.Create(isBold: true);
		/// <summary>
		/// Shared static instance that serves both as the field default and as the default value
		/// registered for HighlightStyleProperty.
		/// </summary>
		static C1Style DefaultHighlightStyle = new C1Style() { ["font-weight"] = "bold" };

		/// <summary>
		/// A count of one lets only one FilterBy() run hold the lock at a time, so overlapping
		/// requests apply in turn.
		/// </summary>
		private SemaphoreSlim _semaphore = new SemaphoreSlim(1);
		private FlexGrid Grid;

		[C1.CodeGeneration.C1DependencyProperty(OnChangedNeedsValues = true)]
		private string _filterString;
		[C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
		private bool _treatSpacesAsAndOperator = true;
		[C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
		private bool _matchNumbers;
		[C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
		private bool _matchCase;
		[C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
		private bool _matchWholeWord;
		[C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
		private C1.Blazor.Core.C1Style _highlightStyle = DefaultHighlightStyle;

		protected override void OnAttachedTo(FlexGrid grid)
		{
			base.OnAttachedTo(grid);
			Grid = grid;

			InitializeGrid();
		}

		protected override void OnDetachingFrom(FlexGrid grid)
		{
			FinalizeGrid();
			Grid = null;
			base.OnDetachingFrom(grid);
		}

		private void InitializeGrid()
		{
			// The existing factory becomes the inner factory, so cells the wrapper does not handle
			// still render as before; Refresh re-renders the visible cells through the wrapper.
			Grid.CellFactory = new HighlightCellFactory(this, Grid.CellFactory);
			Grid.Refresh();

			Grid.FilterChanged += OnFilterChanged;
			Grid.ItemsSourceChanged += OnItemsSourceChanged;
		}

		private void FinalizeGrid()
		{
			Grid.ItemsSourceChanged -= OnItemsSourceChanged;
			Grid.FilterChanged -= OnFilterChanged;

			// Unwraps by taking the inner factory; if CellFactory is no longer a
			// HighlightCellFactory at this point, the cast yields null and CellFactory is set to
			// null.
			Grid.CellFactory = (Grid.CellFactory as HighlightCellFactory)?.InnerFactory;
			Grid.Refresh();
		}

		// Indicates whether a filter is being applied.
		bool IsFiltering { get; set; }

		bool IsSettingText { get; set; }

		/// <summary>
		/// Gets or sets a string for filtering the FlexGrid columns.
		/// </summary>
		[Parameter]
		public string FilterString
		{
			get { return (string)GetValue(FilterStringProperty); }
			set { SetValue(FilterStringProperty, value); }
		}

		/// <summary>
		/// Before attachment or after detachment Grid is null, so a new string is stored but not
		/// applied.
		/// </summary>
		private void OnFilterStringChanged(string oldValue, string newValue)
		{
			if (Grid == null)
				return;

			FilterBy();
		}

		[Parameter]
		public bool TreatSpacesAsAndOperator
		{
			get { return (bool)GetValue(TreatSpacesAsAndOperatorProperty); }
			set { SetValue(TreatSpacesAsAndOperatorProperty, value); }
		}

		[Parameter]
		public bool MatchNumbers
		{
			get { return (bool)GetValue(MatchNumbersProperty); }
			set { SetValue(MatchNumbersProperty, value); }
		}

		[Parameter]
		public bool MatchCase
		{
			get { return (bool)GetValue(MatchCaseProperty); }
			set { SetValue(MatchCaseProperty, value); }
		}

		[Parameter]
		public bool MatchWholeWord
		{
			get { return (bool)GetValue(MatchWholeWordProperty); }
			set { SetValue(MatchWholeWordProperty, value); }
		}

		[Parameter]
		public C1.Blazor.Core.C1Style HighlightStyle
		{
			get { return (C1.Blazor.Core.C1Style)GetValue(HighlightStyleProperty); }
			set { SetValue(HighlightStyleProperty, value); }
		}

		/// <summary>
		/// Fire-and-forget path for option changes: it reapplies the current FilterString at once,
		/// without the delay or the semaphore used by FilterBy(), and does nothing when there is no
		/// grid or data collection.
		/// </summary>
		private async void UpdateFilter()
		{
			if (Grid?.DataCollection != null)
			{
				await FilterBy(Grid.DataCollection, FilterString);
			}
		}

		private async Task FilterBy(IDataCollection<object> dataCollection, string query)
		{
			if (Grid.Columns == null)
				return;

			// A null or empty query passes a null filter, which clears any active filter;
			// otherwise the current option values are captured into the expression now.
			var filter = string.IsNullOrEmpty(query)
				? null
				: FilterExpression.FromString(query, GetFieldsFromGrid().ToArray(), TreatSpacesAsAndOperator, MatchCase, MatchWholeWord);

			try
			{
				// The finally block resets the flag even when FilterAsync throws, so it is true
				// only while a filter call is awaited.
				IsFiltering = true;
				await dataCollection.FilterAsync(filter);
			}
			finally
			{
				IsFiltering = false;
			}
		}

		/// <summary>
		/// Lazy sequence, enumerated once by ToArray in FilterBy. String and enum paths are always
		/// included; for example, an int or DateTime path is included only when MatchNumbers is
		/// true.
		/// </summary>
		private IEnumerable<string> GetFieldsFromGrid()
		{
			foreach (var column in Grid.Columns)
			{
				var dataType = GetColumnFilterPathType(Grid.DataCollection.GetItemType(), column.ActualFilterMemberPath);

				if (dataType == typeof(string) ||
					(dataType.IsNumeric() && MatchNumbers) ||
					dataType == typeof(DateTime) && MatchNumbers ||
					dataType.GetTypeInfo().IsEnum)
				{
					yield return column.ActualFilterMemberPath;
				}
			}
		}

		/// <summary>
		/// Builds an expression that casts an object parameter to the item type and then follows
		/// the member path; only the resulting Type is read and the expression is never compiled.
		/// </summary>
		private static Type GetColumnFilterPathType(Type itemType, string filterMemberPath)
		{
			System.Linq.Expressions.ParameterExpression dataItem = System.Linq.Expressions.Expression.Parameter(typeof(object), nameof(dataItem));
			var propertyPathExpression = System.Linq.Expressions.Expression.Convert(dataItem, itemType).GetPropertyPathExpression(filterMemberPath, true);
			return propertyPathExpression.Type;
		}

		private void OnFilterChanged(object sender, EventArgs e) => _ = IsFiltering;

		/// <summary>
		/// Acts as a debounce. When typing "a" then "ab" quickly, the "a" request captures "a",
		/// finds FilterString is "ab" after the delay and lock, and skips, so only "ab" is applied.
		/// Exceptions are swallowed.
		/// </summary>
		private async Task FilterBy()
		{
			try
			{
				string currentRequestString = FilterString;

				// Hack for delay when not in Server
				if (!Grid.ScrollViewer.IsInServer)
					await Task.Delay(300);

				await _semaphore.WaitAsync();
				// Double check in case where string changes while awaiting lock
				if (currentRequestString == FilterString)
				{
					if (Grid?.DataCollection != null)
					{
						await FilterBy(Grid.DataCollection, currentRequestString);
					}
				}
			}
			catch { }
			finally
			{
				_semaphore.Release();
			}
		}

		private void OnItemsSourceChanged(object sender, EventArgs e)
		{
		}

		#region DependencyProperty holders
		/// <summary>
		/// FilterString changes take the delayed path, while the option properties below reapply
		/// the filter immediately through UpdateFilter.
		/// </summary>
		public static readonly DependencyProperty FilterStringProperty =
					DependencyPropertyEx.Register<FullTextFilterBehavior, string>(nameof(FilterString), null, null,
						(c, o, n) =>
						{
							c.OnFilterStringChanged(o, n);
						}, false);

		public static readonly DependencyProperty TreatSpacesAsAndOperatorProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(TreatSpacesAsAndOperator), true, null,
				(c, o, n) =>
				{
					c.UpdateFilter();
				}, false);

		public static readonly DependencyProperty MatchNumbersProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchNumbers), false, null,
				(c, o, n) =>
				{
					c.UpdateFilter();
				}, false);

		public static readonly DependencyProperty MatchCaseProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchCase), false, null,
				(c, o, n) =>
				{
					c.UpdateFilter();
				}, false);

		public static readonly DependencyProperty MatchWholeWordProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchWholeWord), false, null,
				(c, o, n) =>
				{
					c.UpdateFilter();
				}, false);

		/// <summary>
		/// A style change also reruns the filter through UpdateFilter.
		/// </summary>
		public static readonly DependencyProperty HighlightStyleProperty =
			DependencyPropertyEx.Register<FullTextFilterBehavior, C1.Blazor.Core.C1Style>(nameof(HighlightStyle), DefaultHighlightStyle, null,
				(c, o, n) =>
				{
					c.UpdateFilter();
				}, false);

		#endregion

		#region Property helpers

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		private void ClearValue(DependencyProperty dp)
		{
			dp.ClearValue(this);
		}
		#endregion

	}


	/// <summary>
	/// Decorator over another cell factory that highlights filter matches only in plain data cells
	/// of GridBoundRow rows; every other cell is delegated to the inner factory unchanged.
	/// </summary>
	internal class HighlightCellFactory : GridWrapCellFactory
	{
		FullTextFilterBehavior _behavior;
		C1.Blazor.Core.C1Font _highlighingFont;

		public HighlightCellFactory(FullTextFilterBehavior fullTextFilterBehavior, GridCellFactory innerFactory) : base(innerFactory)
		{
			_behavior = fullTextFilterBehavior;
		}

		public override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridCellRange range)
		{
			if (cellType != GridCellType.Cell)
				return base.GetCellContentRenderFragment(cellType, range);

			if (!(Grid.Rows[range.Row] is GridBoundRow))
				return base.GetCellContentRenderFragment(cellType, range);

			var column = Grid.Columns[range.Column];
			// Columns of exactly GridColumn pass on to the data type check; any other column type
			// qualifies only as GridNumericColumn or GridDateTimeColumn and only when MatchNumbers
			// is true.
			if (column.GetType() != typeof(GridColumn))
			{
				if (!_behavior.MatchNumbers)
					return base.GetCellContentRenderFragment(cellType, range);

				if (!((column is GridNumericColumn) || (column is GridDateTimeColumn)))
					return base.GetCellContentRenderFragment(cellType, range);
			}

			// Custom cell templates keep their own rendering and are never highlighted.
			if (column.CellTemplate != null)
				return base.GetCellContentRenderFragment(cellType, range);

			// Unwraps nullable types, so an int? column is checked as int.
			var cellDataType = column.DataType.GetNonNullableType();

			if (cellDataType != typeof(string))
			{
				if (!_behavior.MatchNumbers)
					return base.GetCellContentRenderFragment(cellType, range);

				if (!cellDataType.IsNumeric() && cellDataType != typeof(DateTime))
					return base.GetCellContentRenderFragment(cellType, range);
			}

			// The fragment reads FilterString and the options when it renders rather than when it
			// is created, so later changes appear on the next render without a new factory.
			return builder =>
			{
				var text = Grid.GetCellText(cellType, range);

				var filterText = _behavior.FilterString;

				// Empty or whitespace-only filters render the plain cell text with no highlight
				// markup.
				if (string.IsNullOrWhiteSpace(filterText))
				{
					builder.AddContent(0, text);
					return;
				}

				// With TreatSpacesAsAndOperator, "red  car" becomes ["red", "car"] because the
				// empty entry between the two spaces is removed; otherwise the whole string is one
				// term.
				var filterStrings = _behavior.TreatSpacesAsAndOperator ? filterText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new[] { filterText };

				// The highlighted result is added as markup rather than escaped text, so the style
				// element produced by GetHighlightedString is rendered as HTML.
				builder.AddMarkupContent(1, LabelEx.GetHighlightedString(text, filterStrings, _behavior.HighlightStyle, HighLightMode.HighLightAll, _behavior.MatchCase, _behavior.MatchWholeWord));
			};
		}

	}

}
