/*
 * Abstract base for output filters that compress: each subclass supplies its content-encoding
 * name, and the compression level is fixed at construction and readable by subclasses.
 */
using System.IO;

namespace MS.Services.Compression
{
	public abstract class HttpCompressingFilter : HttpOutputFilter
	{
		private CompressionLevels _compressionLevel;
		public abstract string NameOfContentEncoding { get; }
		protected HttpCompressingFilter(Stream baseStream, CompressionLevels compressionLevel)
			: base(baseStream)
		{
			_compressionLevel = compressionLevel;

		}
		protected CompressionLevels CompressionLevel
		{
			get { return _compressionLevel; }
		}
	}
}
