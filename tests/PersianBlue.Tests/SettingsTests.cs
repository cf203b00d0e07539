/*
 * Checks that Apply on the settings tab stores the language and the confirm-save option for the
 * next start. A stored language with no matching file falls back to the first entry in the combo.
 */
using System.Windows.Forms;
using Xunit;
using static PersianBlue.Tests.Harness;

namespace PersianBlue.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void ApplyStoresTheLanguageAndConfirmForTheNextStart()
		{
			Reset();
			MainForm form = Open();
			Get<ComboBox>(form, "LanguageCombo").SelectedItem = "Persian";
			Get<CheckBox>(form, "ConfirmToSaveFiles").Checked = true;
			OnMessageBox(DialogResult.OK);
			Call(form, "ApplySetting_Click");
			// Apply shows a message box, answered with OK through the harness, whose text must be
			// Key(40).
			Assert.Equal(Key(40), LastMessage);
			// The title stays English until the form is reopened.
			Assert.Equal(FirstLine("English"), form.Text);
			form.Close();

			form = Open();
			Assert.Equal(FirstLine("Persian"), form.Text);
			Assert.Equal("Persian", Get<ComboBox>(form, "LanguageCombo").SelectedItem);
			Assert.True(Get<CheckBox>(form, "ConfirmToSaveFiles").Checked);
			form.Close();
		}

		[Fact]
		public void StoredLanguageWithoutAFileOpensInTheFirstListed()
		{
			Reset();
			RegistryEngine.SaveSetting("language", "Klingon");
			MainForm form = Open();
			ComboBox languages = Get<ComboBox>(form, "LanguageCombo");
			// The stored name "Klingon" matches no listed language, so index 0 is selected and the
			// title follows it.
			Assert.Equal(0, languages.SelectedIndex);
			Assert.Equal(FirstLine((string)languages.SelectedItem), form.Text);
			form.Close();
		}
	}
}
