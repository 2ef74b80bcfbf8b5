/*
 * Declares a pallet's name, extension and value methods taking a PalletteItem.
 */
namespace BrireLix.Spatial.Controls.Pallette
{
    public interface IPallet
    {
        string Name { get; }
        string Extension { get; }

        bool SetValues(PalletteItem item);
        void GetValues(PalletteItem item);
    }
}
