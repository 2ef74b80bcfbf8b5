// Stand-in for outside code (DevExpress Office services): the interface a rich text document asks for
// the stream behind an image URI.
namespace DevExpress.Office.Services
{
    public partial interface IUriStreamProvider
    {
        System.IO.Stream GetStream(string uri);
    }
}
