namespace C1.Win.Input.GrapeCity.Text
{
	/// <summary>
	/// 文字の状態を扱うクラスです。
	/// </summary>
	internal class CharacterEncoding
	{
		/// <summary>
		/// 全角の空白文字
		/// </summary>
		public const char DBCS_SPACE = (char)0x3000;
		/// <summary>
		/// 半角の空白文字
		/// </summary>
		public const char SBCS_SPACE = (char)0x0020;
		/// <summary>
		/// バックスラッシュ
		/// </summary>
		public const char SBCS_BACKSLASH = (char)0x005c;
		/// <summary>
		/// キャレット
		/// </summary>
		public const char SBCS_CARET = (char)0x005e;

		/// <summary>
		/// 水平タブ文字
		/// </summary>
		public const char HORIZONTALTAB = (char)0x0009;
		/// <summary>
		/// 改行文字（LF）
		/// </summary>
		public const char NEWLINE = (char)0x000a;
		/// <summary>
		/// 改行文字（CR）
		/// </summary>
		public const char CARRIAGERETURN = (char)0x000d;
	}
}
