using System.Linq.Expressions;
using C1.LiveLinq.LiveViews.Aggregation;
using C1.LiveLinq.LiveViews.In;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
    /// <summary>
    /// Represents a LiveView which can be used to Extract Outputs from Queries that contain aggregation.
    /// This type is reserved for internal use.
    /// </summary>
    public class AggregationView<TSource, TResult> : View<TResult>, IAggregationView, INotifyPropertyChanged
	{
		/// <summary>
		/// Every change of the root operation raises a PropertyChanged for "Value", reusing one
		/// event-args instance.
		/// </summary>
		internal AggregationView(AggregationViewImpl<TSource, TResult> impl)
			: base(impl)
		{
            var valueChanged = new PropertyChangedEventArgs("Value");
			_changeHandlers = new ChangeHandlerRef<RowChange<TResult>>
			{
				Changed = (s, e) => _propertyChanged(this, valueChanged)
			};
			RootOp.ChangeEvents.Add(_changeHandlers);
		}

		private ChangeHandlerRef<RowChange<TResult>> _changeHandlers;

		/// <summary>
		/// Gets the value of the view.
		/// </summary>
		public TResult Value { get { return ((AggregationViewImpl<TSource, TResult>)RootOp).Value; } }

		object IAggregationView.Value { get { return Value; } }
		
        /// <summary>
        /// Gets the safe value of the view.
        /// </summary>
		[DoNotPrune, DoNotObfuscate]
		internal TResult GetValueSafe()
		{
			// Passes false to the implementation's GetValue, unlike the public Value property.
			return ((AggregationViewImpl<TSource, TResult>)RootOp).GetValue(false);
		}
	}
}
