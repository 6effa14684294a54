// Stands in for the app's content server and the PC assist program: the catalogue behind their
// answers (categories, items, details, play URLs, topics, play counts), read from data/catalog.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace MediaServer
{
    public class Catalog
    {
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly int[] Bitrates = { 1300, 2500, 4000 };
        static readonly string[] RateNames = { "标清", "高清", "超清" };

        readonly JsonArray categories;
        readonly JsonObject topics;
        readonly List<JsonObject> items = new List<JsonObject>();
        readonly Dictionary<string, JsonObject> byCode = new Dictionary<string, JsonObject>();
        readonly Dictionary<string, string> parents = new Dictionary<string, string>();
        readonly Dictionary<string, int> plays = new Dictionary<string, int>();

        public Catalog(JsonObject data)
        {
            categories = data["categories"].AsArray();
            topics = data["topics"] as JsonObject ?? new JsonObject();
            foreach (JsonNode c in categories)
            {
                parents[(string)c["code"]] = (string)c["code"];
                foreach (JsonNode sub in c["subCategories"].AsArray())
                    parents[(string)sub["code"]] = (string)c["code"];
            }
            foreach (JsonNode n in data["items"].AsArray())
            {
                JsonObject x = n.AsObject();
                items.Add(x);
                byCode[S(x, "code")] = x;
                plays[S(x, "code")] = x["plays"] == null ? 0 : (int)x["plays"];
            }
        }

        public static string Text(JsonNode node)
        {
            return node.ToJsonString(Plain);
        }

        // null: no such request
        public JsonNode Answer(string name, NameValueCollection q)
        {
            JsonObject x = q["code"] != null && byCode.ContainsKey(q["code"]) ? byCode[q["code"]] : null;
            switch (name)
            {
                case "Category":
                    return Ok(new JsonObject { ["categorys"] = categories.DeepClone() });
                case "CategoryItem":
                    string code = q["categoryCode"];
                    if (code == null || !parents.ContainsKey(code))
                        return Fail("unknown category");
                    return Page(Sorted(ItemsOf(code), q["sortKey"]), q);
                case "Recommend":
                    return Page(ItemsOf("VR_TJ"), q);
                case "ItemDetail":
                    return x == null || x["year"] == null ? Fail("unknown code") : Ok(Detail(x));
                case "PlayUrl":
                    int episode = x == null ? -1 : Names(x, "episodes").IndexOf(q["episode"]);
                    if (episode < 0)
                        return Fail("unknown episode");
                    return Ok(new JsonObject { ["playInfos"] = PlayInfos(S(x, "code") + "/" + (episode + 1), (int)x["q"]) });
                case "PlayHistoryItem":
                    List<JsonObject> found = (q["codes"] ?? "").Split(',').Where(byCode.ContainsKey).Select(c => byCode[c]).ToList();
                    return Ok(new JsonObject { ["pageIndex"] = 1, ["totalCount"] = found.Count, ["categorysItems"] = Items(found) });
                case "Topic":
                    string topic = q["topicId"] ?? "";
                    if (!topics.ContainsKey(topic))
                        return new JsonObject { ["code"] = "NOT_FOUND", ["categoryItemVOs"] = new JsonArray() };
                    return new JsonObject { ["code"] = "SUCCESS", ["categoryItemVOs"] = Items(Names(topics, topic).Select(c => byCode[c])) };
                case "ItemPlayed":
                    if (x == null)
                        return Fail("unknown code");
                    plays[S(x, "code")]++;
                    return new JsonObject { ["rc"] = 0 };
            }
            return null;
        }

        // a category lists its own items and those of its sub-categories
        List<JsonObject> ItemsOf(string code)
        {
            return items.Where(x => Names(x, "cats").Any(c => c == code || (parents.ContainsKey(c) && parents[c] == code))).ToList();
        }

        List<JsonObject> Sorted(List<JsonObject> list, string sortKey)
        {
            if (sortKey == "hot")
                return list.OrderByDescending(x => plays[S(x, "code")]).ToList();
            if (sortKey == "score")
                return list.OrderByDescending(x => S(x, "rating") == "" ? 0 : double.Parse(S(x, "rating"), CultureInfo.InvariantCulture)).ToList();
            return list.OrderByDescending(x => S(x, "date"), StringComparer.Ordinal).ToList();
        }

        JsonObject Page(List<JsonObject> list, NameValueCollection q)
        {
            int size, index;
            if (!int.TryParse(q["pageSize"], out size) || size < 1) size = 100;
            if (!int.TryParse(q["pageIndex"], out index) || index < 1) index = 1;
            return Ok(new JsonObject { ["pageIndex"] = index, ["totalCount"] = list.Count, ["categorysItems"] = Items(list.Skip((index - 1) * size).Take(size)) });
        }

        JsonArray Items(IEnumerable<JsonObject> list)
        {
            return new JsonArray(list.Select(x => (JsonNode)Item(x)).ToArray());
        }

        JsonObject Item(JsonObject x)
        {
            string code = S(x, "code"), type = S(x, "type");
            JsonArray live = x["live"] as JsonArray;
            return new JsonObject
            {
                ["code"] = code, ["name"] = S(x, "name"), ["type"] = type,
                ["playUrl"] = type == "topic" || type == "ad" ? S(x, "url") : "{host}video/" + code + "_" + Bitrates[0] + ".mp4",
                ["horizontalPic"] = "{host}pic/" + code + "_h.png", ["verticalPic"] = "{host}pic/" + code + "_v.png",
                ["rating"] = S(x, "rating"), ["episoded"] = x["episodes"] != null, ["isVIP"] = x["vip"] != null && (bool)x["vip"],
                ["startTime"] = live == null ? "" : Day((int)live[0]), ["endTime"] = live == null ? "" : Day((int)live[1]),
                ["displayMediaPage"] = x["year"] != null, ["adType"] = S(x, "adType"),
            };
        }

        JsonObject Detail(JsonObject x)
        {
            List<string> episodes = Names(x, "episodes"), vip = Names(x, "vipEps");
            JsonArray tags = new JsonArray();
            JsonObject related = new JsonObject();
            if (x["rel"] is JsonObject rel)
            {
                foreach (var tag in rel)
                {
                    tags.Add(tag.Key);
                    related[tag.Key] = Items(Names(rel, tag.Key).Select(c => byCode[c]));
                }
            }
            return new JsonObject
            {
                ["name"] = S(x, "name"), ["year"] = S(x, "year"), ["duration"] = (int)x["duration"], ["genre"] = S(x, "genre"),
                ["director"] = S(x, "director"), ["actor"] = S(x, "actor"), ["description"] = S(x, "description"),
                ["rating"] = S(x, "rating"), ["image"] = "{host}pic/" + S(x, "code") + "_p.png",
                ["updated"] = episodes.Count, ["variety"] = x["variety"] != null && (bool)x["variety"],
                ["episodes"] = new JsonArray(episodes.Select(e => (JsonNode)new JsonObject { ["name"] = e, ["vip"] = vip.Contains(e) }).ToArray()),
                ["recommendTags"] = tags, ["related"] = related, ["playInfos"] = PlayInfos(S(x, "code"), (int)x["q"]),
            };
        }

        // the first `count` qualities of the ladder; path is the code, or code/episode number
        static JsonArray PlayInfos(string path, int count)
        {
            JsonArray infos = new JsonArray();
            for (int i = 0; i < count; i++)
                infos.Add(new JsonObject { ["bitrate"] = Bitrates[i], ["desc"] = RateNames[i], ["url"] = "{host}video/" + path + "_" + Bitrates[i] + ".mp4" });
            return infos;
        }

        // live times are kept as days from today, so the shows stay on now / ended / upcoming
        static string Day(int days)
        {
            return DateTime.Today.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        static JsonObject Ok(JsonObject body)
        {
            return new JsonObject { ["rc"] = 0, ["body"] = body };
        }

        static JsonObject Fail(string msg)
        {
            return new JsonObject { ["rc"] = 1, ["msg"] = msg };
        }

        static string S(JsonObject x, string key)
        {
            return x[key] == null ? "" : (string)x[key];
        }

        static List<string> Names(JsonObject x, string key)
        {
            return x[key] == null ? new List<string>() : x[key].AsArray().Select(n => (string)n).ToList();
        }
    }
}
