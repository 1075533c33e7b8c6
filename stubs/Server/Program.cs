// Stand-in for the game server and for the Facebook Graph (reached through the http_proxy setting): a plain ASP.NET Core app.
// Started as: QuizServer PORT STATEFILE. Listens on 127.0.0.1:PORT; questions and Facebook users come from data/ beside the
// assembly; what the game sends (devices, push tokens, session keys, games, Facebook links, challenges) is kept in STATEFILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

string port = args[0], stateFile = args[1];
string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
JsonObject questions = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "questions.json"))).AsObject();
JsonArray users = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "users.json")))["users"].AsArray();
JsonObject state = File.Exists(stateFile) ? JsonNode.Parse(File.ReadAllText(stateFile)).AsObject() : new JsonObject();
foreach (string k in new[] { "devices", "tokens", "ukeys", "links" }) state[k] ??= new JsonObject();
foreach (string k in new[] { "games", "challenges" }) state[k] ??= new JsonArray();
var json = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var answerJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
// A blank 71x71 white PNG for the Facebook pictures.
byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEcAAABHCAIAAADa0s1IAAAAVUlEQVR42u3PQREAAAwCIPuX1v8i7KAB6UexsrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKysrKyOgZW49tUnunBPgAAAABJRU5ErkJggg==");

void Save() => File.WriteAllText(stateFile, state.ToJsonString(json));
JsonObject Ok(JsonNode payload = null) => new JsonObject { ["status"] = "1", ["success"] = "1", ["error"] = "0", ["payload"] = payload };
JsonObject Refused(string message) => new JsonObject { ["status"] = "0", ["success"] = "0", ["error"] = "1", ["message"] = message };
JsonNode User(string id) => users.FirstOrDefault(u => (string)u["id"] == id);
string Name(string id, string field) => (string)User(id)?[field] ?? "";
// The Facebook id of a player: the one sent, else the one linked to the device.
string Fb(string udid, string id_fb) => !string.IsNullOrEmpty(id_fb) ? id_fb : (string)state["links"][udid ?? ""] ?? "";
HashSet<string> Playing() => state["links"].AsObject().Select(l => (string)l.Value).ToHashSet();
HashSet<string> Friends(string me) => users.Where(u => (string)u["id"] == me).SelectMany(u => u["friends"].AsArray().Select(f => (string)f))
	.Concat(users.Where(u => u["friends"].AsArray().Any(f => (string)f == me)).Select(u => (string)u["id"])).ToHashSet();
JsonArray Ranking(string me, Func<string, bool> keep)
{
	var best = new Dictionary<string, int>();
	foreach (JsonNode g in state["games"].AsArray())
	{
		string id = Fb((string)g["udid"], (string)g["id_fb"]);
		int score = int.Parse((string)g["score"]);
		if (id != "" && keep(id) && (!best.ContainsKey(id) || score > best[id])) best[id] = score;
	}
	string Rank(int score) => (1 + best.Values.Count(v => v > score)).ToString();
	int mine = best.GetValueOrDefault(me);
	var list = new JsonArray(new JsonObject { ["rank"] = Rank(mine), ["score"] = mine.ToString() });
	foreach (var p in best.OrderByDescending(p => p.Value))
		list.Add(new JsonObject { ["id_fb"] = p.Key, ["first_name"] = Name(p.Key, "first_name"), ["last_name"] = Name(p.Key, "last_name"), ["rank"] = Rank(p.Value), ["score"] = p.Value.ToString() });
	return list;
}
IEnumerable<JsonNode> Challenges() => state["challenges"].AsArray();
bool Between(JsonNode c, string a, string b) => (string)c["player1"] == a && (string)c["player2"] == b || (string)c["player1"] == b && (string)c["player2"] == a;
bool Ended(JsonNode c) => c["game1"] != null && c["game2"] != null;
int Score(JsonNode c, string who) => int.Parse((string)c[(string)c["player1"] == who ? "game1" : "game2"]["score"]);
JsonObject Item(JsonNode c, string me)
{
	string p1 = (string)c["player1"], p2 = (string)c["player2"], opponent = p1 == me ? p2 : p1;
	return new JsonObject { ["request"] = (string)c["request"], ["opponent_id_fb"] = opponent, ["first_name"] = Name(opponent, "first_name"), ["last_name"] = Name(opponent, "last_name"),
		["player1"] = p1 == me ? "me" : p1, ["player2"] = p2 == me ? "me" : p2, ["game1"] = c["game1"]?.DeepClone(), ["game2"] = c["game2"]?.DeepClone() };
}

(int, object) Handle(string[] s, Func<string, string> form, HttpRequest request)
{
	string route = s[0] == "appiphone" && s.Length > 2 && s[1] != "iphone" ? "appiphone/" + s[1]
		: s[0] == "question" ? "question" : s.Length == 2 && s[1] == "picture" ? "picture" : string.Join("/", s).TrimEnd('/');
	switch (route)
	{
		case "appiphone":
			JsonNode device = JsonNode.Parse(form("data"));
			state["devices"][(string)device["udid"]] = device;
			Save();
			return (200, Ok());
		case "appiphone/iphone/registerToken":
			JsonNode token = JsonNode.Parse(form("data"));
			state["tokens"][(string)token["udid"]] = (string)token["token"];
			Save();
			return (200, Ok());
		case "appfacebook/facebook/getukey":
			string ukey = Guid.NewGuid().ToString("N");
			state["ukeys"][ukey] = DateTime.UtcNow.ToString("o");
			Save();
			return (200, Ok(new JsonObject { ["ukey"] = ukey }));
		case "question":
			if (s.Length < 3 || !state["ukeys"].AsObject().ContainsKey(s[2]) || !questions.ContainsKey(s[1]))
				return (200, Refused("unknown ukey"));
			return (200, Ok(questions[s[1]].DeepClone()));
		case "appiphone/iphone/sendStats":
			state["games"].AsArray().Add(new JsonObject { ["udid"] = form("udid"), ["id_fb"] = form("id_fb"), ["score"] = form("score"), ["series"] = form("series_reponses") });
			Save();
			return (200, Ok());
		case "appiphone/iphone/fbconnect":
			state["links"][form("udid")] = form("id_fb");
			Save();
			return (200, Ok());
		case "appiphone/ranking":
			return (200, Ok(Ranking(Fb(s[2], s[3]), id => true)));
		case "appiphone/friendRanking":
		{
			string me = Fb(s[2], s[3]);
			var friends = Friends(me);
			return (200, Ok(Ranking(me, id => id == me || friends.Contains(id))));
		}
		case "appiphone/getFriends":
		{
			string me = Fb(s[2], s[3]);
			var playing = Playing();
			JsonArray app = new JsonArray(), ext = new JsonArray();
			foreach (string f in Friends(me).OrderBy(f => f))
			{
				var ended = Challenges().Where(c => Between(c, me, f) && Ended(c)).ToList();
				var friend = new JsonObject { ["id_fb"] = f, ["first_name"] = Name(f, "first_name"), ["last_name"] = Name(f, "last_name") };
				if (playing.Contains(f))
				{
					friend["victory"] = ended.Count(c => Score(c, me) > Score(c, f)).ToString();
					friend["defeat"] = ended.Count(c => Score(c, me) < Score(c, f)).ToString();
					app.Add(friend);
				}
				else ext.Add(friend);
			}
			return (200, Ok(new JsonObject { ["app_friends"] = app, ["ext_friends"] = ext }));
		}
		case "appiphone/iphone/createChallenge":
		{
			string me = Fb(form("udid"), form("fb_id")), friend = form("id_friend");
			if (Challenges().Any(c => Between(c, me, friend) && !Ended(c))) return (200, Ok("existing"));
			state["challenges"].AsArray().Add(new JsonObject { ["request"] = form("request"), ["player1"] = me, ["player2"] = friend, ["game1"] = null, ["game2"] = null, ["handed"] = new JsonArray() });
			Save();
			return (200, Ok("new"));
		}
		case "appiphone/iphone/sendStatsChallenge":
		{
			string me = Fb(form("udid"), form("fb_id"));
			JsonNode c = Challenges().FirstOrDefault(c => (string)c["request"] == form("challenge_request"));
			if (c == null) return (200, Ok());
			var all = questions["1"].AsArray().Concat(questions["2"].AsArray()).ToList();
			var answers = new JsonArray();
			foreach (JsonNode a in JsonNode.Parse(form("reponses")).AsArray())
			{
				JsonNode q = all.First(q => (string)q["id_question_reelle"] == a["id_question_reelle"].ToString());
				answers.Add(new JsonObject { ["th_id"] = (string)q["id_theme"], ["lettre"] = (string)q["lettre"], ["rep_reelle"] = a["reponse_relle"].ToString(),
					["rep_joueur"] = a["reponse_joueur"].ToString(), ["points"] = a["points"].ToString() });
			}
			c[(string)c["player1"] == me ? "game1" : "game2"] = new JsonObject { ["score"] = form("score"), ["series"] = form("series_reponses"), ["reponses"] = answers };
			Save();
			return (200, Ok());
		}
		case "appiphone/getChallenges":
		{
			// the player is the Facebook id of the path; a finished challenge is handed the first time, and again
			// while its request is among the ids at the end of the path (the game still holds it as sent or waiting)
			string me = s.Length > 3 ? s[3] : "";
			if (me == "") return (200, Refused("no Facebook id"));
			var held = s.Length > 4 ? s[4].Split(',').ToHashSet() : new HashSet<string>();
			JsonArray sent = new JsonArray(), waiting = new JsonArray(), end = new JsonArray();
			foreach (JsonNode c in Challenges().Where(c => (string)c["player1"] == me || (string)c["player2"] == me))
			{
				if (Ended(c))
				{
					bool handed = c["handed"].AsArray().Any(h => (string)h == me);
					if (handed && !held.Contains((string)c["request"])) continue;
					if (!handed) c["handed"].AsArray().Add(me);
					end.Add(Item(c, me));
				}
				else if ((string)c["player1"] == me) sent.Add(Item(c, me));
				else if (c["game1"] != null) waiting.Add(Item(c, me));
			}
			if (end.Count > 0) Save();
			return (200, Ok(new JsonObject { ["sentChallenges"] = sent, ["waitingChallenges"] = waiting, ["endChallenges"] = end }));
		}
		case "appiphone/iphone/cancelChallenge":
			state["challenges"].AsArray().Remove(Challenges().FirstOrDefault(c => (string)c["request"] == form("request")));
			Save();
			return (200, Ok());
		case "me":
			string token_ = request.Query["access_token"].ToString();
			// Only "token-" followed by a user id from users.json is accepted here, where Facebook
			// checks real OAuth tokens.
			JsonNode user = token_.StartsWith("token-") ? User(token_.Substring(6)) : null;
			if (user == null) return (400, new JsonObject { ["error"] = new JsonObject { ["message"] = "Invalid OAuth access token.", ["type"] = "OAuthException", ["code"] = 190 } });
			// All five fields come back with no permission checked, while the Graph API gives
			// email and birthday only with the user's permission.
			return (200, new JsonObject { ["id"] = (string)user["id"], ["first_name"] = (string)user["first_name"], ["last_name"] = (string)user["last_name"], ["email"] = (string)user["email"], ["birthday"] = (string)user["birthday"] });
		case "picture":
			// Every picture path gets the same blank image, sent at once, where Facebook serves
			// the user's own picture, by default through a redirect.
			return (200, png);
	}
	return (404, Refused("unknown path"));
}

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.UseUrls("http://127.0.0.1:" + port);
var app = builder.Build();
app.Run(async ctx =>
{
	var req = ctx.Request;
	IFormCollection form = req.HasFormContentType ? await req.ReadFormAsync() : null;
	Console.Error.WriteLine("server: " + req.Method + " " + req.Host + req.Path + req.QueryString);
	(int status, object body) answer;
	lock (state) answer = Handle(req.Path.Value.Substring(1).Split('/'), k => form != null && form.ContainsKey(k) ? form[k].ToString() : req.Query[k].ToString(), req);
	ctx.Response.StatusCode = answer.status;
	if (answer.body is byte[] bytes)
	{
		ctx.Response.ContentType = "image/png";
		await ctx.Response.Body.WriteAsync(bytes);
	}
	else
	{
		ctx.Response.ContentType = "application/json; charset=utf-8";
		await ctx.Response.WriteAsync(((JsonNode)answer.body).ToJsonString(answerJson));
	}
});
await app.StartAsync();
Console.WriteLine("listening on http://127.0.0.1:" + port);
await app.WaitForShutdownAsync();
