/*
 * Exercises the schema canvas GraphPanel and its host GraphEditor without real input. Non-public
 * handlers such as OnMouseDown, MenuItem_Click and timerBlink_Tick are called by name through
 * Reflect with hand-made event arguments. The tests cover the map byte round trip for every
 * element kind, editing with the mouse, cancelling a delete, the printed page layout, text
 * styling, and view-mode blinking and wheel zoom. Host events (GiveCoordinates, ChangeSelected,
 * Deleting, AddedCoverageArea) are subscribed with delegates that either record what they receive
 * or act as the program's host would. The helpers build two-point coordinate arrays, drags, marked
 * bitmaps, a shown hosting form and PNG snapshots of the canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ixtario;
using Ixtario.Controls;
using VIBlend.WinForms.Controls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The schema editor's canvas (GraphPanel): its map bytes, editing with the mouse, deletion.
    /// </summary>
    public class GraphEditorTests
    {
        /// <summary>
        /// Returns two corner points in the order given. Element constructors take them as their
        /// coordinates, and a reversed pair stays reversed here.
        /// </summary>
        static Point[] Pts(int x1, int y1, int x2, int y2)
        {
            return new Point[] { new Point(x1, y1), new Point(x2, y2) };
        }

        static void Mouse(GraphPanel p, string what, MouseButtons b, int x, int y)
        {
            // Every synthetic event reports one click and a wheel delta of 0. The handler is
            // reached through Reflect because it is not public.
            Reflect.Call(p, what, new MouseEventArgs(b, 1, x, y, 0));
        }

        /// <summary>A press at one point, a move and a release at the other, as the user drags.</summary>
        static void Drag(GraphPanel p, int x1, int y1, int x2, int y2)
        {
            // The move and the release land on the same end point. When both points are equal the
            // drag acts as a single click, which the selection tests rely on.
            Mouse(p, "OnMouseDown", MouseButtons.Left, x1, y1);
            Mouse(p, "OnMouseMove", MouseButtons.Left, x2, y2);
            Mouse(p, "OnMouseUp", MouseButtons.Left, x2, y2);
        }

        static Bitmap Bmp(Color c)
        {
            Bitmap b = new Bitmap(8, 8);
            // A single coloured pixel at (2, 3) gives a marker. After a round trip it can be read
            // back to prove the image data itself survived.
            b.SetPixel(2, 3, c);
            return b;
        }

        /// <summary>The editor filling a shown 800x600 form, as the program hosts it.</summary>
        static Form Shown(GraphEditor editor)
        {
            // Docking the editor to fill the form and showing the form gives the editor a real
            // on-screen size. The text and view-mode tests use this.
            Form form = new Form();
            form.Size = new Size(800, 600);
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(editor);
            form.Show();
            return form;
        }

        /// <summary>The canvas as drawn now, as PNG bytes.</summary>
        static string Picture(GraphPanel p)
        {
            using (Bitmap b = new Bitmap(64, 64))
            using (MemoryStream m = new MemoryStream())
            {
                // The canvas is drawn at the origin with scale 1 into a 64x64 bitmap, so only its
                // top-left 64x64 area is captured.
                using (Graphics g = Graphics.FromImage(b)) p.PrintPicture(g, 0f, 0f, 1f);
                b.Save(m, System.Drawing.Imaging.ImageFormat.Png);
                // Base64 text turns two snapshots into strings that can be compared with == or !=.
                return Convert.ToBase64String(m.ToArray());
            }
        }

        [Fact]
        public void EveryElementKindSurvivesTheMapBytes()
        {
            GraphPanel p = new GraphPanel();
            p.EditMode = true;
            p.HolstPicture = Bmp(Color.Green);
            p.BeginWidth = 640;
            p.BeginHeight = 480;
            // The line and the rectangle both lie inside the 5,5 to 90,70 drag below. Selecting
            // them and calling Grouping merges them into one UnionEl, which becomes element 0.
            p.AddGraphElement(new LineEl(0, Pts(10, 10, 60, 40), 2, Color.Red));
            p.AddGraphElement(new RectangleEl(0, Pts(20, 20, 80, 60), 1, Color.Blue, Color.Yellow));
            p.ActionEl = enumActionEl.Select;
            Drag(p, 5, 5, 90, 70);
            p.Grouping();
            p.AddGraphElement(new EllipseEl(0, Pts(100, 10, 160, 50), 3, Color.Black, Color.Pink));
            p.AddGraphElement(new ArcEl(0, Pts(100, 60, 160, 120), 1, Color.Green, 30f, 120f));
            p.AddGraphElement(new PieEl(0, Pts(200, 60, 260, 120), 1, Color.Green, Color.Olive, 45f, 90f));
            // The polyline and the polygon are built one vertex at a time. The polygon uses the
            // same three points moved 100 to the right.
            MultyLineEl curve = new MultyLineEl(0, 2, Color.Brown);
            PoligonEl region = new PoligonEl(0, 1, Color.Blue, Color.Aqua);
            foreach (Point pt in new Point[] { new Point(300, 10), new Point(350, 60), new Point(320, 90) })
            {
                curve.AddPoint(pt);
                region.AddPoint(new Point(pt.X + 100, pt.Y));
            }
            p.AddGraphElement(curve);
            p.AddGraphElement(region);
            // The first text element carries a literal string and is expected back as TextHand.
            // The next passes the number 2 instead of text and is expected back as TextBD.
            p.AddGraphElement(new StringEl(0, Pts(10, 150, 120, 180), 1, Color.Black, Color.White, new Font("Arial", 10f, FontStyle.Bold), "Схема объекта", Color.Navy, enumAllignText.Center));
            p.AddGraphElement(new StringEl(0, Pts(130, 150, 220, 180), 0, Color.Black, Color.White, new Font("Arial", 8f), 2, Color.Black, enumAllignText.RightBottom));
            // This picture carries a bitmap; the next passes the number 3 and is expected back as
            // PictureBD. Of the two icons, the one with id 0 is expected back as Icon and the one
            // with id 1001 as IconAct.
            p.AddGraphElement(new PictureEl(0, Pts(10, 200, 60, 250), 1, Color.Black, Bmp(Color.Red)));
            p.AddGraphElement(new PictureEl(0, Pts(70, 200, 120, 250), 1, Color.Black, 3));
            p.AddGraphElement(new IconEl(0, Pts(150, 200, 182, 232), Bmp(Color.Blue), 1, "Дверь"));
            IconEl sensor = new IconEl(1001, Pts(200, 200, 232, 232), Bmp(Color.Orange), 2, 7, "Датчик 1001", @"{\rtf1 Датчик}");
            sensor.Status = enumStatusOfElement.Alarm;
            p.AddGraphElement(sensor);
            // зона покрытия датчика: вершины левой кнопкой, правая замыкает
            IconEl covered = null;
            // The event reports the icon that the closed coverage area was attached to. The assert
            // then checks that this was the sensor.
            p.AddedCoverageArea += delegate (object s, IconEl ic) { covered = ic; };
            p.ActionEl = enumActionEl.addCoverageArea;
            foreach (Point pt in new Point[] { new Point(190, 190), new Point(300, 190), new Point(250, 300) })
                Mouse(p, "OnMouseDown", MouseButtons.Left, pt.X, pt.Y);
            // Three left presses set the vertices. The right press at the last vertex closes the
            // area, which is what raises AddedCoverageArea.
            Mouse(p, "OnMouseDown", MouseButtons.Right, 250, 300);
            Assert.Same(sensor, covered);

            byte[] map = p.MapToArray();
            GraphPanel q = new GraphPanel();
            q.MapFromArray(map);
            // The reloaded panel must serialize to exactly the same bytes, so every field the map
            // stores survives a round trip. Individual fields are then compared one by one.
            Assert.Equal(map, q.MapToArray());

            Assert.Equal(640, q.BeginWidth);
            Assert.Equal(Color.Green.ToArgb(), q.HolstPicture.GetPixel(2, 3).ToArgb());
            // _GraphObjects is copied into lists so elements can be compared by index.
            List<GraphEllement> a = new List<GraphEllement>(p._GraphObjects), b = new List<GraphEllement>(q._GraphObjects);
            // Twelve elements remain in this order: the group, ellipse, arc, pie, polyline,
            // polygon, two texts, two pictures, the door icon and the sensor. The indexes 6, 7, 9
            // and 10 below follow this order.
            Assert.Equal(12, b.Count);
            for (int i = 0; i < a.Count; i++)
            {
                Assert.Equal(a[i].TypeEl, b[i].TypeEl);
                Assert.Equal(a[i].IdEl, b[i].IdEl);
                Assert.Equal(a[i].KoordEl, b[i].KoordEl);
                Assert.Equal(a[i].ColorBorder.ToArgb(), b[i].ColorBorder.ToArgb());
                Assert.Equal(a[i].ColorBack.ToArgb(), b[i].ColorBack.ToArgb());
                Assert.Equal(a[i].SizePen, b[i].SizePen);
            }
            Assert.Equal(new enumTypeGrahpElement[] { enumTypeGrahpElement.Line, enumTypeGrahpElement.Rectangle },
                ((UnionEl)b[0]).GraphObjects.ConvertAll(g => g.TypeEl).ToArray());
            StringEl text = (StringEl)b[6];
            Assert.Equal(enumTypeGrahpElement.TextHand, text.TypeEl);
            Assert.Equal(10f, text.FontText.Size);
            Assert.Equal(FontStyle.Bold, text.FontText.Style);
            Assert.Equal(Color.Navy.ToArgb(), text.ColorFont.ToArgb());
            Assert.Equal(enumAllignText.Center, text.AllignText);
            Assert.Equal(enumTypeGrahpElement.TextBD, b[7].TypeEl);
            Assert.Equal(enumTypeGrahpElement.PictureBD, b[9].TypeEl);
            Assert.Equal(enumTypeGrahpElement.Icon, b[10].TypeEl);
            IconEl back = q.GetIconByID(1001);
            Assert.Equal(enumTypeGrahpElement.IconAct, back.TypeEl);
            Assert.Equal(@"{\rtf1 Датчик}", back.DescrTextRTF);
            Assert.Equal(enumStatusOfElement.Alarm, back.Status);
            Assert.Equal(3, back.CoverageArea.KoordEl.Count);
            // GetListIconsInArea returns the ids of the icons inside the area as text. Only the
            // sensor's id may appear, so the door icon at 150..182 must fall outside the triangle.
            Assert.Equal(sensor.IdEl.ToString(), q.GetListIconsInArea(back.CoverageArea));
        }

        [Fact]
        public void ElementsAreAddedMovedGroupedAndDeletedWithTheMouse()
        {
            GraphPanel p = new GraphPanel();
            p.EditMode = true;
            // хозяин строит новый элемент по протянутому прямоугольнику
            p.GiveCoordinates += delegate (object s, Rectangle r, Point press, Point release)
            {
                p.AddGraphElement(new RectangleEl(0, Pts(r.Left, r.Top, r.Right, r.Bottom), 1, Color.Black, Color.White));
            };
            int selectedCount = -1;
            p.ChangeSelected += delegate (object s, int count) { selectedCount = count; };
            p.ActionEl = enumActionEl.newRectangle;
            Drag(p, 110, 60, 10, 10);
            Drag(p, 200, 200, 250, 260);
            Assert.Equal(2, p.CountGraphObjects);
            Assert.True(p.EditedIt);
            // The element was constructed with id 0 but is found by id 1, so the panel assigns ids
            // as elements are added.
            GraphEllement first = p.GetElByID(1);
            Assert.Equal(new Point[] { new Point(10, 10), new Point(110, 60) }, first.KoordEl.ToArray());

            // перемещение: захват внутри прямоугольника и протяжка
            p.ActionEl = enumActionEl.Mark;
            // Pressing at (50,30) inside the first rectangle and releasing at (70,50) moves it by
            // +20,+20. Its corners go from (10,10),(110,60) to (30,30),(130,80).
            Drag(p, 50, 30, 70, 50);
            Assert.Equal(new Point[] { new Point(30, 30), new Point(130, 80) }, first.KoordEl.ToArray());
            Assert.Same(first, p.GetCurrentEl());

            // выделение щелчками и группа
            p.ActionEl = enumActionEl.Select;
            // Each zero-length drag is a click inside one rectangle. After the second click
            // ChangeSelected must report 2 selected elements.
            Drag(p, 60, 50, 60, 50);
            Drag(p, 220, 230, 220, 230);
            Assert.Equal(2, selectedCount);
            p.Grouping();
            Assert.Equal(1, p.CountGraphObjects);
            UnionEl group = (UnionEl)p.GetCurrentEl();
            Assert.Equal(2, group.GraphObjects.Count);
            // The group's coordinates span the union of its members: (30,30) from the moved
            // rectangle and (250,260) from the second one.
            Assert.Equal(new Point[] { new Point(30, 30), new Point(250, 260) }, group.KoordEl.ToArray());
            Assert.Equal(enumActionEl.Mark, p.ActionEl);

            int deleted = -1;
            // The handler leaves cansel false, so the deletion goes ahead. It also checks that it
            // is told about one element, the group.
            p.Deleting += delegate (object s, int count, ref bool cansel, GraphEllement ge) { deleted = count; Assert.Same(group, ge); };
            p.DeleteElements();
            Assert.Equal(1, deleted);
            Assert.Equal(0, p.CountGraphObjects);
            Assert.Null(p.GetCurrentEl());
        }

        [Fact]
        public void TheHostOrTheQuestionCanCancelDeleting()
        {
            GraphEditor editor = new GraphEditor();
            // The editor's inner canvas is reached through its field graphPanel1, so mouse and
            // delete calls go to the panel the editor actually listens to.
            GraphPanel p = Reflect.Get<GraphPanel>(editor, "graphPanel1");
            p.EditMode = true;
            IconEl sensor = new IconEl(1001, Pts(10, 10, 42, 42), Bmp(Color.Red), 2, 7, "Датчик 1001", "");
            p.AddGraphElement(sensor);
            bool cancel = true;
            IconEl asked = null;
            // For an icon, the editor's own Deleting event decides. Setting cansel to true keeps
            // the sensor, which also stays the current element.
            editor.Deleting += delegate (object s, ref bool cansel, IconEl ic) { asked = ic; cansel = cancel; };
            p.DeleteElements();
            Assert.Same(sensor, asked);
            Assert.Same(sensor, p.GetCurrentEl());
            cancel = false;
            p.DeleteElements();
            Assert.Equal(0, p.CountGraphObjects);

            // прочие элементы удаляются после вопроса редактора
            p.AddGraphElement(new RectangleEl(0, Pts(10, 10, 50, 50), 1, Color.Black, Color.White));
            // Dialogs captures the message box the editor shows for a non-icon element and answers
            // it. No keeps the rectangle and Yes removes it.
            using (Dialogs dialogs = new Dialogs())
            {
                dialogs.Answer = DialogResult.No;
                p.DeleteElements();
                Assert.Equal("Выделен прямоугольник. \n\rУдалить?", dialogs.Last);
                Assert.Equal(1, p.CountGraphObjects);
                dialogs.Answer = DialogResult.Yes;
                p.DeleteElements();
                Assert.Equal(0, p.CountGraphObjects);
            }
            editor.Dispose();
        }

        [Fact]
        public void ThePrintedPageHoldsTheSchemaDrawnInTheEditor()
        {
            GraphEditor editor = new GraphEditor();
            editor.EditMode = true;
            GraphPanel p = Reflect.Get<GraphPanel>(editor, "graphPanel1");
            // "Добавить прямоугольник", заливка синим, протяжка по холсту 600x450
            Reflect.Call(editor, "MenuItem_Click", Reflect.Get<ToolStripItem>(editor, "RectangleMenuItem"), EventArgs.Empty);
            Reflect.Get<vColorPicker>(editor, "vColorPicker2").SelectedColor = Color.Blue;
            Drag(p, 150, 100, 450, 350);
            Assert.Equal(1, p.CountGraphObjects);

            PageSettings settings = new PageSettings();
            // The A4 size is in hundredths of an inch. With 100 on every side, the margin box is
            // 627 by 969, as passed to PrintPageEventArgs below.
            settings.PaperSize = new PaperSize("A4", 827, 1169);
            settings.Margins = new Margins(100, 100, 100, 100);
            settings.Landscape = false;
            // Mono answers page settings only for a printer on its CUPS list: a queue name is put
            // on that list for the test, so no printer is needed.
            Type unix = typeof(PageSettings).Assembly.GetType("System.Drawing.Printing.PrintingServicesUnix");
            FieldInfo cups = unix.GetField("cups_installed", BindingFlags.Static | BindingFlags.NonPublic);
            Hashtable printers = (Hashtable)unix.GetField("installed_printers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The CUPS flag is saved before it is changed. The finally block restores it and
            // removes the added queue, so later tests see Mono's printing state as it was.
            object cupsWas = cups.GetValue(null);
            Reflect.Set(settings.PrinterSettings, "printer_name", "test-queue");
            cups.SetValue(null, true);
            printers["test-queue"] = null;
            try
            {
                using (Bitmap page = new Bitmap(827, 1169))
                using (Graphics g = Graphics.FromImage(page))
                {
                    object[] args = { null, new PrintPageEventArgs(g, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), settings) };
                    // f1_PrintPage is called directly with a null sender and a page that draws
                    // into the bitmap.
                    Reflect.Call(editor, "f1_PrintPage", args);
                    // холст во всю ширину поля (k = 627 / 600), по высоте посередине: верх на 100 + (969 - 450k) / 2
                    float k = 627f / 600f, top = 100 + (969 - 450 * k) / 2;
                    // at maps a canvas point to a page pixel. For example, at(300, 225) reads page
                    // pixel (413, 584).
                    Func<int, int, Color> at = delegate (int x, int y) { return page.GetPixel((int)(100 + x * k), (int)(top + y * k)); };
                    Assert.Equal(Color.Blue.ToArgb(), at(300, 225).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), at(160, 110).ToArgb());
                    // The points (140,225), left of x 150, and (300,360), below y 350, lie outside
                    // the dragged rectangle and must show the panel's background colour.
                    Assert.Equal(p.BackColor.ToArgb(), at(140, 225).ToArgb());
                    Assert.Equal(p.BackColor.ToArgb(), at(300, 360).ToArgb());
                }
            }
            finally
            {
                printers.Remove("test-queue");
                cups.SetValue(null, cupsWas);
            }
            editor.Dispose();
        }

        [Fact]
        public void TextIsAlignedStyledAndGivenAFontInTheEditor()
        {
            GraphEditor editor = new GraphEditor();
            Form form = Shown(editor);
            editor.EditMode = true;
            GraphPanel p = Reflect.Get<GraphPanel>(editor, "graphPanel1");
            // "Добавить текст": выравнивание выбирается до того, как есть элемент
            Reflect.Call(editor, "MenuItem_Click", Reflect.Get<ToolStripItem>(editor, "TextMenuItem"), EventArgs.Empty);
            Assert.Null(p.GetCurrentEl());
            // An alignment can be chosen while no element exists yet. The menu item's Tag is then
            // copied onto AllignTextButton, which is what the assert compares.
            Reflect.Call(editor, "CentrMidMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(Reflect.Get<ToolStripItem>(editor, "CentrMidMenuItem").Tag, Reflect.Get<ToolStripItem>(editor, "AllignTextButton").Tag);

            // текст размером 30 (вне списка 6-24) выбирается щелчком, затем "Ж" и другой шрифт
            Reflect.Call(editor, "MarkButton_Click", null, EventArgs.Empty);
            StringEl text = new StringEl(0, Pts(50, 50, 250, 120), 1, Color.Black, Color.White, new Font("DejaVu Sans", 30f), "Вход", Color.Black, enumAllignText.LeftTop);
            p.AddGraphElement(text);
            // In mark mode, a click at (100,80) inside the text's box selects it as the current
            // element.
            Drag(p, 100, 80, 100, 80);
            Assert.Same(text, p.GetCurrentEl());
            // Checking checkBox6 must make the selected text bold while keeping its size of 30.
            Reflect.Get<CheckBox>(editor, "checkBox6").Checked = true;
            Assert.True(text.FontText.Bold);
            Assert.Equal(30f, text.FontText.Size);
            vFontComboBox fcb = Reflect.Get<vFontComboBox>(editor, "fcb");
            // The font is chosen by finding the combo box entry whose text is "DejaVu Serif".
            // Selecting it must change only the font name, not the bold style or the size.
            ListItem serif = new ListItem();
            serif.Text = "DejaVu Serif";
            fcb.SelectedIndex = fcb.Items.IndexOf(serif);
            Assert.Equal("DejaVu Serif", text.FontText.Name);
            Assert.True(text.FontText.Bold);
            Assert.Equal(30f, text.FontText.Size);
            form.Dispose();
        }

        [Fact]
        public void InViewModeAnAlarmIconSwingsAndTheWheelZooms()
        {
            GraphEditor editor = new GraphEditor();
            Form form = Shown(editor);
            GraphPanel p = Reflect.Get<GraphPanel>(editor, "graphPanel1");
            IconEl sensor = new IconEl(1001, Pts(10, 10, 42, 42), Bmp(Color.Red), 2, 7, "Датчик 1001", "");
            sensor.Status = enumStatusOfElement.Alarm;
            p.AddGraphElement(sensor);
            // View mode is switched on only after the sensor is added in its alarm state.
            editor.EditMode = false;
            // раскачивание: тик таймера наклоняет значок в другую сторону
            Func<bool> swings = delegate
            {
                // One timer tick counts as a swing if the canvas snapshot differs before and after
                // it.
                string before = Picture(p);
                Reflect.Call(p, "timerBlink_Tick", null, EventArgs.Empty);
                return Picture(p) != before;
            };
            editor.BlinkIcon(1001, true);
            Assert.True(swings());
            // Once blinking is turned off, a tick must leave the picture unchanged.
            editor.BlinkIcon(1001, false);
            Assert.False(swings());

            // щелчок колеса (120) поднимает высоту холста на 12 точек
            int height = p.Height;
            // A wheel delta of 120 is expected to raise the canvas height by exactly 12 points.
            Reflect.Call(p, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 100, 120));
            Assert.Equal(height + 12, p.Height);
            form.Dispose();
        }
    }
}
