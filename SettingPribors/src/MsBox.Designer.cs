namespace SettingPribors
{
    partial class MsBox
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
            this.lbText = new System.Windows.Forms.Label();
            this.llReff = new System.Windows.Forms.LinkLabel();
            this.btOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbText
            // 
            this.lbText.Location = new System.Drawing.Point(12, 12);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(400, 45);
            this.lbText.TabIndex = 0;
            // 
            // llReff
            // 
            this.llReff.Location = new System.Drawing.Point(12, 60);
            this.llReff.Name = "llReff";
            this.llReff.Size = new System.Drawing.Size(400, 35);
            this.llReff.TabIndex = 1;
            this.llReff.TabStop = true;
            this.llReff.Visible = false;
            this.llReff.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llReff_LinkClicked);
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(307, 100);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(105, 28);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "ОК";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // MsBox
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 140);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.llReff);
            this.Controls.Add(this.lbText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Обновление программы";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbText;
        private System.Windows.Forms.LinkLabel llReff;
        private System.Windows.Forms.Button btOK;
    }
}
