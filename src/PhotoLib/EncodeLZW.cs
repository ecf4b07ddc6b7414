using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace PhotoLib
{
    /// <summary>
    /// LZW compressor for GIF image data. It writes the initial code size byte, then the codes
    /// packed least-significant bit first into sub-blocks of up to 254 bytes, then a zero
    /// terminator.
    /// </summary>
    public class EncodeLZW
    {
        private static readonly int EOF = -1;
        private int imgW, imgH;
        private byte[] pixAry;
        private int initCodeSize;
        private int remaining;
        private int curPixel;
        private static readonly int BITS = 12;
        private static readonly int HSIZE = 5003;
        private int n_bits;
        private int maxcode;
        private int maxmaxcode = 1 << BITS;
        /// <summary>
        /// Open-addressing hash table: htab holds the key, which is the pixel shifted left by BITS
        /// plus the prefix code, and -1 marks an empty slot. codetab holds the code assigned to
        /// that key.
        /// </summary>
        private int[] htab = new int[HSIZE];
        private int[] codetab = new int[HSIZE];
        private int hsize = HSIZE;
        private int free_ent = 0;
        private bool clear_flg = false;
        private int g_init_bits;
        private int ClearCode;
        private int EOFCode;
        private int cur_accum = 0;
        private int cur_bits = 0;
        private int[] masks =
        {
            0x0000, 0x0001, 0x0003, 0x0007, 0x000F, 0x001F, 0x003F, 0x007F, 0x00FF,
            0x01FF, 0x03FF, 0x07FF, 0x0FFF, 0x1FFF, 0x3FFF, 0x7FFF, 0xFFFF
        };
        private int a_count;
        private byte[] accum = new byte[256];
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EncodeLZW(int width, int height, byte[] pixels, int color_depth)
        {
            imgW = width;
            imgH = height;
            pixAry = pixels;
            initCodeSize = Math.Max(2, color_depth);
        }

        // Add a character to the end of the current packet, and if it is 254
        // characters, flush the packet to disk.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Char_out(byte c, Stream outs)
        {
            accum[a_count++] = c;
            if (a_count >= 254)
                Flush_char(outs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Output(int code, Stream outs)
        {
            // Masking drops any stale high bits left over from the previous shifts before the new
            // code is added.
            cur_accum &= masks[cur_bits];

            if (cur_bits > 0)
                cur_accum |= (code << cur_bits);
            else
                cur_accum = code;

            cur_bits += n_bits;

            while (cur_bits >= 8)
            {
                Char_out((byte)(cur_accum & 0xff), outs);
                cur_accum >>= 8;
                cur_bits -= 8;
            }
            /*
             * If the next entry is going to be too big for the code size,
             * then increase it, if possible.
             */

            if (free_ent > maxcode || clear_flg)
            {
                if (clear_flg)
                {
                    maxcode = MAXCODE(n_bits = g_init_bits);
                    clear_flg = false;
                }
                else
                {
                    ++n_bits;
                    // Codes are capped at 12 bits. At that width maxcode is set to 4096, so the
                    // width never grows further; the table is cleared instead.
                    if (n_bits == BITS)
                        maxcode = maxmaxcode;
                    else
                        maxcode = MAXCODE(n_bits);
                }
            }

            if (code == EOFCode)
            {
                /*
                 * At EOF, write the rest of the buffer.
                 */
                while (cur_bits > 0)
                {
                    Char_out((byte)(cur_accum & 0xff), outs);
                    cur_accum >>= 8;
                    cur_bits -= 8;
                }
                Flush_char(outs);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Encode(Stream os)

        {
            os.WriteByte(Convert.ToByte(initCodeSize)); // write "initial code size" byte

            remaining = imgW * imgH; // reset navigation variables
            curPixel = 0;

            // The extra bit leaves room for the clear and end codes above the pixel values. For
            // example, 8-bit pixels start with 9-bit codes, where the clear code is 256 and the
            // end code is 257.
            Compress(initCodeSize + 1, os); // compress and write the pixel data

            os.WriteByte(0); // write block terminator
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Flush_char(Stream outs)
        {
            if (a_count > 0)
            {
                outs.WriteByte(Convert.ToByte(a_count));
                outs.Write(accum, 0, a_count);
                a_count = 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        int MAXCODE(int n_bits)
        {
            return (1 << n_bits) - 1;
        }

        /// <summary>
        /// GIF Image compression - modified 'compress'
        /// Based on: compress.c - File compression ala IEEE Computer, June 1984. 
        /// </summary>
        /// <param name="init_bits"></param>
        /// <param name="outs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Compress(int init_bits, Stream outs)

        {
            int fcode, c, i, ent, disp, hsize_reg, hshift;
            g_init_bits = init_bits; // set up the globals: g_init_bits - initial number of bits
            clear_flg = false; // clear packet
            n_bits = g_init_bits; // set number of bits per code
            maxcode = MAXCODE(n_bits);
            ClearCode = 1 << (init_bits - 1);// set up the 'special' codes:
            EOFCode = ClearCode + 1; // 'end of file' character
            free_ent = ClearCode + 2; // first unused entry
                                      /*
                                       * Set up the necessary values
                                       */
            a_count = 0;
            ent = NextPixel();

            hshift = 0;

            // For HSIZE 5003, doubling reaches 65536 after 4 steps, so hshift becomes 4. Pixel
            // values up to 255 shifted by 4, xored with codes below 4096, stay under 5003.
            for (fcode = hsize; fcode < 65536; fcode *= 2)
                ++hshift;

            hshift = 8 - hshift; /* set hash code range bound */

            hsize_reg = hsize;

            ClearHash(hsize_reg);/* clear hash table*/

            Output(ClearCode, outs);

            while ((c = NextPixel()) != EOF)
            {
                fcode = (c << BITS) + ent;
                i = (c << hshift) ^ ent; /* xor hashing */

                if (htab[i] == fcode)
                {
                    ent = codetab[i];
                    continue;
                }
                else if (htab[i] >= 0) /* non-empty slot */
                {
                    // Collisions are resolved by stepping backward by a fixed displacement,
                    // wrapping around the table. Index 0 uses a step of 1 because its displacement
                    // would otherwise equal the table size.
                    disp = hsize_reg - i; /* secondary hash (after G. Knott) */
                    if (i == 0)
                        disp = 1;
                    bool found = false;
                    do
                    {
                        if ((i -= disp) < 0)
                            i += hsize_reg;

                        if (htab[i] == fcode)
                        {
                            ent = codetab[i];
                            found = true;
                            break;
                        }
                    } while (htab[i] >= 0);
                    if (found)
                        continue;
                }
                Output(ent, outs);
                ent = c;
                // Once all 4096 codes are used, a clear code is emitted and the table restarts,
                // instead of new entries being added.
                if (free_ent < maxmaxcode)
                {
                    codetab[i] = free_ent++; /* code -> hashtable */
                    htab[i] = fcode;
                }
                else
                    ClearBlock(outs);
            }
            /*
             * Put out the final code.
             */
            Output(ent, outs);
            Output(EOFCode, outs);
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private int NextPixel()
        {
            if (remaining == 0)
                return EOF;

            --remaining;

            // The pixel is returned as a byte promoted to int, so it lies in the range 0 to 255
            // and never equals the EOF value of -1.
            byte pix = pixAry[curPixel++];
            return pix;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearBlock(Stream outs)
        {
            ClearHash(hsize);
            free_ent = ClearCode + 2;
            clear_flg = true;

            Output(ClearCode, outs);
        }
        /// <summary>
        /// reset code table
        /// </summary>
        /// <param name="hsize"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearHash(int hsize)
        {
            for (int i = 0; i < hsize; ++i)
                htab[i] = -1;
        }


    }
}
