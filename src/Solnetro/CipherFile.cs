using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Solnetro
{
    /// <summary>
    /// File layout: a 32-byte plain salt followed by the ciphertext. EncryptFile and DecryptFile
    /// must share these constants. Changing any of them makes existing files unreadable.
    /// </summary>
    public class CipherFile
    {
        const int SaltSize = 32;

        // KeySize in Bits.
        const int KeySize = 256;
        
        // BlockSize in Bits.
        // Für AES immer 128, und nur hierfür gibt es eine separate Chiffriermethode im .NET Standard.
        const int BlockSize = 128;

        /// <summary>
        /// Verschlüsselt eine Datei in eine andere Datei.
        /// <para>Zunächst wird für jede Datei stets ein neuer Salt generiert.
        /// Aus dem Passwort bzw. Keyfile und dem Salt wird per Rfc2898DeriveBytes der
        /// Schlüssel und Initialisierungsvektor generiert. Mit dem Schlüssel und dem
        /// Initialisierungsvektor wird die Datei verschlüsselt.
        /// Der salt wird am Anfang der verschlüsselten Datei geschrieben.</para>
        /// </summary>
        public static void EncryptFile(string inputFile, string outputFile, Secret secret)
        {
            // A new salt for each file gives different key and IV values each time, even with the
            // same secret.
            byte[] salt = GenerateRandomSalt();
            // The Secret is passed as its byte array through the implicit conversion.
            RijndaelManaged algorithm = GetCipherAlgorithm(salt, secret);

            using (FileStream fsCrypt = new FileStream(outputFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // The salt is written unencrypted, before the CryptoStream, so DecryptFile can
                // read it back first.
                fsCrypt.Write(salt, 0, salt.Length);

                // Disposing the CryptoStream writes the final padded block. The nesting makes sure
                // this happens before fsCrypt is closed.
                using (CryptoStream cs = new CryptoStream(fsCrypt, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    const int bufferSize = 1048576;
                    byte[] buffer = new byte[bufferSize];            // read from the input file
                    int read;

                    using (FileStream fsIn = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        while ((read = fsIn.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            cs.Write(buffer, 0, read);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entschlüsselt eine Datei in eine andere Datei. 
        /// <para>Der Salt wird aus dem Anfang der verschlüsselten Datei gelesen.
        /// Aus dem Passwort bzw. Keyfile und dem Salt wird per Rfc2898DeriveBytes der
        /// Schlüssel und Initialisierungsvektor generiert. Der Schlüssel und der 
        /// Initialierungsvektor können nun für die Entschlüsselung verwendet werden.</para>
        /// </summary>
        public static void DecryptFile(string inputFile, string outputFile, Secret secret)
        {
            using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                byte[] salt = new byte[SaltSize];
                fsCrypt.Read(salt, 0, salt.Length);

                // The key can only be derived after the salt has been read. The stream is then
                // positioned at the ciphertext.
                RijndaelManaged algorithm = GetCipherAlgorithm(salt, secret);

                using (CryptoStream cs = new CryptoStream(fsCrypt, algorithm.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    const int bufferSize = 1048576;
                    byte[] buffer = new byte[bufferSize];
                    int read;

                    // The output is opened only after the salt has been read. An existing output
                    // file is overwritten.
                    using (FileStream fsOut = new FileStream(outputFile, FileMode.Create, FileAccess.Write, FileShare.Read))
                    {
                        while ((read = cs.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fsOut.Write(buffer, 0, read);
                        }
                    }
                }
            }
        }

        private static byte[] GenerateRandomSalt()
        {
            byte[] data = new byte[SaltSize];

            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                // Each call overwrites all 32 bytes, so the result is the last fill.
                for (int i = 0; i < 10; i++)
                {
                    rng.GetBytes(data);
                }
            }

            return data;
        }

        /// <summary>
        /// Generiert Schlüssel und Initialisierungsvektor aus dem Salt und dem Passwort bzw. Keyfile
        /// </summary>
        private static RijndaelManaged GetCipherAlgorithm(byte[] salt, byte[] secret)
        {
            // Mode, padding, sizes and the iteration count must be identical for encryption and
            // decryption.
            RijndaelManaged algorithm = new RijndaelManaged { KeySize = KeySize, BlockSize = BlockSize, Padding = PaddingMode.PKCS7, Mode = CipherMode.CFB };
            // PBKDF2 with the default HMAC-SHA1 and 50000 iterations over the secret and the salt.
            Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(secret, salt, 50000);
            // Key and IV come from one output stream: first 32 bytes for the key, then 16 bytes
            // for the IV. Swapping the order changes both values.
            algorithm.Key = keyGenerator.GetBytes(algorithm.KeySize / 8);
            algorithm.IV = keyGenerator.GetBytes(algorithm.BlockSize / 8);

            return algorithm;
        }


    }
}
