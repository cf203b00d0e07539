// Stand-in for 32feet.NET's device picker: lists the devices the Bluetooth stand-in finds.
// OK chooses the selected device; Cancel chooses none.
using System.Windows.Forms;
using InTheHand.Net.Sockets;

namespace InTheHand.Windows.Forms
{
	public class SelectBluetoothDeviceDialog : Form
	{
		readonly ListBox devices = new ListBox();

		public SelectBluetoothDeviceDialog()
		{
			Text = "Bluetooth devices";
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Dock = DockStyle.Bottom;
			devices.Dock = DockStyle.Fill;
			devices.DisplayMember = "DeviceName";
			devices.Items.AddRange(new BluetoothClient().DiscoverDevices());
			if (devices.Items.Count > 0) devices.SelectedIndex = 0;
			Controls.Add(devices);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public BluetoothDeviceInfo SelectedDevice
		{
			get { return DialogResult == DialogResult.OK ? (BluetoothDeviceInfo)devices.SelectedItem : null; }
		}
	}
}
