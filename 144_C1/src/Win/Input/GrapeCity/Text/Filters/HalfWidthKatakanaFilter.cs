using System;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	/// <summary>
	/// 入力される 1 文字に対する半角カタカナフィルタリングを規定します。
	/// </summary>
	[Serializable()]
	internal class HalfWidthKatakanaFilter : CharacterFilter
	{
		/// <summary>
		/// <see cref="HalfWidthKatakanaFilter"/> クラスの初期化を行います。
		/// </summary>
		public HalfWidthKatakanaFilter()
		{
		}

		/// <summary>
		/// 指定された文字列の指定された箇所から 1 文字以上が半角カタカナ文字かを確認します。
		/// </summary>
		/// <param name="text">文字列。確認対象の文字列。</param>
		/// <param name="index">文字列の中の確認開始位置。</param>
		/// <param name="charLength">確認開始位置から確認して一致した文字の数を格納する変数。</param>
		/// <returns>文字列に含まれる指定位置以降から 1 文字以上が半角カタカナ文字の場合は <c>true</c>、それ以外の場合は <c>false</c>。</returns>
		public override bool IsValid(string text, int index, out int charLength)
		{
			// The character must be half-width and katakana, so full-width katakana fail.
			if (!CharHelper.IsFullWidth(text[index]) && CharHelper.IsKatakana(text[index]))
			{
				charLength = 1;
				return true;
			}

			// The base fallback returns false with length 1.
			return base.IsValid(text, index, out charLength);
		}
	}
}
