/*
 * Picks slot indices in the one-row table: which slot currently counts as active, and which one
 * the next save should write.
 */
using System;

namespace RaltaRio
{
    // Storage of CSecureVar<T>: two slots in one row, written in turn; the active one holds the value.
    public class CSecureVarBase
    {
        public class Strg
        {
            public bool bActive;
            public UInt64[] w64ActiveChunk = new UInt64[5];
        }

        protected Strg[,] m_pstStrg = { { new Strg(), new Strg() } };

        protected void GetStrgIndexToSave(out int previousIdx, out int nextUseableIdx, out int activeIdx)
        {
            GetCurrentStrgIndex(out previousIdx, out activeIdx);
            // Without an active slot, activeIdx becomes -1, so the next write goes to slot 0. With
            // slot 1 active it also goes to 0; with only slot 0 active it goes to 1.
            if (!m_pstStrg[previousIdx, activeIdx].bActive)
            {
                activeIdx = -1;
            }
            nextUseableIdx = activeIdx == 0 ? 1 : 0;
        }

        protected void GetCurrentStrgIndex(out int previousIdx, out int activeIdx)
        {
            previousIdx = 0;
            // Slot 1 wins when both are flagged active.
            activeIdx = m_pstStrg[0, 1].bActive ? 1 : 0;
        }
    }
}
