using Jalralio.Common;
using Jalralio.Common.Interfaces;

namespace EvteVan.Droid
{
    /// <summary>
    /// Salted SHA-256 of the password's bytes, through HashyHash; the result is Base64.
    /// </summary>
    public class Hashy_Droid : IHashy
    {
        public byte[] NewSalt()
        {
            return HashyHash.NewSalt();
        }

        public string Encrypt(string base64Password, byte[] salt)
        {
            return HashyHash.HashPassword(base64Password.FromBase64String(), salt).ToBase64String();
        }
    }
}
