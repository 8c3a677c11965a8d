using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DictionaryEditor.Tests
{
	/// <summary>The rules, branches and error paths the jobs rest on.</summary>
	public class RuleTests : EditorFixture
	{
		[Fact]
		public void SaveDropsInvalidEntriesAndMergesCapitalisations()
		{
			string path = MakeDictionary("r.dct", null, "main.words", "");
			Open(path);
			Select("main.words");
			Words.Text = "HeLLo\r\nHELLO\r\nApple\r\napple\r\ne.g\r\netc.\r\nrock`n\r\nbad word\r\nx-y\r\n";
			Click("_btnSave");
			Select("main.words");
			Assert.Equal(new[] { "apple", "etc.", "Hello", "rock'n" }, WordLines());
		}

		[Fact]
		public void FailedOpenKeepsTheOpenDictionaryAndItsPassword()
		{
			string path = MakeDictionary("a.dct", "pw", "main.words", "walk\r\n");
			string other = MakeDictionary("b.dct", "other", "rules", "x");
			string notZip = Path.Combine(Dir, "c.dct");
			File.WriteAllText(notZip, "plain text");
			Open(path, "pw");

			Open(other, "wrong");
			Answer(other);
			Answer(null, DialogResult.Cancel);
			Click("_btnOpen");
			Open(notZip);
			Assert.Equal(new[] { "main.words" }, ListNames());
			Assert.Equal(path, Get<ToolStripItem>("_lblFileName").Text);

			Answer("pw");
			Click("_btnSave");
			Assert.True(IsEncrypted(path, "main.words"));
			Assert.Equal("walk" + System.Environment.NewLine, ReadEntry(path, "main.words", "pw"));
		}

		[Fact]
		public void PendingEditsAreNotLost()
		{
			Open(MakeDictionary("e.dct", null, "rules", "x", "main.words", "walk\r\n"));
			Select("main.words");
			Words.Text = "edited\r\n";

			Click("_btnAddWordlist");
			Select("main.words");
			Assert.Equal(new[] { "edited" }, WordLines());

			Answer("rules");
			Click("_btnRenameWordlist");
			Assert.Equal(new[] { "rules", "main.words", "list1.words" }, ListNames());

			Answer(null, DialogResult.Cancel);
			Click("_btnNew");
			Assert.Equal("Save Changes", Shown.Last());
			Assert.Equal(new[] { "rules", "main.words", "list1.words" }, ListNames());
		}
	}
}
