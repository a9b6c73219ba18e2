// Stands in for the PCLCrypto package (not served by any registry here): the members that
// Jalralio.Common's HashyHash calls, handing on to System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    /// <summary>
    /// Only SHA-256 exists in this stub, while PCLCrypto's enum also offers MD5, SHA-1, SHA-384 and
    /// SHA-512.
    /// </summary>
    public enum HashAlgorithm
    {
        Sha256
    }

    public interface IHashAlgorithmProvider
    {
        byte[] HashData(byte[] data);
    }

    public interface IHashAlgorithmProviderFactory
    {
        IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm);
    }

    public interface ICryptographicBuffer
    {
        byte[] GenerateRandom(int length);
    }

    public static class WinRTCrypto
    {
        public static IHashAlgorithmProviderFactory HashAlgorithmProvider { get; } = new HashProviderFactory();

        public static ICryptographicBuffer CryptographicBuffer { get; } = new RandomBuffer();

        private class HashProviderFactory : IHashAlgorithmProviderFactory
        {
            public IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm) => new HashProvider(algorithm);
        }

        private class HashProvider : IHashAlgorithmProvider
        {
            private readonly HashAlgorithm algorithm;

            public HashProvider(HashAlgorithm algorithm) => this.algorithm = algorithm;

            public byte[] HashData(byte[] data)
            {
                if (algorithm != HashAlgorithm.Sha256)
                    throw new NotSupportedException(algorithm.ToString());
                return SHA256.HashData(data);
            }
        }

        private class RandomBuffer : ICryptographicBuffer
        {
            public byte[] GenerateRandom(int length) => RandomNumberGenerator.GetBytes(length);
        }
    }
}
