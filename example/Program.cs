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
                Console.Error.WriteLine("usage: ExampleHost.exe DATABASE view FILE [MARKUP_FOLDER] [DOC_ID] [LATEST true|false] [MARKUP_EDIT_MODE]\n       ExampleHost.exe DATABASE compare FILE1 FILE2\n       ExampleHost.exe DATABASE printers DOC_NO=SHEET_SIZE...");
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
