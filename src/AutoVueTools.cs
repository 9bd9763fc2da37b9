/*
 * Configures the external viewer through its avx.ini settings file and opens documents or print
 * forms for it. The file path is the system folder with its last segment removed, and each method
 * that writes the file sets its attributes to Normal first. Both SetAutoViewWaterMark overloads
 * read SYS_CONFIG through the shared Tools object and write the watermark text, font, colours,
 * print area and disable flags. The data-set overload also writes headers, footers and
 * orientation. EnableDisablePrint and SelectPrinter write single keys through the kernel32 profile
 * call. PartNo and PartRevNo, when set beforehand, supply the part used in header and footer
 * tokens.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using WMsg;
using Shared;
using System.Globalization;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Printing;

namespace AutoVue
{
    /// <summary>
    /// Provides tools for functions of AutoVue
    /// </summary>
    public class AutoVueTools
    {
        #region Variables and Properties

        /// <summary>
        /// The shared Tools instance that supplies GetData, GetDate, CompileSQL, LoginName and
        /// diagnostic output, and that is handed to each print form. It is assigned only in the
        /// constructor, so the methods that read settings or open forms assume it is non-null.
        /// </summary>
        Tools oTools;
        /// <summary>
        /// A preselected part number for the data-set overload of SetAutoViewWaterMark. When a
        /// document has several parts, a non-empty PartNo or PartRevNo is used instead of showing
        /// the part selection dialog.
        /// </summary>
        public string PartNo
        {
            get { return sPartNo; }
            set { sPartNo = value; }
        }
        /// <summary>
        /// Read together with PartNo: either value being non-empty is enough to take both. Setting
        /// only one of them therefore substitutes the other as an empty string in the header or
        /// footer.
        /// </summary>
        public string PartRevNo
        {
            get { return sPartRevNo; }
            set { sPartRevNo = value; }
        }
        /// <summary>
        /// The data-set overload of SetAutoViewWaterMark declares locals with these same names, so
        /// inside that method these fields are reached only through this.
        /// </summary>
        private string sPartNo = string.Empty;
        private string sPartRevNo = string.Empty;

        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor, sets the Tools object
        /// </summary>
        public AutoVueTools(ref Tools roTools)
        {
            // Only the reference is stored. The ref modifier lets the caller pass its own
            // variable, but reassigning that variable later does not change which Tools object
            // this class uses.
            oTools = roTools;
        }
        #endregion

        
        /// <summary>
        ///Uses Shell to open the default application, avwin.exe, to view the documents 
        /// </summary>
        /// <param name="vsSourceFilePath">The documents that need to be viewed. Should be absolute path including the name and extensions like .tpl, .tif etc</param>
        /// <param name="rsErr">Error message passed out</param>
        /// <returns>1: Success; -1: Failure</returns>
        public int View(string vsSourceFilePath, ref string rsErr)
        {
            int iRetVal = -1;

            // With .NET Framework's default shell execution, a bare file name lets Windows locate
            // avwin.exe through its search rules and registered application paths. The document
            // path is quoted, so a path containing spaces reaches the viewer as one argument.
            try
            {
                System.Diagnostics.Process.Start("avwin.exe", "\"" + vsSourceFilePath + "\"");
                iRetVal = 1;
            }
            catch (System.Exception oException)
            {
                // Only the exception text is kept, with -1. When the launch succeeds, rsErr keeps
                // whatever value the caller passed in.
                rsErr = oException.Message;
            }

            return iRetVal;
        }



        /// <summary>
        /// Bulk print functionality for AutoVue.
        /// </summary>
        /// <param name="voDs"> Dataset containing list of documents</param>
        /// <param name="rsErr">Error message is returned out</param>
        /// <returns>1: Success, -1: Failure</returns>
        public int Print_Bulk(System.Data.DataSet voDs, ref string rsErr)
        {
            int iRetVal = -1;
            
            // A null data set, or one without tables, reports M_6299 and leaves the result at -1.
            // A first table with no rows counts as nothing to print: it returns 1 without opening
            // a form.
            if (voDs == null)
            {
                rsErr = MsgManager.GetMessage("M_6299");
            }
            else if (voDs.Tables.Count == 0 )
            {
                rsErr = MsgManager.GetMessage("M_6299");
            }
            else if (voDs.Tables[0].Rows.Count == 0)
            {
                iRetVal = 1;
                goto Cleanup;
            }
            else
            {
                try
                {
                    // The form receives the shared Tools and the document list. Show is non-modal
                    // and returns at once, so a result of 1 means the form opened, not that
                    // printing finished.
                    frmAutoVuePrint oFrmAutoVuePrint = new frmAutoVuePrint(ref oTools,voDs);
                    oFrmAutoVuePrint.Show();
                
                }
                catch(System.Runtime.InteropServices.COMException oCom)
                {
                    // Only this specific COM error code gets the M_5407 text prefixed to the COM
                    // message before returning -1.
                    if (oCom.ErrorCode == -2147221164)
                    {
                        //Displays message when AutoVue add-in is not register for printing
                        rsErr = MsgManager.GetMessage("M_5407") + oCom.Message;
                        iRetVal = -1;
                        goto Cleanup;
                    }     
                    // Any other COM error is passed back as its message, with -1.
                    rsErr = oCom.Message;
                    iRetVal = -1;
                    goto Cleanup;
                }
                catch(System.Exception oEx)
                {
                    // Any other exception raised while building or showing the form is passed back
                    // as its message, with -1.
                    rsErr = oEx.Message;
                    iRetVal = -1;
                    goto Cleanup;
                }

                iRetVal = 1;
            }
            Cleanup:
            return iRetVal;
      
        }

        /// <summary>
        /// Enable or disable print option
        /// </summary>
        /// <param name="sErr">Error message is returned out</param>
        /// <returns>1: Success, -1: Failure</returns>
        public int EnableDisablePrint(ref string sErr)
        {
            // Starts at 1, and only the catch returns -1. Success therefore means avx.ini existed
            // and both the attribute change and the profile write ran without throwing; the value
            // returned by the write itself is not examined.
            int iretVal = 1;
            sErr = string.Empty;

            // The escaped literal is nine characters long. Worked example: a system folder of
            // "C:\Windows\system32" (19 characters) minus 9 leaves "C:\Windows", so the file used
            // is "C:\Windows\avx.ini". This arithmetic relies on the last folder segment, with its
            // backslash, being exactly nine characters.
            int iSystemLength = ("\\system32").Length;
            string sAVXPath = string.Empty;

            sAVXPath = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            
            try
            {
                // Printing is switched off when the Print Screen key is among the hooked keys or
                // when configuration hides the print icon. Otherwise it is switched back on. Both
                // branches check for the file in the same way and differ only in the "1" or "0"
                // written under Disable/Print.
                if (KeyboardEventHandler.HookedKeys.Contains(Keys.Snapshot) || (Shared.Config.ShowPrintIconInAutovue==false))
                {
                    // Setting the attributes to Normal removes a read-only flag, so the profile
                    // write that follows can update the file. A missing file throws the fixed
                    // message, which the catch below returns with -1, and no flag is written.
                    if (File.Exists(sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini"))
                        File.SetAttributes(sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini", FileAttributes.Normal);
                    else
                        throw new Exception("Wrench Viewer is not installed on your machine.\nContact Administrator.");

                    // The kernel32 call creates the section or key if it is absent and replaces
                    // any existing value. The string arguments are converted to the ANSI code page
                    // because of the import's CharSet.
                    WritePrivateProfileString("Disable", "Print", "1", sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini");
                }//Print Screen
                else
                {
                    if (File.Exists(sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini"))
                        File.SetAttributes(sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini", FileAttributes.Normal);
                    else
                        throw new Exception("Wrench Viewer is not installed on your machine.\nContact Administrator.");

                    // The same write as the disabling branch, with "0" so the viewer's print
                    // option is enabled again.
                    WritePrivateProfileString("Disable", "Print", "0", sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini");
                }
            }
            catch (Exception exc)
            {
                // The exception text, including the fixed not-installed message, goes back to the
                // caller, and -1 is returned.
                sErr = exc.Message;
                return -1;
            }


            return iretVal;
        }

        /// <summary>
        /// Writes value to a key in a section in a initialization file.
        /// </summary>
        /// <param name="section">Name of the section in the initialization file, The section name is not case sensitive; it can be any combination of uppercase and lowercase letters.</param>
        /// <param name="key"> key name or null. Name of the key in the section where the string is copied. </param>
        /// <param name="val"> value of the key</param>
        /// <param name="filePath">File path name of the initialization file.</param>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString", CharSet = CharSet.Ansi, ExactSpelling = false)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Allows user to select a printer and saves the selection to AVX.ini 
        /// </summary>
        /// <param name="IsOk"> Bool flag to see if any printer got selected</param>
        public void SelectPrinter(ref bool IsOk)
        {
            // A new PrinterSettings starts on the system's default printer, so the dialog opens
            // with that printer selected.
            PrinterSettings oPrintSettings = new PrinterSettings();
            PrintDialog oFrmPrintDialog = new PrintDialog();
            string sSelectedPrinter = "";
            int iSystemLength = ("\\system32").Length;

            try
            {

                oFrmPrintDialog.PrinterSettings = oPrintSettings;
                // IsOk becomes true only after a confirmed choice has been written. Cancel, or any
                // exception swallowed by the empty catch, leaves IsOk at whatever the caller
                // passed in, so callers should start it at false.
                if (oFrmPrintDialog.ShowDialog() == DialogResult.OK)
                {
                    sSelectedPrinter = oFrmPrintDialog.PrinterSettings.PrinterName;
                    string sAVXPath = Environment.GetFolderPath(System.Environment.SpecialFolder.System);

                    // There is no existence check here. If avx.ini is missing, SetAttributes
                    // throws, the empty catch absorbs it, nothing is saved and IsOk stays
                    // unchanged.
                    File.SetAttributes(sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini", FileAttributes.Normal);

                    // The chosen printer name is stored verbatim under AvPrintOptions/PrinterName,
                    // the key the viewer's print settings are read from. The return value of the
                    // write is not checked before IsOk is set.
                    WritePrivateProfileString("AvPrintOptions", "PrinterName", sSelectedPrinter, sAVXPath.Substring(0, sAVXPath.Length - iSystemLength) + "\\avx.ini");
                    IsOk = true;
                }
            }
            catch
            {
            }
            oFrmPrintDialog.Dispose();
        }

        /// <summary>
        /// Sets Autoview configuration based on signets look and feel, with water marking.
        /// </summary>
        /// <param name="sWaterMark"> The water mark that needs to applied</param>
        /// <param name="sHeaderFoter">The header footer that needs to be applied</param>
        /// <param name="rsErr">Error returned out</param>
        public int SetAutoViewWaterMark(string sWaterMark,string sHeaderFoter , ref string rsErr)
        {
            // iRetVal becomes 1 only when control reaches the end of the try block. Every goto
            // Cleanup jumps past that assignment, so those paths return -1.
            int iRetVal = -1;
            int iret = -1;
            int iColourCode = 0;

            string sPath = "";
            string sSection = "";
            string sKey = "";
            string sFontStyle = "";
            string sFileName = "";
            string sFolderName = "";
            string sFilePath = "";

            string sColourCode = "";
            string sFontCleaned = "";

            // These defaults apply when WM_FONT_STYLE matches none of the four recognised names:
            // weight 400 and no italics.
            string sFontValueWeight = "400";
            string sFontItalicsValue = "0";

            string sDefWatermarkFontSize = "";

            string sRed = "128";
            string sGreen = "128";
            string sBlue = "128";
            string sColour = "128,128,128";

            string[] asSQLStatements = new string[1];
            DataSet oDsConfig = new DataSet();

            try
            {
                sFileName = "avx.ini";

                // The path is derived as in EnableDisablePrint: "C:\Windows\system32" minus nine
                // characters gives "C:\Windows", and "\avx.ini" is appended.
                sFolderName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
                int ilength = ("\\system32").Length;
                sFilePath = sFolderName.Substring(0, sFolderName.Length - ilength);

                sPath = sFilePath + "\\" + sFileName;

                // Unlike EnableDisablePrint, a missing file is not treated as an error at this
                // point. The attribute reset simply runs only when the file is present.
                if (File.Exists(sPath))
                {
                    File.SetAttributes(sPath, FileAttributes.Normal);
                }

                // The wrapper takes the file path first, then section, key and value. Its failures
                // are reported through rsErr, and the checks below treat a return of 1 as success.
                iniOperations oOperation = new iniOperations();


                //Added to set for empty header and footer
                sSection = "AvPrintHeadersFooters";
                // LeftHeader, CenterHeader and RightHeader are blanked before anything else. If
                // GetDate fails below, they stay empty instead of keeping text from a previous
                // document. This overload never touches any footer key.
                sKey = "LeftHeader";
                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                sKey = "CenterHeader";
                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                sSection = "AvPrintHeadersFooters";
                sKey = "RightHeader";
                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                //End


                //Set and write the document header

                sSection = "AvPrintHeadersFooters";
                sKey = "RightHeader";

                // The caller's header text is kept here so the empty-header fallback below changes
                // sHeaderFoter only for the single RightHeader write.
                string sHeaderFooterHolder = sHeaderFoter;

                string sDate = "";
                string sError = string.Empty;

                // Everything from here to the end of the try depends on GetDate returning 1.
                // Otherwise only the two blanked header keys have been written, and control still
                // reaches the success assignment.
                if (oTools.GetDate(ref sDate, ref sError) == 1)
                {


                    if (sHeaderFoter == string.Empty)
                    {
                        // With an empty header argument, a header is built from login name, date
                        // and watermark. For example, login "user1", date text d and watermark
                        // "COPY" give "user1-d-COPY".
                        sHeaderFoter = oTools.LoginName + "-" + sDate + "-" + sWaterMark;
                    }

                    // The result of this header write is not checked, so a failed header write
                    // does not stop the watermark writes that follow.
                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sHeaderFoter, ref rsErr);

                    sHeaderFoter = sHeaderFooterHolder;
                    //**End**


                    // Set and write Autoview water mark

                    sSection = "PrintWaterMark";
                    sKey = "Text";
                    // The watermark text goes to both PrintWaterMark and AvPrintWaterMark, and
                    // later settings are mirrored into both sections in the same way. A failure of
                    // either text write ends the method with -1 and the wrapper's message in
                    // rsErr.
                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sWaterMark, ref rsErr);
                    if (iret != 1) goto Cleanup;

                    //**End**

                    sSection = "AvPrintWaterMark";
                    sKey = "Text";
                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sWaterMark, ref rsErr);
                    if (iret != 1) goto Cleanup;

                    //**End**
                    

                    
                    asSQLStatements[0] = "*, Select DEFAULT_VIEWER_BACKCOLOUR, WM_FONT_SIZE, WM_FONT_NAME, WM_FONT_STYLE, WM_FONT_COLOUR,PEN_SET From SYS_CONFIG";
                    // GetData fills oDsConfig from SYS_CONFIG. The nested checks below guard only
                    // the font, background, area and colour writes; only the first row of the
                    // first table is ever read.
                    iret = oTools.GetData(oTools.Native, asSQLStatements, ref oDsConfig, ref rsErr);
                    if (iret != 1) goto Cleanup;

                    if (iret == 1)
                    {
                        if (oDsConfig != null)
                        {
                            if (oDsConfig.Tables.Count > 0)
                            {
                                if (oDsConfig.Tables[0].Rows.Count > 0)
                                {
                                    sSection = "PrintWaterMark";
                                    sKey = "Facename";
                                    // The configured watermark font name is trimmed and written
                                    // unchanged as the Facename.
                                    sFontCleaned = oDsConfig.Tables[0].Rows[0]["WM_FONT_NAME"].ToString().Trim();
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sFontCleaned, ref rsErr);

                                    sSection = "UI Colors";
                                    // DEFAULT_VIEWER_BACKCOLOUR is copied to all eight BKCOLOR keys
                                    // under UI Colors, so every document type shares one
                                    // background colour.
                                    sColourCode = oDsConfig.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                                    sKey = "BKCOLOR";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                    sKey = "BKCOLORVECTOR";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                    sKey = "BKCOLORMONORASTER";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                    sKey = "BKCOLORCOLORRASTER";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                    sKey = "BKCOLORDOCUMENT";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                    sKey = "BKCOLORSPREADSHEET";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                    sKey = "BKCOLORDATABASE";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                    sKey = "BKCOLORARCHIVE";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);

                                    sSection = "AvPrintWaterMark";
                                    sKey = "Facename";
                                    sFontCleaned = oDsConfig.Tables[0].Rows[0]["WM_FONT_NAME"].ToString().Trim();
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sFontCleaned, ref rsErr);

                                    // BKCOLOR under UI Colors is rewritten with the same value,
                                    // and the value is then mirrored to AvUI Colors.
                                    sSection = "UI Colors";
                                    sKey = "BKCOLOR";
                                    sColourCode = oDsConfig.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);

                                    sSection = "AvUI Colors";
                                    sKey = "BKCOLOR";
                                    sColourCode = oDsConfig.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);

                                    sSection = "PrintOptions";
                                    sKey = "Area";
                                    // Area is set to "0" in both print option sections no matter
                                    // what the configuration holds.
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "0", ref rsErr);

                                    sSection = "AvPrintOptions";
                                    sKey = "Area";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "0", ref rsErr);

                                    sFontStyle = oDsConfig.Tables[0].Rows[0]["WM_FONT_STYLE"].ToString().Trim();
                                    // Each comparison is exact and case-sensitive. The names match
                                    // the text that FontStyle values produce, such as "Bold,
                                    // Italic". Any other value, for example "bold" or "Underline",
                                    // keeps the 400/0 defaults.
                                    if (sFontStyle.Equals("Regular"))
                                    {
                                        sFontValueWeight = "400";
                                        sFontItalicsValue = "0";
                                    }
                                    else if (sFontStyle.Equals("Italic"))
                                    {
                                        sFontValueWeight = "400";
                                        sFontItalicsValue = "1";
                                    }

                                    else if (sFontStyle.Equals("Bold"))
                                    {
                                        sFontValueWeight = "700";
                                        sFontItalicsValue = "0";
                                    }
                                    else if (sFontStyle.Equals("Bold, Italic"))
                                    {
                                        sFontValueWeight = "700";
                                        sFontItalicsValue = "1";
                                    }

                                    sSection = "PrintWaterMark";
                                    sKey = "LogFont";
                                    sDefWatermarkFontSize = oDsConfig.Tables[0].Rows[0]["WM_FONT_SIZE"].ToString().Trim();
                                    // The size gets a leading minus, the weight goes in the fifth
                                    // field and the italic flag in the sixth, followed by fixed
                                    // values. Worked example: size "24" with style "Bold" gives
                                    // "-24,0,0,0,700,0,0,0,0,3,2,1,34".
                                    sDefWatermarkFontSize = "-" + sDefWatermarkFontSize + ",0,0,0," + sFontValueWeight + "," + sFontItalicsValue + ",0,0,0,3,2,1,34";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sDefWatermarkFontSize, ref rsErr);

                                    sSection = "AvPrintWaterMark";
                                    sKey = "LogFont";
                                    sDefWatermarkFontSize = oDsConfig.Tables[0].Rows[0]["WM_FONT_SIZE"].ToString().Trim();
                                    sDefWatermarkFontSize = "-" + sDefWatermarkFontSize + ",0,0,0," + sFontValueWeight + "," + sFontItalicsValue + ",0,0,0,3,2,1,34";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sDefWatermarkFontSize, ref rsErr);

                                    // TextColor is written only when the column is non-empty. A
                                    // non-numeric value makes Convert.ToInt32 throw, and the
                                    // general catch returns -1 with that message; keys written
                                    // earlier in this call stay in the file.
                                    if (!oDsConfig.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString().Equals(""))
                                    {
                                        sSection = "PrintWaterMark";
                                        sKey = "TextColor";

                                        iColourCode = Convert.ToInt32(oDsConfig.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString());
                                        // FromOle reads an OLE colour that keeps red in the lowest
                                        // byte. 255 gives "255,0,0", 32768 gives "0,128,0" and
                                        // 16711680 gives "0,0,255".
                                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                                        sColour = sRed + "," + sGreen + "," + sBlue;

                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColour, ref rsErr);


                                        sSection = "AvPrintWaterMark";
                                        sKey = "TextColor";
                                        iColourCode = Convert.ToInt32(oDsConfig.Tables[0].Rows[0]["WM_FONT_COLOUR"].ToString());
                                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                                        sColour = sRed + "," + sGreen + "," + sBlue;

                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColour, ref rsErr);
                                    }
                                }
                            }
                        } 
                    }


                    // This row access lies outside the guards above, so it needs GetData to have
                    // produced a table with at least one row. Otherwise the indexer throws and the
                    // general catch returns -1. A PEN_SET of "1" writes PrintSettings "0"; any
                    // other value writes "1".
                    if (oDsConfig.Tables[0].Rows[0]["PEN_SET"].ToString().Equals("1"))
                    {
                        sSection = "Disable";
                        sKey = "PrintSettings";
                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "0", ref rsErr);
                    }
                    else
                    {
                        sSection = "Disable";
                        sKey = "PrintSettings";
                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "1", ref rsErr);
                    }

                    // Only the result of the PrintSettings write is checked here. The iret values
                    // from the font, background, area and colour writes have already been
                    // overwritten without being examined.
                    if (iret != 1) goto Cleanup;

                    sSection = "Disable";
                    sKey = "Browse";
                    // The Browse disable flag is set to "1" on every successful pass, independent
                    // of configuration.
                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "1", ref rsErr);

                    if (iret != 1) goto Cleanup;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // The full exception text goes to the diagnostic output, while the caller receives
                // the M_4707 message. This is typically the case when avx.ini cannot be written
                // under the current account.
                oTools.PrintDiagResult(ex.ToString());
               
                rsErr = MsgManager.GetMessage("M_4707");
                goto Cleanup;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a bad colour number or missing SYS_CONFIG rows,
                // returns its message with -1.
                rsErr = ex.Message;
                goto Cleanup;
            }

            iRetVal = 1;
            Cleanup:
            return iRetVal;
        }

        /// <summary>
        /// Opens the AutoVue print form for the documents in the data set.
        /// </summary>
        /// <param name="voDs">Dataset containing list of documents</param>
        /// <param name="IsPrinterSelected">Whether a printer has already been selected</param>
        /// <param name="rsErr">the error if any returned out</param>
        /// <returns>value 1 if success</returns>
        public int Print_Documents(ref DataSet voDs, bool IsPrinterSelected, ref string rsErr)
        {
            int iRetVal = -1;

            // Same input rules as Print_Bulk: a null data set or one without tables gives M_6299
            // and -1, and an empty first table returns 1 without a form.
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
                iRetVal = 1;
                goto Cleanup;
            }
            else
            {
                try
                {
                    // This form constructor receives the data set by reference, a true flag and
                    // whether a printer was already chosen. Show is non-modal, so a result of 1
                    // only means the form opened.
                    frmAutoVuePrint oFrmAutoVuePrint = new frmAutoVuePrint(ref oTools, ref voDs, true, IsPrinterSelected);
                    oFrmAutoVuePrint.Show();
                }
                catch(Exception oEx)
                {
                    // No separate COM branch exists here. A COMException reports its plain message
                    // like any other exception.
                    rsErr = oEx.Message;
                    goto Cleanup;
                }
                iRetVal = 1;
            }
            Cleanup:
            return iRetVal;

        }

        /// <summary>
        ///  Sets Autoview configuration based on signets look and feel, with water marking.
        /// </summary>
        /// <param name="sWaterMark">The water mark gotten from the water mark screen</param>
        /// <param name="oDsWatermark">Gets the data set. for view details.</param>
        /// <param name="rsErr">Error returned out</param>
        public int SetAutoViewWaterMark(string sWaterMark, DataSet oDsWatermark, ref string rsErr)
        {
            // The tables read are: Tables[0] for the document row (INT_REV_NO, DOC_STATUS,
            // END_OF_LIFE, ORDER_NO, DOC_NO), Tables[1] for the watermark row (TEXT, FONT_NAME,
            // FONT_STYLE, FONT_SIZE, FONT_COLOR), and Tables[3], when present, for the document's
            // parts (PART_NO, REV_NO). iRetVal becomes 1 only when the try block runs to its end.
            int iRetVal = -1;
            int iret = -1;
            int iColourCode = 0;
            int iDocStatus = -1;

            string sEOLDate = string.Empty;
            string sCurrentDate = string.Empty;

            DateTime dtCurrent = new DateTime();
            DateTime dtEOL = new DateTime();

            string sPath = "";
            string sSection = "";
            string sKey = "";
            string sFontStyle = "Regular";

            string sFileName = "";
            string sFolderName = "";
            string sFilePath = "";

            string sColourCode = "";
            string sFontCleaned = "";

            // Unlike the other overload, a FONT_STYLE matching none of the four names leaves the
            // weight at "0" here.
            string sFontValueWeight = "0";
            string sFontItalicsValue = "0";

            string sDefWatermarkFontSize = "";

            string sRed = "128";
            string sGreen = "128";
            string sBlue = "128";
            string sColour = "128,128,128";

            // The en-US culture fixes the month-first order and the AM/PM marker used for
            // <<Current date>> and <Time>, whatever the machine's culture is.
            string sDateTime = DateTime.Now.ToString(CultureInfo.CreateSpecificCulture("en-US"));
            // The login name, as it is, is what replaces both <<Logged in user>>
            // and <Login Name> in the texts below.
            string sAuthorName = oTools.LoginName.ToString();
            // This is read before the try block, so a null data set throws straight to the caller.
            // An empty first table leaves the revision empty; the row-count check below handles it.
            string sRevNo = oDsWatermark.Tables[0].Rows.Count > 0 ? oDsWatermark.Tables[0].Rows[0]["INT_REV_NO"].ToString() : string.Empty;
            string sHeaderText = "";
            string sFooterText = "";
            string sStatusText = "";
            // These locals shadow the PartNo and PartRevNo fields. They stay empty until a header
            // or footer token needs a part, and one resolved pair is then reused for all later
            // tokens.
            string sPartNo = string.Empty;
            string sPartRevNo = string.Empty;
            
            string[] asSQLStatements = new string[2];
            DataSet oDsConfig = null;
            bool bIsObsoleteDate = false;

            // The wrapper is created outside the try block, so Cleanup can release it on every
            // path.
            iniOperations oOperation = new iniOperations();

            try
            {
                sFileName = "avx.ini";

                sFolderName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
                // Cutting at the last backslash gives the same result as the other methods:
                // "C:\Windows\system32" becomes "C:\Windows". This form does not depend on the
                // length of the last segment.
                sFilePath = sFolderName.Substring(0, sFolderName.LastIndexOf("\\"));

                sPath = sFilePath + "\\" + sFileName;

                if (File.Exists(sPath))
                {
                    File.SetAttributes(sPath, FileAttributes.Normal); 
                }
                if (oDsWatermark.Tables[0].Rows.Count>0)
                {
                    if (oDsWatermark.Tables[0].Rows[0]["DOC_STATUS"].ToString() != string.Empty)
                    {
                        // When DOC_STATUS is non-empty but not a number, TryParse sets iDocStatus
                        // to 0. An empty DOC_STATUS keeps -1.
                        int.TryParse(oDsWatermark.Tables[0].Rows[0]["DOC_STATUS"].ToString(), out iDocStatus);
                    }
                
                    if (oDsWatermark.Tables[0].Rows[0]["END_OF_LIFE"].ToString() != string.Empty)
                    {
                        sEOLDate = oDsWatermark.Tables[0].Rows[0]["END_OF_LIFE"].ToString();

                        try
                        {
                            // The GetDate result is ignored, and conversion errors are swallowed.
                            // If the current date fails to convert, both dates stay at DateTime's
                            // default and the document is not marked obsolete. If only the EOL
                            // date fails, dtEOL stays at the default, which is earlier than any
                            // real current date, so the document is marked obsolete.
                            oTools.GetDate(ref sCurrentDate, ref rsErr);
                            dtCurrent = Convert.ToDateTime(sCurrentDate);
                            dtEOL = Convert.ToDateTime(sEOLDate);
                        }
                        catch
                        {
                        }

                        // Only calendar dates are compared, so an end of life falling on the
                        // current day is not yet obsolete.
                        if (dtEOL.Date < dtCurrent.Date)
                        {
                            bIsObsoleteDate = true;
                        }
                    }
                    // An expired end-of-life date forces the obsolete status, whatever DOC_STATUS held.
                    if (bIsObsoleteDate == true || iDocStatus == (int)DocumentStatus.OBSOLETE)
                    {
                        iDocStatus = (int)DocumentStatus.OBSOLETE;
                    }

                    switch (iDocStatus)
                    {
                        case (int)DocumentStatus.WIP:
                            sStatusText = "DOCUMENT WORK IN PROGRESS";
                            break;
                        case (int)DocumentStatus.ISSUED:
                            sStatusText = "DOCUMENT ISSUED";
                            break;
                        case (int)DocumentStatus.RELEASED:
                            sStatusText = "RELEASED";
                            break;
                        case (int)DocumentStatus.OBSOLETE:
                            sStatusText = "DOCUMENT OBSOLETE";
                            break;
                        default:
                            break;
                    }
                }
                // This assumes a second table exists, and when it has a TEXT column, at least one
                // row. A missing table or row throws and is returned through the general catch. A
                // non-empty template replaces the sWaterMark argument; otherwise the caller's text
                // is used.
                if (oDsWatermark.Tables[1].Columns.Contains("TEXT"))
                {
                    if (oDsWatermark.Tables[1].Rows[0]["TEXT"].ToString().Length > 0)
                    {
                        string strTmp = oDsWatermark.Tables[1].Rows[0]["TEXT"].ToString();

                        // Worked example: the template "REV <<Revision number>> <<Project id>>"
                        // with INT_REV_NO "B" and an empty ORDER_NO becomes "REV B " (with a
                        // trailing space).
                        if (strTmp.Contains("<<Revision number>>"))
                            strTmp = strTmp.Replace("<<Revision number>>", sRevNo);

                        if (strTmp.Contains("<<Logged in user>>"))
                            strTmp = strTmp.Replace("<<Logged in user>>", sAuthorName);

                        if (strTmp.Contains("<<Current date>>"))
                            strTmp = strTmp.Replace("<<Current date>>", sDateTime);

                        // The project token takes ORDER_NO when that is non-empty; otherwise the
                        // token is removed.
                        if (strTmp.Contains("<<Project id>>") && oDsWatermark.Tables[0].Rows[0]["ORDER_NO"].ToString().Length > 0)
                            strTmp = strTmp.Replace("<<Project id>>", oDsWatermark.Tables[0].Rows[0]["ORDER_NO"].ToString());
                        else if (strTmp.Contains("<<Project id>>"))
                            strTmp = strTmp.Replace("<<Project id>>", "");

                        sWaterMark = strTmp;
                    }
                }

                // Set and write Autoview water mark

                sSection = "PrintWaterMark";
                sKey = "Text";
                // The resolved text goes to both watermark sections. A failed write of either ends
                // the method with -1.
                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sWaterMark, ref rsErr);
                if (iret != 1) goto Cleanup;

                //**End**

                sSection = "AvPrintWaterMark";
                sKey = "Text";
                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sWaterMark, ref rsErr);
                if (iret != 1) goto Cleanup;

                //**End**

                asSQLStatements[0] = "*, Select DEFAULT_VIEWER_BACKCOLOUR, WM_FONT_SIZE, WM_FONT_NAME, WM_FONT_STYLE, WM_FONT_COLOUR,PEN_SET,PRINT_PREVIEW_HEADER_ALIGNMENT,PRINT_PREVIEW_FOOTER_ALIGNMENT,PREVIEW_HEADER_FORMAT, PREVIEW_FOOTER_FORMAT, PREVIEW_ORIENTATION FROM SYS_CONFIG";
                // Compared with the other overload, this query also reads the header and footer
                // alignment, the formats and the orientation.
                iret = oTools.GetData(oTools.Native, asSQLStatements, ref oDsConfig, ref rsErr);
                if (iret != 1) goto Cleanup;

                if (iret == 1)
                {
                    if (oDsConfig != null)
                    {
                        if (oDsConfig.Tables.Count > 0)
                        {
                            if (oDsConfig.Tables[0].Rows.Count > 0)
                            {
                                sSection = "PrintWaterMark";
                                sKey = "Facename";
                                // The font name here comes from the watermark row rather than
                                // SYS_CONFIG. Without such a row or its FONT_NAME column,
                                // Facename is not written and keeps its earlier value in the file.
                                if (oDsWatermark != null && oDsWatermark.Tables.Count > 1 && oDsWatermark.Tables[1].Rows.Count > 0 && oDsWatermark.Tables[1].Columns.Contains("FONT_NAME"))
                                {
                                    sFontCleaned = oDsWatermark.Tables[1].Rows[0]["FONT_NAME"].ToString().Trim();
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sFontCleaned, ref rsErr);
                                }

                                sSection = "UI Colors";
                                // DEFAULT_VIEWER_BACKCOLOUR is copied to every BKCOLOR key
                                // exactly as in the other overload.
                                sColourCode = oDsConfig.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                                sKey = "BKCOLOR";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                sKey = "BKCOLORVECTOR";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                sKey = "BKCOLORMONORASTER";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                sKey = "BKCOLORCOLORRASTER";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                sKey = "BKCOLORDOCUMENT";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                sKey = "BKCOLORSPREADSHEET";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                sKey = "BKCOLORDATABASE";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                sKey = "BKCOLORARCHIVE";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);
                                
                                sSection = "AvPrintWaterMark";
                                if (oDsWatermark != null && oDsWatermark.Tables.Count > 1 && oDsWatermark.Tables[1].Rows.Count > 0 && oDsWatermark.Tables[1].Columns.Contains("FONT_NAME"))
                                {
                                    sKey = "Facename";
                                    sFontCleaned = oDsWatermark.Tables[1].Rows[0]["FONT_NAME"].ToString().Trim();
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sFontCleaned, ref rsErr);
                                }

                                // BKCOLOR is rewritten under UI Colors and then mirrored to AvUI
                                // Colors.
                                sSection = "UI Colors";
                                sKey = "BKCOLOR";
                                sColourCode = oDsConfig.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);

                                sSection = "AvUI Colors";
                                sKey = "BKCOLOR";
                                sColourCode = oDsConfig.Tables[0].Rows[0]["DEFAULT_VIEWER_BACKCOLOUR"].ToString().Trim();
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColourCode, ref rsErr);

                                sSection = "PrintOptions";
                                sKey = "Area";
                                // Area is "0" in both option sections regardless of configuration.
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "0", ref rsErr);

                                sSection = "AvPrintOptions";
                                sKey = "Area";
                                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "0", ref rsErr);

                                // Style, size and colour also come from the watermark row. When
                                // that row or those columns are missing, the LogFont and
                                // TextColor keys keep whatever the file already held.
                                if (oDsWatermark != null && oDsWatermark.Tables.Count > 1 && oDsWatermark.Tables[1].Rows.Count > 0
                                    && oDsWatermark.Tables[1].Columns.Contains("FONT_STYLE") && oDsWatermark.Tables[1].Columns.Contains("FONT_SIZE"))
                                {
                                    sFontStyle = oDsWatermark.Tables[1].Rows[0]["FONT_STYLE"].ToString().Trim();
                                    // Exact, case-sensitive matches only, as in the other
                                    // overload.
                                    if (sFontStyle.Equals("Regular"))
                                    {
                                        sFontValueWeight = "400";
                                        sFontItalicsValue = "0";
                                    }
                                    else if (sFontStyle.Equals("Italic"))
                                    {
                                        sFontValueWeight = "400";
                                        sFontItalicsValue = "1";
                                    }

                                    else if (sFontStyle.Equals("Bold"))
                                    {
                                        sFontValueWeight = "700";
                                        sFontItalicsValue = "0";
                                    }
                                    else if (sFontStyle.Equals("Bold, Italic"))
                                    {
                                        sFontValueWeight = "700";
                                        sFontItalicsValue = "1";
                                    }

                                    sSection = "PrintWaterMark";
                                    sKey = "LogFont";
                                    sDefWatermarkFontSize = oDsWatermark.Tables[1].Rows[0]["FONT_SIZE"].ToString().Trim();
                                    // Worked example: FONT_SIZE "36" with style "Italic" gives
                                    // "-36,0,0,0,400,1,0,0,0,3,2,1,34".
                                    sDefWatermarkFontSize = "-" + sDefWatermarkFontSize + ",0,0,0," + sFontValueWeight + "," + sFontItalicsValue + ",0,0,0,3,2,1,34";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sDefWatermarkFontSize, ref rsErr);

                                    sSection = "AvPrintWaterMark";
                                    sKey = "LogFont";
                                    sDefWatermarkFontSize = oDsWatermark.Tables[1].Rows[0]["FONT_SIZE"].ToString().Trim();
                                    sDefWatermarkFontSize = "-" + sDefWatermarkFontSize + ",0,0,0," + sFontValueWeight + "," + sFontItalicsValue + ",0,0,0,3,2,1,34";
                                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sDefWatermarkFontSize, ref rsErr);

                                    // FONT_COLOR must be an integer OLE colour. For example, 128
                                    // gives "128,0,0". Non-numeric text throws, and the general
                                    // catch returns -1.
                                    if (oDsWatermark.Tables[1].Columns.Contains("FONT_COLOR") && !oDsWatermark.Tables[1].Rows[0]["FONT_COLOR"].ToString().Equals(""))
                                    {
                                        sSection = "PrintWaterMark";
                                        sKey = "TextColor";

                                        iColourCode = Convert.ToInt32(oDsWatermark.Tables[1].Rows[0]["FONT_COLOR"].ToString());
                                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                                        sColour = sRed + "," + sGreen + "," + sBlue;

                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColour, ref rsErr);


                                        sSection = "AvPrintWaterMark";
                                        sKey = "TextColor";
                                        iColourCode = Convert.ToInt32(oDsWatermark.Tables[1].Rows[0]["FONT_COLOR"].ToString());
                                        sRed = ColorTranslator.FromOle(iColourCode).R.ToString();
                                        sGreen = ColorTranslator.FromOle(iColourCode).G.ToString();
                                        sBlue = ColorTranslator.FromOle(iColourCode).B.ToString();
                                        sColour = sRed + "," + sGreen + "," + sBlue;

                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sColour, ref rsErr);
                                    }
                                }
                                // The row indexer never returns null, and the comparison with
                                // string.Empty is by reference. A DBNull cell therefore still
                                // enters this block, and because DBNull.ToString() returns an
                                // empty string, the header format is empty.
                                if (oDsConfig.Tables[0].Rows[0]["PREVIEW_HEADER_FORMAT"] != null && oDsConfig.Tables[0].Rows[0]["PREVIEW_HEADER_FORMAT"] != (object)string.Empty)
                                {
                                    sHeaderText = oDsConfig.Tables[0].Rows[0]["PREVIEW_HEADER_FORMAT"].ToString();
                                    // Each token is replaced by a label plus a value. For example,
                                    // "<Document Number>" with DOC_NO "D-1" becomes "DOC NO.:
                                    // D-1".
                                    if (sHeaderText.Contains("<Document Number>"))
                                        sHeaderText = sHeaderText.Replace("<Document Number>", "DOC NO.: " + oDsWatermark.Tables[0].Rows[0]["DOC_NO"].ToString());

                                    // The part source depends on Tables[3]. Several rows need a
                                    // choice, a single row is used directly, and no parts table or
                                    // no rows removes the part tokens.
                                    if (oDsWatermark.Tables.Count > 3 && oDsWatermark.Tables[3].Rows.Count > 0)
                                    {
                                        if (oDsWatermark.Tables[3].Rows.Count > 1)
                                        {
                                            if (sHeaderText.Contains("<Part Number>"))
                                            {
                                                // The resolution order is: the locals if either is
                                                // already filled, then the PartNo/PartRevNo
                                                // properties if either is non-empty, and finally a
                                                // modal selection dialog.
                                                if (sPartNo == string.Empty && sPartRevNo == string.Empty)
                                                {
                                                    if (this.sPartNo != "" || this.sPartRevNo != "")
                                                    {
                                                        sPartNo = this.sPartNo;
                                                        sPartRevNo = this.sPartRevNo;
                                                    }
                                                    else
                                                    {
                                                        // prompt for required part
                                                        frmSelectHeaderPart fSelectPart = new frmSelectHeaderPart();
                                                        fSelectPart.Parts = oDsWatermark;
                                                        // ShowDialog blocks until the form closes. Whatever
                                                        // SelectedPartNo and SelectedPartRevisionNo then
                                                        // hold is substituted.
                                                        fSelectPart.ShowDialog();
                                                        sPartNo = fSelectPart.SelectedPartNo;
                                                        sPartRevNo = fSelectPart.SelectedPartRevisionNo;
                                                        fSelectPart.Dispose();
                                                    }
                                                }
                                                // Both locals are filled together, so the revision
                                                // token and the footer reuse this choice without
                                                // another prompt, unless both came back empty.
                                                sHeaderText = sHeaderText.Replace("<Part Number>", "PART NO.: " + sPartNo);
                                            }
                                            if (sHeaderText.Contains("<Part Revision Number>"))
                                            {
                                                if (sPartNo == string.Empty && sPartRevNo == string.Empty)
                                                {
                                                    if (this.sPartNo != "" || this.sPartRevNo != "")
                                                    {
                                                        sPartNo = this.sPartNo;
                                                        sPartRevNo = this.sPartRevNo;
                                                    }
                                                    else
                                                    {
                                                        // prompt for required part
                                                        frmSelectHeaderPart fSelectPart = new frmSelectHeaderPart();
                                                        fSelectPart.Parts = oDsWatermark;
                                                        fSelectPart.ShowDialog();
                                                        sPartNo = fSelectPart.SelectedPartNo;
                                                        sPartRevNo = fSelectPart.SelectedPartRevisionNo;
                                                        fSelectPart.Dispose();
                                                    }
                                                }
                                                sHeaderText = sHeaderText.Replace("<Part Revision Number>", "PART REV NO.: " + sPartRevNo);
                                            }
                                        }
                                        else
                                        {
                                            // With exactly one part row, its PART_NO and REV_NO
                                            // fill the tokens without any prompt.
                                            if (sHeaderText.Contains("<Part Number>"))
                                                sHeaderText = sHeaderText.Replace("<Part Number>", "PART NO.: " + oDsWatermark.Tables[3].Rows[0]["PART_NO"].ToString());
                                            if (sHeaderText.Contains("<Part Revision Number>"))
                                                sHeaderText = sHeaderText.Replace("<Part Revision Number>", "PART REV NO.: " + oDsWatermark.Tables[3].Rows[0]["REV_NO"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Without a parts table or part rows, the tokens are
                                        // removed, leaving any surrounding text in place.
                                        if (sHeaderText.Contains("<Part Number>"))
                                            sHeaderText = sHeaderText.Replace("<Part Number>", "");
                                        if (sHeaderText.Contains("<Part Revision Number>"))
                                            sHeaderText = sHeaderText.Replace("<Part Revision Number>", "");
                                    }

                                    if (sHeaderText.Contains("<Login Name>"))
                                        sHeaderText = sHeaderText.Replace("<Login Name>", sAuthorName);

                                    // <Time> receives the full en-US date and time text, not only
                                    // the time.
                                    if (sHeaderText.Contains("<Time>"))
                                        sHeaderText = sHeaderText.Replace("<Time>", sDateTime);

                                    if (sHeaderText.Contains("<Document Revision Number>"))
                                        sHeaderText = sHeaderText.Replace("<Document Revision Number>", "DOC REV NO.: " + sRevNo);

                                    // The page tokens become the viewer's %p and "%p of %n" codes.
                                    // These are distinct literals, so replacing one does not alter
                                    // the other.
                                    if (sHeaderText.Contains("<Page No (%p)>"))
                                        sHeaderText = sHeaderText.Replace("<Page No (%p)>", "%p");
                                    
                                    if (sHeaderText.Contains("<Page No (%p of %n)>"))
                                        sHeaderText = sHeaderText.Replace("<Page No (%p of %n)>", "%p of %n");
                                }
                                if (oDsConfig.Tables[0].Rows[0]["PREVIEW_FOOTER_FORMAT"] != null && oDsConfig.Tables[0].Rows[0]["PREVIEW_FOOTER_FORMAT"] != (object)string.Empty)
                                {
                                    // Footer tokens follow exactly the same rules as the header. A
                                    // part chosen for the header is reused here without prompting
                                    // again.
                                    sFooterText = oDsConfig.Tables[0].Rows[0]["PREVIEW_FOOTER_FORMAT"].ToString();
                                    if (sFooterText.Contains("<Document Number>"))
                                        sFooterText = sFooterText.Replace("<Document Number>", "DOC NO.: " + oDsWatermark.Tables[0].Rows[0]["DOC_NO"].ToString());

                                    if (oDsWatermark.Tables.Count > 3 && oDsWatermark.Tables[3].Rows.Count > 0)
                                    {
                                        if (oDsWatermark.Tables[3].Rows.Count > 1)
                                        {
                                            if (sFooterText.Contains("<Part Number>"))
                                            {
                                                if (sPartNo == string.Empty && sPartRevNo == string.Empty)
                                                {
                                                    if (this.sPartNo != "" || this.sPartRevNo != "")
                                                    {
                                                        sPartNo = this.sPartNo;
                                                        sPartRevNo = this.sPartRevNo;
                                                    }
                                                    else
                                                    {
                                                        // Show part selection form
                                                        frmSelectHeaderPart fSelectPart = new frmSelectHeaderPart();
                                                        fSelectPart.Parts = oDsWatermark; 
                                                        fSelectPart.ShowDialog();
                                                        sPartNo = fSelectPart.SelectedPartNo;
                                                        sPartRevNo = fSelectPart.SelectedPartRevisionNo;
                                                        fSelectPart.Dispose();
                                                    }
                                                }
                                                sFooterText = sFooterText.Replace("<Part Number>", "PART NO.: " + sPartNo);
                                            }
                                            if (sFooterText.Contains("<Part Revision Number>"))
                                            {
                                                if (sPartNo == string.Empty && sPartRevNo == string.Empty)
                                                {
                                                    if (this.sPartNo != "" || this.sPartRevNo != "")
                                                    {
                                                        sPartNo = this.sPartNo;
                                                        sPartRevNo = this.sPartRevNo;
                                                    }
                                                    else
                                                    {
                                                        // Show part selection form
                                                        frmSelectHeaderPart fSelectPart = new frmSelectHeaderPart();
                                                        fSelectPart.Parts = oDsWatermark;
                                                        fSelectPart.ShowDialog();
                                                        sPartNo = fSelectPart.SelectedPartNo;
                                                        sPartRevNo = fSelectPart.SelectedPartRevisionNo;
                                                        fSelectPart.Dispose();
                                                    }
                                                }
                                                sFooterText = sFooterText.Replace("<Part Revision Number>", "PART REV NO.: " + sPartRevNo);
                                            }
                                        }
                                        else
                                        {
                                            if (sFooterText.Contains("<Part Number>"))
                                                sFooterText = sFooterText.Replace("<Part Number>", "PART NO.: " + oDsWatermark.Tables[3].Rows[0]["PART_NO"].ToString());
                                            if (sFooterText.Contains("<Part Revision Number>"))
                                                sFooterText = sFooterText.Replace("<Part Revision Number>", "PART REV NO.: " + oDsWatermark.Tables[3].Rows[0]["REV_NO"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (sFooterText.Contains("<Part Number>"))
                                            sFooterText = sFooterText.Replace("<Part Number>", "");
                                        if (sFooterText.Contains("<Part Revision Number>"))
                                            sFooterText = sFooterText.Replace("<Part Revision Number>", "");
                                    }

                                    if (sFooterText.Contains("<Login Name>"))
                                        sFooterText = sFooterText.Replace("<Login Name>", sAuthorName);

                                    if (sFooterText.Contains("<Time>"))
                                        sFooterText = sFooterText.Replace("<Time>", sDateTime);

                                    if (sFooterText.Contains("<Document Revision Number>"))
                                        sFooterText = sFooterText.Replace("<Document Revision Number>", "DOC REV NO.: " + sRevNo);

                                    if (sFooterText.Contains("<Page No (%p)>"))
                                        sFooterText = sFooterText.Replace("<Page No (%p)>", "%p");

                                    if (sFooterText.Contains("<Page No (%p of %n)>"))
                                        sFooterText = sFooterText.Replace("<Page No (%p of %n)>", "%p of %n");
                                }

                                // The header text is written only inside this block. Alignment 0
                                // puts it in LeftHeader, 1 in CenterHeader and 2 in RightHeader,
                                // and the other two keys are blanked. An empty, non-numeric or
                                // other value writes no header keys at all.
                                if (oDsConfig.Tables[0].Rows[0]["PRINT_PREVIEW_HEADER_ALIGNMENT"] != null && oDsConfig.Tables[0].Rows[0]["PRINT_PREVIEW_HEADER_ALIGNMENT"].ToString() != string.Empty)
                                {
                                    int iHeaderType = 0;
                                    if (int.TryParse(oDsConfig.Tables[0].Rows[0]["PRINT_PREVIEW_HEADER_ALIGNMENT"].ToString(), out iHeaderType))
                                    {
                                        if (iHeaderType == 0)
                                        {
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "LeftHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sHeaderText, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "CenterHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "RightHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                        }
                                        else if (iHeaderType == 1)
                                        {
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "LeftHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "CenterHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sHeaderText, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "RightHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                        }
                                        else if (iHeaderType == 2)
                                        {
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "LeftHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "CenterHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "RightHeader";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sHeaderText, ref rsErr);
                                        }
                                    }
                                }

                                // The footer follows the same mapping: 0 puts it in LeftFooter, 1
                                // in CenterFooter and 2 in RightFooter. Unrecognised or
                                // unparseable values write no footer keys.
                                if (oDsConfig.Tables[0].Rows[0]["PRINT_PREVIEW_FOOTER_ALIGNMENT"] != null && oDsConfig.Tables[0].Rows[0]["PRINT_PREVIEW_FOOTER_ALIGNMENT"] != (object)string.Empty)
                                {
                                    int iFooterType = 0;
                                   
                                    if (int.TryParse(oDsConfig.Tables[0].Rows[0]["PRINT_PREVIEW_FOOTER_ALIGNMENT"].ToString(), out iFooterType))
                                    {
                                        if (iFooterType == 0)
                                        {
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "LeftFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sFooterText, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "CenterFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "RightFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                        }
                                        else if (iFooterType == 1)
                                        {
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "LeftFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "CenterFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sFooterText, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "RightFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                        }
                                        else if (iFooterType == 2)
                                        {
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "LeftFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "CenterFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, string.Empty, ref rsErr);
                                            sSection = "AvPrintHeadersFooters";
                                            sKey = "RightFooter";
                                            iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, sFooterText, ref rsErr);
                                        }
                                    }
                                }
                                if (oDsConfig.Tables[0].Rows[0]["PREVIEW_ORIENTATION"] != null && oDsConfig.Tables[0].Rows[0]["PREVIEW_ORIENTATION"].ToString() != string.Empty)
                                {
                                    // An exact "P" writes Orientation "1" in both option sections.
                                    // Any other non-empty value writes "2".
                                    if (oDsConfig.Tables[0].Rows[0]["PREVIEW_ORIENTATION"].ToString() == "P")
                                    {
                                        sSection = "PrintOptions";
                                        sKey = "Orientation";
                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "1", ref rsErr);

                                        sSection = "AvPrintOptions";
                                        sKey = "Orientation";
                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "1", ref rsErr);
                                    }
                                    else 
                                    {
                                        sSection = "PrintOptions";
                                        sKey = "Orientation";
                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "2", ref rsErr);

                                        sSection = "AvPrintOptions";
                                        sKey = "Orientation";
                                        iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "2", ref rsErr);
                                    }
                                }
                            }
                        }
                    }
                }
                // This access lies outside the guards. A failed GetData has already returned -1 with
                // its error; a query without rows throws here, and the general catch returns -1.
                // A PEN_SET of "1" writes PrintSettings "0"; anything else writes "1".
                if (oDsConfig.Tables[0].Rows[0]["PEN_SET"].ToString().Equals("1"))
                {
                    sSection = "Disable";
                    sKey = "PrintSettings";
                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "0", ref rsErr);
                }
                else
                {
                    sSection = "Disable";
                    sKey = "PrintSettings";
                    iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "1", ref rsErr);
                }

                // Only the PrintSettings result is checked. The intermediate iret values from the
                // font, colour, header, footer and orientation writes are not examined.
                if (iret != 1) goto Cleanup;

                sSection = "Disable";
                sKey = "Browse";
                // Browse is always disabled on a successful pass.
                iret = oOperation.WritePrivateProfileString(sPath, sSection, sKey, "1", ref rsErr);

                if (iret != 1) goto Cleanup;
            }
            catch (UnauthorizedAccessException ex)
            {
                // The full exception goes to the diagnostic output, while the caller receives the
                // M_4707 message.
                oTools.PrintDiagResult(ex.ToString());
                rsErr = MsgManager.GetMessage("M_4707");
                goto Cleanup;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                goto Cleanup;
            }

            // This line is reached only when every checked write succeeded and nothing threw. All
            // failure paths jump to Cleanup with iRetVal still -1.
            iRetVal = 1;
            Cleanup:

            sPath = null;
            sSection = null;
            sKey = null;
            sFontStyle = null;
            sFileName = null;
            sFolderName = null;
            sFilePath = null;

            sColourCode = null;
            sFontCleaned = null;

            sFontValueWeight = null;
            sFontItalicsValue = null;

            sDefWatermarkFontSize = null;

            sRed = null;
            sGreen = null;
            sBlue = null;
            sColour = null;

            sDateTime = null;
            sAuthorName = null;

            sRevNo = null;
            sStatusText = null;
            sHeaderText = null;
            
            asSQLStatements = null;

            oOperation = null;

            return iRetVal;
        }

    }
}
