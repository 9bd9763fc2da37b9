namespace AutoVue
{
    partial class frmPrinterSelector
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrinterSelector));
            this.grdDocument = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcFileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSheetNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSheetSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reicboSheetsizes = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.gcNO_OF_SHEETS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPrinter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcUSER_REV_NO = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcREVISION_NO = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcORDER_NO = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gclPenSettings = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repPenSettings = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grdSheetPrinter = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcSHT_SIZE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.oItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcSHT_DESC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPrint = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdDocument)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reicboSheetsizes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repPenSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSheetPrinter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oItemButtonEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // grdDocument
            // 
            resources.ApplyResources(this.grdDocument, "grdDocument");
            this.grdDocument.MainView = this.gridView1;
            this.grdDocument.Name = "grdDocument";
            this.grdDocument.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.reButtonEdit,
            this.reicboSheetsizes,
            this.repPenSettings});
            this.grdDocument.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcDocNo,
            this.gcDescription,
            this.gcFileName,
            this.gcSheetNo,
            this.gcSheetSize,
            this.gcNO_OF_SHEETS,
            this.gcPrinter,
            this.gcUSER_REV_NO,
            this.gcREVISION_NO,
            this.gcORDER_NO,
            this.gclPenSettings});
            this.gridView1.GridControl = this.grdDocument;
            this.gridView1.GroupCount = 1;
            this.gridView1.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsView.ShowGroupedColumns = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gcSheetSize, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView1.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            // 
            // gcDocNo
            // 
            resources.ApplyResources(this.gcDocNo, "gcDocNo");
            this.gcDocNo.FieldName = "DOC_NO";
            this.gcDocNo.Name = "gcDocNo";
            this.gcDocNo.OptionsColumn.AllowEdit = false;
            this.gcDocNo.OptionsColumn.AllowMove = false;
            this.gcDocNo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcDocNo.OptionsFilter.AllowAutoFilter = false;
            this.gcDocNo.OptionsFilter.AllowFilter = false;
            this.gcDocNo.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gcDescription
            // 
            resources.ApplyResources(this.gcDescription, "gcDescription");
            this.gcDescription.FieldName = "DOC_DESCRIPTION";
            this.gcDescription.Name = "gcDescription";
            this.gcDescription.OptionsColumn.AllowEdit = false;
            this.gcDescription.OptionsColumn.AllowMove = false;
            this.gcDescription.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcDescription.OptionsFilter.AllowAutoFilter = false;
            this.gcDescription.OptionsFilter.AllowFilter = false;
            this.gcDescription.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gcFileName
            // 
            resources.ApplyResources(this.gcFileName, "gcFileName");
            this.gcFileName.FieldName = "ORIGINAL_F_NAME";
            this.gcFileName.Name = "gcFileName";
            this.gcFileName.OptionsColumn.AllowEdit = false;
            this.gcFileName.OptionsColumn.AllowMove = false;
            this.gcFileName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcFileName.OptionsFilter.AllowAutoFilter = false;
            this.gcFileName.OptionsFilter.AllowFilter = false;
            this.gcFileName.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gcSheetNo
            // 
            resources.ApplyResources(this.gcSheetNo, "gcSheetNo");
            this.gcSheetNo.FieldName = "SHEET_NO";
            this.gcSheetNo.Name = "gcSheetNo";
            this.gcSheetNo.OptionsColumn.AllowEdit = false;
            this.gcSheetNo.OptionsColumn.AllowMove = false;
            this.gcSheetNo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcSheetNo.OptionsFilter.AllowAutoFilter = false;
            this.gcSheetNo.OptionsFilter.AllowFilter = false;
            this.gcSheetNo.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gcSheetSize
            // 
            resources.ApplyResources(this.gcSheetSize, "gcSheetSize");
            this.gcSheetSize.ColumnEdit = this.reicboSheetsizes;
            this.gcSheetSize.FieldName = "SHEET_SIZE";
            this.gcSheetSize.Name = "gcSheetSize";
            this.gcSheetSize.OptionsColumn.AllowEdit = false;
            this.gcSheetSize.OptionsColumn.AllowMove = false;
            this.gcSheetSize.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcSheetSize.OptionsFilter.AllowAutoFilter = false;
            this.gcSheetSize.OptionsFilter.AllowFilter = false;
            this.gcSheetSize.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // reicboSheetsizes
            // 
            resources.ApplyResources(this.reicboSheetsizes, "reicboSheetsizes");
            this.reicboSheetsizes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("reicboSheetsizes.Buttons"))))});
            this.reicboSheetsizes.Name = "reicboSheetsizes";
            // 
            // gcNO_OF_SHEETS
            // 
            resources.ApplyResources(this.gcNO_OF_SHEETS, "gcNO_OF_SHEETS");
            this.gcNO_OF_SHEETS.FieldName = "NO_OF_SHEETS";
            this.gcNO_OF_SHEETS.Name = "gcNO_OF_SHEETS";
            this.gcNO_OF_SHEETS.OptionsColumn.AllowEdit = false;
            this.gcNO_OF_SHEETS.OptionsColumn.AllowMove = false;
            this.gcNO_OF_SHEETS.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcNO_OF_SHEETS.OptionsFilter.AllowAutoFilter = false;
            this.gcNO_OF_SHEETS.OptionsFilter.AllowFilter = false;
            this.gcNO_OF_SHEETS.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gcPrinter
            // 
            resources.ApplyResources(this.gcPrinter, "gcPrinter");
            this.gcPrinter.ColumnEdit = this.reButtonEdit;
            this.gcPrinter.FieldName = "PRINTER_NAME";
            this.gcPrinter.Name = "gcPrinter";
            this.gcPrinter.OptionsColumn.AllowMove = false;
            this.gcPrinter.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcPrinter.OptionsFilter.AllowAutoFilter = false;
            this.gcPrinter.OptionsFilter.AllowFilter = false;
            this.gcPrinter.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // reButtonEdit
            // 
            resources.ApplyResources(this.reButtonEdit, "reButtonEdit");
            this.reButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.reButtonEdit.Name = "reButtonEdit";
            this.reButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.reButtonEdit_ButtonClick);
            // 
            // gcUSER_REV_NO
            // 
            resources.ApplyResources(this.gcUSER_REV_NO, "gcUSER_REV_NO");
            this.gcUSER_REV_NO.FieldName = "USER_REV_NO";
            this.gcUSER_REV_NO.Name = "gcUSER_REV_NO";
            this.gcUSER_REV_NO.OptionsColumn.AllowEdit = false;
            this.gcUSER_REV_NO.OptionsColumn.AllowMove = false;
            this.gcUSER_REV_NO.OptionsFilter.AllowAutoFilter = false;
            // 
            // gcREVISION_NO
            // 
            resources.ApplyResources(this.gcREVISION_NO, "gcREVISION_NO");
            this.gcREVISION_NO.Name = "gcREVISION_NO";
            this.gcREVISION_NO.OptionsColumn.AllowEdit = false;
            this.gcREVISION_NO.OptionsColumn.AllowMove = false;
            this.gcREVISION_NO.OptionsFilter.AllowAutoFilter = false;
            // 
            // gcORDER_NO
            // 
            resources.ApplyResources(this.gcORDER_NO, "gcORDER_NO");
            this.gcORDER_NO.FieldName = "ORDER_NO";
            this.gcORDER_NO.Name = "gcORDER_NO";
            this.gcORDER_NO.OptionsColumn.AllowEdit = false;
            this.gcORDER_NO.OptionsColumn.AllowMove = false;
            this.gcORDER_NO.OptionsFilter.AllowAutoFilter = false;
            // 
            // gclPenSettings
            // 
            resources.ApplyResources(this.gclPenSettings, "gclPenSettings");
            this.gclPenSettings.ColumnEdit = this.repPenSettings;
            this.gclPenSettings.FieldName = "PEN_NAME";
            this.gclPenSettings.Name = "gclPenSettings";
            this.gclPenSettings.OptionsColumn.AllowMove = false;
            // 
            // repPenSettings
            // 
            resources.ApplyResources(this.repPenSettings, "repPenSettings");
            this.repPenSettings.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repPenSettings.Buttons"))))});
            this.repPenSettings.Name = "repPenSettings";
            // 
            // grdSheetPrinter
            // 
            resources.ApplyResources(this.grdSheetPrinter, "grdSheetPrinter");
            this.grdSheetPrinter.MainView = this.gridView2;
            this.grdSheetPrinter.Name = "grdSheetPrinter";
            this.grdSheetPrinter.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.oItemButtonEdit});
            this.grdSheetPrinter.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcSHT_SIZE,
            this.gcSHT_DESC,
            this.gcPrint});
            this.gridView2.GridControl = this.grdSheetPrinter;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // gcSHT_SIZE
            // 
            resources.ApplyResources(this.gcSHT_SIZE, "gcSHT_SIZE");
            this.gcSHT_SIZE.ColumnEdit = this.oItemButtonEdit;
            this.gcSHT_SIZE.FieldName = "SHT_SIZE";
            this.gcSHT_SIZE.Name = "gcSHT_SIZE";
            this.gcSHT_SIZE.OptionsColumn.AllowEdit = false;
            this.gcSHT_SIZE.OptionsColumn.AllowMove = false;
            this.gcSHT_SIZE.OptionsFilter.AllowAutoFilter = false;
            this.gcSHT_SIZE.OptionsFilter.AllowFilter = false;
            this.gcSHT_SIZE.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // oItemButtonEdit
            // 
            resources.ApplyResources(this.oItemButtonEdit, "oItemButtonEdit");
            this.oItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.oItemButtonEdit.Name = "oItemButtonEdit";
            this.oItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.oItemButtonEdit_ButtonClick);
            // 
            // gcSHT_DESC
            // 
            resources.ApplyResources(this.gcSHT_DESC, "gcSHT_DESC");
            this.gcSHT_DESC.FieldName = "SHT_DESC";
            this.gcSHT_DESC.Name = "gcSHT_DESC";
            this.gcSHT_DESC.OptionsColumn.AllowEdit = false;
            this.gcSHT_DESC.OptionsColumn.AllowMove = false;
            this.gcSHT_DESC.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcSHT_DESC.OptionsFilter.AllowAutoFilter = false;
            this.gcSHT_DESC.OptionsFilter.AllowFilter = false;
            this.gcSHT_DESC.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // gcPrint
            // 
            resources.ApplyResources(this.gcPrint, "gcPrint");
            this.gcPrint.ColumnEdit = this.oItemButtonEdit;
            this.gcPrint.FieldName = "PRINTER";
            this.gcPrint.Name = "gcPrint";
            this.gcPrint.OptionsColumn.AllowMove = false;
            this.gcPrint.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcPrint.OptionsFilter.AllowAutoFilter = false;
            this.gcPrint.OptionsFilter.AllowFilter = false;
            this.gcPrint.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnPrint
            // 
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // frmPrinterSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.grdSheetPrinter);
            this.Controls.Add(this.grdDocument);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmPrinterSelector";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPrinterSelector_FormClosing);
            this.Load += new System.EventHandler(this.frmPrinterSelector_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdDocument)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reicboSheetsizes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repPenSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSheetPrinter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oItemButtonEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl grdDocument;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.GridControl grdSheetPrinter;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn gcSHT_SIZE;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit oItemButtonEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gcDocNo;
        private DevExpress.XtraGrid.Columns.GridColumn gcDescription;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit reButtonEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gcFileName;
        private DevExpress.XtraGrid.Columns.GridColumn gcSheetNo;
        private DevExpress.XtraGrid.Columns.GridColumn gcSheetSize;
        private DevExpress.XtraGrid.Columns.GridColumn gcPrinter;
        private DevExpress.XtraGrid.Columns.GridColumn gcSHT_DESC;
        private DevExpress.XtraGrid.Columns.GridColumn gcPrint;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnPrint;
        private DevExpress.XtraGrid.Columns.GridColumn gcREVISION_NO;
        private DevExpress.XtraGrid.Columns.GridColumn gcUSER_REV_NO;
        private DevExpress.XtraGrid.Columns.GridColumn gcNO_OF_SHEETS;
        private DevExpress.XtraGrid.Columns.GridColumn gcORDER_NO;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox reicboSheetsizes;
        private DevExpress.XtraGrid.Columns.GridColumn gclPenSettings;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repPenSettings;
    }
}
