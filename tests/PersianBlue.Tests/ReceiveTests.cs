/*
 * Checks the service controls through the main form and the ServiceController class directly. The
 * form test flips the OBEX service with the radio buttons and Apply, then confirms both the status
 * label and a fresh controller on "OBX0:". The controller test covers listing, Stop/Start,
 * renaming, repeated listing and Dispose, and checks that an unknown name fails. Every test that
 * opens a form starts from Reset and closes the form at the end.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using InTheHand.ServiceProcess;
using Xunit;
using static PersianBlue.Tests.Harness;

namespace PersianBlue.Tests
{
	public class ReceiveTests
	{
		[Fact]
		public void ApplyStopsAndStartsTheObexService()
		{
			Reset();
			MainForm form = Open();
			Label state = Get<Label>(form, "ObexServiceLabel");
			// The label joins two Key texts with a colon, and only the second part changes between
			// running and stopped.
			Assert.Equal(Key(8) + ":" + Key(3), state.Text);
			Assert.True(Get<RadioButton>(form, "WMObexStart").Checked);

			Get<RadioButton>(form, "WMObexStop").Checked = true;
			Call(form, "ApplyObexService_Click");
			Assert.Equal(Key(8) + ":" + Key(1), state.Text);
			// A new controller is opened on the same name, so the check reads the service itself
			// rather than the form's own view of it.
			Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("OBX0:").Status);

			Get<RadioButton>(form, "WMObexStart").Checked = true;
			Call(form, "ApplyObexService_Click");
			Assert.Equal(Key(8) + ":" + Key(3), state.Text);
			Assert.Equal(ServiceControllerStatus.Running, new ServiceController("OBX0:").Status);
			form.Close();
		}

		[Fact]
		public void ServiceControllerListsStartsAndStopsServices()
		{
			// Exactly these three names must be listed, compared after sorting so the order of
			// GetServices does not matter.
			Assert.Equal(new[] { "HTP0:", "OBX0:", "TEL0:" }, ServiceController.GetServices().Select(s => s.ServiceName).OrderBy(n => n));
			ServiceController telnet = ServiceController.GetServices().Single(s => s.ServiceName == "TEL0:");
			telnet.Stop();
			// Stopping through one handle must be visible through a separately constructed
			// controller.
			Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("TEL0:").Status);
			telnet.Start();
			Assert.Equal(ServiceControllerStatus.Running, telnet.Status);

			// Renaming closes the handle and opens one to the named service.
			telnet.ServiceName = "HTP0:";
			Assert.Equal("HTP0:", telnet.ServiceName);
			telnet.Stop();
			Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("HTP0:").Status);
			telnet.Start();
			// Listing closes the handles it opens, so it can be repeated for as long as the program runs.
			for (int i = 0; i < 30; i++)
				ServiceController.GetServices();
			ServiceController obex = new ServiceController("OBX0:");
			obex.Dispose();
			// After Dispose the name reads back as an empty string, not the name it was opened
			// with.
			Assert.Equal("", obex.ServiceName);
		}

		[Fact]
		public void UnknownServiceNameThrows()
		{
			// The failure is raised by the constructor itself, before any Status or Stop call.
			Assert.Throws<Win32Exception>(() => new ServiceController("XYZ0:"));
		}
	}
}
