using System;
using System.Windows.Forms;
using GardeRel.Classes;

namespace GardeRel
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Both calls must come before any form or control is created.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Init.
			DesignerData.Init();

			// Create main form.
			MainForm.Instance = new MainForm();

			// Start app.
			Application.Run(MainForm.Instance);

			// Save settings.
			DesignerData.SaveApplicationOptions();
			// Runs only after the main form closes, so options changed during the session are
			// stored; an exception escaping Application.Run skips both saves.
			DesignerData.AppSettings.Save(DesignerData.AppSettingsFileName);
		}
	}
}
