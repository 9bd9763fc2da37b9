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
                Console.Error.WriteLine("usage: ExampleHost.exe DATABASE view FILE [MARKUP_FOLDER] [DOC_ID] [LATEST true|false] [MARKUP_EDIT_MODE]\n       ExampleHost.exe DATABASE compare FILE1 FILE2");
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
                default:
                    Console.Error.WriteLine("unknown command: " + args[1]);
                    return 2;
            }
        }

        static string Arg(string[] args, int index, string fallback)
        {
            return args.Length > index ? args[index] : fallback;
        }
    }
}
