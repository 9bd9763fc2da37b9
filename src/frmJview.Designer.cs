namespace AutoVue
{
    partial class frmJview
    {
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.wbViewer = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // wbViewer
            // 
            this.wbViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbViewer.Location = new System.Drawing.Point(0, 0);
            this.wbViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbViewer.Name = "wbViewer";
            this.wbViewer.Size = new System.Drawing.Size(284, 262);
            this.wbViewer.TabIndex = 0;
            this.wbViewer.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbViewer_DocumentCompleted);
            this.wbViewer.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.wbViewer_Navigated);
            this.wbViewer.LocationChanged += new System.EventHandler(this.wbViewer_LocationChanged);
            
            // 
            // frmJview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wbViewer);
            this.Name = "frmJview";
            this.Text = "AutoVue";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmJview_FormClosing);
            this.Load += new System.EventHandler(this.frmJview_Load);
            
            this.ResumeLayout(false);

        }      
        #endregion

        private System.Windows.Forms.WebBrowser wbViewer;
    }
}
