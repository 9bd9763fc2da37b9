// Stand-in for the document-management host's Shared library (Tools, iniOperations, CWEIManager,
// the IShowObj document actions). The real host is a Windows program; this one runs the SQL it is
// handed against a SQLite file whose schema (schema.sql) ships beside it.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace Shared
{
    public partial class Tools
    {
        private readonly SqliteConnection connection;
        private readonly List<string> messages = new List<string>();

        public Tools(string databaseFile)
        {
            connection = new SqliteConnection("Data Source=" + databaseFile);
            connection.Open();
            using (var reader = new StreamReader(typeof(Tools).Assembly.GetManifestResourceStream("schema.sql")))
            using (var command = new SqliteCommand(reader.ReadToEnd(), connection))
                command.ExecuteNonQuery();
            oIShowObj = new IShowObj(this);
            ApplicationName = "Document Manager";
            LoginName = Environment.UserName;
        }

        /// <summary>The host's native database connection, handed back to ExecuteSQL and GetData.</summary>
        public object Native { get { return connection; } }
        public string ApplicationName { get; set; }
        public string LoginName { get; set; }
        public IShowObj oIShowObj { get; private set; }
        /// <summary>The status messages shown so far; an empty one clears the status bar.</summary>
        public IList<string> Messages { get { return messages; } }

        public void Msg(string message) { messages.Add(message); }
        public void Msg() { messages.Add(string.Empty); }

        /// <summary>Runs each statement; returns 1 when all ran, else 0 with the error in rsMessage.
        /// rsResult gets the number of rows each statement touched.</summary>
        public int ExecuteSQL(object native, string[] sql, ref string[] rsResult, ref string rsMessage)
        {
            var db = (SqliteConnection)native;
            var results = new string[sql.Length];
            try
            {
                using (var transaction = db.BeginTransaction())
                {
                    for (int i = 0; i < sql.Length; i++)
                        using (var command = new SqliteCommand(sql[i], db, transaction))
                            results[i] = command.ExecuteNonQuery().ToString();
                    transaction.Commit();
                }
                rsResult = results;
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return 0;
            }
        }

        /// <summary>Fills one table per query. A query starts with the name of its table and a comma;
        /// "*" leaves the data set's own default name (Table, Table1, ...). Empty slots of the array are skipped, as the
        /// host does. Returns 1, else -1 with the error.</summary>
        public int GetData(object native, string[] sql, ref DataSet rdsData, ref string rsMessage)
        {
            var db = (SqliteConnection)native;
            try
            {
                if (rdsData == null) rdsData = new DataSet();
                foreach (string statement in sql)
                {
                    if (string.IsNullOrEmpty(statement)) continue;
                    int comma = statement.IndexOf(',');
                    string name = statement.Substring(0, comma).Trim();
                    var table = new DataTable(name == "*" ? (rdsData.Tables.Count == 0 ? "Table" : "Table" + rdsData.Tables.Count) : name);
                    using (var command = new SqliteCommand(statement.Substring(comma + 1), db))
                    using (var reader = command.ExecuteReader())
                        table.Load(reader);
                    rdsData.Tables.Add(table);
                }
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return -1;
            }
        }

        /// <summary>Makes a value safe inside a quoted SQL literal by doubling its quotes.</summary>
        public string CompileSQL(string value) { return value.Replace("'", "''"); }

        /// <summary>The database's current local date and time; 1, else -1 with the error.</summary>
        public int GetDate(ref string rsDate, ref string rsMessage)
        {
            try
            {
                rsDate = Scalar("select datetime('now', 'localtime')").ToString();
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return -1;
            }
        }

        /// <summary>The message with its error code; when show is true it also goes to the status messages.</summary>
        public string GetMessage(string message, long code, bool show)
        {
            string text = message + " (" + code + ")";
            if (show) messages.Add(text);
            return text;
        }

        /// <summary>Writes diagnostic output.</summary>
        public void PrintDiagResult(string text) { Console.Error.WriteLine(text); }

        internal object Scalar(string sql, params object[] values)
        {
            using (var command = new SqliteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }
    }

    /// <summary>The host's document actions on the object it shows. Records each request and answers from the database.</summary>
    public class IShowObj
    {
        private readonly Tools tools;
        public IShowObj(Tools tools) { this.tools = tools; Requests = new List<string>(); }
        public List<string> Requests { get; private set; }

        private bool Exists(int docId)
        {
            return tools.Scalar("select count(*) from DOC_INFO where IDOC_ID = @p0", docId).ToString() != "0";
        }

        /// <summary>Sends the document to a workflow: 1 when the document exists, else 0 and a message.</summary>
        public int ShowWorkflowforAutoVue(int docId, ref string rsMessage)
        {
            Requests.Add("Workflow " + docId);
            if (Exists(docId)) return 1;
            rsMessage = "Document " + docId + " was not found.";
            return 0;
        }

        /// <summary>Flips the document's check-out state; launched is true when it was checked out
        /// (the native application opens it), false when it was checked in or does not exist.</summary>
        public void HandleCheck_In_Out(int docId, ref bool launched)
        {
            Requests.Add("CheckInOut " + docId);
            tools.Scalar("update DOC_INFO set CHECKED_OUT = 1 - CHECKED_OUT where IDOC_ID = @p0", docId);
            object state = tools.Scalar("select CHECKED_OUT from DOC_INFO where IDOC_ID = @p0", docId);
            launched = state != null && state.ToString() == "1";
        }

        /// <summary>Replaces the document's file: launched is true when the document exists and is not checked out.</summary>
        public void ReplaceDoc_AutoVue(int docId, ref bool launched)
        {
            Requests.Add("Replace " + docId);
            object state = tools.Scalar("select CHECKED_OUT from DOC_INFO where IDOC_ID = @p0", docId);
            launched = state != null && state.ToString() == "0";
        }

        /// <summary>The replication cache's download size (SYS_CONFIG.DOWNLOAD_CACHE_SIZE): 1, else 0 when none is set.</summary>
        public int GetFileRepCacheDtls(ref string rsDownloadCacheSize)
        {
            object size = tools.Scalar("select DOWNLOAD_CACHE_SIZE from SYS_CONFIG where DOWNLOAD_CACHE_SIZE is not null");
            if (size == null) return 0;
            rsDownloadCacheSize = size.ToString();
            return 1;
        }
    }

    /// <summary>The host's form manager, which applies the host's settings to a plug-in form.
    /// This stand-in records the form it was handed and returns 1.</summary>
    public class CWEIManager
    {
        public CWEIManager(ref Tools tools) { }
        public static readonly List<string> Initialised = new List<string>();

        public int Initialise(string dll, string formName, ref object form, ref string rsError)
        {
            if (!(form is Form)) { rsError = "No form was given."; return 0; }
            Initialised.Add(dll + "/" + formName);
            return 1;
        }
    }

    /// <summary>The host's keyboard hook: the keys it currently blocks.</summary>
    public static class KeyboardEventHandler
    {
        public static readonly List<Keys> HookedKeys = new List<Keys>();
    }

    /// <summary>The host's client settings.</summary>
    public static class Config
    {
        public static bool ShowPrintIconInAutovue = true;
    }

    /// <summary>Reads and writes keys of an INI file.</summary>
    public class iniOperations
    {
        /// <summary>The short form of an existing file's path (on this system the path itself); 1, else 0 with the error.</summary>
        public int GetShortPath(string path, ref string rsShortPath, ref string rsMessage)
        {
            if (!File.Exists(path)) { rsMessage = "The file " + path + " was not found."; return 0; }
            rsShortPath = path;
            return 1;
        }

        /// <summary>Sets the key in the section, adding either when absent; 1, else 0 with the error.</summary>
        public int WritePrivateProfileString(string file, string section, string key, string value, ref string rsMessage)
        {
            try
            {
                var lines = new List<string>(File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
                int sectionAt = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
                if (sectionAt < 0) { lines.Add("[" + section + "]"); sectionAt = lines.Count - 1; }
                int end = sectionAt + 1;
                while (end < lines.Count && !lines[end].Trim().StartsWith("[")) end++;
                int keyAt = lines.FindIndex(sectionAt + 1, end - sectionAt - 1, l => l.Contains("=")
                    && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase));
                if (keyAt >= 0) lines[keyAt] = key + "=" + value;
                else lines.Insert(end, key + "=" + value);
                File.WriteAllLines(file, lines.ToArray());
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return 0;
            }
        }

        /// <summary>Returns 1 with the key's value (empty when absent), else 0 with the error.</summary>
        public int GetPrivateProfileString(string file, string section, string key, ref string rsValue, ref string rsMessage)
        {
            try
            {
                string current = null;
                rsValue = string.Empty;
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]")) current = line.Substring(1, line.Length - 2);
                    else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && line.Contains("=")
                        && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        rsValue = line.Substring(line.IndexOf('=') + 1).Trim();
                        return 1;
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return 0;
            }
        }
    }
}

namespace Nucleus_GateWay
{
    /// <summary>The host's document gateway; here only the operation log, kept in OPERATION_LOG.</summary>
    public class cDocument
    {
        private readonly Shared.Tools tools;
        public cDocument(ref Shared.Tools tools) { this.tools = tools; }

        /// <summary>Hands back an empty INPUT_MAIN table shaped like the log.</summary>
        public int GetSchemaLogOperation(ref DataSet rdsLog, ref string rsMessage)
        {
            if (rdsLog == null) rdsLog = new DataSet();
            return tools.GetData(tools.Native, new[] { "INPUT_MAIN, select PROCESS_ID, OPERATION_TYPE, IDOC_ID, FILE_ID, INT_REV_NO,"
                + " VERSION_NO, DESCRIPTION from OPERATION_LOG where 0" }, ref rdsLog, ref rsMessage);
        }

        /// <summary>Writes each INPUT_MAIN row to the log; 1, else 0 with the error.</summary>
        public int LogOperation(ref DataSet rdsLog, ref string rsMessage)
        {
            try
            {
                foreach (DataRow row in rdsLog.Tables["INPUT_MAIN"].Rows)
                    tools.Scalar("insert into OPERATION_LOG (PROCESS_ID, OPERATION_TYPE, IDOC_ID, FILE_ID, INT_REV_NO, VERSION_NO, DESCRIPTION,"
                        + " LOGIN_NAME) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", row["PROCESS_ID"], row["OPERATION_TYPE"], row["IDOC_ID"],
                        row["FILE_ID"], row["INT_REV_NO"], row["VERSION_NO"], row["DESCRIPTION"], tools.LoginName);
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return 0;
            }
        }
    }
}
