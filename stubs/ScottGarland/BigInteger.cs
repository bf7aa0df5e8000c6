// Stand-in for ScottGarland.BigInteger (Scott Garland's BigInteger class for .NET), which no package
// registry serves. Only what GynDMP uses: BigInteger(byte[]) and ToString(), the decimal value of the
// bytes read as an unsigned big-endian integer, handed on to System.Numerics.BigInteger.
using System;

namespace ScottGarland
{
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger value;

        public BigInteger(byte[] value)
        {
            // System.Numerics reads little-endian two's complement: reverse, and add a zero sign byte.
            byte[] bytes = new byte[value.Length + 1];
            for (int i = 0; i < value.Length; i++)
                bytes[i] = value[value.Length - 1 - i];
            this.value = new System.Numerics.BigInteger(bytes);
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
