/*
 * Attribute for properties and events that carries an optional map name, set through the internal
 * constructor or setter and readable by any caller.
 */
using System;

namespace C1.Win.Command
{
	/// <exclude/>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Event)]
	internal class MapAttribute : Attribute
	{
		///<exclude/>
		internal MapAttribute()
		{
		}
		///<exclude/>
		internal MapAttribute(string map)
		{
			MapName = map;
		}

		///<exclude/>
		public string MapName { get; internal set; }
	}
}
