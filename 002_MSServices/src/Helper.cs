/*
 * Shared static utilities for the service layer. Two pairs of methods read the membership and role
 * manager sections from the application configuration and build a named provider from its
 * settings, returning null when the section or the name is absent. A private hex codec turns bytes
 * into uppercase hex text and back, and the two private cipher routines use it to carry
 * Rijndael-CBC output as hex. ParseParameters fills brace-delimited placeholders in a template
 * string with values from the request context's execution parameters.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.Configuration;
using System.Web.Security;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Scripting.Hosting;
using Microsoft.JScript;

namespace MS.Services {
	public class Helper {

		private static Hashtable cache = new Hashtable();

		public static System.Web.Configuration.MembershipSection GetMembershipSection() {
			return ConfigurationManager.GetSection( "system.web/membership") as System.Web.Configuration.MembershipSection;
		}

		/// <summary>
		/// Looks the name up among the configured membership providers and builds it through
		/// ProvidersHelper; a missing section or an unknown name yields null, while an exception
		/// thrown during instantiation reaches the caller.
		/// </summary>
		public static System.Web.Security.MembershipProvider GetMembershipProvider( string name) {
			System.Web.Security.MembershipProvider result = null;

			System.Web.Configuration.MembershipSection configurationSection = GetMembershipSection();
			if (configurationSection != null) {
				ProviderSettings providerSettings = configurationSection.Providers[name];
				if (providerSettings != null)
					result = System.Web.Configuration.ProvidersHelper.InstantiateProvider( providerSettings, typeof( System.Web.Security.MembershipProvider)) as System.Web.Security.MembershipProvider;
			}

			return result;
		}

		public static System.Web.Configuration.RoleManagerSection GetRoleManagerSection() {
			return ConfigurationManager.GetSection( "system.web/roleManager") as System.Web.Configuration.RoleManagerSection;
		}

		/// <summary>
		/// Same lookup as GetMembershipProvider: an exception thrown while instantiating the role
		/// provider reaches the caller.
		/// </summary>
		public static System.Web.Security.RoleProvider GetRoleProvider( string name) {
			System.Web.Security.RoleProvider result = null;

			System.Web.Configuration.RoleManagerSection configurationSection = GetRoleManagerSection();
			if (configurationSection != null) {
				ProviderSettings providerSettings = configurationSection.Providers[name];
				if (providerSettings != null)
					try {
						result = System.Web.Configuration.ProvidersHelper.InstantiateProvider( providerSettings, typeof( System.Web.Security.RoleProvider)) as System.Web.Security.RoleProvider;
					} catch {
						throw;
					}
			}

			return result;
		}

		/// <summary>
		/// Created once, when the class is first used, and shared by every caller in the process.
		/// </summary>
		public static ExtensionHelper ExtensionHelper = new ExtensionHelper();

		/// <summary>
		/// Indexed by a nibble value from 0 to 15; the letters are uppercase, so ToHexString always
		/// emits uppercase, while FromHexString accepts either case.
		/// </summary>
		private static char[] hexDigits = {
			'0', '1', '2', '3', '4', '5', '6', '7',
			'8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};

		#region Cryptography
		/// <summary>
		/// Derives the key from the passphrase and salt with PasswordDeriveBytes, encrypts the
		/// UTF-8 plaintext with Rijndael in CBC mode and returns the ciphertext as hex; DecryptHex
		/// recovers the text only when given the same passphrase, salt, hash algorithm, iteration
		/// count, vector and key size.
		/// </summary>
		[Obsolete( "Use Microsoft.Practices.EnterpriseLibrary.Security.Cryptography instead.")]
		private static string EncryptHex( string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize) {
			// Convert strings into byte arrays.
			// Let us assume that strings only contain ASCII codes.
			// If strings include Unicode characters, use Unicode, UTF7, or UTF8 
			// encoding.
			byte[] initVectorBytes;
			// The vector's ASCII bytes must match the cipher block size, which RijndaelManaged
			// sets to 16 bytes by default, so a 16-character vector is expected; any other length
			// makes CreateEncryptor throw.
			initVectorBytes = Encoding.ASCII.GetBytes( initVector);
			byte[] saltValueBytes = Encoding.ASCII.GetBytes( saltValue);
			// The plaintext is UTF-8 while the salt and vector are ASCII; DecryptHex also decodes
			// with UTF-8, so non-ASCII text survives the round trip.
			byte[] plainTextBytes = Encoding.UTF8.GetBytes( plainText);

			// First, we must create a password, from which the key will be 
			// derived. This password will be generated from the specified 
			// passphrase and salt value. The password will be created using
			// the specified hash algorithm. Password creation can be done in
			// several iterations.
			PasswordDeriveBytes password = new PasswordDeriveBytes( passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

			// Use the password to generate pseudo-random bytes for the encryption
			// key. Specify the size of the key in bytes (instead of bits).
			byte[] keyBytes = password.GetBytes( keySize / 8);

			// Create uninitialized Rijndael encryption object.
			RijndaelManaged symmetricKey = new RijndaelManaged();

			// It is reasonable to set encryption mode to Cipher Block Chaining
			// (CBC). Use default options for other symmetric key parameters.
			symmetricKey.Mode = CipherMode.CBC;

			// Generate encryptor from the existing key bytes and initialization 
			// vector. Key size will be defined based on the number of the key 
			// bytes.
			ICryptoTransform encryptor = symmetricKey.CreateEncryptor( keyBytes, initVectorBytes);

			// Define memory stream which will be used to hold encrypted data.
			MemoryStream memoryStream = new MemoryStream();

			// Define cryptographic stream (always use Write mode for encryption).
			CryptoStream cryptoStream = new CryptoStream( memoryStream, encryptor, CryptoStreamMode.Write);
			// Start encrypting.
			cryptoStream.Write( plainTextBytes, 0, plainTextBytes.Length);

			// Finish encrypting.
			cryptoStream.FlushFinalBlock();

			// Convert our encrypted data from a memory stream into a byte array.
			byte[] cipherTextBytes = memoryStream.ToArray();

			// Close both streams.
			memoryStream.Close();
			// ToArray has already copied the ciphertext out, so closing the streams here loses
			// none of the output.
			cryptoStream.Close();

			// Convert encrypted data into a hex-encoded string.
			string cipherText = ToHexString( cipherTextBytes);

			// Return encrypted string.
			return cipherText;
		}

		/// <summary>
		/// Reverses EncryptHex: hex text back to bytes, the same key derivation and CBC settings,
		/// then UTF-8 decoding. keySize is in bits, so 256 asks PasswordDeriveBytes for 32 key
		/// bytes.
		/// </summary>
		[Obsolete( "Use Microsoft.Practices.EnterpriseLibrary.Security.Cryptography instead.")]
		private static string DecryptHex( string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize) {
			// Convert strings defining encryption key characteristics into byte
			// arrays. Let us assume that strings only contain ASCII codes.
			// If strings include Unicode characters, use Unicode, UTF7, or UTF8
			// encoding.
			byte[] initVectorBytes = Encoding.ASCII.GetBytes( initVector);
			byte[] saltValueBytes = Encoding.ASCII.GetBytes( saltValue);

			// Convert our ciphertext into a byte array.
			byte[] cipherTextBytes = FromHexString( cipherText);

			// First, we must create a password, from which the key will be 
			// derived. This password will be generated from the specified 
			// passphrase and salt value. The password will be created using
			// the specified hash algorithm. Password creation can be done in
			// several iterations.
			PasswordDeriveBytes password = new PasswordDeriveBytes( passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

			// Use the password to generate pseudo-random bytes for the encryption
			// key. Specify the size of the key in bytes (instead of bits).
			byte[] keyBytes = password.GetBytes( keySize / 8);

			// Create uninitialized Rijndael encryption object.
			RijndaelManaged symmetricKey = new RijndaelManaged();

			// It is reasonable to set encryption mode to Cipher Block Chaining
			// (CBC). Use default options for other symmetric key parameters.
			symmetricKey.Mode = CipherMode.CBC;

			// Generate decryptor from the existing key bytes and initialization 
			// vector. Key size will be defined based on the number of the key 
			// bytes.
			ICryptoTransform decryptor = symmetricKey.CreateDecryptor( keyBytes, initVectorBytes);

			// Define memory stream which will be used to hold encrypted data.
			MemoryStream memoryStream = new MemoryStream( cipherTextBytes);

			// Define cryptographic stream (always use Read mode for decryption).
			CryptoStream cryptoStream = new CryptoStream( memoryStream, decryptor, CryptoStreamMode.Read);

			// Since at this point we don't know what the size of decrypted data
			// will be, allocate the buffer long enough to hold ciphertext;
			// plaintext is never longer than ciphertext.
			byte[] plainTextBytes = new byte[cipherTextBytes.Length];

			// Start decrypting.
			int decryptedByteCount = cryptoStream.Read( plainTextBytes, 0, plainTextBytes.Length);

			// Close both streams.
			memoryStream.Close();
			// Only the first decryptedByteCount bytes hold plaintext; the rest of the buffer,
			// which was sized to the ciphertext, stays out of the decoded string.
			cryptoStream.Close();

			// Convert decrypted data into a string. 
			// Assume that the original string was UTF8-encoded.
			string plainText = Encoding.UTF8.GetString( plainTextBytes, 0, decryptedByteCount);

			// Return decrypted string.   
			return plainText;
		}
		#endregion

		/// <summary>
		/// Each byte becomes two characters, high nibble first: 0x3C gives '3' from 3 and 'C' from
		/// 12. The result is therefore always twice the input length, and an empty array gives an
		/// empty string.
		/// </summary>
		private static string ToHexString( byte[] bytes) {
			if (bytes.Length == 0) return "";

			char[] digits = new char[bytes.Length * 2];
			for (int i = 0; i < bytes.Length; i++) {
				int b = bytes[i];
				digits[i * 2] = hexDigits[b >> 4];
				digits[i * 2 + 1] = hexDigits[b & 0xF];
			}
			return new string( digits);
		}

		private static byte[] FromHexString( string hexString) {
			if (String.IsNullOrEmpty( hexString)) return new byte[0];

			// An odd-length input gets a trailing '0', so its last digit becomes a high nibble:
			// "ABC" becomes "ABC0" and decodes to 0xAB, 0xC0.
			string evenHexString = hexString + ( hexString.Length % 2 == 1 ? "0" : "");
			byte[] bytes = new byte[evenHexString.Length / 2];
			// This local array holds the input characters and hides the class-level hexDigits
			// table inside this method.
			char[] hexDigits = evenHexString.ToCharArray();
			for (int i = 0; i < hexDigits.Length; i += 2) {
				char digit1 = hexDigits[i];
				char digit2 = hexDigits[i + 1];

				// Subtraction binds tighter than the shift, so 'a' gives 10 << 4 = 160; a
				// character outside 0-9, A-F and a-f counts as zero and raises no error.
				int b1 = ( digit1 >= '0' && digit1 <= '9' ? digit1 - '0' << 4 : digit1 >= 'A' && digit1 <= 'F' ? digit1 - 'A' + 10 << 4 : digit1 >= 'a' && digit1 <= 'f' ? digit1 - 'a' + 10 << 4 : 0);
				int b2 = ( digit2 >= '0' && digit2 <= '9' ? digit2 - '0' : digit2 >= 'A' && digit2 <= 'F' ? digit2 - 'A' + 10 : digit2 >= 'a' && digit2 <= 'f' ? digit2 - 'a' + 10 : 0);

				// b1 fills only the high nibble and b2 only the low one, so adding them combines
				// the bits: 160 + 11 for "ab" gives 0xAB.
				bytes[i / 2] = (byte)(b1 + b2);
			}

			return bytes;
		}

		/// <summary>
		/// Normal copies characters to the output; Parameter collects a placeholder name until the
		/// closing brace.
		/// </summary>
		private enum ParseState {
			Normal,
			Parameter
		};

		/// <summary>
		/// Scans the text once and replaces each {name} with the string stored under that name in
		/// the context's ExecutionCollection; a name with no value is replaced by nothing. For
		/// "id={x}&amp;n={y}" with x = "5" and y absent, the result is "id=5&amp;n=". There is no
		/// escaping: a '{' inside a placeholder is dropped, a '}' outside one is dropped, and text
		/// after an unclosed '{' is lost.
		/// </summary>
		public static string ParseParameters( IBriteZaContext context, string originalText) {
			ParseState state = ParseState.Normal;
			StringBuilder result = new StringBuilder();
			StringBuilder builder = null;

			int len = originalText.Length;
			int i = 0;
			while (i < len) {
				char c = originalText[i];
				switch (c) {
					case '{':
						if (state == ParseState.Normal) {
							builder = new StringBuilder();
							state = ParseState.Parameter;
						}
						break;
					case '}':
						if (state == ParseState.Parameter) {
							string parameterName = builder.ToString();
							// The value is cast to string, so a non-string entry in the collection
							// throws InvalidCastException instead of being formatted.
							string parameterValue = (string)context.Parameters.ExecutionCollection[parameterName];
							if (parameterValue != null)
								result.Append( parameterValue);
							state = ParseState.Normal;
						}
						break;
					default:
						if (state == ParseState.Normal)
							result.Append( c);
						else if (state == ParseState.Parameter)
							builder.Append( c);
						break;
				}
				++i;
			}

			return result.ToString();

		}
	}
}
