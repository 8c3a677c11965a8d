/*
 * Shows modal message boxes. One reports an exception and adds its inner exception's message when
 * present; the other picks the caption and icon from a severity level.
 */
using System;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.FenleVel
{
    [Obfuscation(ApplyToMembers=true, Exclude=true)]
    [DoNotObfuscateType]	
	internal class ShowMessage
	{
		#region Public interface

		public enum Level
		{
			Message,
			Warning,
			Error,
		}

		public static void Show(Exception e)
		{
			string t;

			// Only one level of inner exception is reported; deeper ones are not included.
			if (e.InnerException != null)
				t = string.Format(Strings.ShowMessage.ExceptionInnerExceptionFmt, e.Message, e.InnerException.Message);
			else
				t = string.Format(Strings.ShowMessage.ExceptionFmt, e.Message);

			System.Windows.Forms.MessageBox.Show(t, Strings.ShowMessage.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void Show(Level level, string text)
		{
			string caption;
			MessageBoxIcon icon = MessageBoxIcon.Error;

			switch (level)
			{
				case Level.Message:
					caption = Strings.ShowMessage.MessageCaption;
					icon = MessageBoxIcon.Asterisk;
					break;

				case Level.Warning:
					caption = Strings.ShowMessage.WarningCaption;
					icon = MessageBoxIcon.Warning;
					break;

				case Level.Error:
					caption = Strings.ShowMessage.ErrorCaption;
					icon = MessageBoxIcon.Error;
					break;

				// Reached for values cast to Level that lie outside the three named members; they
				// get the critical caption with the error icon.
				default:
					caption = Strings.ShowMessage.CriticalCaption;
					icon = MessageBoxIcon.Error;
					break;
			}

			System.Windows.Forms.MessageBox.Show(text, caption, MessageBoxButtons.OK, icon);
		}

		#endregion
	}
}
