// A small replacement of the OBEX library Brecham.Obex, which no registry serves.
// A read-only stream that passes reads through to another stream and counts the bytes read.
using System;
using System.IO;

namespace Brecham.Obex
{
	public class ReadProgressStream : Stream
	{
		readonly Stream inner;
		long readLength;
		long totalReadLength = -1;

		public ReadProgressStream(Stream inner)
		{
			this.inner = inner;
		}

		public void SetTotalReadLength(long length)
		{
			totalReadLength = length;
		}

		public long ReadLength
		{
			get { return readLength; }
		}

		public double ReadPercentage
		{
			get
			{
				long total = Length;
				return total > 0 ? readLength * 100.0 / total : 0;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int read = inner.Read(buffer, offset, count);
			readLength += read;
			return read;
		}

		public override long Length
		{
			get { return totalReadLength >= 0 ? totalReadLength : inner.Length; }
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Position
		{
			get { return readLength; }
			set { throw new NotSupportedException(); }
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Close();
			base.Dispose(disposing);
		}
	}
}
