using System;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Provides a relation between two nodes.
	/// </summary>
	public class Relation : IRelation
	{
		private object _start;
		private object _end;
		private RelationDirections _direction;

		/// <summary>
		/// Initializes a new instance of the Relation class.
		/// </summary>
		/// <param name="start">An Object that to represent the node to relate from.</param>
		/// <param name="end">An Object that to represent the node to relate to.</param>
		public Relation(object start, object end) : this(start, end, RelationDirections.Normal)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Relation class.
		/// </summary>
		/// <param name="start">An Object that to represent the node to relate from.</param>
		/// <param name="end">An Object that to represent the node to relate to.</param>
		/// <param name="direction">A RelationDirection enumeration value that indicates the direction of the relation.</param>
		public Relation(object start, object end, RelationDirections direction)
		{
			// No null checks: either node may be null, and null only matches a null lookup.
			_start = start;
			_end = end;
			// Defaults to Normal in the two-argument constructor, which To follows from start to
			// end only.
			_direction = direction;
		}

		/// <summary>
		/// Gets the reference of starting point of the relation.
		/// </summary>
		public object Start
		{
			get
			{
				return _start;
			}
		}

		/// <summary>
		/// Gets the reference of ending point of the relation.
		/// </summary>
		public object End
		{
			get
			{
				return _end;
			}
		}

		/// <summary>
		/// Gets the direction of the relation.
		/// </summary>
		public RelationDirections Direction
		{
			get
			{
				return _direction;
			}
		}
	}
}
