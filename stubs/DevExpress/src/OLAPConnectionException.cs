// Stand-in for DevExpress (outside code, not served): the exception a pivot grid raises when its OLAP connection string is
// refused (026 ucPivotGridDesigner catches it). This stand-in opens no OLAP connection, so nothing raises it here.
namespace DevExpress.XtraPivotGrid
{
    public partial class OLAPConnectionException : System.Exception
    {
        public OLAPConnectionException() { }
        public OLAPConnectionException(string message) : base(message) { }
    }
}
