using System;
using System.Security.Cryptography;

namespace IXVEVO.Displays.Crypto
{
    /// <summary>
    /// One-way salted password hashing (PBKDF2 with SHA-256). A stored value has the form
    /// "salt:hash", both in Base64, so the salt can be read back from it.
    /// </summary>
    public class CipherHandler
    {
        private const char Separator = ':';
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 10000;

        /// <summary>
        /// Hashes the password with a fresh random salt and returns the salt and the hash together.
        /// </summary>
        public string EncodePasswordWithSalt(string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, HashSize);
            return Convert.ToBase64String(salt) + Separator + Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Gives back the salt kept in a stored password, or null where it holds none.
        /// </summary>
        public string GetSaltFromPassword(string storedPassword)
        {
            string[] parts = storedPassword?.Split(Separator);
            return parts?.Length == 2 ? parts[0] : null;
        }
    }
}
