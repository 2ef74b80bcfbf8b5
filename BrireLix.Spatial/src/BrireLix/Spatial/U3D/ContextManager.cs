/*
 * Keeps adaptive symbol-frequency tables, one pair of arrays per context id from 1 to StaticFull
 * minus 1, created on first use. AddSymbol updates the counts. The Get methods answer frequency,
 * cumulative-frequency and total queries, and GetSymbolFromFrequency inverts the cumulative query.
 * Context 0 and ids at or above StaticFull get fixed answers and are never stored. Tables only
 * grow, and their counts are halved once a table's total reaches 8191.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.U3D
{
    public class ContextManager : IContextManager
    {

        #region Fields

        /// <summary>
        /// Per-context count of each symbol; index 0 starts at 1, so every table has a nonzero
        /// total.
        /// </summary>
        private ushort[][] symbolFreqArr;
        /// <summary>
        /// Per-context suffix sums: entry i is the count of all symbols from i upward, so entry 0
        /// is the context's total.
        /// </summary>
        private ushort[][] symbolCumArr;

        #endregion

        #region Construtors

        public ContextManager()
        {
            symbolFreqArr = new ushort[Constants.StaticFull][];
            symbolCumArr = new ushort[Constants.StaticFull][];
        }

        #endregion

        #region Methods

        public void AddSymbol(uint context, uint symbol)
        {
            int i;
            // Symbols of 0xffff or above, and contexts outside the adaptive range, are ignored.
            if ((context < Constants.StaticFull) && (context != 0))
            {
                if (symbol < 0xffff)
                {
                    ushort[] contextFreq = symbolCumArr[context];
                    ushort[] symbolArr = symbolFreqArr[context];

                    // Runs when the context has no table or the symbol lies past the table's end.
                    // Old counts are copied into the larger arrays, while a fresh table starts
                    // with symbol 0 counted once in both arrays.
                    if (contextFreq == null || contextFreq.Length <= symbol)
                    {
                        // realocate the array to the size we need to fit symbol plus some overhead for new symbols
                        contextFreq = new ushort[symbol + 32];
                        symbolArr = new ushort[symbol + 32];

                        if ((contextFreq != null && symbolArr != null))
                        {
                            if (symbolCumArr[context] == null)
                            {
                                symbolCumArr[context] = contextFreq;
                                symbolCumArr[context][0] = 1;

                                symbolFreqArr[context] = symbolArr;
                                symbolFreqArr[context][0] = 1;
                            }
                            else
                            {
                                symbolCumArr[context].CopyTo(contextFreq, 0);
                                symbolFreqArr[context].CopyTo(symbolArr, 0);
                            }
                        }

                        symbolCumArr[context] = contextFreq;
                        symbolFreqArr[context] = symbolArr;
                    }

                    // Halves every count, rebuilding the suffix sums from the end, then adds one
                    // back to symbol 0 and to the total, so that symbol keeps a nonzero count.
                    if (contextFreq[0] >= 8191)
                    {
                        // scale the context
                        int contextLength = contextFreq.Length;
                        ushort total = 0;
                        for (i = (contextLength - 1); i >= 0; --i)
                        {
                            symbolArr[i] >>= 1;
                            total += symbolArr[i];
                            contextFreq[i] = total;
                        }

                        symbolArr[0]++;
                        contextFreq[0]++;
                    }
                    // Adding one to symbol s raises every suffix sum that includes it, which is
                    // entries 0 to s. Example: a new context given symbol 5 ends with counts[0]=1,
                    // counts[5]=1, sums[0]=2 and sums[1..5]=1.
                    symbolArr[symbol]++;
                    for (i = 0; i <= symbol; ++i)
                    {
                        contextFreq[i]++;
                    }
                } 
            }
        }

        public uint GetSymbolFrequency(uint context, uint symbol)
        {
            uint freq = 1;
            if ((context < Constants.StaticFull) && (context != 0))
            {
                // An adaptive context with no table yet reports 1 for symbol 0 and 0 for every
                // other symbol; symbols past a table's end also report 0.
                freq = 0;
                if (symbolFreqArr[context] != null)
                {
                    if (symbol < symbolFreqArr[context].Length)
                    {
                        freq = symbolFreqArr[context][symbol];
                    }
                }
                else if (symbol == 0)
                {
                    // take 0 as a default value to keep extended profiles range
                    freq = 1;
                }
            }
            return freq;

        }
        public uint GetCumulativeSymbolFrequency(uint context, uint symbol)
        {
            uint cumfreq = symbol - 1;
            if ((context < Constants.StaticFull) && (context != 0))
            {

                cumfreq = 0;
                if (symbolCumArr[context] != null)
                {
                    // cumulative table are stored inverted to speedup the search from the decoder
                    if (symbol < symbolCumArr[context].Length)
                    {
                        // Gives the count of all symbols below the given symbol, as the total
                        // minus the suffix sum at that symbol. In the example above, symbol 5
                        // gives 2 − 1 = 1, and any symbol past the table's end gives the full
                        // total.
                        cumfreq = (uint)symbolCumArr[context][0] - (uint)symbolCumArr[context][symbol];
                    }
                    else
                    {
                        cumfreq = symbolCumArr[context][0];
                    }
                }
            }

            return cumfreq;
        }

        public uint GetTotalSymbolFrequency(uint context)
        {
            // Adaptive contexts report their table's total, or 1 before any symbol is added.
            // Context 0 reports 256, and a static context c reports c minus StaticFull, so 1024 +
            // 300 gives 300.
            if ((context < Constants.StaticFull) && (context != 0))
            {
                uint c = 1;
                if (symbolCumArr[context] != null)
                {
                    c = symbolCumArr[context][0];
                }
                return c;
            }
            if (context == 0)
            {
                return 256;
            }
            return context - Constants.StaticFull;
        }

        public uint GetSymbolFromFrequency(uint context, uint symbolFrequency)
        {
            uint i;
            uint symbol = 0;
            if ((context < Constants.StaticFull) && (context != 0))
            {
                symbol = 0;
                // Returns the highest symbol whose cumulative frequency does not exceed
                // symbolFrequency; zero, an absent table or a value above the total all yield 0.
                // With the example table, a value of 1 walks i from 0 to 5 (cumulative 0, then 1),
                // stops at 6 (cumulative 2) and returns 5.
                if ((symbolCumArr[context] != null) && (symbolFrequency != 0) && (symbolCumArr[context][0] >= symbolFrequency))
                {
                    i = 0;
                    for (i = 0; i < symbolCumArr[context].Length; ++i)
                    {
                        if (GetCumulativeSymbolFrequency(context, i) > symbolFrequency)
                        {
                            break;
                        }
                        else
                        {
                            symbol = i;
                        }
                    }

                }
            }
            else
            {
                symbol = symbolFrequency + 1;
            }
            return symbol;
        }

        #endregion

    }
}
