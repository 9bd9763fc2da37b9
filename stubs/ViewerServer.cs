// Stand-in for the host's side of the web viewer (part of its Shared library): the viewer servers
// (rows of CONFIG_JVUE), replication of vault files (DOC_FILES) into a server's cache folder
// (FILE_REP_CACHE), and the working copies that one viewer session opens under its applet user
// name and that ClearCache_Viewer removes. The viewer server itself, the Java applet's servlet, is
// a renderer and does not run here: a server is a CONFIG_JVUE row, the address the host reaches it
// at, and a cache folder on this machine.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Shared
{
    public partial class Tools
    {
        private int viewSessions;

        /// <summary>The main server, which holds the vault.</summary>
        public int MainServerID { get; set; } = 1;
        /// <summary>The server this client is logged on to.</summary>
        public int ServerID { get; set; } = 1;

        /// <summary>A viewer server's name, address and cache folder; 1, else 0 with the error.</summary>
        public int GetViewerServerDetails(int serverId, ref string rsServerName, ref string rsViewerURL, ref string rsCacheFolder, ref string rsMessage)
        {
            DataRow server = Server(serverId);
            if (server == null) { rsMessage = "Viewer server " + serverId + " is not configured."; return 0; }
            rsServerName = server["SERVER_NAME"].ToString();
            rsViewerURL = server["VIEWER_URL"].ToString();
            rsCacheFolder = server["CACHE_FOLDER"].ToString();
            return 1;
        }

        /// <summary>The name, address, cache folder and servlet of the server this client is logged on to.</summary>
        public void GetLogOnServerDetails(ref string rsServerName, ref string rsViewerURL, ref string rsCacheFolder, ref string rsServlet)
        {
            DataRow server = Server(ServerID);
            if (server == null) return;
            rsServerName = server["SERVER_NAME"].ToString();
            rsViewerURL = server["VIEWER_URL"].ToString();
            rsCacheFolder = server["CACHE_FOLDER"].ToString();
            rsServlet = server["VUESERVLET_DLL"].ToString();
        }

        /// <summary>1 when the file's vault copy can be read, else 0 with the reason.</summary>
        public int CanCopyFileToLocalServer(int fileId, ref string rsMessage)
        {
            object path = Scalar("select FILE_PATH from DOC_FILES where FILE_ID = @p0", fileId);
            if (path != null && File.Exists(path.ToString())) return 1;
            rsMessage = "The vault copy of file " + fileId + " was not found.";
            return 0;
        }

        /// <summary>Copies the file from the vault into the server's cache and records it as cached (STATUS 2);
        /// 1, else -1 with the error. This stand-in has no replication policy, so every request is carried out.</summary>
        public int RaiseReplicationRequest(int fileId, int serverId, object url, bool force, ref string rsMessage)
        {
            try
            {
                DataRow server = Reach(serverId, url);
                object path = Scalar("select FILE_PATH from DOC_FILES where FILE_ID = @p0", fileId);
                if (path == null) throw new Exception("File " + fileId + " was not found.");
                string replica = Path.Combine(server["CACHE_FOLDER"].ToString(), "replicas", fileId + "_" + Path.GetFileName(path.ToString()));
                Directory.CreateDirectory(Path.GetDirectoryName(replica));
                File.Copy(path.ToString(), replica, true);
                Scalar("insert or replace into FILE_REP_CACHE (FILE_ID, SERVER_ID, STATUS, CACHE_PATH) values (@p0, @p1, 2, @p2)", fileId, serverId, replica);
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return -1;
            }
        }

        /// <summary>Opens a document version for viewing: see Open.</summary>
        public int ViewDocuments(int docId, int revNo, int verNo, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            object url, ref DataSet rdsFolders, ref string rsServerName, ref string rsMessage)
        {
            return Open(login, serverId, url, ref rsUserName, ref rsCachePath, ref rsServerName, ref rsMessage,
                "IDOC_ID = @p0 and INT_REV_NO = @p1 and VERSION_NO = @p2 and ASSOCIATED_ID is null", docId, revNo, verNo);
        }

        /// <summary>Opens one file by its ID: see Open.</summary>
        public int ViewDocuments(int fileId, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            ref string rsServerName, object url, ref string rsMessage)
        {
            return Open(login, serverId, url, ref rsUserName, ref rsCachePath, ref rsServerName, ref rsMessage, "FILE_ID = @p0", fileId);
        }

        /// <summary>Opens the latest version of an associated file: see Open.</summary>
        public int View_Associated(int associatedId, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            object url, ref string rsServerName, ref string rsMessage)
        {
            return Open(login, serverId, url, ref rsUserName, ref rsCachePath, ref rsServerName, ref rsMessage,
                "ASSOCIATED_ID = @p0 order by VERSION_NO desc", associatedId);
        }

        /// <summary>Opens one version of an associated file: see Open.</summary>
        public int View_Associated(int associatedId, int versionNo, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            object url, ref string rsServerName, ref string rsMessage)
        {
            return Open(login, serverId, url, ref rsUserName, ref rsCachePath, ref rsServerName, ref rsMessage,
                "ASSOCIATED_ID = @p0 and VERSION_NO = @p1", associatedId, versionNo);
        }

        /// <summary>Opens a document version to draw a new markup on: see Open.</summary>
        public int CreateMarkup(int docId, int revNo, int verNo, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            object url, ref DataSet rdsFolders, ref string rsServerName, ref string rsMessage)
        {
            return ViewDocuments(docId, revNo, verNo, login, serverId, ref rsUserName, ref rsCachePath, url, ref rdsFolders, ref rsServerName, ref rsMessage);
        }

        /// <summary>Opens the latest version of a document revision with the given markups copied beside it.</summary>
        public int ViewMarkups(int docId, int revNo, int[] markupIds, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            object url, ref DataSet rdsFolders, ref string rsServerName, ref string rsMessage)
        {
            if (Open(login, serverId, url, ref rsUserName, ref rsCachePath, ref rsServerName, ref rsMessage,
                "IDOC_ID = @p0 and INT_REV_NO = @p1 and ASSOCIATED_ID is null order by VERSION_NO desc", docId, revNo) < 1) return -1;
            try
            {
                foreach (int markupId in markupIds)
                    CopyBeside(MarkupFile(markupId, docId, revNo), rsCachePath);
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return -1;
            }
        }

        /// <summary>Opens one version of a document revision with one markup copied beside it.</summary>
        public int ViewMarkups(int docId, int revNo, int verNo, int markupId, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            object url, ref DataSet rdsFolders, ref string rsServerName, ref string rsMessage)
        {
            try
            {
                string markup = MarkupFile(markupId, docId, revNo);
                if (ViewDocuments(docId, revNo, verNo, login, serverId, ref rsUserName, ref rsCachePath, url, ref rdsFolders, ref rsServerName, ref rsMessage) < 1) return -1;
                CopyBeside(markup, rsCachePath);
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return -1;
            }
        }

        /// <summary>The stored file of a markup of the document revision; throws when the markup is not one of its.</summary>
        private string MarkupFile(int markupId, int docId, int revNo)
        {
            object markup = Scalar("select FILE_PATH from MARKUPS where MARKUP_ID = @p0 and IDOC_ID = @p1 and INT_REV_NO = @p2", markupId, docId, revNo);
            if (markup == null) throw new Exception("Markup " + markupId + " does not belong to document " + docId + " revision " + revNo + ".");
            return markup.ToString();
        }

        /// <summary>Copies a file into the folder of the session copy it goes with.</summary>
        private static void CopyBeside(string file, string sessionCopy)
        {
            File.Copy(file, Path.Combine(Path.GetDirectoryName(sessionCopy), Path.GetFileName(file)), true);
        }

        /// <summary>Opens the files named by the FILE_ID column of the first table in one session; the paths come back in row order.</summary>
        public int CompareDocument(DataSet compare, string login, int serverId, ref string rsUserName, ref string[] rsCachePaths,
            object url, ref DataSet rdsFolders, ref string rsServerName, ref string rsMessage)
        {
            var paths = new string[compare.Tables[0].Rows.Count];
            rsUserName = NewSession(login);
            for (int i = 0; i < paths.Length; i++)
                if (Open(login, serverId, url, ref rsUserName, ref paths[i], ref rsServerName, ref rsMessage, "FILE_ID = @p0", compare.Tables[0].Rows[i]["FILE_ID"]) < 1)
                    return -1;
            rsCachePaths = paths;
            return 1;
        }

        /// <summary>Opens the latest file of a document for printing: see Open.</summary>
        public int PrintDocuments(int docId, string login, int serverId, ref string rsUserName, ref string rsCachePath,
            object url, ref string rsServerName, ref string rsMessage)
        {
            return Open(login, serverId, url, ref rsUserName, ref rsCachePath, ref rsServerName, ref rsMessage,
                "IDOC_ID = @p0 and ASSOCIATED_ID is null order by INT_REV_NO desc, VERSION_NO desc", docId);
        }

        /// <summary>Removes the working copies of a viewer session from the server's cache: the server is serverId
        /// when location is missing, else the one at that address. 1, else 0 with the error.</summary>
        public int ClearCache_Viewer(string userName, int serverId, string login, bool optimizedForWeb, object location, ref string rsStatus)
        {
            try
            {
                DataRow server = Reach(location is string ? ServerAt((string)location) : serverId, location);
                string folder = Path.Combine(server["CACHE_FOLDER"].ToString(), userName);
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
                return 1;
            }
            catch (Exception e)
            {
                rsStatus = e.Message;
                return 0;
            }
        }

        /// <summary>Writes an error to the host's log (standard error here).</summary>
        public void ErrorLog(string details, string message, string method, string form, string module)
        {
            Console.Error.WriteLine(module.Trim() + "/" + form + "." + method + ": " + message);
        }

        /// <summary>Copies the cached replica of the first file the condition selects into the session's folder
        /// on the server, a new session unless rsUserName already names one; 1, else -1 with the error.</summary>
        private int Open(string login, int serverId, object url, ref string rsUserName, ref string rsCachePath, ref string rsServerName,
            ref string rsMessage, string condition, params object[] values)
        {
            try
            {
                DataRow server = Reach(serverId, url);
                object fileId = Scalar("select FILE_ID from DOC_FILES where " + condition + " limit 1", values);
                if (fileId == null) throw new Exception("No file was found for " + string.Join("/", values) + ".");
                object replica = Scalar("select CACHE_PATH from FILE_REP_CACHE where FILE_ID = @p0 and SERVER_ID = @p1 and STATUS = 2", fileId, serverId);
                if (replica == null || !File.Exists(replica.ToString()))
                    throw new Exception("File " + fileId + " is not cached on viewer server " + server["SERVER_NAME"] + ".");
                if (!rsUserName.StartsWith(login + "_")) rsUserName = NewSession(login);
                string folder = Path.Combine(server["CACHE_FOLDER"].ToString(), rsUserName);
                Directory.CreateDirectory(folder);
                rsCachePath = Path.Combine(folder, Path.GetFileName(replica.ToString()));
                File.Copy(replica.ToString(), rsCachePath, true);
                rsServerName = server["SERVER_NAME"].ToString();
                return 1;
            }
            catch (Exception e)
            {
                rsMessage = e.Message;
                return -1;
            }
        }

        private string NewSession(string login) { return login + "_" + (++viewSessions); }

        /// <summary>The server's row; a given address must be the server's own, or the server is not reached.</summary>
        private DataRow Reach(int serverId, object url)
        {
            DataRow server = Server(serverId);
            if (server == null) throw new Exception("Viewer server " + serverId + " is not configured.");
            if (url is string && !string.Equals((string)url, server["VIEWER_URL"].ToString(), StringComparison.OrdinalIgnoreCase))
                throw new Exception("No viewer server answers at " + url + ".");
            return server;
        }

        private int ServerAt(string url)
        {
            object id = Scalar("select SERVER_ID from CONFIG_JVUE where VIEWER_URL = @p0", url);
            return id == null ? -1 : Convert.ToInt32(id);
        }

        private DataRow Server(int serverId)
        {
            var table = new DataTable();
            using (var command = new SqliteCommand("select * from CONFIG_JVUE where SERVER_ID = @p0", connection))
            {
                command.Parameters.AddWithValue("@p0", serverId);
                using (var reader = command.ExecuteReader()) table.Load(reader);
            }
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }
    }

    /// <summary>The host's pattern checks.</summary>
    public static class CustomRegularExpressions
    {
        /// <summary>True for an absolute http or https address.</summary>
        public static bool IsValidURL(string url)
        {
            return url != null && Regex.IsMatch(url, @"^https?://[^\s/?#]+([/?#]\S*)?$", RegexOptions.IgnoreCase);
        }
    }
}
