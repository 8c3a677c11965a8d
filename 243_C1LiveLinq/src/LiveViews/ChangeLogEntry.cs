/*
 * A record in the change log chain holding the affected row, extra info such as an old item, the
 * change type, ordinal, timestamp and pinning, plus a mutable link to the next entry.
 */
using System;
namespace C1.LiveLinq.LiveViews
{
	internal class ChangeLogEntry<T>: IEquatable<ChangeLogEntry<T>>
	{
		public ViewRow<T> Row { get; private set; }
		public T OldItem { get { return (T) AdditonalInfo; } }
		public object AdditonalInfo { get; private set; }
		public long Time { get; private set; }
		public RowChangeType Type { get; private set; }
		public int Ordinal { get; private set; }
		public ChangeLogEntry<T> NextChange;
		public RowPinningState Pinning;

		public ChangeLogEntry(ViewRow<T> row, object additonalInfo, RowChangeType changeType, 
			int ordinal, long time, RowPinningState pinning)
		{
			AdditonalInfo = additonalInfo;
			// Reset entries never keep a row, so their Row is always null.
			if (changeType != RowChangeType.Reset)
				Row = row;
			Time = time;
			Type = changeType;
			Ordinal = ordinal;
			Pinning = pinning;
		}

		public override string ToString()
		{
			// The braces are passed as arguments because literal braces inside a format string
			// would need escaping.
			return string.Format("{0} Item = {1}, Type = {2}, Ordinal = {3} {4}", "{", Row, Type, Ordinal, "}");
		}

		public bool Equals(ChangeLogEntry<T> obj)
		{
			if (ReferenceEquals(obj, null)) return false;
			// Identity rests on time, type and row only; ordinal, additional info, pinning and the
			// next link take no part, and GetHashCode combines the same three values.
			return obj.Time == Time && obj.Type == Type && Equals(obj.Row, Row);
		}

		public override bool Equals(object obj)
		{
			// Requires the exact type, so an instance of a derived type never equals an entry.
			if (ReferenceEquals(obj, null) || obj.GetType() != typeof(ChangeLogEntry<T>)) return false;
			return Equals((ChangeLogEntry<T>)obj);
		}

		public override int GetHashCode()
		{
			int result = 0;
			if (!ReferenceEquals(Row, null))
				result = Row.GetHashCode();
			result = result * 397 ^ Time.GetHashCode();
			result = result * 397 ^ Type.GetHashCode();
			return result;
		}

		public static bool operator ==(ChangeLogEntry<T> left, ChangeLogEntry<T> right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(ChangeLogEntry<T> left, ChangeLogEntry<T> right)
		{
			return !Equals(left, right);
		}
	}
}
