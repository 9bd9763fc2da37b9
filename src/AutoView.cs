/*
 * Two dialogs that each host a document control. For frmAutoView, the host sets the public
 * properties and then shows the form. Load turns the Send button and the markup toolbars on or
 * off, then calls ViewMarkup, which loads the source file and any markup and picks a zoom. The
 * toolbar buttons pass the document ID to oTools.oIShowObj. Both ViewMarkup and FormClosed use
 * avx.ini in the folder found by cutting "\system32" off the system folder path; closing the form
 * also copies that file's print orientation into SYS_CONFIG. frmAutoViewCompare gives its compare
 * control two file paths when it loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Shared;

namespace AutoVue
{
    #region RALNEVIAAutoViwer

    public class frmAutoView : System.Windows.Forms.Form
    {
        /// <summary>
        /// The viewer control that every load, zoom and markup call goes through. FormClosed sets
        /// it to null, so nothing may use it after the form has closed.
        /// </summary>
        private AxAUTOVUEXLib.AxAutoVueX avWrench;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// tools object passed in by the host application
        /// </summary>
        private Shared.Tools oTools;
        /// <summary>
        /// Empty means no document is given to the viewer, and sExtension stays empty in
        /// ViewMarkup, which leads to ZoomFit.
        /// </summary>
        private string sSourceFilePath = "";
        /// <summary>
        /// True by default, so printing stays on unless the host clears it; both ViewMarkup and
        /// FormClosed read it.
        /// </summary>
        private bool bPrintPermission = true;
        private string sMarkupFileLocation = "";
        /// <summary>
        /// Read only in Load: 0 hides the four markup toolbars, and any other value shows them.
        /// </summary>
        private int iMarkupEditMode = 0;
        /// <summary>
        /// -1 by default; tsbRoute_Click acts only when this is above 0, while check in/out and
        /// replace pass it on unchanged.
        /// </summary>
        private int iDoc_ID = -1;
        /// <summary>
        /// Read only in Load, where it decides whether the Send button is enabled.
        /// </summary>
        private bool bLatest = true;
        private System.Windows.Forms.ToolStrip tsWrenchButtons;
        private System.Windows.Forms.ToolStripButton tsbRoute;
        private System.Windows.Forms.ToolStripButton tsbCheckInOut;
        private System.Windows.Forms.ToolStripButton tsbReplace;
        private System.Windows.Forms.ToolStripButton tsbCreateMarkUps;



        /// <summary>
        /// Set this to allow or deny printing of the document
        /// </summary>
        public bool PrintPermission
        {
            // Read when the document is loaded and again when the form closes, so it should be set
            // before the form is shown and not changed afterwards.
            set
            {
                bPrintPermission = value;
            }
            get
            {
                return bPrintPermission;
            }
        }
        /// <summary>
        /// set this to the doc ID of the document
        /// </summary>
        public int iDoc_Object_ID
        {
            // Read each time a toolbar button is clicked, so unlike the other properties a later
            // change still takes effect.
            set
            {
                iDoc_ID = value;
            }
            get
            {
                return iDoc_ID;
            }
        }
        /// <summary>
        /// set this to true to if the doc version is latest for sending the doc to works flow
        /// </summary>
        public bool LatestDoc
        {
            set
            {
                bLatest = value;
            }
            get
            {
                return bLatest;
            }
        }
        /// <summary>
        /// To set the source file path
        /// </summary>
        public string SourceFile
        {
            set
            {
                sSourceFilePath = value;
            }
            get
            {
                return sSourceFilePath;
            }
        }
        /// <summary>
        /// to set the markup document file path
        /// </summary>
        public string MarkupFileLocation
        {
            set
            {
                sMarkupFileLocation = value;
            }
            get
            {
                return sMarkupFileLocation;
            }
        }
        /// <summary>
        /// 0 -> hides the markup toolbars
        /// any other value -> shows all the markup toolbars
        /// </summary>
        public int MarkupEditMode
        {
            set
            {
                iMarkupEditMode = value;
            }
            get
            {
                return iMarkupEditMode;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="roTools"></param>
        public frmAutoView(ref Shared.Tools roTools)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Kept for status messages, SQL and the workflow and check in/out calls, and passed by
            // reference to CWEIManager in Load.
            oTools = roTools;
        }
        /// <summary>
        /// Initilises the ui 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmAutoView_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Only the latest version can be sent, so the Send button is disabled for any
                // older version.
                if (bLatest == false)
                {
                    tsbRoute.Enabled = false;
                }
                else
                {
                    tsbRoute.Enabled = true;
                }
                // The toolbar flags are set before ViewMarkup so that the document opens with the
                // toolbar state already chosen; both branches then load the document the same way.
                if (iMarkupEditMode == 0)
                {
                    avWrench.MrkColorsToolbar = false;
                    avWrench.MrkEntitiesToolbar = false;
                    avWrench.MrkMainToolbar = false;
                    avWrench.MrkPensToolbar = false;
                    ViewMarkup();
                }
                else
                {
                    avWrench.MrkColorsToolbar = true;
                    avWrench.MrkEntitiesToolbar = true;
                    avWrench.MrkMainToolbar = true;
                    avWrench.MrkPensToolbar = true;
                    ViewMarkup();
                }

                // The manager is initialised after the document has loaded, with an empty section.
                // Any exception in this method is swallowed with no message, and the form stays
                // open.
                CWEIManager oManager = new CWEIManager(ref oTools);
                object oForm = this;
                String sSection = "";
                oManager.Initialise("AutoVue.dll", "frmAutoView", ref oForm, ref sSection);
            }
            catch
            {
            }
        }
        /// <summary>
        /// currently not doing anyting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmAutoView_Activated(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// to view the selected document
        /// has two modes
        /// 1. Loading markup
        /// 2. Loading source document without any markup
        /// </summary>
        private void ViewMarkup()
        {
            string[] oFiles = null;
            oTools.Msg("Initilising...");
            Cursor.Current = Cursors.WaitCursor;
            // Stays empty when no source file is loaded, and then the zoom step falls through to
            // ZoomFit.
            String sExtension = String.Empty;

            try
            {
                // Without print permission the viewer's print option is switched off in avx.ini
                // beside the Windows folder (found as in FormClosed) before the document is loaded.
                if (bPrintPermission == false)
                {
                    // "\\system32" is 9 characters long, so a system folder of C:\Windows\system32
                    // gives C:\Windows, and the file written is C:\Windows\avx.ini.
                    int iLen = "\\system32".Length;
                    String sPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    // Writes Print=1 under the [Disable] section of avx.ini before the viewer
                    // loads anything.
                    WritePrivateProfileString("Disable", "Print", "1", sPath.Substring(0, sPath.Length - iLen) + "\\avx.ini");
                }
                // The source path is given to the control only if it is set and the file exists;
                // otherwise SRC is left untouched.
                if (sSourceFilePath.Equals("") == false && File.Exists(sSourceFilePath))
                {
                    avWrench.SRC = sSourceFilePath;
                    sExtension = Path.GetExtension(sSourceFilePath);
                }
                
                // Markup is enabled only for an existing folder. If it holds exactly one file,
                // that file's path is passed; if it holds none or several, the folder path is
                // passed instead. For example, a folder that holds only a.mkp passes ...\a.mkp,
                // and an empty folder passes the folder itself.
                if (sMarkupFileLocation.Equals("") == false && Directory.Exists(sMarkupFileLocation))
                {
                    avWrench.EnableMarkup(true);
                    oFiles = Directory.GetFiles(sMarkupFileLocation);
                    if (oFiles.Length == 1)
                    {
                        avWrench.SetMarkupMode(oFiles[0]);
                    }
                    else
                    {
                        avWrench.SetMarkupMode(sMarkupFileLocation);
                    }
                }

                // The view is first reset to full resolution. Word, PDF and text files are then
                // fitted to the page width and all others to the whole view. The extension is
                // trimmed and upper-cased first, so ".Pdf" counts as ".PDF".
                avWrench.ZoomFullResolution();
                if (sExtension.Trim().ToUpper() == ".DOC" || sExtension.Trim().ToUpper() == ".PDF" || sExtension.Trim().ToUpper() == ".TXT" || sExtension.Trim().ToUpper() == ".DOCX")
                {
                    avWrench.ZoomWidth();
                }
                else
                {
                    avWrench.ZoomFit();
                }
            }
            catch (Exception oExp)
            {
                // Showing the message is wrapped in its own try, so a failure there cannot escape
                // the handler.
                try { MessageBox.Show(oExp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                catch { }
            }


            // This runs after the catch, so the status message and cursor are restored even when
            // loading fails.
            oTools.Msg();
            Cursor.Current = Cursors.Default;
        }

        #region Dll Imports

        /// <summary>
        /// Declares the Win32 call that writes one key into a section of an INI file.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,string key,string val,string filePath);
        
        #endregion
        /// <summary>
        /// Any exception thrown during disposal, including from the base class, is swallowed.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if(components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose (disposing);
            }
            catch
            {
            }
        }
        #region "DESIGNER CODE"

        /// <summary>
        /// Built by the designer. It wires Load, Activated and FormClosed, and it sets up the
        /// Create Markup button disabled and hidden, so that button never shows.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoView));
            this.avWrench = new AxAUTOVUEXLib.AxAutoVueX();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tsWrenchButtons = new System.Windows.Forms.ToolStrip();
            this.tsbRoute = new System.Windows.Forms.ToolStripButton();
            this.tsbCheckInOut = new System.Windows.Forms.ToolStripButton();
            this.tsbReplace = new System.Windows.Forms.ToolStripButton();
            this.tsbCreateMarkUps = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.avWrench)).BeginInit();
            this.panel1.SuspendLayout();
            this.tsWrenchButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // avWrench
            // 
            this.avWrench.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avWrench.Enabled = true;
            this.avWrench.Location = new System.Drawing.Point(4, 4);
            this.avWrench.Margin = new System.Windows.Forms.Padding(8);
            this.avWrench.Name = "avWrench";
            this.avWrench.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("avWrench.OcxState")));
            this.avWrench.Size = new System.Drawing.Size(886, 542);
            this.avWrench.TabIndex = 0;
            this.avWrench.UseWaitCursor = true;
            this.avWrench.ModeChanged += new AxAUTOVUEXLib._DAutoVueXEvents_ModeChangedEventHandler(this.avWrench_ModeChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.avWrench);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4);
            this.panel1.Size = new System.Drawing.Size(894, 550);
            this.panel1.TabIndex = 89;
            // 
            // tsWrenchButtons
            // 
            this.tsWrenchButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRoute,
            this.tsbCheckInOut,
            this.tsbReplace,
            this.tsbCreateMarkUps});
            this.tsWrenchButtons.Location = new System.Drawing.Point(0, 0);
            this.tsWrenchButtons.Name = "tsWrenchButtons";
            this.tsWrenchButtons.Size = new System.Drawing.Size(894, 25);
            this.tsWrenchButtons.TabIndex = 91;
            // 
            // tsbRoute
            // 
            this.tsbRoute.Image = ((System.Drawing.Image)(resources.GetObject("tsbRoute.Image")));
            this.tsbRoute.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRoute.Name = "tsbRoute";
            this.tsbRoute.Size = new System.Drawing.Size(56, 22);
            this.tsbRoute.Text = "&Send";
            this.tsbRoute.ToolTipText = "Click to send the Document";
            this.tsbRoute.Click += new System.EventHandler(this.tsbRoute_Click);
            // 
            // tsbCheckInOut
            // 
            this.tsbCheckInOut.Image = ((System.Drawing.Image)(resources.GetObject("tsbCheckInOut.Image")));
            this.tsbCheckInOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCheckInOut.Name = "tsbCheckInOut";
            this.tsbCheckInOut.Size = new System.Drawing.Size(76, 22);
            this.tsbCheckInOut.Text = "&Check out";
            this.tsbCheckInOut.ToolTipText = "Click here to edit documents in native application";
            this.tsbCheckInOut.Click += new System.EventHandler(this.tsbCheckInOut_Click);
            // 
            // tsbReplace
            // 
            this.tsbReplace.Image = ((System.Drawing.Image)(resources.GetObject("tsbReplace.Image")));
            this.tsbReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReplace.Name = "tsbReplace";
            this.tsbReplace.Size = new System.Drawing.Size(65, 22);
            this.tsbReplace.Text = "&Replace";
            this.tsbReplace.ToolTipText = "Click here to replace the document";
            this.tsbReplace.Click += new System.EventHandler(this.tsbReplace_Click);
            // 
            // tsbCreateMarkUps
            // 
            this.tsbCreateMarkUps.Enabled = false;
            this.tsbCreateMarkUps.Image = ((System.Drawing.Image)(resources.GetObject("tsbCreateMarkUps.Image")));
            this.tsbCreateMarkUps.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCreateMarkUps.Name = "tsbCreateMarkUps";
            this.tsbCreateMarkUps.Size = new System.Drawing.Size(98, 22);
            this.tsbCreateMarkUps.Text = "Create &Markup";
            this.tsbCreateMarkUps.ToolTipText = "Click here to Create Markup";
            this.tsbCreateMarkUps.Visible = false;
            this.tsbCreateMarkUps.Click += new System.EventHandler(this.tsbCreateMarkUps_Click);
            // 
            // frmAutoView
            // 
            this.ClientSize = new System.Drawing.Size(894, 575);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tsWrenchButtons);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(10, 10);
            this.Name = "frmAutoView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "File Viewer ";
            this.Load += new System.EventHandler(this.frmAutoView_Load);
            this.Activated += new System.EventHandler(this.frmAutoView_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAutoView_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.avWrench)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tsWrenchButtons.ResumeLayout(false);
            this.tsWrenchButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Subscribed in InitializeComponent but has no body, so mode changes in the viewer have no
        /// effect here.
        /// </summary>
        private void avWrench_ModeChanged(object sender, AxAUTOVUEXLib._DAutoVueXEvents_ModeChangedEvent e)
        {

        }
        /// <summary>
        /// on close of the viewer it stores the print orientation from avx.ini as the preview orientation in the system configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmAutoView_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // A viewer without print permission switched printing off in avx.ini; closing it puts
            // back the flag that EnableDisablePrint sets for every viewer.
            if (bPrintPermission == false)
            {
                // The print flag is put back only by a viewer that had switched it off.
                string sPrintErr = string.Empty;
                new AutoVueTools(ref oTools).EnableDisablePrint(ref sPrintErr);
            }
            try
            {
                // The same avx.ini path as in ViewMarkup. Setting the file's attributes to Normal
                // clears read-only before the file is read.
                int iLen = "\\system32".Length;
                String sPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                File.SetAttributes(sPath.Substring(0,sPath.Length-iLen) + "\\avx.ini", FileAttributes.Normal);
                iniOperations iniOperations1 = new iniOperations();
                string sMessage = string.Empty;
                string sOrientation = string.Empty;
                string[] sSQL = new string[1];
                string[] sReturn = new string[1];
                // The database is updated only when reading the key returns 1. Orientation "1"
                // stores 'P'; any other value, including an empty one, stores 'L'.
                if (iniOperations1.GetPrivateProfileString(sPath.Substring(0, sPath.Length - iLen) + "\\avx.ini", "AvPrintOptions", "Orientation", ref sOrientation, ref sMessage) == 1)
                {
                    if (sOrientation == "1")
                    {
                        // With no WHERE clause, the statement updates PREVIEW_ORIENTATION in every
                        // SYS_CONFIG row.
                        sSQL[0] = "update SYS_CONFIG set PREVIEW_ORIENTATION = 'P'";
                    }
                    else
                    {
                        sSQL[0] = "update  SYS_CONFIG set PREVIEW_ORIENTATION = 'L'";
                    }
                    // A result below 1 counts as a failure, and the returned message is raised so
                    // that the catch below shows it.
                    if (oTools.ExecuteSQL(oTools.Native, sSQL, ref sReturn, ref sMessage) < 1)
                    {
                        throw new Exception(sMessage);
                    }
                }
            }
            catch (Exception oExp)
            {
                try { MessageBox.Show(oExp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                catch { }
            }
            // Cleared last, after the INI file and the database have been handled.
            avWrench = null;
        }
        /// <summary>
        /// opens the work flow creation dialog to send internal only of current document present in autovue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbRoute_Click(object sender, EventArgs e)
        {
            string sMessage = string.Empty;
            try
            {
                // With the default ID of -1, or any ID that is not positive, the click does
                // nothing.
                if (iDoc_ID > 0)
                {
                    // A result below 1 is a failure, and its message is shown as a warning.
                    if (oTools.oIShowObj.ShowWorkflowforAutoVue(iDoc_ID, ref sMessage) < 1)
                    {
                        throw new Exception(sMessage);
                    }
                }
            }
            catch (Exception oExp)
            {
                try { MessageBox.Show(oExp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                catch { }
            }
        }
        /// <summary>
        /// checkin or checkout the document present in autovue viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbCheckInOut_Click(object sender, EventArgs e)
        {
            bool bLaunch = false;
            // The call reports through bLaunch. When bLaunch comes back false, the viewer closes
            // itself; nothing here catches exceptions.
            oTools.oIShowObj.HandleCheck_In_Out(iDoc_ID, ref bLaunch);
            if (!bLaunch)
            {
                this.Close();
            }
        }
        /// <summary>
        /// replace the doc present in autovue viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbReplace_Click(object sender, EventArgs e)
        {
            bool bLaunch = false;
            // Follows the same rule as check in/out: when bLaunch comes back false, the form
            // closes.
            oTools.oIShowObj.ReplaceDoc_AutoVue(iDoc_ID, ref bLaunch);
            if (!bLaunch)
            {
                this.Close();
            }
        }
        /// <summary>
        /// not implemented in autovue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbCreateMarkUps_Click(object sender, EventArgs e)
        {
        }
    }
    #endregion

    #region RALNEVIAAutoViwerCOmpare
    /// <summary>
    /// Shows two files side by side in the compare control; File1 and File2 must be set before the
    /// form is shown.
    /// </summary>
    public class frmAutoViewCompare : System.Windows.Forms.Form
    {
        #region "Designer"
        private System.ComponentModel.IContainer components;
        private AxAVCOMPAREXLib.AxAvCompareX avcWrench;
        private System.Windows.Forms.Panel panel1;
        #endregion

        private string sFile1 = "";
        private string sFile2 = "";
        
        public string File1
        {
            set
            {
                sFile1 = value;
            }
            get
            {
                return sFile1;
            }
        }
        public string File2
        {
            set
            {
                sFile2 = value;
            }
            get
            {
                return sFile2;
            }
        }
        /// <summary>
        /// The tools parameter is not stored, so this form makes no use of the host's tools.
        /// </summary>
        public frmAutoViewCompare(ref Shared.Tools oTools)
        {
            InitializeComponent ();
            
        }
        private void frmAutoViewCompare_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The files are handed to the control only in Load, so File1 and File2 must be set
                // before the form is shown. Errors, such as a missing file, are shown as a warning.
                avcWrench.File1 = sFile1;
                avcWrench.File2 = sFile2;
            }
            catch (Exception oExp)
            {
                try { MessageBox.Show(oExp.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                catch { }
            }
        }
        /// <summary>
        /// Unlike frmAutoView, this Dispose catches nothing, so errors during disposal propagate.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }
        #region "Designer"
        /// <summary>
        /// Built by the designer. It docks the compare control inside the padded panel, restores
        /// its saved state from resources and wires only the Load event.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoViewCompare));
            this.panel1 = new System.Windows.Forms.Panel();
            this.avcWrench = new AxAVCOMPAREXLib.AxAvCompareX();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.avcWrench)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.avcWrench);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8);
            this.panel1.Size = new System.Drawing.Size(892, 573);
            this.panel1.TabIndex = 0;
            // 
            // avcWrench
            // 
            this.avcWrench.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avcWrench.Enabled = true;
            this.avcWrench.Location = new System.Drawing.Point(8, 8);
            this.avcWrench.Name = "avcWrench";
            this.avcWrench.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("avcWrench.OcxState")));
            this.avcWrench.Size = new System.Drawing.Size(876, 557);
            this.avcWrench.TabIndex = 0;
            this.avcWrench.Text = "axAvCompareX1";
            // 
            // frmAutoViewCompare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 573);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAutoViewCompare";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Compare Documents";
            this.Load += new System.EventHandler(this.frmAutoViewCompare_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.avcWrench)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
    #endregion
}
