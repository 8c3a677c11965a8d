/*
 * Declares initialization from an array of updater properties.
 */
using System.Linq.Expressions;

namespace C1.LiveLinq.LiveViews
{
	internal interface IUpdaterPropertyInitializer
	{
		void Init(UpdaterProperty[] properties);
	}
}
