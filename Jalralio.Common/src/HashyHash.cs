/*
 * Hashes a password as SHA-256 over salt bytes followed by password bytes, creates 32-byte random
 * salts, and converts byte arrays to and from Base64 text.
 */
using System;
using System.Linq;
using Jalralio.Common;
using PCLCrypto;

namespace Jalralio.Common
{
    public static class HashyHash
    {

        public static byte[] HashPassword(byte[] password, byte[] salt)
        {
            // Salt comes first, so a 2-byte salt and a 3-byte password form a 5-byte input ordered
            // salt then password; reversing that order changes every hash.
            var iet = salt.Concat(password).ToArray();
            HashAlgorithm hashAlgorithm = HashAlgorithm.Sha256;
            var ahp = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(hashAlgorithm);
            var hash = ahp.HashData(iet);
            return hash;
        }

        public static byte[] NewSalt()
        {

            var salt = WinRTCrypto.CryptographicBuffer.GenerateRandom(32);
            return salt;
        }

        public static byte[] FromBase64String(this string base64String)
        {
            var result = Convert.FromBase64String(base64String);
            return result;
        }

        public static string ToBase64String(this byte[] base64String)
        {
            var result = Convert.ToBase64String(base64String);
            return result;
        }



    }





}
