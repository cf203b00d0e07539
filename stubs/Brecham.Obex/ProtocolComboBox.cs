// A small replacement of the OBEX library Brecham.Obex, which no registry serves.
// Lists the protocols a connection can use: only Bluetooth here.
using System.Net.Sockets;
using System.Windows.Forms;

namespace Brecham.Obex.Net.Forms
{
	public class ProtocolComboBox : ComboBox
	{
		public ProtocolComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			Items.Add("Bluetooth");
			SelectedIndex = 0;
		}

		/// <summary>
		/// Bluetooth's address family number, the only protocol listed.
		/// </summary>
		public ProtocolFamily SelectedProtocol
		{
			get { return (ProtocolFamily)32; }
		}
	}
}
