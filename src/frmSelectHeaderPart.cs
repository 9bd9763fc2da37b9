/*
 * Lists the rows of the fourth table of a caller-supplied DataSet by part number and, when the
 * user confirms with OK or a double-click, records the chosen row's part and revision numbers and
 * closes. The caller must set Parts before the form loads, because Load binds the list only then.
 * After the form closes, the caller reads SelectedPartNo and SelectedPartRevisionNo, which keep
 * their prior values if no row was chosen.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace AutoVue
{
    public partial class frmSelectHeaderPart : Form
    {
        #region Private Fields
        private DataSet oDsParts = new DataSet();
        private string sSelectedPartNo = string.Empty;
        private string sSelectedPartRevNo = string.Empty;
        #endregion
        #region Publically Exposed Private Fields
        public DataSet Parts
        {
            get { return oDsParts; }
            set { oDsParts = value; }
        }
        public string SelectedPartNo
        {
            get { return sSelectedPartNo; }
            set { sSelectedPartNo = value; }
        }
        public string SelectedPartRevisionNo
        {
            get { return sSelectedPartRevNo; }
            set { sSelectedPartRevNo = value; }
        }
        #endregion
        #region Public Constructor
        public frmSelectHeaderPart()
        {
            InitializeComponent();
        }
        #endregion

        #region Form Load Event
        private void frmSelectHeaderPart_Load(object sender, EventArgs e)
        {
            try
            {
                // Tables[3] is the fourth table by index. Binding its DefaultView makes each list
                // item a DataRowView, which the handlers below cast to.
                lstbxParts.DataSource = oDsParts.Tables[3].DefaultView;
                lstbxParts.DisplayMember = "PART_NO";
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Ok Button Event
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Both values are read from the same selected row, so the part and revision
                // numbers always belong together.
                SelectedPartNo = ((System.Data.DataRowView)(lstbxParts.SelectedItem))["PART_NO"].ToString();
                SelectedPartRevisionNo = ((System.Data.DataRowView)(lstbxParts.SelectedItem))["REV_NO"].ToString();
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region ListBox MouseDOuble Click Event
        private void lstbxParts_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Does the same as the OK button, so a double-click confirms the choice directly.
                SelectedPartNo = ((System.Data.DataRowView)(lstbxParts.SelectedItem))["PART_NO"].ToString();
                SelectedPartRevisionNo = ((System.Data.DataRowView)(lstbxParts.SelectedItem))["REV_NO"].ToString();
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
