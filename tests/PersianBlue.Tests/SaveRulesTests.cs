/*
 * Covers the save-rule list on the form, which pairs an extension with a target folder. One test
 * builds a rule through the folder browser, checks that it survives a restart, that a blank
 * extension adds nothing, and that a selected rule can be removed. Rules flattens each ListView
 * row into "text folder" so whole lists compare in one assert.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static PersianBlue.Tests.Harness;

namespace PersianBlue.Tests
{
	public class SaveRulesTests
	{
		/// <summary>
		/// Reads column 0 and SubItems[1] of each row, so every row must have at least two columns.
		/// </summary>
		static string[] Rules(MainForm form)
		{
			return Get<ListView>(form, "RulesHolder").Items.Cast<ListViewItem>().Select(r => r.Text + " " + r.SubItems[1].Text).ToArray();
		}

		[Fact]
		public void RulesAreMadeAddedThroughBrowseKeptAndRemoved()
		{
			Reset();
			// Deleting the saved rules file makes the form start from its single default rule.
			File.Delete(Path.Combine(InstallDir, "SaveRules.xml"));
			string folder = NewFolder("file.txt");
			Directory.CreateDirectory(Path.Combine(folder, "Pictures"));
			// The browser opens in this folder, which holds one file and one subfolder.
			RegistryEngine.SaveSetting("lastvisitedfolder", folder);
			MainForm form = Open();
			Assert.Equal(new[] { ".* \\" }, Rules(form));

			bool filesListed = true;
			OnDialog(f => f is FileExplorer, f =>
			{
				filesListed = Get<ListBox>(f, "EntriesList").Items.Contains("file.txt");
				Explore((FileExplorer)f, "[Pictures]", "ChooseButton_Click");
			});
			Call(form, "BrowseRule_Click");
			// The browser listed no plain files, so in this mode it only offers folders.
			Assert.False(filesListed);
			Get<TextBox>(form, "ExtenstionBox").Text = "JPG";
			Call(form, "AddRule_Click");
			// The typed "JPG" is stored lower-cased as "jpg", with the chosen subfolder as its
			// path.
			string rule = "jpg " + Path.Combine(folder, "Pictures");
			Assert.Equal(new[] { ".* \\", rule }, Rules(form));
			form.Close();

			form = Open();
			// Switching to tab 4 must not reload or duplicate the rules already shown.
			Get<TabControl>(form, "MainTabControl").SelectedIndex = 4;
			Assert.Equal(new[] { ".* \\", rule }, Rules(form));
			Get<TextBox>(form, "ExtenstionBox").Text = "";
			Get<TextBox>(form, "PathBox").Text = folder;
			Call(form, "AddRule_Click");
			// With an empty extension AddRule_Click leaves the list at two rows.
			Assert.Equal(2, Rules(form).Length);
			Get<ListView>(form, "RulesHolder").Items[1].Selected = true;
			Call(form, "RemoveRule_Click");
			Assert.Equal(new[] { ".* \\" }, Rules(form));
			form.Close();
		}
	}
}
