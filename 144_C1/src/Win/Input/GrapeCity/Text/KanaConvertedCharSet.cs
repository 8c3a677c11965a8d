/*
 * Builds the kana forms a single kana can be converted to: hiragana, full-width katakana and
 * half-width katakana, each with its small or large counterpart where one exists. The constructors
 * reduce the input to a one- or two-char seed. Key maps every form of the same kana to one large
 * hiragana char, so all of them share a key. GetEnumerator returns an enumerator that builds the
 * whole candidate list up front. CharacterFilter.Convert returns the first candidate its filter
 * accepts and uses Seed.Length as the number of input chars consumed.
 */
using System;
using System.Collections;
using System.Text;
using C1.Framework;

namespace C1.Win.Input.GrapeCity.Text
{
	/// <summary>
	/// 仮名から派生する文字のコレクションです。
	/// </summary>
	internal class KanaConvertedCharSet : ConvertedCharSet
	{
		/// <summary>
		/// 文字の種になる文字。
		/// </summary>
		/// <remarks>
		///   <para>
		///     1 文字の場合と 2 文字の場合があります。
		///   </para>
		/// </remarks>
		private char[] _seed;

		/// <summary>
		/// <see cref="KanaConvertedCharSet"/> クラスの初期化を行います。
		/// </summary>
		/// <param name="kanaCharacter">仮名の種となる文字。<see cref="CharHelper.IsHiragana(char)"/> または <see cref="CharHelper.IsKatakana(char)"/> のいずれかの戻り値が <c>true</c> でなければなりません。</param>
		/// <exception cref="ArgumentException">の値が、想定した仮名ではない場合</exception>
		public KanaConvertedCharSet(char kanaCharacter)
		{
			// Only the first char is checked. Initialize and the enumerator rely on it being
			// hiragana or katakana.
			if (!CharHelper.IsHiragana(kanaCharacter) && !CharHelper.IsKatakana(kanaCharacter))
			{
				throw new ArgumentException(SR<Resources.Strings>.GetString("KanaConvertedCharSetEnumerator.KanaConvertedCharSet"));
			}

			Initialize(new char[] { kanaCharacter });
		}

		/// <summary>
		/// <see cref="KanaConvertedCharSet"/> クラスの初期化を行います。
		/// </summary>
		/// <param name="kanaCharacter">仮名の種となる文字。<see cref="CharHelper.IsHiragana(char)"/> または <see cref="CharHelper.IsKatakana(char)"/> のいずれかの戻り値が <c>true</c> でなければなりません。</param>
		/// <param name="followedCharacter">指定された <paramref name="kanaCharacter"/> に続く文字。</param>
		/// <exception cref="ArgumentException">の値が、想定した仮名ではない場合</exception>
		public KanaConvertedCharSet(char kanaCharacter, char followedCharacter)
		{
			if (!CharHelper.IsHiragana(kanaCharacter) && !CharHelper.IsKatakana(kanaCharacter))
			{
				throw new ArgumentException(SR<Resources.Strings>.GetString("KanaConvertedCharSetEnumerator.KanaConvertedCharSet"));
			}

			// The following char is not validated. Initialize keeps it only when it combines with
			// a half-width katakana first char; otherwise it is dropped.
			Initialize(new char[] { kanaCharacter, followedCharacter });
		}

		/// <summary>
		/// <see cref="KanaConvertedCharSet"/> クラスの初期化を行います。
		/// </summary>
		/// <param name="characters">文字の種に使用する文字の配列。</param>
		/// <remarks>
		/// 渡されてきた文字配列が 2 文字からなり、1 文字目が半角カタカナで始まり、
		/// 結合文字「゛」が含まれる場合は、文字配列全体を使用し、それ以外の場合は
		/// 先頭 1 文字を使用します。
		///	</remarks>
		private void Initialize(char[] characters)
		{
			bool isCompositionCharacter = false;

			// Only a two-char input whose first char is half-width katakana can keep both chars.
			// The char returned by ToFullWidth is discarded; only its composition flag decides the
			// outcome.
			if (characters.Length == 2 && CharHelper.IsKatakana(characters[0]) && !CharHelper.IsFullWidth(characters[0]))
			{
				CharHelper.ToFullWidth(out isCompositionCharacter, characters);
			}

			if (isCompositionCharacter)
			{
				this._seed = characters;
			}
			else
			{
				// Every other case keeps just the first char, so Seed.Length is 1 and the
				// converter consumes one input char.
				this._seed = new char[] { characters[0] };
			}
		}

		#region プロパティ
		/// <summary>
		/// 文字の種になる文字を取得します。
		/// </summary>
		/// <value>文字の種になる文字。</value>
		public override char[] Seed
		{
			get
			{
				// A copy is returned so that callers cannot change the seed through the array.
				return (char[])this._seed.Clone();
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
				char c;

				// A half-width seed is converted as a whole array, so a seed holding a following
				// mark still yields one full-width char before the hiragana step.
				if (!CharHelper.IsFullWidth(this._seed[0]))
				{
					bool withComposition;
					// 半角カタカナの場合：まずカタカナ、ひらがなに変換
					c = CharHelper.ToFullWidth(out withComposition, this._seed);
					c = CharHelper.ToHiragana(c);
				}
				else
				{
					// 全角カタカナの場合：変換
					c = CharHelper.ToHiragana(this._seed[0]);
				}

				// Small kana are mapped to their large form, so the small and large versions of
				// one kana produce the same key.
				return CharHelper.IsLowerKana(c) ? CharHelper.ToUpperKana(c) : c;
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// 仮名から派生する文字のコレクションを反復処理する列挙子を返します。
		/// </summary>
		/// <returns>仮名から派生する文字のコレクションを反復処理する <see cref="KanaConvertedCharSet"/> 型の反復子。</returns>
		public override IConvertedCharSetEnumerator GetEnumerator()
		{
			return new KanaConvertedCharSet.KanaConvertedCharSetEnumerator(this);
		}
		#endregion

		#region 内部クラス
		/// <summary>
		/// 仮名から派生する文字のコレクションを反復処理する列挙子を提供します。
		/// </summary>
		private class KanaConvertedCharSetEnumerator : IConvertedCharSetEnumerator
		{
			#region フィールド
			/// <summary>
			/// All conversion candidates, built once in the constructor. Each entry holds one or
			/// two chars.
			/// </summary>
			private char[][] _items;
			private int _currentIndex;
			#endregion

			#region 内部
			/// <summary>
			/// ひらがな状態の items 配列に、ひらがな、ひらがな（小文字）、ひらがな（大文字）を追加する。
			/// </summary>
			/// <param name="c">追加する種となる文字。</param>
			/// <param name="items">追加先の ArrayList。</param>
			private void AddHiraganaItems(char c, ArrayList items)
			{
				// The char itself comes first, followed by at most one counterpart: the large form
				// for a small kana, or the small form for a large kana that has one.
				items.Add(new char[] { c });
				if (CharHelper.IsLowerKana(c))
				{
					items.Add(new char[] { CharHelper.ToUpperKana(c) });
				}
				else if (CharHelper.HasLowerKana(c))
				{
					items.Add(new char[] { CharHelper.ToLowerKana(c) });
				}
			}

			/// <summary>
			/// 全角カタカナ状態の items 配列に、全角カタカナ、全角カタカナ（小文字）、全角カタカナ（大文字）を追加する。
			/// </summary>
			/// <param name="c">追加する種となる文字。</param>
			/// <param name="items">追加先の ArrayList。</param>
			private void AddFullKatakana(char c, ArrayList items)
			{
				items.Add(new char[] { c });
				if (CharHelper.IsLowerKana(c))
				{
					items.Add(new char[] { CharHelper.ToUpperKana(c) });
				}
				else if (CharHelper.HasLowerKana(c))
				{
					items.Add(new char[] { CharHelper.ToLowerKana(c) });
				}
			}

			/// <summary>
			/// 半角カタカナ状態の items 配列に、半角カタカナ、半角カタカナ（小文字）、半角カタカナ（大文字）を追加する。
			/// </summary>
			/// <param name="chars">追加する種となる文字。</param>
			/// <param name="items">追加先の ArrayList。</param>
			private void AddHalfKatakana(char[] chars, ArrayList items)
			{
				// Cloned so that rewriting chars[0] below never alters the caller's array, which
				// can be the owner's _seed.
				chars = (char[])chars.Clone();

				// A separate clone is stored so the unchanged form survives after chars[0] is
				// rewritten and the array itself is added as the counterpart.
				items.Add(chars.Clone());
				if (CharHelper.IsLowerKana(chars[0]))
				{
					chars[0] = CharHelper.ToUpperKana(chars[0]);
					items.Add(chars);
				}
				else if (CharHelper.HasLowerKana(chars[0]))
				{
					chars[0] = CharHelper.ToLowerKana(chars[0]);
					items.Add(chars);
				}
			}
			#endregion

      #region 構築
      /// <summary>
      /// <see cref="KanaConvertedCharSetEnumerator"/> クラスの初期化を行います。
      /// </summary>
      /// <param name="owner">文字から派生する文字のコレクションを反復処理する列挙子を所有している <see cref="KanaConvertedCharSet"/> 型のオブジェクト。</param>
      /// <exception cref="ArgumentNullException">の値が <c>null</c> である場合</exception>
      public KanaConvertedCharSetEnumerator(KanaConvertedCharSet owner)
			{
				if (owner == null)
				{
					throw new ArgumentNullException("owner");
				}

				ArrayList items = new ArrayList();

				// The groups are ordered by the seed's own form, so the unconverted form is tried
				// before any conversion.
				if (CharHelper.IsHiragana(owner._seed[0]))
				{
					char hiragana = owner._seed[0];
					AddHiraganaItems(hiragana, items);

					char fullKatakana = CharHelper.ToKatakana(hiragana);
					AddFullKatakana(fullKatakana, items);

					AddHalfKatakana(CharHelper.ToHalfWidthEx(fullKatakana), items);
				}
				else
				{
					char fullKatakana;

					if (!CharHelper.IsFullWidth(owner._seed[0]))
					{
						// For a half-width seed, the whole seed, including a kept following mark,
						// is the first candidate.
						AddHalfKatakana(owner._seed, items);

						bool withComposition;
						fullKatakana = CharHelper.ToFullWidth(out withComposition, owner._seed);
						AddFullKatakana(fullKatakana, items);
						// For the half-width U plus voiced-mark seed, the hiragana candidate is
						// fixed to two chars: hiragana u and the separate voiced mark. No small or
						// large counterpart is added for it.
						if ((owner._seed.Length == 2) &&
							(owner._seed[0] == (char)0xFF73) &&     // 半角「ウ」
							(owner._seed[1] == (char)0xFF9E))       // 半角濁点
						{
							items.Add(new char[] { '\u3046', '\u309B' });	// ひらがな「う」 + 濁点「゛」
						}
						else
						{
							char hiragana = CharHelper.ToHiragana(fullKatakana);
							AddHiraganaItems(hiragana, items);
						}
					}
					else
					{
						fullKatakana = owner._seed[0];
						AddFullKatakana(fullKatakana, items);

						AddHalfKatakana(CharHelper.ToHalfWidthEx(fullKatakana), items);

						char hiragana = CharHelper.ToHiragana(fullKatakana);
						AddHiraganaItems(hiragana, items);
					}
				}

				this._items = (char[][])items.ToArray(typeof(char[]));

				// -1 keeps Current null until the first MoveNext.
				this._currentIndex = -1;
			}
			#endregion

			#region プロパティ
			/// <summary>
			/// 列挙オブジェクトの現在の要素を取得します。
			/// </summary>
			public char[] Current
			{
				get
				{
					// Returns null before the first MoveNext and after MoveNext has passed the
					// last entry.
					return (0 <= this._currentIndex && this._currentIndex < this._items.Length) ? this._items[this._currentIndex] : null;
				}
			}
			#endregion

			#region メソッド
			/// <summary>
			/// 列挙オブジェクトをコレクションの先頭に戻します。
			/// </summary>
			public void Reset()
			{
				this._currentIndex = -1;
			}

			/// <summary>
			/// 列挙オブジェクトを反復子の次の要素へ進めます。
			/// </summary>
			/// <returns>列挙子が次の要素に正常に進んだ場合は <c>true</c>。列挙子がコレクションの終わりを超えた場合は <c>false</c>。</returns>
			public bool MoveNext()
			{
				this._currentIndex++;

				// The index keeps growing on calls past the end, so Current stays null until
				// Reset.
				return (this._currentIndex < this._items.Length);
			}
			#endregion
		}
		#endregion
	}
}
