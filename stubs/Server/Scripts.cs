// Stand-in for the game's servers, its scripts: world.yaml and scripts/*.yaml, merged, tell which packets the
// game server sends on connect and in answer to each request, and the battle records it serves for download;
// world.yaml also holds the web side and the accounts.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using YamlDotNet.Serialization;

namespace StubServer
{
    internal sealed class Scripts
    {
        public IDictionary Web = new Dictionary<object, object>();
        public readonly List<object> Connect = new List<object>();
        readonly Dictionary<string, List<object>> requests = new Dictionary<string, List<object>>();
        readonly Dictionary<string, IDictionary> accounts = new Dictionary<string, IDictionary>();
        readonly Dictionary<string, IDictionary> records = new Dictionary<string, IDictionary>();

        public static object Parse(string yaml)
        {
            return new DeserializerBuilder().Build().Deserialize<object>(yaml);
        }

        /// <summary>world.yaml, then scripts/*.yaml in name order but scripts/world.yaml first (the world's answers come before
        /// an area's additions to them): connect lists and each request's packets are joined in that order.</summary>
        public static Scripts Load(string folder)
        {
            Scripts scripts = new Scripts();
            List<string> files = new List<string> { Path.Combine(folder, "world.yaml") };
            string more = Path.Combine(folder, "scripts");
            if (Directory.Exists(more)) files.AddRange(Directory.GetFiles(more, "*.yaml").OrderBy(f => Path.GetFileName(f) != "world.yaml").ThenBy(f => f, System.StringComparer.Ordinal));
            foreach (string file in files)
            {
                IDictionary root = File.Exists(file) ? Parse(File.ReadAllText(file)) as IDictionary : null;
                if (root == null) continue;
                if (root["web"] is IDictionary) scripts.Web = (IDictionary)root["web"];
                if (root["connect"] is IList) scripts.Connect.AddRange(((IList)root["connect"]).Cast<object>());
                AddRequests(scripts.requests, root["requests"] as IDictionary);
                if (root["accounts"] is IDictionary)
                    foreach (DictionaryEntry account in (IDictionary)root["accounts"])
                        scripts.accounts[account.Key.ToString()] = account.Value as IDictionary ?? new Dictionary<object, object>();
                if (root["records"] is IDictionary)
                    foreach (DictionaryEntry record in (IDictionary)root["records"])
                        scripts.records[record.Key.ToString()] = record.Value as IDictionary;
            }
            return scripts;
        }

        static void AddRequests(Dictionary<string, List<object>> into, IDictionary from)
        {
            if (from == null) return;
            foreach (DictionaryEntry entry in from)
            {
                List<object> list;
                if (!into.TryGetValue(entry.Key.ToString(), out list)) into[entry.Key.ToString()] = list = new List<object>();
                if (entry.Value is IList) list.AddRange(((IList)entry.Value).Cast<object>());
            }
        }

        /// <summary>The account's values (name, level...), or null for an account world.yaml does not list.</summary>
        public IDictionary Account(string name)
        {
            IDictionary account;
            return name != null && accounts.TryGetValue(name, out account) ? account : null;
        }

        /// <summary>A battle record by its name: {class: the Game class its loader decodes, fields: {...}}, or null.</summary>
        public IDictionary Record(string name)
        {
            IDictionary record;
            return records.TryGetValue(name, out record) ? record : null;
        }

        /// <summary>The packets answering a request: the account's own list for that request name if it has one, else the shared one.</summary>
        public IEnumerable<object> Answers(string request, string account)
        {
            IDictionary own = Account(account);
            IDictionary ownRequests = own == null ? null : own["requests"] as IDictionary;
            if (ownRequests != null && ownRequests.Contains(request)) return (ownRequests[request] as IList ?? new List<object>()).Cast<object>();
            List<object> shared;
            return requests.TryGetValue(request, out shared) ? shared : Enumerable.Empty<object>();
        }
    }
}
