using System;
using System.Collections;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Provides the definition for a relational dataset.
	/// </summary>
	public class RelationSet
	{
		/// <summary>
		/// Holds IRelation entries in insertion order; duplicates are allowed and are kept.
		/// </summary>
		private IList _relations = new ArrayList();

		/// <summary>
		/// Returns a list containing all the relations.
		/// </summary>
		protected IList Relations
		{
			get
			{
				return _relations;
			}
		}

		/// <summary>
		/// Adds a relation.
		/// </summary>
		/// <param name="relation">The relationship to be added.</param>
		public void Add(IRelation relation)
		{
			Relations.Add(relation);
		}

		/// <summary>
		/// Removes a relation.
		/// </summary>
		/// <param name="relation">The relation you want to remove.</param>
		public void Remove(IRelation relation)
		{
			Relations.Remove(relation);
		}

		/// <summary>
		/// Gets the lists of all relations by a starting point of the relation.
		/// </summary>
		/// <param name="starts">An Object array containing Starting points of a relation.</param>
		/// <returns>A list of <see cref="Object"/>s, all of that as the end of the relation.</returns>
		public object[] To(object[] starts)
		{
			// Null or empty input yields an empty array, never null.
			if (starts == null || starts.Length == 0)
			{
				return new object[0];
			}
			ArrayList ret = new ArrayList();
			for (int i = 0 ; i < starts.Length ; i++)
			{
				for (int j = 0 ; j < Relations.Count ; j++)
				{
					// Entries that are not IRelation are skipped silently.
					IRelation relation = Relations[j] as IRelation;
					if (relation != null)
					{
						if (relation.Direction == RelationDirections.Normal || relation.Direction == RelationDirections.Bidirectional)
						{
							// Nodes are compared by reference, not Equals; duplicates are dropped
							// so each end appears once, in first-found order.
							if (relation.Start == starts[i] && !ret.Contains(relation.End))
							{
								ret.Add(relation.End);
							}
						}
						if (relation.Direction == RelationDirections.Reverse || relation.Direction == RelationDirections.Bidirectional)
						{
							// Reverse and bidirectional relations can also be walked backwards
							// from End to Start.
							if (relation.End == starts[i] && !ret.Contains(relation.Start))
							{
								ret.Add(relation.Start);
							}
						}
					}
				}
			}
			return ret.ToArray();
		}

		/// <summary>
		/// Gets the lists of all relation by a ending point of the relation.
		/// </summary>
		/// <param name="ends">An Object array containing Ending points of a relation.</param>
		/// <returns>A list of <see cref="Object"/>s, all of that as the start of the relation.</returns>
		public object[] Form(object[] ends)
		{
			if (ends == null || ends.Length == 0)
			{
				return new object[0];
			}
			ArrayList ret = new ArrayList();
			for (int i = 0 ; i < ends.Length ; i++)
			{
				for (int j = 0 ; j < Relations.Count ; j++)
				{
					IRelation relation = Relations[j] as IRelation;
					if (relation != null)
					{
						// Mirrors To: a reverse relation read from its start reaches its end.
						if (relation.Direction == RelationDirections.Reverse || relation.Direction == RelationDirections.Bidirectional)
						{
							if (relation.Start == ends[i] && !ret.Contains(relation.End))
							{
								ret.Add(relation.End);
							}
						}
						if (relation.Direction == RelationDirections.Normal || relation.Direction == RelationDirections.Bidirectional)
						{
							// A normal relation whose end is given yields its start.
							if (relation.End == ends[i] && !ret.Contains(relation.Start))
							{
								ret.Add(relation.Start);
							}
						}
					}
				}
			}
			return ret.ToArray();
		}
	}
}
