/*
 * Wraps a GraphPanel canvas in an editor with a tool strip and a row of property groups for canvas
 * size, line, fill and font. Toolbar and menu clicks set the panel's ActionEl and then call
 * ConfigurationEditor, which works out what is shown and enabled from EditMode, ActionEl and the
 * panel's current element. A drag on the canvas comes back through GiveCoordinates, where a new
 * element is built from the current values of the property controls. Later changes to those
 * controls are written straight into the current element. Panel events are raised again as this
 * control's own events, and the map moves in and out through Schema, .lmp files, images and
 * printing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.Data;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;
using System.Collections.Generic;

namespace Ixtario.Controls
{
    /// <summary>
    /// Each instance owns one GraphPanel, created in the constructor, and one GraphSchema object
    /// that the Schema getter refreshes in place. The host sets it up through properties such as
    /// EditMode, TableRelayFields and Schema, adds icon templates with AddTemplateIcon, and listens
    /// to the events declared below.
    /// </summary>
    public class GraphEditor : UserControl
    {
        private ImageList imageList2;
        private ToolStripTextBox toolStripTextBox3;
        private ImageList imageList1;
        private Panel panel1;
        private Panel panel2;
        private ToolStrip toolStrip1;
        private ToolStripDropDownButton addButton;
        private ToolStripButton CopyButton;
        private ToolStripButton DelButton;
        private ToolStripSeparator Separator1;
        private ToolStripButton MarkButton;
        private ToolStripButton ZoneButton;
        private ToolStripSeparator Separator2;
        private ToolStripButton SelectedButton;
        private ToolStripSeparator Separator3;
        private ToolStripButton HelpButton;
        private ImageList imageList3;
        private ToolStripButton GroupButton;
        private ToolStripButton UnGroupButton;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSplitButton AllignTextButton;
        private ToolStripMenuItem LeftTopMenuItem;
        private ToolStripMenuItem CentrTopMenuItem;
        private ToolStripMenuItem RightTopMenuItem;
        private ToolStripMenuItem LeftMidMenuItem;
        private ToolStripMenuItem CentrMidMenuItem;
        private ToolStripMenuItem RightMidMenuItem;
        private ToolStripMenuItem LeftBottomMenuItem;
        private ToolStripMenuItem CentrBottomMenuItem;
        private ToolStripMenuItem RightBottomMenuItem;
        private ToolStripDropDownButton FormatingButton;
        private ToolStripMenuItem AllignMenuItem;
        private ToolStripMenuItem LeftMenuItem;
        private ToolStripMenuItem CentrMenuItem;
        private ToolStripMenuItem RightMenuItem;
        private ToolStripSeparator Separator6;
        private ToolStripMenuItem TopMenuItem;
        private ToolStripMenuItem MidMenuItem;
        private ToolStripMenuItem BottomMenuItem;
        private ToolStripSeparator Separator7;
        private ToolStripMenuItem HorizontMenuItem;
        private ToolStripMenuItem VerticalMenuItem;
        private ToolStripMenuItem EqMenuItem;
        private ToolStripMenuItem EqWidthMenuItem;
        private ToolStripMenuItem EqHeightMenuItem;
        private ToolStripMenuItem EqSizeMenuItem;
        private ToolStripMenuItem LevelMenuItem;
        private ToolStripMenuItem UpMenuItem;
        private ToolStripMenuItem DownMenuItem;
        private ToolStripMenuItem UpAllMenuItem;
        private ToolStripMenuItem DownAllMenuItem;
        private FlowLayoutPanel flowLayoutPanel1;
        private GroupBox frHolst;
        private NumericUpDown heightHolst;
        private NumericUpDown widthHolst;
        private GroupBox frBorder;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private vColorPicker vColorPicker1;
        private GroupBox frBack;
        private vColorPicker vColorPicker2;
        private GroupBox frFont;
        private CheckBox checkBox9;
        private CheckBox checkBox8;
        private CheckBox checkBox7;
        private CheckBox checkBox6;
        private ComboBox comboBox1;
        private vColorPicker vColorPicker3;
        private vComboBox vComboBox1;
        private vComboBox vComboBox2;
        private ToolStripMenuItem RotateMenuItem;
        private ToolStripMenuItem r45MenuItem;
        private ToolStripMenuItem r90MenuItem;
        private ToolStripMenuItem r135MenuItem;
        private ToolStripMenuItem r180MenuItem;
        private ToolStripMenuItem r225MenuItem;
        private ToolStripMenuItem r270MenuItem;
        private ToolStripMenuItem r315MenuItem;
        private ToolStripMenuItem r0MenuItem;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private ToolStripDropDownButton FileDropDownButton;
        private ToolStripMenuItem OpenMenuItem;
        private ToolStripMenuItem SaveMenuFile;
        private ToolStripMenuItem PrintMenuItem;
        private ToolStripSeparator Separator5;
        private ToolStripMenuItem ToolPanelMenuItem; 
        private ToolStripMenuItem LineMenuItem;
        private ToolStripMenuItem RectangleMenuItem;
        private ToolStripMenuItem EllipceMenuItem;
        private ToolStripMenuItem ArcMenuItem;
        private ToolStripMenuItem PieMenuItem;
        private ToolStripMenuItem regionMenuItem;
        private ToolStripMenuItem TextMenuItem;
        private ToolStripMenuItem PictureMenuItem;
        private ToolStripMenuItem AddFieldBDMenuItem;
        private ToolStripMenuItem IconMenuItem;
        private ToolStripMenuItem IconActMenuItem;
        private ToolStripMenuItem MultyLineMenuItem;
        /// <summary>
        /// The canvas is created in the constructor after InitializeComponent, so it is null while
        /// the designer code runs. panel2_Resize checks for that, because panel2's Resize handler
        /// is wired before the canvas exists.
        /// </summary>
        private GraphPanel graphPanel1;
        /// <summary>
        /// Created and placed in frFont in GraphEditor_Load, so it is null until Load has run.
        /// ConfigurationEditor reads it when a text element becomes current, and
        /// vFontComboBox1_SelectedIndexChanged reads its selected font name.
        /// </summary>
        private vFontComboBox fcb;
        /// <summary>
        /// Holds the print form only while its modal dialog is open. PrintMenuItem_Click creates
        /// it, subscribes f1_PrintPage, and sets it back to null after disposing it.
        /// </summary>
        private FrmPrint f1;
        /// <summary>
        /// The floating tool window built by ToolPanelMenuItem_Click. A non-null value means the
        /// window exists. FormClosing and FormMenuClosing dispose it and reset the field, so the
        /// menu item can build a new one later.
        /// </summary>
        private frmMenu fm;
        /// <summary>
        /// Schema returns this same object on every read. The getter overwrites its name, map,
        /// relay table and element centres before returning it, so a reference the host keeps
        /// changes on the next read.
        /// </summary>
        private GraphSchema schema;             // текущая схема
        private string documentName;            // имя документа
        private Button btnOpenFile;
        private Button tbnDelBmp;
        /// <summary>
        /// Read only by f1_PrintPage, and only while documentName is not empty. Being a bool field,
        /// it starts false until the host sets PrintDocumentName.
        /// </summary>
        private bool printDocumentName;         // печатать имя документа
        /// <summary>
        /// Checked by the four element mouse handlers before they raise the host events. The
        /// constructor sets it to true, so by default the host hears only about interactive icons.
        /// </summary>
        private bool mouseIconOnly;             // для мыши только значки
        /// <summary>
        /// Set by a thumb-track scroll in panel2_Scroll and by the mouse wheel in edit mode. It is
        /// cleared after one location change, on Leave and MouseLeave, and on a ThumbPosition
        /// scroll. graphPanel1_LocationChanged uses it to decide whether a move is kept or undone.
        /// </summary>
        private bool flMoov;                    // признак перемещения
        /// <summary>
        /// Null while no popup is shown. graphPanel1_MouseDownEllement creates one only when the
        /// field is null, and graphPanel1_MouseUp disposes it and resets the field.
        /// </summary>
        private RichTextBox rTB;                // всплывающее описание интерактивной иконки
        private ToolStripMenuItem SaveMenuDB;
        /// <summary>
        /// Both navigation buttons carry a Tag ("1" here, "0" on Forward) that btnNavigate_Click
        /// turns into an enumNavigate value. They are visible only in view mode.
        /// </summary>
        private ToolStripButton btnBack;		// назад
        private ToolStripButton btnForward;		// вперед
        private ToolStripSeparator Separator4;

        #region Делегаты

        /// <summary>
        /// The ref parameters act as outputs for the host. The editor passes in defaults, and the
        /// host may overwrite the ids, tooltip, RTF description and status. Setting Cansel to true
        /// stops the icon from being added. Both GiveCoordinates and AddGraphElementInter raise an
        /// event of this type.
        /// </summary>
        public delegate void DelegatOfAddingActIcon(object source, int IdClass, ref int idEl, ref int idexmpl, ref int idClassexmpl, ref string tooltipText, ref string descrtextRTF, ref enumStatusOfElement status, ref bool Cansel);
        /// <summary>
        /// Raised only for interactive icons. When a handler is attached, graphPanel1_Deleting
        /// hands the decision to the host through Cansel and shows no message box of its own.
        /// </summary>
        public delegate void DelegatOfDeleting(object source, ref bool Cansel, IconEl ic);                      // удаляется значок
        public delegate void DelegatOfAddedCoverageArea(object source, IconEl ic);                              // событие - добавляется зона покрытия
        public delegate void DelegatOfChangeEditStatus(object source, EventArgs e);                             // признак изменения области данных
        /// <summary>
        /// The host gets the print arguments by ref together with the canvas. When a handler is
        /// attached it takes the place of the built-in page layout in f1_PrintPage.
        /// </summary>
        public delegate void DelegatOfPrintPage(object sender, ref PrintPageEventArgs e, GraphPanel Panel);     // печать страницы
        public delegate void DelegatOfClickHelp(object sender, EventArgs e);                                    // событие - нажатие на помощь
        /// <summary>
        /// The second argument comes from the Tag of the Back or Forward button that was clicked.
        /// </summary>
        public delegate void DelegatOfClickNavigate(object sender, enumNavigate e);
        /// <summary>
        /// The schema passed is the one the Schema getter returns at the moment of the click, so it
        /// holds the current map and element centres.
        /// </summary>
        public delegate void DelegatOfClickSaveInDB(object sender, GraphSchema e);                             // событие - сохранение в БД


        // графические элементы
        public delegate void DelegatOfMouseDownEllement(object source, MouseEventArgs e, GraphEllement ge, int index);      // готов к захвату мышкой графического элемента
        /// <summary>
        /// All four element mouse delegates pass the element and its index as the panel reported
        /// them. The editor forwards both unchanged but names itself as the source.
        /// </summary>
        public delegate void DelegatOfMouseUpEllement(object source, MouseEventArgs e, GraphEllement ge, int index);        // у мыши освободился графический элемент
        public delegate void DelegatOfMouseClickEllement(object source, MouseEventArgs e, GraphEllement ge, int index);    // щелчок мышкой на графическом элементе
        public delegate void DelegatOfMouseDoubleClickEllement(object source, MouseEventArgs e, GraphEllement ge, int index); // двойной щелчок мышкой на графическом элементе

        #endregion

        #region Событиия
        /// <summary>
        /// Добавляется интерактивная иконка
        /// </summary>
        public event DelegatOfAddingActIcon AddingActIcon;


        /// <summary>
        /// Удаляется графический элемент
        /// </summary>
        public event DelegatOfDeleting Deleting;
        /// <summary>
        /// Добавляется зона покрытия
        /// </summary>
        public event DelegatOfAddedCoverageArea AddedCoverageArea;
        /// <summary>
        /// Изменился признак необходимости сохранения в БД
        /// </summary>
        public event DelegatOfChangeEditStatus ChangeEditStatus;
        /// <summary>
        /// Печать страницы
        /// </summary>
        public event DelegatOfPrintPage PrintPage;

        /// <summary>
        /// Нажатие на помощь
        /// </summary>
        public event DelegatOfClickHelp ClickHelp;


        /// <summary>
        /// Нажатие на назад, вперед
        /// </summary>
        public event DelegatOfClickNavigate ClickNavigate;

        /// <summary>
        /// Нажатие на сохранение в БД
        /// </summary>
        public event DelegatOfClickSaveInDB ClickSaveInDB;

        // графические элементы
        /// <summary>
        /// Готов к захвату мышкой графического элемента
        /// </summary>
        public event DelegatOfMouseDownEllement MouseDownEllement;
        /// <summary>
        /// У мыши освободился графический элемент
        /// </summary>
        public event DelegatOfMouseUpEllement MouseUpEllement;
        /// <summary>
        /// Щелчок мышкой на графическом элементе
        /// </summary>
        public event DelegatOfMouseClickEllement MouseClickEllement;
        /// <summary>
        /// Двойной щелчок мышкой на графическом элементе
        /// </summary>
        public event DelegatOfMouseDoubleClickEllement MouseDoubleClickEllement;
        #endregion




        /// <summary>
        /// Owns imageList1, imageList2 and imageList3, which InitializeComponent creates with this
        /// container. Dispose releases them through it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// -1 means no database field is waiting to be placed. dropDownItemBD_Click stores a column
        /// index here. graphPanel1_GiveCoordinates uses it for exactly one text or picture field
        /// and then sets it back to -1.
        /// </summary>
        private int indexAddField = -1;			// индекс добавляемого поля (из БД)
        /// <summary>
        /// True only around the block in ConfigurationEditor that loads a text element's font into
        /// the controls. While it is set, the font and font-colour handlers return at once.
        /// </summary>
        private bool flLoadFontFromControl = false;// шрифт загружается из элемента
        /// <summary>
        /// Holds the template class id chosen in dropDownItemIcon_Click, and GiveCoordinates looks
        /// the template up by it. Placing an icon does not reset it, so the value stays until
        /// another icon item is chosen.
        /// </summary>
        private int idAddIcon = -1;             // id добавляемой иконки
        /// <summary>
        /// True from a mouse press to its release in view mode. graphPanel1_MouseMove pans the
        /// canvas only while it is set.
        /// </summary>
        private bool flMove = false;            // для панели само перетаскивание по панели, при нехватке места
        /// <summary>
        /// The last canvas location accepted in edit mode. Its values are negated scroll offsets,
        /// so both are zero or below. graphPanel1_LocationChanged scrolls back to it when the
        /// canvas moves without a tracked scroll.
        /// </summary>
        private Point PozGP = new Point(0,0);   // позиция холста

        /// <summary>
        /// Only the component container is disposed here. The base call handles the rest of the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. Many items carry numeric Tags that handlers parse later:
        /// text alignment 1 to 9, element alignment 0 to 7, equal size 0 to 2, rotation angles in
        /// degrees, and navigation 1 and 0. The four font check boxes and the size combo share
        /// vFontComboBox1_SelectedIndexChanged. The field, icon and interactive-icon menus get no
        /// click handler here, because their sub-items are added at run time. imageList1 and
        /// imageList3 start empty and are filled in GraphEditor_Load, and both size boxes are
        /// capped at 4096.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphEditor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.frHolst = new System.Windows.Forms.GroupBox();
            this.tbnDelBmp = new System.Windows.Forms.Button();
            this.btnOpenFile = new System.Windows.Forms.Button();
            this.heightHolst = new System.Windows.Forms.NumericUpDown();
            this.widthHolst = new System.Windows.Forms.NumericUpDown();
            this.frBorder = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.vColorPicker1 = new VIBlend.WinForms.Controls.vColorPicker();
            this.vComboBox1 = new VIBlend.WinForms.Controls.vComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.vComboBox2 = new VIBlend.WinForms.Controls.vComboBox();
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.frBack = new System.Windows.Forms.GroupBox();
            this.vColorPicker2 = new VIBlend.WinForms.Controls.vColorPicker();
            this.frFont = new System.Windows.Forms.GroupBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.vColorPicker3 = new VIBlend.WinForms.Controls.vColorPicker();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.FileDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveMenuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveMenuDB = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.LineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RectangleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EllipceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ArcMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PieMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.regionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MultyLineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PictureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddFieldBDMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IconMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IconActMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolPanelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyButton = new System.Windows.Forms.ToolStripButton();
            this.DelButton = new System.Windows.Forms.ToolStripButton();
            this.Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.MarkButton = new System.Windows.Forms.ToolStripButton();
            this.SelectedButton = new System.Windows.Forms.ToolStripButton();
            this.ZoneButton = new System.Windows.Forms.ToolStripButton();
            this.Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.GroupButton = new System.Windows.Forms.ToolStripButton();
            this.UnGroupButton = new System.Windows.Forms.ToolStripButton();
            this.AllignTextButton = new System.Windows.Forms.ToolStripSplitButton();
            this.LeftTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CentrTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RightTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LeftMidMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CentrMidMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RightMidMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LeftBottomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CentrBottomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RightBottomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FormatingButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.AllignMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LeftMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CentrMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.TopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MidMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BottomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator7 = new System.Windows.Forms.ToolStripSeparator();
            this.HorizontMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VerticalMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EqMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EqWidthMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EqHeightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EqSizeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LevelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DownAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RotateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r45MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r90MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r135MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r180MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r225MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r270MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r315MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.r0MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnBack = new System.Windows.Forms.ToolStripButton();
            this.btnForward = new System.Windows.Forms.ToolStripButton();
            this.Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.HelpButton = new System.Windows.Forms.ToolStripButton();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStripTextBox3 = new System.Windows.Forms.ToolStripTextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.frHolst.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.heightHolst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthHolst)).BeginInit();
            this.frBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.frBack.SuspendLayout();
            this.frFont.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(758, 72);
            this.panel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.frHolst);
            this.flowLayoutPanel1.Controls.Add(this.frBorder);
            this.flowLayoutPanel1.Controls.Add(this.frBack);
            this.flowLayoutPanel1.Controls.Add(this.frFont);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 25);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(758, 47);
            this.flowLayoutPanel1.TabIndex = 20;
            this.flowLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.flowLayoutPanel1_Paint);
            // 
            // frHolst
            // 
            this.frHolst.Controls.Add(this.tbnDelBmp);
            this.frHolst.Controls.Add(this.btnOpenFile);
            this.frHolst.Controls.Add(this.heightHolst);
            this.frHolst.Controls.Add(this.widthHolst);
            this.frHolst.Location = new System.Drawing.Point(1, 1);
            this.frHolst.Margin = new System.Windows.Forms.Padding(1);
            this.frHolst.Name = "frHolst";
            this.frHolst.Size = new System.Drawing.Size(170, 40);
            this.frHolst.TabIndex = 23;
            this.frHolst.TabStop = false;
            this.frHolst.Text = "Холст (шир., выс.)";
            // 
            // tbnDelBmp
            // 
            this.tbnDelBmp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tbnDelBmp.Image = ((System.Drawing.Image)(resources.GetObject("tbnDelBmp.Image")));
            this.tbnDelBmp.Location = new System.Drawing.Point(143, 16);
            this.tbnDelBmp.Name = "tbnDelBmp";
            this.tbnDelBmp.Size = new System.Drawing.Size(20, 20);
            this.tbnDelBmp.TabIndex = 5;
            this.tbnDelBmp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbnDelBmp.UseVisualStyleBackColor = true;
            this.tbnDelBmp.Click += new System.EventHandler(this.tbnDelBmp_Click);
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFile.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenFile.Image")));
            this.btnOpenFile.Location = new System.Drawing.Point(120, 16);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size(20, 20);
            this.btnOpenFile.TabIndex = 4;
            this.btnOpenFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            // 
            // heightHolst
            // 
            this.heightHolst.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.heightHolst.Location = new System.Drawing.Point(60, 16);
            this.heightHolst.Margin = new System.Windows.Forms.Padding(2);
            this.heightHolst.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.heightHolst.Name = "heightHolst";
            this.heightHolst.Size = new System.Drawing.Size(53, 20);
            this.heightHolst.TabIndex = 3;
            this.heightHolst.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.heightHolst.ValueChanged += new System.EventHandler(this.heightHolst_ValueChanged);
            // 
            // widthHolst
            // 
            this.widthHolst.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.widthHolst.Location = new System.Drawing.Point(4, 16);
            this.widthHolst.Margin = new System.Windows.Forms.Padding(2);
            this.widthHolst.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.widthHolst.Name = "widthHolst";
            this.widthHolst.Size = new System.Drawing.Size(54, 20);
            this.widthHolst.TabIndex = 2;
            this.widthHolst.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.widthHolst.ValueChanged += new System.EventHandler(this.widthHolst_ValueChanged);
            // 
            // frBorder
            // 
            this.frBorder.Controls.Add(this.pictureBox2);
            this.frBorder.Controls.Add(this.pictureBox1);
            this.frBorder.Controls.Add(this.vColorPicker1);
            this.frBorder.Controls.Add(this.vComboBox1);
            this.frBorder.Controls.Add(this.vComboBox2);
            this.frBorder.Location = new System.Drawing.Point(173, 1);
            this.frBorder.Margin = new System.Windows.Forms.Padding(1);
            this.frBorder.Name = "frBorder";
            this.frBorder.Size = new System.Drawing.Size(192, 40);
            this.frBorder.TabIndex = 24;
            this.frBorder.TabStop = false;
            this.frBorder.Text = "Линия (тролщина, тип, цвет)";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Location = new System.Drawing.Point(74, 16);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(50, 20);
            this.pictureBox2.TabIndex = 21;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.WaitOnLoad = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(5, 16);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 20);
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.WaitOnLoad = true;
            // 
            // vColorPicker1
            // 
            this.vColorPicker1.BackColor = System.Drawing.Color.White;
            this.vColorPicker1.BorderColor = System.Drawing.Color.Black;
            this.vColorPicker1.DropDownHeight = 250;
            this.vColorPicker1.DropDownMaximumSize = new System.Drawing.Size(1000, 1000);
            this.vColorPicker1.DropDownMinimumSize = new System.Drawing.Size(10, 10);
            this.vColorPicker1.DropDownResizeDirection = VIBlend.WinForms.Controls.SizingDirection.All;
            this.vColorPicker1.DropDownWidth = 202;
            this.vColorPicker1.Location = new System.Drawing.Point(143, 16);
            this.vColorPicker1.Margin = new System.Windows.Forms.Padding(2);
            this.vColorPicker1.Name = "vColorPicker1";
            this.vColorPicker1.SelectedColor = System.Drawing.Color.Black;
            this.vColorPicker1.ShowGrip = false;
            this.vColorPicker1.Size = new System.Drawing.Size(43, 20);
            this.vColorPicker1.TabIndex = 17;
            this.vColorPicker1.Text = "255, 0, 0, 0";
            this.vColorPicker1.UseDropDownButtonThemeBackground = false;
            this.vColorPicker1.UseThemeBackColor = false;
            this.vColorPicker1.UseThemeBorderColor = false;
            this.vColorPicker1.UseThemeDropDownArrowColor = false;
            this.vColorPicker1.UseThemeFont = false;
            this.vColorPicker1.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLACK;
            this.vColorPicker1.SelectedColorChanged += new System.EventHandler(this.vColorPicker1_SelectedColorChanged_1);
            // 
            // vComboBox1
            // 
            this.vComboBox1.BackColor = System.Drawing.Color.White;
            this.vComboBox1.DisplayMember = "";
            this.vComboBox1.DropDownArrowBackgroundEnabled = true;
            this.vComboBox1.DropDownHeight = 220;
            this.vComboBox1.DropDownMaximumSize = new System.Drawing.Size(130, 220);
            this.vComboBox1.DropDownMinimumSize = new System.Drawing.Size(130, 220);
            this.vComboBox1.DropDownResizeDirection = VIBlend.WinForms.Controls.SizingDirection.All;
            this.vComboBox1.DropDownWidth = 130;
            this.vComboBox1.ImageList = this.imageList1;
            this.vComboBox1.Location = new System.Drawing.Point(6, 16);
            this.vComboBox1.Name = "vComboBox1";
            this.vComboBox1.RoundedCornersMaskListItem = ((byte)(15));
            this.vComboBox1.ShowGrip = false;
            this.vComboBox1.Size = new System.Drawing.Size(63, 20);
            this.vComboBox1.TabIndex = 22;
            this.vComboBox1.Text = "vComboBox1";
            this.vComboBox1.UseDefaultDropDownWidth = false;
            this.vComboBox1.UseDropDownButtonThemeBackground = false;
            this.vComboBox1.UseThemeBackColor = false;
            this.vComboBox1.UseThemeBorderColor = false;
            this.vComboBox1.UseThemeDropDownArrowColor = false;
            this.vComboBox1.UseThemeFont = false;
            this.vComboBox1.ValueMember = "";
            this.vComboBox1.VIBlendScrollBarsTheme = VIBlend.Utilities.VIBLEND_THEME.BLUEBLEND;
            this.vComboBox1.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.BLUEBLEND;
            this.vComboBox1.SelectedIndexChanged += new System.EventHandler(this.vComboBox1_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(60, 10);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // vComboBox2
            // 
            this.vComboBox2.BackColor = System.Drawing.Color.White;
            this.vComboBox2.DisplayMember = "";
            this.vComboBox2.DropDownHeight = 100;
            this.vComboBox2.DropDownList = true;
            this.vComboBox2.DropDownMaximumSize = new System.Drawing.Size(180, 100);
            this.vComboBox2.DropDownMinimumSize = new System.Drawing.Size(180, 100);
            this.vComboBox2.DropDownResizeDirection = VIBlend.WinForms.Controls.SizingDirection.All;
            this.vComboBox2.DropDownWidth = 180;
            this.vComboBox2.ImageList = this.imageList3;
            this.vComboBox2.Location = new System.Drawing.Point(75, 16);
            this.vComboBox2.Name = "vComboBox2";
            this.vComboBox2.RoundedCornersMaskListItem = ((byte)(15));
            this.vComboBox2.ShowGrip = false;
            this.vComboBox2.Size = new System.Drawing.Size(63, 20);
            this.vComboBox2.TabIndex = 23;
            this.vComboBox2.Text = "vComboBox2";
            this.vComboBox2.UseDefaultDropDownWidth = false;
            this.vComboBox2.UseDropDownButtonThemeBackground = false;
            this.vComboBox2.UseThemeBackColor = false;
            this.vComboBox2.UseThemeBorderColor = false;
            this.vComboBox2.UseThemeDropDownArrowColor = false;
            this.vComboBox2.UseThemeFont = false;
            this.vComboBox2.ValueMember = "";
            this.vComboBox2.VIBlendScrollBarsTheme = VIBlend.Utilities.VIBLEND_THEME.BLUEBLEND;
            this.vComboBox2.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.BLUEBLEND;
            this.vComboBox2.SelectedIndexChanged += new System.EventHandler(this.vComboBox2_SelectedIndexChanged);
            // 
            // imageList3
            // 
            this.imageList3.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList3.ImageSize = new System.Drawing.Size(60, 10);
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // frBack
            // 
            this.frBack.Controls.Add(this.vColorPicker2);
            this.frBack.Location = new System.Drawing.Point(367, 1);
            this.frBack.Margin = new System.Windows.Forms.Padding(1);
            this.frBack.Name = "frBack";
            this.frBack.Size = new System.Drawing.Size(70, 40);
            this.frBack.TabIndex = 25;
            this.frBack.TabStop = false;
            this.frBack.Text = "Заливка";
            // 
            // vColorPicker2
            // 
            this.vColorPicker2.BackColor = System.Drawing.Color.White;
            this.vColorPicker2.BorderColor = System.Drawing.Color.Black;
            this.vColorPicker2.DropDownHeight = 250;
            this.vColorPicker2.DropDownMaximumSize = new System.Drawing.Size(1000, 1000);
            this.vColorPicker2.DropDownMinimumSize = new System.Drawing.Size(10, 10);
            this.vColorPicker2.DropDownResizeDirection = VIBlend.WinForms.Controls.SizingDirection.All;
            this.vColorPicker2.DropDownWidth = 202;
            this.vColorPicker2.Location = new System.Drawing.Point(10, 16);
            this.vColorPicker2.Margin = new System.Windows.Forms.Padding(2);
            this.vColorPicker2.Name = "vColorPicker2";
            this.vColorPicker2.SelectedColor = System.Drawing.Color.White;
            this.vColorPicker2.ShowGrip = false;
            this.vColorPicker2.Size = new System.Drawing.Size(43, 20);
            this.vColorPicker2.TabIndex = 14;
            this.vColorPicker2.Text = "255, 255, 255, 255";
            this.vColorPicker2.UseDropDownButtonThemeBackground = false;
            this.vColorPicker2.UseThemeBackColor = false;
            this.vColorPicker2.UseThemeBorderColor = false;
            this.vColorPicker2.UseThemeDropDownArrowColor = false;
            this.vColorPicker2.UseThemeFont = false;
            this.vColorPicker2.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLACK;
            this.vColorPicker2.SelectedColorChanged += new System.EventHandler(this.vColorPicker2_SelectedColorChanged);
            // 
            // frFont
            // 
            this.frFont.Controls.Add(this.checkBox9);
            this.frFont.Controls.Add(this.checkBox8);
            this.frFont.Controls.Add(this.checkBox7);
            this.frFont.Controls.Add(this.checkBox6);
            this.frFont.Controls.Add(this.comboBox1);
            this.frFont.Controls.Add(this.vColorPicker3);
            this.frFont.Location = new System.Drawing.Point(439, 1);
            this.frFont.Margin = new System.Windows.Forms.Padding(1);
            this.frFont.Name = "frFont";
            this.frFont.Size = new System.Drawing.Size(302, 40);
            this.frFont.TabIndex = 26;
            this.frFont.TabStop = false;
            this.frFont.Text = "Шрифт (имя, размер, формат, цвет)";
            // 
            // checkBox9
            // 
            this.checkBox9.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBox9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBox9.Location = new System.Drawing.Point(254, 16);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(35, 20);
            this.checkBox9.TabIndex = 23;
            this.checkBox9.Text = "абв";
            this.checkBox9.UseVisualStyleBackColor = true;
            this.checkBox9.Visible = false;
            this.checkBox9.CheckedChanged += new System.EventHandler(this.vFontComboBox1_SelectedIndexChanged);
            // 
            // checkBox8
            // 
            this.checkBox8.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBox8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBox8.Location = new System.Drawing.Point(227, 16);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(25, 20);
            this.checkBox8.TabIndex = 22;
            this.checkBox8.Text = "Ч";
            this.checkBox8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.checkBox8.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.checkBox8.UseVisualStyleBackColor = true;
            this.checkBox8.CheckedChanged += new System.EventHandler(this.vFontComboBox1_SelectedIndexChanged);
            // 
            // checkBox7
            // 
            this.checkBox7.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBox7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBox7.Location = new System.Drawing.Point(203, 16);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(24, 20);
            this.checkBox7.TabIndex = 21;
            this.checkBox7.Text = "К";
            this.checkBox7.UseVisualStyleBackColor = true;
            this.checkBox7.CheckedChanged += new System.EventHandler(this.vFontComboBox1_SelectedIndexChanged);
            // 
            // checkBox6
            // 
            this.checkBox6.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBox6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBox6.Location = new System.Drawing.Point(178, 16);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(25, 20);
            this.checkBox6.TabIndex = 20;
            this.checkBox6.Text = "Ж";
            this.checkBox6.UseVisualStyleBackColor = true;
            this.checkBox6.CheckedChanged += new System.EventHandler(this.vFontComboBox1_SelectedIndexChanged);
            // 
            // comboBox1
            // 
            this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24"});
            this.comboBox1.Location = new System.Drawing.Point(128, 16);
            this.comboBox1.Margin = new System.Windows.Forms.Padding(2);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(45, 21);
            this.comboBox1.TabIndex = 19;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.vFontComboBox1_SelectedIndexChanged);
            // 
            // vColorPicker3
            // 
            this.vColorPicker3.BackColor = System.Drawing.Color.White;
            this.vColorPicker3.BorderColor = System.Drawing.Color.Black;
            this.vColorPicker3.DropDownHeight = 250;
            this.vColorPicker3.DropDownMaximumSize = new System.Drawing.Size(1000, 1000);
            this.vColorPicker3.DropDownMinimumSize = new System.Drawing.Size(10, 10);
            this.vColorPicker3.DropDownResizeDirection = VIBlend.WinForms.Controls.SizingDirection.All;
            this.vColorPicker3.DropDownWidth = 202;
            this.vColorPicker3.Location = new System.Drawing.Point(254, 16);
            this.vColorPicker3.Margin = new System.Windows.Forms.Padding(2);
            this.vColorPicker3.Name = "vColorPicker3";
            this.vColorPicker3.SelectedColor = System.Drawing.Color.Black;
            this.vColorPicker3.ShowGrip = false;
            this.vColorPicker3.Size = new System.Drawing.Size(43, 20);
            this.vColorPicker3.TabIndex = 17;
            this.vColorPicker3.Text = "255, 0, 0, 0";
            this.vColorPicker3.UseDropDownButtonThemeBackground = false;
            this.vColorPicker3.UseThemeBackColor = false;
            this.vColorPicker3.UseThemeBorderColor = false;
            this.vColorPicker3.UseThemeDropDownArrowColor = false;
            this.vColorPicker3.UseThemeFont = false;
            this.vColorPicker3.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLACK;
            this.vColorPicker3.SelectedColorChanged += new System.EventHandler(this.vColorPicker3_SelectedColorChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileDropDownButton,
            this.addButton,
            this.CopyButton,
            this.DelButton,
            this.Separator1,
            this.toolStripLabel1,
            this.MarkButton,
            this.SelectedButton,
            this.ZoneButton,
            this.Separator2,
            this.GroupButton,
            this.UnGroupButton,
            this.AllignTextButton,
            this.FormatingButton,
            this.Separator3,
            this.btnBack,
            this.btnForward,
            this.Separator4,
            this.HelpButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(758, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // FileDropDownButton
            // 
            this.FileDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FileDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenMenuItem,
            this.SaveMenuFile,
            this.SaveMenuDB,
            this.PrintMenuItem});
            this.FileDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("FileDropDownButton.Image")));
            this.FileDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FileDropDownButton.Name = "FileDropDownButton";
            this.FileDropDownButton.Size = new System.Drawing.Size(49, 22);
            this.FileDropDownButton.Text = "Файл";
            // 
            // OpenMenuItem
            // 
            this.OpenMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("OpenMenuItem.Image")));
            this.OpenMenuItem.Name = "OpenMenuItem";
            this.OpenMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.OpenMenuItem.Size = new System.Drawing.Size(213, 22);
            this.OpenMenuItem.Text = "Открыть";
            this.OpenMenuItem.ToolTipText = "Открыть из файла";
            this.OpenMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
            // 
            // SaveMenuFile
            // 
            this.SaveMenuFile.Image = ((System.Drawing.Image)(resources.GetObject("SaveMenuFile.Image")));
            this.SaveMenuFile.Name = "SaveMenuFile";
            this.SaveMenuFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.SaveMenuFile.Size = new System.Drawing.Size(213, 22);
            this.SaveMenuFile.Text = "Сохранить в файл";
            this.SaveMenuFile.ToolTipText = "Сохранить в файл";
            this.SaveMenuFile.Click += new System.EventHandler(this.SaveMenuItem_Click);
            // 
            // SaveMenuDB
            // 
            this.SaveMenuDB.Image = ((System.Drawing.Image)(resources.GetObject("SaveMenuDB.Image")));
            this.SaveMenuDB.Name = "SaveMenuDB";
            this.SaveMenuDB.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.SaveMenuDB.Size = new System.Drawing.Size(213, 22);
            this.SaveMenuDB.Text = "Сохранить в БД";
            this.SaveMenuDB.Click += new System.EventHandler(this.SaveMenuDB_Click);
            // 
            // PrintMenuItem
            // 
            this.PrintMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("PrintMenuItem.Image")));
            this.PrintMenuItem.Name = "PrintMenuItem";
            this.PrintMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.PrintMenuItem.Size = new System.Drawing.Size(213, 22);
            this.PrintMenuItem.Text = "Печать";
            this.PrintMenuItem.ToolTipText = "Печать";
            this.PrintMenuItem.Click += new System.EventHandler(this.PrintMenuItem_Click);
            // 
            // addButton
            // 
            this.addButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LineMenuItem,
            this.RectangleMenuItem,
            this.EllipceMenuItem,
            this.ArcMenuItem,
            this.PieMenuItem,
            this.regionMenuItem,
            this.MultyLineMenuItem,
            this.TextMenuItem,
            this.PictureMenuItem,
            this.AddFieldBDMenuItem,
            this.IconMenuItem,
            this.IconActMenuItem,
            this.Separator5,
            this.ToolPanelMenuItem});
            this.addButton.Image = ((System.Drawing.Image)(resources.GetObject("addButton.Image")));
            this.addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(29, 22);
            this.addButton.Text = "Добавить элемент";
            this.addButton.ToolTipText = "Добавить элемент на холст";
            // 
            // LineMenuItem
            // 
            this.LineMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("LineMenuItem.Image")));
            this.LineMenuItem.Name = "LineMenuItem";
            this.LineMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.LineMenuItem.Size = new System.Drawing.Size(342, 22);
            this.LineMenuItem.Text = "Линия";
            this.LineMenuItem.ToolTipText = "Добавить линию";
            this.LineMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // RectangleMenuItem
            // 
            this.RectangleMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("RectangleMenuItem.Image")));
            this.RectangleMenuItem.Name = "RectangleMenuItem";
            this.RectangleMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.RectangleMenuItem.Size = new System.Drawing.Size(342, 22);
            this.RectangleMenuItem.Text = "Добавить прямоугольник";
            this.RectangleMenuItem.ToolTipText = "Добавить прямоугольник";
            this.RectangleMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // EllipceMenuItem
            // 
            this.EllipceMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("EllipceMenuItem.Image")));
            this.EllipceMenuItem.Name = "EllipceMenuItem";
            this.EllipceMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.EllipceMenuItem.Size = new System.Drawing.Size(342, 22);
            this.EllipceMenuItem.Text = "Добавить элипс";
            this.EllipceMenuItem.ToolTipText = "Добавить элипс";
            this.EllipceMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ArcMenuItem
            // 
            this.ArcMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ArcMenuItem.Image")));
            this.ArcMenuItem.Name = "ArcMenuItem";
            this.ArcMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.ArcMenuItem.Size = new System.Drawing.Size(342, 22);
            this.ArcMenuItem.Text = "Добавить дугу";
            this.ArcMenuItem.ToolTipText = "Добавить дугу";
            this.ArcMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // PieMenuItem
            // 
            this.PieMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("PieMenuItem.Image")));
            this.PieMenuItem.Name = "PieMenuItem";
            this.PieMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.PieMenuItem.Size = new System.Drawing.Size(342, 22);
            this.PieMenuItem.Text = "Добавить сектор";
            this.PieMenuItem.ToolTipText = "Добавить сектор";
            this.PieMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // regionMenuItem
            // 
            this.regionMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("regionMenuItem.Image")));
            this.regionMenuItem.Name = "regionMenuItem";
            this.regionMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.regionMenuItem.Size = new System.Drawing.Size(342, 22);
            this.regionMenuItem.Text = "Добавить произвольный многоугольник";
            this.regionMenuItem.ToolTipText = "Добавить произвольный многоугольник";
            this.regionMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MultyLineMenuItem
            // 
            this.MultyLineMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("MultyLineMenuItem.Image")));
            this.MultyLineMenuItem.Name = "MultyLineMenuItem";
            this.MultyLineMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.MultyLineMenuItem.Size = new System.Drawing.Size(342, 22);
            this.MultyLineMenuItem.Text = "Добавить кривую";
            this.MultyLineMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // TextMenuItem
            // 
            this.TextMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("TextMenuItem.Image")));
            this.TextMenuItem.Name = "TextMenuItem";
            this.TextMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.TextMenuItem.Size = new System.Drawing.Size(342, 22);
            this.TextMenuItem.Text = "Добавить текстовое окно";
            this.TextMenuItem.ToolTipText = "Добавить текстовое окно";
            this.TextMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // PictureMenuItem
            // 
            this.PictureMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("PictureMenuItem.Image")));
            this.PictureMenuItem.Name = "PictureMenuItem";
            this.PictureMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.PictureMenuItem.Size = new System.Drawing.Size(342, 22);
            this.PictureMenuItem.Text = "Добавить изображение";
            this.PictureMenuItem.ToolTipText = "Добавить изображение";
            this.PictureMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // AddFieldBDMenuItem
            // 
            this.AddFieldBDMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("AddFieldBDMenuItem.Image")));
            this.AddFieldBDMenuItem.Name = "AddFieldBDMenuItem";
            this.AddFieldBDMenuItem.Size = new System.Drawing.Size(342, 22);
            this.AddFieldBDMenuItem.Text = "Добавить поле из БД";
            this.AddFieldBDMenuItem.ToolTipText = "Добавить поле из БД";
            // 
            // IconMenuItem
            // 
            this.IconMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("IconMenuItem.Image")));
            this.IconMenuItem.Name = "IconMenuItem";
            this.IconMenuItem.Size = new System.Drawing.Size(342, 22);
            this.IconMenuItem.Text = "Добавить значок";
            this.IconMenuItem.ToolTipText = "Добавить значок";
            // 
            // IconActMenuItem
            // 
            this.IconActMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("IconActMenuItem.Image")));
            this.IconActMenuItem.Name = "IconActMenuItem";
            this.IconActMenuItem.Size = new System.Drawing.Size(342, 22);
            this.IconActMenuItem.Text = "Добавить интерактивную иконку";
            this.IconActMenuItem.ToolTipText = "Добавить интерактивную иконку";
            // 
            // Separator5
            // 
            this.Separator5.Name = "Separator5";
            this.Separator5.Size = new System.Drawing.Size(339, 6);
            // 
            // ToolPanelMenuItem
            // 
            this.ToolPanelMenuItem.Name = "ToolPanelMenuItem";
            this.ToolPanelMenuItem.Size = new System.Drawing.Size(342, 22);
            this.ToolPanelMenuItem.Text = "Панель инструментов";
            this.ToolPanelMenuItem.Click += new System.EventHandler(this.ToolPanelMenuItem_Click);
            // 
            // CopyButton
            // 
            this.CopyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CopyButton.Image = ((System.Drawing.Image)(resources.GetObject("CopyButton.Image")));
            this.CopyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Size = new System.Drawing.Size(23, 22);
            this.CopyButton.Text = "Копировать";
            this.CopyButton.ToolTipText = "Копировать текущий элемент";
            this.CopyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // DelButton
            // 
            this.DelButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DelButton.Image = ((System.Drawing.Image)(resources.GetObject("DelButton.Image")));
            this.DelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DelButton.Name = "DelButton";
            this.DelButton.Size = new System.Drawing.Size(23, 22);
            this.DelButton.Text = "Удалить";
            this.DelButton.ToolTipText = "Удалить текущий элемент";
            this.DelButton.Click += new System.EventHandler(this.DelButton_Click);
            // 
            // Separator1
            // 
            this.Separator1.Name = "Separator1";
            this.Separator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(59, 22);
            this.toolStripLabel1.Text = "Добавить";
            this.toolStripLabel1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // MarkButton
            // 
            this.MarkButton.CheckOnClick = true;
            this.MarkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MarkButton.Image = ((System.Drawing.Image)(resources.GetObject("MarkButton.Image")));
            this.MarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.MarkButton.Name = "MarkButton";
            this.MarkButton.Size = new System.Drawing.Size(23, 22);
            this.MarkButton.Text = "Режим выбора элемента для редактирования";
            this.MarkButton.Click += new System.EventHandler(this.MarkButton_Click);
            // 
            // SelectedButton
            // 
            this.SelectedButton.CheckOnClick = true;
            this.SelectedButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SelectedButton.Image = ((System.Drawing.Image)(resources.GetObject("SelectedButton.Image")));
            this.SelectedButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SelectedButton.Name = "SelectedButton";
            this.SelectedButton.Size = new System.Drawing.Size(23, 22);
            this.SelectedButton.Text = "Режим выделения группы элементов";
            this.SelectedButton.Click += new System.EventHandler(this.SelectedButton_Click);
            // 
            // ZoneButton
            // 
            this.ZoneButton.CheckOnClick = true;
            this.ZoneButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ZoneButton.Image = ((System.Drawing.Image)(resources.GetObject("ZoneButton.Image")));
            this.ZoneButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZoneButton.Name = "ZoneButton";
            this.ZoneButton.Size = new System.Drawing.Size(23, 22);
            this.ZoneButton.Text = "Назначить зону покрытия";
            this.ZoneButton.ToolTipText = "Назначить зону покрытия";
            this.ZoneButton.Click += new System.EventHandler(this.ZoneButton_Click);
            // 
            // Separator2
            // 
            this.Separator2.Name = "Separator2";
            this.Separator2.Size = new System.Drawing.Size(6, 25);
            // 
            // GroupButton
            // 
            this.GroupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.GroupButton.Image = ((System.Drawing.Image)(resources.GetObject("GroupButton.Image")));
            this.GroupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.GroupButton.Name = "GroupButton";
            this.GroupButton.Size = new System.Drawing.Size(23, 22);
            this.GroupButton.Text = "Группировать";
            this.GroupButton.Click += new System.EventHandler(this.GroupButton_Click);
            // 
            // UnGroupButton
            // 
            this.UnGroupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.UnGroupButton.Image = ((System.Drawing.Image)(resources.GetObject("UnGroupButton.Image")));
            this.UnGroupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.UnGroupButton.Name = "UnGroupButton";
            this.UnGroupButton.Size = new System.Drawing.Size(23, 22);
            this.UnGroupButton.Text = "Разгруппировать";
            this.UnGroupButton.Click += new System.EventHandler(this.UnGroupButton_Click);
            // 
            // AllignTextButton
            // 
            this.AllignTextButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LeftTopMenuItem,
            this.CentrTopMenuItem,
            this.RightTopMenuItem,
            this.LeftMidMenuItem,
            this.CentrMidMenuItem,
            this.RightMidMenuItem,
            this.LeftBottomMenuItem,
            this.CentrBottomMenuItem,
            this.RightBottomMenuItem});
            this.AllignTextButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AllignTextButton.Name = "AllignTextButton";
            this.AllignTextButton.Size = new System.Drawing.Size(53, 22);
            this.AllignTextButton.Text = "Текст";
            this.AllignTextButton.ButtonClick += new System.EventHandler(this.AllignTextButton_ButtonClick);
            // 
            // LeftTopMenuItem
            // 
            this.LeftTopMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("LeftTopMenuItem.Image")));
            this.LeftTopMenuItem.Name = "LeftTopMenuItem";
            this.LeftTopMenuItem.Size = new System.Drawing.Size(256, 22);
            this.LeftTopMenuItem.Tag = "1";
            this.LeftTopMenuItem.Text = "По левому краю прижать вверх";
            this.LeftTopMenuItem.ToolTipText = "По левому краю прижать вверх";
            this.LeftTopMenuItem.Click += new System.EventHandler(this.LeftTopMenuItem_Click);
            // 
            // CentrTopMenuItem
            // 
            this.CentrTopMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("CentrTopMenuItem.Image")));
            this.CentrTopMenuItem.Name = "CentrTopMenuItem";
            this.CentrTopMenuItem.Size = new System.Drawing.Size(256, 22);
            this.CentrTopMenuItem.Tag = "2";
            this.CentrTopMenuItem.Text = "По центру прижать вверх";
            this.CentrTopMenuItem.ToolTipText = "По центру прижать вверх";
            this.CentrTopMenuItem.Click += new System.EventHandler(this.CentrTopMenuItem_Click);
            // 
            // RightTopMenuItem
            // 
            this.RightTopMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("RightTopMenuItem.Image")));
            this.RightTopMenuItem.Name = "RightTopMenuItem";
            this.RightTopMenuItem.Size = new System.Drawing.Size(256, 22);
            this.RightTopMenuItem.Tag = "3";
            this.RightTopMenuItem.Text = "По правому краю прижать вверх";
            this.RightTopMenuItem.ToolTipText = "По правому краю прижать вверх";
            this.RightTopMenuItem.Click += new System.EventHandler(this.RightTopMenuItem_Click);
            // 
            // LeftMidMenuItem
            // 
            this.LeftMidMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("LeftMidMenuItem.Image")));
            this.LeftMidMenuItem.Name = "LeftMidMenuItem";
            this.LeftMidMenuItem.Size = new System.Drawing.Size(256, 22);
            this.LeftMidMenuItem.Tag = "4";
            this.LeftMidMenuItem.Text = "По левому краю по средине";
            this.LeftMidMenuItem.ToolTipText = "По левому краю по средине";
            this.LeftMidMenuItem.Click += new System.EventHandler(this.LeftMidMenuItem_Click);
            // 
            // CentrMidMenuItem
            // 
            this.CentrMidMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("CentrMidMenuItem.Image")));
            this.CentrMidMenuItem.Name = "CentrMidMenuItem";
            this.CentrMidMenuItem.Size = new System.Drawing.Size(256, 22);
            this.CentrMidMenuItem.Tag = "5";
            this.CentrMidMenuItem.Text = "По центру по средине";
            this.CentrMidMenuItem.ToolTipText = "По центру по средине";
            this.CentrMidMenuItem.Click += new System.EventHandler(this.CentrMidMenuItem_Click);
            // 
            // RightMidMenuItem
            // 
            this.RightMidMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("RightMidMenuItem.Image")));
            this.RightMidMenuItem.Name = "RightMidMenuItem";
            this.RightMidMenuItem.Size = new System.Drawing.Size(256, 22);
            this.RightMidMenuItem.Tag = "6";
            this.RightMidMenuItem.Text = "По правому краю по средине";
            this.RightMidMenuItem.ToolTipText = "По правому краю по средине";
            this.RightMidMenuItem.Click += new System.EventHandler(this.RightMidMenuItem_Click);
            // 
            // LeftBottomMenuItem
            // 
            this.LeftBottomMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("LeftBottomMenuItem.Image")));
            this.LeftBottomMenuItem.Name = "LeftBottomMenuItem";
            this.LeftBottomMenuItem.Size = new System.Drawing.Size(256, 22);
            this.LeftBottomMenuItem.Tag = "7";
            this.LeftBottomMenuItem.Text = "По левому краю прижать вниз";
            this.LeftBottomMenuItem.ToolTipText = "По левому краю прижать вниз";
            this.LeftBottomMenuItem.Click += new System.EventHandler(this.LeftBottomMenuItem_Click);
            // 
            // CentrBottomMenuItem
            // 
            this.CentrBottomMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("CentrBottomMenuItem.Image")));
            this.CentrBottomMenuItem.Name = "CentrBottomMenuItem";
            this.CentrBottomMenuItem.Size = new System.Drawing.Size(256, 22);
            this.CentrBottomMenuItem.Tag = "8";
            this.CentrBottomMenuItem.Text = "По центру прижать вниз";
            this.CentrBottomMenuItem.ToolTipText = "По центру прижать вниз";
            this.CentrBottomMenuItem.Click += new System.EventHandler(this.CentrBottomMenuItem_Click);
            // 
            // RightBottomMenuItem
            // 
            this.RightBottomMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("RightBottomMenuItem.Image")));
            this.RightBottomMenuItem.Name = "RightBottomMenuItem";
            this.RightBottomMenuItem.Size = new System.Drawing.Size(256, 22);
            this.RightBottomMenuItem.Tag = "9";
            this.RightBottomMenuItem.Text = "По правому краю прижать вниз";
            this.RightBottomMenuItem.ToolTipText = "По правому краю прижать вниз";
            this.RightBottomMenuItem.Click += new System.EventHandler(this.RightBottomMenuItem_Click);
            // 
            // FormatingButton
            // 
            this.FormatingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FormatingButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AllignMenuItem,
            this.EqMenuItem,
            this.LevelMenuItem,
            this.RotateMenuItem});
            this.FormatingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FormatingButton.Name = "FormatingButton";
            this.FormatingButton.Size = new System.Drawing.Size(63, 22);
            this.FormatingButton.Text = "Формат";
            // 
            // AllignMenuItem
            // 
            this.AllignMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LeftMenuItem,
            this.CentrMenuItem,
            this.RightMenuItem,
            this.Separator6,
            this.TopMenuItem,
            this.MidMenuItem,
            this.BottomMenuItem,
            this.Separator7,
            this.HorizontMenuItem,
            this.VerticalMenuItem});
            this.AllignMenuItem.Name = "AllignMenuItem";
            this.AllignMenuItem.Size = new System.Drawing.Size(209, 22);
            this.AllignMenuItem.Text = "Выровнять";
            // 
            // LeftMenuItem
            // 
            this.LeftMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("LeftMenuItem.Image")));
            this.LeftMenuItem.Name = "LeftMenuItem";
            this.LeftMenuItem.Size = new System.Drawing.Size(228, 22);
            this.LeftMenuItem.Tag = "0";
            this.LeftMenuItem.Text = "По левому краю";
            this.LeftMenuItem.ToolTipText = "По левому краю";
            this.LeftMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // CentrMenuItem
            // 
            this.CentrMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("CentrMenuItem.Image")));
            this.CentrMenuItem.Name = "CentrMenuItem";
            this.CentrMenuItem.Size = new System.Drawing.Size(228, 22);
            this.CentrMenuItem.Tag = "1";
            this.CentrMenuItem.Text = "По центру";
            this.CentrMenuItem.ToolTipText = "По центру";
            this.CentrMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // RightMenuItem
            // 
            this.RightMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("RightMenuItem.Image")));
            this.RightMenuItem.Name = "RightMenuItem";
            this.RightMenuItem.Size = new System.Drawing.Size(228, 22);
            this.RightMenuItem.Tag = "2";
            this.RightMenuItem.Text = "По правому краю";
            this.RightMenuItem.ToolTipText = "По правому краю";
            this.RightMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // Separator6
            // 
            this.Separator6.Name = "Separator6";
            this.Separator6.Size = new System.Drawing.Size(225, 6);
            // 
            // TopMenuItem
            // 
            this.TopMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("TopMenuItem.Image")));
            this.TopMenuItem.Name = "TopMenuItem";
            this.TopMenuItem.Size = new System.Drawing.Size(228, 22);
            this.TopMenuItem.Tag = "3";
            this.TopMenuItem.Text = "По верхнему краю";
            this.TopMenuItem.ToolTipText = "По верхнему краю";
            this.TopMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // MidMenuItem
            // 
            this.MidMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("MidMenuItem.Image")));
            this.MidMenuItem.Name = "MidMenuItem";
            this.MidMenuItem.Size = new System.Drawing.Size(228, 22);
            this.MidMenuItem.Tag = "4";
            this.MidMenuItem.Text = "По средине";
            this.MidMenuItem.ToolTipText = "По средине";
            this.MidMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // BottomMenuItem
            // 
            this.BottomMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("BottomMenuItem.Image")));
            this.BottomMenuItem.Name = "BottomMenuItem";
            this.BottomMenuItem.Size = new System.Drawing.Size(228, 22);
            this.BottomMenuItem.Tag = "5";
            this.BottomMenuItem.Text = "По нижнему краю";
            this.BottomMenuItem.ToolTipText = "По нижнему краю";
            this.BottomMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // Separator7
            // 
            this.Separator7.Name = "Separator7";
            this.Separator7.Size = new System.Drawing.Size(225, 6);
            // 
            // HorizontMenuItem
            // 
            this.HorizontMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("HorizontMenuItem.Image")));
            this.HorizontMenuItem.Name = "HorizontMenuItem";
            this.HorizontMenuItem.Size = new System.Drawing.Size(228, 22);
            this.HorizontMenuItem.Tag = "6";
            this.HorizontMenuItem.Text = "Центровать по горизонтали";
            this.HorizontMenuItem.ToolTipText = "Центровать по горизонтали";
            this.HorizontMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // VerticalMenuItem
            // 
            this.VerticalMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("VerticalMenuItem.Image")));
            this.VerticalMenuItem.Name = "VerticalMenuItem";
            this.VerticalMenuItem.Size = new System.Drawing.Size(228, 22);
            this.VerticalMenuItem.Tag = "7";
            this.VerticalMenuItem.Text = "Центровать по вертикали";
            this.VerticalMenuItem.ToolTipText = "Центровать по вертикали";
            this.VerticalMenuItem.Click += new System.EventHandler(this.AlignElementsMenuItem_Click);
            // 
            // EqMenuItem
            // 
            this.EqMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EqWidthMenuItem,
            this.EqHeightMenuItem,
            this.EqSizeMenuItem});
            this.EqMenuItem.Name = "EqMenuItem";
            this.EqMenuItem.Size = new System.Drawing.Size(209, 22);
            this.EqMenuItem.Text = "Сделать одного размера";
            this.EqMenuItem.ToolTipText = "Сделать одного размера";
            // 
            // EqWidthMenuItem
            // 
            this.EqWidthMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("EqWidthMenuItem.Image")));
            this.EqWidthMenuItem.Name = "EqWidthMenuItem";
            this.EqWidthMenuItem.Size = new System.Drawing.Size(209, 22);
            this.EqWidthMenuItem.Tag = "0";
            this.EqWidthMenuItem.Text = "Одна ширина";
            this.EqWidthMenuItem.ToolTipText = "Одна ширина";
            this.EqWidthMenuItem.Click += new System.EventHandler(this.EqMenuItem_Click);
            // 
            // EqHeightMenuItem
            // 
            this.EqHeightMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("EqHeightMenuItem.Image")));
            this.EqHeightMenuItem.Name = "EqHeightMenuItem";
            this.EqHeightMenuItem.Size = new System.Drawing.Size(209, 22);
            this.EqHeightMenuItem.Tag = "1";
            this.EqHeightMenuItem.Text = "Одна высота";
            this.EqHeightMenuItem.ToolTipText = "Одна высота";
            this.EqHeightMenuItem.Click += new System.EventHandler(this.EqMenuItem_Click);
            // 
            // EqSizeMenuItem
            // 
            this.EqSizeMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("EqSizeMenuItem.Image")));
            this.EqSizeMenuItem.Name = "EqSizeMenuItem";
            this.EqSizeMenuItem.Size = new System.Drawing.Size(209, 22);
            this.EqSizeMenuItem.Tag = "2";
            this.EqSizeMenuItem.Text = "Сделать одного размера";
            this.EqSizeMenuItem.ToolTipText = "Сделать одинакового размера";
            this.EqSizeMenuItem.Click += new System.EventHandler(this.EqMenuItem_Click);
            // 
            // LevelMenuItem
            // 
            this.LevelMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UpMenuItem,
            this.DownMenuItem,
            this.UpAllMenuItem,
            this.DownAllMenuItem});
            this.LevelMenuItem.Name = "LevelMenuItem";
            this.LevelMenuItem.Size = new System.Drawing.Size(209, 22);
            this.LevelMenuItem.Text = "Порядок";
            this.LevelMenuItem.ToolTipText = "Порядок";
            // 
            // UpMenuItem
            // 
            this.UpMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("UpMenuItem.Image")));
            this.UpMenuItem.Name = "UpMenuItem";
            this.UpMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up)));
            this.UpMenuItem.Size = new System.Drawing.Size(260, 22);
            this.UpMenuItem.Text = "На один уровень вверх";
            this.UpMenuItem.ToolTipText = "На один уровень вверх";
            this.UpMenuItem.Click += new System.EventHandler(this.UpMenuItem_Click);
            // 
            // DownMenuItem
            // 
            this.DownMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("DownMenuItem.Image")));
            this.DownMenuItem.Name = "DownMenuItem";
            this.DownMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down)));
            this.DownMenuItem.Size = new System.Drawing.Size(260, 22);
            this.DownMenuItem.Text = "На один уровень вниз";
            this.DownMenuItem.ToolTipText = "На один уровень вниз";
            this.DownMenuItem.Click += new System.EventHandler(this.DownMenuItem_Click);
            // 
            // UpAllMenuItem
            // 
            this.UpAllMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("UpAllMenuItem.Image")));
            this.UpAllMenuItem.Name = "UpAllMenuItem";
            this.UpAllMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Up)));
            this.UpAllMenuItem.Size = new System.Drawing.Size(260, 22);
            this.UpAllMenuItem.Text = "Выше всех";
            this.UpAllMenuItem.ToolTipText = "Выше всех";
            this.UpAllMenuItem.Click += new System.EventHandler(this.UpAllMenuItem_Click);
            // 
            // DownAllMenuItem
            // 
            this.DownAllMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("DownAllMenuItem.Image")));
            this.DownAllMenuItem.Name = "DownAllMenuItem";
            this.DownAllMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Down)));
            this.DownAllMenuItem.Size = new System.Drawing.Size(260, 22);
            this.DownAllMenuItem.Text = "Ниже всех";
            this.DownAllMenuItem.ToolTipText = "Ниже всех";
            this.DownAllMenuItem.Click += new System.EventHandler(this.DownAllMenuItem_Click);
            // 
            // RotateMenuItem
            // 
            this.RotateMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.r45MenuItem,
            this.r90MenuItem,
            this.r135MenuItem,
            this.r180MenuItem,
            this.r225MenuItem,
            this.r270MenuItem,
            this.r315MenuItem,
            this.r0MenuItem});
            this.RotateMenuItem.Name = "RotateMenuItem";
            this.RotateMenuItem.Size = new System.Drawing.Size(209, 22);
            this.RotateMenuItem.Text = "Поворот";
            // 
            // r45MenuItem
            // 
            this.r45MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r45MenuItem.Image")));
            this.r45MenuItem.Name = "r45MenuItem";
            this.r45MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r45MenuItem.Tag = "45";
            this.r45MenuItem.Text = "на 45 градусов";
            this.r45MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // r90MenuItem
            // 
            this.r90MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r90MenuItem.Image")));
            this.r90MenuItem.Name = "r90MenuItem";
            this.r90MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r90MenuItem.Tag = "90";
            this.r90MenuItem.Text = "на 90 градусов";
            this.r90MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // r135MenuItem
            // 
            this.r135MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r135MenuItem.Image")));
            this.r135MenuItem.Name = "r135MenuItem";
            this.r135MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r135MenuItem.Tag = "135";
            this.r135MenuItem.Text = "на 135 градусов";
            this.r135MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // r180MenuItem
            // 
            this.r180MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r180MenuItem.Image")));
            this.r180MenuItem.Name = "r180MenuItem";
            this.r180MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r180MenuItem.Tag = "180";
            this.r180MenuItem.Text = "на 180 градусов";
            this.r180MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // r225MenuItem
            // 
            this.r225MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r225MenuItem.Image")));
            this.r225MenuItem.Name = "r225MenuItem";
            this.r225MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r225MenuItem.Tag = "225";
            this.r225MenuItem.Text = "на 225 градусов";
            this.r225MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // r270MenuItem
            // 
            this.r270MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r270MenuItem.Image")));
            this.r270MenuItem.Name = "r270MenuItem";
            this.r270MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r270MenuItem.Tag = "270";
            this.r270MenuItem.Text = "на 270 градусов";
            this.r270MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // r315MenuItem
            // 
            this.r315MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r315MenuItem.Image")));
            this.r315MenuItem.Name = "r315MenuItem";
            this.r315MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r315MenuItem.Tag = "315";
            this.r315MenuItem.Text = "на 315 градусов";
            this.r315MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // r0MenuItem
            // 
            this.r0MenuItem.Image = ((System.Drawing.Image)(resources.GetObject("r0MenuItem.Image")));
            this.r0MenuItem.Name = "r0MenuItem";
            this.r0MenuItem.Size = new System.Drawing.Size(160, 22);
            this.r0MenuItem.Tag = "0";
            this.r0MenuItem.Text = "на 0 градусов";
            this.r0MenuItem.Click += new System.EventHandler(this.rMenuItem_Click);
            // 
            // Separator3
            // 
            this.Separator3.Name = "Separator3";
            this.Separator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btnBack
            // 
            this.btnBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBack.Image = ((System.Drawing.Image)(resources.GetObject("btnBack.Image")));
            this.btnBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(23, 22);
            this.btnBack.Tag = "1";
            this.btnBack.Text = "Назад";
            this.btnBack.Click += new System.EventHandler(this.btnNavigate_Click);
            // 
            // btnForward
            // 
            this.btnForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnForward.Image = ((System.Drawing.Image)(resources.GetObject("btnForward.Image")));
            this.btnForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnForward.Name = "btnForward";
            this.btnForward.Size = new System.Drawing.Size(23, 22);
            this.btnForward.Tag = "0";
            this.btnForward.Text = "Вперед";
            this.btnForward.Click += new System.EventHandler(this.btnNavigate_Click);
            // 
            // Separator4
            // 
            this.Separator4.Name = "Separator4";
            this.Separator4.Size = new System.Drawing.Size(6, 25);
            // 
            // HelpButton
            // 
            this.HelpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.HelpButton.Image = ((System.Drawing.Image)(resources.GetObject("HelpButton.Image")));
            this.HelpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.HelpButton.Name = "HelpButton";
            this.HelpButton.Size = new System.Drawing.Size(23, 22);
            this.HelpButton.Text = "Помощь";
            this.HelpButton.ToolTipText = "Помощь";
            this.HelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "select.ico");
            this.imageList2.Images.SetKeyName(1, "Line.ico");
            this.imageList2.Images.SetKeyName(2, "Rectangle.ico");
            this.imageList2.Images.SetKeyName(3, "rectangle_paint.ico");
            this.imageList2.Images.SetKeyName(4, "oval.ico");
            this.imageList2.Images.SetKeyName(5, "oval_paint.ico");
            this.imageList2.Images.SetKeyName(6, "pipette.ico");
            this.imageList2.Images.SetKeyName(7, "brush.ico");
            this.imageList2.Images.SetKeyName(8, "Text.ico");
            this.imageList2.Images.SetKeyName(9, "eraser.ico");
            this.imageList2.Images.SetKeyName(10, "paint.ico");
            this.imageList2.Images.SetKeyName(11, "rectangle_select.ico");
            this.imageList2.Images.SetKeyName(12, "area.ico");
            this.imageList2.Images.SetKeyName(13, "Open.ico");
            this.imageList2.Images.SetKeyName(14, "Save.ico");
            this.imageList2.Images.SetKeyName(15, "undo.ico");
            this.imageList2.Images.SetKeyName(16, "return.ico");
            this.imageList2.Images.SetKeyName(17, "cut.ico");
            this.imageList2.Images.SetKeyName(18, "copy.ico");
            this.imageList2.Images.SetKeyName(19, "paste.ico");
            this.imageList2.Images.SetKeyName(20, "miror.ico");
            this.imageList2.Images.SetKeyName(21, "miror2.ico");
            this.imageList2.Images.SetKeyName(22, "rotate2.ico");
            this.imageList2.Images.SetKeyName(23, "rotate.ico");
            this.imageList2.Images.SetKeyName(24, "rotate180.ico");
            this.imageList2.Images.SetKeyName(25, "1x.ico");
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 72);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(758, 558);
            this.panel2.TabIndex = 0;
            this.panel2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panel2_Scroll);
            this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
            // 
            // toolStripTextBox3
            // 
            this.toolStripTextBox3.Name = "toolStripTextBox3";
            this.toolStripTextBox3.Size = new System.Drawing.Size(100, 21);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Карта объекта (*.lmp)|*.lmp|Изображение (*.bmp)|*.bmp|Изображение (*.jpg)|*.jpg|Изображение (*.png)|*.png";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Карта объекта (*.lmp)|*.lmp";
            // 
            // GraphEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Name = "GraphEditor";
            this.Size = new System.Drawing.Size(758, 630);
            this.Load += new System.EventHandler(this.GraphEditor_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.frHolst.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.heightHolst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthHolst)).EndInit();
            this.frBorder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.frBack.ResumeLayout(false);
            this.frFont.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Everything the designer does not place is set up here: the canvas, its event wiring and
        /// the first schema. The VIBlend font combo and the width and style lists wait until
        /// GraphEditor_Load.
        /// </summary>
        public GraphEditor()
        {
            // Must come first, because the lines below add the canvas to panel2 and rely on
            // controls created there.
            InitializeComponent();

            #region Лицензия
            // The VIBlend licence content is set before any VIBlend control is used at run time,
            // and set again in GraphEditor_Load.
            string license = @"<VIBLEND_LICENSE_KEY>";
            VIBlend.Utilities.Licensing.LicenseContent = license;
            #endregion

            // An empty name means f1_PrintPage prints no title, even when PrintDocumentName is
            // true.
            this.documentName = "";     // имя документа
            this.mouseIconOnly = true;  // для мыши только значки

            #region График
            // The canvas is created in code rather than in InitializeComponent, so its events are
            // wired here by hand.
            graphPanel1 = new GraphPanel();
            // As a child of panel2, the canvas is moved by panel2's scrolling and by the centring
            // code, which compares it with panel2's size.
            panel2.Controls.Add(graphPanel1);
																	
            // The panel starts in view mode with no action. EditMode and ConfigurationEditor
            // decide the tool set later.
            graphPanel1.ActionEl = enumActionEl.None;				
            // This back colour is reused as the starting fill colour, to clear printed pages, and
            // as the background of BMP and JPEG exports.
            graphPanel1.BackColor = Color.White;
            // BeginWidth and BeginHeight are the canvas's logical size. Zoom, fitting, printing
            // and image export read them, and GraphEditor_Load copies them into the size boxes.
            graphPanel1.BeginHeight = 450;
            graphPanel1.BeginWidth = 600;
            // -1 stands for no current row. The host changes it through
            // CurrentRowInTableRelayFields.
            graphPanel1.CurrentRowInTableRelayFields = -1;
            graphPanel1.EditedIt = true;
            graphPanel1.EditMode = false;
            // With no background picture, the size boxes write straight into BeginWidth and
            // BeginHeight. Once a picture is set, they are pushed back to the panel's size
            // instead.
            graphPanel1.HolstPicture = null;        
            graphPanel1.Location = new Point(0,0);
            graphPanel1.Name = "graphPanel1";
            // This display size differs from the 600×450 logical size. In view mode panel2_Resize
            // fits it to the viewport, and Zoom changes it further.
            graphPanel1.Size = new Size(698,483);     
            graphPanel1.TabIndex = 0;
            graphPanel1.TableRelayElements = null;
            graphPanel1.TableRelayFields = null;
            // графические элементы
            graphPanel1.MouseDownEllement += new GraphPanel.DelegatOfMouseDownEllement(graphPanel1_MouseDownEllement);
            graphPanel1.MouseUpEllement += new GraphPanel.DelegatOfMouseUpEllement(graphPanel1_MouseUpEllement);
            graphPanel1.MouseClickEllement += new GraphPanel.DelegatOfMouseClickEllement(graphPanel1_MouseClickEllement);
            graphPanel1.MouseDoubleClickEllement += new GraphPanel.DelegatOfMouseDoubleClickEllement(graphPanel1_MouseDoubleClickEllement);
            // события
            graphPanel1.Edited += new GraphPanel.DelegatOfEdited(graphPanel1_Edited);
            graphPanel1.Deleting += new GraphPanel.DelegatOfDeleting(graphPanel1_Deleting);
            graphPanel1.ChangeSelected += new GraphPanel.DelegatOfChangeSelected(graphPanel1_ChangeSelected);
            graphPanel1.ChangeActionEl += new GraphPanel.DelegatOfChangeActionEl(graphPanel1_ChangeActionEl);
            graphPanel1.GiveCoordinates += new GraphPanel.DelegatOfGiveCoordinates(graphPanel1_GiveCoordinates);
            graphPanel1.TemplateIconsChanged += new GraphPanel.DelegatOfTemplateIconsChanged(graphPanel1_TemplateIconsChanged);
            //
            graphPanel1.LocationChanged += new EventHandler(graphPanel1_LocationChanged);
            // Zoom keys work only while the canvas has focus. graphPanel1_MouseUp gives focus back
            // after closing a popup.
            graphPanel1.KeyDown +=new KeyEventHandler(graphPanel1_KeyDown);
            graphPanel1.Leave +=new EventHandler(graphPanel1_Leave);
            // The press point is recorded in every mode, but only view mode uses it for panning.
            graphPanel1.MouseDown +=new MouseEventHandler(graphPanel1_MouseDown);
            graphPanel1.MouseLeave +=new EventHandler(graphPanel1_MouseLeave);
            graphPanel1.MouseMove +=new MouseEventHandler(graphPanel1_MouseMove);
            graphPanel1.MouseUp +=new MouseEventHandler(graphPanel1_MouseUp);
            #endregion

            // The initial schema holds the map of an empty canvas, so Schema returns a valid
            // object even before anything is loaded.
            schema = new GraphSchema("Picture1", graphPanel1.MapToArray(), graphPanel1.TableRelayElements);
        }

        #region Properties
        /// <summary>
        /// Картинка холста
        /// </summary>
        public Bitmap Picture
        {
            // Unlike btnOpenFile_Click, this setter does not refresh widthHolst and heightHolst,
            // so the boxes may show an older size until the next update.
            set { graphPanel1.HolstPicture = value; }
            get { return graphPanel1.HolstPicture; }
        }
        /// <summary>
        /// Таблица, по которой осуществляется связь для полей, БД
        /// </summary>
        public DataTable TableRelayFields
        {
            set
            {
                // The table is stored on the panel first, because everything below reads it back
                // from there.
                graphPanel1.TableRelayFields = value;
                // пополнение названия полей
                this.AddFieldBDMenuItem.DropDownItems.Clear();
                // The menu for adding a database field is shown only in edit mode, and only if the
                // table has columns.
                if (graphPanel1.EditMode)
                {
                    if (graphPanel1.TableRelayFields == null) AddFieldBDMenuItem.Visible = false;
                    else
                        if (graphPanel1.TableRelayFields.Columns.Count == 0) AddFieldBDMenuItem.Visible = false;
                        else AddFieldBDMenuItem.Visible = true;
                }
                // With no table the drop-down stays empty, because it was cleared above.
                if (graphPanel1.TableRelayFields == null) return;
                // Column index i is what each menu item keeps in its Tag, so the items stay valid
                // only while this table keeps its column order.
                DataTable tbl = graphPanel1.TableRelayFields;
                for (int i = 0; i < tbl.Columns.Count; i++)
                {
                    // Only string and byte[] columns can be placed: strings become text fields and
                    // byte[] columns become picture fields. Other types are skipped.
                    if (tbl.Columns[i].DataType.ToString() == "System.String")
                    {
                        // The square brackets are how ToolPanelMenuItem_Click later tells
                        // database-field items from icon items when it builds the tool window.
                        this.AddFieldBDMenuItem.DropDownItems.Add("[ " + tbl.Columns[i].ColumnName + " ]");
                        // The Tag keeps the column index, which dropDownItemBD_Click reads back to
                        // choose the element type.
                        this.AddFieldBDMenuItem.DropDownItems[this.AddFieldBDMenuItem.DropDownItems.Count - 1].Tag = i;
                        // Text fields reuse the Text tool's image, so they look the same in the
                        // menu and in the tool window.
                        this.AddFieldBDMenuItem.DropDownItems[this.AddFieldBDMenuItem.DropDownItems.Count - 1].Image = this.TextMenuItem.Image;
                        // The handler is attached only to items created here, since the old items
                        // were removed by Clear above.
                        this.AddFieldBDMenuItem.DropDownItems[this.AddFieldBDMenuItem.DropDownItems.Count - 1].Click += new EventHandler(dropDownItemBD_Click);
                    }
                    else
                        if (tbl.Columns[i].DataType.ToString() == "System.Byte[]")
                        {
                            // Picture fields follow the text branch and differ only in their
                            // image. dropDownItemBD_Click reads the column type again to choose
                            // newPictureBD.
                            this.AddFieldBDMenuItem.DropDownItems.Add("[ " + tbl.Columns[i].ColumnName + " ]");
                            this.AddFieldBDMenuItem.DropDownItems[this.AddFieldBDMenuItem.DropDownItems.Count - 1].Tag = i;
                            this.AddFieldBDMenuItem.DropDownItems[this.AddFieldBDMenuItem.DropDownItems.Count - 1].Image = this.PictureMenuItem.Image;
                            this.AddFieldBDMenuItem.DropDownItems[this.AddFieldBDMenuItem.DropDownItems.Count - 1].Click += new EventHandler(dropDownItemBD_Click);
                        }
                }
            }
            // Returns the table stored on the panel, which may be null when none was set.
            get { return graphPanel1.TableRelayFields; }
        }
        /// <summary>
        /// Таблица, по которой осуществляется связь для графических элементов
        /// </summary>
        public DataTable _TableRelayFields
        {
            // Despite its name, this property reads and writes the panel's TableRelayElements, not
            // TableRelayFields.
            set { graphPanel1.TableRelayElements = value; }
            get { return graphPanel1.TableRelayElements; }
        }
        /// <summary>
        /// Текущая схема
        /// </summary>
        public GraphSchema Schema
        {
            set
            {
                // The name is taken from the schema first, so DocumentName and the print title
                // follow the loaded schema.
                schema = value;
                this.documentName = schema.Name;
                graphPanel1.TableRelayElements = schema.TableRelayElements;
                // The old elements are cleared before the new map is read, so the two maps are not
                // mixed.
                graphPanel1.ClearGraphObjects();
                // The size boxes are filled only after the map is read, so they show whatever size
                // the map left on the panel.
                graphPanel1.MapFromArray(schema.ArrMap);
                // Setting these values raises the ValueChanged handlers. They write the same size
                // back, or restore it while a background picture is set.
                this.widthHolst.Value = graphPanel1.BeginWidth;
                this.heightHolst.Value = graphPanel1.BeginHeight;
                // If the canvas is smaller than the viewport it is centred. Otherwise it is pinned
                // to the top-left corner.
                if (graphPanel1.Width < panel2.Width) graphPanel1.Left = (panel2.Width - graphPanel1.Width) / 2;
                else graphPanel1.Left = 0;
                if (graphPanel1.Height < panel2.Height) graphPanel1.Top = (panel2.Height - graphPanel1.Height) / 2;
                else graphPanel1.Top = 0;
            }
            get
            {
                // The getter refreshes the schema from the live panel on every call, so the
                // returned object always reflects current edits.
                schema.Name = this.documentName;
                schema.ArrMap = graphPanel1.MapToArray();
                schema.TableRelayElements = graphPanel1.TableRelayElements;
                // центры графических элементов
                List<listIdEllXY> centres = new List<listIdEllXY>();
                // Every element in _GraphObjects, icons and groups included, adds one centre to
                // the list.
                foreach (GraphEllement g in graphPanel1._GraphObjects)
                {
                    // The centre is the integer midpoint of the first two coordinates; for
                    // example, X values 10 and 31 give (10+31)/2 = 20. Each element needs at least
                    // two coordinates here.
                    centres.Add(new listIdEllXY(g.IdEl, (g.koordEl[0].X + g.koordEl[1].X)/2, (g.koordEl[0].Y + g.koordEl[1].Y)/2));
                }
                // The list is rebuilt on each read, so removed elements drop out and new ones
                // appear.
                schema._listEll = centres;
                return schema;
            }
        }
        /// <summary>
        /// Текущая запись в таблице, по которой осуществляется связь для графических элементов
        /// </summary>
        public int CurrentRowInTableRelayFields
        {
            get { return graphPanel1.CurrentRowInTableRelayFields; }
            set { graphPanel1.CurrentRowInTableRelayFields = value; }
        }
        /// <summary>
        /// Количество шаблонов иконок
        /// </summary>
        public int CountTemplateIcons
        {
            get { return graphPanel1.CountTemplateIcons; }
        }
        /// <summary>
        /// Режим редактирования
        /// </summary>
        public bool EditMode
        {
            set
            {
                // Refresh happens before the panels are resized, so the canvas repaints in the new
                // mode.
                graphPanel1.EditMode = value;
                this.panel2.Refresh();
                if (graphPanel1.EditMode)
                {
                    // In edit mode the top panel is tall enough for the tool strip plus one row of
                    // property groups. The +2 leaves a small gap.
                    this.panel1.Height = this.toolStrip1.Height + this.frHolst.Height + 2;
                    // Scroll bars are used only in edit mode. There, graphPanel1_LocationChanged
                    // and PozGP keep the scroll position steady.
                    this.panel2.AutoScroll = true;
                }
                else
                {
                    // In view mode only the tool strip is shown, and scrolling is replaced by
                    // drag-panning and zoom.
                    this.panel1.Height = this.toolStrip1.Height + 3;
                    // Without scroll bars, the canvas moves only through MoveGP, Zoom and the
                    // centring code.
                    this.panel2.AutoScroll = false;

                    int dif = panel2.Height - graphPanel1.Height;
                    if (panel2.Width - graphPanel1.Width > dif) dif = panel2.Width - graphPanel1.Width;

                    // Leaving edit mode closes the floating tool window, if it is open.
                    FormMenuClosing();
                }
                // Every mode change returns the panel to Mark, so a half-started drawing tool does
                // not survive the switch.
                graphPanel1.ActionEl = enumActionEl.Mark;
                // ConfigurationEditor runs after ActionEl is reset, so the toolbar matches Mark in
                // edit mode or the reduced set in view mode.
                ConfigurationEditor();
                // Centring is applied again because panel1 just changed height, and panel2 fills
                // the rest of the control.
                if (graphPanel1.Width < panel2.Width) graphPanel1.Left = (panel2.Width - graphPanel1.Width) / 2;
                else graphPanel1.Left = 0;
                if (graphPanel1.Height < panel2.Height) graphPanel1.Top = (panel2.Height - graphPanel1.Height) / 2;
                else graphPanel1.Top = 0;
            }
            get { return graphPanel1.EditMode; }
        }
        /// <summary>
        /// Имя документа
        /// </summary>
        public String DocumentName
        {
            // The Schema setter also overwrites this value, and the Schema getter copies it back
            // into the schema.
            set { documentName = value; }
            get { return documentName; }
        }
        /// <summary>
        /// Печатать имя документа
        /// </summary>
        public bool PrintDocumentName
        {
            set { printDocumentName = value; }
            get { return printDocumentName; }
        }
        /// <summary>
        /// Для мыши только значки
        /// </summary>
        public bool MouseIconOnly
        {
            set { mouseIconOnly = value; }
            get { return mouseIconOnly; }
        }
        /// <summary>
        /// Признак необходимости сохранения в БД
        /// </summary>
        public bool EditStatusOfPanel
        {
            // The flag lives in the panel. The panel's Edited event reaches the host as
            // ChangeEditStatus.
            set { graphPanel1.EditedIt = value; }
            get { return graphPanel1.EditedIt; }
        }
        /// <summary>
        /// Размер холста
        /// </summary>
        public Size Holst
        {
            // An empty size is ignored, so the canvas is never set to 0×0 by this property.
            set { if (!value.IsEmpty) { graphPanel1.BeginWidth = value.Width; graphPanel1.BeginHeight = value.Height; } }
            // Returns the logical size, not the zoomed display size of the canvas.
            get { return new Size(graphPanel1.BeginWidth, graphPanel1.BeginHeight); }
        }
        /// <summary>
        /// Разрешение на редактирование холста
        /// </summary>
        public bool EnableEditHolst
        {
            // Disabling the group also disables the background-picture buttons inside it, not only
            // the size boxes.
            set { frHolst.Enabled = value; }
            get { return frHolst.Enabled; }
        }
        /// <summary>
        /// Количество графических элементов
        /// </summary>
        public int countGraphEl
        {
            get { return graphPanel1.CountGraphObjects; }
        }
        #endregion


        /// <summary>
        /// Добавление шаблона иконки
        /// </summary>
        /// <param name="idCl">Id класса</param>
        /// <param name="flInter">Интерактивная или нет (выводит просто так)</param>
        /// <param name="b">Рисунок</param>
        /// <param name="nam">Имя</param>
        /// <param name="toolT">Подсказка</param>
        public void AddTemplateIcon(int idCl, bool flInter, Bitmap b, string nam, string toolT)
        {
            // Template icons are accepted only while the canvas has no elements; later calls
            // return without any change.
            if (graphPanel1.CountGraphObjects > 0) return;
            // The panel stores the template. The icon menus are filled when the panel reports the
            // change through TemplateIconsChanged, which graphPanel1_TemplateIconsChanged handles.
            TemplateIcon template = new TemplateIcon(idCl, flInter, b, nam, toolT);
            graphPanel1.AddTemplateIcon(template);
        }
        /// <summary>
        /// Очищает шаблоны иконок
        /// </summary>
        public void ClearTemplateIcons()
        {
            // graphPanel1_TemplateIconsChanged treats a null template as a full clear and empties
            // both icon menus.
            graphPanel1.ClearTemplateIcons();
        }
        /// <summary>
        /// Получение списка иконок в зоне покрытия
        /// </summary>
        /// <param name="P">Полигон</param>
        /// <returns>Строка id-х темплейтов иконок</returns>
        public string GetListIconsInArea(PoligonEl P)
        {
            return graphPanel1.GetListIconsInArea(P);
        }


        /// <summary>
        /// Получение графического элемента по id
        /// </summary>
        /// <param name="ID">id элемента</param>
        /// <returns></returns>
        public GraphEllement GetElByID(int ID)
        {
            return graphPanel1.GetElByID(ID);
        }

        /// <summary>
        /// Получение иконки по id
        /// </summary>
        /// <param name="ID">id иконки</param>
        /// <returns></returns>
        public IconEl GetIconByID(int ID)
        {
            // BlinkIcon uses the same lookup and does nothing when it returns null.
            return graphPanel1.GetIconByID(ID);
        }


        /// <summary>
        /// Раскачивает иконку
        /// </summary>
        /// <param name="IDicon">id иконки</param>
        /// <param name="blink">true - раскачивать; false - нет</param>
        public void BlinkIcon(int IDicon, bool blink)
        {
            // An id with no matching icon gives null, and the call then has no effect.
            IconEl ic = graphPanel1.GetIconByID(IDicon);
            if (ic != null) ic.Blink = blink;
        }

        /// <summary>
        /// Очищает карту
        /// </summary>
        public void ClearMap()
        {
            // The relay table is cleared in place rather than replaced, so the host keeps its
            // reference to it.
            if (graphPanel1.TableRelayElements != null) graphPanel1.TableRelayElements.Clear();
            graphPanel1.ClearGraphObjects();
            if (graphPanel1.HolstPicture != null)
            {
                // The background bitmap is disposed here. Callers must not keep using a bitmap
                // they passed to Picture after ClearMap.
                graphPanel1.HolstPicture.Dispose();
                // The field is reset after the bitmap is disposed, so Picture returns null
                // afterwards.
                graphPanel1.HolstPicture = null;
            }
            // The toolbar is rebuilt because any element that was current is now gone.
            ConfigurationEditor();
        }

        /// <summary>
        /// Выводит инструменты согласно режиму работы
        /// </summary>
        private void ConfigurationEditor()
        {
            // This method rebuilds toolbar visibility entirely from EditMode, ActionEl and the
            // current element. Call it after any change to these values.
            if (graphPanel1.EditMode)
            {          
            	// Edit mode offers all four File items. The view-mode branch below keeps only Save
            	// to file and Print.
            	this.OpenMenuItem.Visible = true;
                this.SaveMenuFile.Visible = true;
                this.SaveMenuDB.Visible = true;
                this.PrintMenuItem.Visible = true;		
                this.addButton.Visible = true;
                if (graphPanel1.TableRelayFields == null) AddFieldBDMenuItem.Visible = false;
                else
                    if (graphPanel1.TableRelayFields.Columns.Count == 0) AddFieldBDMenuItem.Visible = false;
                    else AddFieldBDMenuItem.Visible = true;
                // The icon menus are shown only when templates of that kind exist; their items are
                // added in graphPanel1_TemplateIconsChanged.
                if (IconMenuItem.DropDownItems.Count > 0) IconMenuItem.Visible = true;
                else IconMenuItem.Visible = false;
                if (IconActMenuItem.DropDownItems.Count > 0) IconActMenuItem.Visible = true;
                else IconActMenuItem.Visible = false;
                // The editing tools are made visible first. The switch below hides Mark and Select
                // while a drawing tool is active.
                this.CopyButton.Visible = true;
                this.DelButton.Visible = true;
                this.Separator1.Visible = true;
                this.toolStripLabel1.Visible = false;
                this.MarkButton.Visible = true;
                this.SelectedButton.Visible = true;
                // The zone button stays visible only while a coverage area is being drawn. An
                // interactive icon in Mark mode shows it again further down.
                if (graphPanel1.ActionEl == enumActionEl.addCoverageArea) this.ZoneButton.Visible = true;
                else this.ZoneButton.Visible = false;
                this.AllignTextButton.Visible = true;
                this.Separator2.Visible = true;
                this.UnGroupButton.Visible = false;
                this.FormatingButton.Visible = true;
                this.Separator3.Visible = true;
                // The navigation buttons belong to view mode and are hidden while editing.
                this.Separator4.Visible = false;
                this.btnForward.Visible = false;
                this.btnBack.Visible = false;
                this.HelpButton.Visible = true;
                //
                this.CopyButton.Enabled = false;
                // In Select mode the states set by graphPanel1_ChangeSelected are left untouched,
                // so a multi-selection keeps its Delete and Format options.
                if (graphPanel1.ActionEl != enumActionEl.Select) this.DelButton.Enabled = false;
                this.AllignTextButton.Enabled = false;
                this.ZoneButton.Enabled = false;
                if (graphPanel1.ActionEl != enumActionEl.Select) this.FormatingButton.Enabled = false;
                if (graphPanel1.ActionEl != enumActionEl.Select) this.AllignMenuItem.Visible = false;
                if (graphPanel1.ActionEl != enumActionEl.Select) this.EqMenuItem.Visible = false;
                if (graphPanel1.ActionEl != enumActionEl.Select) this.LevelMenuItem.Visible = false;
                if (graphPanel1.ActionEl != enumActionEl.Select) this.RotateMenuItem.Visible = false;
                // All property groups are hidden first, and each case below shows only the groups
                // its element type uses.
                this.frHolst.Visible = false;
                this.frBorder.Visible = false;
                this.frBack.Visible = false;
                this.frFont.Visible = false;                
                // Each drawing case shows the tool's image in the label next to the mode buttons,
                // hides those buttons, and shows the property groups the new shape will use.
                switch (graphPanel1.ActionEl)
                {
                    case enumActionEl.newLine:
                        // Lines show border settings only, because a line has no fill.
                        this.toolStripLabel1.Image = this.LineMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        break;
                    case enumActionEl.newRectangle:
                        this.toolStripLabel1.Image = this.RectangleMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        this.frBack.Visible = true;
                        break;
                    case enumActionEl.newEllipse:
                        this.toolStripLabel1.Image = this.EllipceMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        this.frBack.Visible = true;
                        break;
                    case enumActionEl.newArc:
                        this.toolStripLabel1.Image = this.ArcMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        break;
                    case enumActionEl.newPie:
                        this.toolStripLabel1.Image = this.PieMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        this.frBack.Visible = true;
                        break;
                    case enumActionEl.newMultyLine:
                        this.toolStripLabel1.Image = this.MultyLineMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        break;
                    case enumActionEl.newRegion:
                        this.toolStripLabel1.Image = this.regionMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        this.frBack.Visible = true;
                        break;
                    case enumActionEl.newString:
                        // Text also shows the font group and enables the alignment split button.
                        // The button's remembered Tag sets the new box's alignment.
                        this.toolStripLabel1.Image = this.TextMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        this.frBack.Visible = true;
                        this.frFont.Visible = true;
                        this.AllignTextButton.Enabled = true;
                        break;
                    // Database text is set up the same as hand text here. The column to place is
                    // kept in indexAddField.
                    case enumActionEl.newStringBD:
                        this.toolStripLabel1.Image = this.TextMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        this.frBack.Visible = true;
                        this.frFont.Visible = true;
                        this.AllignTextButton.Enabled = true;
                        break;
                    // A picture uses border settings only.
                    case enumActionEl.newPicture:
                        this.toolStripLabel1.Image = this.PictureMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        break;
                    case enumActionEl.newPictureBD:
                        this.toolStripLabel1.Image = this.PictureMenuItem.Image;
                        this.toolStripLabel1.Visible = true;
                        this.MarkButton.Visible = false;
                        this.SelectedButton.Visible = false;
                        this.frBorder.Visible = true;
                        break;
                    // Plain icons change nothing here. dropDownItemIcon_Click adjusts the label
                    // and buttons right after this method returns.
                    case enumActionEl.newIcon:
                        break;
                    // The zone button shown here is hidden again when dropDownItemIcon_Click chose
                    // the tool. It is also disabled from above.
                    case enumActionEl.newActIcon:
                        this.ZoneButton.Visible = true;
                        break;
                    case enumActionEl.Mark:
                        this.toolStripLabel1.Visible = false;
                        this.MarkButton.Visible = true;
                        this.SelectedButton.Visible = true;
                        // The current element decides which groups appear. With no element, the
                        // canvas size group is shown instead.
                        GraphEllement ge = graphPanel1.GetCurrentEl();
                        if (ge == null)
                        {
                            this.frHolst.Visible = true;
                        }
                        else
                        {
                            // Only element types whose numeric value is below 13, groups excluded,
                            // get their pen settings loaded into the controls. Fill colour is
                            // loaded only for values below 11, and never for lines, arcs or
                            // curves, which have no fill.
                            if (ge.TypeEl < enumTypeGrahpElement.Icon && ge.TypeEl != enumTypeGrahpElement.Groupe)
                            {
                                // The pen width goes straight into the combo index, since item i
                                // of vComboBox1 stands for width i.
                                this.vComboBox1.SelectedIndex = (int)ge.SizePen;
                                // The item index equals the DashStyle value, as the list is built
                                // in GraphEditor_Load.
                                this.vComboBox2.SelectedIndex = (int)ge.LineStyle;
                                // Setting these controls raises their change handlers, which write
                                // the same values back into the current element.
                                this.vColorPicker1.SelectedColor = ge.ColorBorder;
                                if (ge.TypeEl < enumTypeGrahpElement.PictureHand && ge.TypeEl != enumTypeGrahpElement.Line && ge.TypeEl != enumTypeGrahpElement.Arc && ge.TypeEl != enumTypeGrahpElement.MultyLine) this.vColorPicker2.SelectedColor = ge.ColorBack;
                            }

                            // The cases differ only in which groups they show. Shapes, text,
                            // pictures and groups get Copy, Delete, Order, Rotate and Format,
                            // while icons get Delete alone.
                            switch (ge.TypeEl)
                            {
                                case enumTypeGrahpElement.Line:
                                    // линия
                                    this.frBorder.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.Rectangle:
                                    // прямоугольник
                                    this.frBorder.Visible = true;
                                    this.frBack.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.Ellipse:
                                    // элипс
                                    this.frBorder.Visible = true;
                                    this.frBack.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.Arc:
                                    // дуга
                                    this.frBorder.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.Pie:
                                    // сектор
                                    this.frBorder.Visible = true;
                                    this.frBack.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.MultyLine:
                                    // кривая
                                    this.frBorder.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.Region:
                                    // произвольный многоугольник
                                    this.frBorder.Visible = true;
                                    this.frBack.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.TextHand:
                                    // текст
                                    this.frBorder.Visible = true;
                                    this.frBack.Visible = true;
                                    this.frFont.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    AllignTextButton.Enabled = true;
                                    FormatingButton.Enabled = true;
                                    // The as-cast gives null for an element that is not a
                                    // StringEl. In that case the font controls keep their previous
                                    // values.
                                    StringEl t = ge as StringEl;
                                    if (t != null)
                                    {
                                        // While this flag is set, the font and colour handlers
                                        // return early, so loading the controls does not write a
                                        // new font back into the element.
                                        flLoadFontFromControl = true;
                                        VIBlend.WinForms.Controls.ListItem l = new VIBlend.WinForms.Controls.ListItem();
                                        // The font is found by matching the text of a new
                                        // ListItem, so the lookup depends on how vFontComboBox
                                        // compares its items.
                                        l.Text = t.FontText.Name; this.fcb.SelectedIndex = this.fcb.Items.IndexOf(l);
                                        // The size is truncated to an integer to match the list
                                        // entries "6" to "24". A size outside that list gives
                                        // index -1.
                                        this.comboBox1.SelectedIndex = comboBox1.Items.IndexOf(Convert.ToString((int)t.FontText.Size));
                                        // Changing these check boxes raises CheckedChanged on the
                                        // shared font handler, which returns early because the
                                        // flag is set.
                                        this.checkBox6.Checked = t.FontText.Bold;
                                        this.checkBox7.Checked = t.FontText.Italic;
                                        this.checkBox8.Checked = t.FontText.Underline;
                                        this.checkBox9.Checked = t.FontText.Strikeout;
                                        this.vColorPicker3.SelectedColor = t.ColorFont;
                                        // The flag is cleared after the last control is loaded, so
                                        // later changes by the user reach the element.
                                        flLoadFontFromControl = false;
                                    }
                                    break;
                                case enumTypeGrahpElement.TextBD:
                                    // текст БД
                                    this.frBorder.Visible = true;
                                    this.frBack.Visible = true;
                                    this.frFont.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    AllignTextButton.Enabled = true;
                                    FormatingButton.Enabled = true;
                                    // Loading is the same as for TextHand, since database text is
                                    // also a StringEl with the same font properties.
                                    StringEl s = ge as StringEl;
                                    if (s != null)
                                    {
                                        flLoadFontFromControl = true;
                                        VIBlend.WinForms.Controls.ListItem l = new VIBlend.WinForms.Controls.ListItem();
                                        l.Text = s.FontText.Name; this.fcb.SelectedIndex = this.fcb.Items.IndexOf(l);
                                        this.comboBox1.SelectedIndex = comboBox1.Items.IndexOf(Convert.ToString((int)s.FontText.Size));
                                        this.checkBox6.Checked = s.FontText.Bold;
                                        this.checkBox7.Checked = s.FontText.Italic;
                                        this.checkBox8.Checked = s.FontText.Underline;
                                        this.checkBox9.Checked = s.FontText.Strikeout;
                                        this.vColorPicker3.SelectedColor = s.ColorFont;
                                        flLoadFontFromControl = false;
                                    }
                                    break;
                                case enumTypeGrahpElement.PictureHand:
                                    // изображение
                                    this.frBorder.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                case enumTypeGrahpElement.PictureBD:
                                    // изображение БД
                                    this.frBorder.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                                // Icons cannot be copied, formatted or rotated here; only Delete
                                // is enabled.
                                case enumTypeGrahpElement.Icon:
                                    // иконка
                                    DelButton.Enabled = true;
                                    break;
                                // This is the only place the zone button is enabled, so a coverage
                                // area can start only from a selected interactive icon.
                                case enumTypeGrahpElement.IconAct:
                                    // иконка интерактивная
                                    DelButton.Enabled = true;
                                    ZoneButton.Visible = true;
                                    ZoneButton.Enabled = true;
                                    break;
                                // A group offers Ungroup, and no property group is shown for it.
                                case enumTypeGrahpElement.Groupe:
                                    // группа
                                    UnGroupButton.Visible = true;
                                    CopyButton.Enabled = true;
                                    DelButton.Enabled = true;
                                    LevelMenuItem.Visible = true;
                                    RotateMenuItem.Visible = true;
                                    FormatingButton.Enabled = true;
                                    break;
                            }
                        }
                        break;
                    // Select hides the property groups and leaves Delete, Format and Group as
                    // graphPanel1_ChangeSelected set them.
                    case enumActionEl.Select:
                        this.toolStripLabel1.Visible = false;
                        this.MarkButton.Visible = true;
                        this.SelectedButton.Visible = true;
                        this.frHolst.Visible = false;
                        this.frBorder.Visible = false;
                        this.frBack.Visible = false;
                        break;
                }
                // Outside Select the Group button is hidden. Inside Select it is left as
                // graphPanel1_ChangeSelected set it.
                if (graphPanel1.ActionEl != enumActionEl.Select) this.GroupButton.Visible = false;
            }
            else
            {
            	// View mode keeps only Save to file, Print, navigation and Help, and hides every
            	// property group.
            	this.OpenMenuItem.Visible = false;
                this.SaveMenuFile.Visible = true;
                this.SaveMenuDB.Visible = false;
                this.PrintMenuItem.Visible = true;		
                this.addButton.Visible = false;
                this.CopyButton.Visible = false;
                this.DelButton.Visible = false;
                this.Separator1.Visible = false;
                this.toolStripLabel1.Visible = false;
                this.MarkButton.Visible = false;
                this.AllignTextButton.Visible = false;
                this.ZoneButton.Visible = false;
                this.Separator2.Visible = false;
                this.SelectedButton.Visible = false;
                this.GroupButton.Visible = false;
                this.UnGroupButton.Visible = false;
                this.FormatingButton.Visible = false;
                this.Separator3.Visible = false;
                // Navigation is shown only in view mode. The host controls whether it is enabled
                // through SetEnableButtonNavigate.
                this.Separator4.Visible = true;
                this.btnForward.Visible = true;
                this.btnBack.Visible = true;
                this.HelpButton.Visible = true;
                this.frHolst.Visible = false;
                this.frBorder.Visible = false;
                this.frBack.Visible = false;
                this.frFont.Visible = false;
            }
        }

        /// <summary>
        /// Загрузка элемента управления
        /// </summary>
        private void GraphEditor_Load(object sender, EventArgs e)
        {
            #region Лицензия
            string license = @"<VIBLEND_LICENSE_KEY>";
            VIBlend.Utilities.Licensing.LicenseContent = license;
            #endregion
            // панелька
            this.graphPanel1.MouseWheel += new MouseEventHandler(graphPanel1_MouseWheel);
            // These two handlers are attached on Load rather than in the constructor, so they are
            // attached once per Load.
            this.graphPanel1.AddedCoverageArea += new GraphPanel.DelegatOfAddedCoverageArea(graphPanel1_AddedCoverageArea);
            // линия
            for (int i = 0; i <= 10; i++)
            {
                // Each bitmap matches imageList1's 60×10 image size.
                Bitmap b = new Bitmap(60, 10);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
                // Entry i is a line drawn with pen width i, so the image index and the combo index
                // both equal the width.
                if (i > 0)
                {
                    // Pen width i gives entry 1 a 1-px line, up to entry 10 with a 10-px line.
                    Pen p = new System.Drawing.Pen(System.Drawing.Color.Black, i);
                    g.DrawLine(p, new Point(0, 5), new Point(60, 5));
                    p.Dispose();
                }
                else
                {
                    // Entry 0 is a "no line" label on a wider 70-px bitmap instead of a stroke.
                    g.Dispose(); b.Dispose();
                    b = new Bitmap(70, 10);
                    g = System.Drawing.Graphics.FromImage(b);
                    StringFormat f = new StringFormat();
                    f.Alignment = StringAlignment.Center;
                    f.LineAlignment = StringAlignment.Center;
                    SolidBrush s = new SolidBrush(Color.Black);
                    g.DrawString("нет линии", new Font("Arial", 10f, System.Drawing.FontStyle.Regular), s, new Rectangle(0, 0, 60, 10), f);
                    s.Dispose();
                }
                g.Dispose();
                // Images are added in loop order, so the image index is i for every entry,
                // including the text bitmap at 0.
                this.imageList1.Images.Add(b);

                VIBlend.WinForms.Controls.ListItem l = new VIBlend.WinForms.Controls.ListItem();
                // Entry 0 gets text and no image. The others get an image and a description such
                // as " x3" for width 3.
                if (i > 0) l.ImageIndex = i;
                if (i > 0) l.Text = ""; else l.Text = "нет линии";
                if (i > 0) l.Description = " x" + i.ToString();
                // The list's position is the stored pen width, so line width 0 is the "no line"
                // entry.
                vComboBox1.Items.Add(l);
                vComboBox1.ShowGrip = false;
            }
            // Index 1 means a default pen width of 1.
            vComboBox1.SelectedIndex = 1;
            //
            string[] descrip = { "сплошная", "штрихи", "точки", "штрих-точка", "штрих-точка-точка" };
            for (int i = 0; i < 5; i++)
            {
                // Every style sample uses a 3-px black pen at the same size as the width samples;
                // only DashStyle differs.
                Bitmap b = new Bitmap(60, 10);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
                Pen p = new System.Drawing.Pen(System.Drawing.Color.Black, 3f);
                // The index is cast to DashStyle, so entries 0–4 are Solid, Dash, Dot, DashDot and
                // DashDotDot, matching the descrip array. vComboBox2_SelectedIndexChanged relies
                // on the same mapping.
                p.DashStyle = (DashStyle)i;
                g.DrawLine(p, new Point(0, 5), new Point(60, 5));
                g.Dispose(); p.Dispose();

                // Added in loop order, so imageList3 index i holds the sample for DashStyle i.
                this.imageList3.Images.Add(b);
                VIBlend.WinForms.Controls.ListItem l = new VIBlend.WinForms.Controls.ListItem();
                l.ImageIndex = i;
                l.Text = "";
                l.Description = descrip[i];
                vComboBox2.Items.Add(l);
                vComboBox2.ShowGrip = false;
            }
            // Index 0 is the solid style, which new elements take until the user picks another.
            vComboBox2.SelectedIndex = 0;
            //
            EditMode = false;
            ConfigurationEditor();
            //
            this.vColorPicker1.SelectedColor = Color.Black;
            this.vColorPicker2.SelectedColor = graphPanel1.BackColor;
            this.widthHolst.Value = graphPanel1.BeginWidth;
            this.heightHolst.Value = graphPanel1.BeginHeight;
            // Index 2 is the "8" entry, which matches the 8-pt Arial used for new text.
            this.comboBox1.SelectedIndex = 2;
            // FontComboBox
            fcb = new VIBlend.WinForms.Controls.vFontComboBox();
            fcb.UseDefaultDropDownWidth = false;
            fcb.UseDropDownButtonThemeBackground = false;
            fcb.UseDropDownDefaultSize = false;
            fcb.UseThemeBackColor = false;
            fcb.UseThemeBorderColor = false;
            fcb.UseThemeDropDownArrowColor = false;
            fcb.UseThemeFont = false;
            fcb.UseThemeForeColor = false;
            fcb.UseWaitCursor = false;
            fcb.DropDownResizeDirection = VIBlend.WinForms.Controls.SizingDirection.All;
            fcb.DropDownMaximumSize = new Size(150, 300);
            fcb.DropDownMinimumSize = new Size(150, 300);
            fcb.Parent = this.frFont;
            fcb.Size = new Size(120, 20);
            fcb.Location = new Point(5, 16);
            fcb.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLACK;
            fcb.SelectedFont = new Font("Arial", 8f);
            fcb.Visible = true;
            fcb.Enabled = true;
            fcb.Show();
            // The handler is subscribed only after SelectedFont is set, so choosing Arial 8 above
            // does not reach vFontComboBox1_SelectedIndexChanged.
            fcb.SelectedIndexChanged += vFontComboBox1_SelectedIndexChanged;
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // The switch uses Name, so tool-window buttons created by ToolPanelMenuItem_Click with
            // the menu item's Name reach the same case. A name not listed leaves ActionEl as it
            // was, but the toolbar is still rebuilt.
            ToolStripItem b = sender as ToolStripItem;
            switch (b.Name)
            {
                case "LineMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newLine;
                    break;
                case "RectangleMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newRectangle;
                    break;
                case "EllipceMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newEllipse;
                    break;
                case "ArcMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newArc;
                    break;
                case "PieMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newPie;
                    break;
                case "regionMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newRegion;
                    break;
                case "MultyLineMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newMultyLine;
                    break;
                case "TextMenuItem":
                    // A new text box uses the last alignment chosen. If none was chosen yet, it
                    // defaults to left-top.
                    if (this.AllignTextButton.Tag == null)
                    {
                        // Copies the left-top item's image and its Tag "1", which GiveCoordinates
                        // later casts to enumAllignText.
                        this.AllignTextButton.Image = this.LeftTopMenuItem.Image;
                        this.AllignTextButton.Tag = this.LeftTopMenuItem.Tag;
                    }
                    graphPanel1.ActionEl = enumActionEl.newString;
                    break;
                case "PictureMenuItem":
                    graphPanel1.ActionEl = enumActionEl.newPicture;
                    break;
            }
            ConfigurationEditor();
        }
        private void dropDownItemBD_Click(object sender, EventArgs e)
        {
            ToolStripItem b = sender as ToolStripItem;
            // A sender that is not a ToolStripItem is ignored.
            if (b != null)
            {
                // The field index is cleared first, so a click whose Tag lookup fails cannot leave
                // a stale column selected.
                indexAddField = -1;
                // The Tag is the column index stored by the TableRelayFields setter or passed on
                // by the tool window. The column's type decides between text and picture.
                string tip = graphPanel1.TableRelayFields.Columns[(int)b.Tag].DataType.ToString();
                if (this.AllignTextButton.Tag == null)
                {
                    this.AllignTextButton.Image = this.LeftTopMenuItem.Image;
                    this.AllignTextButton.Tag = this.LeftTopMenuItem.Tag;
                }
                // A column of any other type leaves ActionEl unchanged, although indexAddField is
                // still set below.
                if (tip == "System.String") graphPanel1.ActionEl = enumActionEl.newStringBD;
                else if (tip == "System.Byte[]") graphPanel1.ActionEl = enumActionEl.newPictureBD;
                // The index is consumed, and reset to -1, when the rectangle is drawn in
                // graphPanel1_GiveCoordinates.
                indexAddField = (int)b.Tag;
                ConfigurationEditor();
            }
        }
        private void dropDownItemIcon_Click(object sender, EventArgs e)
        {
            ToolStripItem b = sender as ToolStripItem;
            // As with the field items, the sender may be a menu item or a tool-window button
            // carrying the same Name and Tag.
            if (b != null)
            {
                idAddIcon = -1;
                // Item names are copied from the parent menu in graphPanel1_TemplateIconsChanged,
                // which is how this handler tells plain icons from interactive ones.
                if (b.Name == "IconMenuItem") graphPanel1.ActionEl = enumActionEl.newIcon;
                else if (b.Name == "IconActMenuItem") graphPanel1.ActionEl = enumActionEl.newActIcon;
                // The Tag holds the template class id, which FindTemplateIcon uses on the next
                // draw.
                idAddIcon = (int)b.Tag;
                ConfigurationEditor();
                // ConfigurationEditor is called first and then partly overridden, so the label
                // shows the chosen icon's own image.
                toolStripLabel1.Image = b.Image;
                toolStripLabel1.Visible = true;
                this.MarkButton.Visible = false;
                this.SelectedButton.Visible = false;
                this.ZoneButton.Visible = false;
            }
        }
        /// <summary>
        /// Включает режим отметки
        /// </summary>
        private void MarkButton_Click(object sender, EventArgs e)
        {
            // Mark is the mode for choosing one element to edit. ConfigurationEditor then shows
            // that element's settings.
            graphPanel1.ActionEl = enumActionEl.Mark;
            ConfigurationEditor();
        }

        private void SelectedButton_Click(object sender, EventArgs e)
        {
            // In Select the toolbar keeps the states that graphPanel1_ChangeSelected set for the
            // selection.
            graphPanel1.ActionEl = enumActionEl.Select;
            ConfigurationEditor();
        }

        /// <summary>
        /// Зумирование
        /// </summary>
        /// <param name="delta">Размер</param>
        private void Zoom(int delta)
        {
            int vh = 0;
            int vw = 0;

            // The new height is based on the displayed height, so each call is relative to the
            // current zoom.
            vh = this.graphPanel1.Height + delta;
            // The width follows the height at the canvas aspect ratio. With 600×450 and a new
            // height of 488, the width is (int)(488×1.333) = 650.
            vw = (int)(vh * ((float)graphPanel1.BeginWidth / (float)graphPanel1.BeginHeight));
            // Growing is always allowed. Shrinking is allowed only while the result still fills
            // the viewport in at least one direction.
            if (vh >= panel2.Height || vw >= panel2.Width || delta >= 0)
            {
                this.graphPanel1.Height = vh;
                this.graphPanel1.Width = vw;

                int top = 0;
                int left = 0;
                // Half the delta is taken off the top, and a matching amount off the left, so zoom
                // stays roughly centred. The offsets are then clamped so no gap opens at the right
                // or bottom, and never go above zero.
                top = this.graphPanel1.Top - delta / 2;
                if (this.graphPanel1.Height + top < this.panel2.Height) top = this.panel2.Height - this.graphPanel1.Height;
                if (top > 0) top = 0;
                // The left shift uses integer delta/2 before scaling. A delta of 5 gives 2, times
                // 600/450 gives 2.67, which truncates to 2.
                left = this.graphPanel1.Left - (int)((delta / 2) * ((float)graphPanel1.BeginWidth / (float)graphPanel1.BeginHeight));
                if (this.graphPanel1.Width + left < this.panel2.Width) left = this.panel2.Width - this.graphPanel1.Width;
                if (left > 0) left = 0;

                // A canvas smaller than the viewport in a direction is centred there instead of
                // using the clamped offset.
                if (graphPanel1.Width < panel2.Width) graphPanel1.Left = (panel2.Width - graphPanel1.Width) / 2;
                else graphPanel1.Left = left;
                if (graphPanel1.Height < panel2.Height) graphPanel1.Top = (panel2.Height - graphPanel1.Height) / 2;
                else graphPanel1.Top = top;
            }
        }

        /// <summary>
        /// Перемещает панель графиков
        /// </summary>
        /// <param name="dx">x</param>
        /// <param name="dy">y</param>
        private void MoveGP(int dx, int dy)
        {
            // A positive dx or dy moves the canvas left or up. For example, with a 500-px
            // viewport, an 800-px canvas at Top 0 and dy 400, top becomes −400, and the bottom-gap
            // check then moves it to −300.
            int top = 0;
            int left = 0;
            top = this.graphPanel1.Top - dy;
            // Panning is clamped the same way as zooming: the canvas never leaves empty space at
            // the bottom or right, and its offset never goes positive.
            if (this.graphPanel1.Height + top < this.panel2.Height) top = this.panel2.Height - this.graphPanel1.Height;
            if (top > 0) top = 0;
            if (graphPanel1.Height < panel2.Height) graphPanel1.Top = (panel2.Height - graphPanel1.Height) / 2;
            else graphPanel1.Top = top;

            left = this.graphPanel1.Left - dx;
            if (this.graphPanel1.Width + left < this.panel2.Width) left = this.panel2.Width - this.graphPanel1.Width;
            if (left > 0) left = 0;
            if (graphPanel1.Width < panel2.Width) graphPanel1.Left = (panel2.Width - graphPanel1.Width) / 2;
            else graphPanel1.Left = left;
        }


        /// <summary>
        /// Изменение размера панели
        /// </summary>
        private void panel2_Resize(object sender, EventArgs e)
        {
            // InitializeComponent wires this handler before the constructor creates the canvas, so
            // early layout calls arrive while graphPanel1 is null.
            if (graphPanel1 == null) return;
            // In view mode the canvas is scaled to fit the viewport at its logical aspect ratio.
            // With 600×450 and a 758×558 viewport, 1.333 is below 1.358, so the height is fitted:
            // 558 high and (int)(558×1.333) = 744 wide.
            if (!graphPanel1.EditMode)
            {
                // подгоняем размеры
                if ((float)graphPanel1.BeginWidth / (float)graphPanel1.BeginHeight >= (float)this.panel2.Width / (float)this.panel2.Height)
                {
                    graphPanel1.Width = this.panel2.Width;
                    graphPanel1.Height = (int)(graphPanel1.Width * ((float)graphPanel1.BeginHeight / (float)graphPanel1.BeginWidth));
                }
                else
                {
                    graphPanel1.Width = (int)(this.panel2.Height * ((float)graphPanel1.BeginWidth / (float)graphPanel1.BeginHeight));
                    graphPanel1.Height = this.panel2.Height;
                }
                // A step in and out reapplies Zoom's clamping and centring to the fitted size.
                Zoom(1); Zoom(-1);
            }
            // In edit mode only centring applies, and the canvas keeps its size.
            if (graphPanel1.Width < panel2.Width) graphPanel1.Left = (panel2.Width - graphPanel1.Width) / 2;
            else graphPanel1.Left = 0;
            if (graphPanel1.Height < panel2.Height) graphPanel1.Top = (panel2.Height - graphPanel1.Height) / 2;
            else graphPanel1.Top = 0;
        }
  
        /// <summary>
        /// Толщина линии
        /// </summary>
        private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (-1) is ignored, so the preview and the element keep their last
            // width.
            if (this.vComboBox1.SelectedIndex < 0) return;
            // The preview bitmap has the PictureBox's size. The previous image is disposed only
            // after the new one has been assigned.
            Bitmap b = new Bitmap(this.pictureBox1.Width, this.pictureBox1.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
            g.Clear(this.vComboBox1.BackColor);            

            // Entry 0 is drawn as text in a 7-pt font rather than taken from the image list.
            if (vComboBox1.SelectedIndex > 0)
            {
                // The preview is centred with the 60×10 image size; in a 50×20 box it starts at
                // (-5, 5).
                g.DrawImage(vComboBox1.ListBox.ImageList.Images[vComboBox1.SelectedIndex], new Point((pictureBox1.Width - 60) / 2, (pictureBox1.Height - 10) / 2));                
            }
            else
            {
                StringFormat f = new StringFormat();
                f.Alignment = StringAlignment.Center;
                f.LineAlignment = StringAlignment.Center;
                SolidBrush s = new SolidBrush(Color.Black);
                g.DrawString("нет линии", new Font("Arial", 7f, System.Drawing.FontStyle.Regular), s, new Rectangle(0, 0, pictureBox1.Width, pictureBox1.Height), f);
                s.Dispose();
            }

            g.Dispose();
            Image old = this.pictureBox1.Image;
            this.pictureBox1.Image = b;
            if (old != null) old.Dispose();
            // The preview redraws at once rather than waiting for the next paint.
            this.pictureBox1.Refresh();

            GraphEllement ge = graphPanel1.GetCurrentEl();
            // A change also applies to the current element, including when ConfigurationEditor
            // sets the index while loading that element.
            if (ge != null) ge.SizePen = this.vComboBox1.SelectedIndex;
        }
        /// <summary>
        /// Стиль линии
        /// </summary>
        private void vComboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.vComboBox2.SelectedIndex < 0) return;
            Bitmap b = new Bitmap(this.pictureBox2.Width, this.pictureBox2.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
            g.Clear(this.vComboBox2.BackColor);
            // The sample is read from imageList3 at the combo index, and each of the five entries
            // has an image there.
            g.DrawImage(vComboBox2.ListBox.ImageList.Images[vComboBox2.SelectedIndex], new Point((pictureBox2.Width - 60) / 2, (pictureBox2.Height - 10) / 2));
            g.Dispose();
            Image old = this.pictureBox2.Image;
            this.pictureBox2.Image = b;
            if (old != null) old.Dispose();
            this.pictureBox2.Refresh();

            GraphEllement ge = graphPanel1.GetCurrentEl();
            if (ge != null)
            {
                // The combo index maps to DashStyle, in the same order as the images built in
                // GraphEditor_Load.
                ge.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
            }
        }
        /// <summary>
        /// Цвет границы
        /// </summary>
        private void vColorPicker1_SelectedColorChanged_1(object sender, EventArgs e)
        {
            // The new border colour goes to whichever element is current, of any type.
            GraphEllement ge = graphPanel1.GetCurrentEl();
            if (ge != null)
            {
                ge.ColorBorder = this.vColorPicker1.SelectedColor;
            }
        }
        /// <summary>
        /// Цвет заливки
        /// </summary>
        private void vColorPicker2_SelectedColorChanged(object sender, EventArgs e)
        {
            // The fill colour is written even to types whose settings do not show the fill group.
            GraphEllement ge = graphPanel1.GetCurrentEl();
            if (ge != null)
            {
                ge.ColorBack = this.vColorPicker2.SelectedColor;
            }
        }
        /// <summary>
        /// Ширина холста
        /// </summary>
        private void widthHolst_ValueChanged(object sender, EventArgs e)
        {
            // While a background picture is set, the canvas size follows the picture: the control
            // is set back, and that raises this handler once more with a matching value.
            if (graphPanel1.HolstPicture == null) graphPanel1.BeginWidth = (int)this.widthHolst.Value;
            else widthHolst.Value = graphPanel1.BeginWidth;
        }
        /// <summary>
        /// Высота холста
        /// </summary>
        private void heightHolst_ValueChanged(object sender, EventArgs e)
        {
            // The cast drops any fraction from the decimal. The designer Maximum of 4096 bounds
            // the height, as widthHolst does for the width.
            if (graphPanel1.HolstPicture == null) graphPanel1.BeginHeight = (int)this.heightHolst.Value;
            else heightHolst.Value = graphPanel1.BeginHeight;
        }
        /// <summary>
        /// Копируем текущий элемент
        /// </summary>
        private void CopyButton_Click(object sender, EventArgs e)
        {
            GraphEllement ge =graphPanel1.GetCurrentEl().CopyEl();
            if (ge == null) return;
            // The copy is shifted 5 px right and down so it does not fully cover the original. For
            // a group, each member is shifted.
            int dif = 5;
            // For a group, the member points are moved rather than any coordinates of the group
            // itself.
            if (ge.TypeEl == enumTypeGrahpElement.Groupe)
            {
                UnionEl u = ge as UnionEl;
                if (u != null)
                {
                    foreach (GraphEllement ge1 in u.GraphObjects)
                    {
                        for (int i = 0; i < ge1.KoordEl.Count; i++)
                        {
                            // changeKoord sets point i, so a point at (10, 20) becomes (15, 25).
                            ge1.changeKoord(ge1.KoordEl[i].X + dif, ge1.KoordEl[i].Y + dif, i);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < ge.KoordEl.Count; i++)
                {
                    ge.changeKoord(ge.KoordEl[i].X + dif, ge.KoordEl[i].Y + dif, i);
                }
            }
            // The copy is added with the true flag, unlike shapes drawn by hand.
            graphPanel1.AddGraphElement(ge, true);
        }

        /// <summary>
        /// Удаляем выделенные элементы
        /// </summary>
        private void DelButton_Click(object sender, EventArgs e)
        {
            // Confirmation happens inside DeleteElements through the Deleting event, which is
            // handled in graphPanel1_Deleting.
            graphPanel1.DeleteElements();
            // The toolbar is rebuilt so that Delete, Copy and Format match whatever is still
            // current.
            ConfigurationEditor();
        }
        /// <summary>
        /// Создает группу
        /// </summary>
        private void GroupButton_Click(object sender, EventArgs e)
        {
            // After grouping, the result is a single group: alignment and equal-size are hidden,
            // and order and rotation are offered.
            graphPanel1.Grouping();
            this.UnGroupButton.Visible = true;
            FormatingButton.Enabled = true;
            // Alignment and equal size need several elements, so they are hidden for the single
            // group that results.
            this.AllignMenuItem.Visible = false;
            this.EqMenuItem.Visible = false;
            this.LevelMenuItem.Visible = true;
            this.RotateMenuItem.Visible = true;
        }
        /// <summary>
        /// Разбивает группу на элементы
        /// </summary>
        private void UnGroupButton_Click(object sender, EventArgs e)
        {
            graphPanel1.UnGrouping();
            this.UnGroupButton.Visible = false;
            FormatingButton.Enabled = true;
            // The alignment items offered depend on whether GetSelectedMarkEl finds an element.
            // With one, edge alignment and equal size are offered; without one, only centring is
            // offered.
            if (graphPanel1.GetSelectedMarkEl() != null)
            {
                // The same layout as for a multi-selection in graphPanel1_ChangeSelected with a
                // marked element.
                this.AllignMenuItem.Visible = true;
                this.LeftMenuItem.Visible = true;
                this.CentrMenuItem.Visible = true;
                this.RightMenuItem.Visible = true;
                this.Separator6.Visible = true;
                this.TopMenuItem.Visible = true;
                this.MidMenuItem.Visible = true;
                this.BottomMenuItem.Visible = true;
                this.Separator7.Visible = false;
                this.HorizontMenuItem.Visible = false;
                this.VerticalMenuItem.Visible = false;
                this.EqMenuItem.Visible = true;
            }
            else
            {
                this.AllignMenuItem.Visible = true;
                this.LeftMenuItem.Visible = false;
                this.CentrMenuItem.Visible = false;
                this.RightMenuItem.Visible = false;
                this.Separator6.Visible = false;
                this.TopMenuItem.Visible = false;
                this.MidMenuItem.Visible = false;
                this.BottomMenuItem.Visible = false;
                this.Separator7.Visible = false;
                this.HorizontMenuItem.Visible = true;
                this.VerticalMenuItem.Visible = true;
                this.EqMenuItem.Visible = false;
            }
            // After ungrouping, Order and Rotate are hidden, as for any multi-selection.
            this.LevelMenuItem.Visible = false;
            this.RotateMenuItem.Visible = false;
        }

        /// <summary>
        /// Вверх
        /// </summary>
        private void UpMenuItem_Click(object sender, EventArgs e)
        {
            // The order change applies only to the element at IndexSelectEl.
            graphPanel1.ChangeLevel(graphPanel1.IndexSelectEl, enumActionLevel.Up);
        }
        /// <summary>
        /// Вниз
        /// </summary>
        private void DownMenuItem_Click(object sender, EventArgs e)
        {
            // As with Up, only the element at IndexSelectEl moves, here one level down.
            graphPanel1.ChangeLevel(graphPanel1.IndexSelectEl, enumActionLevel.Down);
        }
        /// <summary>
        /// Совсем вверх
        /// </summary>
        private void UpAllMenuItem_Click(object sender, EventArgs e)
        {
            // Moves the selected element above all others.
            graphPanel1.ChangeLevel(graphPanel1.IndexSelectEl, enumActionLevel.UpAll);
        }
        /// <summary>
        /// Совсем вниз
        /// </summary>
        private void DownAllMenuItem_Click(object sender, EventArgs e)
        {
            // Moves the selected element below all others.
            graphPanel1.ChangeLevel(graphPanel1.IndexSelectEl, enumActionLevel.DownAll);
        }

        /// <summary>
        /// The nine alignment handlers follow one pattern. The split button takes the item's image
        /// and Tag, and a current text element gets the matching enumAllignText value at once.
        /// </summary>
        private void LeftTopMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = LeftTopMenuItem.Image;
            AllignTextButton.Tag = LeftTopMenuItem.Tag;
            // Only text elements take alignment. The button still remembers the choice for the
            // next text box.
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.LeftTop;
            }
        }
        /// <summary>
        /// Tag "2" and CenterTop. The split button's main click later casts the same Tag.
        /// </summary>
        private void CentrTopMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = CentrTopMenuItem.Image;
            AllignTextButton.Tag = CentrTopMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.CenterTop;
            }
        }
        /// <summary>
        /// Tag "3" and RightTop.
        /// </summary>
        private void RightTopMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = RightTopMenuItem.Image;
            AllignTextButton.Tag = RightTopMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.RightTop;
            }
        }
        /// <summary>
        /// Tag "4" and LeftCenter, the middle row's left position.
        /// </summary>
        private void LeftMidMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = LeftMidMenuItem.Image;
            AllignTextButton.Tag = LeftMidMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.LeftCenter;
            }
        }
        /// <summary>
        /// Tag "5" and Center, both centred horizontally and in the middle vertically.
        /// </summary>
        private void CentrMidMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = CentrMidMenuItem.Image;
            AllignTextButton.Tag = CentrMidMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.Center;
            }
        }
        /// <summary>
        /// Tag "6" and RightCenter.
        /// </summary>
        private void RightMidMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = RightMidMenuItem.Image;
            AllignTextButton.Tag = RightMidMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.RightCenter;
            }
        }
        /// <summary>
        /// Tag "7" and LeftBottom.
        /// </summary>
        private void LeftBottomMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = LeftBottomMenuItem.Image;
            AllignTextButton.Tag = LeftBottomMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.LeftBottom;
            }
        }
        /// <summary>
        /// Tag "8" and CenterBottom.
        /// </summary>
        private void CentrBottomMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = CentrBottomMenuItem.Image;
            AllignTextButton.Tag = CentrBottomMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.CenterBottom;
            }
        }
        /// <summary>
        /// Tag "9" and RightBottom, the last of the nine Tags that the split button casts.
        /// </summary>
        private void RightBottomMenuItem_Click(object sender, EventArgs e)
        {
            AllignTextButton.Image = RightBottomMenuItem.Image;
            AllignTextButton.Tag = RightBottomMenuItem.Tag;
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.AllignText = enumAllignText.RightBottom;
            }
        }
        /// <summary>
        /// Текст
        /// </summary>
        private void AllignTextButton_ButtonClick(object sender, EventArgs e)
        {
            // The main part of the split button applies the alignment it last remembered to the
            // current text element again.
            if (graphPanel1.GetCurrentEl() != null && (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD))
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                // The Tag values "1" to "9" are cast directly to enumAllignText, so the enum
                // values must follow that order.
                se.AllignText = (enumAllignText)Convert.ToInt32(AllignTextButton.Tag);
            }
        }

        private void flowLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Шрифт
        /// </summary>
        private void vFontComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (graphPanel1.GetCurrentEl() == null) return;
            // The handler returns early while ConfigurationEditor is loading controls from an
            // element; see flLoadFontFromControl.
            if (flLoadFontFromControl) return;
            // Elements that are not text are left unchanged.
            if (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD)
            {
                FontStyle fs = FontStyle.Regular;
                if (checkBox6.Checked) fs = fs | FontStyle.Bold;
                if (checkBox7.Checked) fs = fs | FontStyle.Italic;
                if (checkBox8.Checked) fs = fs | FontStyle.Underline;
                if (checkBox9.Checked) fs = fs | FontStyle.Strikeout;
                // Size comes from the selected list text (with none selected the element keeps its
                // size), and the font name from the font combo.
                // Bold, italic, underline and strikeout are combined as flags.
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                // For example, Arial selected, "12" in the list and Bold and Italic checked give a
                // 12-pt Arial with Bold | Italic.
                Font fn = new Font(this.fcb.SelectedFont.Name, this.comboBox1.SelectedItem == null ? se.FontText.Size : (float)Convert.ToDecimal(this.comboBox1.SelectedItem), fs);
                se.FontText = fn;
            }
        }
        /// <summary>
        /// Цвет шрифта
        /// </summary>
        private void vColorPicker3_SelectedColorChanged(object sender, EventArgs e)
        {
            // Loading a text element sets vColorPicker3 while the flag is on, so that load does
            // not write back here.
            if (graphPanel1.GetCurrentEl() == null) return;
            if (flLoadFontFromControl) return;
            if (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextHand || graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.TextBD)
            {
                StringEl se = graphPanel1.GetCurrentEl() as StringEl;
                se.ColorFont = this.vColorPicker3.SelectedColor;
            }
        }

        private void rMenuItem_Click(object sender, EventArgs e)
        {
            // All rotation items share this handler and differ only in their Tag.
            ToolStripMenuItem b = sender as ToolStripMenuItem;
            if (b != null)
            {
                GraphEllement ge = graphPanel1.GetCurrentEl();
                if (ge != null)
                {
                    // The rotation is absolute, not added to the current angle: the Tag holds the
                    // final angle in degrees, and "0" resets it.
                    ge.AngleRotate = (float)Convert.ToDouble(b.Tag);
                }
            }
        }

        private void ZoneButton_Click(object sender, EventArgs e)
        {
            // With no current element, or one of another type, the click only resets the button
            // states and rebuilds the toolbar.
            if (graphPanel1.GetCurrentEl() != null)
            {
                if (graphPanel1.GetCurrentEl().TypeEl == enumTypeGrahpElement.IconAct)
                {
                    // The coverage mode starts only when an interactive icon is current. The
                    // button is unchecked either way, and Mark is shown checked.
                    graphPanel1.ActionEl = enumActionEl.addCoverageArea;
                }
            }
            ZoneButton.CheckState = CheckState.Unchecked;
            MarkButton.CheckState = CheckState.Checked;
            ConfigurationEditor();
        }

        private void AlignElementsMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem b = sender as ToolStripMenuItem;
            if (b != null)
            {
                // The menu Tags "0" to "7" are cast to enumAllignElements, so the enum order must
                // match the menu.
                graphPanel1.AllignElements((enumAllignElements)Convert.ToInt32(b.Tag));
            }
        }

        private void EqMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem b = sender as ToolStripMenuItem;
            if (b != null)
            {
                // Tags 0, 1 and 2 select equal width, equal height and equal size.
                graphPanel1.EqualSize((enumEqualSize)Convert.ToInt32(b.Tag));
            }
        }

        /// <summary>
        /// The host receives this editor as sender, not the panel.
        /// </summary>
        private void graphPanel1_MouseClickEllement(object source, MouseEventArgs e, GraphEllement ge, int index)
        {
            // With mouseIconOnly set, only interactive icons reach the host's mouse events.
            if (this.mouseIconOnly && ge.TypeEl != enumTypeGrahpElement.IconAct) return;
            if (MouseClickEllement != null) MouseClickEllement(this, e, ge, index);
        }
        private void graphPanel1_MouseDoubleClickEllement(object source, MouseEventArgs e, GraphEllement ge, int index)
        {
            if (this.mouseIconOnly && ge.TypeEl != enumTypeGrahpElement.IconAct) return;
            if (MouseDoubleClickEllement != null) MouseDoubleClickEllement(this, e, ge, index);
        }
        /// <summary>
        /// The popup is decided before the mouseIconOnly filter below, so whether it opens does not
        /// depend on the host's subscription.
        /// </summary>
        private void graphPanel1_MouseDownEllement(object source, MouseEventArgs e, GraphEllement ge, int index)
        {
            // всплывающая подсказка
            IconEl ic = ge as IconEl;
            if (ic != null)
            {
                if (ic.TypeEl == enumTypeGrahpElement.IconAct)
                {
                    // The description popup opens only in view mode, on a left press, for an icon
                    // with RTF text, and only when no popup is already open. graphPanel1_MouseUp
                    // removes it.
                    if (rTB == null && !graphPanel1.EditMode && e.Button == System.Windows.Forms.MouseButtons.Left && ic.DescrTextRTF != "")
                    {
                        rTB = new RichTextBox();
                        rTB.Width = 200;
                        rTB.Height = 100;
                        // For example, an icon ending at x = 450 puts the popup at 450 to 650. If
                        // Parent.Width minus Left is only 600, the popup moves so that it ends at
                        // the icon's left edge.
                        rTB.Left = ic.OutRect.Right;
                        // The popup goes right of and below the icon, and flips to the left or
                        // above if it would cross the visible area or the panel edge.
                        if (rTB.Left + rTB.Width > graphPanel1.Parent.Width - graphPanel1.Left || rTB.Left + rTB.Width > graphPanel1.DisplayRectangle.Right)
                        {
                            rTB.Left = ic.OutRect.Left - rTB.Width;
                        }
                        rTB.Top = ic.OutRect.Bottom;
                        if (rTB.Top + rTB.Height > graphPanel1.Parent.Height - graphPanel1.Top || rTB.Top + rTB.Height > graphPanel1.DisplayRectangle.Bottom)
                        {
                            rTB.Top = ic.OutRect.Top - rTB.Height;
                        }
                        rTB.ScrollBars = RichTextBoxScrollBars.Vertical;
                        rTB.BackColor = System.Drawing.SystemColors.Info;
                        rTB.Visible = true;
                        rTB.Enabled = true;
                        rTB.ReadOnly = true;
                        // The description is loaded after the box is set up, and ReadOnly stops it
                        // from being edited.
                        rTB.Rtf = ic.DescrTextRTF;
                        rTB.BorderStyle = BorderStyle.FixedSingle;
                        // The popup is parented to the canvas, so its coordinates are canvas
                        // coordinates and it moves with the canvas.
                        rTB.Parent = graphPanel1;
                    }
                }
            }

            if (this.mouseIconOnly && ge.TypeEl != enumTypeGrahpElement.IconAct) return;
            if (MouseDownEllement != null) MouseDownEllement(this, e, ge ,index);
        }

        private void graphPanel1_MouseUpEllement(object source, MouseEventArgs e, GraphEllement ge, int index)
        {
            if (this.mouseIconOnly && ge.TypeEl != enumTypeGrahpElement.IconAct) return;
            if (MouseUpEllement != null) MouseUpEllement(this, e, ge, index);
        }

        private void graphPanel1_AddedCoverageArea(object source, IconEl ic)
        {
            // The toolbar is rebuilt before the host is told, so it matches the panel's mode by
            // the time the host handler runs.
            ConfigurationEditor();
            if (AddedCoverageArea != null) AddedCoverageArea(this, ic);
        }

        private void graphPanel1_LocationChanged(object sender, EventArgs e)
        {
            // In edit mode a position change that is not a tracked scroll or wheel move is undone
            // by scrolling back to the saved position. A tracked move instead saves the new
            // position.
            if (!flMoov && graphPanel1.EditMode)
            {
                if (graphPanel1.Location.X != PozGP.X || graphPanel1.Location.Y != PozGP.Y)
                {
                    // AutoScrollPosition takes positive values while locations are negative, so
                    // PozGP is negated to scroll back to it.
                    this.panel2.AutoScrollPosition = new Point(-PozGP.X, -PozGP.Y);
                }
            }
            else
            {
                if (flMoov && graphPanel1.EditMode)
                {
                    // A tracked move makes the new position the one to return to later.
                    PozGP.X = graphPanel1.Location.X;
                    PozGP.Y = graphPanel1.Location.Y;
                }
            }
            // The flag is cleared after each location change, so it covers only one move.
            flMoov = false;
        }
        /// <summary>
        /// Закончили работу с панелью
        /// </summary>
        private void graphPanel1_Leave(object sender, EventArgs e)
        {
            // Losing focus ends any pending tracked move, so the next untracked change is undone.
            flMoov = false;
        }
        /// <summary>
        /// Мышь за пределами панели
        /// </summary>
        private void graphPanel1_MouseLeave(object sender, EventArgs e)
        {
            flMoov = false;
        }


        /// <summary>
        /// Press and move points in canvas coordinates, used only for drag-panning in view mode.
        /// </summary>
        int xDown;
        int yDown;
        int xMove;
        int yMove;

        private void graphPanel1_MouseDown(object sender, MouseEventArgs e)
        {
            xDown = e.X;
            yDown = e.Y;
            // Drag-panning works only in view mode; in edit mode the mouse belongs to the drawing
            // tools.
            if (!graphPanel1.EditMode) flMove = true;
        }

        private void graphPanel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!graphPanel1.EditMode && flMove)
            {
                // A move event with no change from the press point does nothing.
                if (xDown != e.X || yDown != e.Y)
                {
                    xMove = e.X;
                    yMove = e.Y;
                    // The offset is measured from the press point in canvas coordinates. The
                    // canvas moves under the cursor, so the press point keeps tracking it.
                    MoveGP(xDown - xMove, yDown - yMove);
                }
            }
        }

        private void graphPanel1_MouseUp(object sender, MouseEventArgs e)
        {
            if (!graphPanel1.EditMode)  flMove = false;
            // Releasing the mouse closes the description popup and returns focus to the canvas, so
            // keyboard zoom keeps working.
            if (rTB != null)
            {
                rTB.Dispose();
                rTB = null;
                graphPanel1.Focus();
            }
            // The toolbar is rebuilt after every mouse release, so it follows selection changes
            // made by clicking.
            ConfigurationEditor();
        }

        /// <summary>
        /// Окошко при удалении
        /// </summary>
        private void graphPanel1_Deleting(object source, int count, ref bool Cansel, GraphEllement ge)
        {
            // With nothing selected, deletion goes ahead without asking.
            if (count < 1) return;
            if (ge != null)
            {
                string s = "";
                // The label names the element type. Fone, and any type not listed, leaves the
                // label empty, so only the question shows.
                switch (ge.TypeEl)
                {
                    case enumTypeGrahpElement.Arc:
                        s = "Выделена дуга"; break;
                    case enumTypeGrahpElement.Ellipse:
                        s = "Выделен элипс"; break;
                    case enumTypeGrahpElement.Fone:
                        s = ""; break;
                    case enumTypeGrahpElement.Groupe:
                        s = "Выделена группа"; break;
                    case enumTypeGrahpElement.Icon:
                        s = "Выделен значек"; break;
                    case enumTypeGrahpElement.IconAct:
                        s = "Выделена интерактивная иконка";
                        IconEl ic = ge as IconEl;
                        if (ic != null)
                        {
                            // When the host handles Deleting, it alone decides about interactive
                            // icons, and no message box is shown. Otherwise the generic question
                            // is asked.
                            if (Deleting != null)
                            {
                                // The early return skips the message box, so the Cansel value the
                                // host sets is final.
                                Deleting(this, ref Cansel, ic);
                                return;
                            }
                        }
                        break;
                    case enumTypeGrahpElement.Line:
                        s = "Выделена линия"; break;
                    case enumTypeGrahpElement.PictureBD:
                        s = "Выделено графическое поле из базы данных"; break;
                    case enumTypeGrahpElement.PictureHand:
                        s = "Выделено изображение"; break;
                    case enumTypeGrahpElement.Pie:
                        s = "Выделен сектор"; break;
                    case enumTypeGrahpElement.Rectangle:
                        s = "Выделен прямоугольник"; break;
                    case enumTypeGrahpElement.MultyLine:
                        s = "Выделена кривая"; break;
                    case enumTypeGrahpElement.Region:
                        s = "Выделен произвольный многоугольник"; break;
                    case enumTypeGrahpElement.TextBD:
                        s = "Выделено текстовое поле из базы данных"; break;
                    case enumTypeGrahpElement.TextHand:
                        s = "Выделено текстовое окно"; break;
                }
                // Answering No sets Cansel, and the panel keeps the element.
                if (MessageBox.Show(s + ". \n\rУдалить?", "Вопрос", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) 
                    Cansel = true;
            }
            else
            {
                // With no single element given, count holds the number of selected elements, and
                // the question names that number.
                if (
                    MessageBox.Show("Выделено элементов - " + count.ToString() + ". \n\rУдалить?", "Вопрос", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) 
                    Cansel = true;
            }
        }

        /// <summary>
        /// These keys reach the handler only while the canvas has focus.
        /// </summary>
        private void graphPanel1_KeyDown(object sender, KeyEventArgs e)
        {
            // The numpad + and − keys zoom by 5 px of height; Page Up and Page Down zoom by 30 px.
            if (e.KeyCode == Keys.Add) Zoom(5);
            else if (e.KeyCode == Keys.Subtract) Zoom(-5);
            else if (e.KeyCode == Keys.PageDown) Zoom(-30);
            else if (e.KeyCode == Keys.PageUp) Zoom(30);
        }

        private void graphPanel1_ChangeSelected(object source, int CountSelectedEl)
        {
            // A multi-selection can be grouped and aligned, but not reordered or rotated. Edge
            // alignment requires an element from GetSelectedMarkEl.
            if (CountSelectedEl > 1)
            {
                // Group becomes available once more than one element is selected, and Ungroup is
                // hidden.
                this.GroupButton.Visible = true;
                if (this.UnGroupButton.Visible) this.UnGroupButton.Visible = false;
                if (graphPanel1.GetSelectedMarkEl() != null)
                {
                    this.FormatingButton.Enabled = true;
                    this.AllignMenuItem.Visible = true;
                    this.LeftMenuItem.Visible = true;
                    this.CentrMenuItem.Visible = true;
                    this.RightMenuItem.Visible = true;
                    this.Separator6.Visible = true;
                    this.TopMenuItem.Visible = true;
                    this.MidMenuItem.Visible = true;
                    this.BottomMenuItem.Visible = true;
                    this.Separator7.Visible = false;
                    this.HorizontMenuItem.Visible = false;
                    this.VerticalMenuItem.Visible = false;
                    this.EqMenuItem.Visible = true;
                }
                else
                {
                    this.FormatingButton.Enabled = true;
                    this.AllignMenuItem.Visible = true;
                    this.LeftMenuItem.Visible = false;
                    this.CentrMenuItem.Visible = false;
                    this.RightMenuItem.Visible = false;
                    this.Separator6.Visible = false;
                    this.TopMenuItem.Visible = false;
                    this.MidMenuItem.Visible = false;
                    this.BottomMenuItem.Visible = false;
                    this.Separator7.Visible = false;
                    this.HorizontMenuItem.Visible = true;
                    this.VerticalMenuItem.Visible = true;
                    this.EqMenuItem.Visible = false;
                }
                this.LevelMenuItem.Visible = false;
                this.RotateMenuItem.Visible = false;
                // Delete is enabled for any non-empty selection.
                this.DelButton.Enabled = true;
            }
            else
                if (CountSelectedEl == 1)
                {
                    // A single selection gets centring only, without edge alignment, equal size,
                    // order or rotation.
                    this.GroupButton.Visible = false;
                    this.FormatingButton.Enabled = true;
                    this.AllignMenuItem.Visible = true;
                    this.LeftMenuItem.Visible = false;
                    this.CentrMenuItem.Visible = false;
                    this.RightMenuItem.Visible = false;
                    this.Separator6.Visible = false;
                    this.TopMenuItem.Visible = false;
                    this.MidMenuItem.Visible = false;
                    this.BottomMenuItem.Visible = false;
                    this.Separator7.Visible = false;
                    this.HorizontMenuItem.Visible = true;
                    this.VerticalMenuItem.Visible = true;
                    this.EqMenuItem.Visible = false;
                    this.LevelMenuItem.Visible = false;
                    this.RotateMenuItem.Visible = false;
                    this.DelButton.Enabled = true;
                }
                else
                    if (CountSelectedEl < 1)
                    {
                        // With nothing selected, all formatting and deletion are turned off.
                        this.GroupButton.Visible = false;
                        this.FormatingButton.Enabled = false;
                        this.AllignMenuItem.Visible = false;
                        this.EqMenuItem.Visible = false;
                        this.LevelMenuItem.Visible = false;
                        this.RotateMenuItem.Visible = false;
                        this.DelButton.Enabled = false;
                    }
        }

        private void graphPanel1_GiveCoordinates(object source, Rectangle e, Point bp, Point ep)
        {
            // The panel passes itself as source, and any other sender is ignored.
            GraphPanel sourc = source as GraphPanel;
            if (sourc == null) return;
            // Most shapes use the dragged rectangle as top-left and bottom-right points. Lines use
            // the actual press and release points instead.
            Point[] tpoint = new Point[2];
            // For a drag from (10, 20) over 100×50, the two points are (10, 20) and (110, 70).
            tpoint[0] = new Point(e.X, e.Y);
            tpoint[1] = new Point(e.Right, e.Bottom);
            Font f;
            switch (sourc.ActionEl)
            {
                case enumActionEl.newLine:
                    tpoint = new Point[2];
                    tpoint[0] = bp;
                    tpoint[1] = ep;
                    // The id passed in is 0 for shapes drawn by hand.
                    LineEl l = new LineEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor);
                    l.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(l);
                    break;
                case enumActionEl.newRectangle:
                    RectangleEl r = new RectangleEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, this.vColorPicker2.SelectedColor);
                    r.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(r);
                    break;
                case enumActionEl.newEllipse:
                    EllipseEl el = new EllipseEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, this.vColorPicker2.SelectedColor);
                    el.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(el);
                    break;
                case enumActionEl.newArc:
                    // A new arc or sector starts at 0° with a 90° sweep.
                    ArcEl ar = new ArcEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, 0f, 90f);
                    ar.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(ar);
                    break;
                case enumActionEl.newPie:
                    PieEl pi = new PieEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, this.vColorPicker2.SelectedColor, 0f, 90f);
                    pi.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(pi);
                    break;
                case enumActionEl.newMultyLine:
                    // The corners are computed again here and give the same points as above. They
                    // become the curve's first two points.
                    tpoint = new Point[2];
                    tpoint[0] = new Point(e.X, e.Y);
                    tpoint[1] = new Point(e.Right, e.Bottom);
                    MultyLineEl ml = new MultyLineEl(0, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor);
                    ml.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    // Curves and polygons are created empty and filled with points through
                    // AddPoint. This runs only if adding made some element current.
                    sourc.AddGraphElement(ml, true);
                    if (sourc.IndexSelectEl != -1)
                    {
                        MultyLineEl mls = sourc.GetCurrentEl() as MultyLineEl;
                        if (mls != null)
                        {
                            for (int i = 0; i < tpoint.Length; i++)
                            {
                                mls.AddPoint(tpoint[i]);
                            }
                        }
                    }
                    break;
                case enumActionEl.newRegion:
                    // A new polygon is the triangle at the top-left, bottom-left and bottom-right
                    // corners of the dragged rectangle.
                    tpoint = new Point[3];
                    // From the same (10, 20) drag over 100×50, the triangle is (10, 20), (10, 70)
                    // and (110, 70).
                    tpoint[0] = new Point(e.X, e.Y);
                    tpoint[1] = new Point(e.X, e.Bottom);
                    tpoint[2] = new Point(e.Right, e.Bottom);
                    PoligonEl po = new PoligonEl(0, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, this.vColorPicker2.SelectedColor);
                    po.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(po, true);
                    if (sourc.IndexSelectEl != -1)
                    {
                        PoligonEl pos = sourc.GetCurrentEl() as PoligonEl;
                        if (pos != null)
                        {
                            for (int i = 0; i < tpoint.Length; i++)
                            {
                                pos.AddPoint(tpoint[i]);
                            }
                        }
                    }
                    break;
                case enumActionEl.newString:
                    // New text starts as 8-pt regular Arial in black, whatever the font controls
                    // show.
                    f = new Font("Arial", 8f, System.Drawing.FontStyle.Regular);
                    StringEl st = new StringEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, this.vColorPicker2.SelectedColor, f, "", System.Drawing.Color.Black, (enumAllignText)Convert.ToInt32(AllignTextButton.Tag));
                    st.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(st);
                    // Right after adding, the text editor is opened on the current element.
                    sourc.LoadTextBox((StringEl)graphPanel1.GetCurrentEl());
                    break;
                case enumActionEl.newPicture:
                    PictureEl p = new PictureEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, null);
                    p.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                    sourc.AddGraphElement(p);
                    // The new picture is created without an image and handed at once to the
                    // panel's picture editor.
                    sourc.LoadFotoEditor((PictureEl)graphPanel1.GetCurrentEl());
                    break;
                case enumActionEl.newStringBD:
                    // A database field is placed only once per menu choice: the index is reset to
                    // -1, so a second drag does nothing until a field is chosen again.
                    if (indexAddField != -1)
                    {
                        f = new Font("Arial", 8f, System.Drawing.FontStyle.Regular);
                        // The column index takes the place of the text argument used for hand
                        // text.
                        StringEl stb = new StringEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, this.vColorPicker2.SelectedColor, f, indexAddField, System.Drawing.Color.Black, (enumAllignText)Convert.ToInt32(AllignTextButton.Tag));
                        stb.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                        sourc.AddGraphElement(stb);
                        indexAddField = -1;
                    }
                    break;
                case enumActionEl.newPictureBD:
                    if (indexAddField != -1)
                    {
                        PictureEl bd = new PictureEl(0, tpoint, this.vComboBox1.SelectedIndex, this.vColorPicker1.SelectedColor, indexAddField);
                        bd.LineStyle = (DashStyle)this.vComboBox2.SelectedIndex;
                        sourc.AddGraphElement(bd);
                        indexAddField = -1;
                    }
                    break;
                case enumActionEl.newActIcon:
                    // idAddIcon is the class id chosen in the icon menu. An unknown id gives null,
                    // and nothing is added.
                    TemplateIcon actTemplate = graphPanel1.FindTemplateIcon(idAddIcon);
                    if (actTemplate != null)
                    {
                        // A template of the wrong kind ends the whole handler rather than only
                        // this case.
                        if (actTemplate.FlInteract == false) return;
                        int idEl = 0;
                        int idexmpl = 0;
                        int idClassexmpl = 0;
                        // By default the tooltip is the template name, and the ids, description
                        // and status stay empty unless the host fills them in.
                        string tooltipText = actTemplate.Name;
                        string descrtextRTF = "";
                        enumStatusOfElement status = enumStatusOfElement.None;
                        bool Cansel = false;
                        // The host may fill in ids, tooltip, RTF description and status, or set
                        // Cansel to prevent the icon from being added.
                        if (AddingActIcon != null)
                            AddingActIcon(this, idAddIcon, ref idEl, ref idexmpl, ref idClassexmpl, ref tooltipText, ref descrtextRTF, ref status, ref Cansel);
                        if (Cansel == false)
                        {
                            // The icon gets the host's element id together with the template's
                            // bitmap and class id.
                            IconEl iAct = new IconEl(idEl, tpoint, actTemplate.Bmp, actTemplate.IdClass, idexmpl, tooltipText, descrtextRTF);
                            iAct.Status = status;
                            iAct.IdClassExmpl = idClassexmpl;
                            graphPanel1.AddGraphElement(iAct);
                        }
                    }
                    break;
                case enumActionEl.newIcon:
                    // Plain icons raise no host event. They use id 0 and take the template name as
                    // their tooltip.
                    TemplateIcon iconTemplate = graphPanel1.FindTemplateIcon(idAddIcon);
                    if (iconTemplate != null)
                    {
                        if (iconTemplate.FlInteract == true) return;
                        IconEl icon = new IconEl(0, tpoint, iconTemplate.Bmp, iconTemplate.IdClass, iconTemplate.Name);
                        icon.Status = enumStatusOfElement.None;
                        graphPanel1.AddGraphElement(icon);
                    }
                    break;
            }
        }
        /// <summary>
        /// Adds an interactive icon without drawing it. Icons are stacked in a 20-px column at the
        /// left edge: with 2 elements already present, the new icon spans y = 40..60.
        /// </summary>
        public void AddGraphElementInter(int idAddIcon, string name, string toolTipe, ref int idEl)
        {
            TemplateIcon template = graphPanel1.FindTemplateIcon(idAddIcon);
            if (template != null)
            {
                // For a non-interactive template, idEl is left unchanged and nothing is added.
                if (template.FlInteract == false) return;
                // Reset before the host runs, so with no handler attached idEl comes back as 0.
                idEl = 0;
                int idexmpl = 0;
                int idClassexmpl = 0;
                string tooltipText = template.Name;
                string descrtextRTF = "";
                enumStatusOfElement status = enumStatusOfElement.None;
                bool Cansel = false;
                // The host gets toolTipe itself by ref, so any tooltip it sets replaces the one
                // the caller passed; the template-name tooltipText is not used here.
                if (AddingActIcon != null) AddingActIcon(this, idAddIcon, ref idEl, ref idexmpl, ref idClassexmpl, ref toolTipe, ref descrtextRTF, ref status, ref Cansel);

                if (Cansel == false)
                {
                    Point[] tpoint = new Point[2];
                    tpoint[0] = new Point(0, graphPanel1.CountGraphObjects * 20);
                    tpoint[1] = new Point(20, graphPanel1.CountGraphObjects * 20 + 20);
                    IconEl iAct = new IconEl(idEl, tpoint, template.Bmp, template.IdClass, idexmpl, toolTipe, descrtextRTF);
                    iAct.Status = status;
                    iAct.IdClassExmpl = idClassexmpl;
                    graphPanel1.AddGraphElement(iAct);
                }
            }
        }

        /// <summary>
        /// Колесо мыши: масштаб в режиме просмотра
        /// </summary>
        private void graphPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!graphPanel1.EditMode)
            {
                // In view mode the wheel zooms: one standard notch (Delta 120) changes the height
                // by 12 px. In edit mode the wheel only flags the next move as a scroll to keep.
                Zoom(e.Delta / 10);
            }
            else
            {
                flMoov = true;
            }
        }

        /// <summary>
        /// Изменился режим работы панели
        /// </summary>
        private void graphPanel1_ChangeActionEl(object source, enumActionEl actEl)
        {
            // The checked states of the three mode buttons follow the panel's mode, whatever
            // caused the change.
            if (actEl == enumActionEl.Mark) MarkButton.Checked = true;
            else MarkButton.Checked = false;
            if (actEl == enumActionEl.Select) SelectedButton.Checked = true;
            else SelectedButton.Checked = false;
            if (actEl == enumActionEl.addCoverageArea) ZoneButton.Checked = true;
            else ZoneButton.Checked = false;
        }

        /// <summary>
        /// Изменились шаблоны иконок
        /// </summary>
        private void graphPanel1_TemplateIconsChanged(object source, TemplateIcon e)
        {
            // A null template means all templates were cleared, so both icon menus are emptied.
            if (e == null)
            {
                IconActMenuItem.DropDownItems.Clear();
                IconMenuItem.DropDownItems.Clear();
            }
            else
            {
                if (e.FlInteract)
                {
                    IconActMenuItem.DropDownItems.Add(e.Name, e.Bmp);
                    // The class id stored in Tag is read back by dropDownItemIcon_Click and
                    // reaches FindTemplateIcon through idAddIcon.
                    IconActMenuItem.DropDownItems[IconActMenuItem.DropDownItems.Count - 1].Tag = e.IdClass;
                    IconActMenuItem.DropDownItems[IconActMenuItem.DropDownItems.Count - 1].ToolTipText = e.ToolTip;
                    // Each item takes its parent menu's name, which dropDownItemIcon_Click checks
                    // to choose a plain or an interactive icon.
                    IconActMenuItem.DropDownItems[IconActMenuItem.DropDownItems.Count - 1].Name = IconActMenuItem.Name;
                    IconActMenuItem.DropDownItems[IconActMenuItem.DropDownItems.Count - 1].Click += new EventHandler(dropDownItemIcon_Click);
                }
                else
                {
                    // Plain icons go to their own menu. ConfigurationEditor shows each menu only
                    // while it has items.
                    IconMenuItem.DropDownItems.Add(e.Name, e.Bmp);
                    IconMenuItem.DropDownItems[IconMenuItem.DropDownItems.Count - 1].Tag = e.IdClass;
                    IconMenuItem.DropDownItems[IconMenuItem.DropDownItems.Count - 1].ToolTipText = e.ToolTip;
                    IconMenuItem.DropDownItems[IconMenuItem.DropDownItems.Count - 1].Name = IconMenuItem.Name;
                    IconMenuItem.DropDownItems[IconMenuItem.DropDownItems.Count - 1].Click += new EventHandler(dropDownItemIcon_Click);
                }
            }
        }

        /// <summary>
        /// Изменился признак необходимости сохранения
        /// </summary>
        private void graphPanel1_Edited(object source, EventArgs e)
        {
            // The panel is passed on as source, unlike the element events, which pass this editor.
            if (ChangeEditStatus != null) ChangeEditStatus(source, e);
        }

        /// <summary>
        /// Окно, для просмотра и печати
        /// </summary>
        private void f1_PrintPage(object sender, ref PrintPageEventArgs e)
        {
            // A host PrintPage handler replaces the built-in layout completely.
            if (PrintPage != null) PrintPage(this, ref e, graphPanel1);
            else
            {
                // x and y are offsets and k is the scale; wws and hws are the printable extents,
                // and fontH is one title height. k converts canvas units into the page units that
                // PaperSize and Margins use.
                float fontH, wws, hws, k, x, y;
                float cwp = graphPanel1.BeginWidth;
                float chp = graphPanel1.BeginHeight;
                // A bold 12-pt Arial for the title, disposed at the end of the branch.
                Font Fnt = new Font("Arial", 12f, FontStyle.Bold);        // имя документа
                // When the document name is printed, a band two font-heights tall is reserved for
                // it.
                if (printDocumentName && documentName != "") fontH = Fnt.Height;
                else fontH = 0;

                // In the built-in layout, x is the vertical offset and y the horizontal one, and
                // wws and hws name the page dimensions crossed over. In portrait, hws is the
                // printable width.
                if (e.PageSettings.Landscape)
                {
                    // In landscape, the paper width less the left and right margins becomes the
                    // vertical extent wws, the paper height becomes hws, and the top and left
                    // margins swap roles in the offsets.
                    wws = e.PageSettings.PaperSize.Width - e.PageSettings.Margins.Right - e.PageSettings.Margins.Left - fontH * 2;
                    hws = e.PageSettings.PaperSize.Height - e.PageSettings.Margins.Bottom - e.PageSettings.Margins.Top;
                    k = hws / cwp;
                    if (chp * k > wws - fontH * 2) k = (wws - fontH * 2) / chp;
                    y = e.PageSettings.Margins.Top + (hws - cwp * k) / 2;
                    x = e.PageSettings.Margins.Left + (wws - chp * k) / 2 + fontH * 2;
                }
                else
                {
                    hws = e.PageSettings.PaperSize.Width - e.PageSettings.Margins.Right - e.PageSettings.Margins.Left;
                    wws = e.PageSettings.PaperSize.Height - e.PageSettings.Margins.Bottom - e.PageSettings.Margins.Top - fontH * 2;
                    // The scale fits the canvas width to the printable width, then shrinks further
                    // if the height would not fit. For example, 600 wide on 750 printable gives k
                    // = 1.25.
                    k = hws / cwp;
                    // If the fitted height does not fit, the height sets the scale. At k = 1.25,
                    // 450 high needs 562.5, so with only 500 available k becomes 500/450 = 1.11.
                    if (chp * k > wws - fontH * 2) k = (wws - fontH * 2) / chp;
                    y = e.PageSettings.Margins.Left + (hws - cwp * k) / 2;
                    x = e.PageSettings.Margins.Top + (wws - chp * k) / 2 + fontH * 2;
                }
                // The transform is reset and the page cleared to the canvas back colour before
                // anything is drawn.
                e.Graphics.ResetTransform();
                e.Graphics.Clear(graphPanel1.BackColor);
                if (printDocumentName && documentName != "")
                {
                    // The title is drawn two title heights above the picture's top, inside the
                    // reserved band.
                    PointF po = new PointF(y, x - fontH * 2);
                    e.Graphics.DrawString(documentName, Fnt, System.Drawing.Brushes.Black, po);
                }
                // Output is clipped to the scaled canvas, so elements beyond the canvas edge are
                // not printed.
                e.Graphics.SetClip(new RectangleF(y, x, cwp * k, chp * k));
                // PrintPicture receives the horizontal offset, the vertical offset and the scale,
                // in that order.
                graphPanel1.PrintPicture(e.Graphics, y, x, k);
                Fnt.Dispose();
            }
        }
        /// <summary>
        /// Открыть в файле
        /// </summary>
        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            // The filter is reset on every open because btnOpenFile_Click sets the same dialog to
            // picture types.
            openFileDialog1.Filter = "Карта объекта (*.lmp)|*.lmp";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The whole file is read into memory before the current map is touched.
                System.IO.FileStream f = new FileStream(openFileDialog1.FileName, FileMode.Open);
                byte[] b = new byte[(int)f.Length];
                f.Read(b, 0, (int)f.Length);
                f.Close();
                // Only the rows are cleared, so the relay table keeps its columns for the loaded
                // map.
                if (graphPanel1.TableRelayElements != null) graphPanel1.TableRelayElements.Rows.Clear();
                graphPanel1.ClearGraphObjects();
                // The bytes go to the same MapFromArray that the Schema setter uses.
                graphPanel1.MapFromArray(b);
                this.widthHolst.Value = graphPanel1.BeginWidth;
                this.heightHolst.Value = graphPanel1.BeginHeight;
                if (graphPanel1.Width < panel2.Width) graphPanel1.Left = (panel2.Width - graphPanel1.Width) / 2;
                else graphPanel1.Left = 0;
                if (graphPanel1.Height < panel2.Height) graphPanel1.Top = (panel2.Height - graphPanel1.Height) / 2;
                else graphPanel1.Top = 0;
            }
        }
        /// <summary>
        /// Сохранить
        /// </summary>
        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                int len = 0;
                // FilterIndex is 1-based and follows the dialog filter: 1 map, 2 bmp, 3 jpg, 4
                // png.
                if (saveFileDialog1.FilterIndex == 1)
                {
                    // сохраняем в файл
                    byte[] b = graphPanel1.MapToArray();
                    // FileMode.Create replaces any existing file of that name.
                    System.IO.FileStream f = new FileStream(saveFileDialog1.FileName, FileMode.Create);
                    f.Write(b, 0, b.Length);
                    f.Close();
                    len = b.Length;
                }
                else
                {
                    if (saveFileDialog1.FilterIndex == 2)
                    {
                        // сохраняем в картинку bmp
                        Bitmap b1 = new Bitmap(graphPanel1.BeginWidth, graphPanel1.BeginHeight);
                        // The bitmap has the logical canvas size and is drawn at scale 1, whatever
                        // the current zoom.
                        System.Drawing.Graphics g1 = System.Drawing.Graphics.FromImage(b1);
                        g1.Clear(graphPanel1.BackColor);
                        graphPanel1.PrintPicture(g1, 0f, 0f, 1f);
                        b1.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                        g1.Dispose(); b1.Dispose();
                        FileInfo fi= new FileInfo(saveFileDialog1.FileName);
                        len = (int)fi.Length;
                    }
                    else if (saveFileDialog1.FilterIndex == 3)
                    {
                        // сохраняем в картинку jpg
                        Bitmap b1 = new Bitmap(graphPanel1.BeginWidth, graphPanel1.BeginHeight);
                        System.Drawing.Graphics g1 = System.Drawing.Graphics.FromImage(b1);
                        g1.Clear(graphPanel1.BackColor);
                        graphPanel1.PrintPicture(g1, 0f, 0f, 1f);
                        b1.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                        g1.Dispose(); b1.Dispose();
                        FileInfo fi = new FileInfo(saveFileDialog1.FileName);
                        len = (int)fi.Length;
                    }
                    else if (saveFileDialog1.FilterIndex == 4)
                    {
                        // сохраняем в картинку png
                        Bitmap b1 = new Bitmap(graphPanel1.BeginWidth, graphPanel1.BeginHeight);
                        System.Drawing.Graphics g1 = System.Drawing.Graphics.FromImage(b1);
                        // The png branch does not clear the background first, so the PNG keeps the
                        // fresh bitmap's transparent background.
                        graphPanel1.PrintPicture(g1, 0f, 0f, 1f);
                        b1.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Png);
                        g1.Dispose(); b1.Dispose();
                        FileInfo fi = new FileInfo(saveFileDialog1.FileName);
                        len = (int)fi.Length;
                    }
                }
                // The saved length and path are written to the console.
                System.Console.WriteLine(len + "  " + saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Получает бинарные данные графика
        /// </summary>
        public byte[] getArrGraph()
        {
            // The image is rendered as BMP at the canvas's own size, with the background colour
            // filled first.
            Bitmap b = new Bitmap(graphPanel1.BeginWidth, graphPanel1.BeginHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
            g.Clear(graphPanel1.BackColor);
            graphPanel1.PrintPicture(g, 0f, 0f, 1f);
            // The BMP bytes come from a memory stream, so nothing is written to disk.
            System.IO.MemoryStream arrgraph = new MemoryStream();
            b.Save(arrgraph, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] arr = arrgraph.ToArray();
            g.Dispose(); b.Dispose(); arrgraph.Dispose();
            return arr;
        }

        /// <summary>
        /// Печать
        /// </summary>
        private void PrintMenuItem_Click(object sender, EventArgs e)
        {
            // The print form raises PrintPage back here; the form is disposed as soon as the modal
            // dialog closes.
            f1 = new FrmPrint(documentName);
            f1.PrintPage += new FrmPrint.DelegatOfPrintPage(f1_PrintPage);
            // The dialog is modal with the parent form as owner, so the disposal below runs only
            // after it closes.
            f1.ShowDialog(this.ParentForm);
            f1.Dispose();
            f1 = null;
        }
        /// <summary>
        /// Помощь
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            // Help content is left to the host.
            if (ClickHelp != null) ClickHelp(this, e);
        }

        /// <summary>
        /// Перемещение панели
        /// </summary>
        private void panel2_Scroll(object sender, ScrollEventArgs e)
        {
            // While the thumb is being dragged, the target position is recorded and the move is
            // flagged, so graphPanel1_LocationChanged keeps it.
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                // e.NewValue is a scroll offset. Negating it gives the canvas location that the
                // scroll will produce, which is what PozGP stores.
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                    PozGP.X = -e.NewValue;
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                    PozGP.Y = -e.NewValue;
                flMoov = true;
            }
            if (e.Type == ScrollEventType.ThumbPosition)
                flMoov = false;
        }
        private void ToolPanelMenuItem_Click(object sender, EventArgs e)
        {
            // Only one tool window is created at a time. It is removed when the parent form closes
            // or when view mode is entered.
            if (fm == null)
            {
                // The tool window receives this editor and is filled with buttons below.
                fm = new frmMenu(this);
                // This uses ParentForm, so the editor must sit on a form when the tool window is
                // opened.
                this.ParentForm.FormClosing += new FormClosingEventHandler(FormClosing);
                // Items[1] is the Add drop-down, so this depends on the order of items in
                // toolStrip1.
                ToolStripDropDownButton tsm = toolStrip1.Items[1] as ToolStripDropDownButton;
                for (int i = 0; i < tsm.DropDownItems.Count; i++)
                {
                    ToolStripMenuItem tsi = tsm.DropDownItems[i] as ToolStripMenuItem;
                    if (tsi != null)
                    {
                        // Leaf items with a shortcut become plain buttons. The database-field and
                        // icon items have no shortcut and are handled through their sub-items
                        // instead.
                        if (tsi.DropDownItems.Count == 0 && tsi.Name != "ToolPanelMenuItem" && tsi.ShortcutKeys != Keys.None)
                        {
                            // The button keeps the menu item's Name, which MenuItem_Click switches
                            // on.
                            fm.AddButton(tsi.Text, tsi.Image, new EventHandler(MenuItem_Click), tsi.Name, tsi.ToolTipText, ToolStripItemDisplayStyle.Image);
                        }
                        else
                            if (tsi.DropDownItems.Count > 0)
                            {
                                // Each item with sub-items becomes a separator followed by one
                                // button per sub-item, which passes on the sub-item's Tag.
                                fm.AddSeparator();
                                for (int k = 0; k < tsi.DropDownItems.Count; k++)
                                {
                                    ToolStripMenuItem tsk = tsi.DropDownItems[k] as ToolStripMenuItem;
                                    if (tsk != null)
                                    {
                                        // Database field items are recognised by the "[ name ]"
                                        // text built in the TableRelayFields setter. All other
                                        // sub-items are treated as icons.
                                        if (tsk.Text.IndexOf("[") > -1 && tsk.Text.IndexOf("]") > -1)
                                        {
                                            fm.AddButton(tsk.Text, tsk.Image, new EventHandler(dropDownItemBD_Click), tsk.Name, "", ToolStripItemDisplayStyle.ImageAndText, tsk.Tag);
                                        }
                                        else
                                        {
                                            fm.AddButton(tsk.Text, tsk.Image, new EventHandler(dropDownItemIcon_Click), tsk.Name, tsk.ToolTipText, ToolStripItemDisplayStyle.Image, tsk.Tag);
                                        }
                                    }
                                }
                            }
                    }
                }
                // The window is shown with the parent form as owner and kept above other windows.
                fm.Show(this.ParentForm);
                fm.TopMost = true;
            }
        }
        private void FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fm != null)
            {
                fm.Dispose();
                fm = null;
            }
        }
        /// <summary>
        /// Public so the host can close the tool window. The EditMode setter calls it when edit
        /// mode is left.
        /// </summary>
        public void FormMenuClosing()
        {
            if (fm != null)
            {
                fm.Dispose();
                fm = null;
            }
        }

        /// <summary>
        /// Добавить рисунок
        /// </summary>
        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            // The open dialog is shared, so this filter stays until OpenMenuItem_Click sets its
            // own again.
            openFileDialog1.Filter = "Pictures (*.bmp;*.jpeg;*.jpg;*.gif;*.png)|*.bmp;*.jpeg;*.jpg;*.gif;*.png";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string fileName = openFileDialog1.FileName;
                // Read from a copy of the file's bytes, so the file is not held open.
                Bitmap pt = new Bitmap(new MemoryStream(File.ReadAllBytes(fileName)));
                if (pt != null)
                {
                    // A picture over 4096 px on either side is scaled down so its larger side is
                    // 4096, keeping the aspect ratio: 8000×2000 becomes 4096×1024.
                    if (pt.Width > 4096 || pt.Height > 4096)
                    {
                        // уменьшаем
                        Bitmap bb = null;
                        int width = 0;
                        int height = 0;
                        float relation = (float)pt.Width / (float)pt.Height;
                        if (pt.Width > pt.Height)
                        {
                            width = 4096;
                            height = (int)(4096f / relation); 
                        }
                        else
                        {
                            height = 4096;
                            width = (int)(4096f * relation);
                        }
                        // The source is drawn scaled into a new bitmap, after which the full-size
                        // original is disposed.
                        bb = new Bitmap(pt, width, height); 
                        pt.Dispose();
                        pt = new Bitmap(bb);                        
                        bb.Dispose();
                    }

                    // The canvas size follows the picture, so the size controls are updated from
                    // the panel afterwards.
                    graphPanel1.HolstPicture = pt;
                    // The size boxes take the panel's size after the picture is set, and their
                    // handlers keep them locked to it.
                    widthHolst.Value = graphPanel1.BeginWidth;
                    heightHolst.Value = graphPanel1.BeginHeight;
                }
                if (graphPanel1.Width < panel2.Width) graphPanel1.Left = (panel2.Width - graphPanel1.Width) / 2;
                else graphPanel1.Left = 0;
                if (graphPanel1.Height < panel2.Height) graphPanel1.Top = (panel2.Height - graphPanel1.Height) / 2;
                else graphPanel1.Top = 0;
            }
        }

        private void tbnDelBmp_Click(object sender, EventArgs e)
        {
            // Removing the picture leaves the canvas at the size the picture set. The size boxes
            // can change it again afterwards.
            graphPanel1.HolstPicture = null;
        }

        private void btnNavigate_Click(object sender, EventArgs e)			// вперед или назад
        {
            ToolStripButton b = sender as ToolStripButton;
            // Tag "1" marks Back and "0" marks Forward; each is cast to enumNavigate.
            if (b != null && ClickNavigate != null) ClickNavigate(sender, (enumNavigate)Convert.ToInt32(b.Tag));
        }

        /// <summary>
        /// Saving to the database is left to the host, which receives the refreshed schema.
        /// </summary>
        private void SaveMenuDB_Click(object sender, EventArgs e)
        {
            // The Schema getter is used, so the host receives the current map and element centres.
            if (ClickSaveInDB != null) ClickSaveInDB(sender, this.Schema);
        }

        /// <summary>
        /// Установка доступности кнопок навигации
        /// </summary>
        /// <param name="btn">Кнопка</param>
        /// <param name="value">Доступна или нет</param>
        public void SetEnableButtonNavigate(enumNavigate btn, bool value)
        {
            // Any other enumNavigate value is ignored.
            if (btn == enumNavigate.Forward) this.btnForward.Enabled = value;
            else if (btn == enumNavigate.Back) this.btnBack.Enabled = value;
        }

    }
}
