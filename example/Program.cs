// Example host: does what the document-management host does when it opens the plug-in's windows.
using System;
using System.Windows.Forms;

namespace ExampleHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ExampleHost.exe DATABASE view FILE [MARKUP_FOLDER] [DOC_ID] [LATEST true|false] [MARKUP_EDIT_MODE]\n       ExampleHost.exe DATABASE compare FILE1 FILE2\n       ExampleHost.exe DATABASE printers DOC_NO=SHEET_SIZE..."
                    + "\n       ExampleHost.exe DATABASE external FILE\n       ExampleHost.exe DATABASE bulk IDOC_ID=FILE...\n       ExampleHost.exe DATABASE certificates selected|unselected FILE..."
                    + "\n       ExampleHost.exe DATABASE watermark TEXT [HEADER]\n       ExampleHost.exe DATABASE stamp DOC_NO STATUS REV TEXT [PART_NO=REV_NO...]"
                    + "\n       ExampleHost.exe DATABASE enableprint|selectprinter\n       ExampleHost.exe DATABASE parts PART_NO=REV_NO...");
                return 2;
            }
            Shared.Tools tools = new Shared.Tools(args[0]);
            Application.EnableVisualStyles();
            switch (args[1])
            {
                case "view":
                    AutoVue.frmAutoView view = new AutoVue.frmAutoView(ref tools);
                    view.SourceFile = Arg(args, 2, "");
                    view.MarkupFileLocation = Arg(args, 3, "");
                    view.iDoc_Object_ID = int.Parse(Arg(args, 4, "-1"));
                    view.LatestDoc = bool.Parse(Arg(args, 5, "true"));
                    view.MarkupEditMode = int.Parse(Arg(args, 6, "0"));
                    Application.Run(view);
                    return 0;
                case "compare":
                    AutoVue.frmAutoViewCompare compare = new AutoVue.frmAutoViewCompare(ref tools);
                    compare.File1 = Arg(args, 2, "");
                    compare.File2 = Arg(args, 3, "");
                    Application.Run(compare);
                    return 0;
                case "printers":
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
                case "parts":
                    AutoVue.frmSelectHeaderPart picker = new AutoVue.frmSelectHeaderPart();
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
            System.Data.DataTable table = new System.Data.DataTable("DOCUMENTS");
            foreach (string column in new[] { "DOC_NO", "ORIGINAL_F_NAME", "SHEET_SIZE", "PRINTER_NAME" })
                table.Columns.Add(column);
            for (int i = first; i < args.Length; i++)
            {
                string[] parts = args[i].Split('=');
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
            int result = 1;
            System.Data.DataSet documents = null;
            switch (args[1])
            {
                case "external":
                    result = autoVueTools.View(Arg(args, 2, ""), ref error);
                    break;
                case "bulk":
                    documents = Documents(args, 2);
                    foreach (string column in new[] { "IDOC_ID", "PRINT_FROM", "IS_PERMITTED", "WATER_MARK", "REVISION_NO", "VERSION_NO", "DOC_STATUS",
                        "END_OF_LIFE", "PART_NO", "EXTERNAL_REV_NO", "SHT_DESC" })
                        documents.Tables[0].Columns.Add(column);
                    foreach (System.Data.DataRow row in documents.Tables[0].Rows)
                    {
                        row["IDOC_ID"] = row["DOC_NO"];
                        row["PRINT_FROM"] = row["SHEET_SIZE"];
                        row["SHEET_SIZE"] = row["PRINTER_NAME"] = DBNull.Value;
                    }
                    result = autoVueTools.Print_Bulk(documents, ref error);
                    break;
                case "certificates":
                    documents = Documents(args, 3);
                    documents.Tables[0].Columns.Add("PRINT_FROM");
                    documents.Tables[0].Columns.Add("ERROR_DESC");
                    foreach (System.Data.DataRow row in documents.Tables[0].Rows)
                        row["PRINT_FROM"] = row["DOC_NO"];
                    result = autoVueTools.Print_Documents(ref documents, Arg(args, 2, "") == "selected", ref error);
                    break;
                case "watermark":
                    result = autoVueTools.SetAutoViewWaterMark(Arg(args, 2, ""), Arg(args, 3, ""), ref error);
                    break;
                case "stamp":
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
            Application.DoEvents();
            Console.WriteLine("result " + result + (error == "" ? "" : ": " + error));
            foreach (string message in tools.Messages)
                Console.WriteLine("message: " + message);
            foreach (string printed in AxAUTOVUEXLib.AxAutoVueX.Printed)
                Console.WriteLine("printed: " + printed);
            if (documents != null) Report(documents);
            return result == 1 ? 0 : 1;
        }

        /// <summary>The tables the data-set overload of SetAutoViewWaterMark reads: the document, the watermark
        /// template, revision history and its linked parts (PART_NO=REV_NO arguments).</summary>
        static System.Data.DataSet Stamp(string[] args, int first, string docNo, string status, string revision, string template)
        {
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

        static string Arg(string[] args, int index, string fallback)
        {
            return args.Length > index ? args[index] : fallback;
        }
    }
}
