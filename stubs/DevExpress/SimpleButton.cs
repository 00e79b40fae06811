// Stand-in for DevExpress.XtraEditors.SimpleButton, a commercial control that no registry serves.
// It is a plain WinForms Button; nothing is added.
namespace DevExpress.XtraEditors
{
    public class SimpleButton : System.Windows.Forms.Button
    {
    }
}
