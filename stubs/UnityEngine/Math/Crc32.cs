// Stand-in for Unity (UnityEngine): CRC-32, as Animator.StringToHash and PNG chunks use it.
namespace UnityEngine
{
    internal static class Crc32
    {
        public static uint Add(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }

        public static uint Of(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data) crc = Add(crc, b);
            return ~crc;
        }
    }
}
