/*
 * Lets the user choose a printer for each document row before printing, and hands the edited rows
 * back to the caller. On Load it reads sheet sizes and pen names from the database, per-size
 * default printers from PRINTER_DEFAULTS and a fallback printer from avx.ini. MergeSheetData
 * combines these into the sheet-size grid, and document rows with no printer get the avx.ini
 * printer. Choosing a printer for a sheet size applies it to every document row of that size,
 * while the document grid's own button changes one row. Print copies the grid back into the
 * caller's dataset and hides the form; closing while isCancelled is still true asks for
 * confirmation and marks every row PRINT_CANCELLED.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Shared;
using WMsg;

namespace AutoVue
{
    public partial class frmPrinterSelector : Form
    {
        /// <summary>
        /// ePrintApplication
        /// </summary>
        private Shared.Enumerators.ControlSettings.PrintApplication eprintapplication;
        /// <summary>
        /// Supplies the database access, the native connection and the application name used as
        /// every message box caption.
        /// </summary>
        private Shared.Tools oTools;
        /// <summary>
        /// Caller's dataset, held by reference, so Load's printer fills, Print's table swap and
        /// FormClosing's PRINT_CANCELLED column are all visible to the caller.
        /// </summary>
        private DataSet oDs;//Holds the input dataset 
        /// <summary>
        /// Stays null until Print succeeds; it then points at the same dataset as oDs.
        /// </summary>
        private DataSet mDocData;
        /// <summary>
        /// Starts true and only btnPrint_Click clears it; while it is true, FormClosing asks before
        /// letting the form close.
        /// </summary>
        public bool isCancelled = true;
        /// <summary>
        /// Filled by MergeSheetData, then narrowed in Load to sizes that have a printer; its first
        /// table is bound to grdSheetPrinter.
        /// </summary>
        private DataSet grdSheetPrinterData = new DataSet();

        #region "Properties"
        public DataSet DocData
        {
            get { return mDocData; }
            set { mDocData = value; }
        }

        /// <summary>
        /// Read in Load, so it has to be set before the form is shown; Markup adds the pen-settings
        /// column.
        /// </summary>
        public Shared.Enumerators.ControlSettings.PrintApplication ePrintApplication
        {
            get { return eprintapplication; }
            set { eprintapplication = value; }
        }

        #endregion "Properties"

        /// <summary>
        /// frmPrinterSelector Constructor
        /// </summary>
        /// <param name="roTools"></param>
        /// <param name="voDs"></param>
        public frmPrinterSelector(ref Tools roTools, ref System.Data.DataSet voDs)
        {
            this.InitializeComponent();
            // Only the reference is kept, not a copy.
            oDs = voDs;
            oTools = roTools;
        }//frmPrinterSelector

        private void frmPrinterSelector_Load(object sender, EventArgs e)
        {
            int iRetVal = -1;
            string sErr = string.Empty;
            DataSet sheetsizeDataDB = new DataSet();
            try
            {
                // Table 0 receives the sheet sizes and table 1 the pen names; a negative return
                // carries its message in sErr.
                iRetVal = GetSheetSizeDB(ref sheetsizeDataDB, ref sErr);
                if (iRetVal < 0)
                {
                    throw new Exception(sErr);
                }

                foreach (DataRow row in sheetsizeDataDB.Tables[0].Rows)
                {
                    // Skips rows with a missing description or an empty size code. Convert.ToInt32
                    // throws on non-numeric codes, which ends Load in the outer catch.
                    if (row["SHT_DESC"] != DBNull.Value && row["SHT_SIZE"] != DBNull.Value && row["SHT_SIZE"].ToString() != string.Empty)
                    {
                        // The numeric code is the item value, so the read-only SHEET_SIZE column
                        // shows the description; for example, code "3" becomes item value 3.
                        reicboSheetsizes.Items.Add(new ImageComboBoxItem(row["SHT_DESC"].ToString(), Convert.ToInt32(row["SHT_SIZE"].ToString()), -1));
                    }
                }

                DataSet sheetData = new DataSet(); 
                // The aliases KEY_NAME and KEY_VALUE are the column names MergeSheetData filters
                // and reads.
                string[] sqlstmts = { "*,SELECT [SHEET_SIZE] as KEY_NAME,[DEFAULT_PRINTER] as KEY_VALUE FROM [PRINTER_DEFAULTS]" };

                iRetVal = oTools.GetData(oTools.Native, sqlstmts, ref sheetData, ref sErr);
                if (iRetVal < 0)
                {
                    throw new Exception(sErr);
                }

                iRetVal = MergeSheetData(ref grdSheetPrinterData, sheetsizeDataDB, sheetData, ref sErr);
                if (iRetVal < 0)
                {
                    throw new Exception(sErr);
                }
                // Keeps only sizes whose PRINTER is non-empty.
                DataRow[] foundSheets = grdSheetPrinterData.Tables[0].Select("len(PRINTER)>0");
                DataTable dt_grdSheetPrinterData = grdSheetPrinterData.Tables[0].Clone();
                // The unfiltered table is removed and the filtered copy added below, so Tables[0]
                // holds only sizes with a printer when it is bound.
                grdSheetPrinterData.Tables.RemoveAt(0);

                foreach (DataRow row in foundSheets)
                {
                    DataRow newRow = dt_grdSheetPrinterData.NewRow();

                    // The cloned schema has three columns: the two sheet columns followed by
                    // PRINTER, so these three copies take the whole row.
                    newRow[0] = row[0];
                    newRow[1] = row[1];
                    newRow[2] = row[2];

                    dt_grdSheetPrinterData.Rows.Add(newRow);
                }

                grdSheetPrinterData.Tables.Add(dt_grdSheetPrinterData);

                grdDocument.MainView = gridView1;

                string sPrinterName = string.Empty;

                GetDefaultWrenchPrinter(ref sErr, ref sPrinterName);

                // Only null names are filled; rows holding an empty string keep it.
                foreach (DataRow rdr in oDs.Tables[0].Select("PRINTER_NAME IS NULL"))
                {
                    rdr["PRINTER_NAME"] = sPrinterName;
                }
                // Commits the filled names so they do not show as pending edits.
                oDs.AcceptChanges();

                grdDocument.DataSource = oDs.Tables[0].DefaultView;



                if (this.eprintapplication == Shared.Enumerators.ControlSettings.PrintApplication.Markup)
                {
                    this.gclPenSettings.VisibleIndex = 7;
                    // Table 1 includes the 'Default' pen (PEN_ID 0) added by the UNION in
                    // GetSheetSizeDB; each item's value is the pen name itself.
                    if (sheetsizeDataDB != null && sheetsizeDataDB.Tables.Count > 1 && sheetsizeDataDB.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in sheetsizeDataDB.Tables[1].Rows)
                        {
                            this.repPenSettings.Items.Add(new ImageComboBoxItem(row["PEN_NAME"].ToString(), row["PEN_NAME"].ToString(), -1));
                        }
                    }

                }

                grdSheetPrinter.MainView = gridView2;

                grdSheetPrinter.DataSource = grdSheetPrinterData.Tables[0].DefaultView;

                // Failures here are swallowed, so the form still opens.
                try
                {
                    CWEIManager oCWEIManager = new CWEIManager(ref oTools);
                    Object oFormName = this;
                    string sErrorMessage = string.Empty;

                    oCWEIManager.Initialise("AutoVue.dll", "frmPrinterSelector", ref oFormName, ref sErrorMessage);
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // Any earlier failure stops the remaining setup and shows its message.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }//frmPrinterSelector_Load

        /// <summary>
        /// Opens a print dialog for one document row. Only on OK is the chosen name written to the
        /// editor and posted into the bound row.
        /// </summary>
        private void reButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                DialogResult dlg;

                PrintDialog printDlg = new PrintDialog();

                dlg = printDlg.ShowDialog();

                string currentPrinter = printDlg.PrinterSettings.PrinterName;

                if (dlg == DialogResult.OK)
                {
                    ((ButtonEdit)sender).Text = currentPrinter;
                    grdDocument.DefaultView.PostEditor();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handles the button on both the size and printer columns of the sheet grid. It copies the
        /// selected rows to find a sheet size, then applies the chosen printer to matching document
        /// rows.
        /// </summary>
        private void oItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                int[] selectedRows = gridView2.GetSelectedRows();
                DataTable dtSelectedRows = ((DataView)gridView2.DataSource).ToTable().Clone();
                dtSelectedRows.Rows.Clear();
                for (int count = 0; count < selectedRows.Length; count++)
                {
                    try
                    {
                        // Rows that fail to import are skipped without a message.
                        dtSelectedRows.ImportRow((DataRow)gridView2.GetDataRow(selectedRows[count]));
                    }
                    catch (Exception)
                    { }
                }

                // Uses the first selected row only; with no selection Rows[0] throws and the outer
                // catch shows the message.
                int iSheetSize = Convert.ToInt16(dtSelectedRows.Rows[0]["SHT_SIZE"].ToString());

                DialogResult dlg;

                PrintDialog printDlg = new PrintDialog();

                dlg = printDlg.ShowDialog();

                string currentPrinter = printDlg.PrinterSettings.PrinterName;

                if (dlg == DialogResult.OK)
                {
                    ((ButtonEdit)sender).Text = currentPrinter;

                    // Stores the chosen name in that sheet row's PRINTER cell.
                    grdSheetPrinter.DefaultView.PostEditor();
                    DataView dv = (DataView)(grdDocument.DataSource);
                    // Works on a detached copy of the document view, which is bound to the grid
                    // below, so from then on the grid no longer shows oDs.Tables[0].
                    DataTable dtGrd = dv.ToTable();
                    foreach (DataRow row in dtGrd.Rows)
                    {
                        // Compares numerically and skips rows with an empty size. With size 3 and
                        // printer P, rows with SHEET_SIZE "3" or "03" get P.
                        if (row["SHEET_SIZE"].ToString() != string.Empty && Convert.ToInt16(row["SHEET_SIZE"].ToString()) == iSheetSize)
                        {
                            row["PRINTER_NAME"] = currentPrinter;
                        }
                        dtGrd.AcceptChanges();
                    }

                    grdDocument.MainView = gridView1;
                    grdDocument.DataSource = dtGrd.DefaultView;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Snapshots whatever table the document grid is bound to, including row edits and any copy
        /// made by the sheet-size button.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                DataView dataview = (DataView)(grdDocument.DataSource);
                if (dataview != null)
                {
                    DataTable dtGrd = dataview.ToTable();
                    // Up to two leading tables are removed, then the snapshot is added; if oDs
                    // held more than two tables, the snapshot ends up after the rest.
                    if (oDs.Tables.Count > 0)
                    {
                        //Removes the original Table
                        oDs.Tables.Remove(oDs.Tables[0]);
                    }

                    if (oDs.Tables.Count > 0)
                    {
                        //Removes the DataGridView Table
                        oDs.Tables.Remove(oDs.Tables[0]);
                    }

                    oDs.Tables.Add(dtGrd);
                    oDs.AcceptChanges();

                    DocData = oDs;

                    isCancelled = false;
                    // Hide does not raise FormClosing, so no prompt appears and the caller can
                    // still read DocData and isCancelled.
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which asks for confirmation because isCancelled is true.
            isCancelled = true;
            this.Close();
        }

        /// <summary>
        /// Builds one PRINTER row for each sheet size with a code. With no defaults every size gets
        /// the avx.ini printer. A size with a default is added only when some document has that
        /// size. A size with no default gets the avx.ini printer. Example: sizes 1, 2, 3, defaults
        /// for 1 and 2, documents of size 1 only: rows 1 (its default) and 3 (avx.ini); 2 is
        /// omitted.
        /// </summary>
        private int MergeSheetData(ref DataSet grdSheetPrinterData, DataSet odsSheetdataDB, DataSet odsPrinterDefaults, ref string sErr)
        {
            int iRetVal = -1;
            string sPrinterName = string.Empty;
            try
            {
                DataRow[] foundSheets;

                DataTable dt_grdSheetPrinterData = odsSheetdataDB.Tables[0].Clone();
                DataColumn PrinterName = new DataColumn("PRINTER", typeof(System.String));
                dt_grdSheetPrinterData.Columns.Add(PrinterName);
                grdSheetPrinterData.Tables.Add(dt_grdSheetPrinterData);
                string sWrenchPrinterName = string.Empty;
                GetDefaultWrenchPrinter(ref sErr, ref sWrenchPrinterName);
                DataRow[] shtSizePrinter = new DataRow[1];

                foreach (DataRow row in odsSheetdataDB.Tables[0].Rows)
                {
                    // Sizes without a code are left out, as in the sheet-size list of Load.
                    if (row["SHT_SIZE"].ToString() == string.Empty)
                        continue;
                    if (odsPrinterDefaults != null || odsPrinterDefaults.Tables.Count != 0 || odsPrinterDefaults.Tables[0].Rows.Count != 0)
                    {
                        shtSizePrinter = odsPrinterDefaults.Tables[0].Select("KEY_NAME = " + Convert.ToInt32(row["SHT_SIZE"].ToString()));
                    }
                    if (shtSizePrinter.Length > 0)
                    {
                        sPrinterName = shtSizePrinter[0]["KEY_VALUE"].ToString();
                    }
                    int iSheetSize = Convert.ToInt16(row["SHT_SIZE"].ToString());
                    if (odsPrinterDefaults == null || odsPrinterDefaults.Tables.Count == 0 || odsPrinterDefaults.Tables[0].Rows.Count == 0)
                    {
                        DataRow dr = grdSheetPrinterData.Tables[0].NewRow();
                        dr["SHT_SIZE"] = row["SHT_SIZE"].ToString();
                        dr["SHT_DESC"] = row["SHT_DESC"].ToString();
                        dr["PRINTER"] = sWrenchPrinterName;
                        grdSheetPrinterData.Tables[0].Rows.Add(dr);
                        grdSheetPrinterData.AcceptChanges();
                    }
                    else
                    {
                        // Looks up the default printer row for this size code.
                        foundSheets = odsPrinterDefaults.Tables[0].Select("KEY_NAME='" + iSheetSize + "'");

                        if (foundSheets.Length > 0)
                        {
                            // Checks the caller's documents, so sizes that no document uses are
                            // left out when they have a default.
                            DataRow[] foundSheet = oDs.Tables[0].Select("SHEET_SIZE='" + iSheetSize + "'");

                            if (foundSheet.Length > 0)
                            {
                                sPrinterName = foundSheets[0]["KEY_VALUE"].ToString();
                                DataRow dr = grdSheetPrinterData.Tables[0].NewRow();
                                dr["SHT_SIZE"] = row["SHT_SIZE"].ToString();
                                dr["SHT_DESC"] = row["SHT_DESC"].ToString();
                                dr["PRINTER"] = sPrinterName;
                                grdSheetPrinterData.Tables[0].Rows.Add(dr);
                                grdSheetPrinterData.AcceptChanges();
                            }
                        }
                        else
                        {
                            DataRow dr = grdSheetPrinterData.Tables[0].NewRow();
                            dr["SHT_SIZE"] = row["SHT_SIZE"].ToString();
                            dr["SHT_DESC"] = row["SHT_DESC"].ToString();
                            dr["PRINTER"] = sWrenchPrinterName;
                            grdSheetPrinterData.Tables[0].Rows.Add(dr);
                            grdSheetPrinterData.AcceptChanges();
                        }
                        sPrinterName = "";
                    }
                }
                odsSheetdataDB.AcceptChanges();
                // Returns 1 on success, or -1 with the exception message in sErr, matching the
                // callers' negative checks.
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                sErr = ex.Message;
            }

            return iRetVal;

        }

        /// <summary>
        /// Builds the ini path from the parent of the System folder, for example
        /// C:\Windows\System32 gives C:\Windows\avx.ini. It reads PrinterName from section
        /// AvPrintOptions into the ref argument, and any error text goes to sErr.
        /// </summary>
        private static void GetDefaultWrenchPrinter(ref string sErr, ref string sWrenchViewerPrinterName)
        {
            iniOperations oIni = new iniOperations();
            string fileName = "avx.ini";
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string winDrive = dir.Substring(0, dir.LastIndexOf(@"\"));//Gets the Windows directory

            string filePath = winDrive + @"\" + fileName;

            // The file is only read, so its attributes are left as they are.

            oIni.GetPrivateProfileString(filePath, "AvPrintOptions", "PrinterName", ref sWrenchViewerPrinterName, ref sErr);
                       
        }

        /// <summary>
        /// Reads WrenchConfig.xml from the startup folder and keeps only rows whose APP_NAME is
        /// 'SEETPRINTERSETTINGS'. It then removes the source table and merges those rows back, so
        /// the dataset ends with just the matching rows. It returns 1 on success, or -1 with sErr
        /// set.
        /// </summary>
        private int GetSheetPrinterDetailsXML(ref System.Data.DataSet oDs, ref string sErr)
        {
            int iRetVal = -1;
            try
            {
                oDs.ReadXml(System.Windows.Forms.Application.StartupPath + @"\WrenchConfig.xml");
                DataRow[] myRows = oDs.Tables[0].Select("APP_NAME='SEETPRINTERSETTINGS'");
                oDs.Tables.Remove(oDs.Tables[0].TableName);
                oDs.Merge(myRows);
                oDs.AcceptChanges();
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                sErr = ex.Message;
            }
            return iRetVal;
        }

        private int GetSheetSizeDB(ref System.Data.DataSet oDs, ref string rsErr)
        {
            int iRetVal = -1;
            string[] rsSQRY;
            string sErr = string.Empty;
            try
            {
                rsSQRY = new String[2];
                rsSQRY[0] = "*,SELECT SHT_SIZE, SHT_DESC FROM DOC_SIZE_MSTR";
                // The UNION adds a 'Default' pen with PEN_ID 0 alongside the stored pens.
                rsSQRY[1] = "*,SELECT 0 PEN_ID ,'Default' PEN_NAME  UNION  SELECT PEN_ID,PEN_NAME FROM PEN_SETTINGS_MSTR";                           

                // The return value of GetData is passed straight through; only an exception forces
                // -1.
                iRetVal = oTools.GetData(oTools.Native, rsSQRY, ref oDs, ref rsErr);
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                rsErr = ex.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// Runs only while isCancelled is true, with No as the default button. Yes adds
        /// PRINT_CANCELLED if missing and sets it to 1 on every row of the caller's first table; No
        /// keeps the form open.
        /// </summary>
        private void frmPrinterSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isCancelled)
            {
                if (MessageBox.Show(MsgManager.GetMessage("M_731"), oTools.ApplicationName, MessageBoxButtons.YesNo,
                           MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    e.Cancel = false;
                    if (!oDs.Tables[0].Columns.Contains("PRINT_CANCELLED"))
                    {
                        oDs.Tables[0].Columns.Add("PRINT_CANCELLED", typeof(Int32));
                    }
                    foreach (DataRow row in oDs.Tables[0].Rows)
                    {
                        row["PRINT_CANCELLED"] = 1;
                    }
                    oDs.AcceptChanges();
                }
                else
                    e.Cancel = true;
            }
        }
    }
}
