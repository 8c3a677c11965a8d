/*
 * Renders one condition row of a ConditionalFilter in Blazor. The row has a menu that picks the
 * filter operation, a value editor supplied by subclasses through GetValueFragment, a close button
 * that removes the row's CombinationExpression from the filter, and And/Or radio buttons that set
 * how this row combines with the next. Subclasses supply the operation menu through
 * GetConditionMenuOptions, and the first, top-level item is kept showing the current operation.
 * Edits are written to the operation expression returned by Filter.FindOrCreateOperationExpression
 * and then trigger filtering, which can be delayed; a pending delayed task is remembered so that
 * adding a row waits for it. After the first render the component subscribes to the expression's
 * PropertyChanged to re-render, and it unsubscribes when disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.Input;
using C1.Blazor.Menu;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents an item of the <see cref="ConditionalFilter"/> ui presenter.
    /// </summary>
    [C1Control]
    public class ConditionalFilterItemPresenter : C1View, IFilterPresenter
    {
        /// <summary>
        /// Identifies the <see cref="Filter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
          DependencyPropertyEx.Register<ConditionalFilterItemPresenter, ConditionalFilter>(nameof(Filter), null, null,
            (c, o, n) =>
            {
            }, false);

        /// <summary>
        /// Identifies the <see cref="Expression"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpressionProperty =
          DependencyPropertyEx.Register<ConditionalFilterItemPresenter, CombinationExpression>(nameof(Expression), null, null,
            (c, o, n) =>
            {
            }, false);

        #region properties

        /// <summary>
        /// Set on the first render once InitializeUI has subscribed to Expression. Dispose runs
        /// FinalizeUI only while this is true, so DetachEvents never runs for a component that was
        /// never rendered.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion

        #region object model

        /// <summary>
        /// Gets or sets the <see cref="ConditionalFilter"/>.
        /// </summary>
        [Parameter]
        public ConditionalFilter Filter
        {
            // Reads through the FilterProperty registration, whose change callback is empty, so
            // setting Filter only stores the value. The component uses it in OnParametersSet and
            // while rendering.
            get { return (ConditionalFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="CombinationExpression"/>.
        /// </summary>
        [Parameter]
        public CombinationExpression Expression
        {
            get { return (CombinationExpression)GetValue(ExpressionProperty); }
            set { SetValue(ExpressionProperty, value); }
        }

        #endregion object model

        #region fields

        [C1DependencyProperty]
        public ConditionalFilter _filter;

        [C1DependencyProperty]
        CombinationExpression _expression;

        /// <summary>
        /// Menu items for the operation picker. Index 0 is the top-level item whose Operation is
        /// kept equal to the current operation so the menu header shows it, and its SubItems are
        /// the selectable operations. It starts empty and is filled in OnInitialized from
        /// GetConditionMenuOptions.
        /// </summary>
        protected HierarchicalConditionMenuOption[] _menuOperations = Array.Empty<HierarchicalConditionMenuOption>();

        /// <summary>
        /// Last delayed filtering task started by ApplyFilterWithDelay, which ConditionClick awaits
        /// before appending a new row. It starts completed, so awaiting it returns at once when no
        /// delayed filter has run.
        /// </summary>
        private Task _ongoingFilteringTask = Task.CompletedTask;

        #endregion fields

        #region ctor

        /// <inheritdoc />
        public ConditionalFilterItemPresenter()
        {
            // The theme is resolved once per instance, and the license check runs before any
            // rendering.
            Theme = ThemeEx.ForContext(this);
            Core.LicenseManager.Validate();
        }

        #endregion ctor

        #region properties

        /// <summary>
        /// True only when the first child of Expression is an OperationExpression with a non-null
        /// Value. An empty Expressions list or a first child of another type gives false. It
        /// disables the close button and both radios until a value is entered.
        /// </summary>
        protected bool IsExpressionHasValue => (Expression.Expressions.Count > 0 ? Expression.Expressions[0] as OperationExpression : null)?.Value != null;

        /// <summary>
        /// True when any child of Expression is itself a CombinationExpression. The And/Or radios
        /// can show a checked state only then.
        /// </summary>
        bool IsExpressionHasCombinationExpression => Expression.Expressions.FirstOrDefault(item => item is CombinationExpression) != null;

        #endregion properties

        #region control model

        /// <inheritdoc />
        protected override void OnInitialized()
        {
            // Blazor runs OnInitialized before OnParametersSet, so the menu items exist before
            // OnParametersSet indexes the first of them.
            _menuOperations = GetConditionMenuOptions();
            base.OnInitialized();
        }

        /// <inheritdoc />
        protected override void OnParametersSet()
        {
            // Whenever parameters arrive, this syncs the menu header with the operation already
            // stored on the row's expression.
            var current = Filter.FindOrCreateOperationExpression(Expression);
            // While no value is set, the header keeps the operation it already shows, which for
            // the text presenter starts as Filter.InitialFilterOperation.
            if (current.Value == null)
            {
                return;
            }

            _menuOperations[0].Operation = current.FilterOperation;
        }

        /// <summary>
        /// One menu entry. Operation selects the title and icon from
        /// FilterOperationDescription.Data, and SubItems holds the child entries. The menu finds
        /// the children through the ChildItemsPaths value "SubItems", so that string must match
        /// this property's name.
        /// </summary>
        protected class HierarchicalConditionMenuOption
        {
            public FilterOperation Operation { get; set; }

            public HierarchicalConditionMenuOption[] SubItems { get; set; }
        }

        #endregion control model

        #region handling

        /// <summary>
        /// Attached in InitializeUI; any property change on the expression re-renders the row.
        /// </summary>
        private void ExpressionsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateView();
        }

        /// <summary>
        /// Makes FinalizeUI available to callers that hold the IFilterPresenter interface, while
        /// the method itself stays private.
        /// </summary>
        void IFilterPresenter.FinalizeUI()
        {
            FinalizeUI();
        }

        /// <summary>
        /// Detach events.
        /// </summary>
        protected virtual void DetachEvents()
        {
            // Removes the handler added in InitializeUI. Overrides can detach further handlers of
            // their own here.
            Expression.PropertyChanged -= ExpressionsOnPropertyChanged;
        }

        /// <summary>
        /// Initialize the input value.
        /// </summary>
        protected virtual void InitializeValueInput()
        {
        }

        /// <summary>
        /// Lets subclasses request a re-render through the C1View Invalidate.
        /// </summary>
        protected void InvalidateView()
        {
            Invalidate();
        }

        #endregion handling

        #region razor

        /// <summary>
        /// Builds a three-column grid. Row one holds the operation menu, the value editor and the
        /// close button, and row two holds the And/Or radios in the first column.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(9, "div");

            // The class attribute is emitted only for a non-empty Class. Style is always appended
            // after the grid rules, so CSS declarations passed in through it override them.
            if (!string.IsNullOrEmpty(Class))
                builder.AddAttribute(10, "class", Class);

            builder.AddAttribute(11, "style", "display: grid; grid-template-columns: auto auto auto; align-items: start; " + Style);

            builder.OpenComponent<C1Menu>(20);
            builder.AddAttribute(21, "style", new C1Style("justify-self: start;"));
            builder.AddAttribute(23, "OpenOnClick", true);
            // The menu walks each option's SubItems to build its submenu, and OpenOnClick opens
            // the top-level item on click.
            builder.AddAttribute(24, "ChildItemsPaths", "SubItems");
            builder.AddAttribute(26, "ItemsSource", _menuOperations);
            builder.AddAttribute(27, "ItemTemplate",
              (RenderFragment<C1MenuItem>)((mi) =>
              {
                  return (RenderFragment)((menubuilder) =>
                  {
                      // Both menu levels use this template. DataItem is the
                      // HierarchicalConditionMenuOption, and its operation selects the text and
                      // icon.
                      var fo = ((HierarchicalConditionMenuOption)mi.DataItem).Operation;
                      var desc = FilterOperationDescription.Data[fo];
                      // The master (top-level) item shows only the title of the current operation.
                      // Child items show an 18px path icon followed by the title.
                      if (mi.IsMaster)
                      {
                          menubuilder.AddMarkupContent(30, $"<span>{desc.Title}<span>");
                      }
                      else
                      {
                          menubuilder.OpenElement(31, "span");
                          menubuilder.OpenComponent<C1PathIcon>(32);
                          menubuilder.AddAttribute(33, "Style", new C1Style("height: 18px; width: 18px; vertical-align: middle;"));
                          menubuilder.AddAttribute(34, "Data", desc.PathIcon);
                          menubuilder.CloseComponent();
                          menubuilder.AddMarkupContent(36, $"<span style='margin-left: 12px; vertical-align: middle;'>{desc.Title}<span>");
                          menubuilder.CloseElement();
                      }
                  });
              }));
            builder.AddAttribute(37, "OnItemSelected", EventCallback.Factory.Create<C1MenuItem>(this, (mi) =>
              {
                  // Choosing the top-level item only opens its submenu, so it changes nothing.
                  if (mi.IsMaster)
                      return;

                  var operation = ((HierarchicalConditionMenuOption)mi.DataItem).Operation;
                  ApplyFilterOperation(operation);
                  // After the operation is applied, the header is updated to match. For example,
                  // picking Contains makes the top-level item show the Contains title.
                  _menuOperations[0].Operation = operation;
              }));
            builder.CloseComponent();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "style", "justify-self: end; margin-left: 16px;");
            builder.AddContent(52, GetValueFragment());
            builder.CloseElement();

            // The close button removes this row's expression from the filter. It is disabled until
            // the row has a value, so an empty row cannot be removed from here.
            builder.OpenComponent<C1Button>(60);
            builder.AddAttribute(61, "Style", new C1Style("justify-self: end; margin-left: 16px; padding:0; height: 32px;"));
            builder.AddAttribute(62, "ChildContent", C1IconTemplate.Close(new C1Style("height:24px; width: 24px; vertical-align: middle;")));
            builder.AddAttribute(63, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Filter.RemoveCombinationExpression(Expression); return; }));
            builder.AddAttribute(64, "Disabled", !IsExpressionHasValue);

            if (IsExpressionHasValue)
            {
                builder.AddAttribute(65, "TabIndex", 0);
            }

            builder.AddAttribute(66, "Tag", "destroy");
            builder.AddAttribute(67, "TabIndex", 0);
            builder.AddAttribute(68, "Class", "btn btn-default");
            builder.CloseComponent();

            // Radio group name shared only by this row's two radios: the filter's property name
            // plus this expression's position in CombinationExpressions. For example, property
            // "Name" at index 1 gives "Name1", so the radios of different rows don't uncheck each
            // other.
            var nameGroup = Filter.PropertyName + Filter.CombinationExpressions.IndexOf(Expression);

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "style", "grid-column-start: 1; grid-column-end: 2; grid-row-start: 2; grid-row-end: 3;");
            builder.OpenElement(82, "label");
            builder.AddAttribute(83, "style", "padding: 8px;");
            builder.OpenElement(84, "input");
            builder.AddAttribute(85, "style", "margin-right: 8px;");
            builder.AddAttribute(86, "type", "radio");
            builder.AddAttribute(87, "name", nameGroup);
            // Selecting And sets the combination, and on the last row it also appends a new row;
            // see ConditionClick.
            builder.AddAttribute(88, "onchange", EventCallback.Factory.Create(this, () => { return ConditionClick(FilterCombination.And); }));

            // Checked only when the expression already has a nested CombinationExpression and its
            // combination is And. Otherwise neither radio appears checked, even though
            // FilterCombination always has a value.
            if (IsExpressionHasCombinationExpression && Expression.FilterCombination == FilterCombination.And)
            {
                builder.AddAttribute(89, "checked", true);
            }
            builder.AddAttribute(90, "tabindex", 0);
            // Both radios stay disabled until the row has a value, like the close button.
            if (!IsExpressionHasValue)
            {
                builder.AddAttribute(91, "disabled", true);
            }
            builder.CloseElement();
            builder.AddContent(92, Resources.Resources.And);
            builder.CloseElement();
            builder.OpenElement(100, "label");
            builder.AddAttribute(101, "style", "padding: 8px;");
            builder.OpenElement(102, "input");
            builder.AddAttribute(103, "style", "margin-right: 8px;");
            builder.AddAttribute(104, "type", "radio");
            builder.AddAttribute(105, "name", nameGroup);
            builder.AddAttribute(106, "onchange", EventCallback.Factory.Create(this, () => { return ConditionClick(FilterCombination.Or); }));

            if (IsExpressionHasCombinationExpression && Expression.FilterCombination == FilterCombination.Or)
            {
                builder.AddAttribute(107, "checked", true);
            }
            builder.AddAttribute(108, "tabindex", 0);
            if (!IsExpressionHasValue)
            {
                builder.AddAttribute(109, "disabled", true);
            }
            builder.CloseElement();
            builder.AddContent(110, Resources.Resources.Or);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<RenderSynchronizer>(200);
            builder.CloseComponent();
        }

        /// <summary>
        /// The default returns no items. Subclasses need at least the top-level item, because the
        /// selection handler and OnParametersSet (once a value exists) write to index 0, and an
        /// empty array makes those writes throw IndexOutOfRangeException.
        /// </summary>
        protected virtual HierarchicalConditionMenuOption[] GetConditionMenuOptions()
        {
            return Array.Empty<HierarchicalConditionMenuOption>();
        }

        /// <summary>
        /// The default value editor renders nothing. Subclasses return the input placed in the
        /// middle grid column.
        /// </summary>
        protected virtual RenderFragment GetValueFragment()
        {
            return (builder) =>
            {
            };
        }

        protected async Task ApplyFilterWithDelay()
        {
            // With a positive Delay, the delayed apply is started and its task is stored before
            // awaiting, so ConditionClick can wait for the same task. With a zero or negative
            // Delay, the filter is applied synchronously and the stored task is left as it was.
            if (Filter.Delay > TimeSpan.Zero)
            {
                _ongoingFilteringTask = Filter.ApplyFilterWithDelayAsync(true);
                await _ongoingFilteringTask;
            }
            else
            {
                Filter.ApplyFilter(true);
            }
        }

        /// <summary>
        /// Handles both radios: it sets And or Or on this expression, then either adds a row or
        /// re-applies the filter.
        /// </summary>
        private async Task ConditionClick(FilterCombination type)
        {
            Expression.FilterCombination = type;
            // On the last row, a new empty row is appended once any pending delayed filter
            // finishes. For example, with three rows, clicking And on the third adds a fourth. On
            // earlier rows the changed combination only needs the filter re-applied.
            if (CanAdd())
            {
                await _ongoingFilteringTask;
                Filter.AddCombinationExpression();
            }
            else
            {
                ApplyFilterWithDelay();
            }
        }

        private bool CanAdd()
        {
            // True when this expression is the last in Filter.CombinationExpressions, e.g. count 3
            // and index 2. If the expression is absent, IndexOf returns -1, which matches only
            // when the list is empty.
            return (Filter.CombinationExpressions.Count - 1) == Filter.CombinationExpressions.IndexOf(Expression);
        }

        /// <summary>
        /// Sets the chosen operation on the row's operation expression.
        /// </summary>
        protected async Task ApplyFilterOperation(FilterOperation operation)
        {
            var o = Filter.FindOrCreateOperationExpression(Expression);

            o.FilterOperation = operation;
            // A row without a value is seeded with Filter.DefaultValue and no filtering runs. A
            // row that has a value is re-filtered with that value under the new operation.
            if (o.Value == null)
            {
                o.Value = Filter.DefaultValue;
            }
            else
            {
                await ApplyFilterWithDelay();
            }
        }

        #endregion

        #region lifecycle

        /// <inheritdoc />
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // Only the first render initializes, so the PropertyChanged handler is attached once.
            if (firstRender)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Returns early once IsDisposed is set, so a repeated Dispose does no further work.
            if (IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);
            // Events are detached only on explicit disposal and only if InitializeUI ran on a
            // first render. Clearing the flag afterwards prevents a second detach.
            if (disposing && IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
        }

        #endregion lifecycle

        #region private methods

        /// <summary>
        /// Runs after the first render. Subclasses set up their value input first, and then the row
        /// starts re-rendering on Expression changes.
        /// </summary>
        void InitializeUI()
        {
            InitializeValueInput();
            Expression.PropertyChanged += ExpressionsOnPropertyChanged;
        }

        void FinalizeUI()
        {
            DetachEvents();
        }

        /// <summary>
        /// Filter and Expression values are stored in and read from the DependencyProperty
        /// registrations, passing this instance as the owner.
        /// </summary>
        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        #endregion private methods

        #region FilterOperationDescription

        /// <summary>
        /// Display metadata for each FilterOperation: a localized title from Resources and an SVG
        /// path-data string that C1PathIcon draws in child menu items.
        /// </summary>
        private class FilterOperationDescription
        {
            public FilterOperationDescription(string title, string pathIcon)
            {
                PathIcon = pathIcon;
                Title = title;
            }

            public string PathIcon { get; }

            public string Title { get; }

            /// <summary>
            /// Each access builds a new dictionary with eleven entries. Looking up an operation
            /// outside them makes the indexer throw KeyNotFoundException.
            /// </summary>
            public static Dictionary<FilterOperation, FilterOperationDescription> Data
            {
                get
                {
                    return new Dictionary<FilterOperation, FilterOperationDescription>()
                    {
                        {
                            FilterOperation.Equal,
                            new FilterOperationDescription(Resources.Resources.Equal, "M0,3 L9,3 L9,4 L0,4 z M0,0 L9,0 L9,1 L0,1 z")
                        },
                        {
                            FilterOperation.NotEqual,
                            new FilterOperationDescription(Resources.Resources.NotEqual, "M7.4017529,0 L8.2238379,0.5693655 L6.1053042,3.628232 L9.1119194,3.628232 L9.1119194,4.628232 L5.4127164,4.628232 L4.0275412,6.628232 L9.1119194,6.628232 L9.1119194,7.628232 L3.3349528,7.628232 L0.82208443,11.256463 L0,10.687098 L2.1185329,7.628232 L0.11191942,7.628232 L0.11191942,6.628232 L2.8111207,6.628232 L4.1962962,4.628232 L0.11191942,4.628232 L0.11191942,3.628232 L4.8888841,3.628232 z")
                        },
                        {
                            FilterOperation.GreaterThan,
                            new FilterOperationDescription(Resources.Resources.GreaterThan, "M0.55020022,0 L7.9856791,5.0411739 L0.64353067,9.9105482 L0.083696708,8.9408865 L5.9971938,5.0190067 L0,0.95297456 z")
                        },
                        {
                            FilterOperation.GreaterThanOrEqual,
                            new FilterOperationDescription(Resources.Resources.GreaterThanOrEqual, "M8.4145832,5.987 L8.9829979,6.9714007 L1.6804563,11.824 L1.1749984,10.818309 z M0.55018914,0 L7.9860001,5.0417147 L0.61127293,9.9330006 L0.35682535,9.4922562 L0.081100516,8.943634 L5.9975553,5.019547 L0,0.95301503 z")
                        },
                        {
                            FilterOperation.LessThan,
                            new FilterOperationDescription(Resources.Resources.LessThan, "M7.3424435,0 L7.9022999,0.96980381 L1.9885654,4.8922582 L7.9860001,8.9588861 L7.4357777,9.9120007 L0,4.8700876 z")
                        },
                        {
                            FilterOperation.LessThanOrEqual,
                            new FilterOperationDescription(Resources.Resources.LessThanOrEqual, "M0.56841469,5.9869995 L7.808001,10.818308 L7.3025432,11.823999 L0,6.9714003 z M8.4328108,0 L8.9829998,0.95301509 L2.9854431,5.0195465 L8.9018993,8.943634 L8.6261749,9.4922562 L8.371727,9.9330006 L0.99699783,5.0417142 z")
                        },
                        {
                            FilterOperation.Contains,
                            new FilterOperationDescription(Resources.Resources.Contains, "M3.5,0 L3.5310001,0.00049030781 L3.5310001,0 L9,0 L9,1.0000002 L8,1.0000002 L3.5310001,1 L3.5310001,1.0006859 L3.5,0.99999982 C2.1192882,0.99999994 1.0000001,2.119288 1.0000001,3.4999998 C1.0000001,4.8807116 2.1192882,6 3.5,6 L3.5310001,5.9993138 L3.5310001,6 L4,6 L8,6 L9,6 L9,7 L3.5310001,7 L3.5310001,6.9995098 L3.5,7 C1.5670034,7 -2.3179584E-08,5.4329967 2.5715952E-16,3.5 C-2.3179584E-08,1.5670035 1.5670034,1.7715826E-07 3.5,0 z")
                        },
                        {
                            FilterOperation.StartsWith,
                            new FilterOperationDescription(Resources.Resources.StartsWith, "M421.88,431.427h56.614V390.54h-108.25v461.305h108.25v-40.888H421.88V431.427z M600.286,491.712      c-37.044,0-69.719,8.387-98.028,25.162v53.208c25.688-22.017,54.519-33.025,86.496-33.025c36.346,0,54.516,19.134,54.516,57.402      l-79.678,11.271c-58.363,8.387-87.544,37.918-87.544,88.591c0,23.59,7.425,42.549,22.365,56.877      c14.94,14.329,35.646,21.493,62.031,21.493c35.822,0,62.993-16.075,81.517-48.228h1.048v41.937h58.975V591.836      C701.983,525.087,668.083,491.712,600.286,491.712z M643.27,657.888c0,19.745-6.114,36.126-18.258,49.145      c-12.146,13.017-27.435,19.526-45.956,19.526c-13.63,0-24.55-3.625-32.677-10.877c-8.125-7.253-12.144-16.557-12.144-27.915      c0-15.552,4.368-26.429,13.194-32.632c8.823-6.203,22.017-10.441,39.488-12.713l56.353-7.862V657.888z M714.957,431.427h56.614      v379.53h-56.614v40.888h108.248V390.54H714.957V431.427z M1111.829,527.752c-19.135-24.027-45.651-36.04-79.551-36.04      c-40.015,0-70.419,17.823-91.213,53.47h-1.048V369.046H879.21v397.352h60.808v-38.792h1.048      c17.824,30.055,44.209,45.083,79.157,45.083c37.22,0,66.574-13.498,88.067-40.496c21.493-26.997,32.238-62.948,32.238-107.856      C1140.528,583.973,1130.962,551.777,1111.829,527.752z M1058.882,698.12c-12.843,17.562-30.535,26.342-53.076,26.342      c-19.221,0-35.076-6.814-47.571-20.444c-12.494-13.63-18.74-30.229-18.74-49.8v-33.287c0-23.066,6.597-42.287,19.788-57.664      c13.193-15.377,30.623-23.065,52.29-23.065c20.445,0,36.652,7.47,48.62,22.41c11.971,14.94,17.956,35.603,17.956,61.988      C1078.148,656.052,1071.728,680.56,1058.882,698.12z")
                        },
                        {
                            FilterOperation.EndsWith,
                            new FilterOperationDescription(Resources.Resources.EndsWith, "M626.75598,550.59198 C589.04999,550.59198 560.40198,567.38599 540.80701,600.97498 L539.82001,600.97498 L539.82001,435.008 L482.522,435.008 L482.522,809.422 L539.82001,809.422 L539.82001,772.87 L540.80701,772.87 C557.60199,801.19 582.46399,815.349 615.39301,815.349 C650.46399,815.349 678.125,802.63098 698.37598,777.19299 C718.62799,751.75403 728.75598,717.87701 728.75598,675.56201 C728.75598,637.52802 719.73999,607.19202 701.711,584.552 C683.68402,561.91199 658.69598,550.59198 626.75598,550.59198 z M651.82397,745.08502 C639.71997,761.63202 623.05103,769.90503 601.81,769.90503 C583.69897,769.90503 568.75598,763.48401 556.98297,750.64203 C545.21198,737.79901 539.32703,722.15802 539.32703,703.716 L539.32703,672.35101 C539.32703,650.61798 545.53998,632.505 557.97302,618.01703 C570.40503,603.52802 586.828,596.28302 607.24402,596.28302 C626.50897,596.28302 641.77899,603.32202 653.05701,617.39899 C664.33698,631.47601 669.97601,650.94702 669.97601,675.80798 C669.97699,705.44501 663.92603,728.53802 651.82397,745.08502 z M787.91229,889.93597 L889.91333,889.93597 L889.91333,851.40997 L836.56628,851.40997 L836.56628,493.789 L889.91333,493.789 L889.91333,455.26099 L787.91229,455.26099 L787.91229,889.93597 z M1071.0612,747.92499 C1052.7861,762.57898 1049.7051,769.90503 1029.1244,769.90503 C1004.5913,769.90503 985.03931,762.33301 970.46729,747.18402 C955.89734,732.03699 948.61029,711.37201 948.61029,685.19397 C948.61029,658.68402 956.34833,637.23999 971.82733,620.85699 C987.30328,604.47302 1007.1443,596.28302 1031.3474,596.28302 C1051.2711,596.28302 1070.0391,602.86902 1087.6591,616.04102 L1087.6591,562.69397 C1070.04,554.62701 1049.707,550.59198 1026.6564,550.59198 C985.16528,550.59198 952.02728,563.229 927.24829,588.50299 C902.46832,613.77698 890.07831,647.242 890.07831,688.89697 C890.07831,726.27301 901.60431,756.69202 924.65533,780.15503 C947.7063,803.61798 978.00232,815.34802 1015.5423,815.34802 C1043.2031,815.34802 1067.1591,809.50299 1087.41,797.81403 L1087.41,747.92499 z M1102.6733,455.26099 L1102.6733,493.789 L1156.0204,493.789 L1156.0204,851.40997 L1102.6733,851.40997 L1102.6733,889.93597 L1204.6724,889.93597 L1204.6724,455.26099 L1102.6733,455.26099 z")
                        },
                        {
                            FilterOperation.EqualText,
                            new FilterOperationDescription(Resources.Resources.EqualText, "M0,13.022498 L8.999999,13.022498 L8.999999,14.022498 L0,14.022498 z M0,10.022498 L8.999999,10.022498 L8.999999,11.022498 L0,11.022498 z M0.99300045,0 L7.9930005,0 L7.98488,2.1157303 L6.9866161,2.1157303 L6.9866161,1.0535448 L4.9941478,1.0535448 L4.9941478,7.0224996 L5.993001,7.0224996 L5.993001,8.0224991 L2.9930007,8.0224991 L2.9930007,7.0224996 L3.9958837,7.0224996 L3.9958837,1.0535448 L2.0034151,1.0535448 L2.0034151,2.1157303 L1.0051819,2.1157303 z")
                        },
                        {
                            FilterOperation.NotEqualText,
                            new FilterOperationDescription(Resources.Resources.NotEqualText, "M6.6919012,7.9999995 L7.8934965,7.9999995 L6.5250888,10.000083 L6.5207553,10.006417 L9,10.006417 L9,11.004813 L5.837677,11.004813 L4.4726472,12.999959 L4.4715219,13.001604 L9,13.001604 L9,14 L3.7884431,14 L2.4200928,15.999999 L1.218497,15.999999 L2.5868475,14 L0,14 L0,13.001604 L3.2699258,13.001604 L3.2710514,12.999959 L4.6360807,11.004813 L0,11.004813 L0,10.006417 L5.3191595,10.006417 L5.3234935,10.000083 z M0.99300045,0 L7.9930015,0 L7.9848809,2.1123357 L6.9866171,2.1123357 L6.9866171,1.0518543 L4.9941483,1.0518543 L4.9941483,7.0112324 L5.9930015,7.0112324 L5.9930015,8.0096273 L2.993001,8.0096273 L2.993001,7.0112324 L3.9958842,7.0112324 L3.9958842,1.0518543 L2.0034153,1.0518543 L2.0034153,2.1123357 L1.005182,2.1123357 z")
                        },
                    };
                }
            }
        }

        #endregion FilterOperationDescription
    }
}
