/*
 * Keeps the form's commands enabled or disabled to match the connection state and the progress of
 * a queued read or write. isConnE gates the commands on the isConn flag, but only while connIntegr
 * is set and verDB is nonzero; otherwise it switches most of them off. percentE shows a percentage
 * computed from the remaining queue or the radio device counter, and it locks the menus, toolbar
 * and tabs while a run is under way. Once the queue is empty, percentE hides the bar, clears
 * countCMDforPercent and restores the commands using the same database and tab-visibility tests as
 * isConnE.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;

namespace SettingPribors {
    public partial class Form1 : Form {
        /// <summary>
        /// isConn drives the tab control, the read command and the archive toolbar button directly,
        /// and the settings-dependent commands only together with vTabControl2 being visible.
        /// </summary>
        private void isConnE(bool isConn) {
            if (connIntegr != null && verDB != 0) {
                if (this.vTabControl2.Enabled != isConn) {
                    this.vTabControl2.Enabled = isConn;
                }
                if (toolStripButton1.Enabled != isConn) {
                    toolStripButton1.Enabled = isConn;
                }
                if (записатьВПриборToolStripMenuItem.Enabled != isConn) {
                    записатьВПриборToolStripMenuItem.Enabled = isConn;
                }
                if (toolStripButton2.Enabled != isConn) {
                    toolStripButton2.Enabled = isConn;
                }
                // Printing, export, saving to the archive, writing to the device and the
                // configuration menu need loaded settings, so they also require the settings tabs
                // to be visible.
                if (this.vTabControl2.Visible && isConn) {
                    toolStripButton6.Enabled = true;
                    печатьКарточкиToolStripMenuItem.Enabled = true;
                    ExportToFileToolStripMenuItem.Enabled = true;
                    сохранитьВАрхивToolStripMenuItem.Enabled = true;
                    toolStripButton7.Enabled = true;
                    записатьВПриборToolStripMenuItem1.Enabled = true;
                    toolStripButton4.Enabled = true;
                    конфигурацияToolStripMenuItem.Enabled = true;
                } else {
                    toolStripButton6.Enabled = false;
                    печатьКарточкиToolStripMenuItem.Enabled = false;
                    ExportToFileToolStripMenuItem.Enabled = false;
                    сохранитьВАрхивToolStripMenuItem.Enabled = false;
                    toolStripButton7.Enabled = false;
                    записатьВПриборToolStripMenuItem1.Enabled = false;
                    toolStripButton4.Enabled = false;
                    конфигурацияToolStripMenuItem.Enabled = false;
                }
                // Loading from the archive and the service menu follow isConn alone, whether or
                // not the tabs are visible.
                загрузитьИзАрхиваToolStripMenuItem.Enabled = isConn;
                toolStripButton2.Enabled = isConn;
                сервисToolStripMenuItem.Enabled = isConn;
            } else {
                // Without connIntegr or with verDB at zero, these commands are turned off whatever
                // isConn says, while vTabControl2 and toolStripButton1 keep their current state.
                toolStripButton6.Enabled = false;
                печатьКарточкиToolStripMenuItem.Enabled = false;
                ExportToFileToolStripMenuItem.Enabled = false;
                сохранитьВАрхивToolStripMenuItem.Enabled = false;
                toolStripButton7.Enabled = false;
                записатьВПриборToolStripMenuItem.Enabled = false;
                записатьВПриборToolStripMenuItem1.Enabled = false;
                toolStripButton4.Enabled = false;
                загрузитьИзАрхиваToolStripMenuItem.Enabled = false;
                toolStripButton2.Enabled = false;
                конфигурацияToolStripMenuItem.Enabled = false;
                сервисToolStripMenuItem.Enabled = false;
            }
            // This stores the isConnect field, not the isConn parameter, after the controls have
            // been updated.
            isConnectOld = isConnect;
        }

        private void percentE() {
            // A nonzero countCMDforPercent marks a run in progress, and this test also keeps the
            // division below from dividing by zero.
            if (countCMDforPercent != 0) {
                // A nonzero waitNumberDevice switches the display from main settings to radio
                // device polling, which is counted out of 32.
                if (waitNumberDevice == 0) {
                    // The multiplication happens before the integer division; with 40 commands and
                    // 30 still queued, 3000 / 40 = 75 and the bar shows 25.
                    infoProgressBar.Value = 100 - queue.Count * 100 / countCMDforPercent;
                    // Any value of buttonRW other than "read" is labelled as writing.
                    labelInfo.Text = (buttonRW == "read" ? "Чтение" : "Запись") + " основных настроек " + infoProgressBar.Value + "%";
                } else {
                    // For example, waitNumberDevice 8 gives 800 / 32 = 25 percent.
                    infoProgressBar.Value = waitNumberDevice * 100 / 32;
                    labelInfo.Text = "Чтение радиоустройств " + infoProgressBar.Value + "%";
                }
                infoProgressBar.Visible = true;
                // The toolbar, tabs, menus and database selection stay locked until the queue
                // drains.
                if (toolStrip2.Enabled) {
                    toolStrip2.Enabled = false;
                }
                if (this.vTabControl2.Enabled) {
                    this.vTabControl2.Enabled = false;
                }
                сервисToolStripMenuItem.Enabled = false;
                конфигурацияToolStripMenuItem.Enabled = false;
                tsmSelectDB.Enabled = false;
                записатьВПриборToolStripMenuItem.Enabled = false;
                загрузитьИзАрхиваToolStripMenuItem.Enabled = false;
                ExportToFileToolStripMenuItem.Enabled = false;
                печатьКарточкиToolStripMenuItem.Enabled = false;
                сохранитьВАрхивToolStripMenuItem.Enabled = false;
                записатьВПриборToolStripMenuItem1.Enabled = false;
            }
            // This test also runs when countCMDforPercent is zero, so any call with an empty queue
            // resets the bar and restores the controls. If both blocks run in one call, the
            // percentage set above is overwritten.
            if (queue.Count == 0) {
                if (!toolStrip2.Enabled) {
                    toolStrip2.Enabled = true;
                }
                infoProgressBar.Value = 0;
                infoProgressBar.Visible = false;
                labelInfo.Text = "";
                // After the reset, later calls skip the progress block until a new run sets
                // countCMDforPercent again.
                countCMDforPercent = 0;
                if (!this.vTabControl2.Enabled) {
                    this.vTabControl2.Enabled = true;
                }
                сервисToolStripMenuItem.Enabled = true;
                конфигурацияToolStripMenuItem.Enabled = true;
                tsmSelectDB.Enabled = true;
                // Archive and device commands come back only with a validated archive database.
                // toolStripButton2 is disabled without a connection but is not re-enabled here
                // when one exists.
                if (connIntegr != null && verDB != 0) {
                    записатьВПриборToolStripMenuItem.Enabled = true;
                    toolStripButton1.Enabled = true;
                    загрузитьИзАрхиваToolStripMenuItem.Enabled = true;
                    toolStrip2.Enabled = true;
                } else {
                    записатьВПриборToolStripMenuItem.Enabled = false;
                    toolStripButton1.Enabled = false;
                    загрузитьИзАрхиваToolStripMenuItem.Enabled = false;
                    toolStripButton2.Enabled = false;
                }
                // Settings-dependent commands return only while the settings tabs are shown and,
                // as in isConnE, a validated archive database is open.
                if (this.vTabControl2.Visible == true && connIntegr != null && verDB != 0) {
                    печатьКарточкиToolStripMenuItem.Enabled = true;
                    toolStripButton6.Enabled = true;
                    сохранитьВАрхивToolStripMenuItem.Enabled = true;
                    toolStripButton7.Enabled = true;
                    записатьВПриборToolStripMenuItem1.Enabled = true;
                    toolStripButton4.Enabled = true;
                    ExportToFileToolStripMenuItem.Enabled = true;
                } else {
                    печатьКарточкиToolStripMenuItem.Enabled = false;
                    toolStripButton6.Enabled = false;
                    сохранитьВАрхивToolStripMenuItem.Enabled = false;
                    toolStripButton7.Enabled = false;
                    записатьВПриборToolStripMenuItem1.Enabled = false;
                    toolStripButton4.Enabled = false;
                    ExportToFileToolStripMenuItem.Enabled = false;
                }
            }
        }
    }
}
