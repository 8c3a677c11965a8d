using System;
using System.Text;
using C1.Framework;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	/// <summary>
	/// 入力される 1 文字に対するフィルタリングを規定します。
	/// </summary>
	[Serializable]
	internal class CharacterFilter
	{
		/// <summary>
		/// フィルタが適用される文字であるかを取得する値。既定値は <c>true</c>。
		/// </summary>
		private bool _include = true;
		/// <summary>
		/// フィルタをパスしなかった文字を自動で変換するかを取得する値。
		/// </summary>
		private bool _autoConvert = true;

		/// <summary>
		/// <see cref="CharacterFilter"/> クラスの初期化を行います。
		/// </summary>
		public CharacterFilter()
		{
		}

		/// <summary>
		/// フィルタが適用される文字であるかを取得または設定します。
		/// </summary>
		/// <value>
		/// フィルタが適用される文字である場合は <c>true</c>、フィルタが適用されない
		/// 文字である場合は <c>false</c>。
		/// </value>
		public bool Include
		{
			get
			{
				return this._include;
			}
			set
			{
				this._include = value;
			}
		}

		/// <summary>
		/// フィルタをパスしなかった文字を自動で変換するかを取得または設定します。
		/// フィルタをパスすることを期待しながらも、現在の入力値では
		/// フィルタをパスしない文字をどのように扱うかを指定する値です。<see langword="true"/>
		/// の場合は、フィルタをパスするように自動で変換します。<see langword="false"/>
		/// の場合は、フィルタをパスしない文字を入力したとみなし、フィルタで不正入力として
		/// 取り扱われます。
		/// </summary>
		/// <value>
		/// 自動で変換する場合は <c>true</c>、自動で変換しない場合は <c>false</c>。
		/// </value>
		public bool AutoConvert
		{
			get
			{
				return this._autoConvert;
			}
			set
			{
				this._autoConvert = value;
			}
		}

		/// <summary>
		/// 指定された文字が、フィルタをパスする文字かを確認します。
		/// </summary>
		/// <param name="c">型は文字。確認対象の文字。</param>
		/// <returns>指定された文字がフィルタをパスする場合は <c>true</c>、異なる場合は <c>false</c>。</returns>
		public bool IsValid(char c)
		{
			int length;
			return this.IsValid(c.ToString(), 0, out length);
		}

		/// <summary>
		/// 指定された文字列の指定された箇所から 1 文字以上を、フィルタをパスする文字（列）かを確認します。
		/// </summary>
		/// <param name="text">文字列。確認対象の文字列。</param>
		/// <param name="index">文字列の中の確認開始位置。</param>
		/// <param name="charLength">確認開始位置から確認して一致した文字の数を格納する変数。</param>
		/// <returns>文字列に含まれる指定位置以降から 1 文字以上がフィルタをパスする場合は <c>true</c>、それ以外の場合は <c>false</c>。</returns>
		/// <remarks>
		/// 派生クラスでオーバーライドした場合は、この基本クラスのメソッドは呼び出さず、
		/// 派生クラスの独自処理を行うよう実装してください。
		/// </remarks>
		public virtual bool IsValid(string text, int index, out int charLength)
		{
			// The base class passes nothing and reports one character consumed. Subclasses decide
			// what passes.
			charLength = 1;
			return false;
		}

		/// <summary>
		/// 指定された文字列の指定された箇所から 1 文字以上がフィルタをパスするかを確認し、確認した箇所の文字列をフィルタの要件に整形して返します。
		/// </summary>
		/// <param name="text">文字列。整形対象の文字列。</param>
		/// <param name="index">文字列の中の整形を行う開始位置。</param>
		/// <returns>型は文字列。指定された文字列の文字が、現在のフィルタをパスしない場合は空文字列。</returns>
		/// <remarks>
		///   <para>
		///   指定された文字列の指定位置から 1 文字以上がフィルタのパスに相当するかを確認します。
		///　現在の処理位置にある文字がフィルタをパスしない場合、<see cref="AutoConvert"/> プロパティが <c>true</c> の場合はフィルタをパスする形式に変換します。
		///   正常かどうかの結果ではなく、フィルタ処理が行われた文字列を返す点が <see cref="IsValid(char)"/> メソッドとは異なります。
		///   </para>
		///	  <para>
		///	  フィルタをパスする結果ではなかった場合は空の文字列を表す値を返し、<paramref name="index"/> は元の位置のままになります。
		///	  それ以外の場合、<see langword="ref"/> 引数 <paramref name="index"/> は処理結果の分の位置を進めるよう更新されます。
		///	  </para>
		/// </remarks>
		public string Check(string text, ref int index)
		{
			int charLength = 1;
			int backupIndex = index;

			// On an empty result the index is put back, so a rejected character leaves the
			// caller's position unchanged. The three-argument overload would have advanced it.
			string result = this.Check(text, ref index, out charLength);
			if (string.IsNullOrEmpty(result))
			{
				index = backupIndex;
				return result;
			}

			return result;
		}

		/// <summary>
		/// 指定された文字列の指定された箇所から 1 文字以上がフィルタをパスするかを確認し、確認した箇所の文字列をフィルタの要件に整形して返します。
		/// </summary>
		/// <param name="text">文字列。整形対象の文字列。</param>
		/// <param name="index">文字列の中の整形を行う開始位置。</param>
		/// <param name="charLength">整形処理されたと判断した文字列の文字数。フィルタと一致しない場合は 1。</param>
		/// <returns>型は文字列。指定された文字列の文字が、現在のフィルタをパスしない場合は空文字列。</returns>
		/// <remarks>
		///   <para>
		///   指定された文字列の指定位置から 1 文字以上がフィルタのパスに相当するかを確認します。
		///　現在の処理位置にある文字がフィルタをパスしない場合、<see cref="AutoConvert"/> プロパティが <c>true</c> の場合はフィルタをパスする形式に変換します。
		///   正常かどうかの結果ではなく、フィルタ処理が行われた文字列を返す点が <see cref="IsValid(char)"/> メソッドとは異なります。
		///   </para>
		///	  <para>
		///	  フィルタをパスする結果ではなかった場合は空の文字列を表す値を返します。
		///	  <see langword="ref"/> 引数 <paramref name="index"/> は処理結果の分の位置を進めるよう更新されます。
		///	  </para>
		/// </remarks>
		public string Check(string text, ref int index, out int charLength)
		{
			// Out-of-range or empty input still advances the index by one. A caller looping on
			// this overload therefore always makes progress.
			if (text == null || text.Length == 0 || index < 0 || index >= text.Length)
			{
				charLength = 1;
				index++;
				return string.Empty;
			}

			string result = string.Empty;
			charLength = 1;
			bool isValid = this.IsValid(text, index, out charLength);

			// Include = false inverts the filter: text passes when IsValid is false. The matched
			// span is copied as it stands.
			if (isValid && this.Include || !isValid && !this.Include)
			{
				result = text.Substring(index, charLength);
			}
			else if (this.AutoConvert)
			{
				// Convert may widen charLength, for example to 2 when a kana seed plus voicing
				// mark is consumed.
				result = this.Convert(text, index, ref charLength);
			}
			// The index must always move forward. A filter that reports length 0 would otherwise
			// stall the caller's loop.
			if (charLength == 0)
			{
				charLength = 1;
			}
			index += charLength;

			return result;
		}

		/// <summary>
		/// フィルタをパスするように変換処理を行います。
		/// </summary>
		/// <param name="text">文字列。整形対象の文字列。</param>
		/// <param name="index">文字列の中の整形を行う開始位置。</param>
		/// <param name="convertedCharacterNumber">整形処理が完了した文字数。初期値は 1。</param>
		/// <returns>型は文字。文字列の文字を整形した文字列。</returns>
		private string Convert(string text, int index, ref int convertedCharacterNumber)
		{
			bool isValid = false;

			bool isHandled;
			// PreConvert を呼び出す
			string converted = this.PreConvert(text, index, ref convertedCharacterNumber, out isHandled);
			// A null or empty result from PreConvert means no conversion. Control then falls
			// through to the isHandled check.
			if (!String.IsNullOrEmpty(converted))
			{
				// コンバートが正常に行われていることを確認
				for (int i = 0; i < converted.Length; i++)
				{
					int charLength = 1;
					// The converted text must pass as a whole. Each position is checked under the
					// same Include inversion as Check.
					isValid = this.Include ? this.IsValid(converted, i, out charLength) : !this.IsValid(converted, i, out charLength);
					if (!isValid)
					{
						break;
					}
					// Skips the extra characters of a multi-character match, for example 2 for a
					// surrogate pair.
					i += charLength - 1;
				}

				if (isValid)
				{
					// 正常にコンバートされた文字を返す
					return converted;
				}
			}

			// A handled PreConvert suppresses the fallback below, even when its result was empty
			// or failed validation.
			if (isHandled)
			{
				// コンバートが行われた結果だが、正常に行われなかった→空文字を返す
				return string.Empty;
			}

			// PreConvert でコンバートを行わなかった
			// その後、標準の値からコンバート処理を呼び出す

			ConvertedCharSet convertedCharSet = ConvertedCharSet.CreateConvertedCharSet(text, index);
			IConvertedCharSetEnumerator chars = convertedCharSet.GetEnumerator();
			while (chars.MoveNext())
			{
				string item = new string(chars.Current);
				for (int i = 0; i < item.Length; i++)
				{
					int charLength = 1;
					isValid = this.Include ? this.IsValid(item, i, out charLength) : !this.IsValid(item, i, out charLength);
					if (!isValid)
					{
						break;
					}
					i += charLength - 1;
				}

				if (isValid)
				{
					// The consumed count comes from the seed length, not the candidate length. A
					// two-character kana seed consumes 2 even if the chosen variant is one
					// character.
					convertedCharacterNumber = convertedCharSet.Seed.Length;
					return item;
				}
			}

			return string.Empty;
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
		public virtual string PreConvert(string text, int index, ref int convertedCharacterNumber, out bool isHandled)
		{
			// The default leaves isHandled false, so Convert always falls through to the
			// converted-character sets.
			isHandled = false;

			return string.Empty;
		}

		/// <summary>
		/// フィルタオブジェクトの集合から任意のフィルタを抽出して返却します。
		/// </summary>
		/// <typeparam name="T">フィルタのタイプを指定します。<see cref="CharacterFilter"/> クラスを継承している必要があります。</typeparam>
		/// <returns><see cref="CharacterFilter"/> インスタンスを格納するコレクション。</returns>
		/// <remarks>
		///	  このインスタンスが指定された型である場合は、このインスタンスを格納したコレクションを返します。
		///	</remarks>
		public virtual System.Collections.Generic.List<T> GetChildFilters<T>() where T : CharacterFilter
		{
			System.Collections.Generic.List<T> childFilters = new System.Collections.Generic.List<T>();
			// The base class returns only itself when it is of type T. Composite filters add their
			// children on top of this.
			if (this as T != null) childFilters.Add(this as T);
			return childFilters;
		}
	}
}
