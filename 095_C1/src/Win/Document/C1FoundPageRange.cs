/*
 * Searches one page for text and keeps the matches found there, plus a map from each text fragment
 * to its match range. FindText is the only way to build an instance, since the constructor is
 * private. It walks the page's text fragments and collects positions through a callback. It then
 * groups the positions into rows and builds a text string from them. The key is the page index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using C1.Win.Document.Internal;
using C1.Win.Document.Util;

namespace C1.Win.Document
{
	internal class C1FoundPageRange : IC1KeyedItem<int>
	{
		private C1FoundPageRange() { }

		public object FindFragmentRange(RenderFragment fragment)
		{
			object r;
			this._fragmentRanges.TryGetValue(fragment, out r);
			return r;
		}

		public C1Page Page
		{
			get
			{
				return _page;
			}
		}

		public List<C1FoundPosition> Positions
		{
			get
			{
				return _positions;
			}
		}

		public static C1FoundPageRange FindText(C1Page page, C1FindTextParams findParams, IC1TextMeasurementContext tmc)
		{
			var range = new C1FoundPageRange();
			range._page = page;
			page.EnumerateFragments<IC1TextFragment>(page.Bounds, (tf, xOffs, yOffs) =>
				{
					// Each position found is added through the callback; a fragment giving a
					// non-null range is recorded so FindFragmentRange can return it later.
					var fr = tf.FindText(tmc, findParams, fp => range._positions.Add(fp));
					if (fr != null) range._fragmentRanges.Add(tf.Fragment, fr);
					return true;
				});

			//compose the text
			var sb = new StringBuilder();
			range._positions.Sort(MainComparer.Instance);
			for (int i = 0; i < range._positions.Count; i++)
			{
				var fp0 = range._positions[i];
				int horzCount = 1;
				// Every later position for which FC.AreIntersecting holds on the Top/Bottom of
				// both bounds is moved to slot i, so the row fills horzCount slots from i.
				// Removing at j and inserting before it leaves the next unchecked item at j+1.
				for (int j = i + 1; j < range._positions.Count; j++)
				{
					var fp1 = range._positions[j];
					var rb = fp0.GetBounds();
					var rn = fp1.GetBounds();
					if (FC.AreIntersecting(rb.Top, rb.Bottom, rn.Top, rn.Bottom))
					{
						range._positions.RemoveAt(j);
						range._positions.Insert(i, fp1);
						horzCount++;
					}
				}
				range._positions.Sort(i, horzCount, HorzComparer.Instance);
				for (int j = 0; j < horzCount; j++)
				{
					var fp = range._positions[j + i];
					Debug.Assert(findParams.WholeWord || fp0.NearText.Substring(fp0.PositionInNearText, findParams.Text.Length) == findParams.Text);
					// Each row entry appends the search-text-length substring of fp0's NearText at
					// fp0's PositionInNearText. Entries are joined by spaces, and each row ends
					// with CRLF.
					sb.Append(fp0.NearText.Substring(fp0.PositionInNearText, findParams.Text.Length));
					if (j == horzCount - 1) sb.Append("\r\n");
					else sb.Append(" ");
				}
				// Skips past the row: with a row of 3 at i=0, i becomes 2, and the loop increment
				// moves to 3.
				i += horzCount - 1;
			}
			range._text = sb.ToString();
			
			return range;
		}
		int IC1KeyedItem<int>.GetKey()
		{
			return _page.PageIndex;
		}

		private class HorzComparer : IComparer<C1FoundPosition>
		{
			int IComparer<C1FoundPosition>.Compare(C1FoundPosition x, C1FoundPosition y)
			{
				double d = x.GetBounds().Left - y.GetBounds().Left;
				if (FC.EQ(d, 0.0)) return 0; //equal
				return Math.Sign(d);
			}
			public static readonly HorzComparer Instance = new HorzComparer();
		}

		private class MainComparer : IComparer<C1FoundPosition>
		{
			int IComparer<C1FoundPosition>.Compare(C1FoundPosition x, C1FoundPosition y)
			{
				var rx = x.GetBounds();
				var ry = y.GetBounds();
				double d = rx.Top - ry.Top;
				if (FC.EQ(d, 0.0))
				{
					d = rx.Left - ry.Left;
					if (FC.EQ(d, 0.0)) return 0; //equal
				}
				return Math.Sign(d);
			}
			public static readonly MainComparer Instance = new MainComparer();
		}

		private C1Page _page;
		private string _text;
		private List<C1FoundPosition> _positions = new List<C1FoundPosition>();
		private Dictionary<RenderFragment, object> _fragmentRanges = new Dictionary<RenderFragment, object>();
	}
}
