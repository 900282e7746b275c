/*
 * Draws guard units over the inherited map, keeps an optional ListView in step with them, and in
 * edit mode lets a user place or move units with the mouse. Units arrive through the collection
 * returned by ListGU, whose add, remove and clear events are routed to AddGU and the lg_ handlers.
 * lGU holds every unit, drawGU the ones with coordinates, and blinkGU the ones under processing.
 * Each unit's status, text and coordinate events return to GU_StatusChange, GU_TextChange and
 * GU_GeographCoordinatChange, which update those lists, the blink timer and the ListView. The
 * ListView's Tag stores the filter it was last filled with, and every fill and membership check
 * reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Ixtario.Monitoring;
namespace Ixtario.Controls
{
    /// <summary>
    /// User UserControl на основе базового класса Maps
    ///
    /// Функциональность UserControl расширена: 
    /// GuardUnit рисуется поверх карты с учетом положения карты (поддерживается масштабирования и прокрутки),
    /// вводиться спешиальный режим редактирования (только если EditMode = true), при этом показываются кординаты
    /// объекта и можно на карту помещать объекты из ListView (ListViewGU), поддерживаются анимация объектов при
    /// различных состояния GU, текстовая информация может отображаться как внутри объекта так и во всплывающем 
    /// окошке
    /// 
    /// </summary>
    public class MapsUC : Maps
    {
        /// <summary>
        /// Делегат для события когда удаляется GU с карты
        /// </summary>
        /// <param name="source">Текущий объект</param>
        /// <param name="Cansel">Если значение True то отменить копирования</param>
        /// <param name="gu">GuardUnit</param>
        public delegate void DelegatOfDeleting(object source, ref Boolean Cansel, GuardUnit gu);
        /// <summary>
        /// Делегат для события когда выбрается новый GU
        /// </summary>
        /// <param name="source">Текущий объект</param>
        public delegate void DelegatOfChangeSelectedGU(object source);
        /// <summary>
        /// Делегат для события когда нажималась кнопка мыши по GU
        /// </summary>
        /// <param name="source">Текущий объект</param>
        /// <param name="e">MouseEventArgs</param>
        /// <param name="gu">GuardUnit</param>
        public delegate void DelegatOfMouseClickUnit(object source, MouseEventArgs e, GuardUnit gu);
        /// <summary>
        /// Делегат для события когда делался двойной клик по GU
        /// </summary>
        /// <param name="source">Текущий объект</param>
        /// <param name="e">MouseEventArgs</param>
        /// <param name="gu">GuardUnit</param>
        public delegate void DelegatOfMouseDoubleClickUnit(object source, MouseEventArgs e, GuardUnit gu);
        /// <summary>
        /// Делегат для события когда уданяется объекти из списка ListView, который отображается вместе с картой
        /// </summary>
        /// <param name="gu">GuardUnit</param>
        public delegate void DelegatOfRemoveUnit(GuardUnit gu);
        /// <summary>
        ///Делегат для события когда очищается список ListView, который отображается вместе с картой 
        /// </summary>
        public delegate void DelegatOfClearUnits();
        /// <summary>
        /// Делегат для события когда добавляется объект в список ListView, который отображается вместе с картой
        /// </summary>
        /// <param name="gu">GuardUnit</param>
        public delegate void DelegatOfAddUnit(GuardUnit gu);


        /// <summary>
        /// Backing field of EditMode. The mouse handlers, both ListGUToListView overloads,
        /// ValidateGUinListView and the Delete key handler read it to decide whether units can be
        /// picked, placed, moved or removed, and whether the list shows every unit.
        /// </summary>
        private bool editMode = false;

        /// <summary>
        /// Режим редактирования новый объектов: (только если true), при этом показываются кординаты
        ///объекта и можно на карту помещать объекты из ListView (ListViewGU)
        /// </summary>
        public bool EditMode
        {
            get { return editMode; }
            set
            {
                editMode = value;
                // Entering edit mode lists every unit, whatever the current filter. Leaving it
                // empties the list, forgets the filter stored in Tag and unlinks every unit's
                // item, so the next fill starts from nothing.
                if (editMode)
                {
                    if (listViewExt != null) ListGUToListView(enumFiltrGU.All);
                }
                else
                {
                    if (listViewExt != null)
                    {
                        listViewExt.Items.Clear();
                        listViewExt.Tag = null;
                        // Links must be cleared because GUtoListView skips any unit that still
                        // holds an item, and these items are no longer in the list.
                        foreach (GuardUnit GU in lGU)
                            GU.LVItem = null;
                    }
                }
            }
        }
        /// <summary>
        /// Drag state. BeginDrag means an item drag from the list has just started. SetKoordinate
        /// means an unplaced unit is being dropped onto the map, and EditKoordinate means a placed
        /// unit is being moved. OnMouseUp and the list leave handler rely on it returning to None.
        /// </summary>
        private enumEditModeGU editModeGU;

        /// <summary>
        /// Список GuardUnit, которые выводятся на карту
        /// </summary>
        public GuardUnits ListGU
        {
            get
            {
                // Each read builds a new GuardUnits over lGU and subscribes this control to its
                // add, remove and clear events. Changes made through the returned object therefore
                // reach AddGU, lg_RemoveUnit and lg_ClearUnits, and through them the map and the
                // list.
                GuardUnits res = new GuardUnits(lGU);
                res.AddUnit += new GuardUnits.DelegatOfAddUnit(lg_AddUnit);
                res.RemoveUnit += new GuardUnits.DelegatOfRemoveUnit(lg_RemoveUnit);
                res.ClearUnits += new GuardUnits.DelegatOfClearUnits(lg_ClearUnits);
                return res;
            }
        }
        /// <summary>
        /// W and H are the pixel size of a static unit, recomputed from zoom at every paint and in
        /// the ViewPict setter. borderWidthGU is the pen width of the red edit marker.
        /// </summary>
        private int W, H, borderWidthGU;
        /// <summary>
        /// Height-to-width ratio of a unit. With zoom 10, W = 20 and H = (int)(20 * 0.65) = 13; in
        /// ellipse view W is then cut to 13 as well, giving a circle.
        /// </summary>
        private float kWH = 0.65f;
        private Boolean newInterfase;
        private enumViewPict viewPict;
        private Boolean textShow;
        /// <summary>
        /// Every known unit. AddGU keeps at most one entry per IDObj by merging later arrivals into
        /// the stored instance.
        /// </summary>
        private List<GuardUnit> lGU = new List<GuardUnit>();
        /// <summary>
        /// Units that have coordinates. OnPaint reorders this list on each paint so that units with
        /// higher statuses are drawn last. Mouse hit tests walk it in that order and take the first
        /// match.
        /// </summary>
        private List<GuardUnit> drawGU = new List<GuardUnit>();
        /// <summary>
        /// Units whose processing status is above None. The blink timer runs while this list is not
        /// empty.
        /// </summary>
        private List<GuardUnit> blinkGU = new List<GuardUnit>();
        private GuardUnit selectedGU = null;
        /// <summary>
        /// Marker rectangle used in edit mode. Its size follows W and H, and OnMouseMove moves it
        /// under the cursor while a coordinate is being set or changed.
        /// </summary>
        private Rectangle rr;
        private GuardUnit unitShowTrack = null;
        /// <summary>
        /// Blink phase, flipped on every timer tick. SetColorForFrameGU shows the red or gold
        /// processing border only while it is true.
        /// </summary>
        private Boolean flBlick = false;
        /// <summary>
        /// Fires every 400 ms to redraw blinking frames without a full repaint.
        /// </summary>
        System.Windows.Forms.Timer tmrBlink;
        private Font fontGU;
        private enumMoveOnAlarm moveOnAlarm;
        private ListView listViewExt;
        private ImageList imageList1;
        /// <summary>
        /// Copy of primaryColors with alpha 50. GetColors uses it for units outside the current
        /// filter, so those units stay visible but fade.
        /// </summary>
        private ColorsUnit secondaryColors;
        private ColorsUnit primaryColors;
        /// <summary>
        /// Filter that decides which units keep full colour in OnPaint. An idCentralMonitoring
        /// below zero matches every monitoring point.
        /// </summary>
        private ValueFiltr filtrShow;

        /// <summary>
        /// Выбранный GU
        /// </summary>
        public GuardUnit SelectedGU
        {
            get { return selectedGU; }
            set
            {
                // Setting the current unit again does nothing, so handlers are not raised for it.
                if (selectedGU == value) return;
                // The check is by reference. A unit that is not held in lGU is ignored, even when
                // an instance with the same IDObj is stored.
                if (value != null) 
                    if (!lGU.Contains(value)) return;
                GuardUnit oldselectedGU = selectedGU;
                selectedGU = value;
                // The old and new frames are both recoloured at once, so the Azure selection
                // border moves without waiting for the next tick or paint.
                if (oldselectedGU != null) 
                    SetColorForFrameGU(oldselectedGU);
                if (selectedGU != null) 
                    SetColorForFrameGU(selectedGU);
                if (changeSelectedGUHandler != null) changeSelectedGUHandler(this);
                // Runs after the handlers. Clearing the list selection raises
                // SelectedIndexChanged, but that handler writes the field and not this property,
                // so the setter is not re-entered.
                SelectInList();
            }
        }
        /// <summary>
        /// Как отображать объекты на карте (Прямоугольники или эллипсы)
        /// </summary>
        public enumViewPict ViewPict
        {
            get { return viewPict; }
            set
            {
                viewPict = value;

                // Same size rule as OnPaint. For zoom 15, W = 30 and H = (int)19.5 = 19; in
                // ellipse view W becomes 19 too.
                W = (int)(zoom * 2f);
                H = (int)(W * kWH);
                if (viewPict == enumViewPict.Ellips)
                    W = H;
                // rr starts at -40,-40, outside the visible area. Only its size matters until
                // OnMouseMove positions it.
                rr = new Rectangle(-40, -40, W, H);
                Invalidate();
            }
        }
        /// <summary>
        /// Как отображать объекты на карте (новый/старый интерфейс, новый интерфейс поддерживарядны индикацию прогрузки)
        /// </summary>
        public Boolean NewInterfase
        {
            get { return newInterfase; }
            set
            {
                if (newInterfase != value)
                {
                    newInterfase = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Показывать ли сообщения внутри объекта на карте
        /// </summary>
        public Boolean TextShow
        {
            get { return textShow; }
            set
            {
                if (textShow != value)
                {
                    textShow = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Размер GU
        /// </summary>
        public Size SizeGU
        {
            // Reflects W and H as they were at the last paint or the last ViewPict change, not the
            // current zoom.
            get { return new System.Drawing.Size(W, H); }
        }
        /// <summary>
        /// Показывать трассу для заданного объекта
        /// </summary>
        public GuardUnit UnitShowTrack
        {
            get { return unitShowTrack; }
            set
            {
                // Only a moving unit is accepted. The stored reference is the instance in lGU with
                // the same IDObj, so passing a copy still tracks the live unit. A static unit, or
                // one whose id is unknown, leaves the previous value in place. Null clears the
                // track.
                if (value != null)
                {
                    if (value.Mooved)
                    {
                        GuardUnit gu = lGU.Find((gg)=> gg.IDObj == value.IDObj);
                        if (gu !=null)
                        {
                            unitShowTrack = gu;
                        }
                    }
                }
                else unitShowTrack = value;
            }
        }
        /// <summary>
        /// Шрифт который используется для показа текста внутри GU
        /// </summary>
        public Font FontGU
        {
            get { return fontGU; }
            set
            {
                // The font goes to every current unit here; AddGU gives it to units added later.
                fontGU = value;
                foreach (GuardUnit gu in lGU)
                    gu.FontGU = fontGU;
                Invalidate();
            }
        }
        /// <summary>
        /// Автоматический переход к объекту на которым происходит тревога
        /// </summary>
        public enumMoveOnAlarm MoveOnAlarm
        {
            get { return moveOnAlarm; }
            // GU_StatusChange tests these flags. The map centres on a unit only when every bit of
            // the reported alarm is also set here.
            set { moveOnAlarm = value; }
        }
        /// <summary>
        /// ListView, который может отобразаться совместно с картой,
        /// причем порядок следования объектов на ListView тот же что и на карте
        /// (сортировка по типу состояния GU)
        /// </summary>
        public ListView ListViewGU
        {
            get { return listViewExt; }
            set
            {
                if (value == listViewExt) return;
                // The old ListView is emptied and its handlers removed, so it no longer drives
                // selection, drags or deletion on this control.
                if (listViewExt != null)
                {
                    listViewExt.Items.Clear();
                    listViewExt.ItemDrag -= new ItemDragEventHandler(listViewExt_ItemDrag);
                    listViewExt.MouseDoubleClick -= new MouseEventHandler(listViewExt_MouseDoubleClick);
                    listViewExt.SelectedIndexChanged -= new EventHandler(listViewExt_SelectedIndexChanged);
                    listViewExt.MouseLeave -= new EventHandler(listViewExt_MouseLeave);
                    listViewExt.KeyDown -= new KeyEventHandler(listViewExt_KeyDown);
                }
                listViewExt = value;
                if (listViewExt != null)
                {
                    // Small icons, list view, single selection and sorting by the code column: the
                    // same settings that a normal fill restores after edit mode.
                    listViewExt.SmallImageList = imageList1;
                    listViewExt.ListViewItemSorter = new ListViewItemComparer(enumListViewSortItem.ByCode);
                    listViewExt.LargeImageList = imageList1;
                    listViewExt.View = System.Windows.Forms.View.List;
                    listViewExt.HotTracking = false;
                    listViewExt.HoverSelection = true;
                    listViewExt.MultiSelect = false;
                    listViewExt.FullRowSelect = true;
                    listViewExt.ShowItemToolTips = true;
                    listViewExt.HideSelection = false;

                    listViewExt.ItemDrag += new ItemDragEventHandler(listViewExt_ItemDrag);
                    listViewExt.MouseDoubleClick += new MouseEventHandler(listViewExt_MouseDoubleClick);
                    listViewExt.SelectedIndexChanged += new EventHandler(listViewExt_SelectedIndexChanged);
                    listViewExt.MouseLeave += new EventHandler(listViewExt_MouseLeave);
                    listViewExt.KeyDown += new KeyEventHandler(listViewExt_KeyDown);
                }
                // Every link is cleared because the items belonged to the old ListView. The new
                // list stays empty until a ListGUToListView call or an EditMode change fills it.
                foreach (GuardUnit gu in lGU)
                    gu.LVItem = null;
            }
        }
        /// <summary>
        /// Какие GU отображать на карте и на ListView
        /// </summary>
        public ValueFiltr FiltrShow
        {
            get { return filtrShow; }
            set
            {
                // Only the two fields are copied, and only when one of them differs. The ListView
                // is not refilled here, so its contents still follow the filter stored in its Tag.
                if (value.idCentralMonitoring != filtrShow.idCentralMonitoring || value.filtr != filtrShow.filtr)
                {
                    filtrShow.idCentralMonitoring = value.idCentralMonitoring;
                    filtrShow.filtr = value.filtr;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Цвета которые используются для отображения GU
        /// </summary>
        public ColorsUnit ColorsGU
        {
            get { return primaryColors; }
            set
            {
                primaryColors = value;

                // Each faded colour is the primary one with alpha 50 of 255, about one fifth
                // opaque.
                alfa = 50;
                this.secondaryColors.ColBkGrdDel = Color.FromArgb(alfa, primaryColors.ColBkGrdDel);
                this.secondaryColors.ColBkGrdNone = Color.FromArgb(alfa, primaryColors.ColBkGrdNone);
                this.secondaryColors.ColBkGrdAlarm = Color.FromArgb(alfa, primaryColors.ColBkGrdAlarm);
                this.secondaryColors.ColBkGrdAttention = Color.FromArgb(alfa, primaryColors.ColBkGrdAttention);
                this.secondaryColors.ColBkGrdActivN = Color.FromArgb(alfa, primaryColors.ColBkGrdActivN);
                this.secondaryColors.ColBkGrdActiv = Color.FromArgb(alfa, primaryColors.ColBkGrdActiv);
                this.secondaryColors.ColBkGrdPassivN = Color.FromArgb(alfa, primaryColors.ColBkGrdPassivN);
                this.secondaryColors.ColBkGrdPassiv = Color.FromArgb(alfa, primaryColors.ColBkGrdPassiv);
                this.secondaryColors.ColBkGrdHalfActiv = Color.FromArgb(alfa, primaryColors.ColBkGrdHalfActiv);
                this.secondaryColors.ColConnectNone = Color.FromArgb(alfa, primaryColors.ColConnectNone);
                this.secondaryColors.ColConnectNormal = Color.FromArgb(alfa, primaryColors.ColConnectNormal);
                this.secondaryColors.ColConnectAlarm = Color.FromArgb(alfa, primaryColors.ColConnectAlarm);
                this.secondaryColors.ColDeviceNone = Color.FromArgb(alfa, primaryColors.ColDeviceNone);
                this.secondaryColors.ColDeviceNormal = Color.FromArgb(alfa, primaryColors.ColDeviceNormal);
                this.secondaryColors.ColDeviceAlarm = Color.FromArgb(alfa, primaryColors.ColDeviceAlarm);
                Invalidate();

                imageList1 = new ImageList();
                GuardUnit gu;
                Bitmap myBitmap;
                Graphics myGraphics;
                Graphics gr = this.CreateGraphics();
                // The loops cover action 0 to 3, expression 0 to 2, device 0 to 2 and connect 0 to
                // 2: 108 combinations, each adding three 24x24 images. Keys are the four digits
                // followed by two booleans. For action 1, expression 2, device 0 and connect 1,
                // with Mooved false, the first key is "1201TrueFalse". GUtoListView and
                // UpdateGUinListView build the same kind of key, with NewInterfase in the first
                // boolean's place.
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 3; j++)
                        for (int k = 0; k < 3; k++)
                            for (int l = 0; l < 3; l++)
                            {
                                gu = new GuardUnit(new GuardedObject(0, 0, "000", 0, 2, i, j, k, l, 0, false, "", 0)
                                {
                                    stAction = (enumStatusAction)i,
                                    stExpression = (enumStatusExpression)j
                                });
                                // The bitmap is created to match the control's Graphics, which is
                                // disposed once the loops end.
                                myBitmap = new Bitmap(24, 24, gr);
                                myGraphics = Graphics.FromImage(myBitmap);
                                // The same bitmap is first painted in the new style and added
                                // under the True key, then repainted in the old style and added
                                // under the False key.
                                gu.PaintCirc(myGraphics, true, true, 0, 0, 24, 24, this.primaryColors);

                                imageList1.Images.Add(i + "" + j + "" + k + "" + l + true.ToString() + gu.Mooved, myBitmap);

                                gu.PaintCirc(myGraphics, false, true, 0, 0, 24, 24, this.primaryColors);
                                imageList1.Images.Add(i + "" + j + "" + k + "" + l + false.ToString() + gu.Mooved, myBitmap);
                                myGraphics.Dispose();

                                // A third image comes from a unit built from the four states. It
                                // is drawn 24x16 inside the 24x24 bitmap and added under the same
                                // False key as the previous image.
                                gu = new GuardUnit(0, 0, "");
                                gu.StExist = enumStatusExist.Exist;
                                gu.StAction = (enumStatusAction)i;
                                gu.StExpression = (enumStatusExpression)j;
                                gu.StDevice = (enumStatusDevice)k;
                                gu.StConnect = (enumStatusConnect)l;
                                myBitmap = new Bitmap(24, 24, gr);
                                myGraphics = Graphics.FromImage(myBitmap);
                                gu.PaintCirc(myGraphics, false, true, 0, 0, 24, 16, this.primaryColors);
                                myGraphics.Dispose();
                                imageList1.Images.Add(i + "" + j + "" + k + "" + l + false.ToString() + gu.Mooved, myBitmap);
                            }
                gr.Dispose();

                // LargeImageList is swapped at once. Only a list that was already filled, and so
                // has a non-null Tag, is rebuilt.
                if (listViewExt != null)
                {
                    listViewExt.LargeImageList = imageList1;
                    if (listViewExt.Tag != null)
                    {
                        ValueFiltr vf = (ValueFiltr)listViewExt.Tag;
                        // A null Tag and image list make the fill below rebuild the list with the
                        // new images instead of returning early.
                        listViewExt.Tag = null;
                        listViewExt.SmallImageList = null;
                        // A negative id in the stored filter means the list was filled without a
                        // monitoring point, so the matching overload is called again.
                        if (vf.idCentralMonitoring < 0)
                        {
                            ListGUToListView(vf.filtr);
                        }
                        else
                        {
                            ListGUToListView(vf.idCentralMonitoring, vf.filtr);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Picks the palette for one unit. idCM is true for every unit when the filter id is
        /// negative, and otherwise only for units of that monitoring point. The full palette goes
        /// to units that also pass the state test, the faded one to all others. For example, with
        /// InAlarm and id 3, an alarmed unit of point 3 gets primary colours, while an alarmed unit
        /// of point 5 gets faded ones. Unknown filter values keep the primary palette.
        /// </summary>
        private ColorsUnit GetColors(GuardUnit gu, ValueFiltr filtr)
        {
            ColorsUnit res = this.primaryColors;
            Boolean idCM;
            if (filtr.idCentralMonitoring < 0)
                idCM = true;
            else
            {
                if (gu.IDCentralMonitoring == filtr.idCentralMonitoring)
                    idCM = true;
                else idCM = false;
            }
            switch (filtr.filtr)
            {
                case enumFiltrGU.All:
                    if (idCM) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                case enumFiltrGU.InStartProcessing:
                    if ((idCM) && (gu.StProcessing == enumStatusProcessing.START_PROCESSING)) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                case enumFiltrGU.InProcessing:
                    if ((idCM) && (gu.StProcessing > enumStatusProcessing.None)) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                case enumFiltrGU.InAlarm:
                    if ((idCM) && (gu.StExpression > enumStatusExpression.None)) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                case enumFiltrGU.InBadOrder:
                    if ((idCM) && (gu.StDevice == enumStatusDevice.Alarm)) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                case enumFiltrGU.WhenConnectionIsBroken:
                    if ((idCM) && (gu.StConnect == enumStatusConnect.Alarm)) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                case enumFiltrGU.Static:
                    if ((idCM) && (!gu.Mooved)) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                case enumFiltrGU.Moove:
                    if ((idCM) && (gu.Mooved)) res = this.primaryColors;
                    else res = this.secondaryColors;
                    break;
                default:
                    break;
            }
            return res;
        }
        /// <summary>
        /// Показать группу объектов относительного местоположения
        /// </summary>
        /// <param name="idCentralMonitoring">На каком пункте мониторинга находится</param>
        /// <param name="filtr">Состояние GU</param>
        public void ShowObjects(int idCentralMonitoring, enumFiltrGU filtr)
        {
            List<GuardUnit> ll = new List<GuardUnit>();
            switch (filtr)
            {
                case enumFiltrGU.All:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if (gu.IDCentralMonitoring == idCentralMonitoring)
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.InStartProcessing:
                    foreach (GuardUnit gu in blinkGU)
                    {
                        if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StProcessing == enumStatusProcessing.START_PROCESSING))
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.InProcessing:
                    // Every blinkGU entry of the point is taken, with no further status test.
                    foreach (GuardUnit gu in blinkGU)
                    {
                        if ((gu.IDCentralMonitoring == idCentralMonitoring) )
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.InAlarm:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StExpression > enumStatusExpression.None))
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.InBadOrder:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StDevice > enumStatusDevice.Normal))
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.WhenConnectionIsBroken:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StConnect > enumStatusConnect.Normal))
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.Static:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if ((gu.IDCentralMonitoring == idCentralMonitoring) && (!gu.Mooved))
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.Moove:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.Mooved))
                            ll.Add(gu);
                    }
                    break;
                default:
                    break;
            }

            ShowGU(ll);
            ll = null;
        }
        /// <summary>
        ///  Показать группу объектов без учета местоположения
        /// </summary>
        /// <param name="filtr">Состояние GU</param>
        public void ShowObjects(enumFiltrGU filtr)
        {
            List<GuardUnit> ll = new List<GuardUnit>();
            switch (filtr)
            {
                case enumFiltrGU.All:
                    // All hands drawGU itself to ShowGU, which only reads it.
                    ll = drawGU;
                    break;
                case enumFiltrGU.InStartProcessing:
                    foreach (GuardUnit gu in blinkGU)
                    {
                        if (gu.StProcessing == enumStatusProcessing.START_PROCESSING)
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.InProcessing:
                    // blinkGU holds exactly the units with processing above None, so it needs no
                    // further filtering here.
                    ll = blinkGU;
                    break;
                case enumFiltrGU.InAlarm:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if (gu.StExpression > enumStatusExpression.None)
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.InBadOrder:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if (gu.StDevice > enumStatusDevice.Normal)
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.WhenConnectionIsBroken:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if (gu.StConnect > enumStatusConnect.Normal)
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.Static:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if (!gu.Mooved)
                            ll.Add(gu);
                    }
                    break;
                case enumFiltrGU.Moove:
                    foreach (GuardUnit gu in drawGU)
                    {
                        if (gu.Mooved)
                            ll.Add(gu);
                    }
                    break;
                default:
                    break;
            }
            ShowGU(ll);
            ll = null;
        }
        /// <summary>
        /// Fits the map to a group of units. It finds their geographic bounding box, picks the
        /// largest zoom at which the box fits inside the control, centres the map there and
        /// outlines the box. An empty list only writes a console message and leaves the map
        /// unchanged.
        /// </summary>
        private void ShowGU( List<GuardUnit> ll)
        {
            if (ll.Count == 0)
            {
                Console.WriteLine("Список для показа пуст");
                return;
            }
            // Both corners start at the first unit. topLeft keeps the smallest X and the largest
            // Y, bottomRight the largest X and the smallest Y.
            PointF topLeft = new PointF(ll[0].GeographCoordinat.X, ll[0].GeographCoordinat.Y);
            PointF bottomRight = new PointF(ll[0].GeographCoordinat.X, ll[0].GeographCoordinat.Y);
            foreach (var item in ll)
            {
                if (item.GeographCoordinat.X < topLeft.X)
                    topLeft.X = item.GeographCoordinat.X;
                if (item.GeographCoordinat.Y > topLeft.Y)
                    topLeft.Y = item.GeographCoordinat.Y;
                if (item.GeographCoordinat.X > bottomRight.X)
                    bottomRight.X = item.GeographCoordinat.X;
                if (item.GeographCoordinat.Y < bottomRight.Y)
                    bottomRight.Y = item.GeographCoordinat.Y;
            }
            Point tl;
            Point br;
            Rectangle rr;
            // Used when no level fits, so the map never goes below minzoom.
            int zm = minzoom;
            // Levels are tried from maxzoom down, and the first box strictly smaller than the
            // control in both directions wins. Example: in a 540x445 control, a box of 900x300 px
            // at level 12 fails on width, and 450x150 at level 11 is chosen. A single unit gives a
            // 0x0 box, so maxzoom is taken at once.
            for (int k = maxzoom; k >= minzoom; k--)
            {
                tl = PixelCoordinats(topLeft, k);
                br = PixelCoordinats(bottomRight, k);
                rr = new Rectangle(tl.X, tl.Y, br.X - tl.X, br.Y - tl.Y);

                Console.WriteLine(rr.ToString() + "  " + k + "  " + Size.ToString());

                if (rr.Width < Width && rr.Height < Height)
                {
                    zm = k;
                    break;
                }
            }
            zoom = zm;

            // The centre is the midpoint of the geographic box.
            SetCentr(new PointF(topLeft.X + (bottomRight.X - topLeft.X) / 2, topLeft.Y + (bottomRight.Y - topLeft.Y) / 2), zoom);

            // The box is converted again at the chosen zoom and shifted by topLeftCorner into
            // control coordinates.
            tl = PixelCoordinats(topLeft, zoom);
            br = PixelCoordinats(bottomRight, zoom);
            rr = new Rectangle(tl.X - topLeftCorner.X, tl.Y - topLeftCorner.Y, br.X - tl.X, br.Y - tl.Y);
            Pen cr = new Pen(Color.Red, 1f);
            cr.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // The dotted outline is drawn straight onto the control outside OnPaint, so OnPaint
            // does not draw it again on later repaints.
            Graphics gr = this.CreateGraphics();
            gr.DrawRectangle(cr, rr.X, rr.Y, rr.Width, rr.Height);
            gr.Dispose();
            cr.Dispose();
        }
        /// <summary>
        /// Вывести инфомацию о всех GU в ListView
        /// </summary>
        /// <param name="idCentralMonitoring">Из какого пункта мониторинга</param>
        /// <param name="filtr">Состояние GU</param>
        public void ListGUToListView(int idCentralMonitoring, enumFiltrGU filtr)
        {
            if (listViewExt == null) return;
            // In edit mode units appear without state icons and sorted by tooltip text, so a unit
            // can be found by name and dragged onto the map.
            if (editMode)
            {
                //первоначальная сортировка списка по ToolTip
                if (listViewExt.Tag != null) listViewExt.Tag = null;
                //поскольку после сортировки по ToolTip отдалены имена картинок с состояниями объекта то делаем невидимыми картинки
                if (listViewExt.SmallImageList != null)
                {
                    listViewExt.SmallImageList = null;
                    listViewExt.ListViewItemSorter = new ListViewItemComparer(enumListViewSortItem.ByToolTip);
                    //для показа сортировки в списке по ToolTip нужно переключится со List на Default(Tile)
                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Top;
                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Default;
                }
                foreach (GuardUnit gu in lGU)
                {
                    ValidateGUinListView(gu, listViewExt);
                }
            }
            else
            {
                // A request for the same filter that is already in Tag leaves the list untouched.
                ValueFiltr vf = new ValueFiltr() { idCentralMonitoring = idCentralMonitoring, filtr = filtr };
                if (listViewExt.Tag != null)
                {
                    ValueFiltr vfp = (ValueFiltr)listViewExt.Tag;
                    if (vfp.idCentralMonitoring == vf.idCentralMonitoring && vfp.filtr == vf.filtr)
                        return;
                }
                // Otherwise the list is emptied and the new filter stored. Icons and sorting by
                // code come back if edit mode had removed them.
                listViewExt.Items.Clear();
                listViewExt.Tag = vf;
                if (listViewExt.SmallImageList == null)
                {
                    listViewExt.SmallImageList = imageList1;
                    listViewExt.ListViewItemSorter = new ListViewItemComparer(enumListViewSortItem.ByCode);
                    //для показа сортировки по Code в списке переключится со List на Default(Tile)
                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Top;
                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Default;
                }
                switch (filtr)
                {
                    case enumFiltrGU.All:
                        foreach (GuardUnit gu in lGU)
                        {
                            // Links are cleared for matching and non-matching units alike, because
                            // Items.Clear removed every item. Matching units then get a fresh item
                            // from GUtoListView.
                            gu.LVItem = null;
                            if (gu.IDCentralMonitoring == idCentralMonitoring)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InStartProcessing:
                        foreach (GuardUnit gu in lGU)
                        {
                            gu.LVItem = null;
                            if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StProcessing == enumStatusProcessing.START_PROCESSING))
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InProcessing:
                        foreach (GuardUnit gu in lGU)
                        {
                            gu.LVItem = null;
                            if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StProcessing > enumStatusProcessing.None))
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InAlarm:
                        foreach (GuardUnit gu in lGU)
                        {
                            gu.LVItem = null;
                            if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StExpression > enumStatusExpression.None))
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InBadOrder:
                        foreach (GuardUnit gu in lGU)
                        {
                            gu.LVItem = null;
                            if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StDevice == enumStatusDevice.Alarm))
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.WhenConnectionIsBroken:
                        foreach (GuardUnit gu in lGU)
                        {
                            gu.LVItem = null;
                            if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.StConnect == enumStatusConnect.Alarm))
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.Static:
                        foreach (GuardUnit gu in lGU)
                        {
                            gu.LVItem = null;
                            if ((gu.IDCentralMonitoring == idCentralMonitoring) && (!gu.Mooved))
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.Moove:
                        foreach (GuardUnit gu in lGU)
                        {
                            gu.LVItem = null;
                            if ((gu.IDCentralMonitoring == idCentralMonitoring) && (gu.Mooved))
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Вывести инфомацию о всех GU в ListView, без учета о местоположения
        /// </summary>
        /// <param name="filtr">Состояние GU</param>
        public void ListGUToListView(enumFiltrGU filtr)
        {
            if (listViewExt == null) return;
            if (editMode)
            {
                // Edit mode is handled exactly as in the other overload.
                if (listViewExt.Tag != null) listViewExt.Tag = null;
                if (listViewExt.SmallImageList != null)
                {
                    listViewExt.SmallImageList = null;
                    listViewExt.ListViewItemSorter = new ListViewItemComparer(enumListViewSortItem.ByToolTip);
                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Top;
                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Default;

                }
                foreach (GuardUnit gu in lGU)
                {
                    ValidateGUinListView(gu, listViewExt);
                }
            }
            else
            {
                ValueFiltr vf = new ValueFiltr() { idCentralMonitoring = -1, filtr = filtr };
                if (listViewExt.Tag != null)
                {
                    ValueFiltr vfp = (ValueFiltr)listViewExt.Tag;
                    if (vfp.idCentralMonitoring == vf.idCentralMonitoring && vfp.filtr == vf.filtr)
                        return;
                }
                listViewExt.Items.Clear();
                listViewExt.Tag = vf;
                if (listViewExt.SmallImageList == null)
                {
                    listViewExt.SmallImageList = imageList1;
                    listViewExt.ListViewItemSorter = new ListViewItemComparer(enumListViewSortItem.ByCode);

                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Top;
                    listViewExt.Alignment = System.Windows.Forms.ListViewAlignment.Default;
                }
                switch (filtr)
                {
                    case enumFiltrGU.All:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InStartProcessing:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            if (gu.StProcessing == enumStatusProcessing.START_PROCESSING)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InProcessing:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            if (gu.StProcessing > enumStatusProcessing.None)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InAlarm:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            if (gu.StExpression > enumStatusExpression.None)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.InBadOrder:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            if (gu.StDevice == enumStatusDevice.Alarm)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.WhenConnectionIsBroken:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            if (gu.StConnect == enumStatusConnect.Alarm)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.Static:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            if (!gu.Mooved)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    case enumFiltrGU.Moove:
                        foreach (var gu in lGU)
                        {
                            gu.LVItem = null;
                            if (gu.Mooved)
                                GUtoListView(gu, listViewExt);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Конструктор - стандартный
        /// </summary>
        public MapsUC()
        {
            InitializeComponent();
            
            // With these styles all drawing happens in OnPaint into a double buffer, and resizing
            // forces a full repaint. This avoids flicker when many units are redrawn.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            viewPict = enumViewPict.Ellips;

            // The timer starts disabled; SetTimerBlink enables it once blinkGU has entries.
            tmrBlink = new System.Windows.Forms.Timer();
            tmrBlink.Interval = 400;
            tmrBlink.Enabled = false;
            tmrBlink.Tick += new EventHandler(tmrBlink_Tick);
            lGU = new List<GuardUnit>();
            drawGU = new List<GuardUnit>();
            blinkGU = new List<GuardUnit>();
            editModeGU = enumEditModeGU.None;

            fontGU = new Font("Arial", 8);
            // -1 with All means every unit is drawn in full colour at start.
            filtrShow.idCentralMonitoring = -1; filtrShow.filtr = enumFiltrGU.All;

            // Default palette; the ColorsGU setter replaces it.
            primaryColors.ColBkGrdDel = Color.Gainsboro;
            primaryColors.ColBkGrdNone = Color.DarkGray;
            primaryColors.ColBkGrdAlarm = Color.Tomato;
            primaryColors.ColBkGrdAttention = Color.LightPink;
            primaryColors.ColBkGrdActivN = Color.LimeGreen;
            primaryColors.ColBkGrdActiv = Color.LimeGreen;
            primaryColors.ColBkGrdPassivN = Color.LightCyan;
            primaryColors.ColBkGrdPassiv = Color.FromArgb(255, 255, 255, 160);
            primaryColors.ColBkGrdHalfActiv = Color.LightGreen;
            primaryColors.ColConnectNone = Color.Gray;
            primaryColors.ColConnectNormal = Color.Green;
            primaryColors.ColConnectAlarm = Color.Red;
            primaryColors.ColDeviceNone = Color.Gray;
            primaryColors.ColDeviceNormal = Color.Green;
            primaryColors.ColDeviceAlarm = Color.Red;

            // The faded palette is derived exactly as in the ColorsGU setter.
            alfa = 50;
            this.secondaryColors.ColBkGrdDel = Color.FromArgb(alfa, primaryColors.ColBkGrdDel);
            this.secondaryColors.ColBkGrdNone = Color.FromArgb(alfa, primaryColors.ColBkGrdNone);
            this.secondaryColors.ColBkGrdAlarm = Color.FromArgb(alfa, primaryColors.ColBkGrdAlarm);
            this.secondaryColors.ColBkGrdAttention = Color.FromArgb(alfa, primaryColors.ColBkGrdAttention);
            this.secondaryColors.ColBkGrdActivN = Color.FromArgb(alfa, primaryColors.ColBkGrdActivN);
            this.secondaryColors.ColBkGrdActiv = Color.FromArgb(alfa, primaryColors.ColBkGrdActiv);
            this.secondaryColors.ColBkGrdPassivN = Color.FromArgb(alfa, primaryColors.ColBkGrdPassivN);
            this.secondaryColors.ColBkGrdPassiv = Color.FromArgb(alfa, primaryColors.ColBkGrdPassiv);
            this.secondaryColors.ColBkGrdHalfActiv = Color.FromArgb(alfa, primaryColors.ColBkGrdHalfActiv);
            this.secondaryColors.ColConnectNone = Color.FromArgb(alfa, primaryColors.ColConnectNone);
            this.secondaryColors.ColConnectNormal = Color.FromArgb(alfa, primaryColors.ColConnectNormal);
            this.secondaryColors.ColConnectAlarm = Color.FromArgb(alfa, primaryColors.ColConnectAlarm);
            this.secondaryColors.ColDeviceNone = Color.FromArgb(alfa, primaryColors.ColDeviceNone);
            this.secondaryColors.ColDeviceNormal = Color.FromArgb(alfa, primaryColors.ColDeviceNormal);
            this.secondaryColors.ColDeviceAlarm = Color.FromArgb(alfa, primaryColors.ColDeviceAlarm);


            // Builds the initial icon set from the default palette, with the same loops and image
            // keys as the ColorsGU setter.
            imageList1 = new ImageList();
            GuardUnit gu;
            Bitmap myBitmap;
            Graphics myGraphics;
            Graphics gr = this.CreateGraphics();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++)
                        for (int l = 0; l < 3; l++)
                        {
                            gu = new GuardUnit(new GuardedObject(0, 0, "000", 0, 2, i, j, k, l, 0, false, "", 0)
                            {
                                stAction = (enumStatusAction)i,
                                stExpression = (enumStatusExpression)j
                            });
                            myBitmap = new Bitmap(24, 24, gr);
                            myGraphics = Graphics.FromImage(myBitmap);
                            gu.PaintCirc(myGraphics, true, true, 0, 0, 24, 24, this.primaryColors);

                            imageList1.Images.Add(i + "" + j + "" + k + "" + l + true.ToString() + gu.Mooved, myBitmap);

                            gu.PaintCirc(myGraphics, false, true, 0, 0, 24, 24, this.primaryColors);
                            imageList1.Images.Add(i + "" + j + "" + k + "" + l + false.ToString() + gu.Mooved, myBitmap);
                            myGraphics.Dispose();

                            gu = new GuardUnit(0, 0, "");
                            gu.StExist = enumStatusExist.Exist;
                            gu.StAction = (enumStatusAction)i;
                            gu.StExpression = (enumStatusExpression)j;
                            gu.StDevice = (enumStatusDevice)k;
                            gu.StConnect = (enumStatusConnect)l;
                            myBitmap = new Bitmap(24, 24, gr);
                            myGraphics = Graphics.FromImage(myBitmap);
                            gu.PaintCirc(myGraphics, false, true, 0, 0, 24, 16, this.primaryColors);
                            myGraphics.Dispose();
                            imageList1.Images.Add(i + "" + j + "" + k + "" + l + false.ToString() + gu.Mooved, myBitmap);
                        }
            gr.Dispose();
        }

        /// <summary>
        /// Stops the blink timer once the window handle is gone, so ticks no longer draw through
        /// CreateGraphics.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            tmrBlink.Enabled = false;
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Runs for units added through ListGU. The unit is stored, or merged into the stored one
        /// with the same id, and then AddUnit is raised for it.
        /// </summary>
        void lg_AddUnit(GuardUnit gu)
        {
            AddGU(gu);
            if (addUnitHandler != null) addUnitHandler(gu);
        }
        void lg_ClearUnits()
        {
            // Track and selection are dropped first, the selection through the property, so
            // ChangeSelectedGU fires before the lists are emptied.
            unitShowTrack = null;
            SelectedGU = null;

            blinkGU.Clear();
            drawGU.Clear();
            lGU.Clear();

            this.Invalidate();
            // With blinkGU now empty, this stops the timer.
            SetTimerBlink();
            if (listViewExt != null) listViewExt.Items.Clear();
            if (clearUnitsHandler != null) clearUnitsHandler();
        }
        /// <summary>
        /// Removes one unit everywhere: its ListView item, the track and selection references, and
        /// all three lists. Then it repaints, updates the timer and raises RemoveUnit. Every
        /// comparison here is by reference.
        /// </summary>
        void lg_RemoveUnit(GuardUnit gu)
        {
            if (listViewExt != null)
            {
                if (gu.LVItem != null)
                {
                    listViewExt.Items.Remove(gu.LVItem);
                }
            }
            if (unitShowTrack == gu) unitShowTrack = null;
            // Goes through the property so the old frame is recoloured and ChangeSelectedGU fires.
            if (selectedGU == gu) SelectedGU = null;

            blinkGU.Remove(gu);
            drawGU.Remove(gu);
            lGU.Remove(gu);

            this.Invalidate();
            SetTimerBlink();
            if (removeUnitHandler != null) removeUnitHandler(gu);
        }
        /// <summary>
        /// Repaints only when text is shown inside units and the reported string differs from the
        /// unit's current Text.
        /// </summary>
        void GU_TextChange(object source, string e)
        {
            GuardUnit gu = (GuardUnit)source;
            if (gu == null) return;
            if (textShow && (gu.Text != e))
            {
                Invalidate();
            }
        }
        /// <summary>
        /// Reacts to a unit's status report. It keeps blinkGU in step with the processing status,
        /// starts or stops the timer, repaints, may centre the map on the unit, and refreshes the
        /// unit's ListView entry.
        /// </summary>
        void GU_StatusChange(object source, enumMoveOnAlarm alarm)
        {
            GuardUnit mGU = (GuardUnit)source;
            if (mGU == null) return;

            ///////////// Проверка блинка
            GuardUnit gu;
            if (mGU.StProcessing == enumStatusProcessing.None)
            {
                // Lookups by IDObj keep at most one blinkGU entry per object; an entry is removed
                // once processing returns to None.
                gu = blinkGU.Find((gg) => gg.IDObj == mGU.IDObj);
                if (gu != null)
                {
                    blinkGU.Remove(gu);
                }
            }
            else
            {
                //проверить добаление второй новой тревоги
                gu = blinkGU.Find((gg) => gg.IDObj == mGU.IDObj);
                if (gu == null)
                {
                    blinkGU.Add(mGU);
                }
            }
            SetTimerBlink();
            /////////// Проверка показа объекта
            this.Invalidate();
            // Only alarms above InAlarm can move the map. It also takes coordinates, and every bit
            // of the alarm set in MoveOnAlarm. The current zoom is kept.
            if (alarm > enumMoveOnAlarm.InAlarm)
            {
                if (!mGU.GeographCoordinat.IsEmpty)
                {
                    if ((MoveOnAlarm & alarm) == alarm) 
                        SetCentr(mGU.GeographCoordinat, Zoom);
                }
            }
            /////////// Опновление ListView
            if (listViewExt != null)
            {
                // ValidateGUinListView adds or removes the item according to the stored filter.
                // Only when the unit stays listed are its icon, text and position refreshed.
                if (ValidateGUinListView(mGU, listViewExt))
                {
                    UpdateGUinListView(mGU, listViewExt);
                }
            }
        }
        /// <summary>
        /// Keeps drawGU and blinkGU in step after a coordinate change. A unit gets into drawGU once
        /// it has coordinates; an empty coordinate does not take it out here.
        /// </summary>
        void GU_GeographCoordinatChange(GuardUnit source, PointF e)
        {
            Invalidate();
            GuardUnit gu = source;
            if (gu == null) return;
            if (!gu.GeographCoordinat.IsEmpty && !drawGU.Contains(gu)) drawGU.Add(gu);
            if ((gu.StProcessing > enumStatusProcessing.None) && (!blinkGU.Contains(gu))) blinkGU.Add(gu);
            /////////// Изменить отображение GU на ListView
            if (gu.LVItem != null) UpdateGUinListView(gu,listViewExt);
        }
       
        /// <summary>
        /// Adds a new unit or merges one whose IDObj is already known.
        /// </summary>
        private void AddGU(GuardUnit GU)
        {
            Boolean addedToDraw = false;
            GU.FontGU = fontGU;
            // Identity is IDObj. A second unit with a known id is not stored: UpdatePict copies
            // its state into the first instance, so subscriptions and ListView links keep pointing
            // at that instance.
            GuardUnit tmpgu = lGU.Find((gu) => gu.IDObj == GU.IDObj);
            if (tmpgu == null)
            {
                // A black start border, replaced by SetColorForFrameGU at the next paint.
                GU.CurrentBorderColor = Color.Black;
                // Subscriptions are made only for the stored instance, so events arrive once per
                // object.
                GU.TextChange += new GuardUnit.DelegatOfTextChange(GU_TextChange);
                GU.StatusChange += new GuardUnit.DelegatOfStatusChange(GU_StatusChange);
                GU.GeographCoordinatChange += new GuardUnit.DelegatOfLongLatChange(GU_GeographCoordinatChange);
                // Assigning StProcessing to itself runs its property setter once with the current
                // value, before the unit is stored.
                GU.StProcessing = GU.StProcessing;
                lGU.Add(GU);
                if (!GU.GeographCoordinat.IsEmpty)
                {
                    drawGU.Add(GU);
                    addedToDraw = true;
                }
                if (GU.StProcessing > enumStatusProcessing.None)
                {
                    if (!blinkGU.Contains(GU)) blinkGU.Add(GU);
                    SetTimerBlink();
                }
            }
            else
            {
                UpdatePict(GU);
            }
            // Repaints only when the unit went onto the map. A new blinking unit without
            // coordinates starts the timer but causes no repaint.
            if (addedToDraw)
            {
                this.Invalidate();
            }
        }
        /// <summary>
        /// Merges a newer copy of a unit into the stored instance. It flags which alarms are new,
        /// selects the unit for serious changes, copies the state and re-files it in drawGU.
        /// </summary>
        private void UpdatePict(GuardUnit GU)
        {
            GuardUnit tmpgu = lGU.Find((gu) => gu.IDObj == GU.IDObj);
            if (tmpgu != null)
            {
                enumMoveOnAlarm alarm = enumMoveOnAlarm.None;
                // Work is done when CompareGU reports a difference, or always when the stored unit
                // is moving.
                if (!GuardUnit.CompareGU(GU, tmpgu) || tmpgu.Mooved)
                {
                    // At most one of the expression, connection and device alarms is flagged,
                    // checked in that order, and only when that state is newly entered. Example:
                    // expression rises above None and processing changes from None to start, which
                    // gives alarm = InAlarm | InProcessing.
                    if ((GU.StExpression > enumStatusExpression.None) && (GU.StExpression != tmpgu.StExpression)) alarm |= enumMoveOnAlarm.InAlarm;
                    else if ((GU.StConnect == enumStatusConnect.Alarm) && (GU.StConnect != tmpgu.StConnect)) alarm |= enumMoveOnAlarm.WhenConnectionIsBroken;
                    else if ((GU.StDevice == enumStatusDevice.Alarm) && (GU.StDevice != tmpgu.StDevice)) alarm |= enumMoveOnAlarm.InBadOrder;
                    if ((GU.StProcessing != enumStatusProcessing.None) && (GU.StProcessing != tmpgu.StProcessing)) alarm |= enumMoveOnAlarm.InProcessing;

                    // Any combination above InAlarm selects the unit through the property, which
                    // recolours frames and syncs the list.
                    if (alarm > enumMoveOnAlarm.InAlarm) SelectedGU = tmpgu;
                    // The stored instance is updated, not replaced, so its event subscriptions and
                    // ListView link remain valid.
                    GuardUnit.CopyGuardUnit(GU, tmpgu);
                    // The drawGU entry is dropped by id and added back only if coordinates remain,
                    // so a unit whose coordinates became empty leaves the map.
                    GuardUnit tgu = drawGU.Find((GUU) => GUU.IDObj == GU.IDObj);
                    if (tgu != null) drawGU.Remove(tgu);
                    if (!tmpgu.GeographCoordinat.IsEmpty) drawGU.Add(tmpgu);
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Draws the base map first, then every unit in drawGU in status order, then the track of
        /// UnitShowTrack, and finally the red edit marker. Sizes are recomputed from zoom on each
        /// paint, and each unit's OutRectangle is stored for the mouse hit tests.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            W = (int)(zoom * 2f);
            H = (int)(W * kWH);
            if (viewPict == enumViewPict.Ellips)
                W = H;
            rr.Width = W; rr.Height = H;
            // Marker pen width: zoom 15 gives 15 / 10 + 1 = 2, and zoom 9 gives 1.
            borderWidthGU = zoom / 10 + 1;

            base.OnPaint(e);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            if (drawGU.Count > 0)
            {
                List<GuardUnit> ds = new List<GuardUnit>();
                // Five OrderBy calls in a row. OrderBy is stable, so each earlier key breaks ties
                // of the later ones. The final order is by StProcessing, then StExpression,
                // StConnect, StDevice and StAction, ascending, and units drawn last end up on top.
                IEnumerable<GuardUnit> dd = drawGU.OrderBy(GuardUnit=>GuardUnit.StAction);
                ds = dd.ToList();
                dd = ds.OrderBy(GuardUnit => GuardUnit.StDevice);
                ds = dd.ToList();
                dd = ds.OrderBy(GuardUnit => GuardUnit.StConnect);
                ds = dd.ToList();
                dd = ds.OrderBy(GuardUnit => GuardUnit.StExpression);
                ds = dd.ToList();
                dd = ds.OrderBy(GuardUnit => GuardUnit.StProcessing);
                ds = dd.ToList();

                drawGU = ds;
                foreach (GuardUnit gu in drawGU)
                {
                    // The unit's pixel position at the current zoom is turned into control
                    // coordinates by subtracting topLeftCorner.
                    Point pp = PixelCoordinats(gu.GeographCoordinat, Zoom);

                    // The frame colour is refreshed from the blink phase and the selection before
                    // drawing.
                    SetColorForFrameGU(gu);
                    Color cc = GetColors(gu, filtrShow).ColBkGrdActiv;
                    // The border takes the fill colour's alpha, so units faded by the filter get
                    // faded borders too.
                    Color cBorder = Color.FromArgb(cc.A, gu.CurrentBorderColor);
                    float wBorder = 2;
                    // Static units use the current W by H box centred on the point. Moving units
                    // always use zoom*2 by zoom*2*0.65, even in ellipse view.
                    if (!gu.Mooved)
                        gu.OutRectangle = new Rectangle(pp.X - topLeftCorner.X - rr.Width / 2, pp.Y - topLeftCorner.Y - rr.Height / 2, rr.Width, rr.Height);
                    else
                        gu.OutRectangle = new Rectangle(pp.X - topLeftCorner.X - (int)(zoom * 2f) / 2, pp.Y - topLeftCorner.Y - (int)(zoom * 2f * kWH) / 2, (int)(zoom * 2f), (int)(zoom * 2f * kWH));
                    Rectangle r = gu.OutRectangle;
                    // Units under processing get an outline 1 px larger on each side. This is the
                    // same rectangle the timer redraws, so the blink frames cover it exactly.
                    if (gu.StProcessing != enumStatusProcessing.None)
                    {
                        wBorder = 2;

                        if (!gu.Mooved)
                            r = new Rectangle(pp.X - topLeftCorner.X - rr.Width / 2 - 1, pp.Y - topLeftCorner.Y - rr.Height / 2 - 1, rr.Width + 2, rr.Height + 2);
                        else
                            r = new Rectangle(pp.X - topLeftCorner.X - (int)(zoom * 2f) / 2 - 1, pp.Y - topLeftCorner.Y - (int)(zoom * 2f * kWH) / 2 - 1, (int)(zoom * 2f) + 2, (int)(zoom * 2f * kWH) + 2);
                    }
                    Color aa = GetColors(gu, filtrShow).ColBkGrdActiv;
                    Console.WriteLine(aa.A.ToString());
                    if (viewPict == enumViewPict.Rectangle)
                    {
                        gu.PaintPict(e.Graphics, newInterfase, textShow, gu.OutRectangle.X, gu.OutRectangle.Y, gu.OutRectangle.Width, gu.OutRectangle.Height, GetColors(gu,filtrShow));
                        // Static units get a plain outline; moving units get the car contour in
                        // the border colour.
                        if (!gu.Mooved) e.Graphics.DrawRectangle(new Pen(cBorder, wBorder), r);
                        else gu.PaintCarContour(e.Graphics, cBorder, r.X, r.Y, r.Width, r.Height);
                    }
                    else if (viewPict == enumViewPict.Ellips)
                    {
                        gu.PaintCirc(e.Graphics, newInterfase, textShow, gu.OutRectangle.X, gu.OutRectangle.Y, gu.OutRectangle.Width, gu.OutRectangle.Height, GetColors(gu, filtrShow));
                        if (!gu.Mooved) e.Graphics.DrawEllipse(new Pen(cBorder, wBorder), r);
                        else gu.PaintCarContour(e.Graphics, cBorder, r.X, r.Y, r.Width, r.Height);
                    }
                }

            }
            // The track points are the history positions followed by the current position, all in
            // control coordinates.
            if (unitShowTrack != null)
            {
                Point[] pp = new Point[unitShowTrack.HistoryGC.Count + 1];
                for (int j = 0; j < unitShowTrack.HistoryGC.Count; j++)
                {
                    pp[j] = PixelCoordinats(unitShowTrack.HistoryGC[j].GeographCoordinat, Zoom);
                    pp[j].X = pp[j].X - topLeftCorner.X;
                    pp[j].Y = pp[j].Y - topLeftCorner.Y;
                }
                pp[unitShowTrack.HistoryGC.Count] = PixelCoordinats(unitShowTrack.GeographCoordinat, Zoom);
                pp[unitShowTrack.HistoryGC.Count].X = pp[unitShowTrack.HistoryGC.Count].X - topLeftCorner.X;
                pp[unitShowTrack.HistoryGC.Count].Y = pp[unitShowTrack.HistoryGC.Count].Y - topLeftCorner.Y;
                if (pp.Length > 1)
                {
                    System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                    gp.AddPolygon(pp);
                    RectangleF rpoly = gp.GetBounds();
                    // The track and its labels are drawn only when the points' bounding box is
                    // wider and taller than 50 px. A track that spans 40 px in either direction is
                    // not shown.
                    if (rpoly.Height > 50 && rpoly.Width > 50)
                    {
                        Pen p = new Pen(Color.FromArgb(150, Color.DarkGreen.R, Color.DarkGreen.G, Color.DarkGreen.B), 3);
                        p.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                        p.StartCap = System.Drawing.Drawing2D.LineCap.Triangle;


                        // Two short strokes from the origin form an arrowhead, rotated 45 degrees
                        // for the end cap.
                        System.Drawing.Drawing2D.GraphicsPath capPath = new System.Drawing.Drawing2D.GraphicsPath();
                        capPath.AddLine(new Point(0, 0), new Point(-1, -3));
                        capPath.AddLine(new Point(0, 0), new Point(-3, -1));
                        System.Drawing.Drawing2D.Matrix myMatrix = new System.Drawing.Drawing2D.Matrix();
                        myMatrix.RotateAt(45, new Point(0, 0),
                            System.Drawing.Drawing2D.MatrixOrder.Append);
                        capPath.Transform(myMatrix);

                        System.Drawing.Drawing2D.CustomLineCap CLC
                            = new System.Drawing.Drawing2D.CustomLineCap
                                (null, capPath);
                        CLC.SetStrokeCaps
                            (System.Drawing.Drawing2D.LineCap.Round,
                            System.Drawing.Drawing2D.LineCap.Round);
                        p.CustomEndCap = CLC;

                        // The matrix now holds 45 plus 135 degrees and is applied to the already
                        // rotated path, so the start cap's strokes end up turned 225 degrees from
                        // the original lines.
                        myMatrix.RotateAt(135, new Point(0, 0),
                            System.Drawing.Drawing2D.MatrixOrder.Append);
                        capPath.Transform(myMatrix);

                        System.Drawing.Drawing2D.CustomLineCap CLC1
                            = new System.Drawing.Drawing2D.CustomLineCap
                                (null, capPath);
                        CLC1.SetStrokeCaps
                            (System.Drawing.Drawing2D.LineCap.Round,
                            System.Drawing.Drawing2D.LineCap.Round);
                        p.CustomStartCap = CLC1;


                        e.Graphics.DrawLines(p, pp);
                        // Each history point is labelled with its detection time, 2 px up and left
                        // of the point, on a translucent light cyan box sized by MeasureString.
                        // The current position has no label.
                        for (int j = 0; j < unitShowTrack.HistoryGC.Count; j++)
                        {
                            pp[j].X = pp[j].X - 2;
                            pp[j].Y = pp[j].Y - 2;
                            Size s = e.Graphics.MeasureString(unitShowTrack.HistoryGC[j].TimeDetection.ToString(), new Font("Arial", 7)).ToSize();
                            Rectangle r = new Rectangle(pp[j].X , pp[j].Y, s.Width, s.Height);
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(200, Color.LightCyan.R, Color.LightCyan.G, Color.LightCyan.B)), r);
                            e.Graphics.DrawString(unitShowTrack.HistoryGC[j].TimeDetection.ToString(), new Font("Arial", 7), 
                                new SolidBrush(Color.MidnightBlue), pp[j]);
                        }
                    }
                }
            }

            // While a static selected unit is being placed or moved, the marker rr is drawn in red
            // at the cursor.
            if ((editModeGU == enumEditModeGU.SetKoordinate) || (editModeGU == enumEditModeGU.EditKoordinate))
            {
                if (selectedGU != null)
                {
                    if (!selectedGU.Mooved)
                    {
                        if (viewPict == enumViewPict.Rectangle)
                            e.Graphics.DrawRectangle(new Pen(Color.Red, borderWidthGU), rr);
                        else if (viewPict == enumViewPict.Ellips)
                            e.Graphics.DrawEllipse(new Pen(Color.Red, borderWidthGU), rr);
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // While an item drag from the list is starting, map mouse input is ignored until
            // OnMouseUp resets the state.
            if (editModeGU == enumEditModeGU.BeginDrag) return;

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The press point and the current corner are kept in the inherited fields before
                // the base handler runs.
                oldMousePosition = e.Location;
                oldTopLeftCorner = new Point(topLeftCorner.X, topLeftCorner.Y);
                if (editMode)
                {
                    if (selectedGU != null)
                    {
                        // Pressing on the selected static unit starts moving it. Pressing anywhere
                        // else clears the selection and looks for another unit.
                        if (selectedGU.OutRectangle.Contains(e.X, e.Y))
                        {
                            if (!selectedGU.Mooved)
                            {
                                editModeGU = enumEditModeGU.EditKoordinate;
                                this.Cursor = Cursors.Hand;
                                return;
                            }
                        }
                        else SelectedGU = null;
                    }
                    if (selectedGU == null)
                    {
                        foreach (var tgu in drawGU)
                        {
                            if (tgu.OutRectangle.Contains(e.X, e.Y))
                            {
                                SelectedGU = tgu;
                                SelectInList();
                                // Moving units can be selected but never dragged.
                                if (!selectedGU.Mooved)
                                {
                                    editModeGU = enumEditModeGU.EditKoordinate;
                                    this.Cursor = Cursors.Hand;
                                    return;
                                }
                            }
                        }
                    }
                }
                // A press on any unit returns without the base handler, so the map itself does not
                // react. Elsewhere the cursor becomes SizeAll and the base handler runs.
                foreach (var tgu in drawGU)
                {
                    if (tgu.OutRectangle.Contains(e.X, e.Y))
                    {
                        return;
                    }
                }
                this.Cursor = Cursors.SizeAll;
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (editModeGU == enumEditModeGU.BeginDrag) return;

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if ((editModeGU == enumEditModeGU.SetKoordinate) || (editModeGU == enumEditModeGU.EditKoordinate))
                {
                    // The marker is centred on the cursor; the unit's real coordinates change only
                    // on mouse up.
                    rr.X = e.X - rr.Width / 2;
                    rr.Y = e.Y - rr.Height / 2;
                    Invalidate();
                    return;
                }
            }
            else
                if (e.Button == System.Windows.Forms.MouseButtons.None)
                {
                    // With no button pressed, hovering over a unit shows a tooltip such as "№ 12 -
                    // " followed by its tooltip text.
                    foreach (var item in drawGU)
                    {
                        if (item.OutRectangle.Contains(e.X, e.Y))
                        {
                            ShowToolTip("№ " + item.NumObj + " - " + item.ToolTipText);
                            return;
                        }
                    }
                }
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A BeginDrag that was never turned into SetKoordinate ends here with nothing placed.
            if (editModeGU == enumEditModeGU.BeginDrag)
            {
                editModeGU = enumEditModeGU.None;
                this.Cursor = Cursors.Default;
                return;
            }
            if (editModeGU == enumEditModeGU.SetKoordinate)
            {
                // Falls back to the first selected list item. The field is written directly, so
                // ChangeSelectedGU is not raised.
                if (selectedGU == null)
                {
                    if (listViewExt.SelectedItems.Count > 0)
                        selectedGU = listViewExt.SelectedItems[0].Tag as GuardUnit;
                }
                if (selectedGU != null)
                {
                    // The drop point plus topLeftCorner gives a map pixel, which is converted to
                    // geographic coordinates at the current zoom.
                    selectedGU.GeographCoordinat = GeographicCoordinats(new Point(topLeftCorner.X + e.X, topLeftCorner.Y + e.Y), Zoom);
                    if (!drawGU.Contains(selectedGU)) drawGU.Add(selectedGU);
                }
                editModeGU = enumEditModeGU.None;
                this.Cursor = Cursors.Default;
            }
            else if (editModeGU == enumEditModeGU.EditKoordinate)
            {
                if (selectedGU == null)
                {
                    if (listViewExt.SelectedItems.Count > 0)
                        selectedGU = listViewExt.SelectedItems[0].Tag as GuardUnit;
                }
                if (selectedGU != null)
                {
                    // The unit is already in drawGU, so only its coordinates change.
                    selectedGU.GeographCoordinat = GeographicCoordinats(new Point(topLeftCorner.X + e.X, topLeftCorner.Y + e.Y), Zoom);
                }
                editModeGU = enumEditModeGU.None;
                this.Cursor = Cursors.Default;
            }
            else
                base.OnMouseUp(e);
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // In Windows Forms MouseClick comes before MouseUp, so a press that started a move
            // still sees EditKoordinate here and is not treated as a click.
            base.OnMouseClick(e);
            if (editModeGU == enumEditModeGU.EditKoordinate)
                return;
            Boolean selectionChanged = false;
            foreach (var item in drawGU)
            {
                if (item.OutRectangle.Contains(e.X, e.Y))
                {
                    if (selectedGU != item)
                    {
                        selectionChanged = true;
                    }
                    // A left click selects the hit unit, and any other button clears the
                    // selection. The click handler runs for every unit under the pointer.
                    if (e.Button != MouseButtons.Left) SelectedGU = null;
                    else SelectedGU = item;
                    if (mouseClickUnitHandler != null) mouseClickUnitHandler(this, e, item);
                }
                // Every drawn unit's frame colour is recomputed, whether or not it was hit.
                SetColorForFrameGU(item);
            }
            if (e.Button != MouseButtons.Left) SelectedGU = null;
            // Repaints only when a different unit from the current selection was hit.
            if (selectionChanged) this.Invalidate();
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (editModeGU == enumEditModeGU.EditKoordinate)
                return;
            // The selection is cleared first, so a double click on empty map deselects; a hit
            // selects the first unit in drawGU order.
            SelectedGU = null;
            foreach (var item in drawGU)
            {
                if (item.OutRectangle.Contains(e.X, e.Y))
                {
                    SelectedGU = item;
                    if (mouseDoubleClickUnitHandler != null) mouseDoubleClickUnitHandler(this, e, item);
                    this.Invalidate();
                    return;
                }
            }
            base.OnMouseDoubleClick(e);
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete)
            {
                if (selectedGU != null && editMode)
                {
                    Boolean Cansel = false;
                    // Handlers get a copy, so changes they make do not touch the live unit.
                    // Setting Cansel to true stops the removal.
                    GuardUnit deletegu = new GuardUnit(selectedGU.IDObj, selectedGU.NumObj);
                    GuardUnit.CopyGuardUnit(selectedGU, deletegu);
                    //проверка на возможность удаления и выполнение удаления события в базе
                    if (deletingHandler != null) deletingHandler(this, ref Cansel, deletegu);
                    if (Cansel) return;
                    // The unit leaves the map but stays in lGU and in the list with empty
                    // coordinates, so it can be placed again.
                    drawGU.Remove(selectedGU);
                    selectedGU.GeographCoordinat = new PointF();
                    SelectedGU = null;
                    this.Invalidate();
                }
            }
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Taking focus on entry lets the Delete key reach OnKeyDown while the pointer is over
            // the map.
            this.Focus();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Parent.Focus();
        }

        void tmrBlink_Tick(object sender, EventArgs e)
        {
            // The phase flips even when nothing blinks, so the first frame after blinking resumes
            // may be either colour.
            flBlick = !flBlick;
            if (blinkGU.Count > 0)
            {
                Graphics gr = this.CreateGraphics();

                Point pp; Rectangle r; Color cBorder; float wBorder;
                foreach (GuardUnit gu in blinkGU)
                {
                    pp = PixelCoordinats(gu.GeographCoordinat, Zoom);
                    // These are the same enlarged rectangles OnPaint uses for units under
                    // processing.
                    if (!gu.Mooved)
                        r = new Rectangle(pp.X - topLeftCorner.X - rr.Width / 2 - 1, pp.Y - topLeftCorner.Y - rr.Height / 2 - 1, rr.Width + 2, rr.Height + 2);
                    else
                        r = new Rectangle(pp.X - topLeftCorner.X - (int)(zoom * 2f) / 2 - 1, pp.Y - topLeftCorner.Y - (int)(zoom * 2f * kWH) / 2 - 1, (int)(zoom * 2f) + 2, (int)(zoom * 2f * kWH) + 2);
                    SetColorForFrameGU(gu);
                    cBorder = gu.CurrentBorderColor;
                    // Only frames that reach the visible area are drawn. This draws straight onto
                    // the control, and the next OnPaint redraws from the current colours.
                    if (this.ClientRectangle.IntersectsWith(r))
                    {
                        wBorder = 2;
                        if (gu.Mooved) gu.PaintCarContour(gr, cBorder, r.X, r.Y, r.Width, r.Height);
                        else
                        {
                            Pen pn = new Pen(cBorder, wBorder);
                            if (viewPict == enumViewPict.Rectangle)
                                gr.DrawRectangle(pn, r);
                            else if (viewPict == enumViewPict.Ellips)
                                gr.DrawEllipse(pn, r);
                            pn.Dispose();
                        }
                    }
                }
                gr.Dispose();
            }
        }

        private void SetColorForFrameGU(GuardUnit gu)
        {
            // In the true phase a red or gold border goes back to Azure or DarkGreen, while any
            // other border takes red for start processing and gold for processing. In the false
            // phase every border is Azure or DarkGreen. DarkGreen then becomes Cyan for units in
            // blinkGU. Trace for an unselected unit in start processing: Cyan, then Red, then
            // Cyan, and so on.
            if (flBlick)
            {
                if ((gu.CurrentBorderColor == Color.Red) || (gu.CurrentBorderColor == Color.Gold))
                {
                    if (gu == selectedGU) gu.CurrentBorderColor = Color.Azure;
                    else gu.CurrentBorderColor = Color.DarkGreen;
                }
                else
                {
                    if (gu.StProcessing == enumStatusProcessing.None)
                    {
                        if (gu == selectedGU) gu.CurrentBorderColor = Color.Azure;
                        else gu.CurrentBorderColor = Color.DarkGreen;
                    }
                    else if (gu.StProcessing == enumStatusProcessing.START_PROCESSING)
                        gu.CurrentBorderColor = Color.Red;
                    else if (gu.StProcessing == enumStatusProcessing.PROCESSING)
                        gu.CurrentBorderColor = Color.Gold;
                }
            }
            else
            {
                if (gu == selectedGU) gu.CurrentBorderColor = Color.Azure;
                else gu.CurrentBorderColor = Color.DarkGreen;
            }
            if (gu.CurrentBorderColor == Color.DarkGreen)
            {
                if (blinkGU.Count > 0)
                {
                    GuardUnit tgu = blinkGU.Find((mgu) => mgu.IDObj == gu.IDObj);
                    if (tgu != null)
                        gu.CurrentBorderColor = Color.Cyan;
                }
            }
        }
        private void SetTimerBlink()
        {
            // The timer runs while blinkGU has entries and stops when it is empty.
            if (blinkGU.Count == 0)
            {
                tmrBlink.Enabled = false;
            }
            else
                if (blinkGU.Count > 0)
                {
                    tmrBlink.Enabled = true;
                }
        }
        /// <summary>
        /// Mirrors the map selection in the ListView by clearing its selection and then selecting
        /// and scrolling to the selected unit's item, if it has one.
        /// </summary>
        private void SelectInList()
        {
            if (listViewExt != null)
            {
                //убрать выделение объекта на ListView
                listViewExt.SelectedItems.Clear();
                if (selectedGU != null)
                {
                    if (selectedGU.LVItem != null)
                    {
                        selectedGU.LVItem.Selected = true;
                        selectedGU.LVItem.EnsureVisible();
                    }
                }
            }
        }
        /// <summary>
        /// Creates the ListView item for a unit that has none. The subitems are the shown text, a
        /// sort key, the zero-padded number and the tooltip text, and the item's Tag points back to
        /// the unit.
        /// </summary>
        private void GUtoListView(GuardUnit gu, ListView LV)
        {
            if (gu.LVItem != null) return;
            // Long texts are cut: a 30-character string becomes its first 21 characters plus "
            // ...", 25 characters in all.
            String str = "№ " + gu.NumObj.ToString("0000") + "  " + gu.ToolTipText;
            // One digit per status, 5 minus its value. Processing 1, expression 2, connect 0,
            // device 0 and action 1 give "43554", so higher statuses produce smaller digits.
            String sortKey = (5 - (int)gu.StProcessing).ToString() + (5 - (int)gu.StExpression).ToString() + (5 - (int)gu.StConnect).ToString() + (5 - (int)gu.StDevice).ToString() + (5 - (int)gu.StAction).ToString();
            String numText = gu.NumObj.ToString("0000");
            String toolTip = gu.ToolTipText;
            int imageIndex;
            // Edit mode shows no icons, as the fill methods also remove the image list there.
            if (editMode) imageIndex = -1;
            else
            {
                // Same key layout as the image list. Action 1, expression 2, device 0, connect 1,
                // new interface on, not moving gives "1201TrueFalse".
                String stname = ((int)gu.StAction).ToString() + ((int)gu.StExpression).ToString() + ((int)gu.StDevice).ToString() + ((int)gu.StConnect).ToString() + newInterfase.ToString() + gu.Mooved.ToString();
                imageIndex = imageList1.Images.IndexOfKey(stname);
            }
            Color col1 = LV.BackColor;
            Color col2; Font fnt;
            // Units without coordinates are shown in gray; placed units are shown in bold in the
            // list's own colour.
            if (gu.GeographCoordinat.IsEmpty)
            {
                col2 = System.Drawing.SystemColors.GrayText;
                fnt = LV.Font;
            }
            else
            {
                col2 = LV.ForeColor;
                fnt = new Font(LV.Font, FontStyle.Bold);
            }

            gu.LVItem = new System.Windows.Forms.ListViewItem(new string[] { ((str.Length > 25) ? str.Substring(0, 21) + " ...": str), 
                sortKey, numText, toolTip }, imageIndex, col2, col1, fnt);

            gu.LVItem.ToolTipText = str;//обновление информации в ToolTipText
            gu.LVItem.Tag = gu;
            LV.Items.Add(gu.LVItem);
        }
        /// <summary>
        /// Refreshes an existing item's icon, texts and colours, then re-sorts the list because the
        /// sort key may have changed.
        /// </summary>
        private void UpdateGUinListView(GuardUnit gu, ListView LV)
        {
            if (gu.LVItem != null)
            {
                String stname = ((int)gu.StAction).ToString() + ((int)gu.StExpression).ToString() + ((int)gu.StDevice).ToString() + ((int)gu.StConnect).ToString() + newInterfase.ToString() + gu.Mooved.ToString();
                gu.LVItem.ImageIndex = imageList1.Images.IndexOfKey(stname);
                String str = "№ " + gu.NumObj.ToString("0000") + "  " + gu.ToolTipText;
                gu.LVItem.SubItems[0].Text = str.Length > 25 ? str.Substring(0, 21) + " ..." : str;
                gu.LVItem.SubItems[1].Text = (5 - (int)gu.StProcessing).ToString() + (5 - (int)gu.StExpression).ToString() +
                    (5 - (int)gu.StConnect).ToString() + (5 - (int)gu.StDevice).ToString() + (5 - (int)gu.StAction).ToString();
                gu.LVItem.SubItems[2].Text = gu.NumObj.ToString("0000");
                gu.LVItem.SubItems[3].Text = gu.ToolTipText;
                gu.LVItem.ToolTipText = str;//обновление информации в ToolTipText
                Color col1 = LV.BackColor;
                Color col2; Font fnt;
                if (gu.GeographCoordinat.IsEmpty)
                {
                    col2 = System.Drawing.SystemColors.GrayText;
                    fnt = LV.Font;
                }
                else
                {
                    col2 = LV.ForeColor;
                    fnt = new Font(LV.Font, FontStyle.Bold);
                }
                gu.LVItem.Font = fnt; gu.LVItem.ForeColor = col2; gu.LVItem.BackColor = col1;
                LV.Sort();
            }
        }
        /// <summary>
        /// Decides whether a unit belongs in the list under the filter stored in Tag, always in
        /// edit mode, and adds or removes its item to match. Returns that decision. Outside edit
        /// mode a null Tag means the list was never filled, so nothing changes and false is
        /// returned.
        /// </summary>
        private Boolean ValidateGUinListView(GuardUnit gu, ListView LV)
        {
            Boolean inList = false;
            ValueFiltr vf;
            if (editMode)
            {
                inList = true;
            }
            else
            {
                if (LV.Tag == null) return inList;
                vf = (ValueFiltr)LV.Tag;
                switch (vf.filtr)
                {
                    case enumFiltrGU.All:
                        // -1 in Tag stands for any monitoring point, as stored by the overload
                        // without one.
                        if (vf.idCentralMonitoring == -1) inList = true;
                        else if (vf.idCentralMonitoring == gu.IDCentralMonitoring) inList = true;
                        break;
                    case enumFiltrGU.InStartProcessing:
                        if (vf.idCentralMonitoring == -1)
                        {
                            if (gu.StProcessing == enumStatusProcessing.START_PROCESSING) inList = true;
                        }
                        else if ((vf.idCentralMonitoring == gu.IDCentralMonitoring) && (gu.StProcessing == enumStatusProcessing.START_PROCESSING)) inList = true;
                        break;
                    case enumFiltrGU.InProcessing:
                        if (vf.idCentralMonitoring == -1)
                        {
                            if (gu.StProcessing > enumStatusProcessing.None) inList = true;
                        }
                        else if ((vf.idCentralMonitoring == gu.IDCentralMonitoring) && (gu.StProcessing > enumStatusProcessing.None)) inList = true;
                        break;
                    case enumFiltrGU.InAlarm:
                        if (vf.idCentralMonitoring == -1)
                        {
                            if (gu.StExpression > enumStatusExpression.None) inList = true;
                        }
                        else if ((vf.idCentralMonitoring == gu.IDCentralMonitoring) && (gu.StExpression > enumStatusExpression.None)) inList = true;
                        break;
                    case enumFiltrGU.InBadOrder:
                        if (vf.idCentralMonitoring == -1)
                        {
                            if (gu.StDevice == enumStatusDevice.Alarm) inList = true;
                        }
                        else if ((vf.idCentralMonitoring == gu.IDCentralMonitoring) && (gu.StDevice == enumStatusDevice.Alarm)) inList = true;
                        break;
                    case enumFiltrGU.WhenConnectionIsBroken:
                        if (vf.idCentralMonitoring == -1)
                        {
                            if (gu.StConnect == enumStatusConnect.Alarm) inList = true;
                        }
                        else if ((vf.idCentralMonitoring == gu.IDCentralMonitoring) && (gu.StConnect == enumStatusConnect.Alarm)) inList = true;
                        break;
                    case enumFiltrGU.Static:
                        if (vf.idCentralMonitoring == -1)
                        {
                            if (!gu.Mooved) inList = true;
                        }
                        else if ((vf.idCentralMonitoring == gu.IDCentralMonitoring) && (!gu.Mooved)) inList = true;
                        break;
                    case enumFiltrGU.Moove:
                        if (vf.idCentralMonitoring == -1)
                        {
                            if (gu.Mooved) inList = true;
                        }
                        else if ((vf.idCentralMonitoring == gu.IDCentralMonitoring) && (gu.Mooved)) inList = true;
                        break;
                    default:
                        break;
                }
            }

            if (inList)
            {
                Boolean addItem;
                addItem = false;
                // Without a link, the items are scanned to relink an item already made for this
                // unit and to drop items with no Tag. A new item is made only if none was found.
                if (gu.LVItem == null)
                {
                    addItem = true; //потому что не знаем про было ли ранее добавлено
                    foreach (var item in LV.Items)
                    {
                        ListViewItem lvi = (ListViewItem)item;
                        if (lvi.Tag == null) LV.Items.Remove(lvi);
                        else if ((GuardUnit)lvi.Tag == gu) { gu.LVItem = lvi; addItem = false; }
                    }
                }
                else
                {
                    if (!LV.Items.Contains(gu.LVItem)) addItem = true;
                }
                if (addItem)
                    GUtoListView(gu, LV);
            }
            else
            {
                // A unit that no longer matches loses its item and link. Without a link, items
                // tagged with this unit are removed.
                if (gu.LVItem != null)
                {
                    if (LV.Items.Contains(gu.LVItem))
                    {
                        LV.Items.Remove(gu.LVItem);
                        gu.LVItem = null;
                    }
                }
                else
                {
                    foreach (var item in LV.Items)
                    {
                        ListViewItem lvi = (ListViewItem)item;
                        if ((GuardUnit)lvi.Tag == gu)
                            LV.Items.Remove(lvi);
                    }
                }

            }
            return inList;
        }

        /// <summary>
        /// Keys pressed in the list go through this control's OnKeyDown, so Delete in the list
        /// removes the selected unit.
        /// </summary>
        private void listViewExt_KeyDown(object sender, KeyEventArgs e)
        {
            Console.WriteLine("listViewExt_KeyDown");
            OnKeyDown(e);
        }
        private void listViewExt_MouseLeave(object sender, EventArgs e)
        {
            Console.WriteLine("listView1_MouseLeave");
            // Leaving the list clears its selection only when no drag is running and the map has
            // no selected unit.
            if (editModeGU == enumEditModeGU.None)
                if (selectedGU == null)
                    listViewExt.SelectedItems.Clear();
        }

        private void listViewExt_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewExt.SelectedItems.Count > 0)
            {
                // The field is written directly, so ChangeSelectedGU is not raised and
                // SelectInList does not run; the map only repaints.
                selectedGU = listViewExt.SelectedItems[0].Tag as GuardUnit;
                this.Invalidate();
            }
        }
        private void listViewExt_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listViewExt.SelectedItems.Count > 0)
            {
                GuardUnit gu = listViewExt.SelectedItems[0].Tag as GuardUnit;
                if (gu != null)
                {
                    // Double-clicking a placed unit in the list centres the map on it, one level
                    // below the maximum zoom.
                    if (!gu.GeographCoordinat.IsEmpty)
                        SetCentr(gu.GeographCoordinat, maxzoom - 1);
                }
            }
        }
        private void listViewExt_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (editMode)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // BeginDrag is set first and blocks map mouse input. It becomes SetKoordinate
                    // only for items whose fore color passes the check below; otherwise OnMouseUp
                    // or the list leave handler sees it.
                    editModeGU = enumEditModeGU.BeginDrag;
                    ListViewItem lvi = e.Item as ListViewItem;
                    if (lvi.ForeColor != SystemColors.ControlText)// ответственность программиста устанавливать по ForeColor = GrayText - объект не установлен
                    {
                        selectedGU = lvi.Tag as GuardUnit;
                        this.Cursor = Cursors.Hand;
                        editModeGU = enumEditModeGU.SetKoordinate;
                    }
                }
            }
        }


        protected void ShowToolTip(string textToolTip)
        {
            if (toolTip1 != null)
            {
                // The text goes into the title, since InitializeComponent gives the control a
                // one-space tooltip text and Windows Forms does not show a tooltip with empty
                // text.
                toolTip1.ToolTipTitle = textToolTip;
                toolTip1.Active = true;
            }
        }
        protected void HideToolTip()
        {
            if (toolTip1 != null) toolTip1.Active = false;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MapsUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "MapsUC";
            this.Size = new System.Drawing.Size(540, 445);
            this.toolTip1.SetToolTip(this, " ");

            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Alpha of the faded palette, set to 50 before each rebuild of secondaryColors.
        /// </summary>
        private int alfa;

        /// <summary>
        /// Тригер удаления GuardUnit с карты
        /// </summary>
        public event DelegatOfDeleting Deleting
        {
            // Raised from OnKeyDown before a Delete removes a unit from the map; any handler
            // setting Cansel to true keeps the unit.
            add { deletingHandler += value; }
            remove { deletingHandler -= value; }
        }
        /// <summary>
        /// Тригер для события когда выбрается новый GU
        /// </summary>
        public event DelegatOfChangeSelectedGU ChangeSelectedGU
        {
            // Raised by the SelectedGU setter after frames are recoloured, not when list selection
            // writes the field directly.
            add { changeSelectedGUHandler += value; }
            remove { changeSelectedGUHandler -= value; }
        }
        /// <summary>
        /// Тригер для события когда нажималась кнопка мыши по GU
        /// </summary>
        public event DelegatOfMouseClickUnit MouseClickUnit
        {
            // Raised from OnMouseClick for each drawn unit under the pointer, for any mouse
            // button.
            add { mouseClickUnitHandler += value; }
            remove { mouseClickUnitHandler -= value; }
        }
        /// <summary>
        /// Тригер для события когда делался двойной клик по GU
        /// </summary>
        public event DelegatOfMouseDoubleClickUnit MouseDoubleClickUnit
        {
            // Raised for the first unit under the pointer in drawGU order; the map then repaints.
            add { mouseDoubleClickUnitHandler += value; }
            remove { mouseDoubleClickUnitHandler -= value; }
        }
        /// <summary>
        /// Тригер для события когда уданяется объекти из списка ListView, который отображается вместе с картой
        /// </summary>
        public event DelegatOfRemoveUnit RemoveUnit
        {
            // Raised after the unit has left the list, the map and all internal lists.
            add { removeUnitHandler += value; }
            remove { removeUnitHandler -= value; }
        }
        /// <summary>
        ///Тригер для события когда очищается список ListView, который отображается вместе с картой 
        /// </summary>
        public event DelegatOfClearUnits ClearUnits
        {
            // Raised after every unit, the selection, the track and the list items are cleared.
            add { clearUnitsHandler += value; }
            remove { clearUnitsHandler -= value; }
        }
        /// <summary>
        /// Тригер для события когда добавляется объект в список ListView, который отображается вместе с картой
        /// </summary>
        public event DelegatOfAddUnit AddUnit
        {
            // Raised after AddGU, also when the unit was merged into a stored one with the same
            // id.
            add { addUnitHandler += value; }
            remove { addUnitHandler -= value; }
        }

        /// <summary>
        /// Backing delegates for the events above; each is checked for null before it is invoked.
        /// </summary>
        private DelegatOfDeleting deletingHandler;
        private DelegatOfChangeSelectedGU changeSelectedGUHandler;
        private DelegatOfMouseClickUnit mouseClickUnitHandler;
        private DelegatOfMouseDoubleClickUnit mouseDoubleClickUnitHandler;
        private DelegatOfRemoveUnit removeUnitHandler;
        private DelegatOfClearUnits clearUnitsHandler;
        private DelegatOfAddUnit addUnitHandler;
    }
}
