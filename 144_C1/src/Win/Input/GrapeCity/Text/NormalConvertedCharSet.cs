using System;

namespace C1.Win.Input.GrapeCity.Text
{
	/// <summary>
	/// アルファベット、数字、記号から派生する文字のコレクションです。
	/// </summary>
	internal class NormalConvertedCharSet : ConvertedCharSet
	{
		#region フィールド
		/// <summary>
		/// Any character is accepted. Unlike the alphabet and kana sets, the constructor does no
		/// validation.
		/// </summary>
		private char _seed;
		#endregion

		#region 構築
		/// <summary>
		/// <see cref="NormalConvertedCharSet"/> クラスの初期化を行います。
		/// </summary>
		/// <param name="character">アルファベット、数字、記号の種になる文字。</param>
		public NormalConvertedCharSet(char character)
		{
			this._seed = character;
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
				// A single-element array, so Convert reports 1 character as consumed for this set.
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
				// Full- and half-width forms of one character share the full-width key. For
				// example, '1' and '１' both map to '１'.
				return CharHelper.IsFullWidth(this._seed) ? this._seed : CharHelper.ToFullWidth(this._seed);
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// アルファベット、数字、記号から派生する文字のコレクションを反復処理する列挙子を返します。
		/// </summary>
		/// <returns>アルファベット、数字、記号から派生する文字のコレクションを反復処理する <see cref="NormalConvertedCharSet"/> 型の反復子。</returns>
		public override IConvertedCharSetEnumerator GetEnumerator()
		{
			return new NormalConvertedCharSetEnumerator(this);
		}
		#endregion

		#region 内部クラス
		/// <summary>
		/// Yields exactly one variant, the width flip of the seed. There is no case flip, even for
		/// letters.
		/// </summary>
		private class NormalConvertedCharSetEnumerator : IConvertedCharSetEnumerator
		{
			/// <summary>
			/// 現在の列挙オブジェクトが所有している <see cref="NormalConvertedCharSet"/> 型のオブジェクト。
			/// </summary>
			private NormalConvertedCharSet _owner;

			/// <summary>
			/// 現在の列挙処理が進む段階位置を取得または設定します。
			/// </summary>
			/// <value>現在の列挙処理が進む段階位置。</value>
			private Steps _step;

			/// <summary>
			/// <see cref="NormalConvertedCharSetEnumerator"/> クラスの初期化を行います。
			/// </summary>
			/// <param name="owner">アルファベット、数字、記号から派生する文字のコレクションを反復処理する列挙子を所有している <see cref="NormalConvertedCharSet"/> 型のオブジェクト。</param>
			/// <exception cref="ArgumentNullException">の値が <c>null</c> である場合</exception>
			public NormalConvertedCharSetEnumerator(NormalConvertedCharSet owner)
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
					// Only HalfFull yields a value. Start, End and any out-of-range value give
					// null.
					switch (this._step)
					{
						case Steps.Start:
						case Steps.End:
						default:
							return null;
						case Steps.HalfFull:
							// For seed '1' this yields '１', and for '１' it yields '1'.
							return new char[] { CharHelper.IsFullWidth(this._owner._seed) ? CharHelper.ToHalfWidth(this._owner._seed) : CharHelper.ToFullWidth(this._owner._seed) };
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
				// With End = 2, MoveNext returns true once and then false, pinning the step at
				// End.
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
				/// 全角を半角、半角を全角として変換された文字を列挙する段階位置。
				/// </summary>
				HalfFull = 1,
				/// <summary>
				/// 列挙処理が完了した段階位置。
				/// </summary>
				End = 2,
			}
			#endregion
		}
		#endregion
	}
}
