/*
 * Shared test plumbing. Each test gets its own temporary folder and a Shared.Tools over a host.db
 * inside it, seeds rows through Execute, reads private controls with Field and answers modal
 * message boxes with MessageBoxes. PageRecorder takes the place of a WebBrowser's web host, so the
 * pages that the viewer forms write can be asserted on. The assembly attribute runs the tests one
 * at a time, because they share open forms, environment variables and static recorders.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AutoVue.Tests
{
    static class Helpers
    {
        public static string TempDir()
        {
            // The "N" format gives the GUID as 32 hex digits with no hyphens, so each call gets a
            // fresh folder. The folders are not deleted afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "autovue-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Shared.Tools NewTools(string dir)
        {
            // Each test's database lives inside its own folder, so rows seeded by one test never
            // appear in another.
            return new Shared.Tools(Path.Combine(dir, "host.db"));
        }

        /// <summary>Runs the action, closing each message box it opens; returns their texts.</summary>
        public static List<string> MessageBoxes(Action action)
        {
            return MessageBoxes(action, DialogResult.None);
        }

        /// <summary>Runs the action, answering each message box it opens; returns their texts.</summary>
        public static List<string> MessageBoxes(Action action, DialogResult answer)
        {
            var texts = new List<string>();
            // A Windows Forms Timer ticks on the UI thread only while messages are pumped. This
            // works only when the action blocks in a message box's modal loop or pumps messages
            // itself.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The forms are copied to a list first, because closing a form removes it from
                // OpenForms while the loop is still running.
                foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add(Field<string>(f, "msgbox_text"));
                        // None closes the box. Any other value sets DialogResult, which ends the
                        // box's modal loop with that answer.
                        if (answer == DialogResult.None) f.Close();
                        else f.DialogResult = answer;
                    }
            };
            timer.Start();
            // The timer is stopped and disposed in finally, so a failing action does not leave it
            // closing boxes in later tests.
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>Runs one statement on the host database with its values as @p0, @p1, ...</summary>
        public static void Execute(Shared.Tools tools, string sql, params object[] values)
        {
            // tools.Native must be a SqliteConnection. Values are bound by position, so the
            // placeholders in the SQL must run @p0, @p1 and so on in the order the values are
            // given.
            using (var command = new Mono.Data.Sqlite.SqliteCommand(sql, (Mono.Data.Sqlite.SqliteConnection)tools.Native))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Turns the untyped FormCollection into an IEnumerable&lt;Form&gt;, so it can be copied
        /// into a List&lt;Form&gt;.
        /// </summary>
        static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form f in forms) yield return f;
        }

        public static T Field<T>(object owner, string name)
        {
            // Only NonPublic | Instance is searched, on the runtime type. A public field, or a
            // private one declared on a base class, comes back null and the call throws
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }

    /// <summary>Mono's WebBrowser has no engine (its web host is a null browser), so a page written into
    /// one cannot be read back. This sits in front of the web host and keeps the HTML that the
    /// DocumentText setter writes into the document element.</summary>
    sealed class PageRecorder : RealProxy
    {
        readonly object inner;
        /// <summary>
        /// The root recorder. Child proxies made for Document and DocumentElement point to it, so
        /// HTML set at any level lands in the root's Html.
        /// </summary>
        readonly PageRecorder owner;
        /// <summary>
        /// Stays null until some OuterHTML is set. Tests read null as "no page was written".
        /// </summary>
        public string Html;

        PageRecorder(Type type, object inner, PageRecorder owner) : base(type)
        {
            this.inner = inner;
            this.owner = owner ?? this;
        }

        public static PageRecorder Attach(WebBrowser browser)
        {
            // The field is looked up on WebBrowserBase, where it is declared. Helpers.Field would
            // not find it from the WebBrowser's runtime type.
            FieldInfo host = typeof(WebBrowserBase).GetField("webHost", BindingFlags.NonPublic | BindingFlags.Instance);
            var recorder = new PageRecorder(host.FieldType, host.GetValue(browser), null);
            // From here on, every call the browser makes on its host goes through Invoke. Attach
            // must therefore run before the form writes a page.
            host.SetValue(browser, recorder.GetTransparentProxy());
            return recorder;
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            object result = null;
            // Both getters return a fresh proxy with no inner object, so the chain Document →
            // DocumentElement → OuterHTML stays inside the recorder.
            if (method.Name == "get_Document" || method.Name == "get_DocumentElement")
                result = new PageRecorder(method.ReturnType, null, owner).GetTransparentProxy();
            else if (method.Name == "set_OuterHTML")
                owner.Html = (string)call.Args[0];
            else if (inner != null)
                result = method.Invoke(inner, call.Args);
            else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                result = Activator.CreateInstance(method.ReturnType);
            // The args are passed back so ref and out parameters keep their values. For a proxy
            // with no inner object, a value-type result comes back as its default (0 or false) and
            // a reference result as null.
            return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
        }
    }
}
