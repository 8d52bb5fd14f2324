// Stand-in for the game's social and leaderboard backend (host "social.example"), the server
// behind the game's DefaultSocialService. Requests are POSTs of JSON to
// /api/<environment>/<gameId>/<endpoint>; answers are JSON with "ok" (and "error" when refused).
// Sign-in gives a user id (a new account when there are no or unknown credentials) and a
// password; display names, identities (e-mail) and uploaded items are stored per account; scores
// are stored per leaderboard key with vehicle index and UTC timestamp. Best entries, ranks,
// counts and pages are computed from the submitted scores (each player's best under the filter:
// scope Global/Friends/Personal, period Daily/Weekly/Monthly by UTC calendar, or all time).
// Everything is kept in social.json in the data folder (Application.persistentDataPath), read
// on every request and written after every change, so it survives restarts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Servers
{
    public static class SocialServer
    {
        public const string Host = "social.example";
        public const string DataFileName = "social.json";

        private const int FilterGlobal = 1;
        private const int ScopeMask = 1 | 2 | 4;
        private const int FilterWeekly = 16;
        private const int FilterMonthly = 32;
        private const int PeriodMask = 8 | 16 | 32;

        private static readonly object s_lock = new object();

        public class Store
        {
            public Dictionary<string, Game> Games { get; set; } = new Dictionary<string, Game>();
        }

        public class Game
        {
            public int NextUserNumber { get; set; } = 1;
            public Dictionary<string, Account> Accounts { get; set; } = new Dictionary<string, Account>();
            public Dictionary<string, List<Score>> Boards { get; set; } = new Dictionary<string, List<Score>>();
        }

        public class Account
        {
            public string Id { get; set; }
            public string Password { get; set; }
            public string DisplayName { get; set; }
            public string DefaultDisplayName { get; set; }
            public int Icon { get; set; }
            public Dictionary<string, string> Identities { get; set; } = new Dictionary<string, string>();
            public List<Item> Items { get; set; } = new List<Item>();
        }

        public class Score
        {
            public string PlayerId { get; set; }
            public long Value { get; set; }
            public int Vehicle { get; set; }
            public long Timestamp { get; set; }
        }

        public class Item
        {
            public string Id { get; set; }
            public string Kind { get; set; }
            public string Name { get; set; }
            public string Data { get; set; }
            public long Timestamp { get; set; }
        }

        private class Row
        {
            public Score Score;
            public long Rank;
        }

        public static byte[] Handle(string method, Uri uri, byte[] body, out int code)
        {
            // /api/<environment>/<gameId>/<endpoint...>
            string[] segments = uri.AbsolutePath.Trim('/').Split('/');
            if (segments.Length < 4 || segments[0] != "api")
            {
                code = 404;
                return Reply(Refused("unknown endpoint"));
            }
            if (method != "POST")
            {
                code = 405;
                return Reply(Refused("POST expected"));
            }
            string gameKey = Uri.UnescapeDataString(segments[1]) + "/" + Uri.UnescapeDataString(segments[2]);
            string endpoint = string.Join("/", segments, 3, segments.Length - 3);

            JsonElement request;
            try
            {
                request = JsonDocument.Parse(body.Length == 0 ? "{}" : Encoding.UTF8.GetString(body)).RootElement;
            }
            catch (JsonException)
            {
                code = 400;
                return Reply(Refused("malformed JSON"));
            }

            lock (s_lock)
            {
                Store store = Load();
                Game game;
                if (!store.Games.TryGetValue(gameKey, out game))
                {
                    game = new Game();
                    store.Games.Add(gameKey, game);
                }
                bool changed;
                Dictionary<string, object> answer = Dispatch(game, endpoint, request, out code, out changed);
                if (changed)
                {
                    Save(store);
                }
                return Reply(answer);
            }
        }

        private static Dictionary<string, object> Dispatch(Game game, string endpoint, JsonElement request, out int code, out bool changed)
        {
            changed = false;
            code = 200;
            if (endpoint == "signin")
            {
                return SignIn(game, request, out code, out changed);
            }
            if (endpoint == "profile")
            {
                Account profile;
                if (!game.Accounts.TryGetValue(Text(request, "userId"), out profile))
                {
                    code = 404;
                    return Refused("unknown user");
                }
                return AccountAnswer(profile, false);
            }
            if (endpoint == "scores/count" || endpoint == "scores/page")
            {
                // Board reads of everybody's entries need no sign-in, only a user for Personal.
                List<Row> rows = Rank(game, Text(request, "board"), Int(request, "filter"), Text(request, "userId"));
                if (endpoint == "scores/count")
                {
                    return Value(rows.Count);
                }
                int first = Math.Max(0, Int(request, "first"));
                int count = Math.Max(0, Int(request, "count"));
                return Entries(rows.Skip(first).Take(count));
            }

            Account user = Authenticate(game, request);
            if (user == null)
            {
                code = 401;
                return Refused("not signed in");
            }
            string board = Text(request, "board");
            switch (endpoint)
            {
                case "name":
                {
                    string name = Text(request, "displayName").Trim();
                    if (name.Length == 0)
                    {
                        code = 400;
                        return Refused("empty display name");
                    }
                    user.DisplayName = name;
                    changed = true;
                    return AccountAnswer(user, false);
                }
                case "message":
                {
                    string key = Text(request, "key");
                    if (key.Length == 0)
                    {
                        code = 400;
                        return Refused("empty key");
                    }
                    user.Identities[key] = Text(request, "value");
                    changed = true;
                    return Ok();
                }
                case "upload":
                {
                    var item = new Item
                    {
                        Id = user.Id + "-" + (user.Items.Count + 1),
                        Kind = Text(request, "kind"),
                        Name = Text(request, "name"),
                        Data = Text(request, "data"),
                        Timestamp = Now()
                    };
                    user.Items.Add(item);
                    changed = true;
                    return Ok();
                }
                case "items":
                {
                    Dictionary<string, object> answer = Ok();
                    answer["items"] = user.Items.Select(i => new Dictionary<string, object>
                    {
                        { "id", i.Id }, { "kind", i.Kind }, { "name", i.Name }, { "data", i.Data }, { "timestamp", i.Timestamp }
                    }).ToList();
                    return answer;
                }
                case "scores/submit":
                {
                    long value = Long(request, "score");
                    if (board.Length == 0 || value <= 0)
                    {
                        code = 400;
                        return Refused("board and a positive score expected");
                    }
                    List<Score> scores;
                    if (!game.Boards.TryGetValue(board, out scores))
                    {
                        scores = new List<Score>();
                        game.Boards.Add(board, scores);
                    }
                    if (Bool(request, "replaceExisting"))
                    {
                        scores.RemoveAll(s => s.PlayerId == user.Id);
                    }
                    scores.Add(new Score { PlayerId = user.Id, Value = value, Vehicle = Int(request, "vehicle"), Timestamp = Now() });
                    changed = true;
                    return Ok();
                }
                case "scores/rank":
                {
                    Row own = Rank(game, board, Int(request, "filter"), user.Id).FirstOrDefault(r => r.Score.PlayerId == user.Id);
                    return Value(own != null ? own.Rank : -1);
                }
                case "scores/rankof":
                {
                    long value = Long(request, "score");
                    List<Row> rows = Rank(game, board, Int(request, "filter"), user.Id);
                    return Value(1 + rows.Count(r => r.Score.Value < value));
                }
            }
            code = 404;
            return Refused("unknown endpoint " + endpoint);
        }

        private static Dictionary<string, object> SignIn(Game game, JsonElement request, out int code, out bool changed)
        {
            code = 200;
            changed = false;
            string userId = Text(request, "userId");
            Account account;
            if (userId.Length > 0 && game.Accounts.TryGetValue(userId, out account))
            {
                if (account.Password != Text(request, "password"))
                {
                    code = 401;
                    return Refused("wrong password");
                }
                return AccountAnswer(account, true);
            }

            // No credentials, or credentials this backend does not know: a new account.
            int number = game.NextUserNumber++;
            string id = number.ToString("D6", CultureInfo.InvariantCulture);
            account = new Account
            {
                Id = id,
                Password = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant(),
                DefaultDisplayName = "Rider " + number.ToString(CultureInfo.InvariantCulture)
            };
            account.DisplayName = account.DefaultDisplayName;
            game.Accounts.Add(id, account);
            changed = true;
            return AccountAnswer(account, true);
        }

        private static Account Authenticate(Game game, JsonElement request)
        {
            Account account;
            if (game.Accounts.TryGetValue(Text(request, "userId"), out account) && account.Password == Text(request, "password"))
            {
                return account;
            }
            return null;
        }

        /// <summary>
        /// Each player's best score on the board among the scores the filter admits, ordered by
        /// time (then by who was first), with 1-based ranks.
        /// </summary>
        private static List<Row> Rank(Game game, string board, int filter, string userId)
        {
            List<Score> scores;
            if (!game.Boards.TryGetValue(board ?? string.Empty, out scores))
            {
                return new List<Row>();
            }

            int scope = filter & ScopeMask;
            bool everybody = scope == 0 || (scope & FilterGlobal) != 0;
            long since = PeriodStart(filter & PeriodMask);

            List<Row> rows = scores
                .Where(s => (everybody || s.PlayerId == userId) && s.Timestamp >= since)
                .GroupBy(s => s.PlayerId)
                .Select(g => new Row { Score = g.OrderBy(s => s.Value).ThenBy(s => s.Timestamp).First() })
                .OrderBy(r => r.Score.Value)
                .ThenBy(r => r.Score.Timestamp)
                .ThenBy(r => r.Score.PlayerId, StringComparer.Ordinal)
                .ToList();
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Rank = i + 1;
            }
            return rows;
        }

        /// <summary>
        /// The first admitted timestamp (ms, UTC) of a period selection: no period flag or all
        /// three mean all time, otherwise the widest flag given counts (month, ISO week, day).
        /// </summary>
        private static long PeriodStart(int period)
        {
            if (period == 0 || period == PeriodMask)
            {
                return long.MinValue;
            }
            DateTime today = DateTime.UtcNow.Date;
            DateTime start;
            if ((period & FilterMonthly) != 0)
            {
                start = new DateTime(today.Year, today.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            }
            else if ((period & FilterWeekly) != 0)
            {
                int sinceMonday = ((int)today.DayOfWeek + 6) % 7;
                start = today.AddDays(-sinceMonday);
            }
            else
            {
                start = today;
            }
            return new DateTimeOffset(DateTime.SpecifyKind(start, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        }

        private static Dictionary<string, object> AccountAnswer(Account account, bool withCredentials)
        {
            Dictionary<string, object> answer = Ok();
            answer["userId"] = account.Id;
            answer["displayName"] = account.DisplayName;
            answer["defaultDisplayName"] = account.DefaultDisplayName;
            answer["icon"] = account.Icon;
            if (withCredentials)
            {
                answer["password"] = account.Password;
                answer["identityKeys"] = account.Identities.Keys.ToList();
                answer["identityValues"] = account.Identities.Values.ToList();
            }
            return answer;
        }

        private static Dictionary<string, object> Entries(IEnumerable<Row> rows)
        {
            Dictionary<string, object> answer = Ok();
            answer["entries"] = rows.Select(r => new Dictionary<string, object>
            {
                { "playerId", r.Score.PlayerId }, { "score", r.Score.Value }, { "vehicle", r.Score.Vehicle }, { "rank", r.Rank }, { "timestamp", r.Score.Timestamp }
            }).ToList();
            return answer;
        }

        private static Dictionary<string, object> Value(long value)
        {
            Dictionary<string, object> answer = Ok();
            answer["value"] = value;
            return answer;
        }

        private static Dictionary<string, object> Ok()
        {
            return new Dictionary<string, object> { { "ok", true } };
        }

        private static Dictionary<string, object> Refused(string error)
        {
            return new Dictionary<string, object> { { "ok", false }, { "error", error } };
        }

        private static byte[] Reply(Dictionary<string, object> answer)
        {
            return JsonSerializer.SerializeToUtf8Bytes(answer);
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static string Text(JsonElement request, string name)
        {
            JsonElement value;
            if (request.ValueKind == JsonValueKind.Object && request.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString() ?? string.Empty;
            }
            return string.Empty;
        }

        private static long Long(JsonElement request, string name)
        {
            JsonElement value;
            if (request.ValueKind == JsonValueKind.Object && request.TryGetProperty(name, out value))
            {
                long number;
                if (value.ValueKind == JsonValueKind.Number && value.TryGetInt64(out number))
                {
                    return number;
                }
                if (value.ValueKind == JsonValueKind.String && long.TryParse(value.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return number;
                }
            }
            return 0;
        }

        private static int Int(JsonElement request, string name)
        {
            return (int)Long(request, name);
        }

        private static bool Bool(JsonElement request, string name)
        {
            JsonElement value;
            return request.ValueKind == JsonValueKind.Object && request.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.True;
        }

        private static string DataFile
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, DataFileName); }
        }

        private static Store Load()
        {
            string path = DataFile;
            if (!File.Exists(path))
            {
                return new Store();
            }
            return JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store();
        }

        private static void Save(Store store)
        {
            string path = DataFile;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temporary = path + ".tmp";
            File.WriteAllText(temporary, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temporary, path, true);
        }
    }
}
