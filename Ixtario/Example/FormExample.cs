/*
 * Builds the example window: a tab control whose first page holds a GraphEditor with an edit-mode
 * checkbox, and whose second page comes from MapPage.CreatePage, plus a status strip along the
 * bottom. The constructor registers two icon templates before any element exists. It then
 * subscribes to the editor's events. New interactive icons get ids from the lastId counter, plus a
 * tooltip and an RTF description. Deletions are confirmed by the user. A save keeps the schema
 * bytes in arrMap and reloads the editor from them. Element clicks are reported in the status
 * label. On Shown the checkbox handler runs once, so EditMode follows the checkbox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixtario.Controls;

namespace Ixtario.Example
{
    /// <summary>
    /// Пример библиотеки: редактор схемы GraphEditor на странице "Схема". Хозяин даёт шаблоны
    /// значков, id интерактивным значкам, решает об их удалении и хранит схему "в БД" (в памяти)
    /// </summary>
    public class FormExample : Form
    {
        private TabControl tabControl1;         // страницы примера; следующая - карта (MapsUC)
        /// <summary>
        /// The editor owns the schema; this form only supplies templates and ids and reacts to the
        /// editor's events.
        /// </summary>
        private GraphEditor graphEditor1;
        private CheckBox chEdit;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lbStatus;
        private byte[] arrMap;                  // схема, сохранённая "в БД"
        private int lastId = 1000;              // последний id интерактивного значка

        public FormExample()
        {
            graphEditor1 = new GraphEditor();
            graphEditor1.Dock = DockStyle.Fill;
            graphEditor1.DocumentName = "Схема объекта";
            chEdit = new CheckBox();
            chEdit.Text = "Редактирование";
            chEdit.Dock = DockStyle.Top;
            chEdit.Checked = true;
            chEdit.CheckedChanged += new EventHandler(chEdit_CheckedChanged);
            TabPage pageSchema = new TabPage("Схема");
            pageSchema.Controls.Add(graphEditor1);
            pageSchema.Controls.Add(chEdit);
            tabControl1 = new TabControl();
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.TabPages.Add(pageSchema);
            tabControl1.TabPages.Add(MapPage.CreatePage());
            lbStatus = new ToolStripStatusLabel();
            statusStrip1 = new StatusStrip();
            statusStrip1.Items.Add(lbStatus);
            Controls.Add(tabControl1);
            Controls.Add(statusStrip1);
            Text = "Ixtario - пример";
            Size = new Size(1000, 760);

            // шаблоны значков принимаются, пока на схеме нет элементов
            graphEditor1.AddTemplateIcon(1, false, MakeIcon(Color.SaddleBrown, "Д"), "Дверь", "Дверь");
            // The second template passes true where the door template passes false. The adding
            // handler below answers for whichever template the editor reports through IdClass.
            graphEditor1.AddTemplateIcon(2, true, MakeIcon(Color.OrangeRed, "!"), "Датчик", "Охранный датчик");
            // The handlers below get their outputs as ref parameters, so the values they assign
            // are what the editor reads back.
            graphEditor1.AddingActIcon += new GraphEditor.DelegatOfAddingActIcon(graphEditor1_AddingActIcon);
            graphEditor1.Deleting += new GraphEditor.DelegatOfDeleting(graphEditor1_Deleting);
            graphEditor1.ClickSaveInDB += new GraphEditor.DelegatOfClickSaveInDB(graphEditor1_ClickSaveInDB);
            graphEditor1.MouseClickEllement += new GraphEditor.DelegatOfMouseClickEllement(graphEditor1_MouseClickEllement);
            // редактор при загрузке переходит в просмотр
            Shown += new EventHandler(chEdit_CheckedChanged);
        }

        /// <summary>
        /// Draws a 32×32 template icon: a solid background colour with a short bold white 14-pt
        /// label at offset (7,5). The Graphics is disposed here, and the Bitmap is returned for the
        /// editor to use.
        /// </summary>
        private static Bitmap MakeIcon(Color c, string s)
        {
            Bitmap b = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(c);
                g.DrawString(s, new Font("Arial", 14f, FontStyle.Bold), Brushes.White, 7, 5);
            }
            return b;
        }

        /// <summary>
        /// Copies the checkbox state into the editor's EditMode. It is also wired to Shown, so the
        /// state is applied once the window is visible.
        /// </summary>
        private void chEdit_CheckedChanged(object sender, EventArgs e)
        {
            graphEditor1.EditMode = chEdit.Checked;
        }

        /// <summary>
        /// Новый интерактивный значок: id, подсказка и описание
        /// </summary>
        private void graphEditor1_AddingActIcon(object source, int IdClass, ref int idEl, ref int idexmpl, ref int idClassexmpl, ref string tooltipText, ref string descrtextRTF, ref enumStatusOfElement status, ref bool Cansel)
        {
            // The pre-increment hands out 1001, 1002 and so on, so every new interactive icon gets
            // a fresh id. The same value is used as idexmpl, and the template's class id passes
            // through unchanged as idClassexmpl.
            idEl = ++lastId;
            idexmpl = idEl;
            idClassexmpl = IdClass;
            tooltipText = "Датчик " + idEl;
            // RTF собирается здесь: RichTextBox.Rtf под Mono портит кириллицу
            descrtextRTF = @"{\rtf1\ansi " + Rtf("Датчик " + idEl) + @"\par " + Rtf("Охранный датчик") + "}";
            // New sensors start Passive. IconEl draws every status other than None, Alarm and
            // Active as a gray frame.
            status = enumStatusOfElement.Passive;
        }

        // не-ASCII символы - как \uN?
        private static string Rtf(string s)
        {
            string r = "";
            foreach (char c in s) r += c < 128 ? c.ToString() : @"\u" + (int)c + "?";
            return r;
        }

        private void graphEditor1_Deleting(object source, ref bool Cansel, IconEl ic)
        {
            // Only a No answer sets Cansel, which the editor reads back through the ref parameter;
            // a Yes leaves it unchanged.
            if (MessageBox.Show("Удалить датчик " + ic.IdEl + "?", "Вопрос", MessageBoxButtons.YesNo) == DialogResult.No) Cansel = true;
        }

        /// <summary>
        /// Сохранение "в БД": хранятся байты схемы, и схема показывается из них заново
        /// </summary>
        private void graphEditor1_ClickSaveInDB(object sender, GraphSchema e)
        {
            // Keeps the saved bytes and then rebuilds a GraphSchema from them, so the editor shows
            // the schema exactly as it would after loading it from storage.
            arrMap = e.ArrMap;
            graphEditor1.Schema = new GraphSchema(e.Name, arrMap, e.TableRelayElements);
            // Resets EditStatusOfPanel once the reloaded schema is in place.
            graphEditor1.EditStatusOfPanel = false;
            // countGraphEl is read after the reload, so it counts the elements of the schema
            // rebuilt from arrMap.
            lbStatus.Text = "Схема сохранена: " + arrMap.Length + " байт, элементов " + graphEditor1.countGraphEl;
        }

        private void graphEditor1_MouseClickEllement(object source, MouseEventArgs e, GraphEllement ge, int index)
        {
            // index is the clicked element's position as the editor reports it; only the element's
            // id is shown.
            lbStatus.Text = "Щелчок: значок " + ge.IdEl;
        }
    }
}
