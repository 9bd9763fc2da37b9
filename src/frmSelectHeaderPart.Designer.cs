namespace AutoVue
{
    partial class frmSelectHeaderPart
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblLnkdParts;
        private System.Windows.Forms.GroupBox gbxStampdetails;
        private System.Windows.Forms.Label lblParts;
        private System.Windows.Forms.ListBox lstbxParts;
        private System.Windows.Forms.Button btnOk;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectHeaderPart));
            this.lblLnkdParts = new System.Windows.Forms.Label();
            this.gbxStampdetails = new System.Windows.Forms.GroupBox();
            this.lblParts = new System.Windows.Forms.Label();
            this.lstbxParts = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.gbxStampdetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLnkdParts
            // 
            resources.ApplyResources(this.lblLnkdParts, "lblLnkdParts");
            this.lblLnkdParts.Name = "lblLnkdParts";
            // 
            // gbxStampdetails
            // 
            this.gbxStampdetails.Controls.Add(this.lblLnkdParts);
            this.gbxStampdetails.Controls.Add(this.lblParts);
            this.gbxStampdetails.Controls.Add(this.lstbxParts);
            resources.ApplyResources(this.gbxStampdetails, "gbxStampdetails");
            this.gbxStampdetails.Name = "gbxStampdetails";
            this.gbxStampdetails.TabStop = false;
            // 
            // lblParts
            // 
            resources.ApplyResources(this.lblParts, "lblParts");
            this.lblParts.Name = "lblParts";
            // 
            // lstbxParts
            // 
            this.lstbxParts.FormattingEnabled = true;
            resources.ApplyResources(this.lstbxParts, "lstbxParts");
            this.lstbxParts.Name = "lstbxParts";
            this.lstbxParts.DoubleClick += new System.EventHandler(this.lstbxParts_DoubleClick);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmSelectHeaderPart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxStampdetails);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectHeaderPart";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmSelectHeaderPart_Load);
            this.gbxStampdetails.ResumeLayout(false);
            this.gbxStampdetails.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
