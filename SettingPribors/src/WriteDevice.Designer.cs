namespace SettingPribors
{
    partial class WriteDevice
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
            this.lbTypeDevice = new System.Windows.Forms.Label();
            this.cbTypeDevice = new System.Windows.Forms.ComboBox();
            this.lbZone = new System.Windows.Forms.Label();
            this.cbZone = new System.Windows.Forms.ComboBox();
            this.btStart = new System.Windows.Forms.Button();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.btExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbTypeDevice
            // 
            this.lbTypeDevice.Location = new System.Drawing.Point(12, 15);
            this.lbTypeDevice.Name = "lbTypeDevice";
            this.lbTypeDevice.Size = new System.Drawing.Size(100, 20);
            this.lbTypeDevice.TabIndex = 0;
            this.lbTypeDevice.Text = "Тип устройства:";
            // 
            // cbTypeDevice
            // 
            this.cbTypeDevice.DisplayMember = "_nameDevice";
            this.cbTypeDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypeDevice.Location = new System.Drawing.Point(115, 12);
            this.cbTypeDevice.Name = "cbTypeDevice";
            this.cbTypeDevice.Size = new System.Drawing.Size(220, 21);
            this.cbTypeDevice.TabIndex = 1;
            // 
            // lbZone
            // 
            this.lbZone.Location = new System.Drawing.Point(12, 45);
            this.lbZone.Name = "lbZone";
            this.lbZone.Size = new System.Drawing.Size(100, 20);
            this.lbZone.TabIndex = 2;
            this.lbZone.Text = "Зона:";
            // 
            // cbZone
            // 
            this.cbZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbZone.Location = new System.Drawing.Point(115, 42);
            this.cbZone.Name = "cbZone";
            this.cbZone.Size = new System.Drawing.Size(220, 21);
            this.cbZone.TabIndex = 3;
            // 
            // btStart
            // 
            this.btStart.Location = new System.Drawing.Point(347, 12);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(125, 51);
            this.btStart.TabIndex = 4;
            this.btStart.Text = "Старт";
            this.btStart.UseVisualStyleBackColor = true;
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // rtbLog
            // 
            this.rtbLog.Location = new System.Drawing.Point(12, 75);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.Size = new System.Drawing.Size(460, 200);
            this.rtbLog.TabIndex = 5;
            this.rtbLog.Text = "";
            // 
            // btExit
            // 
            this.btExit.Location = new System.Drawing.Point(347, 285);
            this.btExit.Name = "btExit";
            this.btExit.Size = new System.Drawing.Size(125, 28);
            this.btExit.TabIndex = 6;
            this.btExit.Text = "Выход";
            this.btExit.UseVisualStyleBackColor = true;
            this.btExit.Click += new System.EventHandler(this.btExit_Click);
            // 
            // WriteDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 325);
            this.Controls.Add(this.btExit);
            this.Controls.Add(this.rtbLog);
            this.Controls.Add(this.btStart);
            this.Controls.Add(this.cbZone);
            this.Controls.Add(this.lbZone);
            this.Controls.Add(this.cbTypeDevice);
            this.Controls.Add(this.lbTypeDevice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WriteDevice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Запись радиоустройств";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WriteDevice_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.WriteDevice_VisibleChanged);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbTypeDevice;
        private System.Windows.Forms.ComboBox cbTypeDevice;
        private System.Windows.Forms.Label lbZone;
        private System.Windows.Forms.ComboBox cbZone;
        private System.Windows.Forms.Button btStart;
        private System.Windows.Forms.RichTextBox rtbLog;
        private System.Windows.Forms.Button btExit;
    }
}
