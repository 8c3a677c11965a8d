using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1DictionaryEditor;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DictionaryEditor.Tests
{
	/// <summary>
	/// Shows a Form1 and answers the modal dialogs its code opens as a user would: a timer on the
	/// dialog's own message loop types the queued text into the dialog's input box and presses the
	/// button named after the queued result (a file dialog's Open/Save for OK). Dialogs with no
	/// queued answer are cancelled (or acknowledged).
	/// </summary>
	public abstract class EditorFixture : IDisposable
	{
		protected readonly Form1 Form = new Form1();
		protected readonly string Dir = Path.Combine(Path.GetTempPath(), "dicted-" + Guid.NewGuid().ToString("N"));
		protected readonly List<string> Shown = new List<string>();
		readonly Queue<Tuple<string, DialogResult>> _answers = new Queue<Tuple<string, DialogResult>>();
		readonly Timer _timer = new Timer { Interval = 50 };
		Form _answered;

		protected EditorFixture()
		{
			Directory.CreateDirectory(Dir);
			_timer.Tick += OnTick;
			_timer.Start();
			Form.Show();
		}

		public void Dispose()
		{
			_timer.Dispose();
			Form.Dispose();
			Directory.Delete(Dir, true);
		}

		protected void Answer(string text, DialogResult result = DialogResult.OK)
		{
			_answers.Enqueue(Tuple.Create(text, result));
		}

		void OnTick(object sender, EventArgs e)
		{
			Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f != _answered);
			if (dlg == null)
				return;
			_answered = dlg;
			Shown.Add(dlg.Text);
			Tuple<string, DialogResult> a = _answers.Count > 0 ? _answers.Dequeue() : Tuple.Create((string)null, DialogResult.Cancel);
			List<Control> all = new List<Control>();
			Collect(dlg, all);
			if (a.Item1 != null)
				all.First(c => c is TextBox || (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)).Text = a.Item1;
			IButtonControl button = all.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == a.Item2.ToString()) ?? dlg.AcceptButton;
			button.PerformClick();
		}

		static void Collect(Control c, List<Control> all)
		{
			foreach (Control child in c.Controls)
			{
				all.Add(child);
				Collect(child, all);
			}
		}

		protected T Get<T>(string field) where T : class
		{
			return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		/// <summary>Clicks a toolbar button; it must be shown and enabled.</summary>
		protected void Click(string button)
		{
			ToolStripItem item = Get<ToolStripItem>(button);
			Assert.True(item.Enabled && item.Available, button + " is not clickable");
			typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
		}

		protected void Open(string path, params string[] passwords)
		{
			Answer(path);
			foreach (string password in passwords)
				Answer(password);
			Click("_btnOpen");
		}

		protected void Select(string list)
		{
			Get<ListBox>("_listEntries").SelectedItem = list;
		}

		protected string[] ListNames()
		{
			return Get<ListBox>("_listEntries").Items.Cast<string>().ToArray();
		}

		protected TextBox Words
		{
			get { return Get<TextBox>("_txtWords"); }
		}

		protected string[] WordLines()
		{
			return Words.Lines.Where(l => l.Length > 0).ToArray();
		}

		/// <summary>Writes a dictionary file: pairs of entry name and content.</summary>
		protected string MakeDictionary(string name, string password, params string[] entries)
		{
			string path = Path.Combine(Dir, name);
			using (ZipOutputStream zs = new ZipOutputStream(File.Create(path)) { Password = password })
			{
				for (int i = 0; i < entries.Length; i += 2)
				{
					zs.PutNextEntry(new ZipEntry(entries[i]));
					byte[] bytes = Encoding.UTF8.GetBytes(entries[i + 1]);
					zs.Write(bytes, 0, bytes.Length);
				}
			}
			return path;
		}

		/// <summary>Reads an entry of a saved dictionary file; null password for none.</summary>
		protected string ReadEntry(string path, string entry, string password = null)
		{
			using (ZipFile zf = new ZipFile(path) { Password = password })
			using (StreamReader sr = new StreamReader(zf.GetInputStream(zf.GetEntry(entry))))
				return sr.ReadToEnd();
		}

		protected bool IsEncrypted(string path, string entry)
		{
			using (ZipFile zf = new ZipFile(path))
				return zf.GetEntry(entry).IsCrypted;
		}
	}
}
