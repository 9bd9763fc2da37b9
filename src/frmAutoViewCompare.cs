/*
 * Shows two files in an AvCompareX control. Callers set File1 and File2 before showing the form,
 * and the Load handler passes both paths to the control, showing any error it raises as a warning.
 */
using System;
using DevExpress.XtraEditors;

namespace AutoVue
{
	public class frmAutoViewCompare :System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private AxAVCOMPAREXLib.AxAvCompareX avcWrench;
		#region Public Properties

		public string File1
		{
			get{return sFile1 ;}
			set{sFile1 = value;}
		}

		public string File2
		{
			get{return sFile2 ;}
			set{sFile2 = value;}
		}
		#endregion

	private string sFile1="";
	private string sFile2="";
		private System.ComponentModel.IContainer components = null;


	
		public frmAutoViewCompare(ref Shared.Tools oTools)
		{			
			InitializeComponent();
		}


		private void frmAutoViewCompare_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Either path stays empty if its property was never set.
				avcWrench.File1 = sFile1;
				avcWrench.File2 = sFile2;
			}
			catch (Exception oExp)
			{
				try { System.Windows.Forms.MessageBox.Show(oExp.Message, this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning); }
				catch { }
			}
		}
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
	}
}
