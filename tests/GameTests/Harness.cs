using System.Collections.Generic;
using System.IO;

namespace GameTests
{
    /// <summary>A host with its own empty persistent data folder and the shipped settings.</summary>
    static class Harness
    {
        public static ZM.Host.GameHost NewHost(Dictionary<string, string> settings = null)
        {
            string dir = Path.Combine(Path.GetTempPath(), "zm-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Dictionary<string, string> all = new Dictionary<string, string> { { "persistent_data_path", dir } };
            if (settings != null) foreach (var p in settings) all[p.Key] = p.Value;
            return new ZM.Host.GameHost(all) { Output = s => { } };
        }
    }
}
