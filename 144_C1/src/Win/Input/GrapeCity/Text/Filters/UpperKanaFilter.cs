/*
 * Accepts a single character, with length 1, when CharHelper.IsUpperKana says so; every other
 * character is decided by the CharacterFilter base.
 */
using System;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	#region UpperKanaFilter
	[Serializable]
	internal class UpperKanaFilter : CharacterFilter
	{
		public UpperKanaFilter()
		{
		}
		public override bool IsValid(string text, int index, out int charLength)
		{
			char ch = text[index];
			if (CharHelper.IsUpperKana(ch))
			{
				charLength = 1;
				return true;
			}
			else
				return base.IsValid(text, index, out charLength);
		}
	}

	#endregion
}
