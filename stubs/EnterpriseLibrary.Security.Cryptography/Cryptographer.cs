/*
 * Stand-in for Enterprise Library 4.x Cryptography (Microsoft.Practices.EnterpriseLibrary.Security.Cryptography),
 * which no registry serves. Written from the callers in this repository: text encrypted and decrypted by
 * a symmetric provider of the application's securityCryptographyConfiguration section. The cipher text
 * is Base64 of a fresh initialization vector followed by the encrypted UTF-8 bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Security.Cryptography
{
	public static class Cryptographer
	{
		public static string EncryptSymmetric(string symmetricInstance, string plaintext)
		{
			using (SymmetricAlgorithm algorithm = CreateAlgorithm(symmetricInstance))
			{
				algorithm.GenerateIV();
				using (MemoryStream output = new MemoryStream())
				{
					output.Write(algorithm.IV, 0, algorithm.IV.Length);
					using (CryptoStream crypto = new CryptoStream(output, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] data = Encoding.UTF8.GetBytes(plaintext);
						crypto.Write(data, 0, data.Length);
					}
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}

		public static string DecryptSymmetric(string symmetricInstance, string ciphertextBase64)
		{
			byte[] data = Convert.FromBase64String(ciphertextBase64);
			using (SymmetricAlgorithm algorithm = CreateAlgorithm(symmetricInstance))
			{
				int ivLength = algorithm.BlockSize / 8;
				if (data.Length < ivLength)
					throw new CryptographicException("The cipher text is too short.");
				byte[] iv = new byte[ivLength];
				Array.Copy(data, iv, ivLength);
				algorithm.IV = iv;
				using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(data, ivLength, data.Length - ivLength);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}

		static SymmetricAlgorithm CreateAlgorithm(string symmetricInstance)
		{
			CryptographySettings settings = SettingsLookup.GetSection<CryptographySettings>(
				new SystemConfigurationSource(), CryptographySettings.SectionName);
			SymmetricProviderData data = SettingsLookup.GetNamed(settings.SymmetricCryptoProviders, symmetricInstance, CryptographySettings.SectionName);
			SymmetricAlgorithm algorithm = (SymmetricAlgorithm)Activator.CreateInstance(Type.GetType(data.AlgorithmType, true));
			// The key is decoded from Base64 stored in the configuration itself, unlike Enterprise
			// Library, which reads it from a DPAPI-protected key file.
			algorithm.Key = Convert.FromBase64String(data.Key);
			return algorithm;
		}
	}
}
