// A small replacement of the OBEX library Brecham.Obex, which no registry serves.
// Picks a Bluetooth device (unless one was chosen before), connects to it and opens an OBEX
// session, reporting progress in a status control.
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Windows.Forms;

namespace Brecham.Obex.Net
{
	public class GuiObexSessionConnection
	{
		readonly Control status;
		BluetoothClient client;

		public GuiObexSessionConnection(ProtocolFamily family, bool unused, Control status)
		{
			this.status = status;
			ObexBufferSize = 2048;
			MaxSendSize = 2048;
		}

		public int ObexBufferSize { get; set; }
		public int MaxSendSize { get; set; }
		public bool IsConnectedBefore { get; set; }
		public string RemoteBlueAddress { get; set; }
		public Stream PeerStream { get; private set; }
		public ObexClientSession ObexClientSession { get; private set; }

		public bool Connect()
		{
			if (!IsConnectedBefore)
			{
				BluetoothDeviceInfo device;
				using (SelectBluetoothDeviceDialog dialog = new SelectBluetoothDeviceDialog())
				{
					dialog.ShowDialog();
					device = dialog.SelectedDevice;
				}
				if (device == null)
				{
					status.Text = "Connection cancelled";
					throw new OperationCanceledException("No Bluetooth device was selected.");
				}
				RemoteBlueAddress = device.DeviceAddress.ToString();
			}
			status.Text = "Connecting...";
			status.Update();
			client = new BluetoothClient();
			client.Connect(BluetoothAddress.Parse(RemoteBlueAddress));
			PeerStream = client.GetStream();
			// Packets are no larger than the smaller of the two sizes.
			ObexClientSession session = new ObexClientSession(PeerStream, Math.Min(ObexBufferSize, MaxSendSize));
			session.Connect();
			ObexClientSession = session;
			status.Text = "Connected";
			return true;
		}

		public void Close()
		{
			try
			{
				if (ObexClientSession != null)
					ObexClientSession.Disconnect();
			}
			catch (IOException)
			{
				// The peer has already gone, for example after a failed put.
			}
			finally
			{
				ObexClientSession = null;
				if (client != null)
					client.Close();
			}
		}
	}
}
