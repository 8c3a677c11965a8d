using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DictionaryEditor.Tests
{
	/// <summary>One test per job of the editor, driven through Form1's toolbar and lists.</summary>
	public class JobTests : EditorFixture
	{
		string Plain()
		{
			return MakeDictionary("plain.dct", null, "rules", "IgnorePrefix: l'", "main.words", "walk ed ing\r\nzoo\r\n");
		}

		[Fact]
		public void NewDictionary()
		{
			string path = Path.Combine(Dir, "new.dct");
			Answer(path);
			Click("_btnNew");
			Assert.Equal(new[] { "rules", "main.words" }, ListNames());
			Assert.Equal(path, Get<ToolStripItem>("_lblFileName").Text);
			Assert.True(Get<ToolStripItem>("_btnSave").Enabled);
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void OpenAsksPasswordForProtectedEntries()
		{
			string path = MakeDictionary("locked.dct", "pw", "rules", "IgnorePrefix: l'", "main.words", "walk ed\r\n");
			Open(path, "pw", "pw");
			Assert.Equal(new[] { "Dictionary Password", "Dictionary Password" }, Shown.Skip(1));
			Assert.Equal(new[] { "rules", "main.words" }, ListNames());
			Assert.True(Get<ToolStripButton>("_btnPassword").Checked);
			Select("main.words");
			Assert.Equal(new[] { "walk", "walked" }, WordLines());
		}

		[Fact]
		public void ListShowsEachListsWords()
		{
			Open(Plain());
			Assert.Equal("IgnorePrefix: l'", Words.Text);
			Select("main.words");
			Assert.Equal(new[] { "walk", "walked", "walking", "zoo" }, WordLines());
			Assert.Equal("4 words", Get<ToolStripItem>("_lblLines").Text);
		}

		[Fact]
		public void AddWordList()
		{
			Open(Plain());
			Click("_btnAddWordlist");
			Assert.Equal(new[] { "rules", "main.words", "list1.words" }, ListNames());
			Assert.Equal("list1.words", Get<ListBox>("_listEntries").SelectedItem);
			Assert.Equal(new[] { "word1", "word2", "word3" }, WordLines());
		}

		[Fact]
		public void RenameWordList()
		{
			Open(Plain());
			Select("main.words");
			Answer("extra.words");
			Click("_btnRenameWordlist");
			Assert.Equal(new[] { "extra.words", "rules" }, ListNames().OrderBy(n => n));
			Select("extra.words");
			Assert.Equal(new[] { "walk", "walked", "walking", "zoo" }, WordLines());
		}

		[Fact]
		public void RemoveWordList()
		{
			Open(Plain());
			Select("main.words");
			Answer(null, DialogResult.Yes);
			Click("_btnRemoveWordlist");
			Assert.Equal("Remove Wordlist", Shown.Last());
			Assert.Equal(new[] { "rules" }, ListNames());
		}

		[Fact]
		public void AddWordListFromDctFile()
		{
			// 128-byte header, type 2, encoding 132, then zero-terminated words; in "bly" the
			// leading 'b' keeps 3 letters of the previous word.
			byte[] dct = new byte[132].Concat(System.Text.Encoding.ASCII.GetBytes("Apple\0bly\0")).ToArray();
			dct[128] = 2;
			dct[130] = 132;
			string path = Path.Combine(Dir, "en.dct");
			File.WriteAllBytes(path, dct);

			Open(Plain());
			Form.OldDict = true;
			Answer(path);
			Click("_btnAddDict");
			Assert.Equal("en.words", Get<ListBox>("_listEntries").SelectedItem);
			Assert.Equal(new[] { "Apple", "Apply" }, WordLines());
		}

		[Fact]
		public void EditWordsIsKeptAcrossListSwitches()
		{
			Open(Plain());
			Select("main.words");
			Words.Text = "alpha\r\nbeta\r\n";
			Select("rules");
			Select("main.words");
			Assert.Equal(new[] { "alpha", "beta" }, WordLines());
		}

		[Fact]
		public void SearchSelectsWordAtLineStart()
		{
			Open(MakeDictionary("s.dct", null, "main.words", "sidewalk\r\nwalk\r\n"));
			Get<ToolStripTextBox>("_txtSearch").Text = "WALK";
			Assert.Equal("walk", Words.SelectedText);
			Assert.True(Words.SelectionStart > 0);
		}

		[Fact]
		public void SetAndClearPassword()
		{
			string path = Plain();
			Open(path);
			Answer("secret");
			Click("_btnPassword");
			Answer("secret");
			Answer("secret");
			Click("_btnSave");
			Assert.True(IsEncrypted(path, "main.words"));
			Assert.Equal("IgnorePrefix: l'", ReadEntry(path, "rules", "secret"));

			Answer("");
			Click("_btnPassword");
			Click("_btnSave");
			Assert.False(IsEncrypted(path, "main.words"));
			Assert.False(Get<ToolStripButton>("_btnPassword").Checked);
		}

		[Fact]
		public void SaveWritesCompactedListsAndBackup()
		{
			string path = MakeDictionary("save.dct", null, "rules", "IgnorePrefix: l'", "main.words", "zoo\r\nwalked\r\nwalk\r\nwalking\r\n");
			byte[] before = File.ReadAllBytes(path);
			Open(path);
			Click("_btnSave");
			Assert.Equal(new[] { "walk ed ing", "zoo" }, ReadEntry(path, "main.words").Split('\r', '\n').Where(l => l.Length > 0));
			Assert.Equal("IgnorePrefix: l'", ReadEntry(path, "rules"));
			Assert.Equal(before, File.ReadAllBytes(Path.ChangeExtension(path, ".bak")));
			Click("_btnSave");
			Assert.True(File.Exists(Path.ChangeExtension(path, ".bak") + "1"));
		}
	}
}
