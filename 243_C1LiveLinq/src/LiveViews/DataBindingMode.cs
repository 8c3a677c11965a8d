using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Expressions;
using System.Linq.Expressions;
using C1.LiveLinq.Optimization.LogicalOperators;
using SmartAssembly.Attributes;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Optimization.PhysicalOperators;

namespace C1.LiveLinq.LiveViews
{
	/// <summary>
	/// Provides a hint on how Updater updates the view.
	/// </summary>
	public enum DataBindingMode
	{
		/// <summary>
		/// Default leaves the updater without a binding-framework hint.
		/// </summary>
		Default,
		WPF,
		WinForms
	}
}
