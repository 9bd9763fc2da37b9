/*
 * Lets the user assign a printer to each document row before printing, either one row at a time or
 * for every document of one sheet size, and returns the edited table in the caller's DataSet. On
 * load it reads sheet sizes and pen names from the database and merges them with per-size default
 * printers from PRINTER_DEFAULTS and a fallback printer from avx.ini. It also gives that fallback
 * printer to any document row that has none. The document grid starts bound to the caller's table,
 * and a sheet-size choice rebinds it to a copy, so btnPrint_Click always takes its rows from the
 * grid's current DataSource. isCancelled starts true and only btnPrint_Click clears it; while it
 * is set, closing asks for confirmation and then flags every row with PRINT_CANCELLED = 1.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraWaitForm;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using Shared;

namespace AutoVue
{
    /// <summary>
    /// The DataSet given to the constructor must hold the document table first, with SHEET_SIZE and
    /// PRINTER_NAME columns, because Load, the sheet-size handler and FormClosing all index
    /// oDs.Tables[0] by those names.
    /// </summary>
    public class frmPrinterSelector : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used for database reads through its Native connection and for the caption of every
        /// message box.
        /// </summary>
        private Shared.Tools oTools;
		/// <summary>
		/// The caller's DataSet object itself, so printer defaults, PRINT_CANCELLED and the table
		/// swap in btnPrint_Click are all seen by the caller.
		/// </summary>
		private DataSet oDs;
        private DataSet mDocData;
        private Shared.Enumerators.ControlSettings.PrintApplication eprintapplication=Shared.Enumerators.ControlSettings.PrintApplication.Autovue;
        /// <summary>
        /// Assigned oDs only when Print is pressed; otherwise it keeps whatever the caller set,
        /// null by default.
        /// </summary>
        public DataSet DocData
        {
            get { return mDocData; }
            set { mDocData = value; }
        }

        /// <summary>
        /// Read in frmPrinterSelector_Load, so it must be set before the form is shown; Wrench adds
        /// the pen column and fills its choices.
        /// </summary>
        public Shared.Enumerators.ControlSettings.PrintApplication ePrintApplication
        {
            get { return eprintapplication; }
            set { eprintapplication = value; }
        }

        /// <summary>
        /// Backs the sheet-size grid; Load builds its one table in MergeSheetData and then replaces
        /// it with a copy that keeps only sizes that have a printer.
        /// </summary>
        private DataSet grdSheetPrinterData = new DataSet();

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
        /// <summary>
        /// Starts true so that any close other than Print goes through the confirmation in
        /// frmPrinterSelector_FormClosing.
        /// </summary>
        public bool isCancelled=true;
        private DevExpress.XtraGrid.Columns.GridColumn gclPenSettings;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repPenSettings;


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ref only passes references here; the form stores the caller's Tools and DataSet objects,
        /// not copies.
        /// </summary>
        public frmPrinterSelector(ref Shared.Tools roTools, ref System.Data.DataSet voDs)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            oDs = voDs;
            oTools = roTools;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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

        /// <summary>
        /// Errors from any step are turned into exceptions and shown in one message box, so a
        /// failure leaves later steps, such as binding the grids, undone.
        /// </summary>
        private void frmPrinterSelector_Load(object sender, System.EventArgs e)
        {
            int iRet = -1;
            string sErr = string.Empty;
            DataSet odsSheetdataDB = new DataSet();
            try
            {
                // Table 0 receives sheet sizes (SHT_SIZE, SHT_DESC) and table 1 receives pen
                // names.
                iRet = GetSheetSizeDB(ref odsSheetdataDB, ref sErr);
                if (iRet < 0)
                    throw new Exception (sErr);

                foreach (DataRow oDr in odsSheetdataDB.Tables[0].Rows)
                {
                    // Each combo item maps the numeric size to its description, so the SHEET_SIZE
                    // column shows text; a non-numeric SHT_SIZE makes Convert.ToInt32 throw and
                    // stops the load.
                    if (oDr["SHT_DESC"] != System.DBNull.Value && oDr["SHT_SIZE"] != System.DBNull.Value && oDr["SHT_SIZE"].ToString() != string.Empty)
                        reicboSheetsizes.Items.Add(new ImageComboBoxItem(oDr["SHT_DESC"].ToString(), Convert.ToInt32(oDr["SHT_SIZE"].ToString())));
                }
                string[] asPrinterDefaultsSql = new string[1];
                DataSet odsPrinterDefaults = new DataSet();
                // Aliases the defaults table to KEY_NAME / KEY_VALUE, the column names
                // MergeSheetData looks up.
                asPrinterDefaultsSql[0] = @"*,SELECT [SHEET_SIZE] as KEY_NAME,[DEFAULT_PRINTER] as KEY_VALUE FROM [PRINTER_DEFAULTS]";
                iRet = oTools.GetData(oTools.Native, asPrinterDefaultsSql, ref odsPrinterDefaults, ref sErr);
                if (iRet < 0)
                    throw new Exception(sErr);

                iRet = MergeSheetData(ref grdSheetPrinterData,odsSheetdataDB,odsPrinterDefaults,ref sErr);
                if (iRet < 0)
                    throw new Exception(sErr);

                // Drops sizes whose PRINTER is empty, for example a size with no stored default
                // when avx.ini gives no printer name either.
                DataRow[] dr = grdSheetPrinterData.Tables[0].Select("len(PRINTER)>0");
                DataTable dt = grdSheetPrinterData.Tables[0].Clone();
                grdSheetPrinterData.Tables.RemoveAt(0);
                foreach (DataRow drow in dr)
                {
                    DataRow dRow = dt.NewRow();
                    // Copies by position: the cloned table's columns are SHT_SIZE, SHT_DESC and
                    // then the added PRINTER.
                    dRow[0] = drow[0];
                    dRow[1] = drow[1];
                    dRow[2] = drow[2];
                    dt.Rows.Add(dRow);
                }
                grdSheetPrinterData.Tables.Add(dt);

                string WrenchViewerPrinterName = string.Empty;
                GetDefaultWrenchPrinter(ref sErr, ref WrenchViewerPrinterName);
                // Only null printers are filled; a row holding an empty string keeps it.
                foreach (DataRow dr1 in oDs.Tables[0].Select("PRINTER_NAME IS NULL"))
                {
                    dr1["PRINTER_NAME"] = WrenchViewerPrinterName;
                }
                // Accepting here stops the filled-in defaults from counting as pending edits.
                oDs.AcceptChanges();
                grdDocument.MainView = gridView1;
                // Binding the caller's own table means per-row printer edits go straight into oDs
                // until a sheet-size choice rebinds the grid to a copy.
                grdDocument.DataSource = oDs.Tables[0].DefaultView;

                if (eprintapplication == Shared.Enumerators.ControlSettings.PrintApplication.Wrench)
                {
                    // The pen column only gets a visible position for Wrench; its items come from
                    // the second query, which always includes a 'Default' entry.
                    gclPenSettings.VisibleIndex = 7;
                   
                    if(odsSheetdataDB!=null && odsSheetdataDB.Tables.Count>1 && odsSheetdataDB.Tables[1].Rows.Count>0)
                       foreach(DataRow odsPenrow in odsSheetdataDB.Tables[1].Rows)
                       {
                           repPenSettings.Items.Add(new ImageComboBoxItem(odsPenrow["PEN_NAME"].ToString(), odsPenrow["PEN_NAME"].ToString()));
                       }
                }
                
                grdSheetPrinter.MainView = gridView2;
                // The sheet grid is bound after its table has been replaced, so it shows the
                // filtered copy.
                grdSheetPrinter.DataSource = grdSheetPrinterData.Tables[0].DefaultView;

                //Security Code
                try
                {
                    Shared.CWEIManager oCWEI = new Shared.CWEIManager(ref oTools);
                    object oParent = this;
                    string sMessage = "";
                    // Any exception from this call is swallowed, so it never stops the dialog from
                    // opening.
                    oCWEI.Initialise("AutoVue.dll", "frmPrinterSelector", ref oParent, ref sMessage);
                }
                catch
                {

                }
                // end of security code
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Sets the printer of one document row; the choice is written through the cell editor and
        /// committed by PostEditor.
        /// </summary>
        private void reButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                DialogResult dialogResult;
                PrintDialog printDialog = new PrintDialog();
                dialogResult = printDialog.ShowDialog();
                // The name is read before the result is checked, but it is only used when the user
                // pressed OK.
                string strPName = printDialog.PrinterSettings.PrinterName;
                if (dialogResult == DialogResult.OK)
                {
                    ((DevExpress.XtraEditors.ButtonEdit)sender).Text = strPName;
                    grdDocument.DefaultView.PostEditor();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void oItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                // The size comes from the first selected row; with no selection Rows[0] throws and
                // the outer catch shows the message.
                int[] rows = gridView2.GetSelectedRows();

                // An empty copy of the view's schema, so the selected rows can be imported without
                // touching the bound table.
                DataTable orgTable = ((DataView)gridView2.DataSource).ToTable().Clone();
                orgTable.Rows.Clear();

                for (int i = 0; i < rows.Length; i++)
                {
                    try
                    {
                        // A row that fails to import is skipped quietly.
                        orgTable.ImportRow(gridView2.GetDataRow(rows[i]));
                    }
                    catch
                    {
                    }
                }

                // Example: choosing a printer on the row with SHT_SIZE "3" gives SheetSize 3, and
                // every document whose SHEET_SIZE is 3 gets that printer.
                int SheetSize = Convert.ToInt16(orgTable.Rows[0]["SHT_SIZE"].ToString());
                PrintDialog printDialog1 = new PrintDialog();
                System.Windows.Forms.DialogResult dialogResult;
                dialogResult = printDialog1.ShowDialog();
                string strPName = printDialog1.PrinterSettings.PrinterName;
                if (dialogResult == DialogResult.OK)
                {
                    ((DevExpress.XtraEditors.ButtonEdit)sender).Text = strPName;
                    // Commits the new name to the PRINTER cell of the sheet row before the
                    // document rows are updated.
                    grdSheetPrinter.DefaultView.PostEditor();
                    DataView dv = (DataView)grdDocument.DataSource;
                    // ToTable makes a new table, so these edits do not reach oDs until
                    // btnPrint_Click copies the grid's data back.
                    DataTable dt = dv.ToTable();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Rows with no sheet size are left alone, so Convert.ToInt16 never sees an
                        // empty string.
                        if (dr["SHEET_SIZE"].ToString() != string.Empty)
                        {
                            if (Convert.ToInt16(dr["SHEET_SIZE"].ToString()) == SheetSize)
                            {
                                dr["PRINTER_NAME"] = strPName;
                            }
                        }
                        dt.AcceptChanges();
                    }
                    grdDocument.MainView = gridView1;
                    // The grid now shows the copy; later per-row edits go into this copy and not
                    // into oDs.
                    grdDocument.DataSource = dt.DefaultView;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void btnPrint_Click(object sender, System.EventArgs e)
        {            
            try
            {
                // Always taken from the grid, because after a sheet-size choice the grid holds a
                // copy rather than oDs.Tables[0].
                DataView dv = (DataView)grdDocument.DataSource;
                if (dv != null)
                {
                    DataTable dt = dv.ToTable();
                    // Removes up to the first two tables, so the document copy becomes
                    // oDs.Tables[0] for the caller.
                    if (oDs.Tables.Count > 0)
                        oDs.Tables.Remove(oDs.Tables[0]);
                    if (oDs.Tables.Count > 0)
                        oDs.Tables.Remove(oDs.Tables[0]);
                    oDs.Tables.Add(dt);
                    oDs.AcceptChanges();
                    DocData = oDs;
                    // Cleared before hiding so that any later close of this form skips the cancel
                    // prompt and leaves PRINT_CANCELLED unset.
                    isCancelled=false;
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Forces the confirmation in frmPrinterSelector_FormClosing, which Close raises.
            isCancelled = true;
            this.Close();
        }

        /// <summary>
        /// Builds the sheet-size table with a PRINTER column and returns 1 on success or -1 with
        /// sErr set. Example with sizes 1, 2 and 3, defaults for 1 and 2, and documents only of
        /// size 1: size 1 gets its default, size 2 is skipped because no document uses it, and size
        /// 3 gets the avx.ini printer.
        /// </summary>
        private int MergeSheetData(ref System.Data.DataSet grdSheetPrinterData, DataSet odsSheetdataDB, DataSet odsPrinterDefaults, ref string sErr)
        {
            int iRet = -1;
           
            string sWrenchViewerPrinterName = string.Empty;
            try
            {
                // Clone copies only the schema, so the new table starts empty with the database
                // columns plus PRINTER.
                DataTable orgTable = odsSheetdataDB.Tables[0].Clone();
                DataColumn dColumn = new DataColumn("PRINTER", typeof(string));
                orgTable.Columns.Add(dColumn);
                grdSheetPrinterData.Tables.Add(orgTable);
                string WrenchViewerPrinterName = string.Empty;
                // The avx.ini printer is the fallback for sizes that have no stored default.
                GetDefaultWrenchPrinter(ref sErr, ref WrenchViewerPrinterName);
                DataRow[] drDefaults = new DataRow[1];
                foreach (DataRow odsSheetDataRow in odsSheetdataDB.Tables[0].Rows)
                {
                    // Sizes without a code are left out, as in the sheet-size list of Load.
                    if (odsSheetDataRow["SHT_SIZE"].ToString() == string.Empty)
                        continue;
                    if (odsPrinterDefaults != null && odsPrinterDefaults.Tables.Count != 0 || odsPrinterDefaults.Tables[0].Rows.Count != 0)
                        drDefaults = odsPrinterDefaults.Tables[0].Select("KEY_NAME = " + Convert.ToInt32(odsSheetDataRow["SHT_SIZE"].ToString()));
                    if (drDefaults.Length != 0)
                        sWrenchViewerPrinterName = drDefaults[0]["KEY_VALUE"].ToString();
                    // An out-of-range SHT_SIZE throws here, and the catch turns it into -1.
                    int iRow = Convert.ToInt16(odsSheetDataRow["SHT_SIZE"].ToString());
                    // With no default printers at all, every size gets the avx.ini printer.
                    if (odsPrinterDefaults == null || odsPrinterDefaults.Tables.Count == 0|| odsPrinterDefaults.Tables[0].Rows.Count == 0)
                    {
                        DataRow dRow = grdSheetPrinterData.Tables[0].NewRow();
                        dRow["SHT_SIZE"] = odsSheetDataRow["SHT_SIZE"].ToString() ;
                        dRow["SHT_DESC"] = odsSheetDataRow["SHT_DESC"].ToString();
                        dRow["PRINTER"] = WrenchViewerPrinterName; 
                        grdSheetPrinterData.Tables[0].Rows.Add(dRow);
                        grdSheetPrinterData.AcceptChanges();
                    }
                    else
                    {

                        // The lookup quotes the size as text, matching KEY_NAME against the
                        // number's string form.
                        drDefaults = odsPrinterDefaults.Tables[0].Select("KEY_NAME='" + iRow + "'");
                        if (drDefaults.Length != 0)
                        {
                            // A size with a stored default is listed only if some document in oDs
                            // uses it.
                            DataRow[] drRow = oDs.Tables[0].Select("SHEET_SIZE='" + iRow + "'");
                            if (drRow.Length != 0)
                            {
                                sWrenchViewerPrinterName = drDefaults[0]["KEY_VALUE"].ToString();
                                DataRow dRow = grdSheetPrinterData.Tables[0].NewRow();
                                dRow["SHT_SIZE"] = odsSheetDataRow["SHT_SIZE"].ToString();
                                dRow["SHT_DESC"] = odsSheetDataRow["SHT_DESC"].ToString();
                                dRow["PRINTER"] = sWrenchViewerPrinterName;
                                grdSheetPrinterData.Tables[0].Rows.Add(dRow);
                                grdSheetPrinterData.AcceptChanges();
                            }
                        }
                        else
                        {
                            // A size without a stored default is always listed, using the avx.ini
                            // printer.
                            DataRow dRow = grdSheetPrinterData.Tables[0].NewRow();
                            dRow["SHT_SIZE"] = odsSheetDataRow["SHT_SIZE"].ToString();
                            dRow["SHT_DESC"] = odsSheetDataRow["SHT_DESC"].ToString();
                            dRow["PRINTER"] = WrenchViewerPrinterName;
                            grdSheetPrinterData.Tables[0].Rows.Add(dRow);
                            grdSheetPrinterData.AcceptChanges();
                        }
                        sWrenchViewerPrinterName = "";
                    }
                }
                odsSheetdataDB.AcceptChanges();
                // Reached only if no row threw; the caller treats any negative value as failure.
                iRet = 1;
            }
            catch (Exception ex)
            {
                iRet = -1;
                sErr = ex.Message;
            }

            return iRet;
        }

        /// <summary>
        /// Reads the fallback printer name from avx.ini, which sits in the parent of the system
        /// folder (for a system folder of C:\Windows\System32 the path is C:\Windows\avx.ini).
        /// </summary>
        private static void GetDefaultWrenchPrinter(ref string sErr, ref string sWrenchViewerPrinterName)
        {
            Shared.iniOperations obj = new Shared.iniOperations();
            string sinifilename = "avx.ini";
            string winFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string rootFolder = winFolder.Substring(0, winFolder.LastIndexOf("\\"));
            string iniFilePath = rootFolder + "\\" + sinifilename;

            // The file is only read, so its attributes are left as they are.
            // The result comes back only through the ref argument; callers do not check sErr.
            obj.GetPrivateProfileString(iniFilePath, "AvPrintOptions", "PrinterName", ref sWrenchViewerPrinterName, ref sErr);
        }

        /// <summary>
        /// The parameter oDs hides the form's field of the same name, so only the passed DataSet is
        /// changed.
        /// </summary>
        private int GetSheetPrinterDetailsXML( ref DataSet oDs,  ref string sErr)
        {
            int iRet = -1;
            try
            {
                oDs.ReadXml(System.Windows.Forms.Application.StartupPath + @"\WrenchConfig.xml");
                DataRow[] dRow = oDs.Tables[0].Select("APP_NAME='SEETPRINTERSETTINGS'");
                // After the first table is removed, merging the selected rows back gives a table
                // of the same name that holds only the rows matching APP_NAME.
                oDs.Tables.Remove(oDs.Tables[0].TableName);
                oDs.Merge(dRow);
                oDs.AcceptChanges();
                iRet = 1;
            }
            catch (Exception ex)
            {
                iRet = -1;
                sErr=ex.Message;
            }
            return iRet;
        }

        /// <summary>
        /// Returns the GetData result, where a negative value means failure; exceptions put their
        /// message in rsErr.
        /// </summary>
        private int GetSheetSizeDB(ref DataSet oDs, ref string rsErr)
        {
            int iRet = -1;
            string sErr = string.Empty;
            try
            {
                string[] sSql = new string[2];
                sSql[0] = "*,SELECT SHT_SIZE, SHT_DESC FROM DOC_SIZE_MSTR";
                // The UNION adds a fixed 'Default' pen with id 0, so the pen list is never empty
                // when this query succeeds.
                sSql[1] = "*,SELECT 0 PEN_ID ,'Default' PEN_NAME  UNION  SELECT PEN_ID,PEN_NAME FROM PEN_SETTINGS_MSTR";
                iRet = oTools.GetData(oTools.Native, sSql, ref oDs, ref rsErr);
            }
            catch (Exception ex)
            {
                iRet = -1;
                rsErr = ex.Message;
            }
            return iRet;
        }

        /// <summary>
        /// Runs on every close, including the window's close box; with isCancelled false the close
        /// goes ahead without a prompt.
        /// </summary>
        private void frmPrinterSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(isCancelled){
            // The question defaults to No, so pressing Enter keeps the dialog open.
            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_731"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                e.Cancel = false;
                // The column is added only when missing, so a table that already has it keeps its
                // values until the loop below overwrites them.
                if (!oDs.Tables[0].Columns.Contains("PRINT_CANCELLED"))
                    oDs.Tables[0].Columns.Add("PRINT_CANCELLED", typeof(int));

                foreach(DataRow dr in oDs.Tables[0].Rows)
                {
                    dr["PRINT_CANCELLED"] = 1;
                }
                oDs.AcceptChanges();
            }
            else
            {
                // Answering No cancels the close and leaves the dialog open.
                e.Cancel = true;
            }
            }

        }
    }
}
