// Stand-in for 32feet.NET's device discovery and connections: this machine has no Bluetooth.
// The devices in range are the ones BLUETOOTH_DEVICES names, as "name,address,port" entries
// separated by ';'; each is reached through the stand-in device listening on that loopback port.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using InTheHand.Net.Bluetooth;

namespace InTheHand.Net
{
	public class BluetoothAddress
	{
		readonly string address;

		BluetoothAddress(string address)
		{
			this.address = address;
		}

		public static BluetoothAddress Parse(string address)
		{
			string hex = address.Replace(":", "").ToUpperInvariant();
			if (hex.Length != 12) throw new FormatException("Not a Bluetooth address: " + address);
			Convert.ToInt64(hex, 16);
			return new BluetoothAddress(hex);
		}

		public override string ToString()
		{
			return address;
		}
	}
}

namespace InTheHand.Net.Sockets
{
	public class BluetoothDeviceInfo
	{
		internal BluetoothDeviceInfo(string name, BluetoothAddress address, int port)
		{
			DeviceName = name;
			DeviceAddress = address;
			Port = port;
		}

		public string DeviceName { get; private set; }
		public BluetoothAddress DeviceAddress { get; private set; }
		internal int Port { get; private set; }
	}

	public class BluetoothClient : IDisposable
	{
		TcpClient client;

		/// <summary>
		/// The devices in range; none while the radio is off.
		/// </summary>
		public BluetoothDeviceInfo[] DiscoverDevices()
		{
			List<BluetoothDeviceInfo> devices = new List<BluetoothDeviceInfo>();
			string setting = Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES");
			if (BluetoothRadio.PrimaryRadio.Mode == RadioMode.PowerOff || string.IsNullOrEmpty(setting))
				return devices.ToArray();
			foreach (string entry in setting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = entry.Split(',');
				devices.Add(new BluetoothDeviceInfo(parts[0], BluetoothAddress.Parse(parts[1]), int.Parse(parts[2])));
			}
			return devices.ToArray();
		}

		/// <summary>
		/// Fails as on a device when the radio is off, the address is not in range or nothing listens.
		/// </summary>
		public void Connect(BluetoothAddress address)
		{
			if (BluetoothRadio.PrimaryRadio.Mode == RadioMode.PowerOff)
				throw new SocketException((int)SocketError.NetworkDown);
			foreach (BluetoothDeviceInfo device in DiscoverDevices())
			{
				if (device.DeviceAddress.ToString() == address.ToString())
				{
					client = new TcpClient();
					client.Connect(IPAddress.Loopback, device.Port);
					return;
				}
			}
			throw new SocketException((int)SocketError.HostNotFound);
		}

		public NetworkStream GetStream()
		{
			return client.GetStream();
		}

		public void Close()
		{
			if (client != null) client.Close();
		}

		public void Dispose()
		{
			Close();
		}
	}
}
