// StyleEventArgs/StyleEventHandler: used by Style and StyleContext, held by no file; written from their callers.
using System;

namespace C1.Util.Styles
{
	internal delegate void StyleEventHandler(object sender, StyleEventArgs e);

	internal class StyleEventArgs : EventArgs
	{
		public Style style;
		public string attName;
		public object oldValue;
		public object newValue;
		public string message;

		public StyleEventArgs(Style s, string attName, object oldValue, object newValue)
		{
			this.style = s;
			this.attName = attName;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public StyleEventArgs(string message)
		{
			this.message = message;
		}
	}
}
