using System;
using System.Globalization;
using C1.Framework;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	/// <summary>
	/// 設定文字列が示す値の型に対するフィルタリングを規定します。
	/// </summary>
	internal class CharMaskTextFilter : TextCompositeFilter2012
	{
		#region コンストラクタ

		/// <summary>
		/// <see cref="CharMaskTextFilter"/> クラスの初期化を行います。
		/// </summary>
		public CharMaskTextFilter()
			: base()
		{
		}

		#endregion // コンストラクタ


		#region オーバーライド

		/// <summary>
		/// <see cref="TextFilter"/> 型の文字に使用できるかを示す値を取得します。
		/// </summary>
		/// <param name="text">型は文字列。確認対象の文字列。</param>
		/// <param name="index">文字列の中の確認開始位置。</param>
		/// <param name="charLength">確認開始位置から確認して一致した文字の数を格納する変数。</param>
		/// <returns><see cref="TextFilter"/> 型の文字に使用できる場合は <c>true</c>。それ以外の場合は <c>false</c>。</returns>
		/// <remarks>
		///	  サロゲートペア文字はすべて定義されていないのでサロゲートペア文字に遭遇した場合は 
		///	  認識できない文字として判断してしまう。サロゲートペア文字の一文字目ではなく、
		///	  サロゲートペア文字を構成している複数文字でメソッドを呼び出した場合は
		///	  ここに来てしまい、文字数として 2 の値を返してしまう。
		///	  その問題を解決するためにサロゲートペア文字かどうか調べてサロゲートペア文字が
		///	  含まれていたら、「正しいフィルタで認識できない文字」と判断する。
		///	  詳しくはここ http://msdn.microsoft.com/ja-jp/library/ms228362.aspx を参照。
		///	</remarks>
		public override bool IsValid(string text, int index, out int charLength)
		{
			// 1 文字を取り出して、サロゲートペア文字かどうか確認する。
			charLength = StringInfo.GetNextTextElement(text, index).Length;
			if (charLength != 1)
			{
				return false;
			}
			return base.IsValid(text, index, out charLength);
		}

		/// <summary>
		/// フィルタをパスするように事前に変換処理を行います。
		/// </summary>
		/// <param name="text">文字列。整形対象の文字列。</param>
		/// <param name="index">文字列の中の整形を行う開始位置。</param>
		/// <param name="convertedCharacterNumber">整形処理が完了した文字数。初期値は 1。</param>
		/// <param name="isHandled"><see cref="ConvertedCharSet"/> の標準処理に任せるのか、このメソッドの戻り値を返却すれば完了するのかを表す値。</param>
		/// <returns>
		/// 型は文字列。コンバート可能だった場合は変換後の文字を返却。コンバートされなかった場合は空文字列または <c>null</c>。
		/// </returns>
		public override string PreConvert(string text, int index, ref int convertedCharacterNumber, out bool isHandled)
		{
			// 1 文字を取り出して、サロゲートペア文字かどうか確認する。
			convertedCharacterNumber = StringInfo.GetNextTextElement(text, index).Length;
			if (convertedCharacterNumber != 1)
			{
				// サロゲートペア文字だったら基本クラスの PreConvert では処理しない。
				// サロゲートペア文字はコンバートさせない。
				isHandled = true;
				return string.Empty;
			}

			return base.PreConvert(text, index, ref convertedCharacterNumber, out isHandled);
		}

		/// <summary>
		/// 書式文字列を解析してフィルタ条件にします。
		/// </summary>
		/// <param name="format">解析する書式文字列。</param>
		protected override void ParseFormat(string format)
		{
			if (format != null)
			{
				// 全角の Ｔ, Ｖ は書式文字として使用できない
				if (format.IndexOf('Ｔ') != -1 || format.IndexOf('Ｖ') != -1)
				{
					throw new ArgumentException(SR<Resources.Strings>.GetString("Exception.TextFilter.Format.Invalid"));
				}
			}

			base.ParseFormat(format);
		}
		#endregion // オーバーライド
	}
}
