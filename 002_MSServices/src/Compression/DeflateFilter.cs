/*
 * Wraps an output stream so that bytes written to it leave compressed by SharpZipLib's Deflater.
 * The deflater and its output stream are built on the first Write, and Close finishes that stream
 * before the base class closes.
 */
using System.IO;
using MS.Services;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace MS.Services.Compression
{
    /// <summary>
    /// Compresses the response body in the zlib format that the "deflate" content encoding names.
    /// </summary>
    public class DeflateFilter : HttpCompressingFilter
    {
        public DeflateFilter(Stream baseStream) : this(baseStream, CompressionLevels.Normal) 
        {

        }

        /// <summary>
        /// Null until the first Write, so a filter that is never written to creates no compressor.
        /// </summary>
        private DeflaterOutputStream m_stream = null;

        public DeflateFilter(Stream baseStream, CompressionLevels compressionLevel)
            : base(baseStream, compressionLevel)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (m_stream == null)
            {
                Deflater deflater;
                // High maps to BEST_COMPRESSION, Low to BEST_SPEED, and Normal or any other value
                // to DEFAULT_COMPRESSION. The false argument keeps the zlib header and trailer.
                switch (this.CompressionLevel)
                {
                    case CompressionLevels.Normal:
                    default:
                        deflater = new Deflater(Deflater.DEFAULT_COMPRESSION, false);
                        break;

                    case CompressionLevels.High:
                        deflater = new Deflater(Deflater.BEST_COMPRESSION, false);
                        break;

                    case CompressionLevels.Low:
                        deflater = new Deflater(Deflater.BEST_SPEED, false);
                        break;

                }

                m_stream = new DeflaterOutputStream(BaseStream, deflater);
            }

            m_stream.Write(buffer, offset, count);
        }

        public override string NameOfContentEncoding
        {
            get
            {
                return "deflate";
            }
        }

        public override void Close()
        {
            // Finish writes the buffered data and trailer into BaseStream without closing it, and
            // base.Close is left to close the stream.
            if (m_stream != null)
                m_stream.Finish();
            base.Close();
        }
    }
}
