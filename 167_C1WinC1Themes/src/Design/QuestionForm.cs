/*
 * Shows a modal Yes/No confirmation whose answer can be remembered per question under a per-user
 * registry key. Question returns a stored answer without showing the dialog. Otherwise it shows
 * the form, and if the "do not show again" box is checked it stores "1" for Yes or "0" for No as
 * the key's default value. GetQuestionAnswer only reads that stored value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using C1.Util;

namespace C1.Win.C1Themes.Design
{
	[C1.Win.Localization.EndUserLocalizeOptions]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	partial class QuestionForm : Form
	{
		const string c_YesValue = "1";
		const string c_NoValue = "0";

		#region ** service eventes
		/// <summary>
		/// Static event raised just before each dialog is shown; the sender is null.
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static event EventHandler ShowingDialog;

		private static void OnShowingDialog()
		{
			if (ShowingDialog != null)
			{
				ShowingDialog(null, EventArgs.Empty);
			}
		}
		#endregion

		public QuestionForm()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(QuestionForm));
		}
				
		/// <summary>
		/// The key is opened writable, or created, before the dialog so the answer can be stored
		/// afterwards. Any registry error returns false without asking. Only DialogResult.Yes
		/// returns true, so closing the dialog any other way counts as No.
		/// </summary>
		public static bool Question(string questionText, string questionRegistryKey)
		{
			RegistryKey settingsKey;

			try
			{
				settingsKey = Registry.CurrentUser.OpenSubKey(questionRegistryKey, true);
				if (settingsKey != null)
				{
					var setting = settingsKey.GetValue(string.Empty, null) as string;
					if (setting == c_YesValue) return true;
					if (setting == c_NoValue) return false;
				}
				else
				{
					settingsKey = Registry.CurrentUser.CreateSubKey(questionRegistryKey);
				}
			}
			catch { return false; }

			using (var f = new QuestionForm())
			{
				f.m_lblQuestionText.Text = questionText;

				OnShowingDialog();
				DialogResult res = f.ShowDialog();

				if (f.m_chkDisableQuestion.Checked)
				{
					settingsKey.SetValue(string.Empty, res == DialogResult.Yes ? c_YesValue : c_NoValue);
				}

				return (res == DialogResult.Yes);
			}
		}

		/// <summary>
		/// Opens the key read-only. A missing key, any other stored value or an exception yields
		/// null.
		/// </summary>
		public static bool? GetQuestionAnswer(string questionRegistryKey)
		{
			RegistryKey settingsKey;
			try
			{
				settingsKey = Registry.CurrentUser.OpenSubKey(questionRegistryKey);
				if (settingsKey == null)
					return null;
				var setting = settingsKey.GetValue(string.Empty, null) as string;
				if (setting == c_YesValue) return true;
				if (setting == c_NoValue) return false;
				return null;
			}
			catch {
				return null;
			}
		}

	}
}
