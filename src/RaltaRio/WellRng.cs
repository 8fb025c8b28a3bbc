/*
 * Makes 32-bit pseudo-random numbers from a shared static table of sixteen words, using a
 * WELL-style 512-bit step. WELLINIT only picks a random starting index and leaves the table as it
 * is.
 */
using System;

namespace RaltaRio
{ 
    public class WellRng
    {
        static UInt32 _index = 0;
        static UInt32[] _state = {  414664567u, 2282248934u, 4279200368u, 1711684554u,
                2405801727u, 4167216745u, 1634467795u, 376229701u,
                3608007406u, 1308918612u, 956543938u, 2808555105u,
                1231636301u, 1047427035u, 2932959818u, 3654703836u };


        const int WELLRNG512_TB_NUM = 16;

        public static void WELLINIT()
        {
            Random rd = new Random();
            // Next takes an exclusive upper bound, so the index falls in 0 to 15.
            _index = (UInt32)(rd.Next(0, WELLRNG512_TB_NUM));    
        }


        public static UInt32 WELLRNG512()
        {
            UInt32 a, b, c, d;
            a = _state[_index];
            // Masking with 15 wraps offsets into the sixteen-word table. For example, index 5 plus
            // 13 gives 18, which becomes 2.
            c = _state[(_index + 13) & 15];
            b = a ^ c ^ (a << WELLRNG512_TB_NUM) ^ (c << 15);
            c = _state[(_index + 9) & 15];
            c ^= (c >> 11);
            a = _state[_index] = b ^ c;
            d = a ^ ((a << 5) & 0xDA442D20);
            // Adding 15 modulo 16 steps back by one word, so index 0 moves to 15.
            _index = (_index + 15) & 15;
            a = _state[_index];
            _state[_index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
            return _state[_index];
        }


    }
}
