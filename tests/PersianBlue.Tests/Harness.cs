using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using InTheHand.Net.Bluetooth;
using Microsoft.Win32;
using PersianBlue;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PersianBlue.Tests
{
	/// <summary>
	/// Installs the program into a folder of its own, as the installer does, and drives MainForm
	/// the way a user does: its handlers, its controls and the dialogs they open.
	/// </summary>
	static class Harness
	{
		public static readonly string InstallDir = NewFolder();

		static Harness()
		{
			foreach (string file in Directory.GetFiles(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "*.lng"))
				File.Copy(file, Path.Combine(InstallDir, Path.GetFileName(file)));
			Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Apps\Belberel PersianBlue", "InstallDir", InstallDir);
			Environment.SetEnvironmentVariable("BLUETOOTH_RADIO_FILE", Path.Combine(InstallDir, "radio"));
		}

		public static string NewFolder(params string[] files)
		{
			string folder = Path.Combine(Path.GetTempPath(), "PersianBlueTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Random random = new Random(files.Length);
			foreach (string file in files)
			{
				string[] nameAndSize = file.Split(':');
				byte[] data = new byte[nameAndSize.Length > 1 ? int.Parse(nameAndSize[1]) : 10];
				random.NextBytes(data);
				File.WriteAllBytes(Path.Combine(folder, nameAndSize[0]), data);
			}
			return folder;
		}

		/// <summary>
		/// The settings as the first start leaves them, with the radio on.
		/// </summary>
		public static void Reset()
		{
			Registry.CurrentUser.DeleteSubKeyTree("BelbeRelPersianBlue", false);
			RegistryEngine.SetDefaultSetting();
			BluetoothRadio.PrimaryRadio.Mode = RadioMode.Connectable;
		}

		public static MainForm Open(string argument = "")
		{
			MainForm form = new MainForm(argument);
			form.Show();
			return form;
		}

		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static void Call(object owner, string handler)
		{
			owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { owner, EventArgs.Empty });
		}

		/// <summary>
		/// The window's title in the language, as its installed .lng file holds it.
		/// </summary>
		public static string FirstLine(string language)
		{
			return File.ReadAllLines(Path.Combine(InstallDir, language + ".lng"))[0];
		}

		public static string Key(int index)
		{
			return LanguageEngine.GetLanguageKeyByIndex(index);
		}

		/// <summary>
		/// Answers the next dialog that matches, once it shows, from inside its modal loop.
		/// </summary>
		public static void OnDialog(Func<Form, bool> match, Action<Form> answer)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if (dialog == null) return;
				timer.Dispose();
				answer(dialog);
			};
			timer.Start();
		}

		public static string LastMessage;

		public static void OnMessageBox(DialogResult answer)
		{
			LastMessage = null;
			OnDialog(f => f.GetType().Name == "MessageBoxForm", f => { LastMessage = Get<string>(f, "msgbox_text"); f.DialogResult = answer; });
		}

		public static void PickDevice()
		{
			OnDialog(f => f is InTheHand.Windows.Forms.SelectBluetoothDeviceDialog, f => f.DialogResult = DialogResult.OK);
		}

		/// <summary>
		/// Selects an entry of the open file explorer ("[name]" for a folder) and clicks a button's handler.
		/// </summary>
		public static void Explore(FileExplorer explorer, string entry, string handler)
		{
			ListBox entries = Get<ListBox>(explorer, "EntriesList");
			entries.SelectedIndex = entries.Items.IndexOf(entry);
			Call(explorer, handler);
		}

		public static void WaitFor(Func<bool> done)
		{
			DateTime deadline = DateTime.Now.AddSeconds(60);
			while (!done())
			{
				Assert.True(DateTime.Now < deadline, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// A stand-in phone in range, saving into the returned folder.
		/// </summary>
		public static string StartDevice()
		{
			string inbox = NewFolder();
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			new Thread(() => ObexDevice.Program.Serve(listener, inbox)) { IsBackground = true }.Start();
			InRange(((IPEndPoint)listener.LocalEndpoint).Port);
			return inbox;
		}

		public static void InRange(int port)
		{
			Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "Phone,00:11:22:33:44:55," + port);
		}
	}
}
