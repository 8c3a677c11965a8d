using System;
using System.Collections;
using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Defines indexed access collection to
	/// <see cref="InputStyle"/> <see cref="bool"/> flags.
	/// </summary>
	public class StyleFlagSet
	{
		private static string[] _flagNames;
		private static int _count;
		static StyleFlagSet()
		{
			_flagNames = Enum.GetNames(typeof(StyleFlag));
			_count = _flagNames.Length;
		}
		private static bool TryParseFlagName(string flagName, out int styleFlagIndex)
		{
			if (!string.IsNullOrEmpty(flagName))
			{
				for (int i = 1; i < _count; i++)
				{
					if (flagName.Equals(_flagNames[i], StringComparison.OrdinalIgnoreCase))
					{
						styleFlagIndex = i;
						return true;
					}
				}
			}
			styleFlagIndex = 0;
			return false;
		}

		private InputStyle _inputStyle;
		private BitArray _flags;

		internal StyleFlagSet(InputStyle inputStyle)
		{
			_inputStyle = inputStyle;
			_flags = new BitArray(_count, false);
		}

		/// <summary>
		/// Access flag state by indexer.
		/// </summary>
		/// <param name="styleFlag">A well-known value flag to be retrieved or altered.</param>
		/// <returns>A <see cref="bool"/> instance of the corresponding flag state.</returns>
		public bool this[StyleFlag styleFlag]
		{
			get
			{
				return _flags[(int)styleFlag];
			}
			set
			{
				int index = (int)styleFlag;
				// Index 0 is never set and always reads false.
				if (_flags[index] != value && index > 0)
				{
					_flags[index] = value;
					_inputStyle.NotifyStyleChanged();
				}
			}
		}

		/// <summary>
		/// All flags are reset silently, without notifying the owning style.
		/// </summary>
		internal void Clear()
		{
			_flags.SetAll(false);
		}
	}
}
