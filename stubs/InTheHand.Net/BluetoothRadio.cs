// Stand-in for 32feet.NET's InTheHand.Net.Bluetooth radio: this machine has no Bluetooth radio.
// The mode outlives the program as a radio's does: it is kept in the file that BLUETOOTH_RADIO_FILE
// names (~/.bluetooth-radio when unset), and is Connectable while there is none.
using System;
using System.IO;

namespace InTheHand.Net.Bluetooth
{
	public enum RadioMode
	{
		PowerOff,
		Connectable,
		Discoverable
	}

	public class BluetoothRadio
	{
		static readonly BluetoothRadio primary = new BluetoothRadio();

		public static BluetoothRadio PrimaryRadio
		{
			get { return primary; }
		}

		static string ModeFile
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("BLUETOOTH_RADIO_FILE");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bluetooth-radio");
				return path;
			}
		}

		public RadioMode Mode
		{
			get
			{
				if (!File.Exists(ModeFile)) return RadioMode.Connectable;
				return (RadioMode)Enum.Parse(typeof(RadioMode), File.ReadAllText(ModeFile).Trim());
			}
			set { File.WriteAllText(ModeFile, value.ToString()); }
		}

		public string Name
		{
			get { return Environment.MachineName; }
		}
	}
}
