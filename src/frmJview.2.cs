/*
 * Shows, previews, marks up, compares and prints cached documents by writing an HTML page that
 * embeds a Java applet into the WebBrowser control wbViewer. Each public entry method takes the
 * same path: it makes sure every file row in the document-details set has a replica on the chosen
 * viewer server (through RaiseReplicationRequest), asks Shared.Tools for the view user and server
 * cache path, reads the servlet and codebase for that server from CONFIG_JVUE, and passes them to
 * one of the HTML builders. The builders that show the form store the view user in sCacheclear,
 * and frmJview_FormClosing later clears that user's viewer cache unless CreateMarkup has set
 * bIsmarkupCreate. Failures are caught and reported through rsErr, a -1 return where the method
 * has a return value, and in most view paths a message box.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace AutoVue
{
    public partial class frmJview : Form
    {
        /// <summary>
        /// Shared Tools instance handed in by every constructor. All server, query, cache and
        /// logging calls go through it, so a constructor must assign it before any other member
        /// runs.
        /// </summary>
        private Shared.Tools oTools;
        /// <summary>
        /// Used only by frmJview_FormClosing, which points the browser at about:blank before
        /// clearing caches.
        /// </summary>
        private Uri uUrl;
        /// <summary>
        /// View user names whose viewer caches are cleared when the form closes. The private
        /// ViewHtml, PrintHtml, MarkupHtml and CompareHtml each replace it with a new one-element
        /// array. It stays null until one of them runs, and in that case closing clears nothing.
        /// </summary>
        private string[] sCacheclear;
        /// <summary>
        /// Set to true only by CreateMarkup, and nothing in this class sets it back to false. After
        /// a markup session has started on an instance, closing that instance skips the cache
        /// clearing.
        /// </summary>
        private bool bIsmarkupCreate=false;
        /// <summary>
        /// Holds the viewer server ID passed to the last CreateMarkup call that found viewer
        /// details. It is -1 until then.
        /// </summary>
        private int iJviewServer = -1;
        #region " Constructors "
        /// <summary>
        /// Runs the designer setup first so that wbViewer exists before any HTML method assigns
        /// DocumentText, then keeps the caller's Tools reference.
        /// </summary>
        public frmJview(ref Shared.Tools OTools)
        {
            this.InitializeComponent();
            try
            {
                this.oTools = OTools;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets up the form the same way as the single-argument constructor. The URL argument does
        /// not change the form's state.
        /// </summary>
        public frmJview(string sUrl, ref Shared.Tools OTools)
        {
            this.InitializeComponent();
            try
            {
                this.oTools = OTools;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets up the form the same way as the other constructors, but receives the Tools
        /// reference by value and assigns it without a try block.
        /// </summary>
        public frmJview(string sUrl, bool biscompare, Shared.Tools OTools)
        {
            this.InitializeComponent();
            this.oTools = OTools;
        }
        #endregion

        /// <summary>
        /// Wired to DocumentCompleted in the designer and left empty. The form reacts to page
        /// changes only in wbViewer_Navigated.
        /// </summary>
        private void wbViewer_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        /// <summary>
        /// On load, registers this form with a CWEIManager under the assembly name and form name.
        /// An empty menu ID is passed by reference, and any failure is swallowed so the form still
        /// opens.
        /// </summary>
        private void frmJview_Load(object sender, EventArgs e)
        {
            try
            {
                // The manager is built from the same Tools instance, so oTools must already be
                // assigned by a constructor.
                Shared.CWEIManager oCWEImanager = new Shared.CWEIManager(ref oTools);
                object obj = this;
                string smenuID = string.Empty;
                oCWEImanager.Initialise("AutoVue.dll", "frmJview", ref obj, ref smenuID);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on every close, including closes started by wbViewer_Navigated after a print and
        /// closes that end a ShowDialog session. It blanks the page and then asks the server to
        /// clear the viewer cache for each user recorded in sCacheclear. All exceptions, including
        /// the satellite-server messages thrown below, are swallowed so the close is never blocked.
        /// </summary>
        private void frmJview_FormClosing(object sender, FormClosingEventArgs e)
        {
            string serr = string.Empty;
            try
            {
                // The applet page is replaced with a blank one before the cache for its user is
                // cleared.
                uUrl = new Uri("about:blank");
                wbViewer.Navigate(uUrl);
                // A form that has run CreateMarkup keeps its cache. Viewing, comparing and
                // printing do not set this flag, so those sessions are cleared.
                if (bIsmarkupCreate == false)
                {
                    // Null means no server-cache HTML builder ran on this instance, for example
                    // only PreviewViewHtml or the public ViewHtml. In that case nothing is
                    // cleared.
                    if (sCacheclear != null && sCacheclear.Length > 0)
                    {
                        // Every array assigned to sCacheclear in this class has exactly one
                        // element, so this loop runs once per close with the user recorded by the
                        // last HTML builder.
                        for (int i = 0; i < sCacheclear.Length; i++)
                        {
                            if (sCacheclear[0].Length > 0)
                            {
                                // When the logged-on server is the main server, the cache is
                                // cleared there, with Type.Missing in place of a server URL.
                                if (oTools.ServerID == oTools.MainServerID)
                                {
                                    oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID, oTools.LoginName, false, Type.Missing, ref serr);
                                }
                                else
                                {
                                    string sEmbeddedServerName = string.Empty;
                                    string sSubServer = string.Empty;
                                    string sServerPath = string.Empty;
                                    string sMainServer = string.Empty;
                                    // For a satellite logon, the URLs come from the logon server's
                                    // details. This differs from the view methods, which look up
                                    // the target viewer server with GetViewerServerDetails.
                                    oTools.GetLogOnServerDetails(ref sEmbeddedServerName, ref sSubServer, ref sMainServer, ref sServerPath);
                                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                                    // An invalid sub-server URL aborts clearing with a message
                                    // naming the embedded server. The catch below swallows it, so
                                    // the form still closes and the cache stays.
                                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer) == false)
                                    {
                                        throw new System.Exception(sErrMsg);
                                    }
                                    // With a valid main-server URL, clearing is tried there first
                                    // and on the sub-server only if the main call returns less
                                    // than 1. An exception is raised only when both fail: for
                                    // example, main returning 0 and sub returning 1 completes
                                    // quietly.
                                    if (sMainServer.Equals(string.Empty) == false && Shared.CustomRegularExpressions.IsValidURL(sMainServer) == true)
                                    {
                                        if (oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID, oTools.LoginName, false, sMainServer, ref serr) < 1)
                                        {
                                            if (oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID, oTools.LoginName, false, sSubServer, ref serr) < 1)
                                            {
                                                throw new Exception(serr);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a usable main-server URL, only the sub-server is
                                        // tried. A result below 1 raises the longer message
                                        // carrying the server's error text, which the outer catch
                                        // then discards.
                                        if (oTools.ClearCache_Viewer(sCacheclear[i], oTools.ServerID, oTools.LoginName, false, sSubServer, ref serr) < 1)
                                        {
                                            throw new Exception("Specified file belongs to a satellite server  and this server is not yet configured or not responding at this moment, Please contact your administrator." + Environment.NewLine + Environment.NewLine + "SYSTEM ERROR: " + serr);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }    
        #region " Public Functions "
        /// <summary>
        /// Opens a document revision and version in the full viewer and shows this form without
        /// blocking. It returns 1 after the page has been handed to ViewHtml, or -1 with rsErr set,
        /// a message box shown and the error logged. Rows in voDsDocDetails may be changed in place
        /// while replicas are requested.
        /// </summary>
        public int ViewDocuments(int viDocID, int viRevNo, int viVerNo, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();            
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                // An empty or missing details set stops the method with "Select a document to
                // view." before any server call is made.
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    // Each row is checked against the whole table. A file counts as ready if any
                    // row for the same FILE_ID already names this server with ReplicaCached
                    // status.
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        // A FILE_ID that does not parse leaves iFileID at 0.
                        // RaiseReplicationRequest then skips its CanCopyFileToLocalServer check,
                        // because that check runs only for IDs above 0.
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        // For FILE_ID 12 and server 3, the filter reads FILE_ID = 12 AND SERVER_ID
                        // = 3 AND STATUS = the integer value of ReplicaCached. Any match means no
                        // replication request is needed.
                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            // Only a negative result aborts. A 0 from the permission check falls
                            // through, and the row is still marked as cached.
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // The row is marked in memory so that a later row with the same
                            // FILE_ID matches the filter and is not replicated a second time. This
                            // edits the caller's DataSet.
                            dr["SERVER_ID"] = viJviewServerID;
                            dr["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                // On the main server the Tools call gets Type.Missing for the server URL. A
                // satellite server gets its validated sub-server URL instead.
                if (viJviewServerID == oTools.MainServerID)
                {
                    // sViewUser and sViewFilePath come back from the server and become the
                    // applet's USERNAME and FILENAME values. Any result below 1 is a failure.
                    iRet = oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    // Looks up the target viewer server's embedded name, sub-server URL,
                    // main-server URL and path. Only the sub-server URL and the name in the error
                    // text are used here.
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }

                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                // The query is parameterised by the viewer server ID alone. It fetches the servlet
                // address and codebase stored for that server, and GetData must return exactly 1.
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                // Only VUESERVLET_DLL is tested for DBNull. A DBNull JVUE_CODEBASE becomes an
                // empty string through ToString and is still passed on.
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // Codebase is passed before the servlet. ViewHtml records sViewUser for cache
                    // clearing and shows the form.
                    ViewHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
                // ViewHtml reports its own exceptions in a message box and does not rethrow, so
                // this line returns 1 once the page step has run.
                iRet = 1;
                return iRet;
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;                
                // The user sees the message before it is logged. A failure while logging is
                // ignored so the -1 result still reaches the caller.
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
                return iRet;
            }
            finally
            {
                oDsViewDocs = null;
                sFiles = null;
                oDs = null;
            }
        }


        /// <summary>
        /// Navigate the control based on URL without showing the form
        /// </summary>
        public int PreviewViewDocuments(int viDocID, int viRevNo, int viVerNo, int viJviewServerID, DataSet voDsDocDetails, ref string sHtmlScript, ref string rsErr)
        {
            // Follows the same replication and server steps as ViewDocuments, but returns the page
            // through sHtmlScript instead of loading it into this form. On failure it logs the
            // error, sets rsErr and returns -1 without a message box.
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        // The same readiness filter as in ViewDocuments: a row for this file on
                        // this server with ReplicaCached status skips replication.
                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // Only the current row is marked, so another row with the same FILE_ID
                            // is found by the filter on its own pass.
                            dr["SERVER_ID"] = viJviewServerID;
                            dr["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // The main-server call passes Type.Missing where the satellite branch passes
                    // the sub-server URL.
                    iRet = oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.ViewDocuments(viDocID, viRevNo, viVerNo, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }

                string sJviewServlet = string.Empty;
                // Only the servlet column is read. PreviewViewHtml derives the applet codebase
                // from that same value.
                sFiles[0] = "*, SELECT  VUESERVLET_DLL  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {

                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    // The servlet value is passed as PreviewViewHtml's sCodebase parameter. That
                    // method uses it whole for JVUESERVER and trims it at the last '/' for
                    // CODEBASE.
                    PreviewViewHtml(sViewUser, sJviewServlet, sViewFilePath, ref sHtmlScript, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
                // A PreviewViewHtml that warned and returned early leaves sHtmlScript empty, yet
                // this line still returns 1. Callers should check the script as well as the return
                // value.
                iRet = 1;
                return iRet;
            }
            catch (System.Exception oException)
            {
                // Unlike the other view methods, the preview path shows no message box and leaves
                // error reporting to the caller through rsErr.
                iRet = -1;
                rsErr = oException.Message;
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
                return iRet;
            }
            finally
            {
                oDsViewDocs = null;
                sFiles = null;
                oDs = null;
            }
        }


        /// <summary>
        /// To generate the HTML
        /// </summary>
        private void PreviewViewHtml(string sUserNameAplet, string sCodebase, string sServerCachePath, ref string sHtmlScript, ref string serr)
        {
            // The output is cleared first, so an early return or an exception leaves the caller
            // with an empty string rather than an older page.
            sHtmlScript = string.Empty;
            string sGuiFile = string.Empty;
            try
            {
                // A value with no '/' cannot be split into a codebase. The user is warned with
                // message M_2228 and the method returns with an empty script.
                if (sCodebase.Contains("/") == false)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2228"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The preview always uses its own GUI file, whatever the PrintScreen hook state
                // that the other builders check.
                sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"PREVUE.gui\" >";
                sHtmlScript = "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\nfunction myFunction()    \r\n{    \r\n}  \r\n</script>    \r\n</head>    \r\n<bodyonload=\"window.focus();\">    \r\n<form id=\"form1\" runat=\"server\" >    \r\n<APPLET   \r\nNAME=\"JVue\"    \r\nCODE=\"com.cimmetry.jvue.JVue.class\"   \r\nCODEBASE=\"" +
                    sCodebase.Substring(0, sCodebase.LastIndexOf("/")) +
                    "\"   \r\nARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\nHSPACE=\"0\" VSPACE=\"0\"   \r\nWIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" +
                    sUserNameAplet +
                    "\">   \r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n<param name=\"failure_url\" value=\"failure.html\">   \r\n<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                    sGuiFile +
                    "  \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sCodebase +
                    "\">   \r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n<p><h3><b>You have no Java plug-in installed</b></h3></p>  <PARAM NAME=\"FILENAME\" VALUE=\"server://" +
                    sServerCachePath +
                    "\">  \r\n</APPLET>   \r\n<APPLET    </form>    </body>    </html>";
            }
            catch (System.Exception oExe)
            {
                MessageBox.Show(oExe.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Builds preview HTML for an associated item, identified by iAssociatedID, through the
        /// same replication and config steps. It returns nothing: the caller reads sHtmlScript and
        /// rsErr, and on failure a message box is also shown.
        /// </summary>
        public void PreView_Associated(int iAssociatedID, int viJviewServerID, DataSet voDsDocDetails, ref string sHtmlScript, ref string rsErr)
        {
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();            
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // After a successful request, every row with this FILE_ID is marked
                            // for this server. Later rows for the same file then match the filter
                            // and are skipped.
                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // The associated-item call takes no DataSet. It fills the view user, the file
                    // path and the server path.
                    iRet = oTools.View_Associated(iAssociatedID, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.View_Associated(iAssociatedID, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }

                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {

                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    // Passes the servlet as the codebase value, as PreviewDocuments does. The
                    // preview's CODEBASE is therefore the servlet address trimmed at its last '/'.
                    PreviewViewHtml(sViewUser, sJviewServlet, sViewFilePath, ref sHtmlScript, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
                // A message box is shown here, unlike PreviewViewDocuments, so a caller showing
                // its own message would show it twice.
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
            }
        }


        /// <summary>
        /// Call the Markup function of the control
        /// </summary>
        public int CreateMarkup(int viDocID, int viRevNo, int viVerNo, int viJviewServerID, DataSet voDsDocDetails, ref string smarkupserver, ref string sJviewMainFile, ref string rsErr)
        {
            // Opens a document in the applet's markup mode as a modal dialog and returns 1 once
            // that dialog has closed. On success it also passes back the cache file path and view
            // user used for the session. It returns -1 with rsErr set on failure.
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // All rows for the replicated file are marked, so duplicates of that
                            // FILE_ID are not replicated again.
                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // CreateMarkup on Tools mirrors ViewDocuments' argument order. The main-server
                    // call passes Type.Missing for the URL.
                    iRet = oTools.CreateMarkup(viDocID, viRevNo, viVerNo, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.CreateMarkup(viDocID, viRevNo, viVerNo, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    // The flag must be set before MarkupHtml, because MarkupHtml calls ShowDialog
                    // and FormClosing runs while that call is still open. Setting it later would
                    // let the markup session's cache be cleared on close.
                    bIsmarkupCreate = true;
                    iJviewServer = viJviewServerID;
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // false selects the script line that switches the applet into markup mode
                    // rather than opening existing markups.
                    MarkupHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath,false, ref rsErr);
                    // These outputs are written only after the modal dialog has closed. An
                    // exception before this point leaves the caller's values unchanged.
                    sJviewMainFile = sViewFilePath;
                    smarkupserver = sViewUser;
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
                iRet = 1;
                return iRet;
            }
            catch (System.Exception oException)
            {               
                iRet = -1;
                rsErr = oException.Message;
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
               
                return iRet;
            }
            finally
            {
                oDsViewDocs = null;
            }
        }

        /// <summary>
        /// Call the ViewMarkup function of the control
        /// </summary>
        public void ViewMarkups(int viDocID, int viRevNo, int[] viMarkupID, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            // Opens the markups listed in viMarkupID over a document revision in a modal dialog.
            // Success or failure is reported only through rsErr and the message box.
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // Marks every row of the file once its replica request succeeds, so
                            // the same FILE_ID is not requested twice.
                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // The markup ID array is passed to Tools, which returns the view user and file
                    // path used to build the page.
                    iRet = oTools.ViewMarkups(viDocID, viRevNo, viMarkupID, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.ViewMarkups(viDocID, viRevNo, viMarkupID, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();

                    // true makes MarkupHtml's start-up script open all markups with
                    // openMarkup("*").
                    MarkupHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath, true, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
            }
            finally
            {
                oDsViewDocs = null;
            }
        }

        /// <summary>
        /// Call the ViewMarkup function of the control
        /// </summary>
        public void ViewMarkups(int viDocID, int viRevNo, int iAssoVerNo, int viMarkupID, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            // Takes a single markup ID plus an associated version number, and otherwise follows
            // the same steps as the array overload.
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // The Tools overload with the associated version number is called, with
                    // Type.Missing as the URL on the main server.
                    iRet = oTools.ViewMarkups(viDocID, viRevNo, iAssoVerNo, viMarkupID, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.ViewMarkups(viDocID, viRevNo, iAssoVerNo, viMarkupID, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();

                    // The page is opened modally in view-markup mode.
                    MarkupHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath, true, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
            }
            finally
            {
                oDsViewDocs = null;
            }
        }

        /// <summary>
        /// Navigate the markup associated based on URL
        /// </summary>
        public void View_Associated(int iAssociatedID, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            // Opens an associated item in the full viewer, shown without blocking. Errors go to
            // rsErr, a message box and the log.
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // All rows sharing the replicated FILE_ID are marked as cached on this
                            // server.
                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // The call fills sViewUser and sViewFilePath, which ViewHtml then writes into
                    // the page.
                    iRet = oTools.View_Associated(iAssociatedID, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.View_Associated(iAssociatedID, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }

                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // ViewHtml records the view user, so closing this form clears that user's
                    // cache.
                    ViewHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
            }

        }


        /// <summary>
        /// Navigate the markup associated based on URL
        /// </summary>
        public void View_Associated(int iAssociatedID, int iAssoVerNo, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            // Does the same as the other View_Associated overload, but forwards iAssoVerNo to
            // Tools so that a particular associated version is opened.
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // The version number sits between the associated ID and the login name in this
                    // Tools overload.
                    iRet = oTools.View_Associated(iAssociatedID, iAssoVerNo, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.View_Associated(iAssociatedID,iAssoVerNo, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }

                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    ViewHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
            }

        }


        /// <summary>
        /// Call the Compare function of the control
        /// </summary>
        public void CompareDocument(System.Data.DataSet oDsCompareDocDetails, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {           
            // Opens two documents side by side in the applet's compare mode as a modal dialog. The
            // document pair is described by oDsCompareDocDetails and resolved by Tools into cache
            // paths.
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            // Tools fills this as an array. CompareHtml reads elements 0 and 1, so a shorter array
            // ends in the message box in CompareHtml's catch.
            string[] sViewFilePath = null;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // Every row for the replicated file is marked, so the file is
                            // requested only once even if both compared documents share it.
                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // The compare call returns the view user and an array of file paths rather
                    // than a single path.
                    iRet = oTools.CompareDocument(oDsCompareDocDetails, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, Type.Missing, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    iRet = oTools.CompareDocument(oDsCompareDocDetails, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, sSubServer1, ref oDsViewDocs, ref sServerPath, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }

                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();

                    // CompareHtml shows the form modally, so this method returns only after the
                    // compare window closes.
                    CompareHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
                
            }
            finally
            {
                oDsViewDocs = null;
            }
        }
        #endregion
        #region "Manage Caches"
        /// <summary>
        /// Opens a single file, identified by iFileId, rather than a document revision. It uses the
        /// Tools overload that returns the server path next to the file path. The form is shown
        /// without blocking.
        /// </summary>
        public void ViewDocuments(int iFileId, int viJviewServerID, DataSet voDsDocDetails, ref string rsErr)
        {
            Int32 iRet = -1;
            DataSet oDsViewDocs = new DataSet();
            string sViewUser = oTools.LoginName;
            string sServerPath = string.Empty;
            string sViewFilePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                if (voDsDocDetails != null && voDsDocDetails.Tables.Count > 0 && voDsDocDetails.Tables[0].Rows.Count > 0)
                {
                    int iFileID = -1;
                    foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                    {
                        System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                        System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                        if (drCanCopy == null || drCanCopy.Length == 0)
                        {
                            iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                            if (iRet < 0)
                                throw new System.Exception(rsErr);

                            // All rows with the replicated FILE_ID are marked so the loop does not
                            // request the same file again.
                            foreach (DataRow drCopy in voDsDocDetails.Tables[0].Select("FILE_ID = " + iFileID))
                            {
                                drCopy["SERVER_ID"] = viJviewServerID;
                                drCopy["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                            }
                        }
                    }
                }
                else
                    throw new System.Exception("Select a document to view.");

                if (viJviewServerID == oTools.MainServerID)
                {
                    // Like the satellite call below, the main-server call receives the file path
                    // before the server path.
                    iRet = oTools.ViewDocuments(iFileId, oTools.LoginName, oTools.MainServerID, ref sViewUser, ref sViewFilePath, ref sServerPath, Type.Missing, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }
                else
                {
                    string sEmbeddedServerName = string.Empty;
                    string sSubServer1 = string.Empty;
                    string sServerPath1 = string.Empty;
                    string sMainServer1 = string.Empty;
                    oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                    string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                    if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                    {
                        throw new System.Exception(sErrMsg);
                    }
                    // The satellite overload takes the sub-server URL as its last argument before
                    // the error text, unlike the document-revision calls.
                    iRet = oTools.ViewDocuments(iFileId, oTools.LoginName, viJviewServerID, ref sViewUser, ref sViewFilePath, ref sServerPath, sSubServer1, ref rsErr);
                    if (iRet < 1)
                        throw new System.Exception(rsErr);
                }

                string sJviewServer = string.Empty;
                string sJviewServlet = string.Empty;
                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                if (iRet != 1)
                    throw new System.Exception(rsErr);

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                {
                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                    // ViewHtml records sViewUser for clearing the cache on close.
                    ViewHtml(sViewUser, sJviewServer, sJviewServlet, sViewFilePath, ref rsErr);
                }
                else
                    throw new System.Exception("Failed to get viewer details.");
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
                System.Windows.Forms.MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
            }
        }

        /// <summary>
        /// Create file replication request.
        /// </summary>
        private int RaiseReplicationRequest(int viFileID, int viserverId, bool bIsForceReplicate, ref string rsErr)
        {
            // Checks permission to copy a file and then raises a replication request for it on the
            // given server. It returns the non-1 permission result unchanged, the Tools result, or
            // -1 with rsErr set. Callers in this class abort only on negative values, so a
            // permission result of 0 lets them continue.
            int iRet = -1;
            int iIsFileRepAllowed = -1;            
            string sEmbeddedServerName = string.Empty;
            string sSubServer = string.Empty;
            string sServerPath = string.Empty;
            string sMainServer = string.Empty;
            string sMainRepError = string.Empty;
            try
            {
                // Shows the wait cursor for the duration of the server calls. The finally block
                // restores the default cursor on every path, including early returns.
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // File IDs of 0 or less skip the permission check. A FILE_ID that failed to parse
                // arrives here as 0.
                if (viFileID > 0)
                {
                    iRet = oTools.CanCopyFileToLocalServer(viFileID, ref rsErr);
                    if (iRet != 1)
                    {
                        return iRet;
                    }
                }
              
                // Replication must be enabled in the cache settings, shown by a result of exactly
                // 1. Any other value returns -1 with message M_6779 and no request is made.
                iIsFileRepAllowed = oTools.oIShowObj.GetFileRepCacheDtls(ref sMainRepError);
                if (iIsFileRepAllowed == 1)
                {
                    if (viserverId == oTools.MainServerID)
                    {
                        // bIsForceReplicate is forwarded unchanged; every caller in this class
                        // passes true. The main server gets Type.Missing as its URL.
                        iRet = oTools.RaiseReplicationRequest(viFileID, viserverId, Type.Missing, bIsForceReplicate, ref rsErr);
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        return iRet;
                    }
                    else
                    {                        
                        // A satellite target needs a valid sub-server URL. Otherwise the exception
                        // is caught below, logged, and returned as -1 with its message in rsErr.
                        oTools.GetViewerServerDetails(viserverId, ref sEmbeddedServerName, ref sSubServer, ref sMainServer, ref sServerPath);
                        string sErrMsgs =
                            "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName +
                            "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                        if (Shared.CustomRegularExpressions.IsValidURL(sSubServer) == false)
                        {
                            throw new System.Exception(sErrMsgs);
                        }
                        iRet = oTools.RaiseReplicationRequest(viFileID, viserverId, sSubServer, bIsForceReplicate, ref rsErr);
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        return iRet;
                    }
                }
                else
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    rsErr = WMsg.MsgManager.GetMessage("M_6779");
                    iRet = -1;
                    return iRet;
                }
            }
            catch (System.Exception exp)
            {
                iRet = -1;
                rsErr = exp.Message;
                this.Cursor = System.Windows.Forms.Cursors.Default;
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "RaiseReplicationRequest", this.Name, " AutoVue");
                }
                catch { }
                return iRet;
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Prints each permitted document in oDsDocprint through a hidden applet. Documents are
        /// first replicated to the viewer server and assigned printers by sheet size. It returns 1
        /// and a copy of the print set, in which IS_PERMITTED marks which rows printed, or -1 with
        /// rsErr and no message box.
        /// </summary>
        public int printDocumentServer(ArrayList vALDocIDs, int viJviewServerID, DataSet oDsDocprint, DataSet voDsDocDetails, ref DataSet roDsPrintInfo, ref string rsErr)
        {
            int iRet = -1;
            string sPrintUser = oTools.LoginName;
            string sPrintfilepath = string.Empty;
            int iDocId = -1;
            bool bIsBulk = false;
            string sServerCachePath = string.Empty;
            string[] sFiles = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                int iFileID = -1;
                // There is no emptiness check here, unlike the view methods. The loop needs
                // voDsDocDetails to have a first table.
                foreach (System.Data.DataRow dr in voDsDocDetails.Tables[0].Rows)
                {
                    System.Int32.TryParse(dr["FILE_ID"].ToString(), out iFileID);

                    System.Data.DataRow[] drCanCopy = voDsDocDetails.Tables[0].Select("FILE_ID  =  " + iFileID + " AND SERVER_ID = " + viJviewServerID + " AND STATUS = " + ((int)Shared.Enumerators.CacheFileStatus.ReplicaCached).ToString());
                    if (drCanCopy == null || drCanCopy.Length == 0)
                    {
                        iRet = RaiseReplicationRequest(iFileID, viJviewServerID, true, ref rsErr);
                        if (iRet < 0)
                            throw new System.Exception(rsErr);
                        // Only the current row is marked, so a later row with the same FILE_ID
                        // finds this one through the filter and skips replication.
                        dr["SERVER_ID"] = viJviewServerID;
                        dr["STATUS"] = (int)Shared.Enumerators.CacheFileStatus.ReplicaCached;
                    }
                }

                // The bulk decision is taken from the row count before printers are assigned. For
                // example, three print rows give bulk mode and one row does not.
                if (oDsDocprint != null && oDsDocprint.Tables.Count > 0 && oDsDocprint.Tables[0].Rows.Count > 1)
                {
                    bIsBulk = true;
                }
                else
                {
                    bIsBulk = false;
                }
                // May replace oDsDocprint with the set returned by the printer selector dialog. A
                // result below 1 is passed straight back with its rsErr text.
                iRet = GetPrintersForSheetSize(ref oDsDocprint, ref rsErr);
                if (iRet < 1)
                {
                    return iRet;
                }
                // A set with no tables after printer selection returns -1 with message M_6614.
                if (oDsDocprint == null || oDsDocprint.Tables.Count == 0)
                {
                    rsErr = WMsg.MsgManager.GetMessage("M_6614");
                    iRet = -1;
                    return iRet;
                }
                if (oDsDocprint != null && oDsDocprint.Tables.Count!=0 && oDsDocprint.Tables[0].Rows.Count > 0)
                {
                    // Rows are printed unless IS_PERMITTED is 0. Rows where it is null are
                    // included.
                    foreach (DataRow drrow in oDsDocprint.Tables[0].Select("IS_PERMITTED <> 0 OR IS_PERMITTED IS NULL"))
                    {
                        // In bulk mode a row with no assigned printer is marked permitted without
                        // being printed.
                        if (bIsBulk == true && drrow["PRINTER_NAME"] == System.DBNull.Value)
                        {
                            drrow["IS_PERMITTED"] = 1;
                        }
                        else
                        {
                            // An IDOC_ID that does not parse becomes 0 and is passed to
                            // PrintDocuments as is.
                            int.TryParse(drrow["IDOC_ID"].ToString(), out iDocId);
                            if (viJviewServerID == oTools.MainServerID)
                            {
                                // Fills sPrintUser and sPrintfilepath, which are the user and
                                // cache file handed to PrintHtml.
                                iRet = oTools.PrintDocuments(iDocId, oTools.LoginName, oTools.MainServerID, ref sPrintUser, ref sPrintfilepath, Type.Missing, ref sServerCachePath, ref rsErr);
                                // The row is marked permitted only when PrintDocuments returns
                                // 1, which also goes on to print; otherwise it is marked 0.
                                drrow["IS_PERMITTED"] = iRet == 1 ? 1 : 0;
                            }
                            else
                            {
                                string sEmbeddedServerName = string.Empty;
                                string sSubServer1 = string.Empty;
                                string sServerPath1 = string.Empty;
                                string sMainServer1 = string.Empty;
                                oTools.GetViewerServerDetails(viJviewServerID, ref sEmbeddedServerName, ref sSubServer1, ref sMainServer1, ref sServerPath1);
                                string sErrMsg = "Specified file needs to be saved in a satellite server [" + sEmbeddedServerName + "] and this server is not yet configured or not responding at this moment, Please contact your administrator";
                                if (Shared.CustomRegularExpressions.IsValidURL(sSubServer1) == false)
                                {
                                    throw new System.Exception(sErrMsg);
                                }

                                // The satellite call passes the validated sub-server URL in place
                                // of Type.Missing.
                                iRet = oTools.PrintDocuments(iDocId, oTools.LoginName, viJviewServerID, ref sPrintUser, ref sPrintfilepath, sSubServer1, ref sServerCachePath, ref rsErr);
                                drrow["IS_PERMITTED"] = iRet == 1 ? 1 : 0;
                            }
                            // Only rows whose PrintDocuments call returned 1 reach the applet.
                            // Other rows keep IS_PERMITTED at 0 and are skipped without an error.
                            if (iRet == 1)
                            {
                                string sJviewServer = string.Empty;
                                string sJviewServlet = string.Empty;
                                string sPrinterName = string.Empty;
                                string sPenName = string.Empty;
                                // A DBNull printer name becomes an empty string, which PrintHtml
                                // writes into the printer-name script call.
                                sPrinterName = drrow["PRINTER_NAME"].ToString();
                                // The pen column is optional, and an empty pen name is used when
                                // it is absent.
                                if (drrow.Table.Columns.Contains("PEN_NAME"))
                                {
                                    sPenName = drrow["PEN_NAME"].ToString();
                                }
                                
                                sFiles[0] = "*, SELECT  VUESERVLET_DLL,JVUE_CODEBASE  FROM CONFIG_JVUE WHERE SERVER_ID =  " + viJviewServerID;
                                // The viewer config is read again for each printed row, reusing
                                // oDs.
                                iRet = oTools.GetData(oTools.Native, sFiles, ref oDs, ref rsErr);
                                if (iRet != 1)
                                    throw new System.Exception(rsErr);

                                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["VUESERVLET_DLL"] != System.DBNull.Value)
                                {
                                    sJviewServlet = oDs.Tables[0].Rows[0]["VUESERVLET_DLL"].ToString();
                                    sJviewServer = oDs.Tables[0].Rows[0]["JVUE_CODEBASE"].ToString();
                                    // PrintHtml shows this form modally and returns only after the
                                    // page's print script navigates to the marker text and
                                    // wbViewer_Navigated closes the form. Rows therefore print one
                                    // after another.
                                    PrintHtml(sPrintUser, sJviewServer, sJviewServlet, sPrinterName, sPrintfilepath, sPenName, bIsBulk, ref rsErr);
                                }
                                else
                                    throw new System.Exception("Failed to get viewer details.");

                            }
                        }
                    }

                }

                // Commits the IS_PERMITTED edits before copying, so the caller receives a set
                // whose rows read as unchanged but carry the print outcome.
                oDsDocprint.AcceptChanges();
                roDsPrintInfo = oDsDocprint.Copy();
                iRet = 1;
                return iRet;
            }
            catch (System.Exception oException)
            {
                // Failures are only returned, not shown, and nothing is logged on this path.
                iRet = -1;
                rsErr = oException.Message;
                return iRet;
            }
        }

        /// <summary>
        /// Assigns printer names to print rows from sheet-size settings in WrenchConfig.xml, which
        /// sits in the application start-up folder. When more than one row remains, the user
        /// confirms the choice in frmPrinterSelector. It returns 1, or -1 with rsErr if the file
        /// cannot be read or any step throws.
        /// </summary>
        private int GetPrintersForSheetSize(ref DataSet oDs, ref string rsErr)
        {
            int iRet = -1;
            try
            {
                string sConfigPath = System.Windows.Forms.Application.StartupPath + "\\WrenchConfig.xml";
                System.Data.DataSet oDsConfig = new DataSet();
                // A missing or unreadable file throws here and becomes a -1 result.
                oDsConfig.ReadXml(sConfigPath);
                DataRow[] drAppNames =null;

                // A config with no tables skips every step and returns 1 with oDs unchanged.
                if (oDsConfig.Tables.Count > 0)
                {
                    if (oDsConfig.Tables[0].Rows.Count > 0)
                    {
                        // Only rows whose APP_NAME is SEETPRINTERSETTINGS are merged into oDs. The
                        // sheet-size lookup below reads them from oDs.Tables[1], so the print rows
                        // must be the only table already in oDs.
                        drAppNames = oDsConfig.Tables[0].Select("APP_NAME='SEETPRINTERSETTINGS'");
                         oDs.Merge(drAppNames);
                    }

                    // PRINTER_NAME is added when missing so that printDocumentServer can read it
                    // from every row without a column error.
                    if (!oDs.Tables[0].Columns.Contains("PRINTER_NAME"))
                    {
                        DataColumn oColumn = new DataColumn("PRINTER_NAME", typeof(System.String));
                        oDs.Tables[0].Columns.Add(oColumn);
                        oDs.AcceptChanges();
                    }

                    // With no printer settings, only the config table's empty schema is merged.
                    // The selector dialog is still offered when more than one row exists, so the
                    // user can choose printers by hand.
                    if (drAppNames == null || drAppNames.Length == 0)
                    {
                        oDs.Merge(oDsConfig.Tables[0].Clone());
                        if (oDs.Tables[0].Rows.Count > 1)
                        {
                            // The dialog edits the set passed by reference, and its DocData then
                            // replaces oDs for the caller.
                            frmPrinterSelector ofrmprintSelector = new frmPrinterSelector(ref oTools, ref oDs);
                            ofrmprintSelector.ePrintApplication = Shared.Enumerators.ControlSettings.PrintApplication.ManageDocuments;
                            ofrmprintSelector.ShowDialog();
                            oDs = ofrmprintSelector.DocData;
                            ofrmprintSelector.Dispose();

                        }
                        iRet = 1;
                        return iRet;
                    }
                    else
                    {
                        oDs.AcceptChanges();
                        DataRow[] sds;
                        int iSheetSizeID = -1;
                        
                        // Each row's SHEET_SIZE is matched to a KEY_NAME. For SHEET_SIZE 3, the
                        // row with KEY_NAME '3' supplies PRINTER_NAME from its KEY_VALUE; a sheet
                        // size that does not parse looks up '-1'.
                        foreach (DataRow dr in oDs.Tables[0].Rows)
                        {
                            iSheetSizeID = -1;
                            System.Int32.TryParse(dr["SHEET_SIZE"].ToString(), out iSheetSizeID);
                            sds = oDs.Tables[1].Select("KEY_NAME='" + iSheetSizeID + "'");
                            if (sds.Length > 0)
                            {
                                dr["PRINTER_NAME"] = sds[0]["KEY_VALUE"].ToString();
                            }
                        }
                        // Changes are committed so the selector and the caller see them as
                        // unchanged rows.
                        oDs.AcceptChanges();

                        // A single row keeps its looked-up printer and no dialog is shown.
                        if (oDs.Tables[0].Rows.Count > 1)
                        {
                            frmPrinterSelector ofrmprintSelector = new frmPrinterSelector(ref oTools, ref oDs);
                            ofrmprintSelector.ePrintApplication = Shared.Enumerators.ControlSettings.PrintApplication.ManageDocuments;
                            ofrmprintSelector.ShowDialog();
                            oDs = ofrmprintSelector.DocData;                           
                            ofrmprintSelector.Dispose();
                        }
                    }
                }

                iRet = 1;
            }
            catch (System.Exception oException)
            {
                iRet = -1;
                rsErr = oException.Message;
            }
            return iRet;
        }
        #endregion
        #region " Private Methods "

        /// <summary>
        /// To generate the HTML
        /// </summary>
        private void ViewHtml(string sUserNameAplet, string sCodebase, string sJVueServlet, string sServerCachePath, ref string serr)
        {
            // Builds the full-size viewer page for a server cache file, loads it into wbViewer,
            // records the view user for clearing on close and shows the form without blocking.
            // Exceptions end in a message box instead of reaching the caller.
            string sHtmlScript = string.Empty;
            string sGuiFile = string.Empty;
            try
            {
                // If the PrintScreen key is among the hooked keys, the applet loads the
                // DISABLE_PRINT GUI file; otherwise it loads ENABLE_PRINT.
                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.PrintScreen))
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }

                sHtmlScript = "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\nfunction myFunction()    \r\n{    \r\n}  \r\n</script>    \r\n</head>    \r\n<bodyonload=\"window.focus();\">    \r\n<form id=\"form1\" runat=\"server\" >    \r\n<APPLET   \r\nNAME=\"JVue\"    \r\nCODE=\"com.cimmetry.jvue.JVue.class\"   \r\nCODEBASE=\"" +
                    sCodebase +
                    "\"   \r\nARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\nHSPACE=\"0\" VSPACE=\"0\"   \r\nWIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" +
                    sUserNameAplet +
                    "\">   \r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n<param name=\"failure_url\" value=\"failure.html\">   \r\n<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                    sGuiFile +
                    "  \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sJVueServlet +
                    "\">   \r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n<p><h3><b>You have no Java plug-in installed</b></h3></p>  <PARAM NAME=\"FILENAME\" VALUE=\"server://" +
                    sServerCachePath +
                    "\">  \r\n</APPLET>   \r\n<APPLET    </form>    </body>    </html>";

                // Replaces any earlier entry, so only the most recent view user is cleared when
                // this form closes.
                sCacheclear = new string[1];
                sCacheclear[0] = sUserNameAplet;
                // Setting DocumentText loads the page and starts the applet. Show returns at once,
                // so the calling view method finishes while the window stays open.
                wbViewer.DocumentText = sHtmlScript;
                this.Show();
            }
            catch (System.Exception oExe)
            {
                System.Windows.Forms.MessageBox.Show(oExe.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ViewHtml(string sCodebase, string sJVueServlet, string sClientPath, ref string serr)
        {
            string sHtmlScript = string.Empty;
            string sGuiFile = string.Empty;
            try
            {
                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.PrintScreen))
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }

                sHtmlScript = "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\nfunction myFunction()    \r\n{    \r\n}  \r\n</script>    \r\n</head>    \r\n<bodyonload=\"window.focus();\">    \r\n<form id=\"form1\" runat=\"server\" >    \r\n<APPLET   \r\nNAME=\"JVue\"    \r\nCODE=\"com.cimmetry.jvue.JVue.class\"   \r\nCODEBASE=\"" +
                    sCodebase +
                    "\"   \r\nARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\nHSPACE=\"0\" VSPACE=\"0\"   \r\nWIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>   \r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n<param name=\"failure_url\" value=\"failure.html\">   \r\n<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                    sGuiFile +
                    "  \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sJVueServlet +
                    "\">   \r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n<p><h3><b>You have no Java plug-in installed</b></h3></p>  <PARAM NAME=\"FILENAME\" VALUE=\"upload://" +
                    sClientPath +
                    "\">  \r\n</APPLET>   \r\n<APPLET    </form>    </body>    </html>";

                wbViewer.DocumentText = sHtmlScript;
                this.Show();
            }
            catch (System.Exception oExe)
            {
                System.Windows.Forms.MessageBox.Show(oExe.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// To view the print dialoge
        /// </summary>
        private void PrintHtml(string sUserNameAplet, string sCodebase, string sJVueServlet, string sPrinterName, string sServerCachePath, string SPenName, bool bIsBulk, ref string serr)
        {
            // Prints one server cache file through an applet sized at zero, inside a small modal
            // window. The start-up script prints to the named printer and then navigates to a
            // marker text that closes the window.
            string sHtmlScript = string.Empty;
            string sGuiFile = string.Empty;

            try
            {
                // A codebase with no '/' shows message M_2222 and prints nothing.
                // printDocumentServer has already marked that row as permitted.
                if (sCodebase.Contains("/") == false)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2222"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.PrintScreen))
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }

                // Backslashes are doubled because the printer name and file path go into
                // JavaScript string literals. A printer name starting with two backslashes
                // therefore reaches the script as four. The script sets PRINTERNAME in the print
                // options, prints a one-item file list in batch, waits for it to finish, and then
                // sets window.location to the marker text.
                sHtmlScript = "<html>     <head>     <script>     \r\nfunction myFunction()    \r\n{var myApp = window.document.applets[\"JVue\"];window.document.applets[\"JVue\"].getActiveVueBean().getProfile().addString(\"PRINTOPTIONS\", \"PRINTERNAME\",\"" +
                    sPrinterName.Replace("\\", "\\\\") +
                    "\");  var pPropsClass = myApp.getClass(\"com.cimmetry.common.PrintProperties\"); var pProps = pPropsClass.newInstance(); pProps.setProfile(myApp.getActiveVueBean().getProfile()); var vectorClass = myApp.getClass(\"java.util.Vector\"); var fileList = vectorClass.newInstance();fileList.addElement(\"server://" +
                    sServerCachePath.Replace("\\", "\\\\") +
                    "\");myApp.batchPrint(fileList,pProps,true,true); \r\n var vcomp = myApp.waitForLastMethod(); \r\n window.location ='Document printer successfully';    \r\n}  \r\n</script>  Printing in progress'  \r\n</head>    \r\n<bodyonload=\"window.focus();\">    \r\n<form id=\"form1\" runat=\"server\" >    \r\n<APPLET   \r\nNAME=\"JVue\"    \r\nCODE=\"com.cimmetry.jvue.JVue.class\"   \r\nCODEBASE=\"" +
                    sCodebase +
                    "\"   \r\nARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\nHSPACE=\"0\" VSPACE=\"0\"   \r\nWIDTH=\"0%\" HEIGHT=\"0%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" +
                    sUserNameAplet +
                    "\">   \r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n<param name=\"failure_url\" value=\"failure.html\">   \r\n<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                    sGuiFile +
                    "  \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sJVueServlet +
                    "\">   \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sCodebase +
                    "\">   \r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n<p><h3><b>You have no Java plug-in installed</b></h3></p>   \r\n</APPLET>   \r\n<APPLET    </form>    </body>    </html>";


                // Records the print user, so the form's close after printing clears that user's
                // cache.
                sCacheclear = new string[1];
                sCacheclear[0] = sUserNameAplet;
                wbViewer.DocumentText = sHtmlScript;
                this.Text = "Processing print request";
                this.MaximizeBox = false;
                // The 250 by 70 window shows only the progress text, because the applet itself is
                // sized at zero.
                this.Size = new Size(250, 70);
                this.StartPosition = FormStartPosition.CenterScreen;
                // Blocks until wbViewer_Navigated sees the marker and closes the form. The two
                // property changes below therefore apply after the print has finished.
                this.ShowDialog();
                this.ShowInTaskbar = false;
                this.MaximizeBox = true;
                
            }
            catch (System.Exception oExe)
            {
                System.Windows.Forms.MessageBox.Show(oExe.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }


        /// <summary>
        /// To generate the markup view window
        /// </summary>
        private void MarkupHtml(string sUserNameAplet, string sCodebase, string sJVueServlet, string sServerCachePath, bool bIsview, ref string serr)
        {
            // Builds a markup page and shows it modally. bIsview selects between opening every
            // saved markup and switching into markup-creation mode.
            string sHtmlScript = string.Empty;
            string sGuiFile = string.Empty;
            string sViewMarkup = string.Empty;
            try
            {
                // true opens all existing markups with openMarkup("*"). false calls
                // setMarkupMode(true) so the user can draw new markups.
                if (bIsview == true)
                {
                    sViewMarkup = " myApp.openMarkup(\"*\");" ;
                }
                else
                {
                    sViewMarkup = "myApp.setMarkupMode(true);";
                }
                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.PrintScreen))
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }

                // The start-up script loads the file with setFile before running the markup call,
                // and the same file is also given as the FILENAME parameter. Backslashes are
                // doubled only inside the script string.
                sHtmlScript = "<html>     <head>   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\nfunction myFunction()    \r\n{\r\n var myApp = window.document.applets[\"JVue\"]; \r\n  \r\n  var Sfile1 = \"" +
                    sServerCachePath.Replace("\\", "\\\\") +
                    "\";\r\n  \r\n myApp.setFile(\"server://\"+ Sfile1 );\r\n" +
                    sViewMarkup +
                    "    \r\n}  \r\n</script>    \r\n</head>    \r\n<bodyonload=\"window.focus();\">    \r\n<form id=\"form1\">    \r\n<APPLET   \r\nNAME=\"JVue\"    \r\nCODE=\"com.cimmetry.jvue.JVue.class\"   \r\nCODEBASE=\"" +
                    sCodebase +
                    "\"  \r\nARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\nHSPACE=\"0\" VSPACE=\"0\"   \r\nWIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" +
                    sUserNameAplet +
                    "\">  <PARAM NAME=\"FILENAME\" VALUE=\"server://" +
                    sServerCachePath +
                    "\">  \r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n<param name=\"failure_url\" value=\"failure.html\">   \r\n<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                    sGuiFile +
                    "  \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sJVueServlet +
                    "\">   \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sCodebase +
                    "\">   \r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n<p><h3><b>You have no Java plug-in installed</b></h3></p>   \r\n</APPLET>   \r\n<APPLET    </form>    </body>    </html>";

                // Records the markup user. FormClosing still skips clearing when CreateMarkup has
                // set bIsmarkupCreate.
                sCacheclear = new string[1];
                sCacheclear[0] = sUserNameAplet;
                wbViewer.DocumentText = sHtmlScript;

                // Blocks until the user closes the window, which is when CreateMarkup writes back
                // its outputs.
                this.ShowDialog();
            }
            catch (System.Exception oExe)
            {
                System.Windows.Forms.MessageBox.Show(oExe.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// To generate the compare HTML to view
        /// </summary>
        private void CompareHtml(string sUserNameAplet, string sCodebase,string sJvueServlet, string[] sServerCachePath, ref string serr)
        {
            // Builds a compare page that loads element 0 of sServerCachePath as the main file and
            // element 1 as the compare file, then shows it modally.
            string sHtmlScript = string.Empty;
            string sGuiFile = string.Empty;
            try
            {
                // A codebase with no '/' shows message M_2215 and opens nothing.
                if (sCodebase.Contains("/") == false)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2215"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (Shared.KeyboardEventHandler.HookedKeys.Contains(Keys.PrintScreen))
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"DISABLE_PRINT.gui\" >";
                }
                else
                {
                    sGuiFile = "  \r\n<PARAM NAME=\"GUIFILE\" VALUE=\"ENABLE_PRINT.gui\" >";
                }

                // Both paths have their backslashes doubled for the script strings. An array with
                // fewer than two entries throws here and ends in the message box below.
                sHtmlScript = "<html>     <head runat=/\"server/\">   <link rel=alternate media=print href=\"blank.htm\">   <script>     \r\nfunction myFunction()    \r\n{\r\n var myApp = window.document.applets[\"JVue\"]; \r\n  \r\n  var Sfile = \"" +
                    sServerCachePath[0].Replace("\\", "\\\\") +
                    "\";\r\n   \r\n  var Sfile1 = \"" +
                    sServerCachePath[1].Replace("\\", "\\\\") +
                    "\";\r\n  \r\n myApp.setFile(\"server://\"+ Sfile );\r\n\r\n myApp.setCompareFile(\"server://\"+ Sfile1 );\r\n    \r\n}  \r\n</script>    \r\n</head>    \r\n<bodyonload=\"window.focus();\">    \r\n<form id=\"form1\" runat=\"server\" >    \r\n<APPLET   \r\nNAME=\"JVue\"    \r\nCODE=\"com.cimmetry.jvue.JVue.class\"   \r\nCODEBASE=\"" +
                    sCodebase +
                    "\"   \r\nARCHIVE=\"jvue.jar,jogl.jar,gluegen-rt.jar\"   \r\nHSPACE=\"0\" VSPACE=\"0\"   \r\nWIDTH=\"100%\" HEIGHT=\"100%\" MAYSCRIPT>  <param name=\"USERNAME\" VALUE=\"" +
                    sUserNameAplet +
                    "\">   \r\n<PARAM NAME=\"ONINIT\" VALUE=\"myFunction();\">   \r\n<PARAM NAME=\"EMBEDDED\" VALUE=\"true\">   \r\n<PARAM NAME=\"VERBOSE\" VALUE=\"false\">   \r\n<PARAM NAME=\"CACHEUI\" VALUE=\"false\" >   \r\n<PARAM NAME=\"ENABLEEMF\" VALUE=\"true\" >   \r\n<PARAM NAME=\"NOCOOKIES\" VALUE=\"true\" >    \r\n<param name=\"failure_url\" value=\"failure.html\">   \r\n<PARAM NAME=\"PDFCACHELEVEL\" VALUE=\"High\" >    \r\n<PARAM NAME=\"USEMESHCACHE\" VALUE=\"0\" >  " +
                    sGuiFile +
                    "  \r\n<PARAM NAME=\"JVUESERVER\" VALUE=\"" +
                    sJvueServlet +
                    "\">   \r\n<p><h2><b>JRE 6.0 or greater is required</b></h2></p>   \r\n<p><h3><b>You have no Java plug-in installed</b></h3></p>   \r\n</APPLET>   \r\n<APPLET    </form>    </body>    </html>";

                sCacheclear = new string[1];
                sCacheclear[0] = sUserNameAplet;
                wbViewer.DocumentText = sHtmlScript;
                // Modal, so CompareDocument returns only once this window is closed.
                this.ShowDialog();
            }
            catch (System.Exception oExe)
            {
                System.Windows.Forms.MessageBox.Show(oExe.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
       
        #endregion
        #region "Events"
        /// <summary>
        /// Closes the print window once the print script has navigated to its marker text. Closing
        /// ends PrintHtml's ShowDialog and runs FormClosing, which clears the print user's cache.
        /// </summary>
        private void wbViewer_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (e.Url.ToString().Contains("Document printer successfully"))
            {
                this.Close();
            }
        }

        /// <summary>
        /// Wired to LocationChanged in the designer and left empty.
        /// </summary>
        private void wbViewer_LocationChanged(object sender, EventArgs e)
        {            
        }

        private int SaveMarkup(int iJviewServer,string sJviewServer,ref string sErr)
        {
            int iRet = -1;
            try
            {                
                return iRet;
            }
            catch (System.Exception oException)
            {               
                sErr = oException.Message;
                iRet = -1;
                return iRet;
            }
           
        }
        #endregion
    }
}
