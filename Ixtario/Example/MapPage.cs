/*
 * Builds the Map tab as a standalone TabPage. A MapsUC fills the page, a ListView docked on the
 * right serves as the map's list, and a top panel holds the filter, an edit-mode checkbox, a state
 * combo with its button, and a selection label. The private constructor wires the controls and
 * seeds the map's ListGU with eight fixed objects and one mobile unit. It then centres the map and
 * selects filter 0, which runs the filter handler for the first time. From then on the map reports
 * to the page through ChangeSelectedGU and Deleting. The page drives the map through FiltrShow,
 * ListGUToListView, EditMode and updated GuardUnit records added to ListGU.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixtario.Controls;
using Ixtario.Monitoring;

namespace Ixtario.Example
{
    /// <summary>
    /// Страница "Карта" примера: карта охраняемых объектов MapsUC со списком ListViewGU
    /// и то, что делает программа-хозяин: объекты с координатами и состояниями, выбор,
    /// подтверждение удаления с карты, переход к тревоге, фильтр, смена состояния
    /// </summary>
    public class MapPage
    {
        private TabPage page;
        private MapsUC map;
        private ListView lvGU;
        private ComboBox cbFiltr;
        private CheckBox chEdit;
        private ComboBox cbState;
        private Button btState;
        private Label lbSelected;

        /// <summary>
        /// The item order has to match enumFiltrGU, because the filter handlers cast SelectedIndex
        /// straight to that enum.
        /// </summary>
        private static string[] namesFiltr = new string[] { "Все", "Начало обработки", "В обработке", "В тревоге", "Неисправные", "Нет связи", "Стационарные", "Подвижные" };
        /// <summary>
        /// btState_Click's switch relies on this order: indexes 0 to 6 are its cases.
        /// </summary>
        private static string[] namesState = new string[] { "Под охраной", "Снят с охраны", "Тревога", "Неисправность", "Нет связи", "Начата обработка", "В обработке" };

        /// <summary>
        /// Построить страницу "Карта"
        /// </summary>
        public static TabPage CreatePage()
        {
            // Only the page is handed out. The MapPage instance stays alive through the handlers
            // it subscribed on its own controls, since each delegate holds a reference to it.
            return new MapPage().page;
        }

        private MapPage()
        {
            page = new TabPage("Карта");

            map = new MapsUC();
            map.Dock = DockStyle.Fill;

            lvGU = new ListView();
            lvGU.Dock = DockStyle.Right;
            lvGU.Width = 260;
            // у установленного на карту объекта ForeColor списка (ControlText), у неустановленного - GrayText:
            // перетащить на карту можно только неустановленный
            lvGU.ForeColor = SystemColors.ControlText;

            // FlowLayoutPanel lays the top controls out left to right in the order of the AddRange
            // call below.
            FlowLayoutPanel pnTop = new FlowLayoutPanel();
            pnTop.Dock = DockStyle.Top;
            pnTop.Height = 32;

            Label lbFiltr = new Label();
            lbFiltr.Text = "Фильтр:";
            lbFiltr.AutoSize = true;
            lbFiltr.Margin = new Padding(3, 8, 0, 0);
            cbFiltr = new ComboBox();
            cbFiltr.DropDownStyle = ComboBoxStyle.DropDownList;
            cbFiltr.Width = 140;
            cbFiltr.Items.AddRange(namesFiltr);

            chEdit = new CheckBox();
            chEdit.Text = "Режим редактирования";
            chEdit.AutoSize = true;
            chEdit.Margin = new Padding(12, 6, 0, 0);

            cbState = new ComboBox();
            cbState.DropDownStyle = ComboBoxStyle.DropDownList;
            cbState.Width = 140;
            cbState.Margin = new Padding(12, 3, 3, 3);
            cbState.Items.AddRange(namesState);
            // Preselecting the first state keeps SelectedIndex from ever being -1 when the button
            // is pressed, because a DropDownList cannot be cleared by the user.
            cbState.SelectedIndex = 0;
            btState = new Button();
            btState.Text = "Установить состояние";
            btState.AutoSize = true;

            lbSelected = new Label();
            lbSelected.AutoSize = true;
            lbSelected.Margin = new Padding(12, 8, 0, 0);
            lbSelected.Text = "Объект не выбран";

            pnTop.Controls.AddRange(new Control[] { lbFiltr, cbFiltr, chEdit, cbState, btState, lbSelected });
            // The add order matters for docking. WinForms docks from the end of the Controls
            // collection, so pnTop takes the top strip first, the list takes the right edge below
            // it, and the Fill map gets what remains.
            page.Controls.Add(map);
            page.Controls.Add(lvGU);
            page.Controls.Add(pnTop);

            // Gives the map the ListView it works with; the ItemDrag handler below is attached to
            // the same list.
            map.ListViewGU = lvGU;
            // карта переходит к объекту, у которого начались неисправность, потеря связи или обработка
            map.MoveOnAlarm = enumMoveOnAlarm.InAlarm | enumMoveOnAlarm.InBadOrder | enumMoveOnAlarm.WhenConnectionIsBroken | enumMoveOnAlarm.InProcessing;
            // The map calls back with only the source; both handlers read the rest from the map or
            // from the arguments.
            map.ChangeSelectedGU += new MapsUC.DelegatOfChangeSelectedGU(map_ChangeSelectedGU);
            map.Deleting += new MapsUC.DelegatOfDeleting(map_Deleting);
            lvGU.ItemDrag += new ItemDragEventHandler(lvGU_ItemDrag);
            cbFiltr.SelectedIndexChanged += new EventHandler(cbFiltr_SelectedIndexChanged);
            chEdit.CheckedChanged += new EventHandler(chEdit_CheckedChanged);
            btState.Click += new EventHandler(btState_Click);

            // Units go into the map's own collection, so the map sees them directly and no
            // separate copy is kept here.
            GuardUnits lg = map.ListGU;
            // Each call gives an id, a number, a short label, a tooltip, four state values, a
            // processing state and a longitude/latitude pair with longitude as X.
            lg.Add(NewUnit(1, 101, "Маг", "Магазин «Продукты»", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusConnect.Normal, enumStatusProcessing.None, new PointF(37.610f, 55.755f)));
            lg.Add(NewUnit(2, 102, "Апт", "Аптека", enumStatusAction.OffDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusConnect.Normal, enumStatusProcessing.None, new PointF(37.620f, 55.757f)));
            lg.Add(NewUnit(3, 103, "Банк", "Банк", enumStatusAction.OnDuty, enumStatusExpression.Alarm, enumStatusDevice.Normal, enumStatusConnect.Normal, enumStatusProcessing.None, new PointF(37.630f, 55.753f)));
            lg.Add(NewUnit(4, 104, "Скл", "Склад", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Alarm, enumStatusConnect.Normal, enumStatusProcessing.None, new PointF(37.615f, 55.749f)));
            lg.Add(NewUnit(5, 105, "Офис", "Офис", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusConnect.Alarm, enumStatusProcessing.None, new PointF(37.625f, 55.7485f)));
            lg.Add(NewUnit(6, 106, "Шк", "Школа", enumStatusAction.HalfDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusConnect.Normal, enumStatusProcessing.None, new PointF(37.622f, 55.752f)));
            lg.Add(NewUnit(7, 107, "Гар", "Гараж", enumStatusAction.OnDuty, enumStatusExpression.Alarm, enumStatusDevice.Normal, enumStatusConnect.Normal, enumStatusProcessing.START_PROCESSING, new PointF(37.606f, 55.751f)));
            // не установлен на карту: в режиме редактирования перетаскивается из списка
            lg.Add(NewUnit(8, 108, "Кафе", "Кафе", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusConnect.Normal, enumStatusProcessing.None, PointF.Empty));
            // подвижный объект рисуется машиной
            GuardUnit car = new GuardUnit(9, 901, "Группа задержания");
            // Built directly rather than through NewUnit and filled state by state. StExpression
            // and StProcessing are left at whatever the GuardUnit constructor sets.
            car.StExist = enumStatusExist.Exist;
            car.StAction = enumStatusAction.OnDuty;
            car.StDevice = enumStatusDevice.Normal;
            car.StConnect = enumStatusConnect.Normal;
            car.GeographCoordinat = new PointF(37.6315f, 55.7575f);
            lg.Add(car);

            // The centre uses the same X-then-Y order as GeographCoordinat.
            map.SetCentr(new PointF(37.618f, 55.753f), 15);
            // Setting index 0 raises SelectedIndexChanged, which applies the first filter and
            // fills the list for the first time. It comes after every unit has been added, so the
            // list includes all of them.
            cbFiltr.SelectedIndex = 0;
        }

        /// <summary>
        /// Wraps a GuardedObject built from the arguments in a GuardUnit. Every unit is created as
        /// Exist with technologists None, and the enum arguments are passed as ints in the order
        /// GuardedObject takes them. The geographic coordinate is set afterwards; PointF.Empty is
        /// what the unplaced unit above receives.
        /// </summary>
        private static GuardUnit NewUnit(int id, int num, string text, string toolTip, enumStatusAction action, enumStatusExpression expression,
            enumStatusDevice device, enumStatusConnect connect, enumStatusProcessing processing, PointF gc)
        {
            GuardUnit gu = new GuardUnit(new GuardedObject(id, num, text, 0, (int)enumStatusExist.Exist, (int)action, (int)expression,
                (int)device, (int)connect, (int)enumStatusTechnologists.None, false, toolTip, (int)processing));
            gu.GeographCoordinat = gc;
            return gu;
        }

        private void map_ChangeSelectedGU(object source)
        {
            // The event carries no unit, so the current selection is read back from the map. A
            // null result means nothing is selected.
            GuardUnit gu = map.SelectedGU;
            if (gu == null)
                lbSelected.Text = "Объект не выбран";
            else
                lbSelected.Text = "Выбран: № " + gu.NumObj + " " + gu.ToolTipText;
        }

        private void map_Deleting(object source, ref bool Cansel, GuardUnit gu)
        {
            // Only an explicit Yes lets the removal go ahead; any other result sets Cansel through
            // the ref parameter.
            if (MessageBox.Show("Убрать с карты объект № " + gu.NumObj + " " + gu.ToolTipText + "?", "Карта",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                Cansel = true;
        }

        private void lvGU_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Под Windows список после начала перетаскивания отпускает мышь, и карта получает движение
            // и отпускание кнопки; Mono держит мышь у списка до отпускания - отпустить ее
            lvGU.Capture = true;
            lvGU.Capture = false;
        }

        private void cbFiltr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast relies on namesFiltr having the same order as enumFiltrGU, so item 0 maps
            // to the enum's value 0, and so on.
            enumFiltrGU f = (enumFiltrGU)cbFiltr.SelectedIndex;
            ValueFiltr vf = new ValueFiltr();
            vf.idCentralMonitoring = -1;
            vf.filtr = f;
            // The filter is applied twice: once to what the map shows, through FiltrShow, and once
            // to the list, through ListGUToListView.
            map.FiltrShow = vf;
            map.ListGUToListView(f);
        }

        private void chEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Switching the mode on only changes EditMode. Switching it off also refills the list,
            // as noted below.
            map.EditMode = chEdit.Checked;
            // после режима редактирования список заполняется заново по фильтру
            if (!chEdit.Checked) map.ListGUToListView((enumFiltrGU)cbFiltr.SelectedIndex);
        }

        private void btState_Click(object sender, EventArgs e)
        {
            GuardUnit gu = map.SelectedGU;
            // Without a selected object the button does nothing.
            if (gu == null) return;
            // новое состояние приходит как запись объекта с тем же IDObj: карта обновляет свой объект
            GuardUnit upd = new GuardUnit(gu.IDObj, gu.NumObj);
            // Copies every field of the selected unit first. The switch then overrides only the
            // states it names, and the rest of the record stays as it was.
            GuardUnit.CopyGuardUnit(gu, upd);
            switch (cbState.SelectedIndex)
            {
                // Putting an object on duty or taking it off duty also resets the expression,
                // device, connection and processing states, giving a record with no alarms.
                case 0:
                case 1:
                    upd.StAction = cbState.SelectedIndex == 0 ? enumStatusAction.OnDuty : enumStatusAction.OffDuty;
                    upd.StExpression = enumStatusExpression.None;
                    upd.StDevice = enumStatusDevice.Normal;
                    upd.StConnect = enumStatusConnect.Normal;
                    upd.StProcessing = enumStatusProcessing.None;
                    break;
                // Each alarm case changes one state and keeps the rest from the selected unit.
                // States set by earlier presses therefore stay, as long as the map has applied
                // them to its object.
                case 2:
                    upd.StExpression = enumStatusExpression.Alarm;
                    break;
                case 3:
                    upd.StDevice = enumStatusDevice.Alarm;
                    break;
                case 4:
                    upd.StConnect = enumStatusConnect.Alarm;
                    break;
                case 5:
                    upd.StProcessing = enumStatusProcessing.START_PROCESSING;
                    break;
                case 6:
                    upd.StProcessing = enumStatusProcessing.PROCESSING;
                    break;
            }
            // The update is delivered by adding a record whose IDObj the map already holds, as the
            // note above describes; nothing else in this class changes the map's object.
            map.ListGU.Add(upd);
        }
    }
}
