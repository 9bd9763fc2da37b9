/*
 * Launches an external viewer for a file, opens print forms for sets of documents, and fills the
 * viewer's avx.ini file before printing. The file sits in the parent of the system folder. View
 * starts the viewer process, while Print_Bulk and Print_Documents check a DataSet and show a print
 * form non-modally. EnableDisablePrint and SelectPrinter each write one ini key through the
 * kernel32 import. The two SetAutoViewWaterMark overloads write watermark text, font, colour,
 * header, footer and print-restriction keys through Shared.iniOperations, using look settings read
 * from SYS_CONFIG through oTools. No call order is enforced: each run simply overwrites the keys
 * it writes, and the shared oTools instance supplies login name, server date and data access.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using WMsg;
using Shared;
using System.Data;
using DevExpress.XtraEditors;

namespace AutoVue
{
    /// <summary>
    /// Holds one Shared.Tools reference plus an optional preset part number and revision. Each
    /// public int method returns 1 on success, or -1 with a message in its ref error string.
    /// SelectPrinter reports through its bool parameter instead.
    /// </summary>
    public class AutoVueTools
    {
        #region Variables Declaration
           
        /// <summary>
        /// Shared tools object from the constructor. It supplies LoginName, GetDate, GetData,
        /// Native and PrintDiagResult, and is handed on to the print forms.
        /// </summary>
        private Shared.Tools oTools;
        /// <summary>
        /// Backing value for PartNo. It starts empty, and while both it and sPartRevNo are empty
        /// the DataSet overload of SetAutoViewWaterMark asks the user to choose a part whenever
        /// several parts exist.
        /// </summary>
        private string sPartNo = string.Empty;
        private string sPartRevNo = string.Empty;
        /// <summary>
        /// Preset part number for header and footer text. If either PartNo or PartRevNo is
        /// non-empty, both are used exactly as they are, so setting only one fills the other
        /// placeholder with an empty value.
        /// </summary>
        public string PartNo
        {
            get
            {
                return sPartNo;
            }
            set
            {
                sPartNo = value;
            }
        }
        /// <summary>
        /// Preset part revision, paired with PartNo under the same rule.
        /// </summary>
        public string PartRevNo
        {
            get
            {
                return sPartRevNo;
            }
            set
            {
                sPartRevNo = value;
            }
        }

        #endregion

        #region Dll Import

        /// <summary>
        /// Win32 call that writes key=val under [section] in the ini file at filePath. Only
        /// EnableDisablePrint and SelectPrinter use it, and neither reads its return value, so
        /// those methods do not report a failed write.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
           string key, string val, string filePath);

        #endregion

        #region Class Constructors

        /// <summary>
        /// Keeps the caller's Tools object. The ref only passes the reference in, so reassigning
        /// the caller's variable later does not change oTools.
        /// </summary>
        public AutoVueTools(ref Shared.Tools roTools)
        {
            oTools = roTools;

        }

        #endregion

        #region View Methods

        /// <summary>
        /// Opens a file in the external viewer by launching avwin.exe with the path as its
        /// argument. It returns 1 once the process starts and -1 with the exception message
        /// otherwise. It neither waits for the viewer nor checks that the file exists.
        /// </summary>
        public int View(string vsSourceFilePath, ref string rsErr)
        {
            int iRetVal = -1;
            try
            {
                // Quoted, so a path containing spaces reaches the viewer as one argument.
                Process.Start("avwin.exe", "\"" + vsSourceFilePath + "\"");
                // Set as soon as Process.Start returns, so a viewer that starts but then cannot
                // open the file still yields 1.
                iRetVal = 1;
            }
            catch (Exception oEx)
            {
                // A launch failure returns -1 with its message in rsErr.
                rsErr = oEx.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// Opens the bulk print form for the rows of the first table in voDs. The result says
        /// whether the form could be created and shown, not whether anything printed.
        /// </summary>
        public int Print_Bulk(DataSet voDs, ref string rsErr)
        {
            int iRetVal = -1;
            // A null DataSet and one with no tables both give message M_6299 and return -1.
            if (voDs == null)
            {
                rsErr = MsgManager.GetMessage("M_6299");
            }
            else if (voDs.Tables.Count == 0)
            {
                rsErr = MsgManager.GetMessage("M_6299");
            }
            else if (voDs.Tables[0].Rows.Count == 0)
            {
                // An empty first table is not an error: the method returns 1 and opens no form.
                iRetVal = 1;
            }
            else
            {
                try
                {
                    // The form receives the shared tools reference and the whole DataSet. Show is
                    // non-modal, so the method returns while the form is still open.
                    frmAutoVuePrint frmPrint = new frmAutoVuePrint(ref oTools, voDs);
                    frmPrint.Show();
                    iRetVal = 1;
                }
                catch (COMException oCOMEr)
                {
                    // -2147221164 is 0x80040154 (class not registered), which happens when the
                    // viewer's ActiveX control is not installed. Any other COMException returns
                    // its plain message with -1.
                    if (oCOMEr.ErrorCode == -2147221164)
                    {
                        rsErr = MsgManager.GetMessage("M_5407") + oCOMEr.Message;
                        iRetVal = -1;
                        goto OVER;
                    }
                    rsErr = oCOMEr.Message;
                    iRetVal = -1;
                    goto OVER;
                }
                catch (Exception oEx)
                {
                    rsErr = oEx.Message;
                    iRetVal = -1;
                    goto OVER;
                }
                // Reached only when no exception was caught, because every catch jumps past it. It
                // repeats the value already set inside the try.
                iRetVal = 1;
            }
        // Every outcome, including the early validation branches, ends here and returns iRetVal.
        OVER:
            return iRetVal;
        }

        #endregion

        #region Print Methods

        /// <summary>
        /// Decides whether the viewer's print command is disabled and records the choice as
        /// Disable/Print in avx.ini. It writes 1 when Print Screen is among the hooked keys or
        /// configuration hides the print icon, and 0 otherwise. It returns 1 when the file existed
        /// and nothing threw, and -1 with the message in sErr otherwise.
        /// </summary>
        public int EnableDisablePrint(ref string sErr)
        {
            int iRetVal = 1;
            sErr = string.Empty;
            // This is 9, the length of \system32. Cutting it from the system folder gives the
            // Windows folder: C:\Windows\system32 (19 characters) becomes C:\Windows, so the ini
            // path is C:\Windows\avx.ini. It assumes the system folder name has exactly that
            // length.
            int iLen = "\\system32".Length;
            string sSystemPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            try
            {
               // A hooked Print Screen key and the configuration switch are treated alike: either
               // one disables printing.
               if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.Snapshot) || !Shared.Config.ShowPrintIconInAutovue)
                {
                    // Clearing the attributes removes any read-only flag so the file can be
                    // written. A missing file is reported as an exception rather than created.
                    if (File.Exists(sSystemPath.Substring(0, (sSystemPath.Length - iLen)) + "\\avx.ini"))
                        File.SetAttributes((sSystemPath.Substring(0, (sSystemPath.Length - iLen)) + "\\avx.ini"), FileAttributes.Normal);
                    else
                        throw new Exception("Wrench Viewer is not installed on your machine.\nContact Administrator.");
                    // Writing 1 disables the print command, and the other branch writes 0, so
                    // every call sets the key one way or the other.
                    WritePrivateProfileString("Disable", "Print", "1", (sSystemPath.Substring(0, (sSystemPath.Length - iLen)) + "\\avx.ini"));
                }
                else
                {
                    if (File.Exists(sSystemPath.Substring(0, (sSystemPath.Length - iLen)) + "\\avx.ini"))
                        File.SetAttributes((sSystemPath.Substring(0, (sSystemPath.Length - iLen)) + "\\avx.ini"), FileAttributes.Normal);
                    else
                        throw new Exception("Wrench Viewer is not installed on your machine.\nContact Administrator.");
                    WritePrivateProfileString("Disable", "Print", "0", (sSystemPath.Substring(0, (sSystemPath.Length - iLen)) + "\\avx.ini"));
                }
            }
            catch (Exception oEx)
            {
                // Both the missing-file message and IO errors, such as access denied on
                // SetAttributes, end up here and give -1.
                sErr = oEx.Message;
                iRetVal = -1;
            }
            return iRetVal;
        }
        /// <summary>
        /// This method implemented to select the printer used by the viewer
        /// </summary>
        /// <param name="IsOk"></param>
        public void SelectPrinter(ref bool IsOk)
        {
            // A new PrinterSettings refers to the system default printer, so the dialog opens with
            // that printer selected.
            PrinterSettings oPrinterSetting = new PrinterSettings();
            PrintDialog oPrintDlg = new PrintDialog();
            string PrinterName = "";
            int iLen = "\\system32".Length;
            try
            {


                oPrintDlg.PrinterSettings = oPrinterSetting;
                // Cancel leaves IsOk as the caller set it, because the method never writes false.
                // Callers must initialise it before the call.
                if (oPrintDlg.ShowDialog() == DialogResult.OK)
                {
                    PrinterName = oPrintDlg.PrinterSettings.PrinterName;
                    string sFilePath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    // Same Windows-folder path as EnableDisablePrint, but with no existence check.
                    // A missing avx.ini throws here, the empty catch hides it, and IsOk stays
                    // unchanged.
                    File.SetAttributes((sFilePath.Substring(0, (sFilePath.Length - iLen)) + "\\avx.ini"), FileAttributes.Normal);
                    // The chosen printer name is stored under AvPrintOptions/PrinterName. IsOk
                    // becomes true right after this call returns, whatever the write's outcome.
                    WritePrivateProfileString("AvPrintOptions", "PrinterName", PrinterName, (sFilePath.Substring(0, (sFilePath.Length - iLen)) + "\\avx.ini"));
                    IsOk = true;
                }
            }
            catch
            {
            }
            // Dispose runs after the try and catch, so the dialog is released on success, cancel
            // and failure alike.
            oPrintDlg.Dispose();
        }
        /// <summary>
        /// This method implemented to set print option for printing in Autoview wrench 
        /// </summary>
        /// <param name="sWaterMark">watermark text</param>
        /// <param name="sHeaderFoter">header text, empty for the default header</param>
        /// <param name="rsErr">pass error null string</param>
        /// <returns>returns 1 on success -1 on error</returns>
        public int SetAutoViewWaterMark(string sWaterMark, string sHeaderFoter, ref string rsErr)
        {
            // iRet holds each write's result for the checks. ret is the value actually returned,
            // and it becomes 1 only when the try block runs to its end.
            int iRet = -1;
            int ret = -1;
            int iColourCode = 0;
            string sFilePath = "", val1 = "", filePath = "", sIniPath = "", key = "", section = "", sAuthorName, sFontName = "", sColourCode = "", sStyle, sHeight = "", sStrtime, sFontStyle = "Regular", sweight = "0", sitalic = "0", sRed = "128", sGreen = "128", sBlue = "128", sColour = "128,128,128";
            DataSet dsUIColor = new System.Data.DataSet();
            sStrtime = System.DateTime.Now.ToString(CultureInfo.CreateSpecificCulture("en-US"));
            sAuthorName = oTools.LoginName.ToString();
            string[] asLatterSQL = new string[1];
            string sStoredHeaderFooter = string.Empty;
            try
            {
                sIniPath = "avx.ini";
                sFilePath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                // Cutting at the last backslash turns the system folder into its parent, e.g.
                // C:\Windows\system32 into C:\Windows. This is the same folder the other methods
                // derive by length.
                val1 = sFilePath.Substring(0, sFilePath.LastIndexOf(@"\"));
                filePath = val1 + @"\" + sIniPath;
                // Only an existing file has its read-only flag cleared. A missing file is left to
                // the ini writer.
                if (File.Exists(filePath))
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }
                Shared.iniOperations oIniOperations = new Shared.iniOperations();
                section = "AvPrintHeadersFooters";
                key = "LeftHeader";
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                key = "CenterHeader";
                // LeftHeader, CenterHeader and RightHeader are cleared, then RightHeader is written
                // again below, so no text left there by an earlier run stays.
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);

                section = "AvPrintHeadersFooters";
                key = "RightHeader";

                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);

                section = "AvPrintHeadersFooters";
                key = "RightHeader";
                sStoredHeaderFooter = sHeaderFoter;
                string sRetDate, sRetTime;
                sRetDate = "";
                sRetTime = string.Empty;
                // If the server date cannot be read, the method returns -1 with the three header
                // keys already cleared and no watermark written. It does not set rsErr itself on
                // this path.
                if (oTools.GetDate(ref sRetDate, ref sRetTime) != 1)
                    goto OVER;
                {
                    // An empty header argument gets a default built from login, server date and
                    // watermark. For example, watermark DRAFT gives <login>-<date>-DRAFT.
                    if (sHeaderFoter == string.Empty)
                        sHeaderFoter = oTools.LoginName + "-" + sRetDate + "-" + sWaterMark;
                }
                // The header goes only to RightHeader. Its result is not checked before the next
                // write overwrites iRet.
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeaderFoter, ref rsErr);
                sHeaderFoter = sStoredHeaderFooter;
                section = "PrintWaterMark";
                key = "Text";
                // The same text goes to PrintWaterMark and AvPrintWaterMark; most settings in this
                // method are written to both the plain and the Av-prefixed section. If either
                // watermark write fails, the method returns -1 before the configuration is read.
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sWaterMark, ref rsErr);
                if (iRet != 1)
                    goto OVER;
                section = "AvPrintWaterMark";
                key = "Text";
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sWaterMark, ref rsErr);
                if (iRet != 1)
                    goto OVER;

                // The query text is passed as given to oTools.GetData on the Native connection.
                // Every look setting below comes from the first row of the first result table.
                asLatterSQL[0] = "*, Select DEFAULT_VIEWER_BACKCOLOUR, WM_FONT_SIZE, WM_FONT_NAME, WM_FONT_STYLE, WM_FONT_COLOUR,PEN_SET From SYS_CONFIG";
                iRet = oTools.GetData(oTools.Native, asLatterSQL, ref dsUIColor, ref rsErr);
                if (iRet != 1)
                    goto OVER;
                // Without a configuration row, all font, colour and area keys keep the values they
                // already had in the file.
                if (dsUIColor != null && dsUIColor.Tables.Count > 0 && dsUIColor.Tables[0].Rows.Count > 0)
                {
                    section = "PrintWaterMark";
                    key = "Facename";
                    sFontName = dsUIColor.Tables[0].Rows[0]["WM_FONT_NAME"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sFontName, ref rsErr);
                    section = "UI Colors";
                    // The single background colour value is written unchanged to every BKCOLOR
                    // key, so every file kind shares one background.
                    sColourCode = dsUIColor.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                    key = "BKCOLOR";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORVECTOR";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORMONORASTER";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORCOLORRASTER";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORDOCUMENT";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORSPREADSHEET";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORDATABASE";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORARCHIVE";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);

                    section = "AvPrintWaterMark";
                    key = "Facename";
                    sFontName = dsUIColor.Tables[0].Rows[0]["WM_FONT_NAME"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sFontName, ref rsErr);
                    section = "UI Colors";
                    key = "BKCOLOR";
                    sColourCode = dsUIColor.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    section = "AvUI Colors";
                    key = "BKCOLOR";
                    sColourCode = dsUIColor.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);

                    section = "PrintOptions";
                    key = "Area";
                    // Area 0 goes to both print-option sections whenever a configuration row
                    // exists.
                    oIniOperations.WritePrivateProfileString(filePath, section, key, "0", ref rsErr);
                    section = "AvPrintOptions";
                    key = "Area";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, "0", ref rsErr);
                    // Only the four exact strings below change the weight and italic flags. Any
                    // other value, including a different case or spacing, keeps the initial 0 and
                    // 0. 400 and 700 are the Windows normal and bold font weights.
                    sFontStyle = dsUIColor.Tables[0].Rows[0]["WM_FONT_STYLE"].ToString().Trim();
                    if ((sFontStyle.Equals("Regular")))
                    {
                        sweight = "400";
                        sitalic = "0";
                    }
                    else if ((sFontStyle.Equals("Italic")))
                    {
                        sweight = "400";
                        sitalic = "1";
                    }
                    else if ((sFontStyle.Equals("Bold")))
                    {
                        sweight = "700";
                        sitalic = "0";
                    }
                    else if ((sFontStyle.Equals("Bold, Italic")))
                    {
                        sweight = "700";
                        sitalic = "1";
                    }
                    section = "PrintWaterMark";
                    key = "LogFont";
                    sHeight = dsUIColor.Tables[0].Rows[0]["WM_FONT_SIZE"].ToString().Trim();
                    // The size is negated and placed first in a comma list shaped like a LOGFONT
                    // record, with weight fifth and italic sixth. For size 24 and Bold the value
                    // is -24,0,0,0,700,0,0,0,0,3,2,1,34.
                    sHeight = "-" + sHeight + ",0,0,0," + sweight + "," + sitalic + ",0,0,0,3,2,1,34";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeight, ref rsErr);
                    section = "AvPrintWaterMark";
                    key = "LogFont";
                    sHeight = dsUIColor.Tables[0].Rows[0]["WM_FONT_SIZE"].ToString().Trim();
                    sHeight = "-" + sHeight + ",0,0,0," + sweight + "," + sitalic + ",0,0,0,3,2,1,34";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeight, ref rsErr);
                    // An empty colour leaves TextColor untouched. A non-numeric colour makes
                    // int.Parse throw, which returns -1 after the earlier keys are already
                    // written.
                    if (!dsUIColor.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString().Equals(""))
                    {
                        section = "PrintWaterMark";
                        key = "TextColor";
                        iColourCode = int.Parse(dsUIColor.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString());
                        // The stored colour is an OLE value packed as blue, green, red from high
                        // byte to low byte. For example, 255 becomes 255,0,0 and 16711680 becomes
                        // 0,0,255.
                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                        sColour = sRed + "," + sGreen + "," + sBlue;
                        iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColour, ref rsErr);
                        section = "AvPrintWaterMark";
                        key = "TextColor";
                        iColourCode = int.Parse(dsUIColor.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString());
                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                        sColour = sRed + "," + sGreen + "," + sBlue;
                        iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColour, ref rsErr);
                    }
                }
                // PEN_SET set to 1 writes PrintSettings 0, which leaves print settings enabled.
                // Any other value writes 1 and disables them. This read sits outside the row
                // check, so an empty result table makes it throw.
                if (dsUIColor.Tables[0].Rows[0]["PEN_SET"].ToString().Equals("1"))
                {
                    section = "Disable";
                    key = "PrintSettings";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, @"0", ref rsErr);
                }
                else
                {
                    section = "Disable";
                    key = "PrintSettings";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, @"1", ref rsErr);
                }
                // Only the PrintSettings write is checked here, because it overwrote the results
                // of all earlier writes.
                if (iRet != 1)
                    goto OVER;
                section = "Disable";
                key = "Browse";
                // Browse is disabled on every path that gets this far.
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, @"1", ref rsErr);
                if (iRet != 1)
                    goto OVER;

            }

            catch (Exception oEx)
            {
                // Any exception, such as a failed int.Parse or a missing column, returns -1 with
                // its message. Keys written before the failure stay in the file.
                rsErr = oEx.Message;
                goto OVER;
            }
            // Reached only when no goto fired and no exception was thrown.
            ret = 1;
        OVER:
            return ret;
        }
        /// <summary>
        /// This method implemented to print the multiple documents in viewer
        /// </summary>
        /// <param name="rsErr">pass the err string must pass as a empty string and this variable store error string on case of error</param>
        /// <param name="voDs">Pass the dataset which contain the seleced docheader list</param>
        public int Print_Documents(ref DataSet voDs, bool IsPrinterSelected, ref string rsErr)
        {
            int iRetVal = -1;
            if (voDs == null)
            {
                // Same input checks as Print_Bulk: null or no tables give M_6299 and -1, and an
                // empty first table gives 1 with no form.
                rsErr = MsgManager.GetMessage("M_6299");
            }
            else if (voDs.Tables.Count == 0)
            {
                rsErr = MsgManager.GetMessage("M_6299");
            }
            else if (voDs.Tables[0].Rows.Count == 0)
            {
                iRetVal = 1;
            }
            else
            {

                try
                {
                    // This constructor receives the DataSet by ref, a true flag and
                    // IsPrinterSelected, and any effect of these happens inside the form. Unlike
                    // Print_Bulk, COM errors get no special message here.
                    frmAutoVuePrint frmPrint = new frmAutoVuePrint(ref oTools, ref voDs, true, IsPrinterSelected);
                    frmPrint.Show();
                }
                catch (Exception oEx)
                {
                    rsErr = oEx.Message;
                    goto OVER;
                }

                // Set after Show returns, so 1 means the form opened, not that printing finished.
                iRetVal = 1;
            }
        OVER:
            return iRetVal;
        }

        /// <summary>
        /// Builds watermark, header and footer text for one document and writes it, together with
        /// the look settings, to avx.ini. oDsWatermark needs a document row in table 0 (INT_REV_NO,
        /// DOC_STATUS, END_OF_LIFE, DOC_NO) and a table 1 whose first row may hold WM_HDR_FTR. A
        /// parts table at index 3 (PART_NO, REV_NO) is optional. The method returns 1 when every
        /// step ran and -1 with rsErr set otherwise.
        /// </summary>
        public int SetAutoViewWaterMark(string sWaterMark, DataSet oDsWatermark, ref string rsErr)
        {
            int iRet = -1;
            int ret = -1;
            int iColourCode = 0;
            // -1 stands for no status. It matches none of the switch cases, so sStatus stays
            // empty.
            int iStatus = -1;
            string s_SelPartNo = string.Empty;
            string s_SelPartRevNo = string.Empty;
            string sEOL = string.Empty;
            // Both dates start at the earliest DateTime value, and a date that fails to convert
            // keeps it.
            DateTime dStartDate = new DateTime();
            DateTime dEndDate = new DateTime();
            string sFilePath = "", val1 = "", filePath = "", sIniPath = "", key = "", section = "", sAuthorName, sFontName = "", sColourCode = "", sStyle, sHeight = "", sStrtime, sFontStyle = "Regular", sweight = "0", sitalic = "0", sRed = "128", sGreen = "128", sBlue = "128", sColour = "128,128,128";
            string sStatus = "";
            string sRetDate = "";
            string sRevNo = string.Empty;
            string sHeaderFooter = string.Empty;
            string sFooter = string.Empty;
            bool bEOL = false;
            // The print time is fixed once per call in en-US form, month/day/year with a 12-hour
            // clock, whatever the machine's culture. The watermark, header and footer all use this
            // one value.
            sStrtime = System.DateTime.Now.ToString(CultureInfo.CreateSpecificCulture("en-US"));
            sAuthorName = oTools.LoginName.ToString();
            // This read happens before the try block; a table 0 with no rows leaves the revision
            // empty, and the row check below handles it.
            sRevNo = oDsWatermark.Tables[0].Rows.Count > 0 ? oDsWatermark.Tables[0].Rows[0]["INT_REV_NO"].ToString() : string.Empty;
            string[] asLatterSQL = new string[1];
            DataSet dsUIColor = null;
            iniOperations oIniOperations = new iniOperations();
            try
            {
                sIniPath = "avx.ini";
                sFilePath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                val1 = sFilePath.Substring(0, sFilePath.LastIndexOf(@"\"));
                filePath = val1 + @"\" + sIniPath;
                if (File.Exists(filePath))
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }
                // All status logic needs the document row. Without it the watermark carries no
                // status, but the method goes on.
                if (oDsWatermark.Tables[0].Rows.Count > 0)
                {
                    if (oDsWatermark.Tables[0].Rows[0]["DOC_STATUS"].ToString() != string.Empty)
                        int.TryParse(oDsWatermark.Tables[0].Rows[0]["DOC_STATUS"].ToString(), out iStatus);

                    if (oDsWatermark.Tables[0].Rows[0]["END_OF_LIFE"].ToString() != string.Empty)
                    {
                        sEOL = oDsWatermark.Tables[0].Rows[0]["END_OF_LIFE"].ToString();
                        // The end-of-life date is compared with the server date, and conversion
                        // errors are swallowed. If only the end-of-life value fails to convert, it
                        // stays at the earliest date and the document counts as expired. If the
                        // server date fails, both stay equal and the document does not expire.
                        try
                        {
                            oTools.GetDate(ref sRetDate, ref rsErr);
                            dStartDate = Convert.ToDateTime(sRetDate);
                            dEndDate = Convert.ToDateTime(sEOL);

                        }
                        catch
                        {
                        }
                        // Only whole days are compared, so a document whose end of life is today's
                        // server date is not yet expired.
                        if (dEndDate.Date < dStartDate.Date)
                        {
                            bEOL = true;

                        }
                    }
                    // An expired document and an obsolete one are treated the same: both end up
                    // obsolete and print "DOCUMENT OBSOLETE".
                    if (bEOL || iStatus == (int)DocumentStatus.OBSOLETE)
                    {
                        bEOL = true;
                        iStatus = (int)DocumentStatus.OBSOLETE;
                    }
                    // The chosen status text appears in the Printed By line. A status with no
                    // matching case leaves it empty.
                    switch (iStatus)
                    {
                        case (int)DocumentStatus.WIP:
                            sStatus = "DOCUMENT WORK IN PROGRESS";
                            break;
                        case (int)DocumentStatus.ISSUED:
                            sStatus = "DOCUMENT ISSUED";
                            break;

                        case (int)DocumentStatus.RELEASED:
                            sStatus = "RELEASED";
                            break;

                        case (int)DocumentStatus.OBSOLETE:
                            sStatus = "DOCUMENT OBSOLETE";
                            break;

                        default:
                            break;
                    }
                }
                // A WM_HDR_FTR value of 1 in table 1 adds the Printed By line. The test reads row
                // 0 of table 1 directly, so that table needs a row whenever the column exists.
                if (oDsWatermark.Tables[1].Columns.Contains("WM_HDR_FTR") && oDsWatermark.Tables[1].Rows[0]["WM_HDR_FTR"].ToString() == "1")
                {
                    if (sWaterMark != string.Empty)
                    {
                        // In C# source, \\n yields a backslash followed by n, not a newline. So
                        // COPY becomes COPY\nPrinted By : <login>-<time>-DOCUMENT ISSUED-<rev>
                        // with those two characters kept in the ini value.
                        sWaterMark = sWaterMark + "\\nPrinted By : " + sAuthorName + "-" + sStrtime + "-" + sStatus + "-" + sRevNo;
                    }
                    else
                    {
                        sWaterMark = " Printed By : " + sAuthorName + "-" + sStrtime + "-" + sStatus + "-" + sRevNo;
                    }

                }
                section = "PrintWaterMark";
                key = "Text";
                // The finished text is written to both watermark sections, and either failure
                // returns -1 before the configuration is read.
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sWaterMark, ref rsErr);
                if (iRet != 1)
                    goto OVER;

                section = "AvPrintWaterMark";
                key = "Text";
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sWaterMark, ref rsErr);
                if (iRet != 1)
                    goto OVER;

                // This query reads the same columns as the other overload, plus header and footer
                // alignment, format and orientation.
                asLatterSQL[0] = "*, Select DEFAULT_VIEWER_BACKCOLOUR, WM_FONT_SIZE, WM_FONT_NAME, WM_FONT_STYLE, WM_FONT_COLOUR,PEN_SET,PRINT_PREVIEW_HEADER_ALIGNMENT,PRINT_PREVIEW_FOOTER_ALIGNMENT,PREVIEW_HEADER_FORMAT, PREVIEW_FOOTER_FORMAT, PREVIEW_ORIENTATION FROM SYS_CONFIG";
                iRet = oTools.GetData(oTools.Native, asLatterSQL, ref dsUIColor, ref rsErr);
                if (iRet != 1)
                    goto OVER;
                if (dsUIColor != null && dsUIColor.Tables.Count > 0 && dsUIColor.Tables[0].Rows.Count > 0)
                {
                    section = "PrintWaterMark";
                    key = "Facename";
                    sFontName = dsUIColor.Tables[0].Rows[0]["WM_FONT_NAME"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sFontName, ref rsErr);
                    section = "UI Colors";
                    sColourCode = dsUIColor.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                    key = "BKCOLOR";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORVECTOR";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORMONORASTER";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORCOLORRASTER";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORDOCUMENT";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORSPREADSHEET";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORDATABASE";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    key = "BKCOLORARCHIVE";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);

                    section = "AvPrintWaterMark";
                    key = "Facename";
                    sFontName = dsUIColor.Tables[0].Rows[0]["WM_FONT_NAME"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sFontName, ref rsErr);
                    section = "UI Colors";
                    key = "BKCOLOR";
                    sColourCode = dsUIColor.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    section = "AvUI Colors";
                    key = "BKCOLOR";
                    sColourCode = dsUIColor.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColourCode, ref rsErr);
                    section = "PrintOptions";
                    key = "Area";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, "0", ref rsErr);
                    section = "AvPrintOptions";
                    key = "Area";
                    oIniOperations.WritePrivateProfileString(filePath, section, key, "0", ref rsErr);
                    sFontStyle = dsUIColor.Tables[0].Rows[0]["WM_FONT_STYLE"].ToString().Trim();
                    if ((sFontStyle.Equals("Regular")))
                    {
                        sweight = "400";
                        sitalic = "0";
                    }
                    else if ((sFontStyle.Equals("Italic")))
                    {
                        sweight = "400";
                        sitalic = "1";
                    }
                    else if ((sFontStyle.Equals("Bold")))
                    {
                        sweight = "700";
                        sitalic = "0";
                    }
                    else if ((sFontStyle.Equals("Bold, Italic")))
                    {
                        sweight = "700";
                        sitalic = "1";
                    }
                    section = "PrintWaterMark";
                    key = "LogFont";
                    sHeight = dsUIColor.Tables[0].Rows[0]["WM_FONT_SIZE"].ToString().Trim();
                    sHeight = "-" + sHeight + ",0,0,0," + sweight + "," + sitalic + ",0,0,0,3,2,1,34";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeight, ref rsErr);
                    section = "AvPrintWaterMark";
                    key = "LogFont";
                    sHeight = dsUIColor.Tables[0].Rows[0]["WM_FONT_SIZE"].ToString().Trim();
                    sHeight = "-" + sHeight + ",0,0,0," + sweight + "," + sitalic + ",0,0,0,3,2,1,34";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeight, ref rsErr);
                    if (!dsUIColor.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString().Equals(""))
                    {
                        section = "PrintWaterMark";
                        key = "TextColor";
                        iColourCode = int.Parse(dsUIColor.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString());
                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                        sColour = sRed + "," + sGreen + "," + sBlue;
                        iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColour, ref rsErr);
                        section = "AvPrintWaterMark";
                        key = "TextColor";
                        iColourCode = int.Parse(dsUIColor.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString());
                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                        sColour = sRed + "," + sGreen + "," + sBlue;
                        iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sColour, ref rsErr);
                    }
                    #region Physical Location Format
                    // Each placeholder in the configured header format is replaced only if it is
                    // present, and Replace changes every occurrence. For example, <Document
                    // Number> / <Page No (%p of %n)> with DOC_NO D-100 becomes DOC NO.: D-100 / %p
                    // of %n.
                    if (dsUIColor.Tables[0].Rows[0]["PREVIEW_HEADER_FORMAT"] != null && dsUIColor.Tables[0].Rows[0]["PREVIEW_HEADER_FORMAT"] != (object)string.Empty)
                    {
                        sHeaderFooter = dsUIColor.Tables[0].Rows[0]["PREVIEW_HEADER_FORMAT"].ToString();
                        #region <Document Number>

                        if (sHeaderFooter.Contains("<Document Number>"))
                        {
                            // DOC_NO comes from table 0 row 0. Without that row this throws and
                            // the method returns -1.
                            sHeaderFooter = sHeaderFooter.Replace("<Document Number>", "DOC NO.: " + oDsWatermark.Tables[0].Rows[0]["DOC_NO"].ToString());
                        }
                        #endregion
                        // Part text depends on table 3. Several rows need a choice, exactly one
                        // row is used directly, and a missing or empty table removes the part
                        // placeholders.
                        if (oDsWatermark.Tables.Count > 3 && oDsWatermark.Tables[3].Rows.Count > 0)
                        {
                            if (oDsWatermark.Tables[3].Rows.Count > 1)
                            {
                                #region <Part Number>
                                if (sHeaderFooter.Contains("<Part Number>"))
                                {

                                    // The header asks for a part only while both selected values
                                    // are still empty. Once a choice gives a non-empty value,
                                    // later placeholders reuse s_SelPartNo and s_SelPartRevNo.
                                    if (s_SelPartNo == string.Empty && s_SelPartRevNo == string.Empty)
                                    {
                                        // A preset PartNo or PartRevNo skips the dialog, and both
                                        // are taken even if one of them is empty.
                                        if (PartNo != "" || PartRevNo != "")
                                        {
                                            s_SelPartNo = PartNo;
                                            s_SelPartRevNo = PartRevNo;
                                        }
                                        else
                                        {
                                            // The modal dialog gets the whole DataSet, and its
                                            // selection is read after it closes and before it is
                                            // disposed. If it returns both values empty, the next
                                            // part placeholder opens it again.
                                            frmSelectHeaderPart frmPart = new frmSelectHeaderPart();
                                            frmPart.Parts = oDsWatermark;
                                            frmPart.ShowDialog();
                                            s_SelPartNo = frmPart.SelectedPartNo;
                                            s_SelPartRevNo = frmPart.SelectedPartRevisionNo;
                                            frmPart.Dispose();
                                        }

                                    }
                                    sHeaderFooter = sHeaderFooter.Replace("<Part Number>", "PART NO.: " + s_SelPartNo);
                                }
                                #endregion
                                #region <Part Revision Number>
                                if (sHeaderFooter.Contains("<Part Revision Number>"))
                                {
                                    if (s_SelPartNo == string.Empty && s_SelPartRevNo == string.Empty)
                                    {
                                        if (PartNo != "" || PartRevNo != "")
                                        {
                                            s_SelPartNo = PartNo;
                                            s_SelPartRevNo = PartRevNo;
                                        }
                                        else
                                        {
                                            frmSelectHeaderPart frmPart = new frmSelectHeaderPart();
                                            frmPart.Parts = oDsWatermark;
                                            frmPart.ShowDialog();
                                            s_SelPartNo = frmPart.SelectedPartNo;
                                            s_SelPartRevNo = frmPart.SelectedPartRevisionNo;
                                            frmPart.Dispose();
                                        }
                                    }
                                    sHeaderFooter = sHeaderFooter.Replace("<Part Revision Number>", "PART REV NO.: " + s_SelPartRevNo);
                                }
                                #endregion


                            }
                            else
                            {
                                #region <Part Number>
                                if (sHeaderFooter.Contains("<Part Number>"))
                                {
                                    // With a single part row, its PART_NO and REV_NO fill the
                                    // placeholders without asking the user.
                                    sHeaderFooter = sHeaderFooter.Replace("<Part Number>", "PART NO.: " + oDsWatermark.Tables[3].Rows[0]["PART_NO"].ToString());
                                }
                                #endregion
                                #region <Part Revision Number>
                                if (sHeaderFooter.Contains("<Part Revision Number>"))
                                {
                                    sHeaderFooter = sHeaderFooter.Replace("<Part Revision Number>", "PART REV NO.: " + oDsWatermark.Tables[3].Rows[0]["REV_NO"].ToString());
                                }
                                #endregion

                            }
                        }
                        else
                        {
                            #region <Part Number>
                            if (sHeaderFooter.Contains("<Part Number>"))
                            {
                                // With no part data the placeholder is removed entirely, with no
                                // PART NO.: label.
                                sHeaderFooter = sHeaderFooter.Replace("<Part Number>", "");
                            }
                            #endregion
                            #region <Part Revision Number>
                            if (sHeaderFooter.Contains("<Part Revision Number>"))
                            {
                                sHeaderFooter = sHeaderFooter.Replace("<Part Revision Number>", "");
                            }
                            #endregion
                        }
                        #region <Login Name>
                        // Login name and time use the values fixed at the start of the call, so
                        // the header and footer show the same time.
                        if (sHeaderFooter.Contains("<Login Name>"))
                        {
                            sHeaderFooter = sHeaderFooter.Replace("<Login Name>", sAuthorName);
                        }
                        #endregion
                        #region <Time>
                        if (sHeaderFooter.Contains("<Time>"))
                        {
                            sHeaderFooter = sHeaderFooter.Replace("<Time>", sStrtime);
                        }
                        #endregion

                        #region <Document Revision Number>
                        if (sHeaderFooter.Contains("<Document Revision Number>"))
                        {
                            sHeaderFooter = sHeaderFooter.Replace("<Document Revision Number>", "DOC REV NO.: " + sRevNo);
                        }
                        #endregion
                        #region <Page No>
                        // Page placeholders are reduced to the literal tokens %p and %p of %n and
                        // left in the text.
                        if (sHeaderFooter.Contains("<Page No (%p)>"))
                        {
                            sHeaderFooter = sHeaderFooter.Replace("<Page No (%p)>", "%p");
                        }
                        #endregion
                        #region <Page No with Total pages>
                        if (sHeaderFooter.Contains("<Page No (%p of %n)>"))
                        {
                            sHeaderFooter = sHeaderFooter.Replace("<Page No (%p of %n)>", "%p of %n");
                        }
                        #endregion

                    }
                    #endregion
                    #region Physical Location Footer
                    // The footer is built the same way from PREVIEW_FOOTER_FORMAT, and it shares
                    // any part selection already made for the header.
                    if (dsUIColor.Tables[0].Rows[0]["PREVIEW_FOOTER_FORMAT"] != null && dsUIColor.Tables[0].Rows[0]["PREVIEW_FOOTER_FORMAT"] != (object)string.Empty)
                    {
                        sFooter = dsUIColor.Tables[0].Rows[0]["PREVIEW_FOOTER_FORMAT"].ToString();
                        #region <Document Number>
                        if (sFooter.Contains("<Document Number>"))
                        {
                            sFooter = sFooter.Replace("<Document Number>", "DOC NO.: " + oDsWatermark.Tables[0].Rows[0]["DOC_NO"].ToString());
                        }
                        #endregion
                        if (oDsWatermark.Tables.Count > 3 && oDsWatermark.Tables[3].Rows.Count > 0)
                        {
                            if (oDsWatermark.Tables[3].Rows.Count > 1)
                            {
                                #region <Part Number>
                                if (sFooter.Contains("<Part Number>"))
                                {

                                    // Like the header, the footer reuses the header's selection,
                                    // then PartNo and PartRevNo, or opens the dialog itself.
                                    if (s_SelPartNo == string.Empty && s_SelPartRevNo == string.Empty)
                                    {
                                        if (PartNo != "" || PartRevNo != "")
                                        {
                                            s_SelPartNo = PartNo;
                                            s_SelPartRevNo = PartRevNo;
                                        }
                                        else
                                        {
                                            frmSelectHeaderPart frmPart = new frmSelectHeaderPart();
                                            frmPart.Parts = oDsWatermark;
                                            frmPart.ShowDialog();
                                            s_SelPartNo = frmPart.SelectedPartNo;
                                            s_SelPartRevNo = frmPart.SelectedPartRevisionNo;
                                            frmPart.Dispose();
                                        }
                                    }
                                    sFooter = sFooter.Replace("<Part Number>", "PART NO.: " + s_SelPartNo);
                                }
                                #endregion
                                #region <Part Revision Number>
                                if (sFooter.Contains("<Part Revision Number>"))
                                {
                                    if (s_SelPartNo == string.Empty && s_SelPartRevNo == string.Empty)
                                    {
                                        if (PartNo != "" || PartRevNo != "")
                                        {
                                            s_SelPartNo = PartNo;
                                            s_SelPartRevNo = PartRevNo;
                                        }
                                        else
                                        {
                                            frmSelectHeaderPart frmPart = new frmSelectHeaderPart();
                                            frmPart.Parts = oDsWatermark;
                                            frmPart.ShowDialog();
                                            s_SelPartNo = frmPart.SelectedPartNo;
                                            s_SelPartRevNo = frmPart.SelectedPartRevisionNo;
                                            frmPart.Dispose();
                                        }
                                    }
                                    sFooter = sFooter.Replace("<Part Revision Number>", "PART REV NO.: " + s_SelPartRevNo);
                                }
                                #endregion


                            }
                            else
                            {
                                #region <Part Number>
                                if (sFooter.Contains("<Part Number>"))
                                {
                                    sFooter = sFooter.Replace("<Part Number>", "PART NO.: " + oDsWatermark.Tables[3].Rows[0]["PART_NO"].ToString());
                                }
                                #endregion
                                #region <Part Revision Number>
                                if (sFooter.Contains("<Part Revision Number>"))
                                {
                                    sFooter = sFooter.Replace("<Part Revision Number>", "PART REV NO.: " + oDsWatermark.Tables[3].Rows[0]["REV_NO"].ToString());
                                }
                                #endregion

                            }
                        }
                        else
                        {
                            #region <Part Number>
                            if (sFooter.Contains("<Part Number>"))
                            {
                                sFooter = sFooter.Replace("<Part Number>", "");
                            }
                            #endregion
                            #region <Part Revision Number>
                            if (sFooter.Contains("<Part Revision Number>"))
                            {
                                sFooter = sFooter.Replace("<Part Revision Number>", "");
                            }
                            #endregion
                        }
                        #region <Login Name>
                        if (sFooter.Contains("<Login Name>"))
                        {
                            sFooter = sFooter.Replace("<Login Name>", sAuthorName);
                        }
                        #endregion
                        #region <Time>
                        if (sFooter.Contains("<Time>"))
                        {
                            sFooter = sFooter.Replace("<Time>", sStrtime);
                        }
                        #endregion

                        #region <Document Revision Number>
                        if (sFooter.Contains("<Document Revision Number>"))
                        {
                            sFooter = sFooter.Replace("<Document Revision Number>", "DOC REV NO.: " + sRevNo);
                        }
                        #endregion
                        #region <Page No>
                        if (sFooter.Contains("<Page No (%p)>"))
                        {
                            sFooter = sFooter.Replace("<Page No (%p)>", "%p");
                        }
                        #endregion
                        #region <Page No with Total pages>
                        if (sFooter.Contains("<Page No (%p of %n)>"))
                        {
                            sFooter = sFooter.Replace("<Page No (%p of %n)>", "%p of %n");
                        }
                        #endregion

                    }
                    #endregion
                    #region Header alignment
                    // A value of 0, 1 or 2 puts the header in LeftHeader, CenterHeader or
                    // RightHeader and blanks the other two. Any other number or a non-numeric
                    // value writes none of the three, so keys from an earlier run stay.
                    if (dsUIColor.Tables[0].Rows[0]["PRINT_PREVIEW_HEADER_ALIGNMENT"] != null && dsUIColor.Tables[0].Rows[0]["PRINT_PREVIEW_HEADER_ALIGNMENT"].ToString() != string.Empty)
                    {
                        int iAlignment = 0;
                        if (Int32.TryParse(dsUIColor.Tables[0].Rows[0]["PRINT_PREVIEW_HEADER_ALIGNMENT"].ToString(), out iAlignment))
                        {
                            if (iAlignment == 0)
                            {
                                section = "AvPrintHeadersFooters";
                                key = "LeftHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeaderFooter, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "CenterHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "RightHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                            }
                            else if (iAlignment == 1)
                            {
                                section = "AvPrintHeadersFooters";
                                key = "LeftHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "CenterHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeaderFooter, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "RightHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                            }
                            else if (iAlignment == 2)
                            {
                                section = "AvPrintHeadersFooters";
                                key = "LeftHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "CenterHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "RightHeader";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sHeaderFooter, ref rsErr);
                            }

                        }
                    }

                    #endregion
                    #region Footer alignment
                    // The footer uses the same mapping onto LeftFooter, CenterFooter and
                    // RightFooter. These results are not checked, and iRet is overwritten later.
                    if (dsUIColor.Tables[0].Rows[0]["PRINT_PREVIEW_FOOTER_ALIGNMENT"] != null && dsUIColor.Tables[0].Rows[0]["PRINT_PREVIEW_FOOTER_ALIGNMENT"] != (object)string.Empty)
                    {
                        int iAlignment = 0;
                        if (Int32.TryParse(dsUIColor.Tables[0].Rows[0]["PRINT_PREVIEW_FOOTER_ALIGNMENT"].ToString(), out iAlignment))
                        {
                            if (iAlignment == 0)
                            {
                                section = "AvPrintHeadersFooters";
                                key = "LeftFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sFooter, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "CenterFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "RightFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                            }
                            else if (iAlignment == 1)
                            {
                                section = "AvPrintHeadersFooters";
                                key = "LeftFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "CenterFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sFooter, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "RightFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                            }
                            else if (iAlignment == 2)
                            {
                                section = "AvPrintHeadersFooters";
                                key = "LeftFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "CenterFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, string.Empty, ref rsErr);
                                section = "AvPrintHeadersFooters";
                                key = "RightFooter";
                                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, sFooter, ref rsErr);
                            }

                        }

                    }
                    #endregion
                    #region Orientation
                    // "P" writes Orientation 1. Any other non-blank value writes 2; blank or DBNull
                    // leaves the setting alone.
                    if (dsUIColor.Tables[0].Rows[0]["PREVIEW_ORIENTATION"] != null && dsUIColor.Tables[0].Rows[0]["PREVIEW_ORIENTATION"].ToString() != string.Empty)
                    {
                        if (dsUIColor.Tables[0].Rows[0]["PREVIEW_ORIENTATION"].ToString() == "P")
                        {
                            section = "PrintOptions";
                            key = "Orientation";
                            iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, "1", ref rsErr);
                            section = "AvPrintOptions";
                            key = "Orientation";
                            iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, "1", ref rsErr);
                        }
                        else
                        {
                            section = "PrintOptions";
                            key = "Orientation";
                            iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, "2", ref rsErr);
                            section = "AvPrintOptions";
                            key = "Orientation";
                            iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, "2", ref rsErr);

                        }
                    }
                    #endregion
                }
                // This runs outside the row check, so an empty configuration query throws here and
                // returns -1 after the watermark text has already been written.
                if (dsUIColor.Tables[0].Rows[0]["PEN_SET"].ToString().Equals("1"))
                {
                    section = "Disable";
                    key = "PrintSettings";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, @"0", ref rsErr);
                }
                else
                {
                    section = "Disable";
                    key = "PrintSettings";
                    iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, @"1", ref rsErr);
                }
                // Checks only the PrintSettings write, since it replaced every earlier result in
                // iRet.
                if (iRet != 1)
                    goto OVER;
                section = "Disable";
                key = "Browse";
                // As in the other overload, Browse is disabled on every path that reaches here.
                iRet = oIniOperations.WritePrivateProfileString(filePath, section, key, @"1", ref rsErr);
                if (iRet != 1)
                    goto OVER;

            }
            catch (UnauthorizedAccessException oUAccEx)
            {
                // The full exception text goes to the diagnostic output, while the caller gets
                // message M_4707. This catch must come before the general one, because C# rejects
                // a specific catch placed after a catch for Exception.
                oTools.PrintDiagResult(oUAccEx.ToString());
                rsErr = MsgManager.GetMessage("M_4707");
                goto OVER;
            }

            catch (Exception oEx)
            {
                // Other exceptions return their message, and any keys written before the failure
                // remain in the file.
                rsErr = oEx.Message;
                goto OVER;
            }
            // Set only when the try block ran through without a goto or an exception.
            ret = 1;
        // Both success and failure paths pass through the assignments below to the return of ret.
        OVER:
            sIniPath = null;
            sFilePath = null;
            val1 = null;
            filePath = null;
            sAuthorName = null;
            sFontName = null;
            sColourCode = null;
            sStrtime = null;
            sStyle = null;
            sHeight = null;
            sFontStyle = null;
            sweight = null;
            sitalic = null;
            sRed = null;
            sGreen = null;
            sBlue = null;
            sColour = null;
            key = null;
            section = null;
            sWaterMark = null;
            sRetDate = null;
            sAuthorName = null;
            sRevNo = null;
            sStatus = null;
            asLatterSQL = null;
            oIniOperations = null;

            return ret;
        }
        #endregion
    }
}
