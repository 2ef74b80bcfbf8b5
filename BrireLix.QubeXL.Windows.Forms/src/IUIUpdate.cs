/*
 * Four void operations a form implements to take part in data updates: begin, end, refresh and
 * save.
 */
namespace BrireLix.QubeXL.Windows.Forms
{
    public interface IUIUpdate
    {
        void BeginUpdateData();
        void EndUpdateData();
        void RefreshData();
        void SaveData();
    }
}
