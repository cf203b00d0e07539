// A small replacement of the OBEX library Brecham.Obex, which no registry serves.
// The client side of an OBEX session: CONNECT, PUT and DISCONNECT over a peer stream.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Brecham.Obex
{
	public class ObexClientSession
	{
		const byte Continue = 0x90;
		const byte Success = 0xA0;

		readonly Stream peer;
		readonly int bufferSize;
		int peerMaxPacket;

		public ObexClientSession(Stream peer, int bufferSize)
		{
			this.peer = peer;
			this.bufferSize = bufferSize;
			peerMaxPacket = bufferSize;
		}

		public void Connect()
		{
			byte[] response = Request(0x80, new byte[] { 0x10, 0x00, (byte)(bufferSize >> 8), (byte)bufferSize });
			Check(response, Success);
			if (response.Length < 7)
				throw new ProtocolViolationException("OBEX CONNECT answer too short.");
			peerMaxPacket = (response[5] << 8) | response[6];
		}

		public void PutFrom(Stream source, string name, string type, long length)
		{
			MemoryStream headers = new MemoryStream();
			WriteHeader(headers, 0x01, Encoding.BigEndianUnicode.GetBytes(name + "\0"));
			if (type != null)
				WriteHeader(headers, 0x42, Encoding.ASCII.GetBytes(type + "\0"));
			headers.WriteByte(0xC3);
			headers.Write(new byte[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length }, 0, 4);
			Check(Request(0x02, headers.ToArray()), Continue);
			// Each body packet holds the 3-byte packet prefix and the 3-byte header prefix.
			byte[] chunk = new byte[Math.Min(bufferSize, peerMaxPacket) - 6];
			while (true)
			{
				int read = source.Read(chunk, 0, chunk.Length);
				MemoryStream body = new MemoryStream();
				if (read == 0)
				{
					WriteHeader(body, 0x49, new byte[0]);
					Check(Request(0x82, body.ToArray()), Success);
					return;
				}
				byte[] data = new byte[read];
				Array.Copy(chunk, data, read);
				WriteHeader(body, 0x48, data);
				Check(Request(0x02, body.ToArray()), Continue);
			}
		}

		public void Disconnect()
		{
			Request(0x81, new byte[0]);
		}

		static void WriteHeader(Stream packet, byte id, byte[] value)
		{
			int length = value.Length + 3;
			packet.WriteByte(id);
			packet.WriteByte((byte)(length >> 8));
			packet.WriteByte((byte)length);
			packet.Write(value, 0, value.Length);
		}

		static void Check(byte[] response, byte expected)
		{
			if (response[0] != expected)
				throw new ProtocolViolationException(string.Format("OBEX peer answered 0x{0:X2}, expected 0x{1:X2}.", response[0], expected));
		}

		/// <summary>
		/// Sends one packet and returns the whole answer packet.
		/// </summary>
		byte[] Request(byte opcode, byte[] content)
		{
			int length = content.Length + 3;
			byte[] packet = new byte[length];
			packet[0] = opcode;
			packet[1] = (byte)(length >> 8);
			packet[2] = (byte)length;
			Array.Copy(content, 0, packet, 3, content.Length);
			peer.Write(packet, 0, packet.Length);
			peer.Flush();
			byte[] prefix = ReadFully(3);
			byte[] response = new byte[(prefix[1] << 8) | prefix[2]];
			Array.Copy(prefix, response, 3);
			Array.Copy(ReadFully(response.Length - 3), 0, response, 3, response.Length - 3);
			return response;
		}

		byte[] ReadFully(int count)
		{
			byte[] buffer = new byte[count];
			int done = 0;
			while (done < count)
			{
				int read = peer.Read(buffer, done, count - done);
				if (read == 0)
					throw new EndOfStreamException("The OBEX peer closed the connection.");
				done += read;
			}
			return buffer;
		}
	}
}
