using System;
using System.IO;
using System.Reflection;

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

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
