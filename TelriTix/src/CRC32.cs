using System.Security.Cryptography;

namespace TelriTix
{
    /// <summary>
    /// The standard CRC-32 (polynomial 0xEDB88320, as in zip files) as a HashAlgorithm. The hash is
    /// the four bytes high byte first, so its hex string reads as the number itself, the value a
    /// zip entry's Crc holds.
    /// </summary>
    public class CRC32 : HashAlgorithm
    {
        private static readonly uint[] table = MakeTable();

        private uint crc;

        public CRC32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        public override void Initialize()
        {
            crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                crc = table[(crc ^ array[i]) & 0xFF] ^ (crc >> 8);
            }
        }

        protected override byte[] HashFinal()
        {
            uint n = ~crc;
            return new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n };
        }

        private static uint[] MakeTable()
        {
            uint[] t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                t[i] = c;
            }
            return t;
        }
    }
}
