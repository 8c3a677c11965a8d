/*
 * Accepts a character when any of its child filters accepts it, reporting the largest charLength
 * that any tried child gave. The constructor remembers the hiragana and full-width katakana
 * children, which change how U+30FC is judged when Include is false. GetChildFilters gathers the
 * descendants of every child.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	[Serializable]
	internal class UnionFilter : CharacterFilter
	{
		private CharacterFilter[] _filters;

		private const char SPECIALJPCHAR = '\u30FC';
		CharacterFilter _hiranagaFilter, _katakanaFilter;

		public UnionFilter(CharacterFilter[] filters)
		{
			_filters = filters;
			// When several children share a kana type, the last one is kept.
			if (filters != null)
			{
				foreach (CharacterFilter filter in filters)
				{
					if (filter is HiraganaFilter)
					{
						this._hiranagaFilter = filter;
					}
					else if (filter is FullWidthKatakanaFilter)
					{
						this._katakanaFilter = filter;
					}
				}
			}
		}

		public override bool IsValid(string text, int index, out int charLength)
		{
			charLength = 1;
			if (_filters == null || _filters.Length == 0)
			{
				return base.IsValid(text, index, out charLength);
			}
			int len;
			// Example: with Include false and both kana children present, U+30FC passes whatever
			// the other children say; with only one of them, it passes only if a non-kana child
			// accepts it.
			if (this.Include == true || (this._hiranagaFilter == null && this._katakanaFilter == null))
			{
				foreach (CharacterFilter filter in _filters)
				{
					bool valid = filter.IsValid(text, index, out len);
					charLength = Math.Max(charLength, len);
					if (valid)
					{
						return true;
					}
				}
			}
			else
			{
				char c = text[index];
				if (c == SPECIALJPCHAR)
				{
					bool valid = (this._hiranagaFilter != null && this._katakanaFilter != null);
					foreach (CharacterFilter filter in _filters)
					{
						if (filter == this._hiranagaFilter || filter == this._katakanaFilter)
						{
							continue;
						}
						bool result = filter.IsValid(text, index, out len);
						charLength = Math.Max(charLength, len);
						if (result)
						{
							valid = true;
							break;
						}
					}
					return valid;
				}
				foreach (CharacterFilter filter in _filters)
				{
					bool valid = filter.IsValid(text, index, out len);
					charLength = Math.Max(charLength, len);
					if (valid)
					{
						return true;
					}
				}
			}
			// Reached when no child accepted; the base result and its charLength replace the
			// values gathered above.
			return base.IsValid(text, index, out charLength);
		}

		public override List<T> GetChildFilters<T>()
		{
			List<T> results = base.GetChildFilters<T>();

			if (_filters != null && _filters.Length > 0)
			{
				for (int index = 0; index < _filters.Length; index++)
				{
					results.AddRange(_filters[index].GetChildFilters<T>());
				}
			}
			return results;
		}
	}
}
