// Stand-in for outside code (DevExpress printing): the printing system takes part in a designer's BeginInit/EndInit, as 035's screens call it.
namespace DevExpress.XtraPrinting
{
    public partial class PrintingSystemBase : System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }

        public void EndInit() { }
    }
}
