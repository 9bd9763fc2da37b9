/*
 * Hosts an AutoVue viewer control that shows one source file, optionally with a folder of markups,
 * and offers toolbar actions for the document identified by its ID. Callers set the public
 * properties after construction and before the form loads, because only the Load handler reads
 * them. That handler enables Send, shows or hides the markup toolbars, loads the file through
 * ViewMarkup and initialises a CWEIManager with the form. The Send, Check out and Replace buttons
 * pass the document ID to the shared tools object. On close, the print orientation stored in
 * avx.ini is copied into SYS_CONFIG.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace AutoVue
{
	public class frmAutoView : System.Windows.Forms.Form
	{
		#region Variables

			private AxAUTOVUEXLib.AxAutoVueX avWrench;
			private System.Windows.Forms.Panel panel1;
			private Shared.Tools oTools;
			/// <summary>
			/// 0 hides the four markup toolbars at load; any other value shows them.
			/// </summary>
			private int iMarkupEditMode = 0;
			private string sSourceFilePath = "";
			private bool bPrintPermission = true;
			private string sMarkupFileLocation = "";
			/// <summary>
			/// -1 means no document is set; Send acts only when the ID is above zero.
			/// </summary>
			private int iDoc_ID = -1;
			/// <summary>
			/// When false, the Send button is disabled at load; it is not rechecked later.
			/// </summary>
			private bool bLatest = true;
			private System.Windows.Forms.ToolStrip tsWrenchButtons;
			private System.Windows.Forms.ToolStripButton tsbRoute;
			private System.Windows.Forms.ToolStripButton tsbCheckInOut;
			private System.Windows.Forms.ToolStripButton tsbReplace;
			private System.ComponentModel.Container components = null;
			private System.Windows.Forms.ToolStripButton tsbCreateMarkUps;

		#endregion

		#region Public Properties

			public bool PrintPermission
			{
				get{return bPrintPermission;}
				set{bPrintPermission = value;}
			}

			public int iDoc_Object_ID
			{
				get{return iDoc_ID;}
				set{iDoc_ID = value;}
			}

			public bool LatestDoc
			{
				get{return bLatest;}
				set{bLatest = value;}
			}

			public string SourceFile
			{
				get{return sSourceFilePath;}
				set{sSourceFilePath = value;}
			}

			public string MarkupFileLocation
			{
				get{return sMarkupFileLocation;}
				set{sMarkupFileLocation = value;}
			}

			public int MarkupEditMode
			{
				get{return iMarkupEditMode;}
				set{iMarkupEditMode = value;}
			}

		#endregion

		#region Methods

			#region Constructors
				/// <summary>
				/// The tools object is used by every handler for status messages, SQL and document
				/// actions; only the reference is stored.
				/// </summary>
				public frmAutoView(ref Shared.Tools roTools)
				{
					InitializeComponent();
					oTools = roTools;
				}
			#endregion

			#region My Methods
			[DllImport("kernel32", EntryPoint="WritePrivateProfileString")]
				private static extern long WritePrivateProfileString(string section,string key,string val, string filePath);

				private void frmAutoView_Load(object sender, System.EventArgs e)
				{
					try
					{
						if (!bLatest)
							tsbRoute.Enabled = false;
						else
							tsbRoute.Enabled = true;

						#region Setting Markup Toolbar
						if (iMarkupEditMode == 0)
						{
							this.avWrench.MrkColorsToolbar = false;
							this.avWrench.MrkEntitiesToolbar = false;
							this.avWrench.MrkMainToolbar = false;
							this.avWrench.MrkPensToolbar = false;
							// ViewMarkup runs in both branches, so the file loads whatever the
							// edit mode.
							ViewMarkup();
						}
						else
						{
							this.avWrench.MrkColorsToolbar = true;
							this.avWrench.MrkEntitiesToolbar = true;
							this.avWrench.MrkMainToolbar = true;
							this.avWrench.MrkPensToolbar = true;
							ViewMarkup();
						}
						#endregion

						Shared.CWEIManager oCWEIManager = new Shared.CWEIManager(ref oTools);
						object oForm = this;

						string sCWEIErrorString = string.Empty;

						// Initialise receives the form itself as a boxed object; any exception in
						// this handler is swallowed, so the form still opens with whatever state
						// was reached.
						if (oCWEIManager.Initialise("AutoVue.dll", "frmAutoView", ref oForm, ref sCWEIErrorString) != 1)
							return;
					}
					catch
					{
					}
				}

				private void frmAutoView_Activated(object sender, System.EventArgs e)
				{
					
				}

				
				private void ViewMarkup()
				{
					string[] sFiles		= null;
					string sExtension	= string.Empty;
					oTools.Msg("Initilising...");
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					try 
					{
							// Without print permission the viewer's print option is switched off
							// in avx.ini beside the Windows folder before the document is loaded.
							if (!bPrintPermission)
							{
								string sSysDir = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
								WritePrivateProfileString("Disable", "Print", "1", sSysDir.Substring(0, sSysDir.Length - "\\system32".Length) + "\\avx.ini");
							}

							#region Setting File Path
							// The file is assigned only when the path is non-empty and exists;
							// otherwise the extension stays empty and the zoom below falls through
							// to ZoomFit.
							if (!sSourceFilePath.Equals(""))
							{
								if (System.IO.File.Exists(sSourceFilePath))
								{
									avWrench.SRC = sSourceFilePath;
									sExtension = System.IO.Path.GetExtension(sSourceFilePath);
								}
							}
							#endregion

							#region Setting Markup File Path
							if (!sMarkupFileLocation.Equals(""))
							{
								if (System.IO.Directory.Exists(sMarkupFileLocation))
								{
									this.avWrench.EnableMarkup(true);
									sFiles = System.IO.Directory.GetFiles(sMarkupFileLocation);
									// A folder holding exactly one file passes that file; a folder
									// with zero or several files passes the folder path itself.
									if (sFiles.Length == 1)
										avWrench.SetMarkupMode(sFiles[0]);
									else
										avWrench.SetMarkupMode(sMarkupFileLocation);
								}
							}
							#endregion

							avWrench.ZoomFullResolution();        
              
							// The trimmed extension is upper-cased, so "report.Pdf" gives ".PDF"
							// and is zoomed to width, while ".dwg" is zoomed to fit.
							if (sExtension.Trim().ToUpper() == ".DOC" || sExtension.Trim().ToUpper() == ".PDF" || sExtension.Trim().ToUpper() == ".TXT" || sExtension.Trim().ToUpper() == ".DOCX")
                avWrench.ZoomWidth();
                    else
                                avWrench.ZoomFit();
							
					} 
					catch (Exception oExp)
					{
						try { MessageBox.Show(oExp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
						catch { }
					}

					// This runs after the catch, so the status message and wait cursor are reset
					// even if loading threw.
					oTools.Msg();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}

			#endregion

			#region Inherited Methods

				protected override void Dispose( bool disposing )
				{
					try 
					{
						if( disposing )
						{
							if(components != null)
							{
								components.Dispose();
							}
						}
						base.Dispose( disposing );
					} 
					catch
					{}
				}


			#endregion

			#region Windows Form Designer generated code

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
		#endregion

		#region Events
			private void avWrench_ModeChanged(object sender, AxAUTOVUEXLib._DAutoVueXEvents_ModeChangedEvent e)
			{
			}

			private void frmAutoView_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
			{
				// A viewer without print permission switched printing off in avx.ini; closing it
				// puts back the flag that EnableDisablePrint sets for every viewer.
				if (!bPrintPermission)
				{
					string sPrintErr = string.Empty;
					new AutoVueTools(ref oTools).EnableDisablePrint(ref sPrintErr);
				}
				try
				{
					// The length of "\system32" is 9, so a system folder of C:\Windows\system32 is
					// cut back to C:\Windows, giving C:\Windows\avx.ini.
					int iSysLength		= "\\system32".Length;
					string sSysDir		= System.Environment.GetFolderPath(Environment.SpecialFolder.System);
					// The attributes are reset to Normal on the ini file before it is read.
					System.IO.File.SetAttributes(sSysDir.Substring(0, sSysDir.Length - iSysLength) + "\\avx.ini", System.IO.FileAttributes.Normal);
					Shared.iniOperations IniOperator = new Shared.iniOperations();
					string sMessage		= string.Empty;
					string sIniValue	= string.Empty;
					string[] sSQLS		= new string[1];
					string[] sTables	= new string[1];
					if (IniOperator.GetPrivateProfileString(sSysDir.Substring(0, sSysDir.Length - iSysLength) + "\\avx.ini", "AvPrintOptions", "Orientation", ref sIniValue, ref sMessage) == 1)
					{
						// The update runs only when the read returns 1; a value of "1" writes 'P',
						// and any other value, including an empty one, writes 'L'.
						if (sIniValue == "1")
						{
							sSQLS[0] = "update SYS_CONFIG set PREVIEW_ORIENTATION = 'P'";
						}
						else
						{
							sSQLS[0] = "update  SYS_CONFIG set PREVIEW_ORIENTATION = 'L'";
						}
						// A failed update throws its message, which the catch below shows as a
						// warning; a failure of the message box itself is ignored.
						if (oTools.ExecuteSQL(oTools.Native, sSQLS, ref sTables, ref sMessage) < 1)
							throw (new Exception(sMessage));
					}
				}
				catch(Exception Ex)
				{
	
					try
					{
						MessageBox.Show(Ex.Message, oTools.ApplicationName,  MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					catch{}
				}
				// This runs whether or not the update succeeded.
				avWrench = null;
			}
	#endregion

		private void tsbRoute_Click(object sender, System.EventArgs e)
		{
			string sMessage		= string.Empty;
			try 
			{
					if (iDoc_ID > 0)
					{
						if (oTools.oIShowObj.ShowWorkflowforAutoVue(iDoc_ID,ref sMessage) < 1)
							throw (new Exception(sMessage));
					}
			} 
			catch(Exception Ex)
			{
				try
				{
					MessageBox.Show(Ex.Message, oTools.ApplicationName,  MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch
				{}
			}
		}
		private void tsbCheckInOut_Click(object sender, System.EventArgs e)
		{
			string sMessage		= string.Empty;
			bool bCheckIn		= false;
			// bCheckIn starts false, and the form closes if the call leaves it false.
			oTools.oIShowObj.HandleCheck_In_Out(iDoc_ID, ref bCheckIn);
			
			if (bCheckIn == false)
			{
				this.Close();
			}
		}

		private void tsbReplace_Click(object sender, System.EventArgs e)
		{
			string sMessage		= string.Empty;
			bool bReplace = false;
			// The same pattern applies here: the form closes unless the call sets bReplace to
			// true.
			oTools.oIShowObj.ReplaceDoc_AutoVue(iDoc_ID, ref bReplace);
			
			if (bReplace == false)
				this.Close();
		}

		private void tsbCreateMarkUps_Click(object sender, System.EventArgs e)
		{
		}

	}
}
