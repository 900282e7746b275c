namespace SettingPribors
{
    partial class WriteSoft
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbPort = new System.Windows.Forms.Label();
            this.lbFile = new System.Windows.Forms.Label();
            this.tbFile = new System.Windows.Forms.TextBox();
            this.btFile = new System.Windows.Forms.Button();
            this.btWrite = new System.Windows.Forms.Button();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.btClose = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // lbPort
            // 
            this.lbPort.Location = new System.Drawing.Point(12, 9);
            this.lbPort.Name = "lbPort";
            this.lbPort.Size = new System.Drawing.Size(460, 20);
            this.lbPort.TabIndex = 0;
            this.lbPort.Text = "Порт прибора:";
            // 
            // lbFile
            // 
            this.lbFile.Location = new System.Drawing.Point(12, 35);
            this.lbFile.Name = "lbFile";
            this.lbFile.Size = new System.Drawing.Size(460, 18);
            this.lbFile.TabIndex = 1;
            this.lbFile.Text = "Файл прошивки:";
            // 
            // tbFile
            // 
            this.tbFile.Location = new System.Drawing.Point(12, 56);
            this.tbFile.Name = "tbFile";
            this.tbFile.ReadOnly = true;
            this.tbFile.Size = new System.Drawing.Size(370, 20);
            this.tbFile.TabIndex = 2;
            // 
            // btFile
            // 
            this.btFile.Location = new System.Drawing.Point(388, 54);
            this.btFile.Name = "btFile";
            this.btFile.Size = new System.Drawing.Size(84, 24);
            this.btFile.TabIndex = 3;
            this.btFile.Text = "Обзор...";
            this.btFile.UseVisualStyleBackColor = true;
            this.btFile.Click += new System.EventHandler(this.btFile_Click);
            // 
            // btWrite
            // 
            this.btWrite.Enabled = false;
            this.btWrite.Location = new System.Drawing.Point(12, 86);
            this.btWrite.Name = "btWrite";
            this.btWrite.Size = new System.Drawing.Size(460, 28);
            this.btWrite.TabIndex = 4;
            this.btWrite.Text = "Записать прошивку в прибор";
            this.btWrite.UseVisualStyleBackColor = true;
            this.btWrite.Click += new System.EventHandler(this.btWrite_Click);
            // 
            // tbLog
            // 
            this.tbLog.Location = new System.Drawing.Point(12, 122);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLog.Size = new System.Drawing.Size(460, 160);
            this.tbLog.TabIndex = 5;
            // 
            // btClose
            // 
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(367, 290);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(105, 28);
            this.btClose.TabIndex = 6;
            this.btClose.Text = "Закрыть";
            this.btClose.UseVisualStyleBackColor = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Все файлы (*.*)|*.*";
            this.openFileDialog1.Title = "Файл прошивки";
            // 
            // WriteSoft
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(484, 330);
            this.ControlBox = false;
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.tbLog);
            this.Controls.Add(this.btWrite);
            this.Controls.Add(this.btFile);
            this.Controls.Add(this.tbFile);
            this.Controls.Add(this.lbFile);
            this.Controls.Add(this.lbPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WriteSoft";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Обновление прошивки прибора";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbPort;
        private System.Windows.Forms.Label lbFile;
        private System.Windows.Forms.TextBox tbFile;
        private System.Windows.Forms.Button btFile;
        private System.Windows.Forms.Button btWrite;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
