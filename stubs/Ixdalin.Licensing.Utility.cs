// Stand-in for the maker's Ixdalin.Licensing.Utility library, which is not to be had here: turns an activation key typed as hex into bytes.
using System;

namespace Ixdalin.Licensing.Utility
{
    public static class FeaturesStrings
    {
        public static byte[] HexStringToByteArray(string hex)
        {
            if (hex.Length % 2 != 0) throw new FormatException("A hex string has two digits a byte.");

            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }
    }
}
