/*
 * Prints the rows of a document DataSet through the hosted AutoVue control while the form loads,
 * and hides the form whenever it is activated. A multi-row batch first gets a printer for each row
 * from sheet-size mappings in an XML configuration file and a printer selector form. A single row
 * takes its printer from the data, from avx.ini or from a print dialog. In the watermarking path,
 * each permitted row's status, end-of-life date, revision history and linked parts set the
 * watermark text, which goes to AutoVueTools before the file is printed and the print is logged.
 * SelectPrinter rewrites the printer and paper keys of avx.ini in the parent of the system folder
 * and hands back the old printer name, which the loop writes back after each row. In certificate
 * mode, files are only printed, with no watermark, avx.ini change or log entry.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using Shared;
using Microsoft.Win32;

namespace AutoVue
{
	/// <summary>
	/// Defines the frmAutoVuePrint Winform, This Form is used to print the document through 
	/// AutoVue Print Control
	/// </summary>

	public class frmAutoVuePrint : System.Windows.Forms.Form
	{
		#region Variables
		/// <summary>
		/// Rows to print, one per document, read by column name such as PRINT_FROM, IDOC_ID,
		/// DOC_STATUS, SHEET_SIZE and PRINTER_NAME. In a multi-row batch, GetPrintersForSheetSize
		/// replaces it with the printer selector's DocData.
		/// </summary>
		private System.Data.DataSet oDs;
		private Shared.Tools oTools;
		/// <summary>
		/// Load sets SRC to each file's short path before PrintIt and clears it after every row and
		/// again in its finally block.
		/// </summary>
		AxAUTOVUEXLib.AxAutoVueX AutoVue;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Used by SelectPrinter with the argument order section, key, value, file path; the
        /// Shared.iniOperations wrapper used in Load takes the file path first.
        /// </summary>
        [DllImport("kernel32")] //Declaration Of WritePrivateProfileString.
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// Set on every SelectPrinter call; an empty value means no printer was chosen for the row.
        /// </summary>
        private string sPrinterName = "";
        /// <summary>
        /// Nine characters, the length of \system32; SelectPrinter cuts this many characters from
        /// the end of the system folder path to reach its parent, where avx.ini is kept.
        /// </summary>
        int iSysFolderLength = "\\system32".Length;
        /// <summary>
        /// Consulted only in certificate mode, where false writes an error into each row instead of
        /// printing it.
        /// </summary>
        bool bIsPrinterSelected = false;
        /// <summary>
        /// Result of the last SelectPrinter call: true only when a non-empty printer name was
        /// written to avx.ini. Load prints and logs a row only while it is true.
        /// </summary>
        bool bIsOk = false;
        bool bIsCalled4PrintCertificate = false;
        /// <summary>
        /// Supplies the list of paper sizes that SelectPrinter matches against a row's sheet
        /// description.
        /// </summary>
        System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
        /// <summary>
        /// Shown only for a single-row print when neither the data nor avx.ini names a printer.
        /// </summary>
        System.Windows.Forms.PrintDialog prnDlg = new System.Windows.Forms.PrintDialog();
        private System.ComponentModel.IContainer components = null;
		#endregion 

		/// <summary>
		/// Deafult Constructor
		/// </summary>

		public frmAutoVuePrint(ref Shared.Tools roTools, System.Data.DataSet voDs)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Keeps the caller's DataSet object itself. This constructor leaves both flags false,
			// so Load takes the watermarking path.
			this.oDs = voDs;
			this.oTools = roTools ;
		}
		/// <summary>
		/// With rbIsCalled4PrintCertificate true, Load prints each row's PRINT_FROM file as it is,
		/// and rbIsPrinterSelected decides between printing and writing an error into the row. For
		/// a single row, oDs stays the caller's DataSet object, so the ERROR_DESC values reach the
		/// caller.
		/// </summary>
		public frmAutoVuePrint(ref Shared.Tools roTools,ref System.Data.DataSet voDs, bool rbIsCalled4PrintCertificate,bool rbIsPrinterSelected)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			oDs =voDs;
			oTools = roTools;
            bIsCalled4PrintCertificate = rbIsCalled4PrintCertificate;
            bIsPrinterSelected = rbIsPrinterSelected;
		}
		//Prints the documents of the dataset through the AutoVue control, applying watermarks
		//and logging every printed document
		private void frmAutoVuePrint_Load(object sender, System.EventArgs e)
		{

			int iRetVal =-1;
			int iCount =0;
			int iRowCount =0;
			string sWaterMark ="";
			string sErr ="";
			string sSrc ="";
			string sFileName ="";
			string sDocStatus ="";
			// Declared outside the row loop, so a row whose stored DOC_INFO status is empty keeps
			// whatever value this last held.
			int iDocStatus =-1;
			int iDocStatusValue =0;

			string sCurrentDate = string.Empty;
			string sEndOfLife = string.Empty;

            // Both dates also live across rows. A failed parse leaves the previous values in
            // place, and while both are still default, neither counts as earlier than the other.
            DateTime dCurrentDate = new DateTime();
            DateTime dEndOfLife = new DateTime();
			
			System.Data.DataSet oConfigDS=new System.Data.DataSet ();
			string []saSqls= new string [1];
            string sCurrDate = "";
            string sHdrFtrText = "";
            string sRevNo = "";
            bool bIsBulk = false;
            bool bIsEOL = false;
            string sWrenchDefaultPrinter = string.Empty;
            Shared.iniOperations oIni = new Shared.iniOperations();
			try
			{
				// Created once for the whole batch, so PartNo and PartRevNo keep their last
				// assigned values for any later row that does not set them.
				AutoVueTools oAutoVueTools = new AutoVueTools(ref oTools);	
				iRowCount = oDs.Tables[0].Rows.Count;

                // More than one row counts as a bulk print, so each row's printer comes from
                // PRINTER_NAME, filled by sheet size, instead of from a dialog.
                if (iRowCount > 1)
                {
                    bIsBulk = true;
					iRetVal= GetPrintersForSheetSize(ref sErr);
					// Without the printer settings a watermarking batch has no PRINTER_NAME to
					// print with, so it stops with the error; certificates print as handed.
					if (iRetVal != 1 && !bIsCalled4PrintCertificate)
					{
						throw new Exception(sErr);
					}
					// A printer selector closed without Print hands back no rows: nothing prints.
					if (oDs == null)
					{
						return;
					}
				}

                if (bIsCalled4PrintCertificate)
                {
                    for (iCount = 0; iCount < iRowCount; iCount++)
                    {
                        sFileName = oDs.Tables[0].Rows[iCount]["PRINT_FROM"].ToString();

                        // The control is given the short path form that GetShortPath writes into
                        // sSrc.
                        oIni.GetShortPath(sFileName, ref sSrc, ref sErr);

                        this.AutoVue.SRC = sSrc;

                        if (bIsPrinterSelected == true)
                        {
                            this.AutoVue.PrintIt(true);
                        }
                        else
                        {
                            // AcceptChanges commits the flag, so the row carries the error text
                            // with no pending change.
                            oDs.Tables[0].Rows[iCount]["ERROR_DESC"] = "Printer Not Selected";
                            oDs.AcceptChanges();
                        }
                    }
                    oDs.AcceptChanges();
                }
                else
                {
                    // To log bulkprint operation detilas
                    for (iCount = 0; iCount < iRowCount; iCount++)
                    {
                        // Rows whose IS_PERMITTED text is 0 get no watermark, print, log entry or
                        // avx.ini restore.
                        if (oDs.Tables[0].Rows[iCount]["IS_PERMITTED"].ToString().Trim().Equals("0"))//capture all the permitted docs
                        {
                            continue;
                        }

                            // Starting watermark text; it survives only when the status matches
                            // none of the four cases below.
                            sWaterMark = oDs.Tables[0].Rows[iCount]["WATER_MARK"].ToString();

                            // Read again for every row. A failure ends the whole Load, so later
                            // rows are not printed, and the finally block clears the control's
                            // source.
                            saSqls[0] = "*,SELECT WM_HDR_FTR FROM SYS_CONFIG";

                            iRetVal = oTools.GetData(oTools.Native, saSqls, ref oConfigDS, ref sErr);
                            if (!(iRetVal == 1))
                            {
                                return;
                            }

                            if (oConfigDS != null && oConfigDS.Tables.Count > 0 && oConfigDS.Tables[0].Rows.Count > 0)
                            {
                                if (oConfigDS.Tables[0].Rows[0]["WM_HDR_FTR"].ToString() != string.Empty)
                                {
                                    if (Convert.ToInt32(oConfigDS.Tables[0].Rows[0]["WM_HDR_FTR"].ToString()) == 1)//dynamic text at header/footer of the print outs
                                    {


                                        iRetVal = oTools.GetDate(ref sCurrDate, ref sErr);
                                        if (!(iRetVal == 1))
                                        {
                                            return;
                                        }
                                        sRevNo = oDs.Tables[0].Rows[iCount]["REVISION_NO"].ToString();

                                        if (oDs.Tables[0].Rows[iCount]["DOC_STATUS"].ToString() != string.Empty)
                                        {   
                                            int.TryParse(oDs.Tables[0].Rows[iCount]["DOC_STATUS"].ToString(), out iDocStatusValue);                                            
                                        }

                                        if (oDs.Tables[0].Rows[iCount]["END_OF_LIFE"].ToString() != string.Empty)
                                        {                                            
                                            sEndOfLife = oDs.Tables[0].Rows[iCount]["END_OF_LIFE"].ToString();
                                            try
                                            {
                                                oTools.GetDate(ref sCurrentDate, ref sErr);
                                                dCurrentDate = Convert.ToDateTime(sCurrentDate);

                                                dEndOfLife = Convert.ToDateTime(sEndOfLife);
                                            }
                                            catch 
                                            { }
                                            if (dEndOfLife.Date < dCurrentDate.Date || iDocStatusValue == (int)DocumentStatus.OBSOLETE)
                                            {
                                                iDocStatus = (int)DocumentStatus.OBSOLETE;
                                            }
                                            else
                                            {
                                                iDocStatus = Convert.ToInt32(oDs.Tables[0].Rows[iCount]["DOC_STATUS"].ToString());
                                            }
                                        }
                                        else
                                        {
                                            iDocStatus = Convert.ToInt32(oDs.Tables[0].Rows[iCount]["DOC_STATUS"].ToString());
                                        }

                                        switch (Convert.ToInt32(oDs.Tables[0].Rows[iCount]["DOC_STATUS"].ToString()))                                
                                        {
                                            case (int)DocumentStatus.WIP:

                                                sDocStatus = "WORK IN PROGRESS";
                                                break;
                                            case (int)DocumentStatus.ISSUED:

                                                sDocStatus = "ISSUED";
                                                break;
                                            case (int)DocumentStatus.RELEASED:

                                                sDocStatus = "RELEASED";
                                                break;
                                            case (int)DocumentStatus.OBSOLETE:

                                                sDocStatus = "DOCUMENT OBSOLETE";
                                                break;
                                        }

                                        sHdrFtrText = oTools.LoginName + "-" + sCurrDate + "-" + sDocStatus + "-" + sRevNo;
                                    }
                                }
                            }

                            //==Setting watermarks=================================
                            int iIdocId = -1;
                            // A non-numeric IDOC_ID leaves iIdocId at 0, because TryParse writes 0
                            // on failure, so the queries below then ask for document 0.
                            int.TryParse(oDs.Tables[0].Rows[iCount]["IDOC_ID"].ToString(),out iIdocId);

                            // The four queries run in one GetData call and come back as tables 0
                            // to 3 in this order: the document's DOC_INFO row, the configured
                            // watermark texts, any revision-history entry for the document, and
                            // its linked parts of LINK_TYPE 0 with their external revision
                            // numbers.
                            string[] saSql = new string[4];
                            saSql[0] = "*, Select DOC_STATUS,INT_REV_NO, END_OF_LIFE ,DOC_NO From DOC_INFO Where IDOC_ID = " + iIdocId;
                            saSql[1] = "*, Select WM_WIP, WM_OBSOLETE, WM_RELESAED, WM_WF_COMPLETED, WM_APPROVED,WM_UNDER_REVISION" +
                                        " , WM_HDR_FTR From SYS_CONFIG";
                            saSql[2] = "*, SELECT DISTINCT IDOC_ID FROM DOC_INFO_REV Where DOC_INFO_REV.IDOC_ID = " + iIdocId + " ";

                            saSql[3] = "*, select PM.PART_NO, RSDM.EXTERNAL_REV_NO as REV_NO from " +
                                         " PART_DOCUMENTS PD " +
                                         " inner join PART_MASTER PM on pd.PART_ID = pm.PART_ID " +
                                         " inner join REV_SERIES_HDR_MST RSHM on RSHM.REV_SERIES_ID = PM.REV_SERIES_ID " +
                                         " inner join REV_SERIES_DTL_MSTR RSDM on RSDM.REV_SERIES_ID = RSHM.REV_SERIES_ID " +
                                         " and RSDM.INTERNAL_REV_NO = PM.INT_REV_NO " +
                                         " WHERE PD.LINK_TYPE = 0 " +
                                         " AND PD.IDOC_ID = " + iIdocId.ToString();


                      
                            System.Data.DataSet DsGetData = new System.Data.DataSet();
                            string sParam = string.Empty;
                            iRetVal = oTools.GetData(oTools.Native, saSql, ref DsGetData, ref sParam);
                            if (!(iRetVal == 1))
                            {
                                // A warning box is shown first when sParam holds an access-denied
                                // text; in every case Load ends here.
                                if (sParam == "Access to the path 'C:\\Windows\\avx.ini' is denied" || sParam.Contains("is denied"))
                                {
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_4707"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                return;
                            }
                            if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                            {
                                // When the row carries its own part number or external revision,
                                // the queried part rows are cleared so the row's values can
                                // replace them. Example: three linked parts come back and the row
                                // has PART_NO P1 and EXTERNAL_REV_NO B; the three rows are
                                // cleared, one P1/B row is added, and PartNo becomes P1.
                                if (DsGetData.Tables[3].Rows.Count > 0 && ((oDs.Tables[0].Rows[iCount]["PART_NO"].ToString() != "") || (oDs.Tables[0].Rows[iCount]["EXTERNAL_REV_NO"].ToString() != "")))
                                {
                                    DsGetData.Tables[3].Rows.Clear();
                                }
                                if ((oDs.Tables[0].Rows[iCount]["PART_NO"].ToString() != "") && (oDs.Tables[0].Rows[iCount]["EXTERNAL_REV_NO"].ToString() != ""))
                                {
                                    DataRow drDs = DsGetData.Tables[3].NewRow();
                                    drDs["PART_NO"] = oDs.Tables[0].Rows[iCount]["PART_NO"];
                                    drDs["REV_NO"] = oDs.Tables[0].Rows[iCount]["EXTERNAL_REV_NO"];
                                    DsGetData.Tables[3].Rows.Add(drDs);
                                    DsGetData.AcceptChanges();
                                }
                                // Part details reach AutoVueTools only when the row has both
                                // values; otherwise PartNo and PartRevNo keep their earlier
                                // values.
                                if (DsGetData != null && DsGetData.Tables.Count > 2 && DsGetData.Tables[3].Rows.Count > 0 && (oDs.Tables[0].Rows[iCount]["PART_NO"].ToString() != "") && (oDs.Tables[0].Rows[iCount]["EXTERNAL_REV_NO"].ToString() != ""))
                                {
                                    oAutoVueTools.PartNo = DsGetData.Tables[3].Rows[0]["PART_NO"].ToString();
                                    oAutoVueTools.PartRevNo = DsGetData.Tables[3].Rows[0]["REV_NO"].ToString();
                                }
                            }
                            // Missing result tables or a missing DOC_INFO row produce a message
                            // through GetMessage with an error code, then end Load for all
                            // remaining rows.
                            if (DsGetData.Tables.Count == 0)
                            {
                                sParam = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5971"), (long)ErrorCodes.NO_DATASET_FOR_WATERMARK, true);

                                return;
                            }
                            else if (DsGetData.Tables[0].Rows.Count == 0)
                            {
                                sParam = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5971"), (long)ErrorCodes.NO_RECORD_FOR_WATERMARK, true);
                                return;

                            }
                            // The stored DOC_INFO status replaces any status found earlier for
                            // this row; an unparsable value becomes 0 through TryParse.
                            if (DsGetData.Tables[0].Rows[0]["DOC_STATUS"].ToString() != string.Empty)
                            {
                                int.TryParse(DsGetData.Tables[0].Rows[0]["DOC_STATUS"].ToString(), out iDocStatus);
                            }
                            // Reset for each row, so an earlier document's end of life cannot mark
                            // this one obsolete.
                            bIsEOL = false;
                            if (DsGetData.Tables[0].Rows[0]["END_OF_LIFE"].ToString() != string.Empty)
                            {
                                sEndOfLife = DsGetData.Tables[0].Rows[0]["END_OF_LIFE"].ToString();
                                try
                                {
                                    // The date from GetDate and END_OF_LIFE must both parse. Any
                                    // failure is swallowed, and the dates keep their previous
                                    // values.
                                    oTools.GetDate(ref sCurrentDate, ref sParam);
                                    dCurrentDate = Convert.ToDateTime(sCurrentDate);
                                    dEndOfLife = Convert.ToDateTime(sEndOfLife);
                                }
                                catch
                                { }
                                // Only whole days are compared, so a document whose end of life is
                                // today is not yet obsolete.
                                if (dEndOfLife.Date < dCurrentDate.Date)
                                {
                                    bIsEOL = true;
                                }
                            }
                            // A past end of life or a stored obsolete status forces the OBSOLETE
                            // watermark, whatever the other status was.
                            if (bIsEOL || iDocStatus == (int)DocumentStatus.OBSOLETE)
                            {
                                iDocStatus = (int)DocumentStatus.OBSOLETE;
                            }

                            // With no SYS_CONFIG row, the built-in texts below are used; otherwise
                            // the configured columns supply the text for each status.
                            if (DsGetData.Tables[1].Rows.Count == 0)
                            {
                                
                                switch (iDocStatus)
                                {
                                    case (int)DocumentStatus.WIP:
                                        // Table 2 is already limited to this IDOC_ID, so any row
                                        // there means the document has revision history and gets
                                        // the under-revision text.
                                        if (DsGetData.Tables[2].Select(" IDOC_ID = " + iIdocId.ToString().Trim()).Length != 0)
                                        {
                                            sWaterMark = "UNDER REVISION";
                                        }
                                        else
                                        {
                                            sWaterMark = "DOCUMENT WORK IN PROGRESS";
                                        }
                                        break;
                                    case (int)DocumentStatus.ISSUED:

                                        sWaterMark = "DOCUMENT ISSUED";
                                        break;
                                    case (int)DocumentStatus.RELEASED:

                                        sWaterMark = "RELEASED";
                                        break;
                                    case (int)DocumentStatus.OBSOLETE:

                                        sWaterMark = "DOCUMENT OBSOLETE";
                                        break;
                                }
                            }
                            else
                            {
                            // For WIP, revision history picks WM_UNDER_REVISION over WM_WIP, just
                            // as in the built-in texts above.
                            switch (iDocStatus)
                            {
                                    case (int)DocumentStatus.WIP:
                                        if (DsGetData.Tables[2].Select(" IDOC_ID = " + iIdocId.ToString().Trim()).Length != 0)
                                        {
                                            sWaterMark = DsGetData.Tables[1].Rows[0]["WM_UNDER_REVISION"].ToString();
                                        }
                                        else
                                        {
                                            sWaterMark = DsGetData.Tables[1].Rows[0]["WM_WIP"].ToString();
                                        }
                                    break;
                                    case (int)DocumentStatus.ISSUED:

                                        sWaterMark = DsGetData.Tables[1].Rows[0]["WM_RELESAED"].ToString();
                                break;
                                case (int)DocumentStatus.RELEASED:

                                        sWaterMark = DsGetData.Tables[1].Rows[0]["WM_WF_COMPLETED"].ToString();
                                break;
                                case (int)DocumentStatus.OBSOLETE:

                                        sWaterMark = DsGetData.Tables[1].Rows[0]["WM_OBSOLETE"].ToString();
                                        break;
                            }
                            }
                            // The chosen text and all four result tables go to AutoVueTools. A
                            // failure there ends Load before this file is printed.
                            iRetVal = oAutoVueTools.SetAutoViewWaterMark(sWaterMark, DsGetData, ref sErr);
                            if (!(iRetVal == 1))
                            {
                                return;
                            }
                            //====================================================================================

                            // Send the AutoVue Viewer Printing a try and log the acivity in Wrench.
                            sFileName = oDs.Tables[0].Rows[iCount]["PRINT_FROM"].ToString();

                            oIni.GetShortPath(sFileName, ref sSrc, ref sErr);

                            this.AutoVue.SRC = sSrc;

                            // set printer settings
                            if (bIsBulk)
                            {
                                // A bulk row with no printer mapped or chosen is neither printed
                                // nor logged. SelectPrinter is not called for it, so sWrenchDefaultPrinter
                                // stays empty.
                                if (oDs.Tables[0].Rows[iCount]["PRINTER_NAME"] != System.DBNull.Value)
                                {
                                    SelectPrinter(oDs.Tables[0].Rows[iCount]["PRINTER_NAME"].ToString(), oDs.Tables[0].Rows[iCount]["SHT_DESC"].ToString(), bIsBulk, ref sWrenchDefaultPrinter);
                                }
                                else
                                {
                                    bIsOk = false;
                                }
                            }
                            else
                            {
                                // No printer name is passed, so SelectPrinter falls back to the
                                // row's PRINTER_NAME, then avx.ini, then the print dialog.
                                SelectPrinter(string.Empty, oDs.Tables[0].Rows[iCount]["SHT_DESC"].ToString(), bIsBulk, ref sWrenchDefaultPrinter);
                            }

                            if (bIsOk)
                            {
                                try
                                {
                                    // An exception from PrintIt is swallowed, and the finally
                                    // block still logs the row as printed.
                                    this.AutoVue.PrintIt(true);
                                }
                                catch (Exception)
                                {

                                }
                                finally
                                {
                                    Nucleus_GateWay.cDocument logDoc = new Nucleus_GateWay.cDocument(ref oTools);
                                    System.Data.DataSet logDs = new System.Data.DataSet();
                                    // The log schema is fetched for each printed row, and an entry
                                    // is written only when the schema contains an INPUT_MAIN
                                    // table.
                                    logDoc.GetSchemaLogOperation(ref logDs, ref sParam);

                                    if (logDs != null && logDs.Tables.Count > 0)
                                    {
                                        if (logDs.Tables.Contains("INPUT_MAIN"))
                                        {
                                            DataRow dr = logDs.Tables["INPUT_MAIN"].NewRow();
                                            dr["PROCESS_ID"] = (int)ObjectType.WORK_FLOW_JOB;
                                            dr["OPERATION_TYPE"] =(int)OperationType.PRINTEDOC;
                                            dr["IDOC_ID"] = oDs.Tables[0].Rows[iCount]["IDOC_ID"];
                                            dr["FILE_ID"] = System.DBNull.Value;
                                            dr["INT_REV_NO"] = oDs.Tables[0].Rows[iCount]["REVISION_NO"];
                                            dr["VERSION_NO"] = oDs.Tables[0].Rows[iCount]["VERSION_NO"];
                                            dr["DESCRIPTION"] = "Document Printed";

                                            logDs.Tables["INPUT_MAIN"].Rows.Add(dr);
                                            logDoc.LogOperation(ref logDs, ref sParam);
                                        }
                                    }
                                    logDoc = null;
                                    logDs = null;
                                }
                            }

                            // Cleared after each row, whether or not it was printed.
                            this.AutoVue.SRC = "";

                            //==resetting the printer name to wrench default
                            string sfileName = "avx.ini";
                            // The text after the last backslash of the system folder path is
                            // dropped and avx.ini appended. This is the file SelectPrinter edits
                            // when the system folder is named system32.
                            string source = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                            string newPath = source.Substring(0, source.LastIndexOf(@"\"));
                            string sAutoFilePath = System.IO.Path.Combine(newPath, sfileName);

                            // Read-only is cleared so the write below can succeed.
                            if (System.IO.File.Exists(sAutoFilePath))
                                System.IO.File.SetAttributes(sAutoFilePath, System.IO.FileAttributes.Normal);

                            // Writes back the PrinterName that SelectPrinter read before
                            // overwriting it. When SelectPrinter was not called or found no
                            // printer, nothing was overwritten and nothing is written back.
                            if (bIsOk)
                                oIni.WritePrivateProfileString(sAutoFilePath, "AvPrintOptions", "PrinterName", sWrenchDefaultPrinter, ref sErr);
                            // Emptied so a later row cannot write back this row's value.
                            sWrenchDefaultPrinter = "";
                            //=====================================
                        }

                        // Reached once, after the loop, only in the watermarking path and only
                        // when no row ended Load early.
                        Shared.CWEIManager oWeiManager = new Shared.CWEIManager(ref oTools);
                        object oForm = this;
                        string sEvalEnv = string.Empty;
                        iRetVal = oWeiManager.Initialise( "AutoVue.dll"  , "frmAutoVuePrint", ref oForm, ref sEvalEnv);

                        if (!(iRetVal == 1))
                        {
                            return;
                        }

                    
                }

            }
            catch (Exception exp)
            {
                // Any exception stops the remaining rows, and its message is shown.
                MessageBox.Show(exp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs on every exit, including the early returns, so the control is left with an
                // empty source.
                this.AutoVue.SRC = "";
            }
		}

            /// <summary>
            /// Chooses a printer for one row and writes it, with the paper size, into avx.ini. In
            /// bulk mode the name passed in is used; otherwise the first row's PRINTER_NAME, the
            /// PrinterName already in avx.ini and a print dialog are tried in turn, and a cancelled
            /// dialog gives an empty name. With a non-empty name, the current PrinterName is read
            /// into the last parameter for the caller to restore, then the new name, PaperFormName
            /// and PaperSize are written. bIsOk reports whether a printer was applied.
            /// </summary>
            private void SelectPrinter(string rsPrinterName, string sSheetSize, bool isBulk, ref string sWrenchDefaultPrinter)
            {
                if (isBulk)
                {
                    sPrinterName = rsPrinterName;
                }
                else
                {

                    prnDlg.AllowSelection = true;
                    prnDlg.AllowSomePages = true;
                    // Only the first row is read, which in a single print is the row being
                    // printed. The dialog gets the same name but is not shown on this branch.
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Columns.Contains("PRINTER_NAME") && oDs.Tables[0].Rows[0]["PRINTER_NAME"].ToString().Length > 0)
                    {
                        prnDlg.PrinterSettings.PrinterName = oDs.Tables[0].Rows[0]["PRINTER_NAME"].ToString();
                        sPrinterName = oDs.Tables[0].Rows[0]["PRINTER_NAME"].ToString();
                    }
                    else
                    {    
                       
                        iniOperations oIniOperations = new iniOperations();

                        string sfileName = "avx.ini";
                        string source = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                        string newPath = source.Substring(0, source.LastIndexOf(@"\"));
                        string sAutoFilePath = System.IO.Path.Combine(newPath, sfileName);

                        if (System.IO.File.Exists(sAutoFilePath))
                            System.IO.File.SetAttributes(sAutoFilePath, System.IO.FileAttributes.Normal);

                        string sErr = string.Empty;
                        
                        // A PrinterName already in avx.ini sends the print to that printer without
                        // asking.
                        oIniOperations.GetPrivateProfileString(sAutoFilePath,"AvPrintOptions", "PrinterName", ref sPrinterName, ref sErr);

                        if (sPrinterName == string.Empty)
                        {
                       
                            // Cancel leaves sPrinterName empty, so bIsOk ends false and the row is
                            // neither printed nor logged.
                            if (prnDlg.ShowDialog() == DialogResult.OK)
                              sPrinterName = prnDlg.PrinterSettings.PrinterName;
                            else
                                sPrinterName = string.Empty;
                        }
                    }
                }

                if (sPrinterName != string.Empty)//case of bulk printing no dilog box opens
                {
                    string source = System.Environment.GetFolderPath(Environment.SpecialFolder.System);

                    // to remove read only features from the default file; a missing one is created
                    // by the profile write
                    if (File.Exists(source.Substring(0, source.Length - iSysFolderLength) + "\\avx.ini"))
                        File.SetAttributes(source.Substring(0, source.Length - iSysFolderLength) + "\\avx.ini", FileAttributes.Normal);

                    iniOperations oIniOperations = new iniOperations();


                    string sErr = string.Empty;

                    // Read before the write below, so the caller gets the printer configured
                    // before this row. Read afterwards, it would return the new name, and the
                    // restore in Load would keep it.
                    oIniOperations.GetPrivateProfileString(source.Substring(0, source.Length - iSysFolderLength) + "\\avx.ini", 
                        "AvPrintOptions", "PrinterName", ref sWrenchDefaultPrinter, ref sErr);

                    WritePrivateProfileString("AvPrintOptions", "PrinterName", sPrinterName, source.Substring(0, source.Length - iSysFolderLength) + "\\avx.ini");
                    string sPaperSize = null;
                    if (sSheetSize != string.Empty)
                    {
                        // The papers are those of the chosen printer.
                        printerSettings.PrinterName = sPrinterName;
                        // Paper names must equal sSheetSize exactly, case included, and the first
                        // match wins. Example: a sheet description equal to a listed paper name
                        // writes that name as PaperFormName and its numeric RawKind as PaperSize.
                        foreach (System.Drawing.Printing.PaperSize sz in printerSettings.PaperSizes)
                        {
                            if (sz.PaperName.Equals(sSheetSize))
                            {
                                WritePrivateProfileString("AvPrintOptions", "PaperFormName", sz.PaperName, source.Substring(0, source.Length - iSysFolderLength) + "\\avx.ini");
                                sPaperSize = sz.RawKind.ToString();
                                break;
                            }
                        }
                    }
                        // Written even when nothing matched. sPaperSize is then null, and
                        // WritePrivateProfileString deletes a key when given a null string.
                        WritePrivateProfileString("AvPrintOptions", "PaperSize", sPaperSize, source.Substring(0, source.Length - iSysFolderLength) + "\\avx.ini");
                        bIsOk = true; 
                       
                }
                else
                    bIsOk = false;
            }

		// Do not operate, the form during printing
		private void frmAutoVuePrint_Activated(object sender, System.EventArgs e)
		{
			// Runs on every activation, so the form is minimised and hidden whenever it would come
			// to the front. Load has already finished the print loop and its dialogs by the first
			// activation.
			this.WindowState = FormWindowState.Minimized ;
			this.Hide();
		}

        /// <summary>
        /// Fills PRINTER_NAME for each row of a multi-row batch from the XML configuration file in
        /// the startup folder, then lets the user adjust it. Rows of the file's first table whose
        /// APP_NAME is SEETPRINTERSETTINGS are merged into oDs, and the mapping loop reads them as
        /// oDs.Tables[1]. Each row's SHEET_SIZE number is matched against KEY_NAME, and the first
        /// KEY_VALUE found becomes its printer. Without such rows, only the selector form is shown.
        /// The selector's DocData replaces oDs. Returns 1, or -1 with the exception message in
        /// rsErr.
        /// </summary>
        private int GetPrintersForSheetSize(ref string rsErr)
        {
            int iRetVal = -1;
            string source = System.Windows.Forms.Application.StartupPath + @"\WrenchConfig.xml";

            try
            {
                System.Data.DataSet oWrenchConfigDs = new System.Data.DataSet();

                oWrenchConfigDs.ReadXml(source);

                System.Data.DataRow[] drPrinterSettings = null;

                if (oWrenchConfigDs.Tables.Count > 0)
                {
                    // oDs = Print Docs & Printers Dataset
                    if( oWrenchConfigDs.Tables[0].Rows.Count > 0)
                    {
                        drPrinterSettings = oWrenchConfigDs.Tables[0].Select("APP_NAME='SEETPRINTERSETTINGS'");
                        // Merging DataRows adds them to a table named after their source table,
                        // which is created in oDs when absent.
                        oDs.Merge(drPrinterSettings);
                    }
                    // Added before any mapping, so the selector and Load can read PRINTER_NAME on
                    // every row.
                    if (!oDs.Tables[0].Columns.Contains("PRINTER_NAME"))
                    {
                        DataColumn dc = new DataColumn("PRINTER_NAME", typeof(string));
                        oDs.Tables[0].Columns.Add(dc);
                        oDs.AcceptChanges();
                    }

                    if (drPrinterSettings == null || drPrinterSettings.Length == 0)
                    {
                        // Merging an empty clone adds only the configuration table's schema, so
                        // the selector gets a mappings table with no rows.
                        oDs.Merge(oWrenchConfigDs.Tables[0].Clone());
                        frmPrinterSelector oPrinterSelector = new frmPrinterSelector(ref oTools, ref oDs);
                        oPrinterSelector.ShowDialog();
                        oDs = oPrinterSelector.DocData;
                        oPrinterSelector.Dispose();
                        iRetVal = 1;
                        return iRetVal;
                    }
                    oDs.AcceptChanges();
                    // to show printers applications
                    foreach (DataRow drPrintDoc in oDs.Tables[0].Rows)//bulk only-if file not printable choose from db
                    {
                        int iSheetSize = -1;
                        // TryParse writes 0 when SHEET_SIZE is not a number, so such a row is
                        // looked up under KEY_NAME 0. Example: SHEET_SIZE 3 selects the mapping
                        // with KEY_NAME 3 and copies its KEY_VALUE.
                        int.TryParse(drPrintDoc["SHEET_SIZE"].ToString(), out iSheetSize);

                        DataRow[] drPrinterUsers = oDs.Tables[1].Select("KEY_NAME='" + iSheetSize + "'");
                        // A row with no mapping keeps its current PRINTER_NAME, which may be null;
                        // Load then skips printing it.
                        if (drPrinterUsers.Length != 0)
                        {
                            drPrintDoc["PRINTER_NAME"] = drPrinterUsers[0]["KEY_VALUE"].ToString();
                        }
                    }
                    oDs.AcceptChanges();
                    // Shown for every multi-row batch so the user can review the mapped printers;
                    // its DocData is then used in place of oDs.
                    if (oDs.Tables[0].Rows.Count > 1)
                    {
                        frmPrinterSelector oPrinterSelector = new frmPrinterSelector(ref oTools, ref oDs);
                        oPrinterSelector.ShowDialog();
                        oDs = oPrinterSelector.DocData;
                        oPrinterSelector.Dispose();
                    }
                }
                iRetVal = 1;
            }
            catch (Exception exception)
            {
                iRetVal = -1;
                rsErr = exception.Message;
            }
            return iRetVal;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>

		//Do not modify code with in this function
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// The viewer fills a panel with 8-pixel padding, its OcxState is restored from the form's
		/// resources, and the Load and Activated handlers are attached here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoVuePrint));
			this.AutoVue = new AxAUTOVUEXLib.AxAutoVueX();
            this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.AutoVue)).BeginInit();
            this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// AutoVue
			// 
            this.AutoVue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.AutoVue.Enabled = true;
			this.AutoVue.Location = new System.Drawing.Point(8, 8);
			this.AutoVue.Name = "AutoVue";
			this.AutoVue.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("AutoVue.OcxState")));
			this.AutoVue.Size = new System.Drawing.Size(576, 457);
			this.AutoVue.TabIndex = 0;
			this.AutoVue.Text = "axAutoVueX1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.AutoVue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8);
            this.panel1.Size = new System.Drawing.Size(592, 473);
            this.panel1.TabIndex = 1;
            // 
            // frmAutoVuePrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 473);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAutoVuePrint";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Processing print request through AutoVue . . .";
            this.Activated += new System.EventHandler(this.frmAutoVuePrint_Activated);
            this.Load += new System.EventHandler(this.frmAutoVuePrint_Load);
            ((System.ComponentModel.ISupportInitialize)(this.AutoVue)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
