/*
 * Defines the element model of a schema. An abstract base holds the style, the rotation and a list
 * of logical points, and subclasses turn those points into a GraphicsPath or their own drawing.
 * Drawing, hit testing and the rotation matrix all work from Bounds, the unrotated box of the
 * points, and rotate about its centre. Styled setters go through Set, which marks the owning
 * GraphPanel edited and repaints it only when the value actually changes. One binary format is
 * shared by all types: Write emits a common header and then a type-specific tail. Read picks the
 * subclass from the leading type code, fills the header and lets ReadEl consume the tail. CopyEl
 * and groups reuse this path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Ixtario.Controls
{
    /// <summary>
    /// Графический элемент схемы. Координаты логические: в размерах холста BeginWidth × BeginHeight.
    /// Поворот AngleRotate делается вокруг центра охватывающего прямоугольника при выводе.
    /// </summary>
    public abstract class GraphEllement
    {
        /// <summary>
        /// Protected because several subclasses overwrite it after the base constructor, so one
        /// class can carry two type codes.
        /// </summary>
        protected enumTypeGrahpElement typeEl;
        /// <summary>
        /// Internal so that Read can set it directly from the stream.
        /// </summary>
        internal int idEl;
        private float sizePen;
        private DashStyle lineStyle = DashStyle.Solid;
        private Color colorBorder;
        private Color colorBack;
        private float angleRotate;
        internal GraphPanel panel;              // холст, на котором лежит элемент
        /// <summary>
        /// Точки элемента (то же, что KoordEl)
        /// </summary>
        public List<Point> koordEl = new List<Point>();

        /// <summary>
        /// sizePen arrives as an int and is stored as a float. The fields are assigned directly, so
        /// construction never calls Changed.
        /// </summary>
        protected GraphEllement(enumTypeGrahpElement typeEl, int idEl, Point[] koord, int sizePen, Color colorBorder, Color colorBack)
        {
            this.typeEl = typeEl;
            this.idEl = idEl;
            // при чтении из карты точки добавляются потом
            if (koord != null) koordEl.AddRange(koord);
            this.sizePen = sizePen;
            this.colorBorder = colorBorder;
            this.colorBack = colorBack;
        }

        #region Properties
        /// <summary>
        /// Тип элемента
        /// </summary>
        public enumTypeGrahpElement TypeEl { get { return typeEl; } }
        /// <summary>
        /// Id элемента
        /// </summary>
        public int IdEl { get { return idEl; } }
        /// <summary>
        /// Толщина линии, 0 - нет линии
        /// </summary>
        public float SizePen
        {
            set { Set(ref sizePen, value); }
            get { return sizePen; }
        }
        /// <summary>
        /// Стиль линии
        /// </summary>
        public DashStyle LineStyle
        {
            set { Set(ref lineStyle, value); }
            get { return lineStyle; }
        }
        /// <summary>
        /// Цвет границы
        /// </summary>
        public Color ColorBorder
        {
            set { Set(ref colorBorder, value); }
            get { return colorBorder; }
        }
        /// <summary>
        /// Цвет заливки
        /// </summary>
        public Color ColorBack
        {
            set { Set(ref colorBack, value); }
            get { return colorBack; }
        }
        /// <summary>
        /// Угол поворота в градусах (абсолютный)
        /// </summary>
        public float AngleRotate
        {
            set { Set(ref angleRotate, value); }
            get { return angleRotate; }
        }
        /// <summary>
        /// Точки элемента
        /// </summary>
        public List<Point> KoordEl { get { return koordEl; } }
        /// <summary>
        /// Охватывающий прямоугольник в координатах панели (с учётом масштаба)
        /// </summary>
        public Rectangle OutRect { get { return panel == null ? Bounds : panel.ToScreen(Bounds); } }
        #endregion

        /// <summary>
        /// Меняет точку элемента
        /// </summary>
        public void changeKoord(int x, int y, int index)
        {
            // index must be inside koordEl. The whole Point is replaced because the list indexer
            // returns a copy of the struct.
            koordEl[index] = new Point(x, y);
            Changed();
        }
        /// <summary>
        /// Копия элемента (не лежит на холсте)
        /// </summary>
        public GraphEllement CopyEl()
        {
            // Round-trips the element through the binary format, so bitmaps, texts and group
            // members are all copied anew. panel is never written, so the copy belongs to no panel
            // until it is placed.
            MemoryStream m = new MemoryStream();
            Write(new BinaryWriter(m));
            m.Position = 0;
            return Read(new BinaryReader(m));
        }

        // изменение видно на холсте и требует сохранения
        protected void Changed()
        {
            // An element that is not on a panel changes without any side effect.
            if (panel != null)
            {
                panel.EditedIt = true;
                panel.Invalidate();
            }
        }
        protected void Set<T>(ref T field, T value)
        {
            // то же значение (редактор загружает свои поля из элемента) ничего не меняет
            if (Equals(field, value)) return;
            field = value;
            Changed();
        }

        /// <summary>
        /// Охватывающий прямоугольник точек, без поворота
        /// </summary>
        internal Rectangle Bounds
        {
            get
            {
                // With no points the box is empty, and Rect then widens it to 1×1 at the origin.
                if (koordEl.Count == 0) return Rectangle.Empty;
                // Example: the points (10,40) and (30,20) give l=10, t=20, r=30, b=40, which is a
                // 20×20 box. FromLTRB makes the width r-l, so a horizontal line has height 0.
                int l = koordEl[0].X, t = koordEl[0].Y, r = l, b = t;
                foreach (Point p in koordEl)
                {
                    l = Math.Min(l, p.X); t = Math.Min(t, p.Y);
                    r = Math.Max(r, p.X); b = Math.Max(b, p.Y);
                }
                return Rectangle.FromLTRB(l, t, r, b);
            }
        }
        // прямоугольник не меньше 1×1 для построения фигур
        protected Rectangle Rect
        {
            get
            {
                Rectangle r = Bounds;
                // Keeps shape construction from getting a zero size; for example, a horizontal
                // line that is 0 tall becomes 1 tall.
                r.Width = Math.Max(r.Width, 1);
                r.Height = Math.Max(r.Height, 1);
                return r;
            }
        }
        // маркеры в вершинах вместо маркеров прямоугольника
        internal bool ByPoints
        {
            get { return typeEl == enumTypeGrahpElement.Line || typeEl == enumTypeGrahpElement.MultyLine || typeEl == enumTypeGrahpElement.Region; }
        }
        // незамкнутая фигура: без заливки
        private bool Open
        {
            get { return typeEl == enumTypeGrahpElement.Line || typeEl == enumTypeGrahpElement.Arc || typeEl == enumTypeGrahpElement.MultyLine; }
        }

        /// <summary>
        /// A new Matrix is built on each call. Rotating about the centre of Bounds keeps the
        /// element in place; for example, Bounds (0,0,100,50) rotates about (50,25).
        /// </summary>
        internal Matrix Rotation()
        {
            Rectangle r = Bounds;
            Matrix m = new Matrix();
            m.RotateAt(angleRotate, new PointF(r.X + r.Width / 2f, r.Y + r.Height / 2f));
            return m;
        }
        // точка холста в координатах элемента до поворота
        internal PointF ToLocal(Point p)
        {
            // The inverse of Rotation maps a panel point back into the unrotated frame, so hit
            // tests can use the plain Path. With AngleRotate 0 the point comes back unchanged.
            PointF[] a = { p };
            Matrix m = Rotation();
            m.Invert();
            m.TransformPoints(a);
            return a[0];
        }
        internal virtual GraphicsPath Path()
        {
            GraphicsPath p = new GraphicsPath();
            p.AddRectangle(Rect);
            return p;
        }
        internal void Draw(Graphics g)
        {
            // Save and Restore keep the rotation local to this element, so the next element draws
            // with the panel's own transform.
            GraphicsState s = g.Save();
            g.MultiplyTransform(Rotation());
            DrawEl(g);
            g.Restore(s);
        }
        protected virtual void DrawEl(Graphics g)
        {
            GraphicsPath p = Path();
            // Open shapes (line, arc, curve) are only stroked. Closed shapes are filled with
            // ColorBack first, so the border is drawn on top.
            if (!Open)
                using (SolidBrush b = new SolidBrush(colorBack)) g.FillPath(b, p);
            DrawBorder(g, p);
        }
        protected void DrawBorder(Graphics g, GraphicsPath p)
        {
            // A SizePen of 0 or less draws no outline at all.
            if (sizePen <= 0) return;
            using (Pen pn = new Pen(colorBorder, sizePen))
            {
                pn.DashStyle = lineStyle;
                g.DrawPath(pn, p);
            }
        }
        /// <summary>
        /// Попадание точки холста в элемент: внутрь замкнутой фигуры или на линию
        /// </summary>
        internal bool Hit(Point pt)
        {
            PointF p = ToLocal(pt);
            GraphicsPath path = Path();
            // Inside a closed shape, any point is a hit. Otherwise the flattened outline is
            // checked segment by segment for a point near the line.
            if (!Open && path.IsVisible(p)) return true;
            // Flatten turns curves and arcs into straight segments, so the distance test below
            // only has to handle lines.
            path.Flatten();
            PointF[] a = path.PointCount > 0 ? path.PathPoints : new PointF[0];
            for (int i = 1; i < a.Length; i++)
            {
                float dx = a[i].X - a[i - 1].X, dy = a[i].Y - a[i - 1].Y, l = dx * dx + dy * dy;
                // t is the projection of p onto the segment, clamped to 0..1 so the nearest point
                // stays on the segment; a zero-length segment uses its start point.
                float t = l == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a[i - 1].X) * dx + (p.Y - a[i - 1].Y) * dy) / l));
                dx = a[i - 1].X + t * dx - p.X;
                dy = a[i - 1].Y + t * dy - p.Y;
                // The tolerance is 4 units plus half the pen width, compared as squares. Example:
                // with SizePen 2 the radius is 5, so a point 3 units to the side of the segment
                // (0,0)-(10,0) is a hit and a point 6 units away is not.
                if (dx * dx + dy * dy <= (4 + sizePen / 2) * (4 + sizePen / 2)) return true;
            }
            return false;
        }
        /// <summary>
        /// Точки элемента src, перенесённые из прямоугольника from в прямоугольник to (перемещение и растяжение)
        /// </summary>
        internal virtual void MapFrom(GraphEllement src, Rectangle from, Rectangle to)
        {
            // src must have at least as many points as this element. Each point is scaled linearly
            // from one box to the other. Move passes this element as src, which works because each
            // step reads only its own index before replacing it.
            for (int i = 0; i < koordEl.Count; i++)
                koordEl[i] = new Point(Map(src.koordEl[i].X, from.X, from.Width, to.X, to.Width), Map(src.koordEl[i].Y, from.Y, from.Height, to.Y, to.Height));
        }
        private static int Map(int v, int f, int fl, int t, int tl)
        {
            // Integer arithmetic, with the division last. Example: from X 10 and width 20 to X 100
            // and width 40, v=20 gives 100+10*40/20=120. A zero-width source, such as a vertical
            // line, is only shifted by t-f.
            return fl == 0 ? v + t - f : t + (v - f) * tl / fl;
        }
        internal void Move(int dx, int dy)
        {
            // Maps the box onto itself shifted, so every point moves by (dx,dy). A group's
            // override moves its members instead.
            Rectangle r = Bounds;
            Rectangle n = r;
            n.Offset(dx, dy);
            MapFrom(this, r, n);
        }

        #region Запись и чтение
        internal void Write(BinaryWriter w)
        {
            // Layout: type, id, pen width, dash style, border and back ARGB, angle, point count,
            // X/Y pairs, then the subclass tail. Read must consume the fields in exactly this
            // order.
            w.Write((int)typeEl);
            w.Write(idEl);
            w.Write(sizePen);
            w.Write((int)lineStyle);
            w.Write(colorBorder.ToArgb());
            w.Write(colorBack.ToArgb());
            w.Write(angleRotate);
            w.Write(koordEl.Count);
            foreach (Point p in koordEl)
            {
                w.Write(p.X);
                w.Write(p.Y);
            }
            WriteEl(w);
        }
        protected virtual void WriteEl(BinaryWriter w) { }
        protected virtual void ReadEl(BinaryReader r) { }
        internal static GraphEllement Read(BinaryReader r)
        {
            // The type code only chooses a placeholder instance; the header read below overwrites
            // its constructor values.
            enumTypeGrahpElement t = (enumTypeGrahpElement)r.ReadInt32();
            GraphEllement g;
            switch (t)
            {
                case enumTypeGrahpElement.Line: g = new LineEl(0, null, 0, Color.Empty); break;
                case enumTypeGrahpElement.Rectangle: g = new RectangleEl(0, null, 0, Color.Empty, Color.Empty); break;
                case enumTypeGrahpElement.Ellipse: g = new EllipseEl(0, null, 0, Color.Empty, Color.Empty); break;
                case enumTypeGrahpElement.Arc: g = new ArcEl(0, null, 0, Color.Empty, 0f, 0f); break;
                case enumTypeGrahpElement.Pie: g = new PieEl(0, null, 0, Color.Empty, Color.Empty, 0f, 0f); break;
                case enumTypeGrahpElement.MultyLine: g = new MultyLineEl(0, 0, Color.Empty); break;
                case enumTypeGrahpElement.Region: g = new PoligonEl(0, 0, Color.Empty, Color.Empty); break;
                case enumTypeGrahpElement.TextHand:
                case enumTypeGrahpElement.TextBD: g = new StringEl(0, null, 0, Color.Empty, Color.Empty, null, "", Color.Empty, enumAllignText.LeftTop); break;
                case enumTypeGrahpElement.PictureHand:
                case enumTypeGrahpElement.PictureBD: g = new PictureEl(0, null, 0, Color.Empty, null); break;
                case enumTypeGrahpElement.Icon:
                case enumTypeGrahpElement.IconAct: g = new IconEl(0, null, null, 0, ""); break;
                // Any code not listed here, including Groupe, produces a UnionEl.
                default: g = new UnionEl(); break;
            }
            // Needed because one constructor serves two codes, such as TextHand and TextBD or Icon
            // and IconAct; the stored code wins.
            g.typeEl = t;
            g.idEl = r.ReadInt32();
            // Fields are assigned directly rather than through the setters, so reading never goes
            // through Set.
            g.sizePen = r.ReadSingle();
            g.lineStyle = (DashStyle)r.ReadInt32();
            g.colorBorder = Color.FromArgb(r.ReadInt32());
            g.colorBack = Color.FromArgb(r.ReadInt32());
            g.angleRotate = r.ReadSingle();
            int n = r.ReadInt32();
            // The arguments are evaluated left to right, so X is read before Y, as Write stores
            // them.
            for (int i = 0; i < n; i++) g.koordEl.Add(new Point(r.ReadInt32(), r.ReadInt32()));
            g.ReadEl(r);
            return g;
        }
        // рисунок пишется в PNG, длина 0 - рисунка нет
        internal static void WriteBmp(BinaryWriter w, Bitmap b)
        {
            if (b == null)
            {
                w.Write(0);
                return;
            }
            MemoryStream m = new MemoryStream();
            b.Save(m, ImageFormat.Png);
            w.Write((int)m.Length);
            // The length prefix lets ReadBmp take exactly the PNG bytes and leave the stream at
            // the next field.
            w.Write(m.ToArray());
        }
        internal static Bitmap ReadBmp(BinaryReader r)
        {
            int n = r.ReadInt32();
            if (n == 0) return null;
            // The Bitmap keeps reading from this MemoryStream for as long as it lives, as GDI+
            // requires for stream-based images.
            return new Bitmap(new MemoryStream(r.ReadBytes(n)));
        }
        #endregion
    }

    /// <summary>
    /// Линия
    /// </summary>
    public class LineEl : GraphEllement
    {
        public LineEl(int idEl, Point[] koord, int sizePen, Color colorBorder)
            : base(enumTypeGrahpElement.Line, idEl, koord, sizePen, colorBorder, Color.Empty)
        {
        }
        internal override GraphicsPath Path()
        {
            GraphicsPath p = new GraphicsPath();
            // Uses the first two points only, so at least two must exist.
            p.AddLine(koordEl[0], koordEl[1]);
            return p;
        }
    }

    /// <summary>
    /// Прямоугольник
    /// </summary>
    public class RectangleEl : GraphEllement
    {
        public RectangleEl(int idEl, Point[] koord, int sizePen, Color colorBorder, Color colorBack)
            : base(enumTypeGrahpElement.Rectangle, idEl, koord, sizePen, colorBorder, colorBack)
        {
        }
    }

    /// <summary>
    /// Эллипс
    /// </summary>
    public class EllipseEl : GraphEllement
    {
        public EllipseEl(int idEl, Point[] koord, int sizePen, Color colorBorder, Color colorBack)
            : base(enumTypeGrahpElement.Ellipse, idEl, koord, sizePen, colorBorder, colorBack)
        {
        }
        internal override GraphicsPath Path()
        {
            GraphicsPath p = new GraphicsPath();
            // The ellipse is inscribed in Rect, so it touches the middle of each side of the point
            // box.
            p.AddEllipse(Rect);
            return p;
        }
    }

    /// <summary>
    /// Дуга эллипса, вписанного в прямоугольник точек
    /// </summary>
    public class ArcEl : GraphEllement
    {
        private float startAngle;
        private float sweepAngle;

        public ArcEl(int idEl, Point[] koord, int sizePen, Color colorBorder, float startAngle, float sweepAngle)
            : base(enumTypeGrahpElement.Arc, idEl, koord, sizePen, colorBorder, Color.Empty)
        {
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
        }
        internal override GraphicsPath Path()
        {
            GraphicsPath p = new GraphicsPath();
            // ArcEl also serves PieEl: the type code chooses between AddArc and AddPie. The angles
            // are in degrees, measured clockwise from the x-axis as GDI+ does. A pie is not Open,
            // so it is filled.
            if (typeEl == enumTypeGrahpElement.Arc) p.AddArc(Rect, startAngle, sweepAngle);
            else p.AddPie(Rect, startAngle, sweepAngle);
            return p;
        }
        protected override void WriteEl(BinaryWriter w)
        {
            // The tail holds the two angles, read back in the same order by ReadEl.
            w.Write(startAngle);
            w.Write(sweepAngle);
        }
        protected override void ReadEl(BinaryReader r)
        {
            startAngle = r.ReadSingle();
            sweepAngle = r.ReadSingle();
        }
    }

    /// <summary>
    /// Сектор
    /// </summary>
    public class PieEl : ArcEl
    {
        public PieEl(int idEl, Point[] koord, int sizePen, Color colorBorder, Color colorBack, float startAngle, float sweepAngle)
            : base(idEl, koord, sizePen, colorBorder, startAngle, sweepAngle)
        {
            typeEl = enumTypeGrahpElement.Pie;
            // Goes through the setter; on an element without a panel, that only stores the value.
            ColorBack = colorBack;
        }
    }

    /// <summary>
    /// Кривая по точкам
    /// </summary>
    public class MultyLineEl : GraphEllement
    {
        public MultyLineEl(int idEl, int sizePen, Color colorBorder)
            : base(enumTypeGrahpElement.MultyLine, idEl, null, sizePen, colorBorder, Color.Empty)
        {
        }
        /// <summary>
        /// Добавляет точку
        /// </summary>
        public void AddPoint(Point p)
        {
            // The point is appended after the existing ones, and Changed repaints the panel so a
            // curve being drawn grows on screen.
            koordEl.Add(p);
            Changed();
        }
        internal override GraphicsPath Path()
        {
            GraphicsPath p = new GraphicsPath();
            // AddCurve needs at least two points. With fewer, the path stays empty, so nothing is
            // drawn and nothing can be hit.
            if (koordEl.Count > 1) p.AddCurve(koordEl.ToArray());
            return p;
        }
    }

    /// <summary>
    /// Произвольный многоугольник; им же задаётся зона покрытия интерактивной иконки
    /// </summary>
    public class PoligonEl : MultyLineEl
    {
        public PoligonEl(int idEl, int sizePen, Color colorBorder, Color colorBack)
            : base(idEl, sizePen, colorBorder)
        {
            typeEl = enumTypeGrahpElement.Region;
            ColorBack = colorBack;
        }
        internal override GraphicsPath Path()
        {
            GraphicsPath p = new GraphicsPath();
            // Three or more points make a closed polygon. Two points make a single segment that
            // can still be stroked and hit-tested. Fewer give an empty path.
            if (koordEl.Count > 2) p.AddPolygon(koordEl.ToArray());
            else if (koordEl.Count > 1) p.AddLines(koordEl.ToArray());
            return p;
        }
    }

    /// <summary>
    /// Текст в прямоугольнике: свой (TextHand) или значение поля БД (TextBD)
    /// </summary>
    public class StringEl : GraphEllement
    {
        private Font fontText;
        private string text;
        private int indexField = -1;            // индекс поля в TableRelayFields
        private Color colorFont;
        private enumAllignText allignText;

        public StringEl(int idEl, Point[] koord, int sizePen, Color colorBorder, Color colorBack, Font fontText, string text, Color colorFont, enumAllignText allignText)
            : base(enumTypeGrahpElement.TextHand, idEl, koord, sizePen, colorBorder, colorBack)
        {
            this.fontText = fontText;
            this.text = text;
            this.colorFont = colorFont;
            this.allignText = allignText;
        }
        public StringEl(int idEl, Point[] koord, int sizePen, Color colorBorder, Color colorBack, Font fontText, int indexField, Color colorFont, enumAllignText allignText)
            : this(idEl, koord, sizePen, colorBorder, colorBack, fontText, "", colorFont, allignText)
        {
            // The field-bound variant starts as TextHand with empty text and then switches its
            // type code.
            typeEl = enumTypeGrahpElement.TextBD;
            this.indexField = indexField;
        }

        /// <summary>
        /// Шрифт
        /// </summary>
        public Font FontText
        {
            set { Set(ref fontText, value); }
            get { return fontText; }
        }
        /// <summary>
        /// Цвет шрифта
        /// </summary>
        public Color ColorFont
        {
            set { Set(ref colorFont, value); }
            get { return colorFont; }
        }
        /// <summary>
        /// Выравнивание текста
        /// </summary>
        public enumAllignText AllignText
        {
            set { Set(ref allignText, value); }
            get { return allignText; }
        }
        internal string Text
        {
            set { Set(ref text, value); }
            get { return text; }
        }

        protected override void DrawEl(Graphics g)
        {
            base.DrawEl(g);
            string s = text;
            if (typeEl == enumTypeGrahpElement.TextBD)
            {
                // без текущей записи выводится номер поля
                object v = panel == null ? null : panel.FieldValue(indexField);
                s = v == null ? "[ " + indexField + " ]" : v.ToString();
            }
            // 1..9: по три в строке, сверху вниз
            StringFormat f = new StringFormat();
            // For values 1 to 9, the value minus one modulo 3 gives the horizontal Near, Center or
            // Far position, and the quotient gives the vertical one. Example: 6 becomes 5, which
            // gives Alignment 2 (Far) and LineAlignment 1 (Center), so the text sits right-centre.
            f.Alignment = (StringAlignment)(((int)allignText - 1) % 3);
            f.LineAlignment = (StringAlignment)(((int)allignText - 1) / 3);
            using (SolidBrush b = new SolidBrush(colorFont)) g.DrawString(s, fontText, b, Rect, f);
        }
        protected override void WriteEl(BinaryWriter w)
        {
            // Only the font's name, size and style are kept. fontText must be set here, and text
            // must not be null, because BinaryWriter rejects null strings.
            w.Write(fontText.Name);
            w.Write(fontText.Size);
            w.Write((int)fontText.Style);
            w.Write(text);
            w.Write(indexField);
            w.Write(colorFont.ToArgb());
            w.Write((int)allignText);
        }
        protected override void ReadEl(BinaryReader r)
        {
            fontText = new Font(r.ReadString(), r.ReadSingle(), (FontStyle)r.ReadInt32());
            text = r.ReadString();
            indexField = r.ReadInt32();
            colorFont = Color.FromArgb(r.ReadInt32());
            allignText = (enumAllignText)r.ReadInt32();
        }
    }

    /// <summary>
    /// Изображение: своё (PictureHand) или из поля БД (PictureBD)
    /// </summary>
    public class PictureEl : GraphEllement
    {
        private Bitmap bmp;
        private int indexField = -1;            // индекс поля в TableRelayFields
        private byte[] bytesBD;                 // последнее значение поля и его рисунок
        private Bitmap bmpBD;

        public PictureEl(int idEl, Point[] koord, int sizePen, Color colorBorder, Bitmap bmp)
            : base(enumTypeGrahpElement.PictureHand, idEl, koord, sizePen, colorBorder, Color.Empty)
        {
            this.bmp = bmp;
        }
        public PictureEl(int idEl, Point[] koord, int sizePen, Color colorBorder, int indexField)
            : this(idEl, koord, sizePen, colorBorder, null)
        {
            typeEl = enumTypeGrahpElement.PictureBD;
            this.indexField = indexField;
        }

        internal Bitmap Bmp
        {
            set { Set(ref bmp, value); }
            get { return bmp; }
        }

        protected override void DrawEl(Graphics g)
        {
            Bitmap b = bmp;
            if (typeEl == enumTypeGrahpElement.PictureBD && panel != null)
            {
                // Values that are not byte arrays give no picture. The comparison below is by
                // reference, so the cached bitmap is reused for as long as the panel returns the
                // same array.
                byte[] v = panel.FieldValue(indexField) as byte[];
                if (v != bytesBD)
                {
                    bytesBD = v;
                    bmpBD = v == null ? null : new Bitmap(new MemoryStream(v));
                }
                b = bmpBD;
            }
            if (b != null) g.DrawImage(b, Rect);
            // The border follows the rectangle path; pictures are never filled.
            DrawBorder(g, Path());
        }
        protected override void WriteEl(BinaryWriter w)
        {
            WriteBmp(w, bmp);
            w.Write(indexField);
        }
        protected override void ReadEl(BinaryReader r)
        {
            bmp = ReadBmp(r);
            indexField = r.ReadInt32();
        }
    }

    /// <summary>
    /// Значок из шаблона: простой (Icon) или интерактивный (IconAct) с описанием и зоной покрытия
    /// </summary>
    public class IconEl : GraphEllement
    {
        private Bitmap bmp;
        private int idClass;
        private int idExmpl;
        private int idClassExmpl;
        private string toolTipText;
        private string descrTextRTF;
        private enumStatusOfElement status;
        private bool blink;
        private PoligonEl coverageArea;         // зона покрытия

        /// <summary>
        /// The full constructor creates an IconAct with the given description and no stroke or
        /// colours.
        /// </summary>
        public IconEl(int idEl, Point[] koord, Bitmap bmp, int idClass, int idExmpl, string toolTipText, string descrTextRTF)
            : base(enumTypeGrahpElement.IconAct, idEl, koord, 0, Color.Empty, Color.Empty)
        {
            this.bmp = bmp;
            this.idClass = idClass;
            this.idExmpl = idExmpl;
            this.toolTipText = toolTipText;
            this.descrTextRTF = descrTextRTF;
        }
        public IconEl(int idEl, Point[] koord, Bitmap bmp, int idClass, string name)
            : this(idEl, koord, bmp, idClass, 0, name, "")
        {
            typeEl = enumTypeGrahpElement.Icon;
        }

        /// <summary>
        /// Раскачивать иконку
        /// </summary>
        public bool Blink
        {
            // Blink and Status repaint the panel but, unlike Set, do not mark it edited.
            set { blink = value; if (panel != null) panel.Invalidate(); }
            get { return blink; }
        }
        /// <summary>
        /// Описание (RTF)
        /// </summary>
        public string DescrTextRTF { get { return descrTextRTF; } }
        public int IdClassExmpl
        {
            set { idClassExmpl = value; }
            get { return idClassExmpl; }
        }
        /// <summary>
        /// Состояние: рамка серая, зелёная или красная
        /// </summary>
        public enumStatusOfElement Status
        {
            set { status = value; if (panel != null) panel.Invalidate(); }
            get { return status; }
        }
        /// <summary>
        /// Зона покрытия, null - не задана
        /// </summary>
        public PoligonEl CoverageArea
        {
            internal set { coverageArea = value; }
            get { return coverageArea; }
        }
        internal string ToolTipText { get { return toolTipText; } }

        protected override void DrawEl(Graphics g)
        {
            // Blink tilts the icon by ±15° about its centre, switching with the panel's
            // blinkPhase. This adds to the rotation Draw has already applied, and Draw restores
            // the state afterwards.
            Rectangle r = Rect;
            if (blink && panel != null)
            {
                Matrix m = new Matrix();
                m.RotateAt(panel.blinkPhase ? 15 : -15, new PointF(r.X + r.Width / 2f, r.Y + r.Height / 2f));
                g.MultiplyTransform(m);
            }
            // bmp must be set, because DrawImage does not accept null.
            g.DrawImage(bmp, r);
            // The frame is 2 units wide: red for Alarm, green for Active and gray for any other
            // status except None.
            if (status != enumStatusOfElement.None)
                using (Pen p = new Pen(status == enumStatusOfElement.Alarm ? Color.Red : status == enumStatusOfElement.Active ? Color.Green : Color.Gray, 2))
                    g.DrawRectangle(p, r);
        }
        protected override void WriteEl(BinaryWriter w)
        {
            WriteBmp(w, bmp);
            w.Write(idClass);
            w.Write(idExmpl);
            w.Write(idClassExmpl);
            w.Write(toolTipText);
            w.Write(descrTextRTF);
            w.Write((int)status);
            // A boolean flag comes before the coverage area. The area is written with its full
            // header, so ReadEl restores it through Read and casts it back to PoligonEl.
            w.Write(coverageArea != null);
            if (coverageArea != null) coverageArea.Write(w);
        }
        protected override void ReadEl(BinaryReader r)
        {
            bmp = ReadBmp(r);
            idClass = r.ReadInt32();
            idExmpl = r.ReadInt32();
            idClassExmpl = r.ReadInt32();
            toolTipText = r.ReadString();
            descrTextRTF = r.ReadString();
            status = (enumStatusOfElement)r.ReadInt32();
            if (r.ReadBoolean()) coverageArea = (PoligonEl)Read(r);
        }
    }

    /// <summary>
    /// Группа элементов; её точки - углы охватывающего прямоугольника группы
    /// </summary>
    public class UnionEl : GraphEllement
    {
        private List<GraphEllement> graphObjects = new List<GraphEllement>();

        /// <summary>
        /// Created by Read for codes it does not recognise; Read then replaces typeEl with the
        /// stored code.
        /// </summary>
        internal UnionEl()
            : base(enumTypeGrahpElement.Groupe, 0, null, 0, Color.Empty, Color.Empty)
        {
        }

        /// <summary>
        /// Элементы группы снизу вверх
        /// </summary>
        public List<GraphEllement> GraphObjects { get { return graphObjects; } }

        internal void Fit()
        {
            // Needs at least one member. The box is the union of the member boxes; for example,
            // (0,0,10,10) and (20,5,10,10) give (0,0,30,15), stored as the points (0,0) and
            // (30,15).
            Rectangle r = graphObjects[0].Bounds;
            foreach (GraphEllement g in graphObjects) r = Rectangle.Union(r, g.Bounds);
            koordEl.Clear();
            koordEl.Add(r.Location);
            koordEl.Add(new Point(r.Right, r.Bottom));
        }
        internal override void MapFrom(GraphEllement src, Rectangle from, Rectangle to)
        {
            // src must be a group with the same member layout. Each member maps from its
            // counterpart, and then the corner points are recomputed from the moved members.
            for (int i = 0; i < graphObjects.Count; i++) graphObjects[i].MapFrom(((UnionEl)src).graphObjects[i], from, to);
            Fit();
        }
        protected override void DrawEl(Graphics g)
        {
            // Members are drawn bottom to top, each with its own rotation added to the group's.
            foreach (GraphEllement e in graphObjects) e.Draw(g);
        }
        protected override void WriteEl(BinaryWriter w)
        {
            w.Write(graphObjects.Count);
            // Members are written with their full headers, so nested groups and any element type
            // round-trip through Read.
            foreach (GraphEllement e in graphObjects) e.Write(w);
        }
        protected override void ReadEl(BinaryReader r)
        {
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++) graphObjects.Add(Read(r));
        }
    }
}
