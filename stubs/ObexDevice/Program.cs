// Stands in for a remote Bluetooth device: a phone's OBEX inbox. It accepts OBEX connections on a
// loopback port, one after another, and saves every object put to it under its name in a folder.
// Usage: mono ObexDevice.exe <port> <folder>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ObexDevice
{
	public class Program
	{
		const int MaxPacket = 8192;

		public static void Main(string[] args)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Serve(listener, args[1]);
		}

		/// <summary>
		/// Serves connections until the listener is stopped.
		/// </summary>
		public static void Serve(TcpListener listener, string folder)
		{
			Directory.CreateDirectory(folder);
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				try
				{
					Session(client.GetStream(), folder);
				}
				catch (IOException)
				{
					// The client went away without DISCONNECT; an unfinished object is dropped.
				}
				finally
				{
					client.Close();
				}
			}
		}

		static void Session(Stream stream, string folder)
		{
			string name = null;
			MemoryStream body = new MemoryStream();
			while (true)
			{
				byte[] packet = ReadPacket(stream);
				if (packet == null)
					return;
				byte opcode = packet[0];
				if (opcode == 0x80)
				{
					Answer(stream, 0xA0, new byte[] { 0x10, 0x00, MaxPacket >> 8, MaxPacket & 0xFF });
				}
				else if (opcode == 0x02 || opcode == 0x82)
				{
					int i = 3;
					while (i < packet.Length)
					{
						byte id = packet[i];
						int length;
						if ((id & 0xC0) == 0x80)
							length = 2;
						else if ((id & 0xC0) == 0xC0)
							length = 5;
						else
							length = (packet[i + 1] << 8) | packet[i + 2];
						if (id == 0x01)
							name = Encoding.BigEndianUnicode.GetString(packet, i + 3, length - 3).TrimEnd('\0');
						else if (id == 0x48 || id == 0x49)
							body.Write(packet, i + 3, length - 3);
						i += length;
					}
					if (opcode == 0x02)
					{
						Answer(stream, 0x90, new byte[0]);
					}
					else
					{
						if (name != null)
							File.WriteAllBytes(Path.Combine(folder, name), body.ToArray());
						name = null;
						body = new MemoryStream();
						Answer(stream, 0xA0, new byte[0]);
					}
				}
				else if (opcode == 0x81)
				{
					Answer(stream, 0xA0, new byte[0]);
					return;
				}
				else
				{
					Answer(stream, 0xD1, new byte[0]);
				}
			}
		}

		static void Answer(Stream stream, byte code, byte[] content)
		{
			int length = content.Length + 3;
			byte[] packet = new byte[length];
			packet[0] = code;
			packet[1] = (byte)(length >> 8);
			packet[2] = (byte)length;
			Array.Copy(content, 0, packet, 3, content.Length);
			stream.Write(packet, 0, length);
		}

		/// <summary>
		/// Reads one whole packet, or returns null when the client closed the connection between packets.
		/// </summary>
		static byte[] ReadPacket(Stream stream)
		{
			byte[] prefix = new byte[3];
			if (!ReadFully(stream, prefix, 0, 3, true))
				return null;
			byte[] packet = new byte[(prefix[1] << 8) | prefix[2]];
			Array.Copy(prefix, packet, 3);
			ReadFully(stream, packet, 3, packet.Length - 3, false);
			return packet;
		}

		static bool ReadFully(Stream stream, byte[] buffer, int offset, int count, bool endAllowed)
		{
			int done = 0;
			while (done < count)
			{
				int read = stream.Read(buffer, offset + done, count - done);
				if (read == 0)
				{
					if (endAllowed && done == 0)
						return false;
					throw new EndOfStreamException();
				}
				done += read;
			}
			return true;
		}
	}
}
