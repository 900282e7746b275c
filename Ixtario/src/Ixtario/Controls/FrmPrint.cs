/*
 * Shows a preview window for a document whose pages the owner draws. PrintDocument raises
 * PrintPage, and the handler here forwards it to the public PrintPage event with the same
 * arguments, both when the preview control renders and when the document is printed. The toolbar
 * prints through a PrintDialog, opens page setup and re-renders the preview, pages the preview
 * with the < and > buttons, and closes the window. Subscribe to PrintPage before showing the form,
 * so the first preview render already has a handler.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Ixtario.Controls
{
    /// <summary>
    /// Окно просмотра и печати: страницы рисует хозяин в событии PrintPage, по одному вызову на
    /// страницу, пока он ставит e.HasMorePages
    /// </summary>
    public class FrmPrint : Form
    {
        /// <summary>
        /// e is passed by ref, but PrintPageEventArgs is a class. Changes the handler makes, such
        /// as HasMorePages, reach the PrintDocument through the same object either way.
        /// </summary>
        public delegate void DelegatOfPrintPage(object sender, ref PrintPageEventArgs e);      // печать страницы
        public event DelegatOfPrintPage PrintPage;

        private PrintDocument printDocument1;
        private PrintPreviewControl printPreviewControl1;
        private ToolStrip toolStrip1;

        public FrmPrint(string documentName)
        {
            printDocument1 = new PrintDocument();
            printDocument1.DocumentName = documentName;
            printDocument1.PrintPage += new PrintPageEventHandler(printDocument1_PrintPage);
            printPreviewControl1 = new PrintPreviewControl();
            printPreviewControl1.Dock = DockStyle.Fill;
            printPreviewControl1.Document = printDocument1;
            toolStrip1 = new ToolStrip();
            toolStrip1.Items.Add(new ToolStripButton("Печать", null, new EventHandler(btnPrint_Click), "btnPrint"));
            toolStrip1.Items.Add(new ToolStripButton("Параметры страницы", null, new EventHandler(btnPageSetup_Click), "btnPageSetup"));
            toolStrip1.Items.Add(new ToolStripSeparator());
            toolStrip1.Items.Add(new ToolStripButton("<", null, new EventHandler(btnPage_Click), "btnBack"));
            toolStrip1.Items.Add(new ToolStripButton(">", null, new EventHandler(btnPage_Click), "btnForward"));
            toolStrip1.Items.Add(new ToolStripSeparator());
            toolStrip1.Items.Add(new ToolStripButton("Закрыть", null, delegate { Close(); }, "btnClose"));
            Controls.Add(printPreviewControl1);
            Controls.Add(toolStrip1);
            Text = "Печать - " + documentName;
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Without a subscriber nothing is drawn and HasMorePages stays false, which gives a
            // single blank page.
            if (PrintPage != null) PrintPage(this, ref e);
        }
        private void btnPrint_Click(object sender, EventArgs e)
        {
            PrintDialog d = new PrintDialog();
            d.Document = printDocument1;
            if (d.ShowDialog(this) == DialogResult.OK)
            {
                // под Mono после просмотра контроллер по умолчанию не доводит задание до принтера
                printDocument1.PrintController = new StandardPrintController();
                // Print runs the page callbacks again from the first page, so the owner's handler
                // has to be able to start over.
                printDocument1.Print();
            }
            // The dialog is disposed whether or not the user confirmed.
            d.Dispose();
        }
        private void btnPageSetup_Click(object sender, EventArgs e)
        {
            PageSetupDialog d = new PageSetupDialog();
            d.Document = printDocument1;
            // InvalidatePreview makes the control ask for the pages again with the new page
            // settings; on Cancel the preview is left unchanged.
            if (d.ShowDialog(this) == DialogResult.OK) printPreviewControl1.InvalidatePreview();
            d.Dispose();
        }
        // листание страниц просмотра
        private void btnPage_Click(object sender, EventArgs e)
        {
            // The back button subtracts one, and any other sender adds one. From page 0, Back
            // gives -1, which is ignored.
            int p = printPreviewControl1.StartPage + (((ToolStripItem)sender).Name == "btnBack" ? -1 : 1);
            if (p >= 0) printPreviewControl1.StartPage = p;
        }
    }
}
