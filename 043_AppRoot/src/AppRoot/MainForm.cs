/*
 * Entry point: enables visual styles, then runs MainForm's message loop.
 */
using System;
using System.Windows.Forms;

using C1.Win.Ribbon;

namespace AppRoot
{
	public partial class MainForm : InitializableForm
	{
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.DoEvents();

			// Blocks until the form closes.
			Application.Run(new MainForm());
            
		}
	}
}
