using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixtario.Controls
{
    /// <summary>
    /// Базовый класс карты (основа MapsUC)
    ///
    /// Пересчет географических координат (X - долгота, Y - широта) в пиксели мира и обратно
    /// в проекции Web Mercator с тайлами 256x256 на целых масштабах minzoom..maxzoom,
    /// прокрутка карты перетаскиванием, масштаб колесом мыши и двойным щелчком (точка под
    /// мышью остается на месте). Тайлы карты не загружаются: рисуется светлый фон с сеткой
    /// координат
    /// </summary>
    public class Maps : UserControl
    {
        private const int sizeTile = 256;

        /// <summary>
        /// Текущий масштаб
        /// </summary>
        protected int zoom;
        protected int minzoom = 1;
        protected int maxzoom = 16;
        /// <summary>
        /// Пиксель мира, который приходится на точку (0,0) контрола
        /// </summary>
        protected Point topLeftCorner;
        /// <summary>
        /// Положение мыши и topLeftCorner при нажатии кнопки: от них считается прокрутка,
        /// их задает наследник перед вызовом base.OnMouseDown
        /// </summary>
        protected Point oldMousePosition;
        protected Point oldTopLeftCorner;
        protected ToolTip toolTip1;

        private bool flDrag = false;
        private Size oldSize;

        /// <summary>
        /// Конструктор - стандартный
        /// </summary>
        public Maps()
        {
            toolTip1 = new ToolTip();
            oldSize = Size;
            zoom = 10;
            SetCentr(new PointF(0, 0), zoom);
        }

        /// <summary>
        /// Текущий масштаб
        /// </summary>
        public int Zoom
        {
            get { return zoom; }
        }

        /// <summary>
        /// Пиксель мира, в котором лежит географическая точка, на масштабе zoom
        /// </summary>
        /// <param name="geo">X - долгота, Y - широта (в градусах)</param>
        /// <param name="zoom">Масштаб</param>
        public Point PixelCoordinats(PointF geo, int zoom)
        {
            double size = (double)sizeTile * (1 << zoom);
            double lat = geo.Y * Math.PI / 180.0;
            double x = (geo.X + 180.0) / 360.0 * size;
            double y = (1.0 - Math.Log(Math.Tan(lat) + 1.0 / Math.Cos(lat)) / Math.PI) / 2.0 * size;
            return new Point((int)Math.Floor(x), (int)Math.Floor(y));
        }

        /// <summary>
        /// Географические координаты центра пикселя мира на масштабе zoom (обратно к PixelCoordinats)
        /// </summary>
        /// <param name="pixel">Пиксель мира</param>
        /// <param name="zoom">Масштаб</param>
        public PointF GeographicCoordinats(Point pixel, int zoom)
        {
            double size = (double)sizeTile * (1 << zoom);
            double lon = (pixel.X + 0.5) / size * 360.0 - 180.0;
            double lat = Math.Atan(Math.Sinh(Math.PI * (1.0 - 2.0 * (pixel.Y + 0.5) / size))) * 180.0 / Math.PI;
            return new PointF((float)lon, (float)lat);
        }

        /// <summary>
        /// Поставить точку в центр карты и задать масштаб
        /// </summary>
        /// <param name="centr">X - долгота, Y - широта</param>
        /// <param name="zoom">Масштаб</param>
        public void SetCentr(PointF centr, int zoom)
        {
            this.zoom = zoom;
            Point pp = PixelCoordinats(centr, zoom);
            topLeftCorner = new Point(pp.X - Width / 2, pp.Y - Height / 2);
            Invalidate();
        }

        private void ZoomAt(Point p, int newZoom)
        {
            if (newZoom < minzoom) newZoom = minzoom;
            if (newZoom > maxzoom) newZoom = maxzoom;
            if (newZoom == zoom) return;
            // Центр пикселя под мышью переходит в пиксель нового масштаба, который снова ставится под мышь
            double k = Math.Pow(2, newZoom - zoom);
            topLeftCorner = new Point((int)Math.Floor((topLeftCorner.X + p.X + 0.5) * k) - p.X,
                                      (int)Math.Floor((topLeftCorner.Y + p.Y + 0.5) * k) - p.Y);
            zoom = newZoom;
            // прокрутка, начатая до смены масштаба, не продолжается
            flDrag = false;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int size = sizeTile << zoom;
            // вне мира - серый фон, мир - светлый
            g.Clear(Color.Gainsboro);
            Rectangle world = Rectangle.Intersect(ClientRectangle, new Rectangle(-topLeftCorner.X, -topLeftCorner.Y, size, size));
            using (SolidBrush br = new SolidBrush(Color.FromArgb(242, 239, 233)))
                g.FillRectangle(br, world);

            // Сетка координат: шаг в градусах такой, чтобы меридианы шли не чаще 80 пикселей
            double[] steps = new double[] { 30, 10, 5, 2, 1, 0.5, 0.2, 0.1, 0.05, 0.02, 0.01, 0.005, 0.002, 0.001 };
            double step = steps[0];
            foreach (double s in steps)
                if (s * size / 360.0 >= 80) step = s;
            string format = "F" + (step < 1 ? (int)Math.Ceiling(-Math.Log10(step)) : 0);

            PointF geoTL = GeographicCoordinats(topLeftCorner, zoom);
            PointF geoBR = GeographicCoordinats(new Point(topLeftCorner.X + Width, topLeftCorner.Y + Height), zoom);
            double lonLeft = Math.Max(geoTL.X, -180), lonRight = Math.Min(geoBR.X, 180);
            double latTop = Math.Min(geoTL.Y, 85), latBottom = Math.Max(geoBR.Y, -85);

            using (Pen pn = new Pen(Color.LightSteelBlue, 1))
            using (Font ft = new Font("Arial", 7))
            using (SolidBrush brText = new SolidBrush(Color.SlateGray))
            {
                for (long i = (long)Math.Ceiling(lonLeft / step); i * step <= lonRight; i++)
                {
                    int x = PixelCoordinats(new PointF((float)(i * step), 0), zoom).X - topLeftCorner.X;
                    g.DrawLine(pn, x, world.Top, x, world.Bottom);
                    g.DrawString((i * step).ToString(format), ft, brText, x + 2, world.Top + 2);
                }
                for (long i = (long)Math.Ceiling(latBottom / step); i * step <= latTop; i++)
                {
                    int y = PixelCoordinats(new PointF(0, (float)(i * step)), zoom).Y - topLeftCorner.Y;
                    g.DrawLine(pn, world.Left, y, world.Right, y);
                    g.DrawString((i * step).ToString(format), ft, brText, world.Left + 2, y + 2);
                }
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // начало прокрутки; oldMousePosition и oldTopLeftCorner уже заданы наследником
            if (e.Button == MouseButtons.Left) flDrag = true;
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (flDrag && e.Button == MouseButtons.Left)
            {
                topLeftCorner = new Point(oldTopLeftCorner.X - (e.X - oldMousePosition.X), oldTopLeftCorner.Y - (e.Y - oldMousePosition.Y));
                Invalidate();
            }
            else if (e.Button == MouseButtons.None)
            {
                // мышь над пустой картой: подсказка объекта больше не нужна
                toolTip1.Active = false;
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (flDrag)
            {
                flDrag = false;
                this.Cursor = Cursors.Default;
            }
            base.OnMouseUp(e);
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ZoomAt(e.Location, zoom + (e.Delta > 0 ? 1 : -1));
            base.OnMouseWheel(e);
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) ZoomAt(e.Location, zoom + 1);
            base.OnMouseDoubleClick(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // при изменении размера центр карты остается на месте
            topLeftCorner = new Point(topLeftCorner.X + oldSize.Width / 2 - Width / 2, topLeftCorner.Y + oldSize.Height / 2 - Height / 2);
            oldSize = Size;
            base.OnSizeChanged(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip1.Dispose();
            base.Dispose(disposing);
        }
    }
}
