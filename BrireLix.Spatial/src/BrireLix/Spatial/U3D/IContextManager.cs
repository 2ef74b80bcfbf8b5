/*
 * Keeps symbol frequencies per context: symbols are added, single, cumulative and total
 * frequencies are queried, and a frequency maps back to its symbol.
 */
namespace BrireLix.Spatial.U3D
{
    public interface IContextManager
    {
        void AddSymbol(uint context, uint symbol);
        uint GetSymbolFrequency(uint context, uint symbol);
        uint GetCumulativeSymbolFrequency(uint context, uint symbol);
        uint GetTotalSymbolFrequency(uint context);
        uint GetSymbolFromFrequency(uint context, uint symbolFrequency);
    }
}
