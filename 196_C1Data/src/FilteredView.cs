using System.ComponentModel.Design;
using C1.Data.Internal;
using C1.Data.DataSource;

namespace C1.Data
{
    using System;
    using System.Linq.Expressions;
    using System.Windows.Data;
    using C1.Data.ClientViews;

    /// <summary>
    /// Represents a <see cref="ClientView{T}" /> that can be filtered by specifying a filter key.
    /// </summary>
    /// <typeparam name="T">the entity type of the view</typeparam>
    public class FilteredView<T> : ClientView<T>
    {
        internal new FilteredViewOp<T> RootOp
        {
            get { return (FilteredViewOp<T>)base.RootOp; }
        }

        /// <summary>
        /// The filter object with which the view should be populated.
        /// </summary>
        /// <remarks>Changing the value of <see cref="FilterKey" /> will automatically reload the view, if autoload is enabled.</remarks>
        public object FilterKey
        {
            get { return RootOp.FilterKey; }
            set
            {
                RootOp.FilterKey = value;
            }
        }

        /// <summary>
        /// Gets the type of the <see cref="FilterKey" />.
        /// </summary>
        public Type FilterKeyType
        {
            // The type is taken from the typed key selector, not the boxed one, so it reports the
            // real TKey.
            get { return RootOp._keySelector.Body.Type; }
        }

        /// <summary>
        /// Binds the <see cref="FilterKey" /> to the specified data binding.
        /// </summary>
        /// <param name="binding">the data binding</param>
        /// <returns>this instance</returns>
        public FilteredView<T> BindFilterKey(Binding binding)
        {
            // BindFilterKey returns false when the binding cannot be applied. The error message
            // uses Path, falling back to XPath, which may be null.
            if (!RootOp.BindFilterKey(binding))
            {
                string path = binding.Path != null ? binding.Path.Path : null;
                path = path ?? binding.XPath;
                throw new ArgumentException(EMData.FilteredView_ErrorInFilterKeyBindingPath.InvariantFormat(path));
            }

            return this;
        }

        /// <summary>
        /// Binds the <see cref="FilterKey" /> to the specified source and path.
        /// </summary>
        /// <param name="source">the source to bind to</param>
        /// <param name="path">the path to bind to</param>
        /// <returns>this instance</returns>
        public FilteredView<T> BindFilterKey(object source, string path)
        {
            Argument.NotNull(source, "source");
            // The path is not checked here. An invalid path surfaces through the ArgumentException
            // from the binding overload.
            return BindFilterKey(new Binding(path) { Source = source });
        }

        /// <summary>
        /// A constant that can be assigned to <see cref="FilterKey" /> to represent a view
        /// that is not filtered by a key.
        /// </summary>
        public static readonly object Unfiltered = FilteredViewOp<T>.Unfiltered;

        /// <summary>
        /// Gets or sets the predicate operator to use for the filter.
        /// </summary>
        public FilterOperator Operator
        {
            get { return RootOp.Operator; }
            set { RootOp.Operator = value; }
        }

        internal FilteredView(FilteredViewOp<T> op)
			: base(op)
		{}
    }
}
