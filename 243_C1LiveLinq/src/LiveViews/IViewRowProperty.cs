/*
 * Describes a view row property: its ordinal, item property, read-only state, updater property and
 * immediate-update flag, plus a clone with a chosen read-only state.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace C1.LiveLinq.LiveViews
{
	internal interface IViewRowProperty
	{
		int Ordinal { get; set; }
		PropertyDescriptor ItemProperty { get; }
		bool IsReadOnly { get; }
		UpdaterProperty UpdaterProperty { get; }
		bool ImmediateUpdate { get; set; }

		IViewRowProperty Clone(bool readOnly);
	}
}
