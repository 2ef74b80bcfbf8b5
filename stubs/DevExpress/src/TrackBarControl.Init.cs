// Stand-in for outside code (DevExpress XtraEditors): the track bar editors take part in a designer's
// BeginInit/EndInit, as the layer properties panel's designer casts them.
namespace DevExpress.XtraEditors
{
    public partial class TrackBarControl : System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
