namespace SettingPribors
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.ToolStripMenuItem сервисToolStripMenuItem;
        private VIBlend.WinForms.Controls.vTabControl vTabControl2;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripMenuItem записатьВПриборToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem загрузитьИзАрхиваToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem записатьВПриборToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem сохранитьВАрхивToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem печатьКарточкиToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem конфигурацияToolStripMenuItem;
        private VIBlend.WinForms.Controls.vProgressBar infoProgressBar;
        private VIBlend.WinForms.Controls.vLabel labelInfo;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectDB;
        private System.Windows.Forms.ToolStripMenuItem ExportToFileToolStripMenuItem;
    }
}
