/*
 * Hash algorithm choices named after System.Security.Cryptography algorithms; SHA1 is the default.
 */
using System.Security.Cryptography;

namespace MS.Services
{
	public enum EncryptionHashAlgorithm
	{
		SHA1,
		SHA512,
		SHA384,
		SHA256,
		MD5
	}
}
