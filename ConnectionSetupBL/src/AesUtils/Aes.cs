/*
 * Turns a file into its random IV followed by its AES ciphertext and back, under one key that
 * Create derives identically on every call, so DecryptFile reads any file EncryptFile wrote in an
 * earlier run. Each method reads its whole input before writing, which lets input and output share
 * a path.
 */
using System.IO;
using System.Security.Cryptography;

namespace AesUtils
{
    /// <summary>
    /// Encrypts and decrypts whole files with AES under the wizard's own key. The encrypted file
    /// starts with its random IV. Input and output may be the same file.
    /// </summary>
    public static class Aes
    {
        /// <summary>
        /// Part of the key derivation: changing it changes the key, and files already written would
        /// no longer decrypt.
        /// </summary>
        private static readonly byte[] Salt = { 0x56, 0x57, 0x4c, 0x41, 0x53, 0x55, 0x2d, 0x31 };

        private static SymmetricAlgorithm Create()
        {
            SymmetricAlgorithm aes = System.Security.Cryptography.Aes.Create();
            // 1000 iterations of PBKDF2 over a fixed passphrase give 32 bytes, a 256-bit key.
            using (var derive = new Rfc2898DeriveBytes("PELVOVAN Easy Connect", Salt, 1000))
                aes.Key = derive.GetBytes(32);
            return aes;
        }

        public static bool EncryptFile(string inputFile, string outputFile)
        {
            byte[] plain = File.ReadAllBytes(inputFile);
            using (SymmetricAlgorithm aes = Create())
            using (MemoryStream output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(aes.IV, 0, aes.IV.Length);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    // Pads to the next whole 16-byte block: 20 plain bytes give 32, and an empty
                    // file gives 16.
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    output.Write(cipher, 0, cipher.Length);
                }
                File.WriteAllBytes(outputFile, output.ToArray());
            }
            return true;
        }

        /// <summary>
        /// False when the file is not one EncryptFile wrote.
        /// </summary>
        public static bool DecryptFile(string inputFile, string outputFile)
        {
            byte[] data = File.ReadAllBytes(inputFile);
            using (SymmetricAlgorithm aes = Create())
            {
                int ivLength = aes.BlockSize / 8;
                // The shortest file EncryptFile writes is a 16-byte IV plus one 16-byte block, 32
                // bytes.
                if (data.Length < ivLength * 2)
                    return false;
                byte[] iv = new byte[ivLength];
                System.Array.Copy(data, iv, ivLength);
                aes.IV = iv;
                try
                {
                    // A padding failure from a wrong key or damaged data throws before
                    // WriteAllBytes runs, so outputFile is left as it was.
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                        File.WriteAllBytes(outputFile, decryptor.TransformFinalBlock(data, ivLength, data.Length - ivLength));
                }
                catch (CryptographicException)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
