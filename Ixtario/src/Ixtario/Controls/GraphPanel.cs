/*
 * Draws a diagram canvas whose elements live in logical coordinates, and in edit mode turns mouse
 * gestures into marking, moving, resizing, frame selection, coverage-area drawing or requests for
 * new elements. Every mouse handler converts the pointer with ToLogical and hit-tests through
 * IndexAt from the top of the list down. A drag is recomputed on every move from the press point
 * and a snapshot taken at press time. The order of graphObjects is the drawing order. The ActionEl
 * setter resets the shared state held in indexSelectEl, selected and area. The host builds new
 * elements from GiveCoordinates and adds them with AddGraphElement, and MapToArray and
 * MapFromArray write and read the whole canvas as one binary stream.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace Ixtario.Controls
{
    /// <summary>
    /// Холст схемы. Элементы хранятся в логических координатах холста BeginWidth × BeginHeight и
    /// выводятся в масштабе Width/BeginWidth, Height/BeginHeight. В режиме редактирования холст
    /// выделяет, двигает и растягивает элементы, а для новых элементов отдаёт прямоугольник
    /// протяжки мышью (GiveCoordinates).
    /// </summary>
    public class GraphPanel : Control
    {
        #region Делегаты
        /// <summary>
        /// The mouse delegates pass the element under the pointer together with its index in
        /// graphObjects; they are raised only outside edit mode.
        /// </summary>
        public delegate void DelegatOfMouseDownEllement(object source, MouseEventArgs e, GraphEllement ge, int index);
        public delegate void DelegatOfMouseUpEllement(object source, MouseEventArgs e, GraphEllement ge, int index);
        public delegate void DelegatOfMouseClickEllement(object source, MouseEventArgs e, GraphEllement ge, int index);
        public delegate void DelegatOfMouseDoubleClickEllement(object source, MouseEventArgs e, GraphEllement ge, int index);
        public delegate void DelegatOfEdited(object source, EventArgs e);                                   // изменился признак необходимости сохранения
        /// <summary>
        /// A handler that sets Cansel to true stops DeleteElements before anything is removed; ge
        /// is non-null only when exactly one element is to be deleted.
        /// </summary>
        public delegate void DelegatOfDeleting(object source, int count, ref bool Cansel, GraphEllement ge); // удаляются элементы; ge - если один
        public delegate void DelegatOfChangeSelected(object source, int count);                             // изменилось выделение
        public delegate void DelegatOfChangeActionEl(object source, enumActionEl actEl);                    // изменился режим
        /// <summary>
        /// dragRect is normalized and in logical coordinates, while press and release are the raw
        /// end points, so a handler can still tell which way a line was drawn.
        /// </summary>
        public delegate void DelegatOfGiveCoordinates(object source, Rectangle dragRect, Point press, Point release); // протянут новый элемент
        public delegate void DelegatOfTemplateIconsChanged(object source, TemplateIcon e);                  // добавлен шаблон; null - шаблоны очищены
        public delegate void DelegatOfAddedCoverageArea(object source, IconEl ic);                          // задана зона покрытия
        #endregion

        #region События
        public event DelegatOfMouseDownEllement MouseDownEllement;
        public event DelegatOfMouseUpEllement MouseUpEllement;
        public event DelegatOfMouseClickEllement MouseClickEllement;
        public event DelegatOfMouseDoubleClickEllement MouseDoubleClickEllement;
        public event DelegatOfEdited Edited;
        public event DelegatOfDeleting Deleting;
        public event DelegatOfChangeSelected ChangeSelected;
        public event DelegatOfChangeActionEl ChangeActionEl;
        public event DelegatOfGiveCoordinates GiveCoordinates;
        public event DelegatOfTemplateIconsChanged TemplateIconsChanged;
        public event DelegatOfAddedCoverageArea AddedCoverageArea;
        #endregion

        /// <summary>
        /// The last element is drawn last and is topmost, which is why IndexAt scans from the end;
        /// indexSelectEl and the indices passed in events refer to positions in this list, so every
        /// insert or removal has to keep them consistent.
        /// </summary>
        private List<GraphEllement> graphObjects = new List<GraphEllement>();  // элементы снизу вверх
        /// <summary>
        /// Holds references rather than indices, so reordering graphObjects does not invalidate it;
        /// DeleteElements and Grouping remove elements by membership in this list.
        /// </summary>
        private List<GraphEllement> selected = new List<GraphEllement>();      // выделенные в режиме Select
        private List<TemplateIcon> templateIcons = new List<TemplateIcon>();
        private enumActionEl actionEl = enumActionEl.None;
        private int beginWidth = 600;
        private int beginHeight = 450;
        /// <summary>
        /// Read directly by GetCurrentEl, so any non-negative value must be a valid index into
        /// graphObjects; AllignElements and EqualSize use it as the reference element.
        /// </summary>
        private int indexSelectEl = -1;         // текущий элемент; в режиме Select - опорный
        /// <summary>
        /// A negative value makes FieldValue return null for every field.
        /// </summary>
        private int currentRow = -1;
        private bool editedIt;
        private bool editMode;
        private Bitmap holstPicture;
        private DataTable tableRelayElements;
        private DataTable tableRelayFields;
        private PoligonEl area;                 // рисуемая зона покрытия
        private Timer timerBlink = new Timer();
        private ToolTip toolTip1 = new ToolTip();
        /// <summary>
        /// Flipped on every tick of timerBlink; internal so that elements can read the phase while
        /// they draw.
        /// </summary>
        internal bool blinkPhase;               // фаза раскачивания иконок
        // мышь, в логических координатах
        private bool pressed;
        private Point pressPoint;
        private Point movePoint;
        /// <summary>
        /// -1 means the whole element is dragged; for ByPoints elements it is a vertex index,
        /// otherwise 0..7 in the order of Handles, which Resized casts to enumAngle.
        /// </summary>
        private int handle = -1;                // захваченный маркер (enumAngle или номер вершины)
        /// <summary>
        /// Every mouse move maps from this copy using the total offset since the press, so repeated
        /// moves do not accumulate rounding; null means no element is being dragged.
        /// </summary>
        private GraphEllement snapshot;         // текущий элемент до перемещения

        public GraphPanel()
        {
            // Double buffering keeps the frequent Invalidate calls from flickering, ResizeRedraw
            // repaints at the new scale, and Selectable lets the Focus call in OnMouseDown
            // succeed.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            timerBlink.Interval = 400;
            timerBlink.Tick += new EventHandler(timerBlink_Tick);
            // The timer runs for the whole life of the control and is stopped only by Dispose.
            timerBlink.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timerBlink.Dispose();
                toolTip1.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Properties
        /// <summary>
        /// Режим работы: отметка, выделение, новый элемент, зона покрытия
        /// </summary>
        public enumActionEl ActionEl
        {
            set
            {
                actionEl = value;
                // Any mode change drops an unfinished coverage polygon; only addCoverageArea
                // creates a new one below.
                area = null;
                // новый элемент и выделение начинаются без текущего элемента
                if (value != enumActionEl.Mark && value != enumActionEl.addCoverageArea) indexSelectEl = -1;
                // The selection is cleared and reported only when it was non-empty, so listeners
                // do not get a redundant count of zero.
                if (selected.Count > 0)
                {
                    selected.Clear();
                    if (ChangeSelected != null) ChangeSelected(this, 0);
                }
                // An empty polygon that left clicks fill in OnMouseDown and that OnPaint draws
                // while it grows.
                if (value == enumActionEl.addCoverageArea) area = new PoligonEl(0, 1, Color.Blue, Color.FromArgb(60, Color.Blue));
                if (ChangeActionEl != null) ChangeActionEl(this, value);
                Invalidate();
            }
            get { return actionEl; }
        }
        /// <summary>
        /// Логическая ширина холста; размер панели становится 1:1
        /// </summary>
        public int BeginWidth
        {
            // Setting Width to the logical width makes Kx exactly 1 until the panel is resized
            // again.
            set { beginWidth = value; Width = value; Invalidate(); }
            get { return beginWidth; }
        }
        /// <summary>
        /// Логическая высота холста
        /// </summary>
        public int BeginHeight
        {
            set { beginHeight = value; Height = value; Invalidate(); }
            get { return beginHeight; }
        }
        /// <summary>
        /// Текущая запись в TableRelayFields
        /// </summary>
        public int CurrentRowInTableRelayFields
        {
            set { currentRow = value; Invalidate(); }
            get { return currentRow; }
        }
        /// <summary>
        /// Признак необходимости сохранения
        /// </summary>
        public bool EditedIt
        {
            set
            {
                // Edited is raised only on a real change, so setting true many times raises it
                // once.
                if (editedIt == value) return;
                editedIt = value;
                if (Edited != null) Edited(this, EventArgs.Empty);
            }
            get { return editedIt; }
        }
        /// <summary>
        /// Режим редактирования; в нём холст выводится 1:1
        /// </summary>
        public bool EditMode
        {
            set
            {
                editMode = value;
                // Forces Kx and Ky to 1, so logical mouse coordinates equal pixels while editing;
                // leaving edit mode keeps whatever size the panel has.
                if (value) Size = new Size(beginWidth, beginHeight);
                Invalidate();
            }
            get { return editMode; }
        }
        /// <summary>
        /// Картинка холста; размер холста берётся по ней
        /// </summary>
        public Bitmap HolstPicture
        {
            set
            {
                holstPicture = value;
                if (value != null)
                {
                    // Going through the properties also resizes the panel to the picture at 1:1; a
                    // null picture keeps the previous canvas size.
                    BeginWidth = value.Width;
                    BeginHeight = value.Height;
                }
                EditedIt = true;
                Invalidate();
            }
            get { return holstPicture; }
        }
        /// <summary>
        /// Таблица связей графических элементов (хранится для хозяина)
        /// </summary>
        public DataTable TableRelayElements
        {
            set { tableRelayElements = value; }
            get { return tableRelayElements; }
        }
        /// <summary>
        /// Таблица, из текущей записи которой берутся поля БД
        /// </summary>
        public DataTable TableRelayFields
        {
            set { tableRelayFields = value; Invalidate(); }
            get { return tableRelayFields; }
        }
        public IEnumerable<GraphEllement> _GraphObjects { get { return graphObjects; } }
        public int CountGraphObjects { get { return graphObjects.Count; } }
        public int CountTemplateIcons { get { return templateIcons.Count; } }
        /// <summary>
        /// Индекс текущего элемента, -1 - нет
        /// </summary>
        public int IndexSelectEl { get { return indexSelectEl; } }
        #endregion

        #region Координаты
        /// <summary>
        /// Screen-per-logical scale, e.g. Width 900 with beginWidth 600 gives 1.5, so logical x 100
        /// is drawn at pixel 150.
        /// </summary>
        private float Kx { get { return (float)Width / beginWidth; } }
        private float Ky { get { return (float)Height / beginHeight; } }
        internal Rectangle ToScreen(Rectangle r)
        {
            // Each edge is scaled and truncated on its own, so the screen width can differ by one
            // pixel from the scaled logical width.
            return Rectangle.FromLTRB((int)(r.Left * Kx), (int)(r.Top * Ky), (int)(r.Right * Kx), (int)(r.Bottom * Ky));
        }
        private Point ToLogical(Point p)
        {
            // Inverse of the scale with truncation, e.g. pixel 151 with Kx 1.5 gives logical 100.
            return new Point((int)(p.X / Kx), (int)(p.Y / Ky));
        }
        // точки элемента на экране, с поворотом элемента
        private PointF[] Screen(GraphEllement el, Point[] pts)
        {
            PointF[] a = new PointF[pts.Length];
            for (int i = 0; i < a.Length; i++) a[i] = pts[i];
            // The element's rotation is applied in logical space and the scale is appended after
            // it, which matches how OnPaint draws the element itself under a ScaleTransform.
            Matrix m = el.Rotation();
            m.Scale(Kx, Ky, MatrixOrder.Append);
            m.TransformPoints(a);
            return a;
        }
        private static Point[] Corners(Rectangle r)
        {
            // Clockwise from the top-left, so DrawPolygon draws a closed frame that turns with the
            // element.
            return new Point[] { r.Location, new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
        }
        // маркеры: вершины линий и многоугольников или восемь точек прямоугольника в порядке enumAngle
        private static Point[] Handles(GraphEllement el)
        {
            // For point-based elements the handle index equals the index in koordEl, which
            // OnMouseMove uses to move that vertex.
            if (el.ByPoints) return el.koordEl.ToArray();
            Rectangle r = el.Bounds;
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            // Order: top-left, top-middle, top-right, middle-left, middle-right, bottom-left,
            // bottom-middle, bottom-right; Resized depends on enumAngle listing its names in this
            // same order.
            return new Point[] { r.Location, new Point(cx, r.Top), new Point(r.Right, r.Top), new Point(r.Left, cy), new Point(r.Right, cy),
                new Point(r.Left, r.Bottom), new Point(cx, r.Bottom), new Point(r.Right, r.Bottom) };
        }
        private int HandleAt(GraphEllement el, Point p)
        {
            // The test runs in screen pixels because the caller passes e.Location, so the grab
            // tolerance stays at 4 pixels at any zoom; the first matching handle wins.
            PointF[] a = Screen(el, Handles(el));
            for (int i = 0; i < a.Length; i++)
                if (Math.Abs(a[i].X - p.X) <= 4 && Math.Abs(a[i].Y - p.Y) <= 4) return i;
            return -1;
        }
        // прямоугольник, растянутый маркером h до точки p
        private static Rectangle Resized(Rectangle r, int h, Point p)
        {
            // Chosen by the enum name: a Left or Right prefix moves that vertical edge to p.X, and
            // a Top or Bottom suffix moves that horizontal edge to p.Y. A middle handle matches
            // only one rule and so moves one edge; for r (10,10)-(50,40), a name starting with
            // Left and ending with Top, and p (60,5), the raw edges are 60, 5, 50, 40.
            string n = ((enumAngle)h).ToString();
            int l = n.StartsWith("Left") ? p.X : r.Left;
            int t = n.EndsWith("Top") ? p.Y : r.Top;
            int rt = n.StartsWith("Right") ? p.X : r.Right;
            int b = n.EndsWith("Bottom") ? p.Y : r.Bottom;
            // Min and Max normalize the result, so dragging past the opposite edge flips the
            // rectangle instead of giving a negative size; the example above becomes
            // (50,5)-(60,40).
            return Rectangle.FromLTRB(Math.Min(l, rt), Math.Min(t, b), Math.Max(l, rt), Math.Max(t, b));
        }
        // верхний элемент под точкой
        private int IndexAt(Point p)
        {
            // Scans from the top of the drawing order, so overlapping elements resolve to the
            // visible one; p must be in logical coordinates.
            for (int i = graphObjects.Count - 1; i >= 0; i--)
                if (graphObjects[i].Hit(p)) return i;
            return -1;
        }
        private Rectangle DragRect()
        {
            // Normalized, so the frame is valid whichever way the mouse was dragged.
            return Rectangle.FromLTRB(Math.Min(pressPoint.X, movePoint.X), Math.Min(pressPoint.Y, movePoint.Y), Math.Max(pressPoint.X, movePoint.X), Math.Max(pressPoint.Y, movePoint.Y));
        }
        // все элементы, с элементами групп
        private static IEnumerable<GraphEllement> All(IEnumerable<GraphEllement> l)
        {
            // Depth-first: each group is yielded before its members, and nested groups are walked
            // recursively, so id searches and icon scans also reach grouped elements.
            foreach (GraphEllement g in l)
            {
                yield return g;
                UnionEl u = g as UnionEl;
                if (u != null)
                    foreach (GraphEllement e in All(u.GraphObjects)) yield return e;
            }
        }
        #endregion

        #region Вывод
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Elements and the picture draw in logical units; this transform scales them to the
            // panel.
            g.ScaleTransform(Kx, Ky);
            Render(g);
            if (editMode)
            {
                // Only the current icon's coverage area is shown, and only in edit mode.
                GraphEllement c = GetCurrentEl();
                IconEl ic = c as IconEl;
                if (ic != null && ic.CoverageArea != null) ic.CoverageArea.Draw(g);
                if (area != null) area.Draw(g);
                // Frames and handles are drawn in pixels through Screen, so the dashes and the
                // 6-pixel handles keep one size at any zoom.
                g.ResetTransform();
                Pen pen = new Pen(Color.Blue);
                pen.DashStyle = DashStyle.Dash;
                // Selected elements get blue frames; the current element's red frame is drawn
                // afterwards and stays on top.
                foreach (GraphEllement el in selected) g.DrawPolygon(pen, Screen(el, Corners(el.Bounds)));
                if (c != null)
                {
                    pen.Color = Color.Red;
                    g.DrawPolygon(pen, Screen(c, Corners(c.Bounds)));
                    // Handles are drawn only in Mark mode, the only mode in which OnMouseDown
                    // grabs them.
                    if (actionEl == enumActionEl.Mark)
                        foreach (PointF p in Screen(c, Handles(c))) g.FillRectangle(Brushes.Red, p.X - 3, p.Y - 3, 6, 6);
                }
                // протяжка нового элемента или рамки выделения
                if (pressed && actionEl != enumActionEl.Mark && actionEl != enumActionEl.addCoverageArea)
                {
                    pen.Color = Color.Black;
                    // A new line is previewed as a segment from the press point to the pointer;
                    // every other drawing or selection mode shows the normalized frame.
                    if (actionEl == enumActionEl.newLine) g.DrawLine(pen, pressPoint.X * Kx, pressPoint.Y * Ky, movePoint.X * Kx, movePoint.Y * Ky);
                    else g.DrawRectangle(pen, ToScreen(DragRect()));
                }
                pen.Dispose();
            }
            base.OnPaint(e);
        }
        // холст в логических координатах
        private void Render(Graphics g)
        {
            // The picture is stretched to the logical canvas size, whatever its own pixel size.
            if (holstPicture != null) g.DrawImage(holstPicture, 0, 0, beginWidth, beginHeight);
            foreach (GraphEllement el in graphObjects) el.Draw(g);
        }
        /// <summary>
        /// Выводит холст со смещением и в масштабе (печать, экспорт)
        /// </summary>
        public void PrintPicture(Graphics g, float x, float y, float k)
        {
            // Save and Restore hand the caller's transform back unchanged; k scales both axes
            // equally.
            GraphicsState s = g.Save();
            g.TranslateTransform(x, y);
            g.ScaleTransform(k, k);
            Render(g);
            g.Restore(s);
        }
        private void timerBlink_Tick(object sender, EventArgs e)
        {
            // The phase flips on every tick, but the panel repaints only when at least one icon,
            // including one inside a group, has Blink set; the search stops at the first one.
            blinkPhase = !blinkPhase;
            foreach (GraphEllement g in All(graphObjects))
            {
                IconEl ic = g as IconEl;
                if (ic != null && ic.Blink)
                {
                    Invalidate();
                    return;
                }
            }
        }
        // значение поля текущей записи, null - записи нет
        internal object FieldValue(int i)
        {
            // Returns null when there is no table or when currentRow is negative or past the last
            // row.
            if (tableRelayFields == null || currentRow < 0 || currentRow >= tableRelayFields.Rows.Count) return null;
            return tableRelayFields.Rows[currentRow][i];
        }
        #endregion

        #region Мышь
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            // Both points start at the press, so DragRect is empty until the mouse moves.
            pressPoint = movePoint = ToLogical(e.Location);
            pressed = true;
            // Cleared so that a drag from an earlier press cannot continue.
            snapshot = null;
            if (!editMode)
            {
                int i = IndexAt(pressPoint);
                if (i >= 0 && MouseDownEllement != null) MouseDownEllement(this, e, graphObjects[i], i);
            }
            else if (actionEl == enumActionEl.Mark)
            {
                // маркер текущего элемента, иначе элемент под мышью
                GraphEllement c = GetCurrentEl();
                // The current element's handles are tested first. Only when none is grabbed does
                // the element under the pointer become current, or none when empty space is
                // clicked.
                handle = c == null ? -1 : HandleAt(c, e.Location);
                if (handle < 0) indexSelectEl = IndexAt(pressPoint);
                c = GetCurrentEl();
                // Taken from whatever is current after the hit test; with no element, the
                // following moves change nothing.
                if (c != null) snapshot = c.CopyEl();
                Invalidate();
            }
            else if (actionEl == enumActionEl.addCoverageArea)
            {
                // левая кнопка ставит вершину зоны, правая её замыкает
                if (e.Button == MouseButtons.Left) area.AddPoint(pressPoint);
                else
                {
                    // The polygon is kept in a local variable because the ActionEl setter on the
                    // next line sets the area field to null.
                    IconEl ic = (IconEl)GetCurrentEl();
                    PoligonEl a = area;
                    // Returns to Mark mode while keeping the current icon, since the setter does
                    // not reset indexSelectEl for Mark.
                    ActionEl = enumActionEl.Mark;
                    // A polygon with fewer than three vertices is dropped without assigning
                    // anything.
                    if (a.koordEl.Count > 2)
                    {
                        ic.CoverageArea = a;
                        EditedIt = true;
                        if (AddedCoverageArea != null) AddedCoverageArea(this, ic);
                    }
                }
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point p = ToLogical(e.Location);
            if (pressed && editMode)
            {
                movePoint = p;
                // snapshot is set only by a Mark-mode press on an element; other modes just update
                // movePoint for the preview.
                if (snapshot != null)
                {
                    GraphEllement c = GetCurrentEl();
                    Rectangle r = snapshot.Bounds;
                    // The pointer in the element's own unrotated frame, so resizing a rotated
                    // element follows its own axes.
                    Point q = Point.Round(snapshot.ToLocal(p));
                    if (handle < 0)
                    {
                        // The whole element moves by the total displacement since the press, e.g.
                        // press (100,100) and pointer (110,95) shift the snapshot bounds by +10,
                        // -5.
                        r.Offset(p.X - pressPoint.X, p.Y - pressPoint.Y);
                        c.MapFrom(snapshot, snapshot.Bounds, r);
                    }
                    else if (c.ByPoints) c.koordEl[handle] = q;
                    else c.MapFrom(snapshot, r, Resized(r, handle, q));
                }
                Invalidate();
            }
            // подсказка значка
            int i = IndexAt(p);
            // Only an icon on top under the pointer supplies text; anywhere else the tooltip is
            // set to empty.
            IconEl ic = i < 0 ? null : graphObjects[i] as IconEl;
            string s = ic == null ? "" : ic.ToolTipText;
            // The tooltip is reset only when its text changes, so moving inside one icon does not
            // restart it.
            if (toolTip1.GetToolTip(this) != s) toolTip1.SetToolTip(this, s);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            movePoint = ToLogical(e.Location);
            if (!editMode)
            {
                int i = IndexAt(movePoint);
                if (i >= 0 && MouseUpEllement != null) MouseUpEllement(this, e, graphObjects[i], i);
            }
            else if (pressed)
            {
                Rectangle r = DragRect();
                // Under 3 logical units in both directions counts as a click, e.g. a 2×1 drag is a
                // click but a 3×0 drag is not.
                bool click = r.Width < 3 && r.Height < 3;
                if (actionEl == enumActionEl.Mark)
                {
                    // Marks the canvas as changed only if an element was grabbed and released
                    // somewhere other than the press point.
                    if (snapshot != null && movePoint != pressPoint) EditedIt = true;
                }
                else if (actionEl == enumActionEl.Select) SelectIn(r, click);
                else if (actionEl != enumActionEl.None && actionEl != enumActionEl.addCoverageArea) NewEl(r, click);
                Invalidate();
            }
            // Cleared in every mode so that later moves stop dragging.
            pressed = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            int i = IndexAt(ToLogical(e.Location));
            if (!editMode && i >= 0 && MouseClickEllement != null) MouseClickEllement(this, e, graphObjects[i], i);
            base.OnMouseClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            int i = IndexAt(ToLogical(e.Location));
            if (i >= 0)
            {
                GraphEllement el = graphObjects[i];
                if (!editMode)
                {
                    if (MouseDoubleClickEllement != null) MouseDoubleClickEllement(this, e, el, i);
                }
                // в режиме отметки двойной щелчок правит текст или меняет рисунок
                else if (actionEl == enumActionEl.Mark && el.TypeEl == enumTypeGrahpElement.TextHand) LoadTextBox((StringEl)el);
                else if (actionEl == enumActionEl.Mark && el.TypeEl == enumTypeGrahpElement.PictureHand) LoadFotoEditor((PictureEl)el);
            }
            base.OnMouseDoubleClick(e);
        }

        // щелчок отмечает элемент (повторный снимает), рамка добавляет все элементы внутри неё
        private void SelectIn(Rectangle r, bool click)
        {
            // A click toggles the element under the pointer; a frame only adds to the selection.
            if (click)
            {
                int i = IndexAt(pressPoint);
                if (i < 0)
                {
                    // A click on empty space clears both the selection and the reference element.
                    selected.Clear();
                    indexSelectEl = -1;
                }
                else if (selected.Remove(graphObjects[i]))
                {
                    // Deselecting the reference element leaves no reference; deselecting another
                    // element keeps the current one.
                    if (indexSelectEl == i) indexSelectEl = -1;
                }
                else
                {
                    selected.Add(graphObjects[i]);
                    // The element most recently clicked into the selection becomes the reference
                    // for alignment and sizing.
                    indexSelectEl = i;
                }
            }
            else
            {
                // Only elements whose bounds lie wholly inside the frame are added, and the
                // reference element is left as it was.
                foreach (GraphEllement el in graphObjects)
                    if (r.Contains(el.Bounds) && !selected.Contains(el)) selected.Add(el);
            }
            if (ChangeSelected != null) ChangeSelected(this, selected.Count);
        }

        // новый элемент строит хозяин по GiveCoordinates
        private void NewEl(Rectangle r, bool click)
        {
            // The release point, which may be replaced below for a plain click.
            Point ep = movePoint;
            if (click)
            {
                // щелчок добавляет точку к только что нарисованной кривой или многоугольнику
                MultyLineEl m = GetCurrentEl() as MultyLineEl;
                // The host's AddGraphElement made the just-drawn curve current, so further clicks
                // in the same mode extend it instead of creating a new element.
                if (m != null && (actionEl == enumActionEl.newMultyLine || actionEl == enumActionEl.newRegion))
                {
                    m.AddPoint(ep);
                    return;
                }
                // иначе элемент 32×32 от точки щелчка
                r = new Rectangle(pressPoint.X, pressPoint.Y, 32, 32);
                ep = new Point(r.Right, r.Bottom);
            }
            if (GiveCoordinates != null) GiveCoordinates(this, r, pressPoint, ep);
        }
        #endregion

        #region Элементы
        public GraphEllement GetCurrentEl()
        {
            return indexSelectEl < 0 ? null : graphObjects[indexSelectEl];
        }
        /// <summary>
        /// Опорный элемент выделения (отмеченный щелчком), null - нет
        /// </summary>
        public GraphEllement GetSelectedMarkEl()
        {
            return actionEl == enumActionEl.Select ? GetCurrentEl() : null;
        }
        public void AddGraphElement(GraphEllement ge)
        {
            AddGraphElement(ge, false);
        }
        /// <summary>
        /// Добавляет элемент поверх остальных и делает его текущим
        /// </summary>
        /// <param name="newId">Дать новый id (копия несёт id оригинала)</param>
        public void AddGraphElement(GraphEllement ge, bool newId)
        {
            // An id of 0 makes Put assign a fresh one.
            if (newId) ge.idEl = 0;
            Put(ge, graphObjects.Count);
            EditedIt = true;
            Invalidate();
        }
        // id 0 заменяется на следующий свободный
        private void Put(GraphEllement ge, int index)
        {
            if (ge.idEl == 0)
            {
                int m = 0;
                // The new id is one above the largest id anywhere, group members included, e.g.
                // ids 1, 2 and 7 give 8.
                foreach (GraphEllement g in All(graphObjects)) m = Math.Max(m, g.idEl);
                ge.idEl = m + 1;
            }
            // The panel reference is set on the element and on every nested member, so they can
            // reach blinkPhase, FieldValue and ToScreen.
            foreach (GraphEllement g in All(new GraphEllement[] { ge })) g.panel = this;
            graphObjects.Insert(index, ge);
            // The inserted element becomes current, which is what NewEl relies on to extend a
            // curve.
            indexSelectEl = index;
        }
        public void ClearGraphObjects()
        {
            // Templates, the picture and the tables are left alone, and EditedIt is not changed.
            graphObjects.Clear();
            selected.Clear();
            indexSelectEl = -1;
            Invalidate();
        }
        /// <summary>
        /// Удаляет выделенные элементы или текущий; хозяин может отменить в Deleting
        /// </summary>
        public void DeleteElements()
        {
            // A copy, because selected is cleared below while this list is still used for removal.
            List<GraphEllement> l = new List<GraphEllement>(selected);
            // With nothing selected, the current element alone is deleted.
            if (l.Count == 0 && GetCurrentEl() != null) l.Add(GetCurrentEl());
            bool cansel = false;
            if (Deleting != null) Deleting(this, l.Count, ref cansel, l.Count == 1 ? l[0] : null);
            if (cansel) return;
            // Removal is by reference from the top level only.
            graphObjects.RemoveAll(l.Contains);
            selected.Clear();
            indexSelectEl = -1;
            // Deleting nothing raises neither Edited nor a change flag.
            if (l.Count > 0) EditedIt = true;
            if (actionEl == enumActionEl.Select && ChangeSelected != null) ChangeSelected(this, 0);
            Invalidate();
        }
        /// <summary>
        /// Объединяет выделенные элементы в группу
        /// </summary>
        public void Grouping()
        {
            UnionEl u = new UnionEl();
            // Members are taken in drawing order rather than selection order, so the group keeps
            // their stacking.
            foreach (GraphEllement el in graphObjects)
                if (selected.Contains(el)) u.GraphObjects.Add(el);
            // The group takes the place of its lowest member.
            int i = graphObjects.IndexOf(u.GraphObjects[0]);
            graphObjects.RemoveAll(selected.Contains);
            u.Fit();
            Put(u, i);
            // Mark mode clears the selection, but the group stays current because Put set
            // indexSelectEl and the setter keeps it for Mark.
            ActionEl = enumActionEl.Mark;
            EditedIt = true;
        }
        /// <summary>
        /// Разбивает текущую группу; её элементы становятся выделенными
        /// </summary>
        public void UnGrouping()
        {
            UnionEl u = (UnionEl)GetCurrentEl();
            graphObjects.RemoveAt(indexSelectEl);
            // The members go back where the group was, in their stored order.
            graphObjects.InsertRange(indexSelectEl, u.GraphObjects);
            // Entering Select clears the current element and the selection before the members are
            // added, so there is no reference element afterwards.
            ActionEl = enumActionEl.Select;
            selected.AddRange(u.GraphObjects);
            if (ChangeSelected != null) ChangeSelected(this, selected.Count);
            EditedIt = true;
        }
        /// <summary>
        /// Перемещает элемент выше или ниже других
        /// </summary>
        public void ChangeLevel(int index, enumActionLevel level)
        {
            GraphEllement el = graphObjects[index];
            graphObjects.RemoveAt(index);
            int n = 0;
            // The target index is counted after removal. Up clamps to the top, e.g. the last of 5
            // elements stays last. Down clamps to 0, and UpAll goes to the top. Any other level
            // sends the element to the bottom.
            if (level == enumActionLevel.Up) n = Math.Min(index + 1, graphObjects.Count);
            else if (level == enumActionLevel.Down) n = Math.Max(index - 1, 0);
            else if (level == enumActionLevel.UpAll) n = graphObjects.Count;
            graphObjects.Insert(n, el);
            indexSelectEl = n;
            EditedIt = true;
            Invalidate();
        }
        /// <summary>
        /// Выравнивает выделенные элементы по опорному; OnHorizont и OnVertical ставят выделение
        /// в середину холста по горизонтали и по вертикали
        /// </summary>
        public void AllignElements(enumAllignElements allign)
        {
            GraphEllement m = GetSelectedMarkEl();
            Rectangle mb = m == null ? Rectangle.Empty : m.Bounds;
            // The union of all selected bounds, used only by the two centring cases.
            Rectangle all = selected[0].Bounds;
            foreach (GraphEllement el in selected) all = Rectangle.Union(all, el.Bounds);
            foreach (GraphEllement el in selected)
            {
                Rectangle r = el.Bounds;
                switch (allign)
                {
                    // With no reference element mb is an empty rectangle at the origin, so the
                    // edge alignments line up on 0.
                    case enumAllignElements.OnLeft: el.Move(mb.Left - r.Left, 0); break;
                    case enumAllignElements.OnCenter: el.Move((mb.Left + mb.Right - r.Left - r.Right) / 2, 0); break;
                    case enumAllignElements.OnRight: el.Move(mb.Right - r.Right, 0); break;
                    case enumAllignElements.OnTop: el.Move(0, mb.Top - r.Top); break;
                    case enumAllignElements.OnMidle: el.Move(0, (mb.Top + mb.Bottom - r.Top - r.Bottom) / 2); break;
                    case enumAllignElements.OnBottom: el.Move(0, mb.Bottom - r.Bottom); break;
                    // Shifts every element equally so the union is centred on the canvas, e.g.
                    // width 600 and union 100..200 move by 150 to span 250..350.
                    case enumAllignElements.OnHorizont: el.Move((beginWidth - all.Left - all.Right) / 2, 0); break;
                    case enumAllignElements.OnVertical: el.Move(0, (beginHeight - all.Top - all.Bottom) / 2); break;
                }
            }
            EditedIt = true;
            Invalidate();
        }
        /// <summary>
        /// Делает выделенные элементы одного размера с опорным
        /// </summary>
        public void EqualSize(enumEqualSize size)
        {
            Rectangle mb = GetSelectedMarkEl().Bounds;
            foreach (GraphEllement el in selected)
            {
                Rectangle r = el.Bounds;
                Rectangle n = r;
                // EqualHeight keeps each width, EqualWidth keeps each height, and any other value
                // copies both; the top-left corner of each element stays where it is.
                if (size != enumEqualSize.EqualHeight) n.Width = mb.Width;
                if (size != enumEqualSize.EqualWidth) n.Height = mb.Height;
                // The element maps onto itself from its old bounds to the new ones.
                el.MapFrom(el, r, n);
            }
            EditedIt = true;
            Invalidate();
        }
        public GraphEllement GetElByID(int id)
        {
            foreach (GraphEllement g in All(graphObjects))
                if (g.IdEl == id) return g;
            return null;
        }
        public IconEl GetIconByID(int id)
        {
            foreach (GraphEllement g in All(graphObjects))
                if (g.IdEl == id && g is IconEl) return (IconEl)g;
            return null;
        }
        /// <summary>
        /// Id значков, центр которых внутри многоугольника, через запятую
        /// </summary>
        public string GetListIconsInArea(PoligonEl P)
        {
            GraphicsPath path = P.Path();
            List<string> l = new List<string>();
            foreach (GraphEllement g in All(graphObjects))
            {
                Rectangle r = g.Bounds;
                // An icon counts when the centre of its bounds falls inside the filled path.
                if (g is IconEl && path.IsVisible(r.X + r.Width / 2, r.Y + r.Height / 2)) l.Add(g.IdEl.ToString());
            }
            // Returns an empty string when no icon is inside.
            return string.Join(",", l.ToArray());
        }
        /// <summary>
        /// Поле ввода текста поверх элемента; текст переходит в элемент по мере ввода
        /// </summary>
        public void LoadTextBox(StringEl s)
        {
            TextBox tb = new TextBox();
            tb.Multiline = true;
            // OutRect is used as pixel bounds, which match logical coordinates in edit mode
            // because that mode sizes the panel 1:1.
            tb.Bounds = s.OutRect;
            tb.Text = s.Text;
            // The element's text follows every keystroke, so there is no separate commit step.
            tb.TextChanged += (o, e) => s.Text = tb.Text;
            // Disposal is posted with BeginInvoke so the box is not destroyed inside its own Leave
            // handler.
            tb.Leave += (o, e) => BeginInvoke(new MethodInvoker(tb.Dispose));
            tb.Parent = this;
            tb.Focus();
        }
        /// <summary>
        /// Выбор рисунка для элемента
        /// </summary>
        public void LoadFotoEditor(PictureEl p)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = "Pictures (*.bmp;*.jpeg;*.jpg;*.gif;*.png)|*.bmp;*.jpeg;*.jpg;*.gif;*.png";
            // Cancelling the dialog leaves the element's picture unchanged.
            if (d.ShowDialog() == DialogResult.OK) p.Bmp = new Bitmap(d.FileName);
            d.Dispose();
        }
        #endregion

        #region Шаблоны иконок
        public void AddTemplateIcon(TemplateIcon t)
        {
            templateIcons.Add(t);
            if (TemplateIconsChanged != null) TemplateIconsChanged(this, t);
        }
        public void ClearTemplateIcons()
        {
            templateIcons.Clear();
            if (TemplateIconsChanged != null) TemplateIconsChanged(this, null);
        }
        public TemplateIcon FindTemplateIcon(int idClass)
        {
            // Returns the first template with that class id, or null.
            return templateIcons.Find(t => t.IdClass == idClass);
        }
        #endregion

        #region Карта
        // Карта: подпись, размер холста, картинка холста (PNG), элементы (GraphEllement.Write)
        private const string mapSign = "IXTARIO-MAP-1";

        public byte[] MapToArray()
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            // MapFromArray reads these fields in exactly this order, so both methods must change
            // together.
            w.Write(mapSign);
            w.Write(beginWidth);
            w.Write(beginHeight);
            GraphEllement.WriteBmp(w, holstPicture);
            // The count is written first so the reader knows how many elements follow.
            w.Write(graphObjects.Count);
            foreach (GraphEllement g in graphObjects) g.Write(w);
            return m.ToArray();
        }
        /// <summary>
        /// Читает карту MapToArray: размер и картинка холста заменяются, элементы добавляются
        /// </summary>
        public void MapFromArray(byte[] arr)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(arr));
            // A wrong signature throws before any state of the panel is changed.
            if (r.ReadString() != mapSign) throw new FormatException("Неизвестный формат карты");
            // The properties also resize the panel to the stored canvas size.
            BeginWidth = r.ReadInt32();
            BeginHeight = r.ReadInt32();
            // Assigned to the field rather than through HolstPicture, so loading neither sets
            // EditedIt nor takes the size from the picture.
            holstPicture = GraphEllement.ReadBmp(r);
            int n = r.ReadInt32();
            // Elements are appended above the existing ones; each keeps its stored id, and only an
            // id of 0 gets a new one.
            for (int i = 0; i < n; i++) Put(GraphEllement.Read(r), graphObjects.Count);
            indexSelectEl = -1;
            Invalidate();
        }
        #endregion
    }
}
