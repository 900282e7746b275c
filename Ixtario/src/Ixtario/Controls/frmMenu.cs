/*
 * Builds a small floating tool window for a GraphEditor and lets the editor fill it with buttons
 * and separators. The constructor sets up a flow toolbar with no grip, places the window at the
 * editor's top-left corner on screen, and tells the editor when the window closes. AddButton and
 * AddSeparator only append items, in call order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixtario.Controls
{
    /// <summary>
    /// Плавающее окно инструментов редактора схемы
    /// </summary>
    public class frmMenu : Form
    {
        private ToolStrip toolStrip1;

        public frmMenu(GraphEditor editor)
        {
            toolStrip1 = new ToolStrip();
            toolStrip1.Dock = DockStyle.Fill;
            // Flow layout wraps items onto new rows, so the buttons fill the 150-pixel width one
            // row after another.
            toolStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            Controls.Add(toolStrip1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Text = "Инструменты";
            StartPosition = FormStartPosition.Manual;
            // This is the screen position of the editor's client origin. It is used only because
            // StartPosition is Manual on the line above.
            Location = editor.PointToScreen(Point.Empty);
            Size = new Size(150, 250);
            // закрытое окно редактор создаст заново
            FormClosed += (s, e) => editor.FormMenuClosing();
        }

        public void AddButton(string text, Image img, EventHandler click, string name, string toolTip, ToolStripItemDisplayStyle style)
        {
            AddButton(text, img, click, name, toolTip, style, null);
        }
        public void AddButton(string text, Image img, EventHandler click, string name, string toolTip, ToolStripItemDisplayStyle style, object tag)
        {
            ToolStripButton b = new ToolStripButton(text, img, click, name);
            b.ToolTipText = toolTip;
            b.DisplayStyle = style;
            b.Tag = tag;
            toolStrip1.Items.Add(b);
        }
        public void AddSeparator()
        {
            toolStrip1.Items.Add(new ToolStripSeparator());
        }
    }
}
