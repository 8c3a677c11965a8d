// The lines of the XLS export of the print documents (in no part), written from their caller, 062's XlsMetaBook: a
// line of a page (points on the sheet, down by the book's DownPosition) that bounds cells and becomes their border,
// and the book's list of them. Only level and upright lines count as borders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel.Export.Xls
{
	internal class XlsLine
	{
		// Ends nearer than this (points) are on one level or upright.
		private const float Straight = 0.5f;

		internal XlsLine(PointF begin, PointF end, float width, Color color)
		{
			BeginPoint = begin;
			EndPoint = end;
			Width = width;
			Color = color;
		}

		internal PointF BeginPoint;
		internal PointF EndPoint;
		internal float Width;
		internal Color Color;

		internal bool IsHorizontal
		{
			get { return Math.Abs(BeginPoint.Y - EndPoint.Y) < Straight && Math.Abs(BeginPoint.X - EndPoint.X) >= Straight; }
		}

		internal bool IsVertical
		{
			get { return Math.Abs(BeginPoint.X - EndPoint.X) < Straight && Math.Abs(BeginPoint.Y - EndPoint.Y) >= Straight; }
		}
	}

	internal class XlsLineCollection : IEnumerable
	{
		private readonly XlsMetaBook _book;
		private readonly List<XlsLine> _list = new List<XlsLine>();

		internal XlsLineCollection(XlsMetaBook book)
		{
			_book = book;
		}

		internal int Count
		{
			get { return _list.Count; }
		}

		internal XlsLine Add(PointF begin, PointF end, float width, Color color)
		{
			float down = _book.DownPosition;
			XlsLine line = new XlsLine(new PointF(begin.X, begin.Y + down), new PointF(end.X, end.Y + down), width, color);
			_list.Add(line);
			return line;
		}

		internal void Clear()
		{
			_list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}
}
