/*
 * Holds two untyped values, First and Second, which stay null unless passed to the constructor or
 * set later.
 */
namespace C1.Win.Command
{
	public class Pair
	{
		object _first;
		object _second;

		public object First 
		{
			get { return _first; }
			set { _first = value; }
		}
		public object Second 
		{ 
			get { return _second; }
			set { _second = value; }
		}

		public Pair()
		{
			_first = null;
			_second = null;
		}

		public Pair(object first, object second)
		{
			_first = first;
			_second = second;
		}
	}
}
