/*
 * Creates a salt and derives a string from a password and salt.
 */
namespace Jalralio.Common.Interfaces
{
    public interface IHashy
    {
        byte[] NewSalt();

        string Encrypt(string base64Password, byte[] salt);
    }
}
