/*
 * Ryu's decimal result: the value equals mantissa times ten to the power of exponent.
 */
namespace RyuDotNet.Internal
{
    internal struct floating_decimal_64
    {
        public ulong mantissa;
        public int exponent;
    }
}
