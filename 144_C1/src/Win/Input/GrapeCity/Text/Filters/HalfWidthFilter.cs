using System;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	/// <summary>
	/// 入力される 1 文字に対する半角フィルタリングを規定します。
	/// </summary>
	[Serializable()]
	internal class HalfWidthFilter : CharacterFilter
	{
		/// <summary>
		/// <see cref="HalfWidthFilter"/> クラスの初期化を行います。
		/// </summary>
		public HalfWidthFilter()
		{
		}

		/// <summary>
		/// 指定された文字列の指定された箇所から 1 文字以上が半角文字かを確認します。
		/// </summary>
		/// <param name="text">文字列。確認対象の文字列。</param>
		/// <param name="index">文字列の中の確認開始位置。</param>
		/// <param name="charLength">確認開始位置から確認して一致した文字の数を格納する変数。</param>
		/// <returns>文字列に含まれる指定位置以降から 1 文字以上が半角文字の場合は <c>true</c>、それ以外の場合は <c>false</c>。</returns>
		public override bool IsValid(string text, int index, out int charLength)
		{
			// Any non-full-width character passes, including control characters.
			if (!CharHelper.IsFullWidth(text[index]))
			{
				charLength = 1;
				return true;
			}

			// The base fallback returns false with length 1.
			return base.IsValid(text, index, out charLength);
		}
	}
}
