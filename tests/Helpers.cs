using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AutoVue.Tests
{
    static class Helpers
    {
        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "autovue-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Shared.Tools NewTools(string dir)
        {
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
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add(Field<string>(f, "msgbox_text"));
                        if (answer == DialogResult.None) f.Close();
                        else f.DialogResult = answer;
                    }
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>Runs one statement on the host database with its values as @p0, @p1, ...</summary>
        public static void Execute(Shared.Tools tools, string sql, params object[] values)
        {
            using (var command = new Mono.Data.Sqlite.SqliteCommand(sql, (Mono.Data.Sqlite.SqliteConnection)tools.Native))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                command.ExecuteNonQuery();
            }
        }

        static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form f in forms) yield return f;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
