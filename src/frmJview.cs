/*
 * Hosts an embedded WebBrowser that loads generated HTML pages carrying the JVue applet, so that
 * documents, linked files, markups, two-file comparisons and print jobs can be opened against a
 * chosen viewer server. Most entry points follow the same path. Each file row is first checked
 * against that server, and a forced replication request goes through RaiseReplicationRequest when
 * it is missing. The shared tools object then supplies the cached file path and applet user name,
 * the server's servlet and codebase are read from CONFIG_JVUE, and one HTML builder either writes
 * the page into wbViewer and shows the form or returns the page through a ref string. The four
 * builders that show server files record the applet user name in sCacheclear, and the closing
 * handler clears the viewer cache for it unless CreateMarkup has set bIsmarkupCreate. Printing
 * opens one modal page per printable row, and that page's script navigates to a marker text that
 * wbViewer_Navigated detects in order to close the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;


namespace AutoVue
{
    /// <summary>
    /// Form hosting the JVue viewer applet to view, mark up, compare and print documents.
    /// </summary>

    public class frmJview
        : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared helper through which every data, replication, view, cache and logging call in
        /// this form goes; the constructors set it and nothing else assigns it, so it must be
        /// non-null before any entry point or event handler runs.
        /// </summary>
        private Shared.Tools oTools;
        /// <summary>
        /// Reused by the closing handler to hold the about:blank address it navigates to before
        /// clearing the cache.
        /// </summary>
        private System.Uri uUrl;
        private System.Windows.Forms.WebBrowser wbViewer;
        /// <summary>
        /// Applet user names whose viewer cache is cleared when the form closes. The server-file
        /// page builders replace it with a one-element array holding the user name they wrote into
        /// the page. It stays null until one of them runs, and then the closing handler has nothing
        /// to clear.
        /// </summary>
        private string[] sCacheclear = null;
        /// <summary>
        /// Set to true by CreateMarkup just before its markup dialog opens; while it is true the
        /// closing handler skips the whole cache-clearing block, so the cache entry for the markup
        /// session stays in place.
        /// </summary>
        private bool bIsmarkupCreate = false;
        /// <summary>
        /// Viewer server ID recorded by CreateMarkup next to bIsmarkupCreate; -1 means this
        /// instance has not opened a markup-creation session.
        /// </summary>
        int iJviewServer = -1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the designer controls before storing the tools object, so wbViewer exists before
        /// any entry point assigns its DocumentText; the field receives the same reference the
        /// caller passed.
        /// </summary>
        public frmJview(ref Shared.Tools OTools)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            try
            {
                oTools = OTools;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Behaves like the first constructor: the controls come first, then the tools reference is
        /// kept in oTools.
        /// </summary>
        public frmJview(string sUrl, ref Shared.Tools OTools)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            try
            {
                oTools = OTools;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same setup without ref or the try block; the constructor does not check the tools
        /// object, so a null reference only fails later, at the first member that reads oTools.
        /// </summary>
        public frmJview(string sUrl, bool biscompare, Shared.Tools OTools)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            oTools = OTools;
        }

        private void wbViewer_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Registers this form with a CWEIManager built on the shared tools, passing the DLL name,
        /// the form name and the form itself as the sender object. The if body is empty, so the
        /// result code changes nothing, and any exception is swallowed, which means a failure here
        /// never stops the form from loading.
        /// </summary>
        private void frmJview_Load(object sender, System.EventArgs e)
        {
            try
            {
                Shared.CWEIManager oCWEI = new Shared.CWEIManager(ref oTools);
                object oSender = this;
                string srErr = string.Empty;
                if (oCWEI.Initialise("AutoVue.dll", "frmJview", ref oSender, ref srErr) == 1)
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs each time the form closes, including the close that the print page triggers through
        /// wbViewer_Navigated and the ends of the modal markup, compare and print dialogs. It
        /// blanks the browser first and then clears the cache for the recorded user name unless a
        /// markup was created.
        /// </summary>
        private void frmJview_FormClosing(object sender, FormClosingEventArgs e)
        {
            string sStatus = string.Empty;
            int iresult = -1;
            try
            {
                //--------------------------------------------------------------------
                // Navigate to a blank page to unload the pages that are active
                //--------------------------------------------------------------------
                uUrl = new System.Uri("about:blank");
                // uUrl is set just above; the blank navigation is issued before the cache loop,
                // and any exception raised anywhere below lands in the empty catch at the end, so
                // closing goes ahead even when clearing fails.
                wbViewer.Navigate(uUrl);
                //--------------------------------------------------------------------
                //-- Clear the cache only if the file is not optimized for web from preview.
                //--------------------------------------------------------------------
                if (!bIsmarkupCreate)
                {
                    // Null when no server-file page has been built on this instance, for example
                    // when only the client-file ViewHtml was used; in that case nothing is
                    // cleared.
                    if (sCacheclear != null && sCacheclear.Length > 0)
                    {
                        for (int i = 0; i < sCacheclear.Length; i++)
                        {
                            // An empty first name skips the cache call; every array this form
                            // builds holds exactly one entry, so this is the same name the loop is
                            // about to clear.
                            if (sCacheclear[0].Length != 0)
                            {
                                // Compares the tools object's current ServerID with the main
                                // server, not the viewer server the page was built for. On the
                                // main server the cache call omits its location argument by
                                // passing Type.Missing.
                                if (oTools.ServerID == oTools.MainServerID)
                                {
                                    iresult = oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID,
                                        oTools.LoginName, false, System.Type.Missing, ref sStatus);
                                }
                                else
                                {
                                    string sServerName = string.Empty;
                                    string sServerJviewPath = string.Empty;
                                    string sServerJviewDll = string.Empty;
                                    string sServerCachePath = string.Empty;
                                    // Fills, in argument order, the server name, viewer path,
                                    // cache path and viewer DLL for the logged-on server; the name
                                    // goes into the message text, and the two paths decide where
                                    // the cache call is sent.
                                    oTools.GetLogOnServerDetails(ref sServerName, ref sServerJviewPath, ref sServerCachePath, ref sServerJviewDll);
                                    string sMsg = "Specified file needs to be saved in a satellite server [" + sServerName + "]" +
                                                   " and this server is not yet configured or not responding at this moment,"
                                                   + " Please contact your administrator";
                                    // A viewer path that is not a valid URL throws the satellite
                                    // message, but the outer catch swallows it, so the form still
                                    // closes with the cache left as it was.
                                    if (!Shared.CustomRegularExpressions.IsValidURL(sServerJviewPath))
                                        throw new Exception(sMsg);
                                    // With a valid cache URL the cache location is tried first,
                                    // and the viewer path only if that call returns below 1; only
                                    // when both calls fail is the returned status thrown. Without
                                    // a cache URL only the viewer path is tried. Example: the
                                    // cache call returns 0 and the viewer call returns 1, so the
                                    // name counts as cleared and no exception is raised.
                                    if (!sServerCachePath.Equals(string.Empty) && Shared.CustomRegularExpressions.IsValidURL(sServerCachePath))
                                    {
                                        //--------------------------------------------------------------------
                                        //--First check in the Web server
                                        //--------------------------------------------------------------------
                                        if (oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID, oTools.LoginName, false, sServerCachePath, ref sStatus) < 1)
                                        {
                                            //--------------------------Now check in the jvue server--------------------
                                            if (oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID,
                                                oTools.LoginName, false, sServerJviewPath, ref sStatus) < 1)
                                            {
                                                iresult = -1;
                                                throw new Exception(sStatus);
                                            }
                                            //--------------------------------------------------------------------
                                        }
                                        //--------------------------------------------------------------------
                                    }
                                    else
                                    {
                                        if (oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID, oTools.LoginName,
                                            false, sServerJviewPath, ref sStatus) < 1)
                                        {
                                            // This text adds the returned status after two blank
                                            // lines, but like every exception in this handler it
                                            // ends in the silent catch and is not shown.
                                            throw new Exception("Specified file belongs to a satellite server " +
                                       " and this server is not yet configured or not responding at this moment,"
                                       + " Please contact your administrator." + Environment.NewLine + Environment.NewLine +
                                       "SYSTEM ERROR: " + sStatus);
                                        }
                                    }
                                }
                                //--------------------------------------------------------------------
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens one document revision and version in the viewer. It replicates any file rows
        /// missing from the chosen server, asks the tools object for the cached path and applet
        /// user name there, reads that server's viewer settings and lets ViewHtml show the form
        /// non-modally. It returns 1 once the page is written; on failure it shows the message,
        /// logs it and returns -1 with rsErr set.
        /// </summary>
        public int ViewDocuments(int viDocID, int viRevNo, int viVerNo, int viJviewServerID, DataSet voDsDocDetails,
            ref string rsErr)
        {
            int iresult = -1;
            // Receives a folder DataSet from the tools call by ref; nothing below reads it, and
            // finally drops the reference.
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sServerCachePath = string.Empty;
            // GetData takes an array of query texts; this one-element array carries the single
            // settings query built further down.
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();
            try
            {
                //----------------------------------------------------------------------------
                // Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    // Reused for every row. When FILE_ID is not a number, TryParse sets it to 0,
                    // so the filter looks for FILE_ID = 0 and RaiseReplicationRequest then skips
                    // its copy check for that zero ID.
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        // A row counts as already on the viewer server when some row for the same
                        // file pairs this server with STATUS 2. Example: FILE_ID 17 and server 3
                        // give the filter "FILE_ID = 17 AND SERVER_ID = 3 AND STATUS = 2", and any
                        // match skips replication for that row.
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // The third argument forces the request regardless of replication
                            // policy; a negative result aborts the whole view with the reason
                            // already placed in rsErr by RaiseReplicationRequest.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);

                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            // Marking the row in place makes any later row with the same FILE_ID
                            // match the filter, so within one call each file is requested once;
                            // these edits change the DataSet the caller passed in.
                            drFile["SERVER_ID"] = viJviewServerID;
                            drFile["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                        }
                    }
                }
                else
                {
                    // A null detail set, one with no tables or one with an empty first table stops
                    // here before any server is contacted.
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // On the main server the URL argument is passed as Type.Missing. sUserName
                    // starts as the login name and, like sServerCachePath, may be replaced by ref;
                    // both go into the page, and a result below 1 aborts.
                    iresult = oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, oTools.MainServerID, ref sUserName,
                                    ref sServerCachePath, System.Type.Missing, ref oDsFolders, ref sJviewServerName, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;

                    // Of the four outputs only the IP and URL are read: the IP goes into the
                    // message and the URL is both validated and passed to the view call.
                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // A satellite without a valid viewer URL counts as unconfigured, and the
                    // method stops before any view request is sent.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);

                    if (oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, viJviewServerID, ref sUserName,
                                    ref sServerCachePath, sJviewServerURL, ref oDsFolders, ref sJviewServerName, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sCodeBasePath = string.Empty;
                string sJvueServer = string.Empty;
                // Reads the servlet and codebase for the chosen server from CONFIG_JVUE; the query
                // text is handed to GetData exactly as built, and only a return of exactly 1
                // counts as success.
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                // Only the first row is read; a missing row or a null servlet fails with the fixed
                // message, while a null codebase is accepted and becomes an empty string through
                // ToString.
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // ViewHtml handles its own exceptions with a message box, so a failure there
                    // still lets this method go on to return 1.
                    ViewHtml(sUserName, sCodeBasePath, sJvueServer, sServerCachePath, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }

                iresult = 1;
                return iresult;
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    // The log call sits in its own try so that a logging failure cannot replace
                    // the original error or skip the return of -1.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }
                return iresult;
            }
            finally
            {
                // The finally block only drops local references; the return value and rsErr are
                // already fixed by then.
                oDsdata = null;
                sSql = null;
                oDsFolders = null;
            }

        }

        /// <summary>
        /// Follows the same replication, view request and settings steps as ViewDocuments, but
        /// reads only the servlet column and returns the finished page through sHtmlScript instead
        /// of showing this form. No message box is shown on failure: the caller receives -1 with
        /// rsErr, and sHtmlScript keeps its old value because PreviewViewHtml is never reached.
        /// </summary>
        public int PreviewViewDocuments(int viDocID, int viRevNo, int viVerNo, int viJviewServerID, DataSet voDsDocDetails,
          ref string sHtmlScript, ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sServerCachePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();

            try
            {
                //----------------------------------------------------------------------------
                //-- Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // Same parsing as in ViewDocuments: a non-numeric FILE_ID becomes 0 for
                        // both the filter and the replication request.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        // The filter is built from the current row's file ID, this method's server
                        // ID and STATUS 2, and it searches the whole first table, not just this
                        // row.
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // Forced replication as in ViewDocuments; a negative result ends the
                            // preview, and the catch passes that reason back in rsErr.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);

                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            drFile["SERVER_ID"] = viJviewServerID;
                            // After a successful request the row is stamped with this server and
                            // STATUS 2, so a later row for the same file finds a match and is not
                            // requested again.
                            drFile["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                        }
                    }
                }
                else
                {
                    // Reached when there are no detail rows; the catch turns this message into
                    // rsErr and returns -1.
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // The main-server branch passes Type.Missing where a satellite passes its
                    // viewer URL; the cache path and user name returned here end up in the preview
                    // page.
                    iresult = oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, oTools.MainServerID, ref sUserName,
                                    ref sServerCachePath, System.Type.Missing, ref oDsFolders, ref sJviewServerName, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // Without a valid viewer URL for the satellite, the preview stops with the
                    // satellite message in rsErr.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);

                    if (oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, viJviewServerID, ref sUserName,
                                    ref sServerCachePath, sJviewServerURL, ref oDsFolders, ref sJviewServerName, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                // Only VUESERVLET_DLL is read here, because PreviewViewHtml derives the codebase
                // from the servlet address itself.
                sSql[0] = "*, SELECT  VUESERVLET_DLL  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    // When PreviewViewHtml rejects the servlet value it leaves sHtmlScript empty,
                    // and this method still returns 1.
                    PreviewViewHtml(sUserName, sJvueServer, sServerCachePath, ref sHtmlScript, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }

                iresult = 1;
                return iresult;
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                try
                {
                    // The error is logged but not shown; the caller decides how to present rsErr.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }
                return iresult;
            }
            finally
            {
                oDsdata = null;
                sSql = null;
                oDsFolders = null;
            }

        }
        #region PreviewHtml
        /// <summary>
        /// Builds the applet page as a string only; it does not touch wbViewer or sCacheclear and
        /// never shows the form. The value passed in as sCodebase is the servlet address from
        /// CONFIG_JVUE: it is used whole as JVUESERVER, and its part before the last slash becomes
        /// CODEBASE.
        /// </summary>
        private void PreviewViewHtml(string sUserNameAplet, string sCodebase, string sServerCachePath,
                                    ref string sHtmlScript, ref string serr)
        {
            //----------------------------------------------
            sHtmlScript = string.Empty;
            string sScript = string.Empty;
            //---------------------------------------------
            try
            {
                // A value without any '/' cannot be cut at a slash, so the user sees the message
                // looked up by key, sHtmlScript stays empty and serr is left unchanged.
                if (sCodebase.Contains("/") == false)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2228"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                //---------------------------------------------
                sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"PREVUE.gui\" >";

                sHtmlScript = "gngh";
                sHtmlScript = "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\nfunction myFunction()    \r\n{    \r\n}  \r\n</script>    \r\n</head>    \r\n<bodyonload=\"window.focus();\">    \r\n<form id=\"form1\" runat=\"server\" >    \r\n<APPLET   \r\nNAME=\"JVue\"    \r\nCODE=\"com.cimmetry.jvue.JVue.class\"   \r\n" +
                "CODEBASE=\"" + sCodebase.Substring(0, sCodebase.LastIndexOf("/")) + "\"   \r\nARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\nHSPACE=\"0\" VSPACE=\"0\"   \r\n" +
                "WIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" + sUserNameAplet + "\">   " +
                "\r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n" +
                "<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    " +
                "\r\n<param name=\"failure_url\" value=\"failure.html\">   \r\n<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                sScript + "  \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sCodebase + "\">   " +
                "\r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n<p><h3><b>You have no Java plug-in installed</b></h3></p>  <PARAM NAME=\"FILENAME\" VALUE=\"server://" + sServerCachePath + "\">  \r\n" +
                "</APPLET>   \r\n<APPLET    </form>    </body>    </html>";
            }
            catch
            (Exception e)
            {
                // Errors are shown here and not passed back, so serr and sHtmlScript report
                // nothing about them to the caller.
                System.Windows.Forms.MessageBox.Show(e.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion
        #region PreView_Associated
        /// <summary>
        /// Preview counterpart of View_Associated. It replicates, asks the tools object for the
        /// linked file's path on the chosen server, and returns the page through sHtmlScript using
        /// only the servlet column. It has no return value, so callers learn of a failure only
        /// through rsErr and the message box shown in the catch.
        /// </summary>
        public void PreView_Associated(int iAssociatedID, int viJviewServerID, DataSet voDsDocDetails,
            ref string sHtmlScript, ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sJviewServerIP = string.Empty;
            string sFilePath = string.Empty;
            string stemp = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();

            try
            {
                //----------------------------------------------------------------------------
                //-- Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // A non-numeric FILE_ID parses to 0 and is used as 0 in both the filter
                        // and the request.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        // Same presence filter as in ViewDocuments: file ID, this server, STATUS
                        // 2.
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // A negative replication result ends the preview before the tools
                            // object is asked for the linked file.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                {
                    // No detail rows means nothing to replicate or show; the message reaches both
                    // rsErr and the message box.
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // For a linked file the tools call returns the file to open in sFilePath,
                    // which later becomes the FILENAME target; a result below 1 aborts.
                    iresult = oTools.View_Associated(iAssociatedID, oTools.LoginName, oTools.MainServerID,
                               ref sUserName, ref sFilePath, System.Type.Missing,
                              ref stemp, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string stemp2 = string.Empty;
                    string stemp3 = string.Empty;

                    // Here the viewer URL output is received into sJviewServerName, which is then
                    // validated and passed on as the satellite address.
                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerName, ref stemp2, ref stemp3);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // An invalid satellite URL stops the preview with the satellite message, which
                    // is shown, logged and placed in rsErr.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerName))
                        throw new Exception(sMsg);
                    if (oTools.View_Associated(iAssociatedID, oTools.LoginName, viJviewServerID, ref sUserName,
                          ref sFilePath, sJviewServerName, ref stemp, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                // Only the servlet column is read, since PreviewViewHtml builds the codebase from
                // it.
                sSql[0] = "*, SELECT  VUESERVLET_DLL  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    PreviewViewHtml(sUserName, sJvueServer, sFilePath, ref sHtmlScript, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }

            }
            finally
            {
                oDsdata = null;
            }
        }
        #endregion



        /// <summary>
        /// Opens a document in markup creation mode on the chosen server and, when it succeeds,
        /// returns the cached file path through sJviewMainFile and the applet user name through
        /// smarkupserver. MarkupHtml shows the form modally, so these outputs are set only after
        /// the user closes the viewer. bIsmarkupCreate is set before the dialog opens, which keeps
        /// the closing handler from clearing the cache.
        /// </summary>
        public int CreateMarkup(int viDocID, int viRevNo, int viVerNo, int viJviewServerID, DataSet voDsDocDetails,
            ref string smarkupserver, ref string sJviewMainFile, ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sServerCachePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();

            try
            {
                //----------------------------------------------------------------------------
                //-- Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // As in the other entry points, a non-numeric FILE_ID becomes 0 for the
                        // filter and the request.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // Forced replication; a negative result aborts before any markup
                            // request, and the catch shows and logs it.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }

                        }
                    }
                }
                else
                {
                    // An empty detail set ends the call with -1 and this message in rsErr.
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // Uses the markup variant of the tools call; its inputs and ref outputs line
                    // up with the view call in ViewDocuments, and a result below 1 aborts.
                    iresult = oTools.CreateMarkup(viDocID, viRevNo, viVerNo, oTools.LoginName, oTools.MainServerID,
                             ref sUserName, ref sServerCachePath, System.Type.Missing, ref oDsFolders, ref sJviewServerName, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // A satellite without a valid viewer URL cannot take the markup request, so
                    // the method stops with the satellite message.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);

                    if (oTools.CreateMarkup(viDocID, viRevNo, viVerNo, oTools.LoginName, viJviewServerID, ref sUserName,
                        ref sServerCachePath, sJviewServerURL, ref oDsFolders, ref sJviewServerName, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sCodeBasePath = string.Empty;

                string sJvueServer = string.Empty;
                // Reads both servlet and codebase, because MarkupHtml uses the codebase whole for
                // CODEBASE.
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    // Must be set before MarkupHtml opens the dialog, because the closing handler
                    // reads it while the dialog is ending; once set it stays true for this
                    // instance.
                    bIsmarkupCreate = true;
                    // Records which server this markup session used; it is set at the same point
                    // as the markup flag.
                    iJviewServer = viJviewServerID;
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // false selects creation mode, so the page script switches markup mode on
                    // instead of opening existing markups; this call blocks until the dialog
                    // closes.
                    MarkupHtml(sUserName, sCodeBasePath, sJvueServer, sServerCachePath, false, ref rsErr);
                    // Reached after the dialog has closed; the caller receives the same path and
                    // user name that were written into the page.
                    sJviewMainFile = sServerCachePath;
                    smarkupserver = sUserName;
                    iresult = 1;
                    return iresult;
                }
                // Reached only when the settings row is missing or its servlet is null; the catch
                // turns it into -1 with a message.
                throw new Exception("Failed to get viewer details.");

            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }
                return iresult;
            }
            finally
            {
                oDsdata = null;
            }

        }
        /// <summary>
        /// Opens a document with existing markups, chosen by the markup ID array, and shows them
        /// modally through MarkupHtml in view mode, where the page script calls openMarkup with
        /// "*". Failures are shown, logged and returned through rsErr, as there is no return value.
        /// </summary>
        public void ViewMarkups(int viDocID, int viRevNo, int[] viMarkupID, int viJviewServerID, DataSet voDsDocDetails,
            ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sServerCachePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();

            try
            {
                //----------------------------------------------------------------------------
                // Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // Non-numeric file IDs parse to 0, as in the other entry points.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // A negative replication result stops the markup view with the reason
                            // in rsErr.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }

                        }
                    }
                }
                else
                {
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // The markup ID array is passed to the tools call without any check here; the
                    // returned cache path and user name feed the page.
                    iresult = oTools.ViewMarkups(viDocID, viRevNo, viMarkupID, oTools.LoginName, oTools.MainServerID,
                             ref sUserName, ref sServerCachePath, System.Type.Missing, ref oDsFolders, ref sJviewServerName, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // An unconfigured satellite stops the call with the satellite message before
                    // any markup request.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);

                    if (oTools.ViewMarkups(viDocID, viRevNo, viMarkupID, oTools.LoginName, viJviewServerID, ref sUserName,
                        ref sServerCachePath, sJviewServerURL, ref oDsFolders, ref sJviewServerName, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                string sCodeBasePath = string.Empty;
                // Servlet and codebase are both needed, since MarkupHtml writes the codebase
                // whole.
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // true selects view mode, so the page opens the stored markups instead of
                    // starting a new one; the call blocks until the dialog closes.
                    MarkupHtml(sUserName, sCodeBasePath, sJvueServer, sServerCachePath, true, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }

            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }

            }
            finally
            {
                oDsdata = null;
            }
        }

        /// <summary>
        /// Variant that takes a version number, iAssoVerNo, and a single markup ID, both passed to
        /// the tools call; replication, settings lookup and the modal view-mode page are the same
        /// as in the array overload.
        /// </summary>
        public void ViewMarkups(int viDocID, int viRevNo, int iAssoVerNo, int viMarkupID, int viJviewServerID, DataSet voDsDocDetails,
          ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sServerCachePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();
            try
            {
                //----------------------------------------------------------------------------
                // Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // A non-numeric FILE_ID becomes 0 for the filter and for the replication
                        // request.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // Forced replication with the same abort rule: any negative result
                            // ends the call.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }

                        }
                    }
                }
                else
                {
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // The version number and the single markup ID go to the tools call in this
                    // order; a result below 1 aborts.
                    iresult = oTools.ViewMarkups(viDocID, viRevNo, iAssoVerNo, viMarkupID, oTools.LoginName, oTools.MainServerID,
                             ref sUserName, ref sServerCachePath, System.Type.Missing, ref oDsFolders, ref sJviewServerName, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // A satellite must have a valid viewer URL before the markup request is sent.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);

                    if (oTools.ViewMarkups(viDocID, viRevNo, iAssoVerNo, viMarkupID, oTools.LoginName, viJviewServerID, ref sUserName,
                        ref sServerCachePath, sJviewServerURL, ref oDsFolders, ref sJviewServerName, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                string sCodeBasePath = string.Empty;
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    // Also opened in view mode, so when this dialog closes the cache for the user
                    // name is cleared, unless an earlier CreateMarkup on this instance has already
                    // set bIsmarkupCreate.
                    MarkupHtml(sUserName, sCodeBasePath, sJvueServer, sServerCachePath, true, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }

            }
            finally
            {
                oDsdata = null;
            }
        }

        /// <summary>
        /// Shows a linked file non-modally. It replicates, asks the tools object for the file path
        /// and applet user name, reads servlet and codebase, and then calls ViewHtml, which records
        /// the user name for cache clearing on close. Failures are shown, logged and returned
        /// through rsErr.
        /// </summary>
        public void View_Associated(int iAssociatedID, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sFilePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();
            try
            {
                //----------------------------------------------------------------------------
                // Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // Non-numeric file IDs become 0, as elsewhere.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // A negative replication result stops the call before the linked file
                            // is requested.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }

                        }
                    }
                }
                else
                {
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    string sTemp = string.Empty;
                    // On the main server the URL argument is Type.Missing; sFilePath, not a cache
                    // path, carries the file the page will open.
                    iresult = oTools.View_Associated(iAssociatedID, oTools.LoginName, oTools.MainServerID,
                               ref sUserName, ref sFilePath, System.Type.Missing,
                              ref sTemp, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;
                    string sTemp = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // A satellite without a valid viewer URL stops here with the satellite
                    // message.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);
                    if (oTools.View_Associated(iAssociatedID, oTools.LoginName, viJviewServerID, ref sUserName,
                          ref sFilePath, sJviewServerURL, ref sTemp, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                string sCodeBasePath = string.Empty;
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    ViewHtml(sUserName, sCodeBasePath, sJvueServer, sFilePath, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }

            }
            finally
            {
                oDsdata = null;
            }
        }

        /// <summary>
        /// Same as the other View_Associated overload, except that iAssoVerNo is passed to the
        /// tools call to choose the version of the linked file.
        /// </summary>
        public void View_Associated(int iAssociatedID, int iAssoVerNo, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sFilePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();
            try
            {
                //----------------------------------------------------------------------------
                // Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // A non-numeric FILE_ID becomes 0, as in the other entry points.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // Forced replication; a negative result ends the call with the reason
                            // in rsErr.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }

                        }
                    }
                }
                else
                {
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    string sTemp = string.Empty;
                    // The version number sits between the linked-file ID and the login name in
                    // this call; a result below 1 aborts.
                    iresult = oTools.View_Associated(iAssociatedID, iAssoVerNo, oTools.LoginName, oTools.MainServerID,
                               ref sUserName, ref sFilePath, System.Type.Missing,
                              ref sTemp, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;
                    string sTemp = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // An invalid satellite URL stops the call before the linked file is requested.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);
                    if (oTools.View_Associated(iAssociatedID, iAssoVerNo, oTools.LoginName, viJviewServerID, ref sUserName,
                         ref sFilePath, sJviewServerURL, ref sTemp, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                string sCodeBasePath = string.Empty;
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // Shown non-modally through ViewHtml, which also records the user name for the
                    // closing handler.
                    ViewHtml(sUserName, sCodeBasePath, sJvueServer, sFilePath, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }

            }
            finally
            {
                oDsdata = null;
            }
        }
        /// <summary>
        /// Opens two documents for comparison. The tools call takes the comparison details and
        /// returns an array of cached paths, and CompareHtml loads index 0 as the main file and
        /// index 1 as the compare file in a modal dialog. The detail set passed in is still used
        /// for the replication check, as in the view methods.
        /// </summary>
        public void CompareDocument(DataSet oDsCompareDocDetails, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServer = string.Empty;
            // Stays null until the compare call fills it by ref; CompareHtml needs at least two
            // entries in it.
            string[] sJviewServerName = null;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();
            try
            {
                //----------------------------------------------------------------------------
                //-- Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // Non-numeric file IDs parse to 0, as in the other entry points.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // Each missing file gets a forced replication request; a negative
                            // result ends the comparison before the tools call.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }

                        }
                    }
                }
                else
                {
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // The comparison details go to the tools call unchanged, and the array of
                    // paths comes back in sJviewServerName; a result below 1 aborts.
                    iresult = oTools.CompareDocument(oDsCompareDocDetails, oTools.LoginName, oTools.MainServerID, ref sUserName,
                        ref sJviewServerName, System.Type.Missing, ref oDsFolders, ref sJviewServer, ref rsErr);
                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // A satellite without a valid viewer URL cannot serve the comparison, so the
                    // method stops with the satellite message.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);
                    if (oTools.CompareDocument(oDsCompareDocDetails, oTools.LoginName, viJviewServerID, ref sUserName,
                        ref sJviewServerName, sJviewServerURL, ref oDsFolders, ref sJviewServer, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                string sCodeBasePath = string.Empty;
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    // If the path array is null or holds fewer than two entries, the indexing in
                    // CompareHtml throws and is caught there as a message box; rsErr is not set
                    // for that case.
                    CompareHtml(sUserName, sCodeBasePath, sJvueServer, sJviewServerName, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }

            }
            finally
            {
                oDsdata = null;
            }
        }

        /// <summary>
        /// Opens a single file by its ID rather than a document revision; the replication, view
        /// request, settings and non-modal ViewHtml steps match the revision overload, and failures
        /// are shown, logged and returned through rsErr.
        /// </summary>
        public void ViewDocuments(int iFileId, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            int iresult = -1;
            DataSet oDsFolders = new DataSet();
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            string sServerCachePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();
            try
            {
                //----------------------------------------------------------------------------
                //-- Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;

                    foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                    {
                        // A non-numeric FILE_ID becomes 0 for the filter and the request.
                        int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                        DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                    " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                        if (drSelFile == null || drSelFile.Length == 0)
                        {
                            // A negative replication result stops the call with the reason in
                            // rsErr.
                            iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iresult < 0)
                            {
                                throw new Exception(rsErr);
                            }
                            foreach (DataRow drSel in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drSel["SERVER_ID"] = viJviewServerID;
                                drSel["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                {
                    throw new Exception("Select a document to view.");
                }
                //----------------------------------------------------------------------------
                if (viJviewServerID == oTools.MainServerID)
                {
                    // The file-ID variant of the tools call returns the user name and cache path
                    // by ref; a result below 1 aborts.
                    iresult = oTools.ViewDocuments(iFileId, oTools.LoginName, oTools.MainServerID, ref sUserName,
                           ref sServerCachePath, ref sJviewServerName, System.Type.Missing, ref rsErr);

                    if (iresult < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                else
                {
                    string sJviewServerIP = string.Empty;
                    string sJviewServerURL = string.Empty;
                    string stemp = string.Empty;
                    string srsErr = string.Empty;

                    oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                        ref sJviewServerURL, ref stemp, ref srsErr);
                    string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                   " and this server is not yet configured or not responding at this moment,"
                                   + " Please contact your administrator";
                    // The satellite URL must be valid before the file-ID view request is sent.
                    if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                        throw new Exception(sMsg);
                    if (oTools.ViewDocuments(iFileId, oTools.LoginName, viJviewServerID, ref sUserName,
                          ref sServerCachePath,
                          ref sJviewServerName, sJviewServerURL, ref rsErr) < 1)
                    {
                        throw new Exception(rsErr);
                    }
                }
                string sJvueServer = string.Empty;
                string sCodeBasePath = string.Empty;
                sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                if (iresult != 1)
                {
                    throw new Exception(rsErr);
                }
                if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                    oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJvueServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // Shows the page non-modally and records the user name for cache clearing on
                    // close.
                    ViewHtml(sUserName, sCodeBasePath, sJvueServer, sServerCachePath, ref rsErr);
                }
                else
                {
                    throw new Exception("Failed to get viewer details.");
                }
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }

            }
            finally
            {
                oDsdata = null;
            }
        }
        /// <summary>
        /// Asks the tools object to replicate one file to a viewer server while the wait cursor is
        /// shown. A positive file ID must first pass the copy check, and the file replication cache
        /// details must then be available. After that the request goes either to the main server
        /// without a URL or to a satellite with its validated viewer URL, and that call's result is
        /// returned as is; any exception becomes -1 with rsErr set and is logged.
        /// </summary>
        private int RaiseReplicationRequest(int viFileID, int viserverId, bool bIsForceReplicate, ref string rsErr)
        {
            int iresult = -1;
            int iDownloadCacheSize = -1;
            string sJviewServerName = string.Empty;
            string sJviewServerURL = string.Empty;
            string stemp = string.Empty;
            string sServerCachePath = string.Empty;
            string sDownloadCacheSize = string.Empty;
            try
            {
                // The wait cursor covers the copy check, the cache-details lookup and the
                // replication call.
                this.Cursor = Cursors.WaitCursor;
                //-------------------------------------------
                if (viFileID > 0)
                {
                    // Any result other than 1 is returned as is; the callers in this form stop
                    // only on negative values.
                    iresult = oTools.CanCopyFileToLocalServer(viFileID, ref rsErr);

                    if (iresult != 1)
                    {
                        return iresult;
                    }
                }
                // GetFileRepCacheDtls must return exactly 1; any other result produces the message
                // looked up by key and a return of -1, before any replication request is sent.
                iDownloadCacheSize = oTools.oIShowObj.GetFileRepCacheDtls(ref sDownloadCacheSize);
                if (iDownloadCacheSize == 1)
                {
                    if (viserverId == oTools.MainServerID)
                    {
                        // On the main server the URL argument is passed as Type.Missing, as in the
                        // view calls; the force flag is handed through unchanged, and every caller
                        // in this form passes true.
                        iresult = oTools.RaiseReplicationRequest(viFileID, viserverId, System.Type.Missing,
                                                bIsForceReplicate, ref rsErr);
                        this.Cursor = Cursors.Default;
                        return iresult;
                    }
                    else
                    {
                        // Here the first output is received into sJviewServerName and is shown in
                        // the message, while the URL output is what gets validated and sent with
                        // the request.
                        oTools.GetViewerServerDetails(viserverId, ref sJviewServerName,
                        ref sJviewServerURL, ref stemp, ref sServerCachePath);
                        string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerName + "]" +
                                       " and this server is not yet configured or not responding at this moment,"
                                       + " Please contact your administrator";
                        if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                            throw new Exception(sMsg);
                        // The satellite request carries the validated viewer URL in the slot where
                        // the main server passes Type.Missing.
                        iresult = oTools.RaiseReplicationRequest(viFileID, viserverId, sJviewServerURL,
                                                 bIsForceReplicate, ref rsErr);
                        this.Cursor = Cursors.Default;
                        return iresult;
                    }
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    rsErr = WMsg.MsgManager.GetMessage("M_6779");
                    iresult = -1;
                    return iresult;
                }
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                this.Cursor = Cursors.Default;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RaiseReplicationRequest", Name, " AutoVue");
                }
                catch { }
                return iresult;
            }
            finally
            {
                // The finally block resets the cursor on every exit, including the early return
                // after the copy check, which does not reset it itself.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Prints the documents listed in oDsDocprint, one viewer page per row that can be printed.
        /// It replicates missing files, resolves printers through GetPrintersForSheetSize, and for
        /// each row whose IS_PERMITTED is nonzero or null it requests print access. On a result of
        /// 1 it opens PrintHtml as a modal dialog, so the rows print one after another. The updated
        /// list is copied into roDsPrintInfo; errors return -1 with rsErr set and no message box or
        /// log entry.
        /// </summary>
        public int printDocumentServer(ArrayList vALDocIDs, int viJviewServerID, DataSet oDsDocprint, DataSet voDsDocDetails, ref DataSet roDsPrintInfo, ref string rsErr)
        {
            //------------ Local Declarations ---------------//
            int iresult = -1;
            string sUserName = oTools.LoginName;
            string sJviewServerName = string.Empty;
            int iIdocID = -1;
            bool isBulkExport = false;
            string sServerCachePath = string.Empty;
            string[] sSql = new string[1];
            DataSet oDsdata = new DataSet();
            //-----------------------------------------------//
            try
            {
                //----------------------------------------------------------------------------
                //-- Raise a replicate request to replicate all the files ignoring replication policy.
                //----------------------------------------------------------------------------
                int iFileID = -1;

                // A null voDsDocDetails, or one without tables, throws here, and the catch returns
                // -1 with that exception's message.
                foreach (DataRow drFile in voDsDocDetails.Tables[0].Rows)
                {
                    int.TryParse(drFile["FILE_ID"].ToString(), out iFileID);
                    DataRow[] drSelFile = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID +
                                                " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());

                    if (drSelFile == null || drSelFile.Length == 0)
                    {
                        iresult = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                        if (iresult < 0)
                        {
                            throw new Exception(rsErr);
                        }
                        // The row is then stamped with this server and STATUS 2, so a later row
                        // for the same file finds a match and is not requested again.
                        drFile["SERVER_ID"] = viJviewServerID;
                        drFile["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                    }
                }
                //----------------------------------------------------------------------------
                // Ask the user to choose the printers
                //----------------------------------------------------------------------------

                if (oDsDocprint != null && oDsDocprint.Tables.Count > 0 && oDsDocprint.Tables[0].Rows.Count > 1)
                {
                    // More than one print row counts as a bulk run, in which rows left without a
                    // printer are skipped instead of printed. Example: three rows give true and
                    // one row gives false.
                    isBulkExport = true;
                }
                else
                {
                    isBulkExport = false;
                }
                // oDsDocprint is passed by ref and may come back as the DataSet returned by the
                // printer selector, which is why the table checks below run after this call; a
                // result below 1 is returned as is.
                iresult = GetPrintersForSheetSize(ref oDsDocprint, ref rsErr);
                if (iresult < 1)
                {
                    return iresult;
                }
                //----------------------------------------------------------------------------
                //-- Verify the data sent by the calling function and update the list
                //-- to recive the status of permission check from the API.
                //----------------------------------------------------------------------------

                if (oDsDocprint == null || oDsDocprint.Tables.Count == 0)
                {
                    // Reached when the printer step leaves no DataSet or no table, which ends the
                    // run with -1 and the message looked up by key.
                    rsErr = WMsg.MsgManager.GetMessage("M_6614");
                    iresult = -1;
                    return iresult;
                }
                //-----------------------------------------------------------------------------
                // Go through all rows and match the filter against the PDF rows to select
                // only the permitted rows to raise a request to the API.
                //-----------------------------------------------------------------------------

                if (oDsDocprint != null && oDsDocprint.Tables.Count > 0 && oDsDocprint.Tables[0].Rows.Count > 0)
                {
                    // Rows with IS_PERMITTED of 0 are left out; null is included, so rows not yet
                    // checked are processed.
                    DataRow[] drSelected = oDsDocprint.Tables[0].Select("IS_PERMITTED <> 0 OR IS_PERMITTED IS NULL");

                    foreach (DataRow drPrint in drSelected)
                    {
                        // In a bulk run a row without a printer is marked permitted and skipped,
                        // so no print page is opened for it.
                        if (isBulkExport && drPrint["PRINTER_NAME"] == DBNull.Value)
                        {
                            drPrint["IS_PERMITTED"] = 1;
                            continue;
                        }

                        // A non-numeric IDOC_ID parses to 0, and that 0 is passed to the print
                        // request.
                        int.TryParse(drPrint["IDOC_ID"].ToString(), out iIdocID);

                        if (viJviewServerID == oTools.MainServerID)
                        {
                            iresult = oTools.PrintDocuments(iIdocID, oTools.LoginName, oTools.MainServerID,
                               ref sUserName, ref sServerCachePath, System.Type.Missing,
                                               ref sJviewServerName, ref rsErr);

                            // The row is marked permitted only when the call returned 1, which
                            // also leads to a print page below; otherwise it is marked 0.
                            drPrint["IS_PERMITTED"] = iresult == 1 ? 1 : 0;
                        }
                        else
                        {
                            string sJviewServerIP = string.Empty;
                            string sJviewServerURL = string.Empty;
                            string stemp = string.Empty;
                            string srsErr = string.Empty;

                            oTools.GetViewerServerDetails(viJviewServerID, ref sJviewServerIP,
                                ref sJviewServerURL, ref stemp, ref srsErr);
                            string sMsg = "Specified file needs to be saved in a satellite server [" + sJviewServerIP + "]" +
                                           " and this server is not yet configured or not responding at this moment,"
                                           + " Please contact your administrator";
                            // An invalid satellite URL throws and ends the whole batch through the
                            // catch, leaving the later rows unprinted and the print list uncopied.
                            if (!Shared.CustomRegularExpressions.IsValidURL(sJviewServerURL))
                                throw new Exception(sMsg);

                            iresult = oTools.PrintDocuments(iIdocID, oTools.LoginName, viJviewServerID,
                                ref sUserName, ref sServerCachePath, sJviewServerURL, ref sJviewServerName, ref rsErr);

                            drPrint["IS_PERMITTED"] = iresult == 1 ? 1 : 0;
                        }
                        if (iresult == 1)
                        {
                            string sJviewServer = string.Empty;
                            // The printer comes from the row as GetPrintersForSheetSize or the
                            // printer selector left it; DBNull becomes an empty string.
                            string sPrinterName = drPrint["PRINTER_NAME"].ToString();
                            //----------------------------------------------------------------------------------------
                            string sCodeBasePath = string.Empty;
                            string sPenName = string.Empty;
                            // PEN_NAME is optional; when the column is missing the pen name passed
                            // on stays empty.
                            if (drPrint.Table.Columns.Contains("PEN_NAME"))
                            {
                                sPenName = drPrint["PEN_NAME"].ToString();
                            }
                            // The viewer settings are read again for each printed row with the
                            // same query the view methods use, and a failed read ends the batch.
                            sSql[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                            iresult = oTools.GetData(oTools.Native, sSql, ref oDsdata, ref rsErr);
                            if (iresult != 1)
                            {
                                throw new Exception(rsErr);
                            }
                            if (oDsdata != null && oDsdata.Tables.Count > 0 && oDsdata.Tables[0].Rows.Count > 0 &&
                                oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                            {
                                // A null servlet fails the batch with the fixed message, while a
                                // null codebase becomes empty and is then rejected inside
                                // PrintHtml by its slash check.
                                sJviewServer = oDsdata.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                                sCodeBasePath = oDsdata.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                                //----------------------------------------------------------------------------------------
                                PrintHtml(sUserName, sCodeBasePath, sJviewServer, sPrinterName, sServerCachePath, sPenName, isBulkExport, ref rsErr);
                            }
                            else
                            {
                                throw new Exception("Failed to get viewer details.");
                            }
                        }
                    }
                }
                //----------------------------------------------------------------------------

                oDsDocprint.AcceptChanges();
                // The AcceptChanges just before commits the IS_PERMITTED and printer edits, so the
                // copy handed back holds them as current values with no pending changes.
                roDsPrintInfo = oDsDocprint.Copy();

                iresult = 1;
                return iresult;
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
                // Nothing is shown or logged here; the caller must present rsErr.
                return iresult;
            }
        }

        /// <summary>
        /// Fills PRINTER_NAME for each row of oDs from printer settings kept in WrenchConfig.xml in
        /// the executable's folder, keyed by sheet size. When there is more than one row the user
        /// can adjust the choice in frmPrinterSelector. Because oDs is ref, the DataSet the
        /// selector returns replaces the caller's. It returns 1 on success, including when the XML
        /// yields no tables, and -1 with rsErr when reading or merging throws, for instance when
        /// the file is missing.
        /// </summary>
        private int GetPrintersForSheetSize(ref DataSet oDs, ref string rsErr)
        {
            //------------------------ Local Declarations --------------------//
            int iresult = -1;
            //----------------------------------------------------------------//
            try
            {
                //----------------------------------------------------------------
                //----------- get Data for WrenchConfig.xml file -----------------
                string sXmlkey = Application.StartupPath + "\\WrenchConfig.xml";
                DataSet dsTableXMl = new DataSet();
                // ReadXml infers tables from the file; a missing or malformed file throws into the
                // catch.
                dsTableXMl.ReadXml(sXmlkey);
                DataRow[] drPrinter = null;

                if (dsTableXMl.Tables.Count > 0)
                {
                    if (dsTableXMl.Tables[0].Rows.Count > 0)
                    {
                        // Picks the rows of the XML's first table whose APP_NAME equals this
                        // literal, and Merge copies them into oDs, adding a table of the same name
                        // and schema when oDs has none.
                        drPrinter = dsTableXMl.Tables[0].Select("APP_NAME='SEETPRINTERSETTINGS'");
                        oDs.Merge(drPrinter);
                    }
                    //--- Column not exist, create it
                    if (!oDs.Tables[0].Columns.Contains("PRINTER_NAME"))
                    {
                        DataColumn dcPrinter = new DataColumn("PRINTER_NAME", typeof(string));
                        // Adding the column lets the sheet-size loop and the selector write
                        // printer names even when the caller's table had no such column;
                        // AcceptChanges commits the schema change at once.
                        oDs.Tables[0].Columns.Add(dcPrinter);
                        oDs.AcceptChanges();
                    }

                    // With no matching settings rows, only the XML table's schema is merged in,
                    // and the selector opens only when there is more than one document row; a
                    // single row returns 1 with PRINTER_NAME left as it was.
                    if (drPrinter == null || drPrinter.Length == 0)
                    {
                        //-- Open the printer selection window here
                        oDs.Merge(dsTableXMl.Tables[0].Clone());
                        if (oDs.Tables[0].Rows.Count > 1)
                        {
                            frmPrinterSelector oPrint = new frmPrinterSelector(ref oTools, ref oDs);
                            oPrint.ePrintApplication = Shared.Enumerators.ControlSettings.PrintApplication.CAD;
                            oPrint.ShowDialog();
                            oDs = oPrint.DocData;
                            oPrint.Dispose();
                        }
                        //-----------------------------------------------------------------
                        iresult = 1;
                        return iresult;
                    }

                    oDs.AcceptChanges();

                    foreach (DataRow drDoc in oDs.Tables[0].Rows)
                    {
                        int iPaperSize = -1;
                        int.TryParse(drDoc["SHEET_SIZE"].ToString(), out iPaperSize);
                        // Tables[1] is read as the settings table added by the merge, with
                        // KEY_NAME compared against a sheet size and KEY_VALUE giving the printer.
                        // Example: SHEET_SIZE 3 builds the filter KEY_NAME='3', and the first
                        // match's KEY_VALUE becomes PRINTER_NAME; a non-numeric size is looked up
                        // as 0.
                        DataRow[] drPrinterDet = oDs.Tables[1].Select("KEY_NAME='" + iPaperSize + "'");
                        // Sizes with no matching entry keep whatever PRINTER_NAME they already
                        // had.
                        if (drPrinterDet.Length != 0)
                        {
                            drDoc["PRINTER_NAME"] = drPrinterDet[0]["KEY_VALUE"].ToString();
                        }
                    }
                    oDs.AcceptChanges();
                    // A single row skips the selector and keeps the printer mapped from its sheet
                    // size.
                    if (oDs.Tables[0].Rows.Count > 1)
                    {
                        //-----------------------------------------------------
                        // Open PRint selector to set printer
                        //-----------------------------------------------------
                        frmPrinterSelector oPrint = new frmPrinterSelector(ref oTools, ref oDs);
                        oPrint.ePrintApplication = Shared.Enumerators.ControlSettings.PrintApplication.CAD;
                        oPrint.ShowDialog();
                        oDs = oPrint.DocData;
                        oPrint.Dispose();
                    }
                }
                iresult = 1;
            }
            catch (Exception ex)
            {
                iresult = -1;
                rsErr = ex.Message;
            }
            return iresult;
        }
        #region ViewHtml
        /// <summary>
        /// Writes the view page for a server-cached file into wbViewer and shows the form
        /// non-modally, so the calling method returns while the viewer stays open. The GUI file
        /// depends on whether Keys.Snapshot is in the shared hooked-keys list, and the applet user
        /// name is saved in sCacheclear for the closing handler.
        /// </summary>
        private void ViewHtml(string sUserNameAplet, string sCodebase, string sJVueServlet, string sServerCachePath, ref string serr)
        {
            //----------------------------------------------
            string sScriptMethod = string.Empty;
            string sScript = string.Empty;
            try
            {
                //---------------------------------------------
                //Disable print option if print screen key is disable.
                //---------------------------------------------

                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.Snapshot))
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }
                //---------------------------------------------

                sScriptMethod = "gngh";
                sScriptMethod =
                      "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\n" +
                      "function myFunction()    \r\n" +
                      "{    \r\n" +
                      "}  \r\n" +
                      "</script>    \r\n" +
                      "</head>    \r\n" +
                      "<bodyonload=\"window.focus();\">    \r\n" +
                      "<form id=\"form1\" runat=\"server\" >    \r\n" +
                      "<APPLET   \r\n" +
                      "NAME=\"JVue\"    \r\n" +
                      "CODE=\"com.cimmetry.jvue.JVue.class\"   \r\n" +
                      "CODEBASE=\"" + sCodebase + "\"   \r\n" +
                      "ARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\n" +
                      "HSPACE=\"0\" VSPACE=\"0\"   \r\n" +
                      "WIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  " +
                      "<param name=\"USERNAME\" VALUE=\"" + sUserNameAplet + "\">   " +
                      "\r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n" +
                      "<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n" +
                      "<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n" +
                      "<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n" +
                      "<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n" +
                      "<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n" +
                      "<param name=\"failure_url\" value=\"failure.html\">   \r\n" +
                      "<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n" +
                      "<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                      sScript + "  \r\n" +
                      "<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sJVueServlet + "\">   " +
                      "\r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n" +
                      "<p><h3><b>You have no Java plug-in installed</b></h3></p>  " +
                      "<PARAM NAME=\"FILENAME\" VALUE=\"server://" + sServerCachePath + "\">  \r\n" +
                      "</APPLET>   \r\n" +
                      "<APPLET    " +
                      "</form>    </body>    </html>";

                //--------------------------------------------------------------------------------
                sCacheclear = new string[1];
                // Replaces any earlier array, so only the user name of the most recent page is
                // cleared when the form closes.
                sCacheclear[0] = sUserNameAplet;
                //----Main function to write the Vuebean to the client page
                wbViewer.DocumentText = sScriptMethod;

                // Show returns at once; calling another view method on the same instance reuses
                // this form and replaces its page.
                this.Show();
                //--------------------------------------------------------------------------------
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion

        #region ViewHtml
        /// <summary>
        /// Function to open a client file in AutoVue.
        /// </summary>
        /// <param name="sCodebase">AutoVue CodeBase</param>
        /// <param name="sJVueServlet">JVue Server DLL</param>
        /// <param name="sClientPath">File Path in FrameWork Client </param>
        /// <param name="serr"></param>
        public void ViewHtml(string sCodebase, string sJVueServlet, string sClientPath, ref string serr)
        {
            //----------------------------------------------
            string sScriptMethod = string.Empty;
            string sScript = string.Empty;
            try
            {
                //---------------------------------------------
                //Disable print option if print screen key is disable.
                //---------------------------------------------

                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.Snapshot))
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }
                //---------------------------------------------

                sScriptMethod = "gngh";
                sScriptMethod =
                      "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\n" +
                      "function myFunction()    \r\n" +
                      "{    \r\n" +
                      "}  \r\n" +
                      "</script>    \r\n" +
                      "</head>    \r\n" +
                      "<bodyonload=\"window.focus();\">    \r\n" +
                      "<form id=\"form1\" runat=\"server\" >    \r\n" +
                      "<APPLET   \r\n" +
                      "NAME=\"JVue\"    \r\n" +
                      "CODE=\"com.cimmetry.jvue.JVue.class\"   \r\n" +
                      "CODEBASE=\"" + sCodebase + "\"   \r\n" +
                      "ARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\n" +
                      "HSPACE=\"0\" VSPACE=\"0\"   \r\n" +
                      "WIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>   " +

                      "\r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n" +
                      "<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n" +
                      "<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n" +
                      "<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n" +
                      "<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n" +
                      "<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n" +
                      "<param name=\"failure_url\" value=\"failure.html\">   \r\n" +
                      "<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n" +
                      "<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                      sScript + "  \r\n" +
                      "<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sJVueServlet + "\">   " +
                      "\r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n" +
                      "<p><h3><b>You have no Java plug-in installed</b></h3></p>  " +
                      "<PARAM NAME=\"FILENAME\" VALUE=\"upload://" + sClientPath + "\">  \r\n" +
                      "</APPLET>   \r\n" +
                      "<APPLET    " +
                      "</form>    </body>    </html>";
                //--------------------------------------------------------------------------------
                //----Main function to write the Vuebean to the client page
                wbViewer.DocumentText = sScriptMethod;

                // Shown non-modally, like the server-file view, so the caller returns while the
                // viewer is open.
                this.Show();
                //--------------------------------------------------------------------------------
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion



        #region PrintHtml
        /// <summary>
        /// Builds a page with a zero-size applet whose init script sets the printer in the viewer
        /// profile, batch prints the one cached file, calls waitForLastMethod and then navigates to
        /// a marker text that wbViewer_Navigated detects in order to close the form. The cached
        /// path is put into the script string with its backslashes doubled, so C:\cache\a.dwg is
        /// written as C:\\cache\\a.dwg and read back as the original. The form is shown modally, so
        /// printDocumentServer waits here for each row.
        /// </summary>
        private void PrintHtml(string sUserNameAplet, string sCodebase, string sJVueServlet, string sPrinterName,
            string sServerCachePath, string SPenName, bool bIsBulk, ref string serr)
        {
            //----------------------------------------------
            string sScriptMethod = string.Empty;
            string sScript = string.Empty;
            string sScriptpenName = string.Empty;
            //---------------------------------------------
            try
            {
                // A codebase without '/' shows the message looked up by key and returns without
                // printing or setting serr, and printDocumentServer then moves on to the next row.
                if (sCodebase.Contains("/") == false)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2222"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                //---------------------------------------------
                //Disable print option if print screen key is disable.
                //---------------------------------------------

                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.Snapshot))
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }
                //---------------------------------------------
                if (SPenName != string.Empty)
                {
                    sScriptpenName = "var myApp = window.document.applets[\"JVue\"];window.document.applets[\"JVue\"].getActiveVueBean().getProfile().addString" +
                            "(\"PRINTPENSETTINGS\", \"SELECTEDPEN\",\"" + SPenName + "\");  " +
                            "var pPropsClass = myApp.getClass(\"com.cimmetry.common.PrintProperties\"); " +
                            "var pProps = pPropsClass.newInstance(); " +
                            "pProps.setProfile(myApp.getActiveVueBean().getProfile());";
                }
                else
                {
                    sScriptpenName = string.Empty;
                }
                //---------------------------------------------
                sScriptMethod =
                      "<html>     <head>     <script>     \r\n" +
                      "function myFunction()    \r\n" +
                      "{" +
                      "var myApp = window.document.applets[\"JVue\"];window.document.applets[\"JVue\"].getActiveVueBean().getProfile().addString" +
                      "(\"PRINTOPTIONS\", \"PRINTERNAME\",\"" + sPrinterName.Replace("\\", "\\\\") + "\");  " +
                      "var pPropsClass = myApp.getClass(\"com.cimmetry.common.PrintProperties\"); " +
                      "var pProps = pPropsClass.newInstance(); " +
                      "pProps.setProfile(myApp.getActiveVueBean().getProfile()); " +
                      "var vectorClass = myApp.getClass(\"java.util.Vector\"); " +
                      "var fileList = vectorClass.newInstance();" +
                      "fileList.addElement(\"server://" + sServerCachePath.Replace(@"\", @"\\") + "\");" +
                      "myApp.batchPrint(fileList,pProps,true,true); \r\n " +
                      "var vcomp = myApp.waitForLastMethod(); \r\n " +
                      "window.location ='Document printer successfully';    \r\n" +
                      "}  \r\n" +
                      "</script>  Printing in progress'  " +
                      "\r\n" +
                      "</head>    \r\n" +
                      "<bodyonload=\"window.focus();\">    \r\n" +
                      "<form id=\"form1\" runat=\"server\" >    \r\n" +
                      "<APPLET   \r\n" +
                      "NAME=\"JVue\"    \r\n" +
                      "CODE=\"com.cimmetry.jvue.JVue.class\"   \r\n" +
                      "CODEBASE=\"" + sCodebase + "\"   \r\n" +
                      "ARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\n" +
                      "HSPACE=\"0\" VSPACE=\"0\"   \r\n" +
                      "WIDTH=\"0%\" HEIGHT=\"0%\" MAYSCRIPT>  " +
                      "<param name=\"USERNAME\" VALUE=\"" + sUserNameAplet + "\">   " +
                      "\r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n" +
                      "<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n" +
                      "<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n" +
                      "<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n" +
                      "<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n" +
                      "<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n" +
                      "<param name=\"failure_url\" value=\"failure.html\">   \r\n" +
                      "<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n" +
                      "<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                      sScript + "  \r\n" +
                      "<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sJVueServlet + "\">   \r\n" +
                      "<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sCodebase + "\">   " +
                      "\r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n" +
                      "<p><h3><b>You have no Java plug-in installed</b></h3></p>   \r\n" +
                      "</APPLET>   \r\n" +
                      "<APPLET    " +
                      "</form>    </body>    </html>";
                //--------------------------------------------------------------------------------
                sCacheclear = new string[1];
                // Saved so that closing the print dialog clears the cache for this user name.
                sCacheclear[0] = sUserNameAplet;
                //----Main function to write the Vuebean to the client page
                wbViewer.DocumentText = sScriptMethod;
                // The applet is sized 0%, so the small 250 by 70 window centred on screen shows
                // only the progress text while the script runs.
                this.Text = "Processing print request";
                this.MaximizeBox = false;
                this.Size = new System.Drawing.Size(250, 70);
                this.StartPosition = FormStartPosition.CenterScreen;
                // Blocks until the marker navigation closes the form or the user closes it; the
                // closing handler then blanks the page and clears the cache.
                this.ShowDialog();
                // Runs only after the dialog has ended, leaving the form without a taskbar button
                // and with its maximize box restored for any later use of this instance.
                this.ShowInTaskbar = false;
                this.MaximizeBox = true;
                //--------------------------------------------------------------------------------
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion

        #region MarkupHtml
        /// <summary>
        /// Writes a page that loads the cached file in its init script and then either opens all
        /// markups (bIsview true, from ViewMarkups) or switches markup creation on (false, from
        /// CreateMarkup), and shows the form modally. In the script the path has its backslashes
        /// doubled, so C:\cache\a.dwg appears as C:\\cache\\a.dwg, while the FILENAME parameter
        /// carries the path unchanged.
        /// </summary>
        private void MarkupHtml(string sUserNameAplet, string sCodebase, string sJVueServlet, string sServerCachePath, bool bIsview, ref string serr)
        {
            //----------------------------------------------
            string sScriptMethod = string.Empty;
            string sScript = string.Empty;
            string sMarkupmode = string.Empty;
            //---------------------------------------------
            //Disable print option if print screen key is disable.
            //---------------------------------------------

            try
            {
                // Chooses the script statement that follows setFile: openMarkup with "*" to view,
                // or setMarkupMode(true) to create.
                if (bIsview == true)
                {
                    sMarkupmode = " myApp.openMarkup(\"*\");";
                }
                else
                {
                    sMarkupmode = "myApp.setMarkupMode(true);";
                }
                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.Snapshot))
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }
                //---------------------------------------------
                sScriptMethod =
                    "<html>     <head>   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\n" +
                        "function myFunction()    \r\n" +
                        "{\r\n" +
                        " var myApp = window.document.applets[\"JVue\"]; \r\n" +
                        "  \r\n" +
                        "  var Sfile1 = \"" + sServerCachePath.Replace(@"\", @"\\") + "\";\r\n" +
                        "  \r\n" +
                        " myApp.setFile(\"server://\"+ Sfile1 );\r\n" +
                        sMarkupmode + "    \r\n" +
                        "}  \r\n" +
                        "</script>    \r\n" +
                        "</head>    \r\n" +
                        "<bodyonload=\"window.focus();\">    \r\n" +
                        "<form id=\"form1\">    \r\n" +
                        "<APPLET   \r\n" +
                        "NAME=\"JVue\"    \r\n" +
                        "CODE=\"com.cimmetry.jvue.JVue.class\"   \r\n" +
                        "CODEBASE=\"" + sCodebase + "\"  \r\n" +
                        "ARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\n" +
                        "HSPACE=\"0\" VSPACE=\"0\"   \r\n" +
                        "WIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" + sUserNameAplet + "\">  " +
                        "<PARAM NAME=\"FILENAME\" VALUE=\"server://" + sServerCachePath + "\">  \r\n" +
                        "<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n" +
                        "<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n" +
                        "<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n" +
                        "<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n" +
                        "<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n" +
                        "<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n" +
                        "<param name=\"failure_url\" value=\"failure.html\">   \r\n" +
                        "<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n" +
                        "<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                        sScript + "  \r\n" +
                        "<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sJVueServlet + "\">   \r\n" +
                        "<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sCodebase + "\">   " +
                        "\r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n" +
                        "<p><h3><b>You have no Java plug-in installed</b></h3></p>   \r\n" +
                        "</APPLET>   \r\n" +
                        "<APPLET    " +
                        "</form>    </body>    </html>";

                //--------------------------------------------------------------------------------
                sCacheclear = new string[1];
                // Recorded in creation mode too, but CreateMarkup has already set bIsmarkupCreate
                // by then, so the closing handler leaves the cache in place for that session.
                sCacheclear[0] = sUserNameAplet;
                //----Main function to write the Vuebean to the client page
                wbViewer.DocumentText = sScriptMethod;

                // Modal, so CreateMarkup and both ViewMarkups overloads resume only after the user
                // closes the viewer.
                this.ShowDialog();
                //--------------------------------------------------------------------------------
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion

        #region Compare
        /// <summary>
        /// Writes a page whose init script loads the first cached path as the main file and the
        /// second as the compare file, both with their backslashes doubled for the script literals,
        /// and shows the form modally. The array must hold at least two entries, and any entries
        /// after the second are ignored.
        /// </summary>
        private void CompareHtml(string sUserNameAplet, string sCodebase, string sJvueServlet, string[] sServerCachePath, ref string serr)
        {
            //----------------------------------------------
            string sScriptMethod = string.Empty;
            string sScript = string.Empty;
            //---------------------------------------------
            try
            {
                // A codebase without '/' shows the message looked up by key and returns without
                // building the page or showing the form.
                if (sCodebase.Contains("/") == false)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2215"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                //---------------------------------------------
                //Disable print option if print screen key is disable.
                //---------------------------------------------

                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.Snapshot))
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sScript = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }
                //---------------------------------------------
                sScriptMethod =
                    "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\n" +
                        "function myFunction()    \r\n" +
                        "{\r\n" +
                        " var myApp = window.document.applets[\"JVue\"]; \r\n" +
                        "  \r\n" +
                        "  var Sfile = \"" + sServerCachePath[0].Replace(@"\", @"\\") + "\";\r\n" +
                        "   \r\n" +
                        "  var Sfile1 = \"" + sServerCachePath[1].Replace(@"\", @"\\") + "\";\r\n" +
                        "  \r\n" +
                        " myApp.setFile(\"server://\"+ Sfile );\r\n" +
                        "\r\n myApp.setCompareFile(\"server://\"+ Sfile1 );\r\n" +
                        "    \r\n" +
                        "}  \r\n" +
                        "</script>    \r\n" +
                        "</head>    \r\n" +
                        "<bodyonload=\"window.focus();\">    \r\n" +
                        "<form id=\"form1\" runat=\"server\" >    \r\n" +
                        "<APPLET   \r\n" +
                        "NAME=\"JVue\"    \r\n" +
                        "CODE=\"com.cimmetry.jvue.JVue.class\"   \r\n" +
                        "CODEBASE=\"" + sCodebase + "\"   \r\n" +
                        "ARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\n" +
                        "HSPACE=\"0\" VSPACE=\"0\"   \r\n" +
                        "WIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" + sUserNameAplet + "\">   " +
                        "\r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n" +
                        "<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n" +
                        "<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n" +
                        "<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n" +
                        "<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n" +
                        "<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n" +
                        "<param name=\"failure_url\" value=\"failure.html\">   \r\n" +
                        "<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n" +
                        "<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                        sScript + "  \r\n" +
                        "<PARAM NAME=\"JVUESERVER\" VALUE=\"" + sJvueServlet + "\">   " +
                        "\r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n" +
                        "<p><h3><b>You have no Java plug-in installed</b></h3></p>   \r\n" +
                        "</APPLET>   \r\n" +
                        "<APPLET    " +
                        "</form>    </body>    </html>";

                //--------------------------------------------------------------------------------
                sCacheclear = new string[1];
                // A single user name is recorded for the comparison page, so the closing handler
                // makes one cache call for it.
                sCacheclear[0] = sUserNameAplet;
                //----Main function to write the Vuebean to the client page
                wbViewer.DocumentText = sScriptMethod;

                // Modal, so CompareDocument resumes only after the comparison viewer is closed.
                this.ShowDialog();
                //--------------------------------------------------------------------------------
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion

        /// <summary>
        /// Closes the form when the print page's script navigates to its marker text. The test is a
        /// substring check on the whole address, so any navigation whose address contains that text
        /// closes the form and starts the closing handler.
        /// </summary>
        private void wbViewer_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            //----------------------------------------------------------------------
            //Close form when reports print successfully.
            //---------------------------------------------------------------------
            if (e.Url.ToString().Contains("Document printer successfully"))
                Close();
            //----------------------------------------------------------------------
        }

        private void wbViewer_LocationChanged(object sender, EventArgs e)
        {

        }

        private int SaveMarkup(int iJviewServer, string sJviewServer,ref string sErr)
        {
            int iRetVal = -1;

            try
            {
                return iRetVal;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                iRetVal = -1;
                return iRetVal;
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components before the base class disposes the form
            // and its controls, including wbViewer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJview));
            this.wbViewer = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            //
            // wbViewer
            //
            resources.ApplyResources(this.wbViewer, "wbViewer");
            this.wbViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbViewer.Name = "wbViewer";
            this.wbViewer.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbViewer_DocumentCompleted);
            this.wbViewer.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.wbViewer_Navigated);
            this.wbViewer.LocationChanged += new System.EventHandler(this.wbViewer_LocationChanged);
            //
            // frmJview
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wbViewer);
            this.Name = "frmJview";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmJview_FormClosing);
            this.Load += new System.EventHandler(this.frmJview_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
