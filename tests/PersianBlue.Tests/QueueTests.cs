/*
 * Fills the send queue through the file explorer dialog, which timers answer from inside its modal
 * loop, then removes one row and clears the rest behind a confirmation message box.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static PersianBlue.Tests.Harness;

namespace PersianBlue.Tests
{
	public class QueueTests
	{
		[Fact]
		public void AddQueuesChosenFilesAndFoldersAndRemoveDropsThem()
		{
			Reset();
			// NewFolder gives a.bin 3000 random bytes, which the queue is expected to show as 2 Kb
			// (3000 / 1024 = 2.93, with the fraction dropped); b.bin is never chosen.
			string folder = NewFolder("a.bin:3000", "b.bin");
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			File.WriteAllText(Path.Combine(folder, "sub", "c.txt"), "c");
			File.WriteAllText(Path.Combine(folder, "sub", "d.txt"), "d");
			RegistryEngine.SaveSetting("lastvisitedfolder", folder);
			MainForm form = Open();
			Get<TabControl>(form, "MainTabControl").SelectedIndex = 1;
			ListView queue = Get<ListView>(form, "SelectedFilesList");
			string openedAt = null;

			// The answer is armed before the call, since AddNewFileItems_Click does not return
			// until the explorer closes.
			OnDialog(f => f is FileExplorer, f => { openedAt = ((FileExplorer)f).CurrentPath; Explore((FileExplorer)f, "a.bin", "ChooseButton_Click"); });
			Call(form, "AddNewFileItems_Click");
			Assert.Equal(folder, openedAt);
			ListViewItem row = queue.Items[0];
			Assert.Equal(new[] { "a.bin", "2 Kb", Key(22), Path.Combine(folder, "a.bin") }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

			// The explorer is walked into the folder, and the next one opens there.
			OnDialog(f => f is FileExplorer, f =>
			{
				Explore((FileExplorer)f, "[sub]", "OpenButton_Click");
				Explore((FileExplorer)f, "c.txt", "ChooseButton_Click");
			});
			Call(form, "AddNewFileItems_Click");
			// After "..", the explorer is back in folder, and choosing "[sub]" queues both of that
			// folder's files, so c.txt ends up in the queue twice.
			OnDialog(f => f is FileExplorer, f => { openedAt = ((FileExplorer)f).CurrentPath; Explore((FileExplorer)f, "..", "OpenButton_Click"); Explore((FileExplorer)f, "[sub]", "ChooseButton_Click"); });
			Call(form, "AddNewFileItems_Click");
			Assert.Equal(Path.Combine(folder, "sub"), openedAt);
			Assert.Equal(new[] { "a.bin", "c.txt", "c.txt", "d.txt" }, queue.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n));

			// Row 0 is a.bin, so removing it moves the c.txt from the second add to the top.
			queue.Items[0].Selected = true;
			Call(form, "RemoveSelectedFileItem_Click");
			Assert.Equal(3, queue.Items.Count);
			Assert.Equal("c.txt", queue.Items[0].Text);

			OnMessageBox(DialogResult.No);
			Call(form, "RemoveAllFileItems_Click");
			Assert.Equal(Key(34), LastMessage);
			Assert.Equal(3, queue.Items.Count);
			OnMessageBox(DialogResult.Yes);
			Call(form, "RemoveAllFileItems_Click");
			Assert.Empty(queue.Items);
			form.Close();
		}
	}
}
