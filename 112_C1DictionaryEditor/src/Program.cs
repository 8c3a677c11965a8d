using System;
using System.Windows.Forms;

namespace C1DictionaryEditor
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}
	}
}
