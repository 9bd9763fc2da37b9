/*
 * Prints a batch of document files through an AutoVue viewer control hosted on a hidden form,
 * doing all the work in the Load handler. Each row of the first table of the DataSet passed in
 * describes one file. When there are several rows, printers are first assigned per sheet size from
 * WrenchConfig.xml and may be reviewed in a printer selector. Certificate mode prints each file as
 * it is. Otherwise each permitted row gets a watermark derived from its document status, end of
 * life and system configuration, a printer and paper size written into avx.ini, a print, a log
 * entry, and the earlier avx.ini printer written back. SelectPrinter sets bIsOk and hands back the
 * previous printer name, which Load uses to decide whether to print and what to restore.
 */
using System;


namespace AutoVue
{
    /// <summary>
    /// The form hosts the AutoVue control; its Activated handler minimises and hides it as soon as
    /// it is activated.
    /// </summary>
    public class frmAutoVuePrint : System.Windows.Forms.Form
    {
        #region code behind code

        /// <summary>
        /// Document rows to print, in Tables[0]. Columns read include PRINT_FROM, IS_PERMITTED,
        /// WATER_MARK, IDOC_ID, DOC_STATUS, END_OF_LIFE, REVISION_NO, VERSION_NO, PART_NO,
        /// EXTERNAL_REV_NO, SHT_DESC and PRINTER_NAME. In bulk runs GetPrintersForSheetSize may
        /// replace this reference with the selector's DocData.
        /// </summary>
        private System.Data.DataSet oDs;
        private Shared.Tools oTools;
        /// <summary>
        /// Set only by the second constructor; in certificate mode it decides, for each row,
        /// between printing and an ERROR_DESC note.
        /// </summary>
        private bool bIsPrinterSelected;
        /// <summary>
        /// Outcome of the last SelectPrinter call, or false for a bulk row without PRINTER_NAME;
        /// Load prints and restores avx.ini only while it is true.
        /// </summary>
        private bool bIsOk;
        /// <summary>
        /// Selects the certificate branch of Load, which skips watermarking, printer selection and
        /// logging.
        /// </summary>
        private bool bIsCalled4PrintCertificate;

        /// <summary>
        /// Printer chosen by SelectPrinter for the current row; an empty value means no printer,
        /// and bIsOk becomes false.
        /// </summary>
        private string sPrinterName = "";
        /// <summary>
        /// Length of "\system32", which is 9. Cutting it from a system folder path such as
        /// C:\Windows\system32 (19 characters) leaves C:\Windows (10 characters), the folder that
        /// holds avx.ini.
        /// </summary>
        private int iSysFolderLength = "\\system32".Length;
        /// <summary>
        /// Reused to list the paper sizes of the printer chosen in SelectPrinter.
        /// </summary>
        private System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
        /// <summary>
        /// Dialog shown by SelectPrinter when neither the row nor avx.ini names a printer.
        /// </summary>
        private System.Windows.Forms.PrintDialog prnDlg = new System.Windows.Forms.PrintDialog();

        /// <summary>
        /// Win32 profile writer taking section, key, value and file in that order, unlike the
        /// Shared.iniOperations wrapper that Load calls with the file first. A null value deletes
        /// the key, which is what happens to PaperSize in SelectPrinter when no paper matches.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section,
          string key, string val, string filePath);

        /// <summary>
        /// Leaves both mode flags false, so Load takes the watermarking path.
        /// </summary>
        public frmAutoVuePrint(ref Shared.Tools roTools, System.Data.DataSet voDs)
        {
            InitializeComponent();
            oDs = new System.Data.DataSet();
            oDs = voDs;
            oTools = roTools;
        }

        /// <summary>
        /// oDs keeps the caller's DataSet object, so ERROR_DESC notes made in certificate mode land
        /// in it.
        /// </summary>
        public frmAutoVuePrint(ref Shared.Tools roTools, ref System.Data.DataSet voDs, bool rbIsCalled4PrintCertificate, bool rbIsPrinterSelected)
        {
            InitializeComponent();
            oDs = voDs;
            oTools = roTools;
            bIsCalled4PrintCertificate = rbIsCalled4PrintCertificate;
            this.bIsPrinterSelected = rbIsPrinterSelected;
        }

        /// <summary>
        /// Runs the whole print job as the form loads. Any early return inside the row loop stops
        /// the run for all remaining rows and skips the CWEIManager set-up at the end. Exceptions
        /// end in a warning box, and the viewer's source is always cleared in the finally block.
        /// </summary>
        private void frmAutoVuePrint_Load(object sender, System.EventArgs e)
        {
            int r = -1;
            int i = 0;
            int iCnt = 0;
            string sErrMsg = "";
            string sWatermark = "";
            string sFilePath = "";
            string sShortPath = "";
            int iStatus = -1;
            int iDocStatus = 0;

            string sCurrentDate = string.Empty;
            string sLifeTime = string.Empty;
            DateTime dtCrtDate = DateTime.MinValue;
            DateTime dtLifeTime = DateTime.MinValue;

            System.Data.DataSet oDsWrk = new System.Data.DataSet();
            string[] sKeys = new string[1];
            string sDate = "";
            string sDocumentStatus = "";
            string sRevisionNo = "";
            bool isBulk = false;
            bool bIsObsl = false;
            string sWrenchDefaultPrinter = string.Empty;
            Shared.iniOperations objIni = new Shared.iniOperations();
            try
            {
                AutoVueTools oAutoVueTools = new AutoVueTools(ref oTools);

                // Count taken before bulk selection; more than one row makes this a bulk run with
                // a printer per row.
                iCnt = oDs.Tables[0].Rows.Count;

                if (iCnt > 1)
                {
                    isBulk = true;
                    r = GetPrintersForSheetSize(ref sErrMsg);
                    // Without the printer settings a watermarking batch has no PRINTER_NAME to
                    // print with, so it stops with the error; certificates print as handed.
                    if (r != 1 && !bIsCalled4PrintCertificate)
                        throw new Exception(sErrMsg);
                    // A printer selector closed without Print hands back no rows: nothing prints.
                    if (oDs == null)
                        return;
                }

                // Certificate mode prints each row's file in order with the viewer's current
                // settings: no watermark, avx.ini change or log entry. When no printer was
                // selected, ERROR_DESC marks every row instead.
                if (bIsCalled4PrintCertificate)
                {
                    for (i = 0; i < iCnt; i++)
                    {
                        sFilePath = oDs.Tables[0].Rows[i]["PRINT_FROM"].ToString();
                        objIni.GetShortPath(sFilePath, ref sShortPath, ref sErrMsg);
                        this.AutoVue.SRC = sShortPath;
                        if (bIsPrinterSelected)
                        {
                            this.AutoVue.PrintIt(true);
                        }
                        else
                        {
                            oDs.Tables[0].Rows[i]["ERROR_DESC"] = "Printer Not Selected";
                            oDs.AcceptChanges();
                        }
                    }
                    // Commits the ERROR_DESC edits so the rows show no pending changes.
                    oDs.AcceptChanges();
                    return;
                }

                for (i = 0; i < iCnt; i++)
                {
                    // Rows whose IS_PERMITTED is "0" are skipped: nothing is printed, logged or
                    // written to avx.ini for them.
                    if (oDs.Tables[0].Rows[i]["IS_PERMITTED"].ToString().Trim().Equals("0"))
                    {
                        continue;
                    }

                    // The row's own watermark is the fallback; the status switches below replace
                    // it only when the status matches one of their cases.
                    sWatermark = oDs.Tables[0].Rows[i]["WATER_MARK"].ToString();
                    // A failed read returns from Load, so no later row prints.
                    sKeys[0] = "*,SELECT WM_HDR_FTR FROM SYS_CONFIG";
                    r = oTools.GetData(oTools.Native, sKeys, ref oDsWrk, ref sErrMsg);
                    if (r != 1)
                    {
                        return;
                    }

                    // The header/footer block runs only when WM_HDR_FTR reads 1. It works from the
                    // row's own DOC_STATUS and END_OF_LIFE, not from DOC_INFO.
                    if (oDsWrk != null && oDsWrk.Tables.Count > 0 && oDsWrk.Tables[0].Rows.Count > 0 && oDsWrk.Tables[0].Rows[0]["WM_HDR_FTR"].ToString() != string.Empty && Convert.ToInt32(oDsWrk.Tables[0].Rows[0]["WM_HDR_FTR"].ToString()) == 1)
                    {
                        if (oTools.GetDate(ref sDate, ref sErrMsg) != 1)
                        {
                            return;
                        }
                        sRevisionNo = oDs.Tables[0].Rows[i]["REVISION_NO"].ToString();
                        if (oDs.Tables[0].Rows[i]["DOC_STATUS"].ToString() != string.Empty)
                        {
                            int.TryParse(oDs.Tables[0].Rows[i]["DOC_STATUS"].ToString(), out iDocStatus);
                        }
                        if (oDs.Tables[0].Rows[i]["END_OF_LIFE"].ToString() != string.Empty)
                        {
                            sLifeTime = oDs.Tables[0].Rows[i]["END_OF_LIFE"].ToString();
                            try
                            {
                                oTools.GetDate(ref sCurrentDate, ref sErrMsg);
                                dtCrtDate = Convert.ToDateTime(sCurrentDate);
                                dtLifeTime = Convert.ToDateTime(sLifeTime);
                            }
                            catch
                            {
                            }
                            // If either date fails to convert, the empty catch leaves both dates
                            // at DateTime.MinValue. The comparison is then false, and only the
                            // stored DOC_STATUS can mark the document obsolete.
                            if (dtLifeTime.Date < dtCrtDate.Date || iDocStatus == (int)Shared.DocumentStatus.OBSOLETE)
                            {
                                iStatus = (int)Shared.DocumentStatus.OBSOLETE;
                            }
                            else
                            {
                                iStatus = Convert.ToInt32(oDs.Tables[0].Rows[i]["DOC_STATUS"].ToString());
                            }
                        }
                        else
                        {
                            iStatus = Convert.ToInt32(oDs.Tables[0].Rows[i]["DOC_STATUS"].ToString());
                        }

                        // The label follows the stored DOC_STATUS, so a row past its end of life
                        // still gets its stored label here even though iStatus is set to obsolete.
                        switch (Convert.ToInt32(oDs.Tables[0].Rows[i]["DOC_STATUS"].ToString()))
                        {
                            case (int)Shared.DocumentStatus.WIP:
                                sDocumentStatus = "WORK IN PROGRESS";
                                break;
                            case (int)Shared.DocumentStatus.ISSUED:
                                sDocumentStatus = "ISSUED";
                                break;
                            case (int)Shared.DocumentStatus.RELEASED:
                                sDocumentStatus = "RELEASED";
                                break;
                            case (int)Shared.DocumentStatus.OBSOLETE:
                                sDocumentStatus = "DOCUMENT OBSOLETE";
                                break;
                        }
                        string sHeaderFooter = oTools.LoginName + "-" + sDate + "-" + sDocumentStatus + "-" + sRevisionNo;
                    }

                    // Four queries are fetched in one call, and the result tables keep this order:
                    // 0 is the DOC_INFO row, 1 the SYS_CONFIG watermark texts, 2 any DOC_INFO_REV
                    // rows for the document, and 3 the linked parts with their external revision.
                    string[] sQueries = new string[4];
                    int iDocId = -1;
                    // TryParse sets iDocId to 0 when IDOC_ID does not parse, so the queries then
                    // ask for document 0.
                    int.TryParse(oDs.Tables[0].Rows[i]["IDOC_ID"].ToString(), out iDocId);
                    System.Data.DataSet oDsDoc = new System.Data.DataSet();
                    string sErr = string.Empty;
                    sQueries[0] = "*, Select DOC_STATUS,INT_REV_NO, END_OF_LIFE ,DOC_NO From DOC_INFO Where IDOC_ID = " + iDocId;
                    sQueries[1] = "*, Select WM_WIP, WM_OBSOLETE, WM_RELESAED, WM_WF_COMPLETED, WM_APPROVED,WM_UNDER_REVISION , WM_HDR_FTR From SYS_CONFIG";
                    sQueries[2] = "*, SELECT DISTINCT IDOC_ID FROM DOC_INFO_REV Where DOC_INFO_REV.IDOC_ID = " + iDocId + " ";
                    sQueries[3] = "*, select PM.PART_NO, RSDM.EXTERNAL_REV_NO as REV_NO from  PART_DOCUMENTS PD  inner join PART_MASTER PM on pd.PART_ID = pm.PART_ID  inner join REV_SERIES_HDR_MST RSHM on RSHM.REV_SERIES_ID = PM.REV_SERIES_ID  inner join REV_SERIES_DTL_MSTR RSDM on RSDM.REV_SERIES_ID = RSHM.REV_SERIES_ID and RSDM.INTERNAL_REV_NO = PM.INT_REV_NO  WHERE PD.LINK_TYPE = 0 AND PD.IDOC_ID = " + iDocId.ToString();
                    r = oTools.GetData(oTools.Native, sQueries, ref oDsDoc, ref sErr);
                    if (r != 1)
                    {
                        // Any error text containing "is denied" shows message M_4707; every
                        // failure returns from Load.
                        if (sErr == "Access to the path 'C:\\Windows\\avx.ini' is denied" || sErr.Contains("is denied"))
                        {
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_4707"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                        return;
                    }

                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // When the row itself carries a part or revision, the queried parts are
                        // discarded in favour of it.
                        if (oDsDoc.Tables[3].Rows.Count > 0)
                        {
                            if (oDs.Tables[0].Rows[i]["PART_NO"].ToString() != "" || oDs.Tables[0].Rows[i]["EXTERNAL_REV_NO"].ToString() != "")
                            {
                                oDsDoc.Tables[3].Rows.Clear();
                            }
                        }
                        // Table 3 ends up holding the queried parts when the row has neither
                        // PART_NO nor EXTERNAL_REV_NO, nothing when it has only one of them, and
                        // only the row's own pair when it has both.
                        if (oDs.Tables[0].Rows[i]["PART_NO"].ToString() != "" && oDs.Tables[0].Rows[i]["EXTERNAL_REV_NO"].ToString() != "")
                        {
                            System.Data.DataRow oPartRow = oDsDoc.Tables[3].NewRow();
                            oPartRow["PART_NO"] = oDs.Tables[0].Rows[i]["PART_NO"];
                            oPartRow["REV_NO"] = oDs.Tables[0].Rows[i]["EXTERNAL_REV_NO"];
                            oDsDoc.Tables[3].Rows.Add(oPartRow);
                            oDsDoc.AcceptChanges();
                        }
                        if (oDsDoc != null && oDsDoc.Tables.Count > 2 && oDsDoc.Tables[3].Rows.Count > 0 && oDs.Tables[0].Rows[i]["PART_NO"].ToString() != "" && oDs.Tables[0].Rows[i]["EXTERNAL_REV_NO"].ToString() != "")
                        {
                            // PartNo and PartRevNo are set only from the row's own pair, which is
                            // then the sole row of table 3.
                            oAutoVueTools.PartNo = oDsDoc.Tables[3].Rows[0]["PART_NO"].ToString();
                            oAutoVueTools.PartRevNo = oDsDoc.Tables[3].Rows[0]["REV_NO"].ToString();
                        }
                    }

                    // A result with no tables, or with no DOC_INFO row, ends the whole run after
                    // GetMessage reports it with its code.
                    if (oDsDoc.Tables.Count == 0)
                    {
                        sErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5971"), 2020046, true);
                        return;
                    }
                    if (oDsDoc.Tables[0].Rows.Count == 0)
                    {
                        sErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5971"), 2020047, true);
                        return;
                    }

                    // The DOC_INFO status overrides whatever the header block computed; TryParse
                    // sets iStatus to 0 when the text does not parse.
                    if (oDsDoc.Tables[0].Rows[0]["DOC_STATUS"].ToString() != string.Empty)
                    {
                        int.TryParse(oDsDoc.Tables[0].Rows[0]["DOC_STATUS"].ToString(), out iStatus);
                    }
                    // Reset for each row, so an earlier document's end of life cannot mark this one
                    // obsolete.
                    bIsObsl = false;
                    if (oDsDoc.Tables[0].Rows[0]["END_OF_LIFE"].ToString() != string.Empty)
                    {
                        sLifeTime = oDsDoc.Tables[0].Rows[0]["END_OF_LIFE"].ToString();
                        try
                        {
                            oTools.GetDate(ref sCurrentDate, ref sErr);
                            dtCrtDate = Convert.ToDateTime(sCurrentDate);
                            dtLifeTime = Convert.ToDateTime(sLifeTime);
                        }
                        catch
                        {
                        }
                        if (dtLifeTime.Date < dtCrtDate.Date)
                        {
                            bIsObsl = true;
                        }
                    }
                    // Example: a WIP document whose END_OF_LIFE is before today's date from
                    // GetDate gives bIsObsl true, and the obsolete watermark is chosen below.
                    if (bIsObsl || iStatus == (int)Shared.DocumentStatus.OBSOLETE)
                    {
                        iStatus = (int)Shared.DocumentStatus.OBSOLETE;
                    }

                    // With no SYS_CONFIG row, fixed watermark texts are used; otherwise the
                    // configured column for the status is used.
                    if (oDsDoc.Tables[1].Rows.Count == 0)
                    {
                        switch (iStatus)
                        {
                            case (int)Shared.DocumentStatus.WIP:
                                // Any DOC_INFO_REV row for this document gives a WIP document the
                                // under-revision text instead of the work-in-progress one.
                                if (oDsDoc.Tables[2].Select(" IDOC_ID = " + iDocId.ToString().Trim()).Length > 0)
                                {
                                    sWatermark = "UNDER REVISION";
                                }
                                else
                                {
                                    sWatermark = "DOCUMENT WORK IN PROGRESS";
                                }
                                break;
                            case (int)Shared.DocumentStatus.ISSUED:
                                sWatermark = "DOCUMENT ISSUED";
                                break;
                            case (int)Shared.DocumentStatus.RELEASED:
                                sWatermark = "RELEASED";
                                break;
                            case (int)Shared.DocumentStatus.OBSOLETE:
                                sWatermark = "DOCUMENT OBSOLETE";
                                break;
                        }
                    }
                    else
                    {
                        switch (iStatus)
                        {
                            case (int)Shared.DocumentStatus.WIP:
                                if (oDsDoc.Tables[2].Select(" IDOC_ID = " + iDocId.ToString().Trim()).Length > 0)
                                {
                                    sWatermark = oDsDoc.Tables[1].Rows[0]["WM_UNDER_REVISION"].ToString();
                                }
                                else
                                {
                                    sWatermark = oDsDoc.Tables[1].Rows[0]["WM_WIP"].ToString();
                                }
                                break;
                            case (int)Shared.DocumentStatus.ISSUED:
                                // ISSUED takes WM_RELESAED and RELEASED takes WM_WF_COMPLETED.
                                sWatermark = oDsDoc.Tables[1].Rows[0]["WM_RELESAED"].ToString();
                                break;
                            case (int)Shared.DocumentStatus.RELEASED:
                                sWatermark = oDsDoc.Tables[1].Rows[0]["WM_WF_COMPLETED"].ToString();
                                break;
                            case (int)Shared.DocumentStatus.OBSOLETE:
                                sWatermark = oDsDoc.Tables[1].Rows[0]["WM_OBSOLETE"].ToString();
                                break;
                        }
                    }

                    // Hands the chosen watermark and the queried tables to AutoVueTools before the
                    // file is loaded; any result other than 1 returns from Load.
                    r = oAutoVueTools.SetAutoViewWaterMark(sWatermark, oDsDoc, ref sErrMsg);
                    if (r != 1)
                    {
                        return;
                    }

                    // The viewer is given the short form of the PRINT_FROM path.
                    sFilePath = oDs.Tables[0].Rows[i]["PRINT_FROM"].ToString();
                    objIni.GetShortPath(sFilePath, ref sShortPath, ref sErrMsg);
                    this.AutoVue.SRC = sShortPath;

                    if (isBulk)
                    {
                        // A bulk row without PRINTER_NAME sets bIsOk false, so it is neither
                        // printed nor logged, and avx.ini is left untouched.
                        if (oDs.Tables[0].Rows[i]["PRINTER_NAME"] != DBNull.Value)
                        {
                            SelectPrinter(oDs.Tables[0].Rows[i]["PRINTER_NAME"].ToString(), oDs.Tables[0].Rows[i]["SHT_DESC"].ToString(), isBulk, ref sWrenchDefaultPrinter);
                        }
                        else
                        {
                            bIsOk = false;
                        }
                    }
                    else
                    {
                        // A single row passes no printer name, so SelectPrinter takes one from the
                        // row, from avx.ini or from the print dialog.
                        SelectPrinter(string.Empty, oDs.Tables[0].Rows[i]["SHT_DESC"].ToString(), isBulk, ref sWrenchDefaultPrinter);
                    }

                    if (bIsOk)
                    {
                        // Print errors are swallowed, and the finally block logs the print anyway,
                        // provided the log schema has an INPUT_MAIN table.
                        try
                        {
                            this.AutoVue.PrintIt(true);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            Nucleus_GateWay.cDocument oDocument = new Nucleus_GateWay.cDocument(ref oTools);
                            System.Data.DataSet oDsLog = new System.Data.DataSet();
                            oDocument.GetSchemaLogOperation(ref oDsLog, ref sErr);
                            if (oDsLog != null && oDsLog.Tables.Count > 0 && oDsLog.Tables.Contains("INPUT_MAIN"))
                            {
                                System.Data.DataRow oLogRow = oDsLog.Tables["INPUT_MAIN"].NewRow();
                                oLogRow["PROCESS_ID"] = 1;
                                oLogRow["OPERATION_TYPE"] = 16;
                                oLogRow["IDOC_ID"] = oDs.Tables[0].Rows[i]["IDOC_ID"];
                                oLogRow["FILE_ID"] = DBNull.Value;
                                oLogRow["INT_REV_NO"] = oDs.Tables[0].Rows[i]["REVISION_NO"];
                                oLogRow["VERSION_NO"] = oDs.Tables[0].Rows[i]["VERSION_NO"];
                                oLogRow["DESCRIPTION"] = "Document Printed";
                                oDsLog.Tables["INPUT_MAIN"].Rows.Add(oLogRow);
                                oDocument.LogOperation(ref oDsLog, ref sErr);
                            }
                        }
                    }

                    // The source is cleared before avx.ini is touched again.
                    this.AutoVue.SRC = "";
                    string sfilename = "avx.ini";
                    // avx.ini sits in the parent of the system folder: for example,
                    // C:\Windows\system32 gives C:\Windows\avx.ini. Its attributes are reset to
                    // Normal when it exists.
                    string sFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    string sTermPath = sFolderPath.Substring(0, sFolderPath.LastIndexOf("\\"));
                    string sFileName = sTermPath + "\\" + sfilename;
                    if (System.IO.File.Exists(sFileName))
                    {
                        System.IO.File.SetAttributes(sFileName, System.IO.FileAttributes.Normal);
                    }
                    // Puts the printer read in SelectPrinter back into avx.ini. If SelectPrinter
                    // did not reach its write step, nothing was overwritten and nothing is written.
                    if (bIsOk)
                        objIni.WritePrivateProfileString(sFileName, "AvPrintOptions", "PrinterName", sWrenchDefaultPrinter, ref sErrMsg);
                    // Cleared so the next row's SelectPrinter call fills it afresh.
                    sWrenchDefaultPrinter = "";
                }

                // Reached only when every row was handled without an early return.
                Shared.CWEIManager oWeiManager = new Shared.CWEIManager(ref oTools);
                object oForm = this;
                string sWeiErr = string.Empty;
                oWeiManager.Initialise("AutoVue.dll", "frmAutoVuePrint", ref oForm, ref sWeiErr);
            }
            catch (Exception oEx)
            {
                // Any exception, including a failed bulk printer lookup, ends the run with a
                // warning box.
                System.Windows.Forms.MessageBox.Show(oEx.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            finally
            {
                this.AutoVue.SRC = "";
            }
        }

        /// <summary>
        /// Picks the printer for one row, writes it and the matching paper into avx.ini, and
        /// reports back through bIsOk and sWrenchDefaultPrinter. Bulk rows use the name passed in.
        /// A single row uses row 0's PRINTER_NAME, then the PrinterName already in avx.ini, then
        /// the print dialog, where Cancel leaves no printer and sets bIsOk false.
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

                // Row 0 is read because this branch serves single-row runs.
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Columns.Contains("PRINTER_NAME") && oDs.Tables[0].Rows[0]["PRINTER_NAME"].ToString().Length > 0)
                {
                    prnDlg.PrinterSettings.PrinterName = oDs.Tables[0].Rows[0]["PRINTER_NAME"].ToString();
                    sPrinterName = oDs.Tables[0].Rows[0]["PRINTER_NAME"].ToString();
                }
                else
                {
                    Shared.iniOperations  objIni = new Shared.iniOperations();
                    string sfilename = "avx.ini";
                    string sFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    string sTermPath = sFolderPath.Substring(0, sFolderPath.LastIndexOf("\\"));
                    string sFileName = sTermPath + "\\" + sfilename;
                    if (System.IO.File.Exists(sFileName))
                    {
                        System.IO.File.SetAttributes(sFileName, System.IO.FileAttributes.Normal);
                    }
                    string sErr = string.Empty;
                    // A printer already named in avx.ini is used as it is, and the dialog is not
                    // shown.
                    objIni.GetPrivateProfileString(sFileName, "AvPrintOptions", "PrinterName", ref sPrinterName, ref sErr);

                    if (sPrinterName == string.Empty)
                    {
                        if (prnDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            sPrinterName = prnDlg.PrinterSettings.PrinterName;
                        }
                        else
                        {
                            sPrinterName = string.Empty;
                        }
                    }
                }
            }
            if (sPrinterName != string.Empty)
            {
                string sSystemFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                // The read-only flag is cleared so the profile writes below can change the file;
                // a missing file is created by the profile write.
                if (System.IO.File.Exists(sSystemFolderPath.Substring(0, sSystemFolderPath.Length - iSysFolderLength) + "\\avx.ini"))
                    System.IO.File.SetAttributes(sSystemFolderPath.Substring(0, sSystemFolderPath.Length - iSysFolderLength) + "\\avx.ini", System.IO.FileAttributes.Normal);
                Shared.iniOperations objDefaultIni = new Shared.iniOperations();
                string sIniErr = string.Empty;
                // The current PrinterName is read before it is overwritten and handed back through
                // sWrenchDefaultPrinter, so Load can write it back after printing. When the
                // printer came from avx.ini, both values are the same.
                objDefaultIni.GetPrivateProfileString(sSystemFolderPath.Substring(0, sSystemFolderPath.Length - iSysFolderLength) + "\\avx.ini", "AvPrintOptions", "PrinterName", ref sWrenchDefaultPrinter, ref sIniErr);
                WritePrivateProfileString("AvPrintOptions", "PrinterName", sPrinterName, sSystemFolderPath.Substring(0, sSystemFolderPath.Length - iSysFolderLength) + "\\avx.ini");

                //Set the paper size   
                string sPaperSize = null;
                if (sSheetSize != string.Empty)
                {
                    // Paper names are matched exactly and case-sensitively against the papers of
                    // the printer just chosen.
                    this.printerSettings.PrinterName = sPrinterName;
                    foreach (System.Drawing.Printing.PaperSize PPS in this.printerSettings.PaperSizes)
                    {
                        if (PPS.PaperName.Equals(sSheetSize))
                        {
                            WritePrivateProfileString("AvPrintOptions", "PaperFormName", PPS.PaperName, sSystemFolderPath.Substring(0, sSystemFolderPath.Length - iSysFolderLength) + "\\avx.ini");
                            // RawKind is the numeric paper kind the printer reports for the
                            // matched paper.
                            sPaperSize = PPS.RawKind.ToString();
                            break;
                        }
                    }
                }               
                // When the sheet size is empty or no paper name matches, sPaperSize stays null and
                // the PaperSize key is deleted from avx.ini; PaperFormName is then left as it was.
                WritePrivateProfileString("AvPrintOptions", "PaperSize", sPaperSize, sSystemFolderPath.Substring(0, sSystemFolderPath.Length - iSysFolderLength) + "\\avx.ini");
                bIsOk = true;
            }
            else
            {
                bIsOk = false;
            }
        }

        /// <summary>
        /// Load runs before the form is first shown; once the form is activated, it minimises and
        /// hides itself.
        /// </summary>
        private void frmAutoVuePrint_Activated(object sender, System.EventArgs e)
        {
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Hide();
        }

        /// <summary>
        /// Disposes the designer container, then lets the base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region designer code


        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The AutoVue ActiveX viewer; Load sets SRC to load each file and calls PrintIt.
        /// </summary>
        private AxAUTOVUEXLib.AxAutoVueX AutoVue;
        private System.Windows.Forms.Panel panel1;
     
        /// <summary>
        /// Docks the viewer in a panel with 8-pixel padding and wires the Load and Activated
        /// handlers; the control's saved state comes from the form's resources.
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
        /// <summary>
        /// Fills PRINTER_NAME for each bulk row from WrenchConfig.xml beside the executable and
        /// lets the user review the result. Returns 1 on success, or -1 with the exception message,
        /// for example when the file is missing or unreadable.
        /// </summary>
        private int GetPrintersForSheetSize(ref string rsErr)
        {
            int iRetval = -1;
            try
            {
                string xmlpath = System.Windows.Forms.Application.StartupPath + "\\WrenchConfig.xml";

                System.Data.DataSet ds = new System.Data.DataSet();
                ds.ReadXml(xmlpath);
                System.Data.DataRow[] drs = null;

                // An XML file with no tables leaves oDs untouched and still returns 1.
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Rows with APP_NAME SEETPRINTERSETTINGS map a sheet size (KEY_NAME) to a
                        // printer (KEY_VALUE). Merging them adds their table to oDs, and the
                        // lookup below reads it as Tables[1].
                        drs = ds.Tables[0].Select("APP_NAME='SEETPRINTERSETTINGS'");
                        oDs.Merge(drs);
                    }
                    // The column is added even when no mapping exists, so later PRINTER_NAME reads
                    // find it.
                    if (!oDs.Tables[0].Columns.Contains("PRINTER_NAME"))
                    {
                        System.Data.DataColumn oDataColumn = new System.Data.DataColumn("PRINTER_NAME", typeof(string));
                        oDs.Tables[0].Columns.Add(oDataColumn);
                        oDs.AcceptChanges();
                    }
                    // Without mappings, an empty copy of the config table keeps its schema in oDs,
                    // and the selector is shown with every PRINTER_NAME blank; its DocData
                    // replaces oDs.
                    if (drs == null || drs.Length == 0)
                    {
                        oDs.Merge(ds.Tables[0].Clone());
                        frmPrinterSelector printerSelector = new frmPrinterSelector(ref oTools, ref oDs);
                        printerSelector.ShowDialog();
                        oDs = printerSelector.DocData;
                        printerSelector.Dispose();
                        iRetval = 1;
                        return iRetval;
                    }

                    oDs.AcceptChanges();
                    System.Data.DataRow[] rows;
                    int size = 0;
                    foreach (System.Data.DataRow rdr in oDs.Tables[0].Rows)
                    {
                        size = -1;
                        // TryParse overwrites the -1 with 0 when SHEET_SIZE does not parse, so
                        // such rows look up KEY_NAME '0'. Example: SHEET_SIZE 3 selects the
                        // mapping with KEY_NAME '3' and copies its KEY_VALUE into PRINTER_NAME;
                        // with no match the column stays as it was.
                        int.TryParse(rdr["SHEET_SIZE"].ToString(), out size);
                        rows = oDs.Tables[1].Select("KEY_NAME='" + size + "'");
                        if (rows.Length > 0)
                        {
                            rdr["PRINTER_NAME"] = rows[0]["KEY_VALUE"].ToString();
                        }
                    }
                    oDs.AcceptChanges();
                    // The selector is shown only for more than one row; its DocData replaces oDs,
                    // which Load then checks for null.
                    if (oDs.Tables[0].Rows.Count > 1)
                    {
                        frmPrinterSelector printerSelector = new frmPrinterSelector(ref oTools, ref oDs);
                        printerSelector.ShowDialog();
                        oDs = printerSelector.DocData;
                        printerSelector.Dispose();
                    }
                }
                iRetval = 1;
            }
            catch (Exception e)
            {
                iRetval = -1;
                rsErr = e.Message;
            }
            return iRetval;
        }

        #endregion
    }
}
