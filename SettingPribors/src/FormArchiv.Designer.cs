namespace SettingPribors
{
    partial class FormArchiv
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
            this.LBArchive = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.btOK = new VIBlend.WinForms.Controls.vButton();
            this.btCancel = new VIBlend.WinForms.Controls.vButton();
            this.SuspendLayout();
            // 
            // LBArchive
            // 
            this.LBArchive.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnName});
            this.LBArchive.Dock = System.Windows.Forms.DockStyle.Top;
            this.LBArchive.FullRowSelect = true;
            this.LBArchive.GridLines = true;
            this.LBArchive.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.LBArchive.HideSelection = false;
            this.LBArchive.Location = new System.Drawing.Point(0, 0);
            this.LBArchive.Name = "LBArchive";
            this.LBArchive.Size = new System.Drawing.Size(339, 227);
            this.LBArchive.TabIndex = 0;
            this.LBArchive.UseCompatibleStateImageBehavior = false;
            this.LBArchive.View = System.Windows.Forms.View.Details;
            this.LBArchive.SelectedIndexChanged += new System.EventHandler(this.LBArchive_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 180;
            // 
            // columnName
            // 
            this.columnName.Width = 130;
            // 
            // btOK
            // 
            this.btOK.AllowAnimations = true;
            this.btOK.BackColor = System.Drawing.Color.Transparent;
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(0, 227);
            this.btOK.Name = "btOK";
            this.btOK.RoundedCornersMask = ((byte)(15));
            this.btOK.Size = new System.Drawing.Size(169, 30);
            this.btOK.TabIndex = 8;
            this.btOK.Text = "Загрузить";
            this.btOK.UseVisualStyleBackColor = false;
            this.btOK.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2007SILVER;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.AllowAnimations = true;
            this.btCancel.BackColor = System.Drawing.Color.Transparent;
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(170, 227);
            this.btCancel.Name = "btCancel";
            this.btCancel.RoundedCornersMask = ((byte)(15));
            this.btCancel.Size = new System.Drawing.Size(169, 30);
            this.btCancel.TabIndex = 9;
            this.btCancel.Text = "Отмена";
            this.btCancel.UseVisualStyleBackColor = false;
            this.btCancel.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2007SILVER;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // FormArchiv
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 258);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.LBArchive);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormArchiv";
            this.ShowInTaskbar = false;
            this.Text = "Архив конфигураций";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView LBArchive;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnName;
        private VIBlend.WinForms.Controls.vButton btOK;
        private VIBlend.WinForms.Controls.vButton btCancel;
    }
}
