namespace BELVIVAN.Data
{
    using System;
    using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;

    using C1.Data.DataSource;
    using C1.Data.Util;
    using C1.LiveLinq.Linq;
    using C1.LiveLinq.Listeners;
    using C1.LiveLinq.Utils;
    using BELVIVAN.Data.Entities;

	/// <summary>
	/// Provides data services to WPF grid controls (such as C1FlexGrid and C1DataGrid).
	/// </summary>
	public class ControlHandler : BaseControlHandler
    {
        private ScrollBar _scrollBar;

		#region Register handlers

		/// <summary>
		/// Registers control handler types.
		/// </summary>
		static ControlHandler()
        {
            // Handlers are registered by full type name, so the grid assemblies need not be
            // referenced.
            RegisterControlHandlerType("BELVIVAN.DataGrid.C1DataGrid", typeof(C1DataGridHandler));
			RegisterControlHandlerType("BELVIVAN.FlexGrid.C1FlexGrid", typeof(C1FlexGridHandler));
			RegisterControlHandlerType("System.Windows.Controls.DataGrid", typeof(DataGridHandler));
		}
		#endregion Register handlers

		#region Control

        internal new Control Control
		{
			get { return base.Control as Control; }
            set { base.Control = value; }
		}

		internal new ControlHandler TypedHandler
		{
			get { return base.TypedHandler as ControlHandler; }
            set { base.TypedHandler = value; }
        }

		/// <summary>
		/// Overrides GetDataSource to retrieve the value of the
		/// DataSource property that we define for this class or
		/// the value of the control's ItemsSource property.
		/// </summary>
		/// <returns>
		/// Reference to an object that implements the
		/// IC1DataSource interface.
		/// </returns>
		internal override IC1DataSource GetDataSource()
        {
            if (DataSource != null)
                return DataSource;

            if (Control != null)
            {
                // Uses dynamic because the supported grids share no base type that exposes
                // ItemsSource.
                if ((object)((dynamic)Control).ItemsSource is ClientCollectionView cv)
                {
                    var ds = cv.Owner.DataSourceOwner;
                    if (ds != null)
                        return ds;
                }
                // Sometimes, Control.ItemsSource becomes non-CV even within a CV CollectionChanged event. Instead of checking the current value,
                // just get the DataContext off the binding.
                try
                {
					FieldInfo fieldInfo = null;
					// Walks the base types because the static ItemsSourceProperty field may be
					// declared on a base class.
					for (var type = Control.GetType(); type != null; type = type.BaseType)
					{
						fieldInfo = type.GetField("ItemsSourceProperty", BindingFlags.Static | BindingFlags.Public);
						if (fieldInfo != null)
							break;
					}
					if (fieldInfo != null)
					{
						var dp = (DependencyProperty)fieldInfo.GetValue(null);
						var bExp = BindingOperations.GetBindingExpression(Control, dp);
						if (bExp != null)
						{
							// Returns null when the binding's data item is not an IC1DataSource.
							return bExp.DataItem as IC1DataSource;
						}
					}
                }
                catch
                {
					// DataContext was set wrong...
                    return null;
                }
            }

            return null;
        }
		#region AttachToControl

		/// <summary>
		/// Overrides AttachToControl to wire up to the ItemsSource
		/// of the associated control.
		/// </summary>
		/// <returns>An IDisposable instance that detaches monitoring when disposed.</returns>
		internal override IDisposable AttachToControl()
        {
			var attachment = base.AttachToControl();

            var ctl = Control;
            // RenvaLin has no ItemsSource.
            if (ctl == null || ctl.GetType().GetProperty("ItemsSource") == null)
                return Disposable.Empty;

            object curItemsSource = null;
            var onSourceChanged = _synced.MakeSynced(() =>
            {
                object itemsSource = ((dynamic)this.Control).ItemsSource;
                // A reference comparison keeps repeated Loaded and binding notifications from
                // taking the same source again.
                if (itemsSource == curItemsSource)
                    return;

                curItemsSource = itemsSource;
                this.TakeSourceFrom(itemsSource);
            });

            // when DataContext changes, control.BindingExpression == null
            // until some time after the Load event.
            RoutedEventHandler onControlLoaded = (e, o) => onSourceChanged();
            ctl.Loaded += onControlLoaded;

            var itemsSourceObserver = C1.BindingObserver.Subscribe(ctl, "ItemsSource", onSourceChanged);

			// Picks up the current source right away, before any Loaded or binding event fires.
			onSourceChanged();

			return AsDisposable(() =>
			{
				attachment.Dispose();

				_scrollBar = null;
				ctl.Loaded -= onControlLoaded;
				itemsSourceObserver.Dispose();
			});
		}
		#endregion AttachToControl

		internal virtual bool GetVisibleRows(ScrollBar verticalScrollBar, out int first, out int count)
		{
			first = count = -1;

			// Returns false and leaves -1 in both outputs when there is no typed handler.
			return TypedHandler?.GetVisibleRows(verticalScrollBar, out first, out count) == true;
		}

		/// <summary>
		/// Overrides GetVisibleRows to return the correct rows from the data source.
		/// </summary>
		/// <param name="first">Index of first visible row.</param>
		/// <param name="count">Number of visible rows.</param>
		/// <returns>True.</returns>
		internal override bool GetVisibleRows(out int first, out int count)
		{
			return GetVisibleRows(_scrollBar, out first, out count);
		}

		internal override IDisposable EnableVirtualMode()
		{
			var source = Source as ClientViewSource;
			// Checked on every event, so turning virtual mode off stops loading without unwiring
			// the handlers.
			Func<bool> isVirtualMode = () =>
				VirtualModeInternal && source.VirtualMode == VirtualModeKind.Offset;

			return OnFound<ScrollBar>(Control, sb => sb.Orientation == Orientation.Vertical, scrollBar =>
			{
				_scrollBar = scrollBar;
				LoadVisibleRows(0);

                Func<Thumb, bool> thumbPredicate = null;
                

                double prevScrollValue = -1;
				var loadVisible = new Action(() =>
				{
					if (!isVirtualMode()) return;

					int scrollDirection = 0;
					// The first scroll reports direction 0; after that the direction is -1, 0 or 1
					// from CompareTo.
					if (prevScrollValue >= 0)
						scrollDirection = _scrollBar.Value.CompareTo(prevScrollValue);
					prevScrollValue = _scrollBar.Value;
					LoadVisibleRows(scrollDirection);
				});

				Thumb thumb = null;
                DragCompletedEventHandler onDragCompleted = (s, e) =>
                {
                    if (!isVirtualMode()) return;
                    // load visible rows after user stops dragging thumb.
                    loadVisible();
                };
				var onScroll = new RoutedPropertyChangedEventHandler<double>((e, o) =>
				{
                    if(!isVirtualMode()) return;
                    
					// for some reason ControlUtil.FindDescedant() didn't find the control on the first pass.
					if (thumb == null)
					{
						thumb = ControlUtil.FindDescedant<Thumb>(scrollBar, thumbPredicate);
						if (thumb != null)
						{
							thumb.DragCompleted += onDragCompleted;
							// GC refused to collect FSDG after unloading control. had to detach event.
							thumb.Unloaded += (p, s) => thumb = null;
						}
					}

					// 165775 when drag thumb fast, datagrid should track thumb position and show data correctly,
					// and don't lag on processing data.
					if (thumb == null || !thumb.IsDragging)
					{
						loadVisible();
					}
				});
				scrollBar.ValueChanged += onScroll;

				var itemsReleasing = WireItemsReleasing();
				var controlHeightChanging = WireControlHeightChanging();

				return AsDisposable(() =>
				{
                    if (thumb != null)
                    {
                        thumb.DragCompleted -= onDragCompleted;
                    }
                    scrollBar.ValueChanged -= onScroll;
					controlHeightChanging.Dispose();
					itemsReleasing.Dispose();
				});
			});
		}

		IDisposable WireControlHeightChanging()
		{
			var ctl = Control;
			if(ctl == null)
				return Disposable.Empty;

			// A resize changes how many rows fit, so the visible rows are reloaded with no
			// direction.
			SizeChangedEventHandler handler = (sender, args) => LoadVisibleRows(0);
			ctl.SizeChanged += handler;
			
			return Disposable.Create(() => ctl.SizeChanged -= handler);
		}

		static IDisposable OnLoaded(FrameworkElement element, Func<IDisposable> func)
		{
			var subscription = Disposable.Empty;

			RoutedEventHandler onLoaded = null;
			onLoaded = (e, o) =>
			{
				subscription.Dispose();
				// The Loaded handler stays attached. Every Loaded disposes the previous
				// subscription and runs the search again.
				subscription = func() ?? Disposable.Empty;
			};
			element.Loaded += onLoaded;

			subscription = AsDisposable(() => element.Loaded -= onLoaded);

			return AsDisposable(() => subscription.Dispose());
		}

		static IDisposable OnFound<T>(FrameworkElement ancestor
			, Func<T, bool> predicate
			, Func<T, IDisposable> selector
		)
			where T: DependencyObject
		{
			if (predicate == null)
				predicate = _ => true;
			
			Func<IDisposable> onFound = () =>
			{
				var child = ControlUtil.FindDescedant(ancestor, predicate);
				if (child == null)
					return null;

				return selector(child);
			};
			// If the element is found now, nothing is wired to Loaded; otherwise the search is
			// retried on each Loaded.
			return onFound() ?? OnLoaded(ancestor, onFound);
		}

		#endregion AttachToControl

		#region DataSource

		/// <summary>
		/// Gets or sets the data source for the control.
		/// </summary>
		/// <remarks>
		/// This property is optional. If it is not set, then the
		/// associated control's ItemsSource property is used as
		/// the data source.
		/// </remarks>
		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource"
				, typeof(C1DataSource)
				, typeof(ControlHandler)
				, new PropertyMetadata(OnDataSourceChanged)
			);

        /// <summary>
        /// Gets or sets the data source for the control.
        /// Set this property only if you would like your control databound to the data source you set
        /// rather than to the control's ItemsSource property.
        /// </summary>
        /// <value>
        /// The <see cref="C1DataSource"/> the control is bound to.
        /// </value>
        public C1DataSource DataSource
		{
			get { return (C1DataSource)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var h = o as ControlHandler;
			// At design time a change of DataSource does not reattach the handler.
			if (h != null && !IsDesignTime)
				h.ReattachToControl();
		}

		#endregion DataSource
	}
}
