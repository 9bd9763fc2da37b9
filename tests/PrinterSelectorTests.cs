/*
 * Drives frmPrinterSelector against a seeded host database and a two-document DataSet. The tests
 * check what its Close and Print buttons show and what they leave in the caller's DataSet, and
 * they call its private GetSheetSizeDB by reflection. The form takes tools and the DataSet by ref,
 * so ds is the very table the form marks. Buttons are clicked through their private fields inside
 * Helpers.MessageBoxes, which answers every box they raise.
 */
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Xunit;

namespace AutoVue.Tests
{
    public class PrinterSelectorTests
    {
        /// <summary>
        /// Seeds two sheet sizes, 1 (A1) and 3 (A3), one pen with id 4 named Thin, and a default
        /// printer for size 1 only.
        /// </summary>
        static Shared.Tools SheetSizes(string dir)
        {
            var tools = Helpers.NewTools(dir);
            Helpers.Execute(tools, "insert into DOC_SIZE_MSTR (SHT_SIZE, SHT_DESC) values (@p0, @p1), (@p2, @p3)", 1, "A1", 3, "A3");
            Helpers.Execute(tools, "insert into PEN_SETTINGS_MSTR (PEN_ID, PEN_NAME) values (@p0, @p1)", 4, "Thin");
            Helpers.Execute(tools, "insert into PRINTER_DEFAULTS (SHEET_SIZE, DEFAULT_PRINTER) values (@p0, @p1)", 1, "Plotter");
            return tools;
        }

        static DataSet Documents()
        {
            // D-1 uses size 1 and has no printer. D-2 uses size 3 and has the printer Office.
            var table = new DataTable("DOCS");
            table.Columns.Add("DOC_NO");
            table.Columns.Add("SHEET_SIZE");
            table.Columns.Add("PRINTER_NAME");
            table.Rows.Add("D-1", "1", null);
            table.Rows.Add("D-2", "3", "Office");
            var ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        static object Call(frmPrinterSelector form, string method, params object[] args)
        {
            // MethodInfo.Invoke writes ref and out results back into the args array, so callers
            // read a method's outputs from that array.
            return typeof(frmPrinterSelector).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        static void Click(frmPrinterSelector form, string button)
        {
            // PerformClick raises Click only when the button can be selected, so the form must
            // already be shown.
            Helpers.Field<Button>(form, button).PerformClick();
        }

        [Fact]
        public void Open_ReportsTheAvxIniStepAndCloseConfirmedCancelsEveryDocument()
        {
            var tools = SheetSizes(Helpers.TempDir());
            var ds = Documents();
            var form = new frmPrinterSelector(ref tools, ref ds);

            // Every box shown is answered Yes, including the confirmation that Close raises.
            var shown = Helpers.MessageBoxes(() => { form.Show(); Click(form, "btnClose"); }, DialogResult.Yes);

            // The avx.ini path is cut at the Windows folder's last backslash; under Mono that folder is empty.
            Assert.Equal(2, shown.Count);
            Assert.Contains("length", shown[0].ToLower());
            Assert.Equal(WMsg.MsgManager.GetMessage("M_731"), shown[1]);
            // A confirmed close unbinds the grid, hides the form and writes PRINT_CANCELLED = 1
            // into every row of the caller's table.
            Assert.Null(Helpers.Field<GridControl>(form, "grdDocument").DataSource);
            Assert.False(form.Visible);
            Assert.Equal(new object[] { 1, 1 }, new object[] { ds.Tables[0].Rows[0]["PRINT_CANCELLED"], ds.Tables[0].Rows[1]["PRINT_CANCELLED"] });
        }

        [Fact]
        public void CloseAnsweredNoStaysOpenAndPrintWithoutRowsHandsNothingBack()
        {
            var tools = SheetSizes(Helpers.TempDir());
            var ds = Documents();
            var form = new frmPrinterSelector(ref tools, ref ds);

            // Every box is answered No, so the Close confirmation is declined. Print runs first,
            // and the test checks that it left DocData null and added no PRINT_CANCELLED column.
            var shown = Helpers.MessageBoxes(() => { form.Show(); Click(form, "btnPrint"); Click(form, "btnClose"); }, DialogResult.No);

            // Only the last box is checked, because Show and Print may raise others before it.
            Assert.Equal(WMsg.MsgManager.GetMessage("M_731"), shown[shown.Count - 1]);
            Assert.True(form.Visible);
            Assert.Null(form.DocData);
            Assert.False(ds.Tables[0].Columns.Contains("PRINT_CANCELLED"));
            form.isCancelled = false;
            form.Close();
        }

        [Fact]
        public void SheetSizesComeWithTheDefaultPen()
        {
            var tools = SheetSizes(Helpers.TempDir());
            var ds = Documents();
            var form = new frmPrinterSelector(ref tools, ref ds);
            var sizes = new DataSet();
            string err = "";

            // sizes and err travel in an array because GetSheetSizeDB takes them by reference. The
            // method's DataSet comes back in args[0], not in the local sizes.
            var args = new object[] { sizes, err };
            Assert.Equal(1, Call(form, "GetSheetSizeDB", args));
            sizes = (DataSet)args[0];
            Assert.Equal(2, sizes.Tables[0].Rows.Count);
            // The seeded pen table holds only Thin, so the Default row at index 0 is added by the
            // method ahead of the stored pens.
            Assert.Equal("Default", sizes.Tables[1].Rows[0]["PEN_NAME"]);
            Assert.Equal("Thin", sizes.Tables[1].Rows[1]["PEN_NAME"]);
            form.Dispose();
        }
    }
}
