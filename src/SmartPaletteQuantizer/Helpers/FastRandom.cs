/*
 * Generates pseudo-random ints from four uint state words seeded by one value. Each Next call runs
 * upperBound xorshift-style steps and folds each step into three local accumulators, which restart
 * from fixed constants on every call. It then returns a wrapped sum of _x0 and two of the
 * accumulators.
 */
using System.Security.Cryptography;

namespace SmartPaletteQuantizer.Helpers
{
    public class FastRandom
    {
        private uint _x0;
        private uint _x1;
        private uint _x2;
        private uint _x3;

        /// <summary>
        /// Equal seeds give equal sequences, and seed 0 still yields a nonzero _x1.
        /// </summary>
        public FastRandom(uint seed)
        {
            this._x0 = seed;
            this._x1 = (this._x0 + 521288629U);
            this._x2 = (this._x1 ^ 362436069U);
            this._x3 = (this._x2 ^ 88675123U);
        }

        public int Next(int upperBound)
        {
            uint num = 0xc0026ffU;
            uint num2 = 0x8A2B21E5;
            uint num3 = 0xECDF5B17;
            while (upperBound > 0)
            {
                uint t = this._x0 ^ (this._x0 << 11);
                this._x0 = this._x1;
                uint x2 = this._x2;
                uint x3 = this._x3;
                this._x2 = x3;
                this._x3 = (x3 ^ (x3 >> 0x13)) ^ (t ^ (t >> 8));
                num3 += (this._x0 ^ (((num & this._x0) << 10) ^ (t ^ (t >> 8)))) + this._x3;
                num2 += (this._x3 ^ (((x3 & x2) << 10) ^ t)) + num3;
                num += this._x0 ^ (this._x0 & (this._x0 ^ ((0xfffaU + this._x3) + num3)));
                upperBound--;
            }
            // The casts and the addition wrap in an unchecked context, so any int, negative
            // included, can come back.
            return (((int)this._x0) + (((int)num) + ((int)num3)));
        }
    }
}
