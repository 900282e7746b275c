namespace SettingPribors
{
    using System;
    using System.Windows.Forms;
    using Ixtario.Controls;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Окно предварительного просмотра и печати карточки
        /// </summary>
        private FrmPrint f1;

        /// <summary>
        /// Opens the print preview of the configuration card. The port thread is suspended while
        /// the preview is open; f1_FormClosed resumes it.
        /// </summary>
        private void vBtPrint_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.counterPrinting = 0;
            this.tr.Suspend();
            this.f1 = new FrmPrint(this.namePrint);
            this.f1.PrintPage += new FrmPrint.DelegatOfPrintPage(this.f1_PrintPage);
            this.f1.FormClosed += new FormClosedEventHandler(this.f1_FormClosed);
            this.f1.ShowDialog(this);
            this.f1.Dispose();
            this.f1 = null;
        }
    }
}
