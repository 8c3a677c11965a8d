/*
 * Carries a touch point's X and Y as read-only event data.
 */
using System;
using C1.Win.Touch;
using System.Security.Permissions;

namespace C1.Win.Touch
{
	internal class TouchEventArgs : EventArgs
	{
		private float _x, _y;

		public TouchEventArgs(float x, float y)
		{
			_x = x;
			_y = y;
		}

		public float X
		{
			get { return _x; }

		}

		public float Y
		{
			get { return _y; }
		}
	}
}
