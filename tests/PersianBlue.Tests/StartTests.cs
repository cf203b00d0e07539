/*
 * Starts the program as a fresh install and checks the stored defaults, the About content and the
 * language list. It also checks that the program still opens when the installer's machine key is
 * gone.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static PersianBlue.Tests.Harness;

namespace PersianBlue.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartStoresTheDefaultsAndOpensInEnglishUntilExit()
		{
			Reset();
			// Deleting the whole user key makes this run count as a first start.
			Registry.CurrentUser.DeleteSubKeyTree("BelbeRelPersianBlue", false);
			string title = null, contact = null, languages = null;
			bool logo = false;
			// The handler records the main form's state while it is shown, then exits through the
			// menu so that EntryPoint returns.
			OnDialog(f => f is MainForm, form =>
			{
				title = form.Text;
				contact = Get<Label>(form, "ContactLabel").Text;
				logo = Get<PictureBox>(form, "AboutLogo").Image != null;
				languages = string.Join(",", Get<ComboBox>(form, "LanguageCombo").Items.Cast<string>().OrderBy(l => l));
				Call(form, "ExitMenu_Click");
			});
			// Main is invoked through reflection with an empty argument array, so no folder is
			// sent.
			typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

			// Registry checks run after Main has returned.
			Assert.Equal("yes", RegistryEngine.GetSetting("HasSetting"));
			Assert.Equal("English", RegistryEngine.GetSetting("language"));
			Assert.Equal(FirstLine("English"), title);
			Assert.Equal("Contact:+15550100000", contact);
			Assert.True(logo);
			Assert.Equal("English,Persian", languages);
		}

		[Fact]
		public void WithoutTheInstallersKeyTheProgramsFolderIsTheInstallFolder()
		{
			Reset();
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\Apps\Belberel PersianBlue", false);
			try
			{
				MainForm form = Open();
				Assert.Equal(FirstLine("English"), form.Text);
				form.Close();
			}
			finally
			{
				// The install key is written back even if the test fails, so later tests still
				// find InstallDir.
				Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Apps\Belberel PersianBlue", "InstallDir", InstallDir);
			}
		}
	}
}
