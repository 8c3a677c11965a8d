using System;
using System.Text;
using C1.Framework;

namespace C1.Win.Input.GrapeCity.Text
{
	/// <summary>
	/// アルファベットから派生する文字のコレクションです。
	/// </summary>
	internal class AlphabetConvertedCharSet : ConvertedCharSet
	{
		#region フィールド
		/// <summary>
		/// Always holds a character that passed CharHelper.IsAlphabet, because the constructor
		/// throws otherwise. Full- or half-width, upper- or lower-case.
		/// </summary>
		private char _seed;
		#endregion

		#region 構築
		/// <summary>
		/// <see cref="AlphabetConvertedCharSet"/> クラスの初期化を行います。
		/// </summary>
		/// <param name="alphabetCharacter">アルファベットの種となる文字。<see cref="CharHelper.IsAlphabet(char)"/> メソッドの結果に一致していなければなりません。</param>
		/// <exception cref="ArgumentException">の値が、想定したアルファベットではない場合</exception>
		public AlphabetConvertedCharSet(char alphabetCharacter)
		{
			// The enumerator's case and width flips assume an alphabet seed, so anything else is
			// rejected here rather than producing odd variants later.
			if (!CharHelper.IsAlphabet(alphabetCharacter))
			{
				throw new ArgumentException(SR<Resources.Strings>.GetString("AlphabetConvertedCharSetEnumerator.AlphabetConvertedCharSet"));
			}

			this._seed = alphabetCharacter;
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 文字の種になる文字を取得します。
		/// </summary>
		/// <value>文字の種になる文字。</value>
		public override char[] Seed
		{
			get
			{
				// A fresh one-element array on every call, so callers may change it without
				// touching the seed. Its length, 1, is what CharacterFilter.Convert reports as
				// consumed.
				return new char[] { this._seed };
			}
		}

		/// <summary>
		/// 文字の集まりを識別するキーを取得します。
		/// </summary>
		/// <value>文字の集まりを識別するキー。</value>
		public override char Key
		{
			get
			{
				// 小文字の場合は大文字に変換してから全角にする
				char c = CharHelper.IsLower(this._seed) ? Char.ToUpper(this._seed, System.Globalization.CultureInfo.InvariantCulture) : this._seed;
				// Lower-casing first and then widening makes 'a', 'A', 'ａ' and 'Ａ' all share the
				// key 'Ａ', so every width and case variant of one letter maps to the same key.
				return CharHelper.IsFullWidth(c) ? c : CharHelper.ToFullWidth(c);
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// アルファベットから派生する文字のコレクションを反復処理する列挙子を返します。
		/// </summary>
		/// <returns>アルファベットから派生する文字のコレクションを反復処理する <see cref="AlphabetConvertedCharSet"/> 型の反復子。</returns>
		public override IConvertedCharSetEnumerator GetEnumerator()
		{
			return new AlphabetConvertedCharSet.AlphabetConvertedCharSetEnumerator(this);
		}
		#endregion

		#region 内部クラス
		/// <summary>
		/// Steps through a fixed sequence of variants: case flip, width flip, then case and width
		/// flip. The seed itself is never yielded.
		/// </summary>
		private class AlphabetConvertedCharSetEnumerator : IConvertedCharSetEnumerator
		{
			/// <summary>
			/// 現在の列挙オブジェクトが所有している <see cref="AlphabetConvertedCharSet"/> 型のオブジェクト。
			/// </summary>
			private AlphabetConvertedCharSet _owner;

			/// <summary>
			/// 現在の列挙処理が進む段階位置を取得または設定します。
			/// </summary>
			/// <value>現在の列挙処理が進む段階位置。</value>
			private Steps _step;

			/// <summary>
			/// <see cref="AlphabetConvertedCharSetEnumerator"/> クラスの初期化を行います。
			/// </summary>
			/// <param name="owner">アルファベットから派生する文字のコレクションを反復処理する列挙子を所有している <see cref="AlphabetConvertedCharSet"/> 型のオブジェクト。</param>
			/// <exception cref="ArgumentNullException">の値が <c>null</c> である場合</exception>
			public AlphabetConvertedCharSetEnumerator(AlphabetConvertedCharSet owner)
			{
				if (owner == null)
				{
					throw new ArgumentNullException("owner");
				}

				this._owner = owner;
			}

			/// <summary>
			/// 列挙オブジェクトの現在の要素を取得します。
			/// </summary>
			public char[] Current
			{
				get
				{
					// Returns null outside the three variant steps, so Current read before the
					// first MoveNext or after the last one gives null and not a stale variant.
					switch (this._step)
					{
						case Steps.Start:
						case Steps.End:
						default:
							return null;
						case Steps.LowerUpper:
							// For seed 'a' this yields 'A', and for 'Ａ' it yields 'ａ'. Width is
							// kept.
							return new char[] { CharHelper.IsLower(this._owner._seed) ? Char.ToUpper(this._owner._seed, System.Globalization.CultureInfo.InvariantCulture) : Char.ToLower(this._owner._seed, System.Globalization.CultureInfo.InvariantCulture) };
						case Steps.HalfFull:
							// For seed 'a' this yields 'ａ'. Case is kept.
							return new char[] { CharHelper.IsFullWidth(this._owner._seed) ? CharHelper.ToHalfWidth(this._owner._seed) : CharHelper.ToFullWidth(this._owner._seed) };
						case Steps.LowerUpperThenHalfFull:
						{
							// The case flip is applied before the width flip. For seed 'a' the
							// result is 'Ａ', and for 'ｂ' it is 'B'.
							char c = CharHelper.IsLower(this._owner._seed) ? Char.ToUpper(this._owner._seed, System.Globalization.CultureInfo.InvariantCulture) : Char.ToLower(this._owner._seed, System.Globalization.CultureInfo.InvariantCulture);
							return new char[] { CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : CharHelper.ToFullWidth(c) };
						}
					}
				}
			}

			/// <summary>
			/// 列挙オブジェクトをコレクションの先頭に戻します。
			/// </summary>
			public void Reset()
			{
				this._step = Steps.Start;
			}

			/// <summary>
			/// 列挙オブジェクトを反復子の次の要素へ進めます。
			/// </summary>
			/// <returns>列挙子が次の要素に正常に進んだ場合は <c>true</c>。列挙子がコレクションの終わりを超えた場合は <c>false</c>。</returns>
			public bool MoveNext()
			{
				// Relies on Steps being consecutive integers from Start to End. Inserting a step
				// means renumbering the enum and adding a case to Current.
				this._step++;
				if (this._step >= Steps.End)
				{
					// ここに到達すると、その後の MoveNext はできないため、
					// 以降の Current は常に null を返す必要がある
					this._step = Steps.End;

					return false;
				}

				return true;
			}

			#region 列挙型定義
			/// <summary>
			/// 列挙処理の段階位置を表します。
			/// </summary>
			private enum Steps
			{
				/// <summary>
				/// 列挙処理を始める前の段階位置。
				/// </summary>
				Start = 0,
				/// <summary>
				/// 小文字を大文字、大文字を小文字として変換された文字を列挙する段階位置。
				/// </summary>
				LowerUpper = 1,
				/// <summary>
				/// 全角を半角、半角を全角として変換された文字を列挙する段階位置。
				/// </summary>
				HalfFull = 2,
				/// <summary>
				/// 小文字を大文字、大文字を小文字として変換された文字を全角、半角として列挙する段階位置。
				/// </summary>
				LowerUpperThenHalfFull = 3,
				/// <summary>
				/// 列挙処理が完了した段階位置。
				/// </summary>
				End = 4,
			}
			#endregion
		}
		#endregion
	}
}
