/*
 * Exercises AutoVueTools's viewing and printing entry points, the print window they open and the
 * header-part picker, each against a fresh host database. xUnit builds a new instance for every
 * test. The constructor therefore gives each test its own folder, Tools and AutoVueTools, and
 * empties the static AxAutoVueX.Printed list of printed files. Dispose closes any print window a
 * test left open. The row builders mirror the DataSets the host passes in, and
 * Application.DoEvents lets work queued by a call run before the assertions.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AxAUTOVUEXLib;
using Xunit;

namespace AutoVue.Tests
{
    public class PrintingTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the folder already exists when
        /// tools is created.
        /// </summary>
        readonly string dir = Helpers.TempDir();
        readonly Shared.Tools tools;
        readonly AutoVueTools autoVueTools;

        public PrintingTests()
        {
            tools = Helpers.NewTools(dir);
            autoVueTools = new AutoVueTools(ref tools);
            // Printed is static, so without this, files printed by earlier tests would show up
            // here.
            AxAutoVueX.Printed.Clear();
        }

        public void Dispose()
        {
            foreach (Form form in PrintForms()) form.Close();
        }

        static System.Collections.Generic.List<Form> PrintForms()
        {
            // The forms are collected into a list, so Dispose can close them without changing
            // OpenForms while enumerating it.
            var forms = new System.Collections.Generic.List<Form>();
            foreach (Form form in Application.OpenForms)
                if (form is frmAutoVuePrint) forms.Add(form);
            return forms;
        }

        string File(string name)
        {
            string path = Path.Combine(dir, name);
            // Writes a small text file so that the path exists on disk.
            System.IO.File.WriteAllText(path, "drawing");
            return path;
        }

        /// <summary>Rows as the host hands them to Print_Bulk: IDOC_ID, file, IS_PERMITTED.</summary>
        static DataSet BulkRows(params object[][] rows)
        {
            var table = new DataTable("DOCUMENTS");
            foreach (string column in new[] { "IDOC_ID", "PRINT_FROM", "IS_PERMITTED", "WATER_MARK", "REVISION_NO", "VERSION_NO", "DOC_STATUS",
                "END_OF_LIFE", "PART_NO", "EXTERNAL_REV_NO", "SHT_DESC", "SHEET_SIZE", "PRINTER_NAME" })
                table.Columns.Add(column);
            // Only IDOC_ID, PRINT_FROM and IS_PERMITTED are filled. Rows.Add with three values
            // leaves the other ten columns DBNull.
            foreach (object[] row in rows)
                table.Rows.Add(row[0], row[1], row[2]);
            var ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        [Fact]
        public void View_StartsTheExternalViewerOnTheFile()
        {
            // The space in the file name matters. The log must hold the exact path, which shows
            // the viewer received it as one argument.
            string log = Path.Combine(dir, "avwin.log"), file = File("sheet 1.tif");
            // The program that View starts writes its argument to the file named by AVWIN_LOG.
            // That is how the test sees what was opened.
            Environment.SetEnvironmentVariable("AVWIN_LOG", log);
            string error = "";

            Assert.Equal(1, autoVueTools.View(file, ref error));

            // Polls up to 100 times at 50 ms, about 5 s, because the viewer runs on its own. The
            // extra 100 ms lets it finish writing.
            for (int i = 0; i < 100 && !System.IO.File.Exists(log); i++) Thread.Sleep(50);
            Thread.Sleep(100);
            Assert.Equal("", error);
            Assert.Equal(file, System.IO.File.ReadAllText(log).Trim());

            string path = Environment.GetEnvironmentVariable("PATH");
            // With PATH pointing nowhere, the viewer cannot be found, so View must return -1 with
            // an error. The old PATH is restored in finally so later tests can still start
            // programs.
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");
            try { Assert.Equal(-1, autoVueTools.View(file, ref error)); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.NotEqual("", error);
        }

        [Fact]
        public void PrintBulk_RejectsMissingDocumentListsAndOpensNoFormForAnEmptyOne()
        {
            string error = "";
            // A null DataSet and a DataSet with no tables are both rejected with M_6299. A table
            // with no rows is accepted with 1 and opens no print window.
            Assert.Equal(-1, autoVueTools.Print_Bulk(null, ref error));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_6299"), error);

            error = "";
            Assert.Equal(-1, autoVueTools.Print_Bulk(new DataSet(), ref error));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_6299"), error);

            error = "";
            Assert.Equal(1, autoVueTools.Print_Bulk(BulkRows(), ref error));
            Assert.Equal("", error);
            Assert.Empty(PrintForms());
        }

        [Fact]
        public void PrintBulk_LooksUpEachPermittedDocumentAndReportsOneThatIsNotRecorded()
        {
            string error = "";

            // One row: document 98, an existing file, permitted 1. No watermark record is seeded
            // for 98.
            Assert.Equal(1, autoVueTools.Print_Bulk(BulkRows(new object[] { 98, File("a.tif"), 1 }), ref error));
            // Runs the work the call queued on the message loop before tools.Messages is read.
            Application.DoEvents();

            // The message is the M_5971 text followed by the numeric error code in parentheses.
            Assert.Equal(new[] { WMsg.MsgManager.GetMessage("M_5971") + " (" + (long)Shared.ErrorCodes.NO_RECORD_FOR_WATERMARK + ")" }, tools.Messages);
        }

        [Fact]
        public void PrintBulk_SeveralRowsWithoutThePrinterSettings_StopWithTheError()
        {
            string error = "";
            int result = 0;

            // No WrenchConfig.xml lies beside the test runner, so no row has a printer to print with.
            var boxes = Helpers.MessageBoxes(() => result = autoVueTools.Print_Bulk(BulkRows(new object[] { 99, File("a.tif"), 1 }, new object[] { 7, File("b.tif"), 1 }), ref error));

            // The call still returns 1. The missing settings are reported only in one message box,
            // not through the return value or tools.Messages.
            Assert.Equal(1, result);
            Assert.Single(boxes);
            Assert.Contains("WrenchConfig.xml", boxes[0]);
            Assert.Empty(tools.Messages);
        }

        [Fact]
        public void PrintDocuments_PrintsEachFileThroughTheViewerOfOnePrintWindow()
        {
            string first = File("c1.tif"), second = File("c2.tif");
            DataSet ds = BulkRows(new object[] { 1, first, 1 }, new object[] { 2, second, 1 });
            // Print_Documents writes per-row errors into ERROR_DESC, and BulkRows does not create
            // that column.
            ds.Tables[0].Columns.Add("ERROR_DESC");
            string error = "";

            // The flag is true here. In the next test it is false, and the rows are marked
            // "Printer Not Selected" instead of printed.
            Assert.Equal(1, autoVueTools.Print_Documents(ref ds, true, ref error));
            Application.DoEvents();

            // Printed lists the files in row order, and both pass through the single window
            // checked below.
            Assert.Equal(new[] { first, second }, AxAutoVueX.Printed);
            Assert.Equal("", ds.Tables[0].Rows[0]["ERROR_DESC"].ToString());
            Form window = Assert.Single(PrintForms());
            // Closing the non-modal window also disposes it.
            window.Close();
            Assert.True(window.IsDisposed);
        }

        [Fact]
        public void PrintDocuments_WithoutAPrinterMarksTheRowsInsteadOfPrinting()
        {
            DataSet ds = BulkRows(new object[] { 1, File("c1.tif"), 1 });
            ds.Tables[0].Columns.Add("ERROR_DESC");
            string error = "";

            Assert.Equal(1, autoVueTools.Print_Documents(ref ds, false, ref error));
            Application.DoEvents();

            Assert.Empty(AxAutoVueX.Printed);
            Assert.Equal("Printer Not Selected", ds.Tables[0].Rows[0]["ERROR_DESC"]);
            // Unchanged after ERROR_DESC was written means the row's changes were accepted, so the
            // caller sees no pending edits.
            Assert.Equal(DataRowState.Unchanged, ds.Tables[0].Rows[0].RowState);
        }

        [Fact]
        public void SetAutoViewWaterMark_BothOverloadsReportTheAvxIniStepUnderMono()
        {
            string error = "";
            // The string overload, called here with an empty second argument. The DataSet overload
            // follows, and both fail at the avx.ini step.
            Assert.Equal(-1, autoVueTools.SetAutoViewWaterMark("COPY", "", ref error));
            Assert.Contains("length", error.ToLower());

            // A document table without rows is reported like any other failure, not thrown.
            var stamp = new DataSet();
            // The table has the INT_REV_NO column but no rows.
            stamp.Tables.Add("DOCUMENT").Columns.Add("INT_REV_NO");
            error = "";
            Assert.Equal(-1, autoVueTools.SetAutoViewWaterMark("COPY", stamp, ref error));
            Assert.Contains("length", error.ToLower());
        }

        [Fact]
        public void EnableDisablePrint_ReportsTheAvxIniStepUnderMono()
        {
            string error = "";
            Assert.Equal(-1, autoVueTools.EnableDisablePrint(ref error));
            Assert.Contains("length", error.ToLower());
        }

        [Fact]
        public void SelectPrinter_AsksWithAPrintDialog()
        {
            bool chosen = false;
            var shown = new System.Collections.Generic.List<string>();
            // A timer of its own is used because the dialog here is not a message box. It cancels
            // every modal form it finds and records that form's type name.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in new System.Collections.Generic.List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                    if (form.Modal) { shown.Add(form.GetType().Name); form.DialogResult = DialogResult.Cancel; }
            };
            timer.Start();
            // The test checks only that some modal form appeared. chosen is not asserted, since
            // the dialog was cancelled.
            try { autoVueTools.SelectPrinter(ref chosen); } finally { timer.Dispose(); }

            Assert.NotEmpty(shown);
        }

        static DataSet Parts(params string[] parts)
        {
            var ds = new DataSet();
            // Three placeholder tables come first, so PARTS sits at index 3 and the third table is
            // named REVISIONS.
            for (int i = 0; i < 3; i++) ds.Tables.Add();
            ds.Tables[2].TableName = "REVISIONS";
            DataTable table = ds.Tables.Add("PARTS");
            table.Columns.Add("PART_NO");
            table.Columns.Add("REV_NO");
            // Parts come in part/revision pairs. An odd count throws IndexOutOfRangeException on
            // parts[i + 1].
            for (int i = 0; i < parts.Length; i += 2) table.Rows.Add(parts[i], parts[i + 1]);
            return ds;
        }

        [Fact]
        public void SelectHeaderPart_OkTakesTheChosenPartAndItsRevision()
        {
            var picker = new frmSelectHeaderPart { Parts = Parts("P1", "A", "P2", "B") };
            picker.Show();
            ListBox list = Helpers.Field<ListBox>(picker, "lstbxParts");
            Assert.Equal(2, list.Items.Count);

            // Index 1 is the second pair, part P2 with revision B.
            list.SelectedIndex = 1;
            Helpers.Field<Button>(picker, "btnOk").PerformClick();

            Assert.Equal("P2", picker.SelectedPartNo);
            Assert.Equal("B", picker.SelectedPartRevisionNo);
            Assert.False(picker.Visible);
        }

        [Fact]
        public void SelectHeaderPart_WithoutAPartsTableOkKeepsTheFormOpenAndNothingChosen()
        {
            var picker = new frmSelectHeaderPart();
            picker.Show();

            // Parts is never set, so the list stays empty, nothing is chosen and the form stays
            // visible. That is why it is closed explicitly.
            Helpers.Field<Button>(picker, "btnOk").PerformClick();

            Assert.Empty(Helpers.Field<ListBox>(picker, "lstbxParts").Items);
            Assert.Equal("", picker.SelectedPartNo);
            Assert.True(picker.Visible);
            picker.Close();
        }
    }
}
