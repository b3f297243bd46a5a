/*
 * Compresses response bytes with gzip on their way to the base stream and reports "gzip" as the
 * content encoding. The gzip stream is created on the first Write, and Close must run to finish
 * it.
 */
using System.IO;

using ICSharpCode.SharpZipLib.GZip;

namespace MS.Services.Compression
{
	public class GZipFilter : HttpCompressingFilter
	{
		private GZipOutputStream m_stream = null;

		public GZipFilter(Stream baseStream)
			: base(baseStream, CompressionLevels.Normal)
		{
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			if (m_stream == null)
				m_stream = new GZipOutputStream(BaseStream);
			m_stream.Write(buffer, offset, count);
		}

		public override string NameOfContentEncoding
		{
			get { return "gzip"; }
		}
		public override void Close()
		{
			if (m_stream != null)
				m_stream.Finish();
			base.Close();
		}
	}
}
