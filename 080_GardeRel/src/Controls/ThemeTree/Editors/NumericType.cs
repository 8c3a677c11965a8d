/*
 * Lists four numeric kinds: decimal, double, float and integer values.
 */
using GardeRel.Controls.ThemeTree.Editors;
using SmartAssembly.Attributes;
using System;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public enum NumericType
	{
		Decimal,
		Double,
		Float,
		Integer,
	}
}
