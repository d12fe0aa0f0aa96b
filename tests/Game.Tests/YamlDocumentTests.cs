using App.Yaml.Documents;
using App.Yaml.Mappings;
using App.Yaml.Scalars;
using App.Yaml.Sequences;
using Xunit;

namespace Game.Tests
{
    public class YamlDocumentTests
    {
        // Job "Log in and choose a server" (ServerListViewModel) and "Boot" (notice): the JSON reply of the urls service parsed into mappings.
        [Fact]
        public void UrlsReplyParses()
        {
            string reply = "{\"state\": \"4\", \"entryUrl\": \"http://127.0.0.1/list\", "
                + "\"lastServer\": {\"serverID\": 12, \"serverName\": \"一区\"}, \"notice\": \"\", \"tags\": [1, \"b\"]}";
            var root = YamlDocument.Parse(reply).GetRoot() as YamlMapping;

            Assert.Equal("4", root["state"].ToString());
            Assert.Equal("http://127.0.0.1/list", root["entryUrl"].ToString());
            var last = Assert.IsType<YamlMapping>(root["lastServer"]);
            Assert.Equal("12", last["serverID"].ToString());
            Assert.Equal("一区", last["serverName"].ToString());
            Assert.Equal("", root["notice"].ToString());
            var tags = Assert.IsType<YamlSequence>(root["tags"]);
            Assert.Equal(new[] { "1", "b" }, tags.GetItems().ConvertAll(n => n.ToString()));
        }

        // Job "VIP and recharge" (deposit_handled is re-sent as Serialize(map)) and chat links: what Serialize writes, Parse reads back unchanged.
        [Fact]
        public void SerializeRoundTripsQuotesColonsAndNull()
        {
            var map = new YamlMapping();
            map.AddScalar("msg", "a: \"b\", {c} # d");
            map.AddScalar("empty", null);
            var seq = new YamlSequence();
            seq.AddItem(new YamlScalar("x"));
            map["list"] = seq;

            string text = YamlDocument.Serialize(map);
            var back = YamlDocument.Parse(text).GetRoot() as YamlMapping;

            Assert.Equal("a: \"b\", {c} # d", back["msg"].ToString());
            Assert.Equal("", back["empty"].ToString());
            Assert.Equal("x", ((YamlSequence)back["list"]).GetItems()[0].ToString());
        }

        // Rule: a mapping key must be a scalar; a reply with a mapping as key is refused, not read as a wrong tree.
        [Fact]
        public void NonScalarKeyThrows()
        {
            var e = Assert.Throws<System.Exception>(() => YamlDocument.Parse("{? {a: b} : c}"));
            Assert.Contains("key is not a string", e.Message);
        }
    }
}
