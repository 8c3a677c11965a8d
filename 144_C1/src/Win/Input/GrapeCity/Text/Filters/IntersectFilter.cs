using System;
using C1.Framework;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	/// <summary>
	/// 入力される文字列に対する論理積フィルタリングを規定します。
	/// </summary>
	[Serializable]
	internal class IntersectFilter : CharacterFilter
	{
		/// <summary>
		/// フィルタオブジェクトの配列。
		/// </summary>
		private CharacterFilter[] _filters;

		/// <summary>
		/// <see cref="IntersectFilter"/> クラスの初期化を行います。
		/// </summary>
		/// <param name="filters">論理積で複合したフィルタオブジェクトの配列。</param>
		public IntersectFilter(CharacterFilter[] filters)
		{
			this._filters = filters;
		}

		/// <summary>
		/// 指定された文字列の指定された箇所から 1 文字以上がフィルタをパスするかを確認します。
		/// </summary>
		/// <param name="text">文字列。確認対象の文字列。</param>
		/// <param name="index">文字列の中の確認開始位置。</param>
		/// <param name="charLength">確認開始位置から確認して一致した文字の数を格納する変数。</param>
		/// <returns>文字列に含まれる指定位置以降から 1 文字以上がフィルタをパスする場合は <c>true</c>、それ以外の場合は <c>false</c>。</returns>
		public override bool IsValid(string text, int index, out int charLength)
		{
			// Starts at 1 and takes the maximum over the children, so the reported length is the
			// longest span any child matched.
			charLength = 1;

			if (this._filters == null || this._filters.Length == 0)
			{
				// With no children, this falls back to the base result: false and length 1.
				return base.IsValid(text, index, out charLength);
			}

			for (int i = 0; i < this._filters.Length; i++)
			{
				int maxLength;
				bool validity = this._filters[i].IsValid(text, index, out maxLength);
				charLength = System.Math.Max(charLength, maxLength);
				// Each child's own Include decides whether it wants a match or a non-match. The
				// first child that disagrees ends the check with false.
				if (validity != this._filters[i].Include)
				{
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// フィルタオブジェクトの集合から任意のフィルタを抽出して返却します。
		/// </summary>
		/// <typeparam name="T">フィルタのタイプを指定します。<see cref="CharacterFilter"/> クラスを継承している必要があります。</typeparam>
		/// <returns><see cref="CharacterFilter"/> インスタンスを格納するコレクション。</returns>
		/// <remarks>
		///	  このインスタンスに加えて、論理積で複合したすべてのフィルタオブジェクトから指定された型のフィルタを集めて返します。
		///	</remarks>
		public override System.Collections.Generic.List<T> GetChildFilters<T>()
		{
			// Includes this filter itself when it is of type T, followed by the matching
			// descendants of every child in array order.
			System.Collections.Generic.List<T> childFilters = base.GetChildFilters<T>();
			if (this._filters != null && this._filters.Length != 0)
			{
				for (int i = 0; i < this._filters.Length; i++)
				{
					childFilters.AddRange(this._filters[i].GetChildFilters<T>());
				}
			}
			return childFilters;
		}

    /// <summary>
    /// フィルタオブジェクトを基に整形した正しい書式文字列を設定します。
    /// </summary>
    /// <param name="text">テキスト。現在の編集処理位置を含んだ文字列。</param>
    /// <param name="index">整形を行う編集処理位置。</param>
    /// <param name="convertedCharacterNumber">整形が行われた文字数。</param>
    /// <param name="isHandled"><see cref="ConvertedCharSet"/> に記載された整形規則を呼び出すか、<see cref="CharacterFilter.PreConvert"/> の戻り値を使用するかを指定します。</param>
    /// <returns>型は文字列。フィルタオブジェクトに合致する文字列で、テキスト全体の長さ以下の値。</returns>
    public override string PreConvert(string text, int index, ref int convertedCharacterNumber, out bool isHandled)
		{
			// Only the TextFilterForUnicode6_0 children take part in conversion. Their formats are
			// merged into one filter built per call.
			string unicodeFormat = TextFilterForUnicode6_0.GetUnicode6Format(this.GetChildFilters<TextFilterForUnicode6_0>().ToArray());
			
			TextFilterForUnicode6_0 filter = new TextFilterForUnicode6_0();
			filter.Format = unicodeFormat;
			return filter.PreConvert(text, index, ref convertedCharacterNumber, out isHandled);
		}
	}
}
