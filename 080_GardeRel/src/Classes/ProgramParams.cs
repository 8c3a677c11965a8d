/*
 * Turns the process command line into one path of a file to open. FromCommandLineArgs returns null
 * when only the program path is present. Otherwise each later argument overwrites FileToOpen, with
 * a "/open:" prefix removed in any letter case, so the last argument wins.
 */
using System;
using System.Linq.Expressions;
using C1.Win.C1Themes;
using GardeRel.Controls.PreviewControls;

namespace GardeRel.Classes
{
	public class ProgramParams
	{
		#region Command Line parameters

		private const string c_OpenPrefix = "/open:";

		#endregion

		#region Constructor

		public ProgramParams()
		{
		}

		#endregion

		#region Private methods

		private static bool StartsWith(string s, string prefix)
		{
			// Guards the Substring call below against arguments shorter than the prefix.
			if (s.Length < prefix.Length)
				return false;
			return string.Compare(s.Substring(0, prefix.Length), prefix, true) == 0;
		}

		#endregion Private methods

		#region Properties

		public string FileToOpen
		{
			get
			{
				return _fileToOpen;
			}
		}

		#endregion Properties

		#region Parameters factories

		public static ProgramParams FromCommandLineArgs()
		{
			// Element 0 is the program itself, so parsing starts at index 1.
			var args = System.Environment.GetCommandLineArgs();
			if (args.Length <= 1)
				return null;

			ProgramParams ret = new ProgramParams();

			for (int i = 1; i < args.Length; i++)
			{
				string s = args[i];
				if (StartsWith(s, c_OpenPrefix))
				{
					ret._fileToOpen = s.Substring(c_OpenPrefix.Length);
				}
				else
				{
					// Example: arguments "/OPEN:a.thm b.thm" end with FileToOpen = "b.thm".
					ret._fileToOpen = s;
				}
			}

			return ret;
		}
		#endregion Parameters factories

		private string _fileToOpen;
	}
}
