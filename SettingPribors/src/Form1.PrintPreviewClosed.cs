/*
 * Resumes thread tr, which vBtPrint_Click suspended, once the print preview window closes.
 */
namespace SettingPribors
{
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void f1_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.tr.Resume();
        }
    }
}
