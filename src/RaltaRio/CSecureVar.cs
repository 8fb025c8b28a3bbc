/*
 * Keeps a value of type T in masked pieces instead of as one plain field. Set turns the value into
 * a 64-bit pattern, asks the base class for a storage slot, clears the active flag on the old slot
 * and writes the masked pieces into the new one. Get asks the base class for the current slot, ORs
 * the pieces back together and turns the pattern back into T. The slot array and both index
 * lookups live in the base class.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace RaltaRio
{
    public class CSecureVar<T> : CSecureVarBase where T : IConvertible
    {

        #region Configuration

        /// <summary>
        /// Each of the five chunks holds the saved pattern ANDed with the matching mask here. Get
        /// rebuilds the value by ORing all five chunks, so any bit that no mask keeps is lost.
        /// </summary>
        UInt64[] _aw64ChunkAndBit = { 252ul, 57347ul, 16654080ul, 212205727449088ul, 18446531867965390848ul };

        public CSecureVar()
        {
        }

        /// <summary>
        /// If Set refuses the type, this constructor stores nothing and reports nothing.
        /// </summary>
        public CSecureVar(T value)
        {
            Set(value);            
        }

        public bool Set( T value )
        {
            int sz = Marshal.SizeOf( typeof ( T ) );

            // A type wider than 8 bytes, such as a 16-byte one, returns false and leaves the
            // stored slots as they were.
            if(sz > 8)   // If it is over 64 bit type
            {
                return false;
            }

            UInt64 saveVal = 0;

            // A float's raw 32 bits become the low half of the pattern, so its bits are kept as
            // they are and not rounded through a 64-bit number.
            if(typeof(T).Equals(typeof(float)))
            {
                float fv = Convert.ToSingle( value );
                Byte[] b4= BitConverter.GetBytes(fv);
                UInt32 u32 = BitConverter.ToUInt32(b4, 0);
                saveVal = u32;
            }
            else if(typeof(T).Equals(typeof(double)))
            {
                double dv = Convert.ToDouble( value );

                Byte[] b8= BitConverter.GetBytes(dv);
                saveVal = BitConverter.ToUInt64(b8, 0);

            }else
            {
                // Signed values are kept as their 64-bit two's complement, so negatives fit too.
                saveVal = typeof(T).Equals(typeof(UInt64)) ? Convert.ToUInt64( value ) : unchecked((UInt64)Convert.ToInt64( value ));
            }

            

            //Prepare Store Index
            int previousIdx, nextUseableIdx, activeIdx;
            GetStrgIndexToSave(out previousIdx, out nextUseableIdx, out activeIdx);

            // A value of -1 means no slot is active yet, so there is nothing to switch off.
            if(activeIdx != -1)
            {
                m_pstStrg[previousIdx, activeIdx].bActive = false;
            }

            for(int i = 0; i < 5 ; ++i )
            {
                m_pstStrg[previousIdx, nextUseableIdx].w64ActiveChunk[i] = (saveVal & _aw64ChunkAndBit[i]) ;
            }

            m_pstStrg[previousIdx, nextUseableIdx].bActive = true;

            return true;
        }

        public T Get()
        {
            int previousIdx, activeIdx;

            GetCurrentStrgIndex(out previousIdx, out activeIdx);

            //Get Stored secure valid value
            UInt64 validTemp = 0;

            for (int i = 0; i < 5; i++)
            {
                // OR works here because each chunk was cut with its own mask.
                validTemp |= m_pstStrg[previousIdx, activeIdx].w64ActiveChunk[i];
            }

            if(typeof(T).Equals(typeof(float)))
            {
                Byte[] b4 = BitConverter.GetBytes(validTemp);
                float va = BitConverter.ToSingle(b4, 0);
                return (T)Convert.ChangeType(va, typeof(T));                
            }
            else if(typeof(T).Equals(typeof(double)))
            {
                Byte[] b8 = BitConverter.GetBytes(validTemp);
                double va = BitConverter.ToDouble(b8, 0);
                return (T)Convert.ChangeType(va, typeof(T));
            }

            // Signed types come back through Int64, which undoes Set's two's complement. For
            // example, an Int32 of -1 is stored as all 64 bits set, read back as Int64 -1, then
            // narrowed to Int32 -1.
            return (T)Convert.ChangeType(typeof(T).Equals(typeof(UInt64)) ? (object)validTemp : unchecked((Int64)validTemp), typeof(T));
        }

        #endregion Configuration


    }

}
