/*
 * Drives frmJview, which copies vault files into a per-user cache on a viewer server and writes an
 * applet page into its WebBrowser. The constructor seeds viewer server 1, a download cache size
 * and two versions of document 5. It then attaches a PageRecorder, so page.Html holds the last
 * page written; preview calls return their page through a ref string instead. Tests check the
 * copy's path, the page's parameters and script, and what each call writes back into the DataSets
 * passed in. They also check which errors stop a call before any page is written. Calls that show
 * the form modally are closed by timers.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AutoVue.Tests
{
    public class WebViewerTests : IDisposable
    {
        /// <summary>
        /// Servlet and Codebase are stored in CONFIG_JVUE and come back verbatim in the viewing
        /// page.
        /// </summary>
        const string Servlet = "http://localhost:5080/jvue/servlet/VueServlet";
        const string Codebase = "http://localhost:5080/jvue/";
        readonly string dir = Helpers.TempDir();
        readonly string cache;
        readonly Shared.Tools tools;
        readonly frmJview form;
        readonly PageRecorder page;
        string err = string.Empty;

        public WebViewerTests()
        {
            tools = Helpers.NewTools(dir);
            cache = Path.Combine(dir, "cache");
            // The row for server 1, named main: its URL, cache folder, servlet and codebase. The
            // cache folder is not created here.
            Helpers.Execute(tools, "insert into CONFIG_JVUE values (1, 'main', 'http://localhost:5080/jvue', @p0, @p1, @p2)", cache, Servlet, Codebase);
            // Tests that delete this row expect M_6779 and no page, so the call checks this
            // setting before viewing.
            Helpers.Execute(tools, "insert into SYS_CONFIG (DOWNLOAD_CACHE_SIZE) values ('100')");
            // File 11 is version 1 (a.dwg) and file 12 is version 2 (b.dwg), both for document 5
            // revision 1 and neither associated.
            Vault(11, 5, 1, 1, null, "a.dwg");
            Vault(12, 5, 1, 2, null, "b.dwg");
            form = new frmJview(ref tools);
            // Attached before any call can write a page.
            page = PageRecorder.Attach(Helpers.Field<WebBrowser>(form, "wbViewer"));
        }

        public void Dispose()
        {
            // Close runs only if the form is still open, since some tests close it themselves.
            // Dispose then runs either way.
            if (!form.IsDisposed) form.Close();
            form.Dispose();
        }

        void Vault(int fileId, int docId, int revNo, int verNo, object associatedId, string name)
        {
            string path = Path.Combine(dir, name);
            // Each vault file holds its own name as its content.
            File.WriteAllText(path, name);
            Helpers.Execute(tools, "insert into DOC_FILES values (@p0, @p1, @p2, @p3, @p4, @p5)", fileId, docId, revNo, verNo, associatedId, path);
        }

        /// <summary>The document's file rows as the host hands them: FILE_ID, SERVER_ID, STATUS.</summary>
        static DataSet Details(params int[] fileIds)
        {
            var table = new DataTable();
            table.Columns.Add("FILE_ID", typeof(int));
            table.Columns.Add("SERVER_ID", typeof(int));
            table.Columns.Add("STATUS", typeof(int));
            foreach (int fileId in fileIds) table.Rows.Add(fileId, null, null);
            var ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        string Copy(int session, string name)
        {
            // Copies land in <cache>/<login>_<session>/<fileId>_<name>, so file 11 in session 1
            // gives <login>_1/11_a.dwg. The session number rises by one with each call on the same
            // form, as the expected 1, 2, 3 in the associated test show.
            return Path.Combine(cache, tools.LoginName + "_" + session, name);
        }

        /// <summary>Print rows for document 5 on sheet size 3, one per printer (null: none chosen).</summary>
        static DataSet PrintRows(params string[] printers)
        {
            var print = new DataTable();
            foreach (string column in new[] { "IDOC_ID", "IS_PERMITTED", "SHEET_SIZE", "PRINTER_NAME" }) print.Columns.Add(column);
            // IS_PERMITTED starts null. The printed DataSet handed back carries "1" or "0" in it.
            foreach (string printer in printers) print.Rows.Add(5, null, 3, printer);
            var rows = new DataSet();
            rows.Tables.Add(print);
            return rows;
        }

        /// <summary>Puts the shipped WrenchConfig.xml where the print window reads it, beside the program (here the
        /// test runner); returns its path for the test to delete.</summary>
        static string PrinterSettings()
        {
            string config = Path.Combine(Application.StartupPath, "WrenchConfig.xml");
            // Copied from the folder of the assembly holding frmJview, overwriting any copy
            // already there. Tests delete it in finally, so later tests that need the file absent
            // still find none.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(frmJview).Assembly.Location), "WrenchConfig.xml"), config, true);
            return config;
        }

        /// <summary>Runs a call that shows the form modally, closing the form once it is shown.</summary>
        void Modal(Action action)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Ticks before the form appears do nothing. Once it is visible it is closed, which
                // lets the blocking call return.
                if (!form.Visible) return;
                form.Close();
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
        }

        [Fact]
        public void ViewDocuments_ReplicatesTheFileAndShowsItsCopy_ClearedOnClose()
        {
            DataSet details = Details(11);
            // The fourth argument picks the viewer server: 1 here, 2 in the satellite test and the
            // unknown 4 in another.
            Assert.Equal(1, form.ViewDocuments(5, 1, 1, 1, details, ref err));
            string copy = Copy(1, "11_a.dwg");
            Assert.Contains("<PARAM NAME=\"FILENAME\" VALUE=\"server://" + copy + "\">", page.Html);
            Assert.Contains("<param name=\"USERNAME\" VALUE=\"" + tools.LoginName + "_1\">", page.Html);
            Assert.Contains("CODEBASE=\"" + Codebase + "\"", page.Html);
            Assert.Contains("<PARAM NAME=\"JVUESERVER\" VALUE=\"" + Servlet + "\">", page.Html);
            Assert.Contains("ENABLE_PRINT.gui", page.Html);
            // The call writes STATUS 2 into the caller's details row.
            Assert.Equal(2, details.Tables[0].Rows[0]["STATUS"]);
            Assert.True(form.Visible);
            Assert.True(File.Exists(copy));
            form.Close();
            // Closing deletes the whole session folder, not just the copy.
            Assert.False(Directory.Exists(Path.GetDirectoryName(copy)));
        }

        [Fact]
        public void ViewDocumentsByFileId_AndPreview_NameTheCopyOnTheServer()
        {
            // This overload takes file id 12 directly.
            form.ViewDocuments(12, 1, Details(12), ref err);
            Assert.Contains("VALUE=\"server://" + Copy(1, "12_b.dwg") + "\"", page.Html);

            string html = string.Empty;
            // The preview returns its page by ref and uses session 2. Its CODEBASE differs from
            // the configured Codebase, and it uses PREVUE.gui instead of ENABLE_PRINT.gui.
            Assert.Equal(1, form.PreviewViewDocuments(5, 1, 2, 1, Details(12), ref html, ref err));
            Assert.Contains("VALUE=\"server://" + Copy(2, "12_b.dwg") + "\"", html);
            Assert.Contains("CODEBASE=\"http://localhost:5080/jvue/servlet\"", html);
            Assert.Contains("PREVUE.gui", html);
        }

        [Fact]
        public void ViewAssociated_BothOverloads_AndPreview_OpenTheAssociatedVersion()
        {
            // Two versions of an associated file, both under association id 7.
            Vault(21, 5, 1, 1, 7, "link1.pdf");
            Vault(22, 5, 1, 2, 7, "link2.pdf");
            // With both files listed, this overload opens version 2 (file 22). The overload given
            // version 1 opens file 21.
            form.View_Associated(7, 1, Details(21, 22), ref err);
            Assert.Contains("server://" + Copy(1, "22_link2.pdf"), page.Html);
            form.View_Associated(7, 1, 1, Details(21), ref err);
            Assert.Contains("server://" + Copy(2, "21_link1.pdf"), page.Html);
            string html = string.Empty;
            form.PreView_Associated(7, 1, Details(22), ref html, ref err);
            Assert.Contains("server://" + Copy(3, "22_link2.pdf"), html);
            Assert.Equal(string.Empty, err);
        }

        [Fact]
        public void CreateMarkup_KeepsTheCacheWhenClosed()
        {
            string user = string.Empty, file = string.Empty;
            int result = 0;
            // CreateMarkup shows the form modally, so Modal closes it. The user and file come back
            // through refs.
            Modal(() => result = form.CreateMarkup(5, 1, 1, 1, Details(11), ref user, ref file, ref err));
            Assert.Equal(1, result);
            Assert.Equal(Copy(1, "11_a.dwg"), file);
            Assert.Equal(tools.LoginName + "_1", user);
            Assert.Contains("myApp.setMarkupMode(true);", page.Html);
            // Unlike after a plain view, the copy is still there after the form closes.
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void ViewMarkups_BothOverloads_CopyTheMarkupsBesideTheFile()
        {
            string markup = Path.Combine(dir, "m1.mkp");
            File.WriteAllText(markup, "markup");
            // Markup 3 belongs to document 5 revision 1 and points at m1.mkp.
            Helpers.Execute(tools, "insert into MARKUPS values (3, 5, 1, @p0)", markup);
            Modal(() => form.ViewMarkups(5, 1, new[] { 3 }, 1, Details(11, 12), ref err));
            // Backslashes are doubled because the path sits inside a script string. For a path
            // without backslashes, Replace changes nothing.
            Assert.Contains("var Sfile1 = \"" + Copy(1, "12_b.dwg").Replace("\\", "\\\\") + "\";", page.Html);
            Assert.Contains("myApp.openMarkup(\"*\");", page.Html);
            // After the modal close, the session folder is gone.
            Assert.False(Directory.Exists(Path.Combine(cache, tools.LoginName + "_1")));

            // The second overload takes single ids and opens file 11 in session 2.
            Modal(() => form.ViewMarkups(5, 1, 1, 3, 1, Details(11), ref err));
            Assert.Contains("server://" + Copy(2, "11_a.dwg"), page.Html);
            Assert.Equal(string.Empty, err);
        }

        [Fact]
        public void CompareDocument_LoadsTheSecondFileAsCompareFile()
        {
            Modal(() => form.CompareDocument(Details(11, 12), 1, Details(11, 12), ref err));
            // The first file becomes Sfile and the second becomes Sfile1, which is loaded as the
            // compare file.
            Assert.Contains("var Sfile = \"" + Copy(1, "11_a.dwg") + "\";", page.Html);
            Assert.Contains("var Sfile1 = \"" + Copy(1, "12_b.dwg") + "\";", page.Html);
            Assert.Contains("myApp.setCompareFile(\"server://\"+ Sfile1 );", page.Html);
            Assert.Equal(string.Empty, err);
        }

        [Fact]
        public void PrintDocumentServer_PrintsEachRowAndClosesOnTheMarker()
        {
            DataSet rows = PrintRows(@"\\srv\PDF");
            DataSet printed = null;
            string html = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (!form.Visible) return;
                // The page is captured before the marker navigation below makes the form close.
                html = page.Html;
                // What the print page's script does once the applet has printed.
                typeof(WebBrowser).GetMethod("OnNavigated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(Helpers.Field<WebBrowser>(form, "wbViewer"), new object[] { new WebBrowserNavigatedEventArgs(new Uri("about:Document printer successfully")) });
            };
            timer.Start();
            int result;
            string config = PrinterSettings();
            // The row uses the printer \\srv\PDF from PrintRows, and the config file is removed in
            // finally.
            try { result = form.printDocumentServer(new ArrayList(), 1, rows, Details(12), ref printed, ref err); }
            finally { timer.Stop(); timer.Dispose(); File.Delete(config); }
            // err is passed as the failure message, so a failed print shows why.
            Assert.True(result == 1, err);
            // In the script, each backslash of \\srv\PDF appears doubled.
            Assert.Contains("\"PRINTOPTIONS\", \"PRINTERNAME\",\"\\\\\\\\srv\\\\PDF\"", html);
            Assert.Contains("fileList.addElement(\"server://" + Copy(1, "12_b.dwg").Replace("\\", "\\\\") + "\")", html);
            Assert.Equal("1", printed.Tables[0].Rows[0]["IS_PERMITTED"]);
            Assert.False(form.Visible);
        }

        [Fact]
        public void PrintDocumentServer_StopsOnAFileNotReplicated_AndMarksADocumentNotOpenedAsNotPermitted()
        {
            DataSet printed = null;
            DataSet rows = PrintRows("PDF");
            // Document 6 has no vault files, so nothing opens. The call still returns 1, but
            // IS_PERMITTED is "0" and no page is written.
            rows.Tables[0].Rows[0]["IDOC_ID"] = 6;
            string config = PrinterSettings();
            try { Assert.Equal(1, form.printDocumentServer(new ArrayList(), 1, rows, Details(11), ref printed, ref err)); }
            finally { File.Delete(config); }
            Assert.Equal("0", printed.Tables[0].Rows[0]["IS_PERMITTED"]);
            Assert.Null(page.Html);

            printed = null;
            // Without the SYS_CONFIG row the same call fails with M_6779 and leaves printed null.
            Helpers.Execute(tools, "delete from SYS_CONFIG");
            Assert.Equal(-1, form.printDocumentServer(new ArrayList(), 1, PrintRows("PDF"), Details(12), ref printed, ref err));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_6779"), err);
            Assert.Null(printed);
        }

        [Fact]
        public void SatelliteServer_IsReachedAtItsAddress_AndClearedThroughTheLogOnServer()
        {
            string satellite = Path.Combine(dir, "satellite");
            // A second server, id 2 named branch, at its own address with its own cache folder.
            Helpers.Execute(tools, "insert into CONFIG_JVUE values (2, 'branch', 'http://127.0.0.1:5081/jvue', @p0, @p1, @p2)", satellite, Servlet, Codebase);
            // The log-on server becomes 2, matching the server passed to ViewDocuments.
            tools.ServerID = 2;
            Assert.Equal(1, form.ViewDocuments(5, 1, 1, 2, Details(11), ref err));
            string copy = Path.Combine(satellite, tools.LoginName + "_1", "11_a.dwg");
            Assert.Contains("server://" + copy, page.Html);
            form.Close();
            // Closing removes the copy from the satellite's cache.
            Assert.False(File.Exists(copy));
        }

        [Fact]
        public void CodebaseWithoutSlash_ShowsTheMessageInsteadOfThePage()
        {
            // The servlet and codebase are replaced with bare names that have no slash.
            Helpers.Execute(tools, "update CONFIG_JVUE set VUESERVLET_DLL = 'VueServlet', JVUE_CODEBASE = 'jvue'");
            string html = string.Empty;
            var boxes = Helpers.MessageBoxes(() =>
            {
                form.PreviewViewDocuments(5, 1, 1, 1, Details(11), ref html, ref err);
                form.CompareDocument(Details(11, 12), 1, Details(11, 12), ref err);
            });
            // The preview shows M_2228 and the compare shows M_2215, in call order. The preview's
            // html stays empty.
            Assert.Equal(new[] { WMsg.MsgManager.GetMessage("M_2228"), WMsg.MsgManager.GetMessage("M_2215") }, boxes.ToArray());
            Assert.Equal(string.Empty, html);
            Assert.Null(page.Html);
        }

        [Fact]
        public void PrintDocumentServer_SeveralRows_AskThePrinterSelector_ClosingItStopsThePrint()
        {
            // Two rows with no printer make the call open frmPrinterSelector.
            DataSet rows = PrintRows(null, null);
            DataSet printed = null;
            string config = PrinterSettings();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The loop returns right after Close, so OpenForms is never enumerated again after
                // it changes.
                foreach (Form open in Application.OpenForms)
                    if (open is frmPrinterSelector && open.Visible) { open.Close(); return; }
            };
            timer.Start();
            int result = 0;
            // Yes answers the confirmation raised when the selector closes; PrinterSelectorTests
            // shows that its Close asks M_731.
            try { Helpers.MessageBoxes(() => result = form.printDocumentServer(new ArrayList(), 1, rows, Details(12), ref printed, ref err), DialogResult.Yes); }
            finally { timer.Stop(); timer.Dispose(); File.Delete(config); }
            Assert.Equal(-1, result);
            // Closing the selector stops the print with M_6614 and hands back no printed DataSet.
            Assert.Equal(WMsg.MsgManager.GetMessage("M_6614"), err);
            Assert.Null(printed);
            Assert.Null(page.Html);
        }

        [Fact]
        public void MissingVaultFile_IsNotReplicated_AndTheViewFails()
        {
            // With a.dwg gone from the vault, file 11 cannot be copied to the cache.
            File.Delete(Path.Combine(dir, "a.dwg"));
            int result = 0;
            var boxes = Helpers.MessageBoxes(() => result = form.ViewDocuments(5, 1, 1, 1, Details(11), ref err));
            Assert.Equal(-1, result);
            Assert.Equal("File 11 is not cached on viewer server main.", err);
            // The same text as err is shown in exactly one box.
            Assert.Equal(new[] { err }, boxes.ToArray());
        }

        [Fact]
        public void UnknownViewerServer_StopsWithTheSatelliteMessage()
        {
            int result = 0;
            Helpers.MessageBoxes(() => result = form.ViewDocuments(5, 1, 1, 4, Details(11), ref err));
            Assert.Equal(-1, result);
            // Server 4 is not configured, so the message shows empty brackets where the server
            // name goes.
            Assert.StartsWith("Specified file needs to be saved in a satellite server []", err);
        }

        [Fact]
        public void ReplicationCacheNotSetUp_StopsBeforeAnyRequest()
        {
            Helpers.Execute(tools, "delete from SYS_CONFIG");
            // This is the file-id overload, and it stops with M_6779 before writing a page.
            Helpers.MessageBoxes(() => form.ViewDocuments(11, 1, Details(11), ref err));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_6779"), err);
            Assert.Null(page.Html);
        }

        [Fact]
        public void EmptyDetailsOrMissingServlet_ShowNoPage()
        {
            int result = 0;
            Helpers.MessageBoxes(() => result = form.ViewDocuments(5, 1, 1, 1, Details(), ref err));
            // An empty details table gives "Select a document to view."; a null servlet gives
            // "Failed to get viewer details." Neither case writes a page.
            Assert.Equal("Select a document to view.", err);
            Helpers.Execute(tools, "update CONFIG_JVUE set VUESERVLET_DLL = null");
            Helpers.MessageBoxes(() => result = form.ViewDocuments(5, 1, 1, 1, Details(11), ref err));
            Assert.Equal("Failed to get viewer details.", err);
            Assert.Null(page.Html);
        }
    }
}
