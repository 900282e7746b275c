/*
 * Drives MapsUC directly and checks four things: the conversion between degrees and world pixels,
 * the centring of the view, the unit collection ListGU with its events and its ListView copy, and
 * the order of that list. Units are built by Unit, which places each id at its own longitude, and
 * the list order is read back through Numbers. Reflect reaches private fields such as
 * topLeftCorner and drawGU, so the tests see the state the control draws from. It also calls
 * protected handlers such as OnMouseUp, so input arrives as it would from a user. Each test builds
 * its own control and disposes of it at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixtario.Controls;
using Ixtario.Monitoring;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The map of guarded units (MapsUC over Maps): coordinates, the unit set and its list.
    /// </summary>
    public class MapsTests
    {
        /// <summary>
        /// Builds a unit in the given states, existing and with a normal connection. The id fills
        /// the first two constructor numbers, and the tooltip is what edit mode sorts by.
        /// </summary>
        static GuardUnit Unit(int id, string toolTip, enumStatusAction action, enumStatusExpression expression, enumStatusDevice device, enumStatusProcessing processing)
        {
            GuardUnit gu = new GuardUnit(new GuardedObject(id, id, "", 0, (int)enumStatusExist.Exist, (int)action, (int)expression,
                (int)device, (int)enumStatusConnect.Normal, (int)enumStatusTechnologists.None, false, toolTip, (int)processing));
            // Longitude grows by a thousandth of a degree per id, so id 2 lands at 37.602, 55.75.
            // A test that needs an unplaced unit resets this to PointF.Empty afterwards.
            gu.GeographCoordinat = new PointF(37.6f + id / 1000f, 55.75f);
            return gu;
        }

        /// <summary>
        /// Returns the text of the third column of every row, in display order. The tests expect
        /// four-digit numbers there, such as "0009" for id 9.
        /// </summary>
        static string[] Numbers(ListView lv)
        {
            List<string> l = new List<string>();
            foreach (ListViewItem i in lv.Items) l.Add(i.SubItems[2].Text);
            return l.ToArray();
        }

        [Fact]
        public void GeographicAndPixelCoordinatesConvertBothWays()
        {
            MapsUC map = new MapsUC();
            // At zoom 10 the world is 256 << 10 pixels wide. Longitude 0, latitude 0 therefore
            // lies at its middle, 128 << 10 = 131072 on both axes.
            Assert.Equal(new Point(128 << 10, 128 << 10), map.PixelCoordinats(new PointF(0, 0), 10));
            // Tries a low, a middle and a high zoom. At each zoom it uses one point east and north
            // and one point west and south.
            foreach (int zoom in new int[] { 1, 10, 16 })
                foreach (PointF geo in new PointF[] { new PointF(37.618f, 55.753f), new PointF(-120.5f, -33.9f) })
                {
                    Point px = map.PixelCoordinats(geo, zoom);
                    PointF back = map.GeographicCoordinats(px, zoom);
                    // Converting back and then forward again must land on the same pixel, so the
                    // round trip is stable even though pixels are whole numbers.
                    Assert.Equal(px, map.PixelCoordinats(back, zoom));
                    // не дальше пикселя: 360° на ширину мира
                    Assert.InRange((double)Math.Abs(back.X - geo.X), 0.0, 360.0 / (256 << zoom));
                    // One pixel spans 360 / (256 << zoom) degrees of longitude, about 0.70 at zoom
                    // 1 and about 0.0000215 at zoom 16. The same bound is applied to latitude.
                    Assert.InRange((double)Math.Abs(back.Y - geo.Y), 0.0, 360.0 / (256 << zoom));
                }
            // север выше (меньше Y), восток правее
            Point moscow = map.PixelCoordinats(new PointF(37.618f, 55.753f), 15);
            // At the same zoom, a larger latitude must give a smaller Y and a larger longitude a
            // larger X.
            Assert.True(map.PixelCoordinats(new PointF(37.618f, 55.8f), 15).Y < moscow.Y);
            Assert.True(map.PixelCoordinats(new PointF(37.7f, 55.753f), 15).X > moscow.X);

            // центр карты в заданной точке
            map.SetCentr(new PointF(37.618f, 55.753f), 15);
            // SetCentr stores the view as topLeftCorner. The centre is that corner plus half the
            // control's size, and it must equal the pixel of the point that was passed in.
            Point tl = Reflect.Get<Point>(map, "topLeftCorner");
            Assert.Equal(15, map.Zoom);
            Assert.Equal(moscow, new Point(tl.X + map.Width / 2, tl.Y + map.Height / 2));
            map.Dispose();
        }

        [Fact]
        public void UnitsAreAddedUpdatedByIdAndRemovedThroughListGU()
        {
            MapsUC map = new MapsUC();
            ListView lv = new ListView();
            // ListViewGU is set before any unit is added, so every Add and Remove on ListGU is
            // copied into lv, as the row counts below check.
            map.ListViewGU = lv;
            // With InBadOrder, the update below expects a unit that turns bad to be selected and
            // centred on.
            map.MoveOnAlarm = enumMoveOnAlarm.InBadOrder;
            List<GuardUnit> added = new List<GuardUnit>(), removed = new List<GuardUnit>();
            int selectedChanges = 0;
            map.AddUnit += delegate (GuardUnit gu) { added.Add(gu); };
            map.RemoveUnit += delegate (GuardUnit gu) { removed.Add(gu); };
            map.ChangeSelectedGU += delegate (object s) { selectedChanges++; };
            // Fills lv once with the All filter while ListGU is still empty. Later rows arrive
            // through ListGU alone.
            map.ListGUToListView(enumFiltrGU.All);

            GuardUnit shop = Unit(1, "Магазин", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusProcessing.None);
            GuardUnit bank = Unit(2, "Банк", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusProcessing.None);
            map.ListGU.Add(shop);
            map.ListGU.Add(bank);
            // AddUnit fires once per new unit, in the order they were added.
            Assert.Equal(new GuardUnit[] { shop, bank }, added.ToArray());
            Assert.Equal(2, map.ListGU.Count);
            Assert.Equal(2, lv.Items.Count);

            // та же IDObj: состояние переходит в объект карты, неисправность выбирает его и ставит в центр
            map.SetCentr(new PointF(0, 0), 15);
            // Carries the same id 2 as bank, but with a device alarm.
            GuardUnit update = Unit(2, "Банк", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Alarm, enumStatusProcessing.None);
            // A unit whose IDObj is already listed is not stored. Its states are copied into the
            // existing object, so the count stays 2, bank keeps index 1, becomes the selected unit
            // and is moved to the centre.
            map.ListGU.Add(update);
            Assert.Equal(2, map.ListGU.Count);
            Assert.Same(bank, map.ListGU[1]);
            Assert.Equal(enumStatusDevice.Alarm, bank.StDevice);
            Assert.Same(bank, map.SelectedGU);
            // The update causes exactly one ChangeSelectedGU.
            Assert.Equal(1, selectedChanges);
            Point tl = Reflect.Get<Point>(map, "topLeftCorner");
            // The centre is compared at zoom 15, the zoom set by SetCentr just before the update.
            Assert.Equal(map.PixelCoordinats(bank.GeographCoordinat, 15), new Point(tl.X + map.Width / 2, tl.Y + map.Height / 2));

            // Removing the selected unit fires RemoveUnit and drops its row. Shop stays at index
            // 0, and the selection is cleared, which counts as the second ChangeSelectedGU.
            map.ListGU.Remove(bank);
            Assert.Equal(new GuardUnit[] { bank }, removed.ToArray());
            Assert.Same(shop, map.ListGU[0]);
            Assert.Equal(1, map.ListGU.Count);
            Assert.Equal(1, lv.Items.Count);
            Assert.Null(map.SelectedGU);
            Assert.Equal(2, selectedChanges);
            map.Dispose();
        }

        [Fact]
        public void TheListPutsAlarmsFirstAndSortsByTooltipInEditMode()
        {
            MapsUC map = new MapsUC();
            ListView lv = new ListView();
            // список сортируется на экране, как у хозяина
            Form form = new Form();
            // The map and the list are placed on a shown form, so the ListView is on screen, as in
            // the host, before its order is checked.
            form.Controls.Add(map);
            form.Controls.Add(lv);
            form.Show();
            map.ListViewGU = lv;
            GuardUnits lg = map.ListGU;
            lg.Add(Unit(7, "Аптека", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusProcessing.None));
            lg.Add(Unit(3, "Склад", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Alarm, enumStatusProcessing.None));
            lg.Add(Unit(5, "Банк", enumStatusAction.OnDuty, enumStatusExpression.Alarm, enumStatusDevice.Normal, enumStatusProcessing.None));
            lg.Add(Unit(9, "Гараж", enumStatusAction.OnDuty, enumStatusExpression.Alarm, enumStatusDevice.Normal, enumStatusProcessing.START_PROCESSING));
            lg.Add(Unit(2, "Школа", enumStatusAction.OffDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusProcessing.None));
            lg.Add(Unit(4, "Офис", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusProcessing.None));
            // With these states, the order is processing (9), alarm (5), device fault (3) and off
            // duty (2), then on duty with 4 ahead of 7 by number.
            map.ListGUToListView(enumFiltrGU.All);
            // обработка, тревога, неисправность, снят с охраны, под охраной; равные - по номеру
            Assert.Equal(new string[] { "0009", "0005", "0003", "0002", "0004", "0007" }, Numbers(lv));

            // тревога у объекта 4 переносит его вверх
            lg.Add(Unit(4, "Офис", enumStatusAction.OnDuty, enumStatusExpression.Alarm, enumStatusDevice.Normal, enumStatusProcessing.None));
            // Re-adding id 4 with an alarm updates the existing unit and re-sorts at once, without
            // another ListGUToListView. Unit 4 now sits among the alarms ahead of 5 by number,
            // while 9 stays first because processing ranks above an alarm.
            Assert.Equal(new string[] { "0009", "0004", "0005", "0003", "0002", "0007" }, Numbers(lv));

            // Edit mode drops the state order and sorts by tooltip alphabetically: Аптека 7, Банк
            // 5, Гараж 9, Офис 4, Склад 3, Школа 2.
            map.EditMode = true;
            Assert.Equal(new string[] { "0007", "0005", "0009", "0004", "0003", "0002" }, Numbers(lv));
            // Disposing of the form also disposes of the map and the list placed on it.
            form.Dispose();
        }

        [Fact]
        public void InEditModeAUnitIsPlacedFromTheListAndTakenOffWithTheAnswer()
        {
            MapsUC map = new MapsUC();
            ListView lv = new ListView();
            // как у хозяина: неустановленный объект в списке серый (GrayText), установленный - ControlText
            lv.ForeColor = SystemColors.ControlText;
            // The list's ForeColor is set before binding, as the host does.
            map.ListViewGU = lv;
            map.SetCentr(new PointF(37.618f, 55.753f), 15);
            GuardUnit cafe = Unit(8, "Кафе", enumStatusAction.OnDuty, enumStatusExpression.None, enumStatusDevice.Normal, enumStatusProcessing.None);
            // PointF.Empty marks the unit as not yet placed on the map.
            cafe.GeographCoordinat = PointF.Empty;
            map.ListGU.Add(cafe);
            map.EditMode = true;
            // drawGU is the list the map draws from, and in edit mode an unplaced unit is left out
            // of it.
            List<GuardUnit> drawn = Reflect.Get<List<GuardUnit>>(map, "drawGU");
            Assert.DoesNotContain(cafe, drawn);

            // перетаскивание строки списка и отпускание над картой
            Reflect.Call(lv, "OnItemDrag", new ItemDragEventArgs(MouseButtons.Left, cafe.LVItem));
            // A left-button release at (200, 150) after dragging the row places the dragged unit
            // there. Its coordinate becomes the geographic point of topLeftCorner plus that offset
            // at zoom 15, and it joins drawGU.
            Reflect.Call(map, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 200, 150, 0));
            Point tl = Reflect.Get<Point>(map, "topLeftCorner");
            Assert.Equal(map.GeographicCoordinats(new Point(tl.X + 200, tl.Y + 150), 15), cafe.GeographCoordinat);
            Assert.Contains(cafe, drawn);

            // Delete у выбранного объекта: хозяин отвечает через Deleting
            bool cancel = true;
            // The handler checks that it is asked about unit 8 and answers through the ref flag.
            // True keeps the unit, and false lets the deletion go ahead.
            map.Deleting += delegate (object s, ref bool c, GuardUnit gu) { Assert.Equal(8, gu.IDObj); c = cancel; };
            map.SelectedGU = cafe;
            // With cancel set to true, the Delete key leaves the unit drawn.
            Reflect.Call(map, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Contains(cafe, drawn);
            cancel = false;
            // With cancel set to false, the unit leaves drawGU and its coordinate becomes empty
            // again. The selection is also cleared.
            Reflect.Call(map, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.DoesNotContain(cafe, drawn);
            Assert.True(cafe.GeographCoordinat.IsEmpty);
            Assert.Null(map.SelectedGU);
            map.Dispose();
        }
    }
}
