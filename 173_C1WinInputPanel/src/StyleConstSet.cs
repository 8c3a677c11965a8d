using System;
using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Defines indexed access collection to
	/// <see cref="InputStyle"/> constants.
	/// </summary>
	public class StyleConstSet
	{
		private static string[] _constNames;
		private static int _count;
		static StyleConstSet()
		{
			_constNames = Enum.GetNames(typeof(StyleConst));
			_count = _constNames.Length;
		}
		private static bool TryParseConstName(string constName, out int styleConstIndex)
		{
			if (!string.IsNullOrEmpty(constName))
			{
				for (int i = 1; i < _count; i++)
				{
					if (constName.Equals(_constNames[i], StringComparison.OrdinalIgnoreCase))
					{
						styleConstIndex = i;
						return true;
					}
				}
			}
			styleConstIndex = 0;
			return false;
		}

		private InputStyle _inputStyle;
		private int[] _constants;

		internal StyleConstSet(InputStyle inputStyle)
		{
			_inputStyle = inputStyle;
			_constants = new int[_count];
		}

		/// <summary>
		/// Access constant by indexer.
		/// </summary>
		/// <param name="styleConst">A well-known value constant to be retrieved or altered.</param>
		/// <returns>An integer value of the corresponding constant.</returns>
		public int this[StyleConst styleConst]
		{
			get
			{
				return _constants[(int)styleConst];
			}
			set
			{
				int index = (int)styleConst;
				// Negative values are clamped to zero, so a stored constant is never negative. For
				// example, setting -5 stores 0.
				if (value < 0)
				{
					value = 0;
				}
				// Writes to index 0 are ignored. A clamped value equal to the current one raises
				// no change notification.
				if (_constants[index] != value && index > 0)
				{
					_constants[index] = value;
					_inputStyle.NotifyStyleChanged();
				}
			}
		}

		/// <summary>
		/// Clear raises no notification; the owning style is expected to handle refresh.
		/// </summary>
		internal void Clear()
		{
			Array.Clear(_constants, 0, _count);
		}
	}
}
