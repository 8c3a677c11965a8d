/*
 * Lazily checks the running OS version against 6.2, 6.1 and major version 6, caching each answer
 * in a nullable field. The first read computes the answer, and later reads return the cached
 * value.
 */
using System;

namespace C1.Win.TouchToolKit
{
	static class SystemVersionHelper
	{
		private static bool? _upToWindow8;
		private static bool? _upToWindow7;
		private static bool? _upToVista;

		public static bool UpToWindows8
		{
			get
			{
				if (_upToWindow8 == null)
				{
					if (Environment.OSVersion.Version >= new Version(6, 2))
					{
						_upToWindow8 = true;
					}
					else
					{
						_upToWindow8 = false;
					}
				}
				return _upToWindow8.Value;
			}
		}

		public static bool UpToWindows7
		{
			get
			{
				if (_upToWindow7 == null)
				{
					if (Environment.OSVersion.Version >= new Version(6, 1))
					{
						_upToWindow7 = true;
					}
					else
					{
						_upToWindow7 = false;
					}
				}
				return _upToWindow7.Value;
			}
		}

		public static bool UpToVista
		{
			get
			{
				if (_upToVista == null)
				{
					// Only the major number is compared, so any 6.x version counts.
					if (Environment.OSVersion.Version.Major >= 6)
					{
						_upToVista = true;
					}
					else
					{
						_upToVista = false;
					}
				}
				return _upToVista.Value;
			}
		}
	}
}
