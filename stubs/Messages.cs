// Stand-ins for the host's message catalogue (WMsg) and its shared enumerations. The texts are
// read from messages.txt (KEY=text), which ships embedded beside this file.
using System.Collections.Generic;
using System.IO;

namespace WMsg
{
    public static class MsgManager
    {
        private static Dictionary<string, string> texts;

        /// <summary>The text stored under the key; an unknown key comes back as itself.</summary>
        public static string GetMessage(string key)
        {
            if (texts == null)
            {
                var loaded = new Dictionary<string, string>();
                using (var reader = new StreamReader(typeof(MsgManager).Assembly.GetManifestResourceStream("messages.txt")))
                    for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                        if (line.Contains("="))
                            loaded[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                texts = loaded;
            }
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}

namespace Shared
{
    public class Enumerators
    {
        public class ControlSettings
        {
            /// <summary>The application a print request comes from.</summary>
            public enum PrintApplication { Autovue, Wrench, Markup, ManageDocuments, CAD }
        }
        /// <summary>FILE_REP_CACHE.STATUS of a file whose copy the viewer server holds.</summary>
        public enum CacheFileStatus { ReplicaCached = 2 }
    }

    /// <summary>DOC_INFO.DOC_STATUS values.</summary>
    public enum DocumentStatus { WIP = 0, ISSUED = 1, RELEASED = 3, OBSOLETE = 4 }
    public enum ErrorCodes { NO_DATASET_FOR_WATERMARK = 5971, NO_RECORD_FOR_WATERMARK = 5972 }
    public enum ObjectType { WORK_FLOW_JOB = 1 }
    public enum OperationType { PRINTEDOC = 1 }
}
