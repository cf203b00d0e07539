/*
 * Drives file sending from the main form against a device started by the harness. Files are queued
 * by calling the private LoadFilesInFileList through reflection, the device is picked, and
 * SendFileMenu_Click starts the transfer. Tests then wait on the status column of
 * SelectedFilesList and compare what reached the inbox byte for byte. Cases cover a full send,
 * cancel, a failed connect followed by a retry, unreadable or unstorable files, and command-line
 * starts with a path that exists or is missing.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using InTheHand.Net.Bluetooth;
using Xunit;
using static PersianBlue.Tests.Harness;

namespace PersianBlue.Tests
{
	public class SendTests
	{
		static void Queue(MainForm form, string folder)
		{
			// LoadFilesInFileList is non-public, so it is found by name and invoked with the
			// folder as its only argument.
			typeof(MainForm).GetMethod("LoadFilesInFileList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { folder });
		}

		static ListView Rows(MainForm form)
		{
			return Get<ListView>(form, "SelectedFilesList");
		}

		static void AssertArrived(string folder, string inbox, params string[] names)
		{
			// Inbox names are sorted, so callers must pass names already in sorted order; the byte
			// check then compares each file with its source.
			Assert.Equal(names, Directory.GetFiles(inbox).Select(Path.GetFileName).OrderBy(n => n));
			foreach (string name in names)
				Assert.Equal(File.ReadAllBytes(Path.Combine(folder, name)), File.ReadAllBytes(Path.Combine(inbox, name)));
		}

		[Fact]
		public void SendPushesEveryQueuedFileToTheDevicePickedOnce()
		{
			Reset();
			string inbox = StartDevice();
			string folder = NewFolder("big.bin:3000000", "small.bin:700");
			MainForm form = Open();
			Queue(form, folder);
			PickDevice();
			Call(form, "SendFileMenu_Click");
			Assert.True(Get<Button>(form, "CancelSendProcess").Visible);
			// The timer is ticked by hand once so the progress labels are filled without waiting
			// for the real timer.
			Call(form, "SendFileTimer_Tick");
			Assert.Matches(string.Format(@"^\d+ {0} {1} \d+ {0}$", Key(28), Key(29)), Get<Label>(form, "SendDetail").Text);
			Assert.StartsWith(Key(32) + ": 0:0:0 - " + Key(33) + ": ", Get<Label>(form, "SearchStatusMessage").Text);
			// The main menu stays disabled for as long as the send runs.
			Assert.False(Get<MenuItem>(form, "MainBlueMenu").Enabled);
			// The queue cannot be changed while it is sent.
			Rows(form).Items[1].Selected = true;
			Assert.False(Get<Button>(form, "RemoveSelectedFileItem").Enabled);
			// SubItems[2] is the per-row status; the send is finished once every row shows
			// Key(27).
			WaitFor(() => Rows(form).Items.Cast<ListViewItem>().All(r => r.SubItems[2].Text == Key(27)));
			AssertArrived(folder, inbox, "big.bin", "small.bin");
			Assert.Equal(Key(26), Get<Label>(form, "SearchStatusMessage").Text);
			Assert.True(Get<MenuItem>(form, "MainBlueMenu").Enabled);
			// When the queue is done the menu is enabled again and the cancel button is hidden.
			Assert.False(Get<Button>(form, "CancelSendProcess").Visible);
			form.Close();
		}

		[Fact]
		public void CancelStopsAfterTheCurrentFile()
		{
			Reset();
			string inbox = StartDevice();
			MainForm form = Open();
			Queue(form, NewFolder("one.bin:200000", "two.bin:200000"));
			string first = Rows(form).Items[0].Text;
			PickDevice();
			Call(form, "SendFileMenu_Click");
			// Cancel comes straight after the start, yet the first file still arrives in full and
			// the second never begins.
			Call(form, "CancelSendProcess_Click");
			WaitFor(() => !Get<Button>(form, "CancelSendProcess").Visible);
			Assert.Equal(new[] { first }, Directory.GetFiles(inbox).Select(Path.GetFileName));
			// The first row is marked Key(27) and the unsent second row keeps Key(22).
			Assert.Equal(new[] { Key(27), Key(22) }, Rows(form).Items.Cast<ListViewItem>().Select(r => r.SubItems[2].Text));
			form.Close();
		}

		[Fact]
		public void FailedConnectShowsItsTextAndTheQueueCanBeSentLater()
		{
			Reset();
			// Port 0 makes the OS choose a free port; the listener is then stopped so nothing
			// answers on it.
			TcpListener nobody = new TcpListener(IPAddress.Loopback, 0);
			nobody.Start();
			InRange(((IPEndPoint)nobody.LocalEndpoint).Port);
			nobody.Stop();
			string folder = NewFolder("late.bin:5000");
			MainForm form = Open();
			Queue(form, folder);
			PickDevice();
			Call(form, "SendFileMenu_Click");
			// The failed connect returns at once with Key(25), and the add button stays enabled so
			// the queue can still be edited.
			Assert.Equal(Key(25), Get<Label>(form, "SearchStatusMessage").Text);
			Assert.True(Get<Button>(form, "AddNewFileItems").Enabled);
			Assert.Equal(Key(22), Rows(form).Items[0].SubItems[2].Text);

			string inbox = StartDevice();
			PickDevice();
			Call(form, "SendFileMenu_Click");
			// The same queue is sent once a device is running again, with no re-queueing.
			WaitFor(() => Rows(form).Items[0].SubItems[2].Text == Key(27));
			AssertArrived(folder, inbox, "late.bin");
			form.Close();
		}

		[Fact]
		public void AFileThatCannotBeReadOrStoredIsNotMarkedSent()
		{
			Reset();
			string inbox = StartDevice();
			MainForm form = Open();
			Queue(form, NewFolder("gone.bin", "kept.bin"));
			// SubItems[3] holds the full source path, so this removes the first queued file from
			// disk before sending.
			File.Delete(Rows(form).Items[0].SubItems[3].Text);
			Call(form, "SendFileMenu_Click");
			// No device is picked for this attempt, and the send stops with Key(25).
			Assert.Equal(Key(25), Get<Label>(form, "SearchStatusMessage").Text);
			Assert.True(Get<Button>(form, "AddNewFileItems").Enabled);

			// Without its inbox the phone drops the link at the end of the put.
			Directory.Delete(inbox);
			Rows(form).Items[0].Remove();
			PickDevice();
			Call(form, "SendFileMenu_Click");
			WaitFor(() => !Get<Button>(form, "CancelSendProcess").Visible);
			// The storage failure lands on the row's status as Key(25) rather than Key(27).
			Assert.Equal(Key(25), Rows(form).Items[0].SubItems[2].Text);
			form.Close();
		}

		[Fact]
		public void CommandLineSendsTheFolderWithTheRadioOnAndSetsItBackOnClose()
		{
			Reset();
			// The radio starts powered off so the test can see the command-line send switch it on.
			BluetoothRadio.PrimaryRadio.Mode = RadioMode.PowerOff;
			string inbox = StartDevice();
			string folder = NewFolder("x.bin:40000", "y.bin:10");
			PickDevice();
			// Passing the folder to Open starts the send without any menu click.
			MainForm form = Open(folder);
			WaitFor(() => Rows(form).Items.Cast<ListViewItem>().All(r => r.SubItems[2].Text == Key(27)));
			AssertArrived(folder, inbox, "x.bin", "y.bin");
			Assert.Equal(RadioMode.Connectable, BluetoothRadio.PrimaryRadio.Mode);
			form.Close();
			// Closing the form puts the radio back in the mode it had before the program started.
			Assert.Equal(RadioMode.PowerOff, BluetoothRadio.PrimaryRadio.Mode);
		}

		[Fact]
		public void CommandLinePathThatDoesNotExistSendsNothing()
		{
			Reset();
			// The path points inside a fresh, empty folder, so it does not exist.
			MainForm form = Open(Path.Combine(NewFolder(), "missing"));
			Assert.Equal(Key(22), Get<Label>(form, "SearchStatusMessage").Text);
			Assert.Empty(Rows(form).Items);
			form.Close();
		}
	}
}
