using System;
using System.Windows.Forms;
using InTheHand.Net.Bluetooth;
using Xunit;
using static PersianBlue.Tests.Harness;

namespace PersianBlue.Tests
{
	public class BluetoothTests
	{
		[Fact]
		public void ApplySetsTheRadioModeAndTheSendMenuFollows()
		{
			Reset();
			MainForm form = Open();
			Assert.Equal(Key(8) + ":" + Key(1), Get<Label>(form, "BlueToothStatus").Text);
			Assert.Equal(Key(24) + ": " + Environment.MachineName, Get<Label>(form, "BlueToothName").Text);

			Get<RadioButton>(form, "DisableStatus").Checked = true;
			Call(form, "ChangeBluetoothStatusButton_Click");
			Assert.Equal(Key(8) + ":" + Key(3), Get<Label>(form, "BlueToothStatus").Text);
			// With the radio off the send menu is disabled; it is enabled again once the radio is
			// discoverable.
			Assert.False(Get<MenuItem>(form, "MainBlueMenu").Enabled);
			form.Close();

			// A fresh form must read the mode back from the radio: the powered-off radio left by
			// the close keeps DisableStatus checked.
			form = Open();
			Assert.Equal(RadioMode.PowerOff, BluetoothRadio.PrimaryRadio.Mode);
			Assert.True(Get<RadioButton>(form, "DisableStatus").Checked);
			Get<RadioButton>(form, "VisibleStatus").Checked = true;
			Call(form, "ChangeBluetoothStatusButton_Click");
			Assert.Equal(Key(8) + ":" + Key(2), Get<Label>(form, "BlueToothStatus").Text);
			Assert.True(Get<MenuItem>(form, "MainBlueMenu").Enabled);
			Assert.Equal(RadioMode.Discoverable, BluetoothRadio.PrimaryRadio.Mode);
			form.Close();
		}
	}
}
