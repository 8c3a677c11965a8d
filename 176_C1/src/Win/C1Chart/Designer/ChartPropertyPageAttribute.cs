/*
 * Marks a property with a category, "Misc" unless given, and a browsable flag, true unless given.
 * Each constructor sets only one of the two, and both stay settable afterward.
 */
using System;

namespace C1.Win.C1Chart.Designer
{
    [AttributeUsage(AttributeTargets.Property)]
        internal class ChartPropertyPageAttribute : System.Attribute
	{
		bool _browsable = true;
		string _category = "Misc";

        public ChartPropertyPageAttribute(String category)
		{
			_category = category;
		}

        public ChartPropertyPageAttribute(bool browsable)
		{
			_browsable = browsable;
		}

        public bool Browsable
		{
			get { return _browsable; }
			set { _browsable = value; }
		}

        public String Category
		{
			get { return _category; }
			set { _category = value; }
		}
	}
}
