/*
 * Builds the button strip for each rule: a delete glyph beside a column that holds the up and down
 * glyphs, aligned to the top. The three glyphs are exposed as styled buttons and restyled together
 * through ApplyStyle.
 */
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
	/// <summary>
	/// 表示在按鈕面板上顯示的一個或多個按鈕。
	/// </summary>
	internal class RuleButtonsElement : RowPanel, IStyledElement
	{
		private class Glyph : GlyphElement
		{
			public Glyph(C1Icon icon) : base(icon, ButtonType.Default) 
			{
			}
			
			/// <summary>
			/// Glyphs take their base look from the theme's Rules.Glyph style, and a null theme
			/// yields null.
			/// </summary>
			protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
			{
				return theme?.Rules.Glyph;
			}
		}

		public RuleButtonsElement()
		{
			// The delete icon is built at size 24 and the arrows at size 16.
			Delete = new Glyph(ImageHolder.Instance.Delete.ToC1Icon(24)) { Name = "Delete", ToolTipText = Strings.ToolTip.DeleteButton };
			Up = new Glyph(ImageHolder.Instance.Up.ToC1Icon(16)) { Name = "Up", ToolTipText = Strings.ToolTip.UpButton };
			Down = new Glyph(ImageHolder.Instance.Down.ToC1Icon(16)) { Name = "Down", ToolTipText = Strings.ToolTip.DownButton };

			Style = new Framework.Style()
			{
				VerticalAlignment = Alignment.Top,
			};

			var items = new ColumnPanel();
			items.Children.Add(Up);
			items.Children.Add(Down);

			Children.Add(Delete);
			Children.Add(items);
		}

		public IStyledButtonElement Delete { get; private set; }

		public IStyledButtonElement Up { get; private set; }

		public IStyledButtonElement Down { get; private set; }

		public void ApplyStyle(RulesManagerStyles theme)
		{
			// Only the three glyphs are restyled; the panel keeps the top-aligned style set in the
			// constructor.
			Delete.ApplyStyle(theme);
			Up.ApplyStyle(theme);
			Down.ApplyStyle(theme);
		}

		#region IStyledElement

		Framework.Style IStyledElement.Style => Style;

		bool IStyledElement.Enabled
		{
			get { return Enabled; }
			set { Enabled = value; }
		}

		bool IStyledElement.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		#endregion IStyledElement
	}
}
