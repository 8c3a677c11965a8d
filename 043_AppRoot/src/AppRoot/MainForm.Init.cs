using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AppRoot
{
	/// <summary>
	/// The main window's base: BeginInit/EndInit hold the layout while the designer layout loads.
	/// </summary>
	public class InitializableForm : Form, ISupportInitialize
	{
		public void BeginInit()
		{
			this.SuspendLayout();
		}

		public void EndInit()
		{
			this.ResumeLayout(true);
		}
	}

	partial class MainForm
	{
		private MenuStrip menuStrip;
		private ToolStripMenuItem fileMenuItem;
		private ToolStripMenuItem exitMenuItem;

		private void InitializeComponent()
		{
			this.menuStrip = new MenuStrip();
			this.fileMenuItem = new ToolStripMenuItem();
			this.exitMenuItem = new ToolStripMenuItem();
			this.fileMenuItem.Text = "File";
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += (s, e) => this.Close();
			this.fileMenuItem.DropDownItems.Add(this.exitMenuItem);
			this.menuStrip.Items.Add(this.fileMenuItem);
			this.MainMenuStrip = this.menuStrip;
			this.Controls.Add(this.menuStrip);
			this.ClientSize = new Size(800, 600);
			this.Name = "MainForm";
			this.Text = "Main Window";
		}

		private void InitLocalizer()
		{
			MainForm.Localizer = new Design.Localizer(LOCALIZER_FILENAME, Localization.Localizer.Culture);
		}
	}
}
