// Stand-in for stdole.dll (OLE automation), not served: the picture interface only (nothing implements it here;
// WinForms' AxHost.GetIPictureDispFromPicture needs COM, so the add-in's conversion gives null).
namespace stdole
{
    public interface IPictureDisp
    {
    }
}
