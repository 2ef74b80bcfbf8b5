namespace BrireLix.Instruments
{
    partial class LeicaProgressUI
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label;
    }
}
