using System.Drawing;
using C1.Framework;
using System.Text;

namespace C1.Win.InputPanel
{
	internal class InputTextElement : TextElement
	{
		private XInputElement _owner;
		internal InputTextElement(XInputElement owner)
		{
			_owner = owner;
		}
		const char Ellipsis = (char)0x2026; // '…'
		public override void RenderContent(Graphics g, Rectangle r)
		{
			string s = Text;
			Style style = RenderStyle;
			bool gotEllipsis = false;

			// Ellipsis trimming is skipped for elements hosted in a menu.
			if (_owner.AutoEllipsis && !_owner.IsHostedInMenu)
			{
				StringBuilder sb = new StringBuilder(s);
				int length = s.Length;
				bool stored = false;
				// Each pass measures the current text and walks up to the owner; any ancestor too
				// small shortens the text by one character and restarts the walk. Stops at one
				// character.
				while (length > 1 && !stored)
				{
					Rectangle rc = Rectangle.Empty;
					rc.Size = Measure(style, g, s, -1);
					rc = style.Inflate(rc);
					Element e = this;
					stored = true;
					while (e != _owner)
					{
						if (rc.Width > e.Width || rc.Height > e.Height)
						{
							if (!gotEllipsis)
							{
								// The tooltip keeps the full text, captured before the first cut.
								_owner.EllipsisToolTip = InputUtil.StringToToolTip(s);
								gotEllipsis = true;
							}
							
							length--;

							// backup to check that we are not removing letter modifier &
							bool remove = true;
							// Counts the run of '&' just before the character being replaced; an
							// odd run means an unpaired mnemonic '&' would be left dangling, so it
							// is cut too. Example: "Sa&ve" cut to length 4 checks index 2, finds
							// one '&', so length drops to 3 and gives "Sa…".
							int i = length - 2;
							while (i >= 0 && sb[i] == '&')
							{
								i--;
								remove = !remove;
							}
						
							// remove letter modifier & as well as it is unnecessary
							if (!remove)
								length--;

							sb.Length = length;
							// The last kept character becomes the ellipsis, so total length never
							// grows.
							sb[length - 1] = Ellipsis;
							s = sb.ToString();
							stored = false;
							break;
						}
						GetParentRect(e, ref rc);
						e = e.Parent;
						// The measured size is grown by each ancestor's style padding as the walk
						// moves outward.
						rc = e.RenderStyle.Inflate(rc);
					}
				}
			}
			// Clears a tooltip left over from an earlier, wider render.
			if (!gotEllipsis)
				_owner.EllipsisToolTip = string.Empty;
			base.RenderContent(style, g, s, r);
		}

		// Get the parent rectangle, ignoring siblings that are aligned to the side of us.
		private static void GetParentRect(Element e, ref Rectangle rc)
		{
			Element p = e.Parent;
			// Does our parent contain us and siblings?
			if (p.Children.Count > 1)
			{
				// Get some defaults.
				Rectangle rcThis = e.Bounds;
				Size szSpacing = p.RenderStyle.ChildSpacing;
				foreach (Element ep in p.Children)
				{
					// Consider only siblings that will be visible.
					if (ep != e && ep.Visible)
					{
						Rectangle rcSibling = ep.Bounds;
						// Sibling beside us?
						if (rcSibling.Width > 0 &&
							rcSibling.Bottom > rcThis.Top &&
							rcSibling.Top < rcThis.Bottom)
						{
							rc.Width += rcSibling.Width + szSpacing.Width;
						}
						// Sibling above or beneath us?
						if (rcSibling.Height > 0 &&
							rcSibling.Right > rcThis.Left &&
							rcSibling.Left < rcThis.Right)
						{
							rc.Height += rcSibling.Height + szSpacing.Height;
						}
					}
				}
			}
		}
	}
}
