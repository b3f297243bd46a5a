/*
 * Base for write-only response filters: a subclass supplies Write, which the abstract Stream
 * leaves open, and sends its output to BaseStream. Reading, seeking, Length, Position and
 * SetLength all throw NotSupportedException. Flush and Close go straight to the wrapped stream,
 * and CanWrite reports whatever that stream reports.
 */
using System;
using System.IO;

namespace MS.Services.Compression
{
	/// <summary>
	/// A write-only stream set as an HTTP response filter; it hands the filtered bytes on to the
	/// response's own stream.
	/// </summary>
	public abstract class HttpOutputFilter : Stream
	{
		private Stream _sink;

		protected HttpOutputFilter(Stream baseStream)
		{
			_sink = baseStream;
		}

		protected Stream BaseStream
		{
			get { return _sink; }
		}

		public override bool CanRead
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return _sink.CanWrite; }
		}

		public override long Length
		{
			get { throw new NotSupportedException(); }
		}

		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override long Seek(long offset, SeekOrigin direction)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long length)
		{
			throw new NotSupportedException();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override void Flush()
		{
			_sink.Flush();
		}

		public override void Close()
		{
			// Closing the filter also closes the wrapped response stream, so a subclass that holds
			// buffered bytes has to write them to BaseStream before it calls base.Close.
			_sink.Close();
		}
	}
}
