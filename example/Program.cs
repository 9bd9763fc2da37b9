// Example host: does what the document-management host does when it opens the plug-in's windows.
using System;
using System.Windows.Forms;

namespace ExampleHost
{
    /// <summary>
    /// Command-line entry point that takes DATABASE and a command, then either opens one of the
    /// plug-in's windows or calls its tool methods, and reports the outcome on the console and in
    /// the exit code.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// WinForms windows and ActiveX controls need a single-threaded apartment, so Main must
        /// keep this attribute.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // DATABASE and the command are required; without them the usage text is printed and
            // the exit code is 2, the same code an unknown command gets.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ExampleHost.exe DATABASE view FILE [MARKUP_FOLDER] [DOC_ID] [LATEST true|false] [MARKUP_EDIT_MODE]\n       ExampleHost.exe DATABASE compare FILE1 FILE2\n       ExampleHost.exe DATABASE printers DOC_NO=SHEET_SIZE..."
                    + "\n       ExampleHost.exe DATABASE external FILE\n       ExampleHost.exe DATABASE bulk IDOC_ID=FILE...\n       ExampleHost.exe DATABASE certificates selected|unselected FILE..."
                    + "\n       ExampleHost.exe DATABASE watermark TEXT [HEADER]\n       ExampleHost.exe DATABASE stamp DOC_NO STATUS REV TEXT [PART_NO=REV_NO...]"
                    + "\n       ExampleHost.exe DATABASE enableprint|selectprinter\n       ExampleHost.exe DATABASE parts PART_NO=REV_NO..."
                    + "\n       ExampleHost.exe DATABASE webserver SERVER_ID URL CACHE_FOLDER\n       ExampleHost.exe DATABASE addfile FILE_ID DOC_ID REV VER FILE [ASSOCIATED_ID]"
                    + "\n       ExampleHost.exe DATABASE addmarkup MARKUP_ID DOC_ID REV FILE\n       ExampleHost.exe DATABASE web SERVER_ID JOB IDS... (see README)");
                return 2;
            }
            // Every command shares this one Tools built from DATABASE; the windows receive it by
            // ref, and later steps read what those calls left on it.
            Shared.Tools tools = new Shared.Tools(args[0]);
            // This has to run before any window or control is created, or the visual styles do not
            // apply to them.
            Application.EnableVisualStyles();
            switch (args[1])
            {
                case "view":
                    AutoVue.frmAutoView view = new AutoVue.frmAutoView(ref tools);
                    // Omitted arguments take defaults: no markup folder, DOC_ID -1, LATEST true
                    // and edit mode 0; int.Parse and bool.Parse throw on text such as "yes", so a
                    // bad value ends the run with an exception.
                    view.SourceFile = Arg(args, 2, "");
                    view.MarkupFileLocation = Arg(args, 3, "");
                    view.iDoc_Object_ID = int.Parse(Arg(args, 4, "-1"));
                    view.LatestDoc = bool.Parse(Arg(args, 5, "true"));
                    view.MarkupEditMode = int.Parse(Arg(args, 6, "0"));
                    // Application.Run blocks until the viewer closes, so the requests below are
                    // only read after the session ends.
                    Application.Run(view);
                    foreach (string request in tools.oIShowObj.Requests)
                        Console.WriteLine("request: " + request);
                    return 0;
                case "compare":
                    AutoVue.frmAutoViewCompare compare = new AutoVue.frmAutoViewCompare(ref tools);
                    compare.File1 = Arg(args, 2, "");
                    compare.File2 = Arg(args, 3, "");
                    Application.Run(compare);
                    return 0;
                case "printers":
                    // The DataSet is passed by ref and printed again after the dialog closes, so
                    // any value the selector wrote into the rows, such as a PRINTER_NAME, shows in
                    // the output.
                    System.Data.DataSet documents = Documents(args, 2);
                    AutoVue.frmPrinterSelector selector = new AutoVue.frmPrinterSelector(ref tools, ref documents);
                    selector.ShowDialog();
                    Report(documents);
                    return 0;
                case "external":
                case "bulk":
                case "certificates":
                case "watermark":
                case "stamp":
                case "enableprint":
                case "selectprinter":
                    return Tools(tools, args);
                case "webserver":
                case "addfile":
                case "addmarkup":
                    return WebSetup(tools, args);
                case "web":
                    return Web(tools, args);
                case "parts":
                    AutoVue.frmSelectHeaderPart picker = new AutoVue.frmSelectHeaderPart();
                    // Stamp with first 2 turns every PART_NO=REV_NO argument into a PARTS row; the
                    // document and template fields stay empty.
                    picker.Parts = Stamp(args, 2, "", "", "", "");
                    picker.ShowDialog();
                    Console.WriteLine("PART_NO=" + picker.SelectedPartNo + " REV_NO=" + picker.SelectedPartRevisionNo);
                    return 0;
                default:
                    Console.Error.WriteLine("unknown command: " + args[1]);
                    return 2;
            }
        }

        /// <summary>A table of documents to print from DOC_NO=SHEET_SIZE arguments, as the print windows hand it on.</summary>
        static System.Data.DataSet Documents(string[] args, int first)
        {
            // The four columns are filled from the arguments below; PRINTER_NAME always starts
            // empty.
            System.Data.DataTable table = new System.Data.DataTable("DOCUMENTS");
            foreach (string column in new[] { "DOC_NO", "ORIGINAL_F_NAME", "SHEET_SIZE", "PRINTER_NAME" })
                table.Columns.Add(column);
            for (int i = first; i < args.Length; i++)
            {
                string[] parts = args[i].Split('=');
                // The text before the first '=' is kept whole as DOC_NO and its file-name part
                // becomes ORIGINAL_F_NAME, so "C:\d\a.pdf=A3" gives DOC_NO "C:\d\a.pdf",
                // ORIGINAL_F_NAME "a.pdf" and SHEET_SIZE "A3"; with no '=' SHEET_SIZE is null, and
                // text after a second '=' is dropped.
                table.Rows.Add(parts[0], System.IO.Path.GetFileName(parts[0]), parts.Length > 1 ? parts[1] : null, null);
            }
            System.Data.DataSet documents = new System.Data.DataSet();
            documents.Tables.Add(table);
            return documents;
        }

        /// <summary>Calls AutoVueTools as the host does and prints what it hands back.</summary>
        static int Tools(Shared.Tools tools, string[] args)
        {
            AutoVue.AutoVueTools autoVueTools = new AutoVue.AutoVueTools(ref tools);
            string error = "";
            // Result starts at 1, the success value, so selectprinter, which sets no result, still
            // exits 0.
            int result = 1;
            // Documents stays null for every command except bulk and certificates, and only then
            // is the table reported at the end.
            System.Data.DataSet documents = null;
            switch (args[1])
            {
                case "external":
                    result = autoVueTools.View(Arg(args, 2, ""), ref error);
                    break;
                case "bulk":
                    // For bulk, each argument is IDOC_ID=FILE, so Documents puts the id in DOC_NO
                    // and the file in SHEET_SIZE; the loop below moves them into IDOC_ID and
                    // PRINT_FROM.
                    documents = Documents(args, 2);
                    foreach (string column in new[] { "IDOC_ID", "PRINT_FROM", "IS_PERMITTED", "WATER_MARK", "REVISION_NO", "VERSION_NO", "DOC_STATUS",
                        "END_OF_LIFE", "PART_NO", "EXTERNAL_REV_NO", "SHT_DESC" })
                        documents.Tables[0].Columns.Add(column);
                    foreach (System.Data.DataRow row in documents.Tables[0].Rows)
                    {
                        row["IDOC_ID"] = row["DOC_NO"];
                        row["PRINT_FROM"] = row["SHEET_SIZE"];
                        // The chained assignment clears both SHEET_SIZE and PRINTER_NAME, since
                        // SHEET_SIZE held the file path rather than a sheet size.
                        row["SHEET_SIZE"] = row["PRINTER_NAME"] = DBNull.Value;
                    }
                    result = autoVueTools.Print_Bulk(documents, ref error);
                    break;
                case "certificates":
                    // Files start at index 3 because index 2 is selected|unselected; without '='
                    // each DOC_NO is the whole path, which is then copied into PRINT_FROM.
                    documents = Documents(args, 3);
                    documents.Tables[0].Columns.Add("PRINT_FROM");
                    documents.Tables[0].Columns.Add("ERROR_DESC");
                    foreach (System.Data.DataRow row in documents.Tables[0].Rows)
                        row["PRINT_FROM"] = row["DOC_NO"];
                    // Only the exact word "selected" passes true; "unselected" or any other text
                    // passes false.
                    result = autoVueTools.Print_Documents(ref documents, Arg(args, 2, "") == "selected", ref error);
                    break;
                case "watermark":
                    result = autoVueTools.SetAutoViewWaterMark(Arg(args, 2, ""), Arg(args, 3, ""), ref error);
                    break;
                case "stamp":
                    // Arguments are DOC_NO STATUS REV TEXT then PART_NO=REV_NO pairs; TEXT at
                    // index 5 goes first, and a DataSet built by Stamp takes the place of the
                    // HEADER string.
                    result = autoVueTools.SetAutoViewWaterMark(Arg(args, 5, ""), Stamp(args, 6, Arg(args, 2, ""), Arg(args, 3, ""), Arg(args, 4, ""), ""), ref error);
                    break;
                case "enableprint":
                    result = autoVueTools.EnableDisablePrint(ref error);
                    break;
                case "selectprinter":
                    bool chosen = false;
                    autoVueTools.SelectPrinter(ref chosen);
                    Console.WriteLine("printer chosen: " + chosen);
                    break;
            }
            // Lets queued window messages be handled before the outcome is printed.
            Application.DoEvents();
            Console.WriteLine("result " + result + (error == "" ? "" : ": " + error));
            foreach (string message in tools.Messages)
                Console.WriteLine("message: " + message);
            // Printed is a static list shared by every viewer control in the process, so it lists
            // each file any viewer printed during this run.
            foreach (string printed in AxAUTOVUEXLib.AxAutoVueX.Printed)
                Console.WriteLine("printed: " + printed);
            if (documents != null) Report(documents);
            // Only result 1 counts as success; every other value gives exit code 1.
            return result == 1 ? 0 : 1;
        }

        /// <summary>Writes the host's own data for the web viewer: a viewer server at URL (servlet URL/servlet/VueServlet,
        /// codebase URL/) with its cache folder and the replication cache, a file in the vault, or a markup.</summary>
        static int WebSetup(Shared.Tools tools, string[] args)
        {
            switch (args[1])
            {
                case "webserver":
                    // @p1 is the URL and is used four times, so a URL U is stored twice as is, as
                    // servlet U/servlet/VueServlet and as codebase U/; the cache folder is stored
                    // as a full path, and insert or replace overwrites a row with the same key.
                    Execute(tools, "insert or replace into CONFIG_JVUE values (@p0, @p1, @p1, @p2, @p1 || '/servlet/VueServlet', @p1 || '/')",
                        int.Parse(args[2]), args[3], System.IO.Path.GetFullPath(args[4]));
                    // The cache size '100' is inserted only when no SYS_CONFIG row has a non-null
                    // DOWNLOAD_CACHE_SIZE, so repeated runs neither add a second row nor overwrite
                    // a value already set.
                    Execute(tools, "insert into SYS_CONFIG (DOWNLOAD_CACHE_SIZE) select '100' where not exists (select 1 from SYS_CONFIG where DOWNLOAD_CACHE_SIZE is not null)");
                    break;
                case "addfile":
                    // The values do not follow argument order: the optional ASSOCIATED_ID
                    // (args[7], else NULL) goes fifth and FILE, args[6], goes last as a full path.
                    Execute(tools, "insert or replace into DOC_FILES values (@p0, @p1, @p2, @p3, @p4, @p5)", int.Parse(args[2]), int.Parse(args[3]),
                        int.Parse(args[4]), int.Parse(args[5]), args.Length > 7 ? (object)int.Parse(args[7]) : DBNull.Value, System.IO.Path.GetFullPath(args[6]));
                    break;
                case "addmarkup":
                    Execute(tools, "insert or replace into MARKUPS values (@p0, @p1, @p2, @p3)", int.Parse(args[2]), int.Parse(args[3]), int.Parse(args[4]),
                        System.IO.Path.GetFullPath(args[5]));
                    break;
            }
            // The result is always 0; a missing argument or a bad number throws instead of
            // returning an error code.
            return 0;
        }

        /// <summary>Opens the web viewer window frmJview as the host does, on the file rows it holds for the ids.</summary>
        static int Web(Shared.Tools tools, string[] args)
        {
            AutoVue.frmJview viewer = new AutoVue.frmJview(ref tools);
            int server = int.Parse(args[2]);
            string job = args[3];
            // Every argument is parsed, with non-numbers becoming 0, so the indexes match args:
            // for "db web 1 view 10 2 3" the ids are 0,0,1,0,10,2,3, and ids[4] is the first id
            // after JOB.
            int[] ids = Array.ConvertAll(args, a => { int n; return int.TryParse(a, out n) ? n : 0; });
            string error = "", html = "", user = "", file = "";
            // Jobs whose call result is not kept (viewfile, associated, previewassociated,
            // markups, markup1, compare) keep this 1, so their exit code depends on error alone.
            int result = 1;
            System.Data.DataSet printed = null;
            switch (job)
            {
                case "view":
                    result = viewer.ViewDocuments(ids[4], ids[5], ids[6], server, Details(tools, server, "IDOC_ID", ids[4]), ref error);
                    break;
                case "viewfile":
                    viewer.ViewDocuments(ids[4], server, Details(tools, server, "FILE_ID", ids[4]), ref error);
                    break;
                case "preview":
                    result = viewer.PreviewViewDocuments(ids[4], ids[5], ids[6], server, Details(tools, server, "IDOC_ID", ids[4]), ref html, ref error);
                    break;
                case "associated":
                    // A second id after the first selects the overload that takes two ids.
                    if (args.Length > 5) viewer.View_Associated(ids[4], ids[5], server, Details(tools, server, "ASSOCIATED_ID", ids[4]), ref error);
                    else viewer.View_Associated(ids[4], server, Details(tools, server, "ASSOCIATED_ID", ids[4]), ref error);
                    break;
                case "previewassociated":
                    viewer.PreView_Associated(ids[4], server, Details(tools, server, "ASSOCIATED_ID", ids[4]), ref html, ref error);
                    break;
                case "markup":
                    result = viewer.CreateMarkup(ids[4], ids[5], ids[6], server, Details(tools, server, "IDOC_ID", ids[4]), ref user, ref file, ref error);
                    Console.WriteLine("markup session " + user + " on " + file);
                    break;
                case "markups":
                    // Every id from index 6 on is passed as one array of markup ids.
                    viewer.ViewMarkups(ids[4], ids[5], new System.Collections.Generic.List<int>(ids).GetRange(6, ids.Length - 6).ToArray(), server,
                        Details(tools, server, "IDOC_ID", ids[4]), ref error);
                    break;
                case "markup1":
                    viewer.ViewMarkups(ids[4], ids[5], ids[6], ids[7], server, Details(tools, server, "IDOC_ID", ids[4]), ref error);
                    break;
                case "compare":
                    // Both FILE_IDs go into one DataSet, which is passed as both arguments.
                    System.Data.DataSet pair = Details(tools, server, "FILE_ID", ids[4], ids[5]);
                    viewer.CompareDocument(pair, server, pair, ref error);
                    break;
                case "print":
                    System.Data.DataTable rows = new System.Data.DataTable("DOCUMENTS");
                    foreach (string column in new[] { "IDOC_ID", "IS_PERMITTED", "SHEET_SIZE", "PRINTER_NAME" }) rows.Columns.Add(column);
                    System.Collections.Generic.List<int> docs = new System.Collections.Generic.List<int>();
                    // Each argument is IDOC_ID=SHEET_SIZE=PRINTER_NAME, so "7=A4=Office" gives a
                    // row 7, A4, Office; IS_PERMITTED stays null and int.Parse throws on an id
                    // that is not a number.
                    for (int i = 4; i < args.Length; i++)
                    {
                        string[] parts = args[i].Split('=');
                        rows.Rows.Add(parts[0], null, parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? parts[2] : null);
                        docs.Add(int.Parse(parts[0]));
                    }
                    System.Data.DataSet print = new System.Data.DataSet();
                    print.Tables.Add(rows);
                    result = viewer.printDocumentServer(new System.Collections.ArrayList(docs), server, print, Details(tools, server, "IDOC_ID", docs.ToArray()), ref printed, ref error);
                    break;
            }
            // The message loop runs only if the job left the viewer visible; otherwise the report
            // follows at once.
            if (viewer.Visible) Application.Run(viewer);
            Console.WriteLine("result " + result + (error == "" ? "" : ": " + error));
            if (html != "") Console.WriteLine(html);
            if (printed != null) Report(printed);
            string name = "", url = "", cache = "", message = "";
            // The server's cache folder is looked up by id, and if it exists every file below it,
            // subfolders included, is listed.
            tools.GetViewerServerDetails(server, ref name, ref url, ref cache, ref message);
            if (System.IO.Directory.Exists(cache))
                foreach (string kept in System.IO.Directory.GetFiles(cache, "*", System.IO.SearchOption.AllDirectories))
                    Console.WriteLine("cached: " + kept);
            // Success needs both result 1 and an empty error.
            return result == 1 && error == "" ? 0 : 1;
        }

        /// <summary>The file rows the host holds for the ids (FILE_ID, and SERVER_ID and STATUS where the server caches the file).</summary>
        static System.Data.DataSet Details(Shared.Tools tools, int server, string column, params int[] ids)
        {
            System.Data.DataSet details = new System.Data.DataSet();
            System.Data.DataTable table = details.Tables.Add("FILES");
            // The left join keeps each matching DOC_FILES row, with SERVER_ID and STATUS null when
            // that server has no cache entry; column is spliced into the SQL text, so it has to be
            // a DOC_FILES column name.
            using (Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("select f.FILE_ID, c.SERVER_ID, c.STATUS from DOC_FILES f"
                + " left join FILE_REP_CACHE c on c.FILE_ID = f.FILE_ID and c.SERVER_ID = @server where f." + column + " in (select value from json_each(@ids))",
                (Mono.Data.Sqlite.SqliteConnection)tools.Native))
            {
                command.Parameters.AddWithValue("@server", server);
                // The ids go in as one JSON array text, such as [10,11], which json_each expands,
                // so any number of ids needs only one parameter; no ids gives [] and no rows.
                command.Parameters.AddWithValue("@ids", "[" + string.Join(",", ids) + "]");
                // Columns are typed long because SQLite hands integers back as Int64; values
                // missing from the join arrive as DBNull.
                foreach (string name in new[] { "FILE_ID", "SERVER_ID", "STATUS" }) table.Columns.Add(name, typeof(long));
                using (System.Data.IDataReader reader = command.ExecuteReader())
                    while (reader.Read()) table.Rows.Add(reader[0], reader[1], reader[2]);
            }
            return details;
        }

        static void Execute(Shared.Tools tools, string sql, params object[] values)
        {
            using (Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand(sql, (Mono.Data.Sqlite.SqliteConnection)tools.Native))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The tables the data-set overload of SetAutoViewWaterMark reads: the document, the watermark
        /// template, revision history and its linked parts (PART_NO=REV_NO arguments).</summary>
        static System.Data.DataSet Stamp(string[] args, int first, string docNo, string status, string revision, string template)
        {
            // Tables are added in the order DOCUMENT, WATERMARK, REVISIONS, PARTS, which is why
            // Tables[1] below is WATERMARK; REVISIONS is left without rows.
            System.Data.DataSet stamp = new System.Data.DataSet();
            System.Data.DataTable document = stamp.Tables.Add("DOCUMENT");
            foreach (string column in new[] { "DOC_NO", "DOC_STATUS", "INT_REV_NO", "END_OF_LIFE", "ORDER_NO" })
                document.Columns.Add(column);
            document.Rows.Add(docNo, status, revision, "", "");
            stamp.Tables.Add("WATERMARK").Columns.Add("TEXT");
            stamp.Tables[1].Rows.Add(template);
            stamp.Tables.Add("REVISIONS").Columns.Add("IDOC_ID");
            System.Data.DataTable parts = stamp.Tables.Add("PARTS");
            parts.Columns.Add("PART_NO");
            parts.Columns.Add("REV_NO");
            for (int i = first; i < args.Length; i++)
                parts.Rows.Add(args[i].Split('='));
            return stamp;
        }

        /// <summary>
        /// Prints each row of each table on one line as COLUMN=value pairs separated by spaces; a
        /// null cell prints as nothing after the '='.
        /// </summary>
        static void Report(System.Data.DataSet documents)
        {
            foreach (System.Data.DataTable table in documents.Tables)
                foreach (System.Data.DataRow row in table.Rows)
                {
                    System.Collections.Generic.List<string> cells = new System.Collections.Generic.List<string>();
                    foreach (System.Data.DataColumn column in table.Columns)
                        cells.Add(column.ColumnName + "=" + row[column]);
                    Console.WriteLine(string.Join(" ", cells));
                }
        }

        /// <summary>
        /// The fallback is used only when the index is past the end; an empty argument given
        /// explicitly is kept as it is.
        /// </summary>
        static string Arg(string[] args, int index, string fallback)
        {
            return args.Length > index ? args[index] : fallback;
        }
    }
}
