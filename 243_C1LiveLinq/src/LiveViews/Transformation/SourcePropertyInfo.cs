/*
 * Records an updater property together with a parameter ordinal, exposing the property's path and
 * a settable IsUpdateTarget flag; the collection pairs such records with lambda parameter
 * expressions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace C1.LiveLinq.LiveViews.Transformation
{
	internal class SourcePropertyInfo
	{
		public readonly UpdaterProperty Property;

		public PropertyPath Path
		{
			get { return Property.Path; }
		}

        public bool IsUpdateTarget;

		public readonly int ParameterOrdinal;

		public SourcePropertyInfo(PropertyPath path, int parameterOrdinal) :
			this(new UpdaterProperty(path), parameterOrdinal)
		{
		}

		public SourcePropertyInfo(UpdaterProperty property, int parameterOrdinal)
		{
			Property = property;
			ParameterOrdinal = parameterOrdinal;
		}

		public override string ToString()
		{
			return Path.ToString();
		}
	}

	internal class SourcePropertyInfoCollection : Collection<SourcePropertyInfo>
	{
		public readonly ParameterExpression[] Parameters;

		/// <summary>
		/// The base constructor wraps the given list rather than copying it, so changes made
		/// through either are seen by both.
		/// </summary>
		public SourcePropertyInfoCollection(IList<SourcePropertyInfo> list, ParameterExpression[] parameters) : base(list)
		{
			Parameters = parameters;
		}
	}
}
