/*
 * Abstract operator that tests an object against a target, with a display name and a node name.
 */
using System;
using System.ComponentModel;

namespace C1.Win.GanttView
{
	[TypeConverter(typeof(BaseTestOperatorConverter))]
	public abstract class BaseTestOperator
	{
		public abstract bool PerformOperation(Object obj, Object target);

		public abstract string Name { get; }

		internal abstract string NodeName { get; }
	}
}
