/*
 * Selects how a live view is maintained: default, deferred or immediate.
 */
using System.Linq.Expressions;
namespace C1.LiveLinq.LiveViews
{
	public enum ViewMaintenanceMode
	{
		Default,
		Deferred,
		Immediate
	}
}
