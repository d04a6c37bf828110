// Stand-in for the game's HTTP server: an HttpListener on 127.0.0.1 answering what RequestForPHP asks, state kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public class Server
    {
        class Account
        {
            public int userId;
            public string guid;
            public string nickname;
            public string photo = "cat010";
            public string catTeam = "{}";
            public string info = string.Empty;
            public string totalPower = "0";
            public HashSet<string> usedCodes = new HashSet<string>();
        }

        static readonly string[] nameStart = { "快乐的", "安静的", "勇敢的", "聪明的", "慵懒的" };
        static readonly string[] nameEnd = { "小鱼干", "团子", "阿喵", "豆豆" };

        readonly object gate = new object();
        readonly List<Account> accounts = new List<Account>();  // user_id = index + 1
        readonly List<Account> ranks = new List<Account>();     // rank_position = index + 1
        readonly JsonData data;
        readonly DateTime startDay = DateTime.Today;
        HttpListener listener;

        public Server(string dataFile = null)
        {
            data = JsonMapper.ToObject(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
            Random random = new Random();
            for (int i = 0; i < 20; i++)
            {
                Account robot = NewAccount("robot" + (i + 1));
                robot.nickname = nameStart[i % nameStart.Length] + nameEnd[i / nameStart.Length];
                robot.catTeam = RobotTeam(random, 30 - i, out int power);
                robot.totalPower = power.ToString();
                ranks.Add(robot);
            }
        }

        // Five different cats 1..39 as the client's own robot maker picks them, stronger ones for better places.
        static string RobotTeam(Random random, int lv, out int power)
        {
            JsonWriter team = new JsonWriter();
            List<int> ids = new List<int>();
            power = 0;
            team.WriteObjectStart();
            for (int i = 0; i < 5; i++)
            {
                int id = random.Next(1, 40);
                while (ids.Contains(id))
                {
                    id = random.Next(1, 40);
                }
                ids.Add(id);
                team.WritePropertyName("Team0" + (i + 1));
                team.WriteObjectStart();
                team.WritePropertyName("CatId");
                team.Write(id);
                team.WritePropertyName("CatName");
                team.Write("cat" + id);
                team.WritePropertyName("CatLv");
                team.Write(lv.ToString());
                team.WritePropertyName("CatAttributes");
                team.WriteObjectStart();
                for (int j = 0; j < 5; j++)
                {
                    int add = random.Next(1, 40);
                    power += add + lv * 20;
                    team.WritePropertyName("CatAttribute0" + (j + 1));
                    team.Write(add.ToString());
                }
                team.WriteObjectEnd();
                for (int j = 1; j <= 3; j++)
                {
                    team.WritePropertyName("CatSkill0" + j);
                    team.Write(random.Next(1, 10).ToString());
                }
                team.WritePropertyName("CatFetterLv");
                team.Write(random.Next(1, 20).ToString());
                team.WriteObjectEnd();
            }
            team.WriteObjectEnd();
            return team.ToString();
        }

        Account NewAccount(string guid)
        {
            Account account = new Account();
            account.userId = accounts.Count + 1;
            account.guid = guid;
            account.nickname = guid;
            accounts.Add(account);
            return account;
        }

        // Port 0 picks a free loopback port. Returns the bound port.
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread loop = new Thread(Serve);
            loop.IsBackground = true;
            loop.Start(listener);
            return port;
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        void Serve(object state)
        {
            HttpListener from = (HttpListener)state;
            while (from.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = from.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(Handle, context);
            }
        }

        void Handle(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            try
            {
                Dictionary<string, string> p = new Dictionary<string, string>();
                ReadParams(context.Request.Url.Query.TrimStart('?'), p);
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    ReadParams(reader.ReadToEnd(), p);
                }
                string path = context.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
                JsonData answer;
                lock (gate)
                {
                    answer = Answer(path, p);
                }
                context.Response.StatusCode = answer == null ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes(answer == null ? "Not found" : answer.ToJson());
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("game server stand-in: " + e.Message);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }

        // The fields of a query or form body, each value URL-encoded.
        static void ReadParams(string text, Dictionary<string, string> p)
        {
            foreach (string piece in text.Split('&'))
            {
                int eq = piece.IndexOf('=');
                if (eq > 0)
                {
                    p[piece.Substring(0, eq)] = WebUtility.UrlDecode(piece.Substring(eq + 1));
                }
            }
        }

        static JsonData Status(object status)
        {
            JsonData answer = new JsonData();
            answer["status"] = status is bool ? new JsonData((bool)status) : new JsonData((int)status);
            return answer;
        }

        static JsonData Ok(JsonData body)
        {
            JsonData answer = Status(1);
            answer["data"] = body;
            return answer;
        }

        Account Find(Dictionary<string, string> p, string key)
        {
            int id;
            if (p.TryGetValue(key, out string text) && int.TryParse(text, out id) && id > 0 && id <= accounts.Count)
            {
                return accounts[id - 1];
            }
            return null;
        }

        JsonData Entry(Account account)
        {
            JsonData entry = new JsonData();
            entry["user_id"] = account.userId;
            entry["nickname"] = account.nickname;
            entry["rank_position"] = ranks.IndexOf(account) + 1;
            entry["total_power"] = account.totalPower;
            entry["photo"] = account.photo;
            entry["cat_team"] = account.catTeam;
            return entry;
        }

        // The caller's place and the places to challenge, picked as the game's own offline ranking does.
        JsonData Around(int position)
        {
            List<int> places = new List<int>();
            if (position <= 5)
            {
                places.AddRange(new int[] { 1, 2, 3, 4, 5, 6 });
            }
            else if (position <= 200)
            {
                places.AddRange(new int[] { Math.Max(1, position - 10), position - 4, position - 3, position - 2, position - 1, position });
            }
            else
            {
                places.AddRange(new int[] { position - 100, position - 12, position - 9, position - 6, position - 3, position });
            }
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (int place in new SortedSet<int>(places))
            {
                if (place >= 1 && place <= ranks.Count)
                {
                    list.Add(Entry(ranks[place - 1]));
                }
            }
            return list;
        }

        JsonData Answer(string path, Dictionary<string, string> p)
        {
            Account me = Find(p, "user_id");
            JsonData body = new JsonData();
            body.SetJsonType(JsonType.Array);
            switch (path)
            {
                case "api/login":
                    if (!p.TryGetValue("guid", out string guid) || guid.Length == 0)
                    {
                        return Status(0);
                    }
                    me = accounts.Find(a => a.guid == guid) ?? NewAccount(guid);
                    me.nickname = p.GetValueOrDefault("nickname", me.nickname);
                    me.photo = p.GetValueOrDefault("photo", me.photo);
                    body = new JsonData();
                    body["user_id"] = me.userId;
                    return Ok(body);
                case "api/savearchive":
                    if (me == null)
                    {
                        return Status(0);
                    }
                    me.catTeam = p.GetValueOrDefault("cat_team", me.catTeam);
                    me.info = p.GetValueOrDefault("info", me.info);
                    me.photo = p.GetValueOrDefault("photo", me.photo);
                    me.totalPower = p.GetValueOrDefault("total_power", me.totalPower);
                    return Status(1);
                case "api/getarchive":
                    if (me == null)
                    {
                        return Status(0);
                    }
                    body = new JsonData();
                    body["user_id"] = me.userId;
                    body["total_power"] = me.totalPower;
                    if (ranks.Contains(me))
                    {
                        body["rank_position"] = ranks.IndexOf(me) + 1;
                    }
                    body["cat_team"] = me.catTeam;
                    if (me.info.Length > 0)
                    {
                        body["info"] = me.info;
                    }
                    return Ok(body);
                case "api/checkreward":
                    if (me == null)
                    {
                        return Status(-3);
                    }
                    string code = p.GetValueOrDefault("code", string.Empty);
                    foreach (JsonData one in data["codes"])
                    {
                        if ((string)one["code"] == code)
                        {
                            if (!me.usedCodes.Add(code))
                            {
                                return Status(-4);
                            }
                            return Ok(one["reward"].ToJson());
                        }
                    }
                    return Status(-3);
                case "api/getcurrentrank":
                    if (me == null)
                    {
                        return Status(0);
                    }
                    if (!ranks.Contains(me))
                    {
                        ranks.Add(me);
                    }
                    body = new JsonData();
                    body["rank_position"] = ranks.IndexOf(me) + 1;
                    return Ok(body);
                case "api/getranklist":
                    return me == null || !ranks.Contains(me) ? Status(0) : Ok(Around(ranks.IndexOf(me) + 1));
                case "api/getranklistbyposition":
                    int.TryParse(p.GetValueOrDefault("position", "0"), out int position);
                    return position < 1 ? Status(0) : Ok(Around(Math.Min(position, ranks.Count)));
                case "api/getranktopten":
                    for (int i = 0; i < ranks.Count && i < 10; i++)
                    {
                        body.Add(Entry(ranks[i]));
                    }
                    return Ok(body);
                case "api/fightchange":
                    Account target = Find(p, "target_user_id");
                    if (me == null || target == null || !ranks.Contains(me) || !ranks.Contains(target))
                    {
                        return Status(0);
                    }
                    int mine = ranks.IndexOf(me);
                    int theirs = ranks.IndexOf(target);
                    if (mine > theirs)
                    {
                        ranks[theirs] = me;
                        ranks[mine] = target;
                    }
                    return Status(1);
                case "api/getpromotion":
                    foreach (JsonData one in data["promotions"])
                    {
                        DateTime start = startDay.AddDays((int)one["start_days"]);
                        DateTime end = startDay.AddDays((int)one["end_days"] + 1).AddSeconds(-1);
                        if (start <= DateTime.Now && DateTime.Now <= end)
                        {
                            JsonData promotion = new JsonData();
                            promotion["id"] = (int)one["id"];
                            promotion["name"] = (string)one["name"];
                            promotion["type"] = (int)one["type"];
                            promotion["status"] = 1;
                            promotion["condition"] = (int)one["condition"];
                            promotion["start_time"] = start.ToString("yyyy-MM-dd HH:mm:ss");
                            promotion["end_time"] = end.ToString("yyyy-MM-dd HH:mm:ss");
                            promotion["reward"] = one["reward"].ToJson();
                            body.Add(promotion);
                        }
                    }
                    return Ok(body);
                case "api/getannounce":
                    JsonData announce = Status(true);
                    announce["data"] = data["announcements"];
                    return announce;
                case "api/servertime":
                    body = new JsonData();
                    body["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    return Ok(body);
                case "api/character":
                    // The arena's cat character of the week, 1..5 in turn (weeks from Monday 2001-01-01).
                    body = new JsonData();
                    body["cat_character_id"] = (int)((DateTime.Today - new DateTime(2001, 1, 1)).TotalDays / 7) % 5 + 1;
                    return Ok(body);
            }
            return null;
        }
    }
}
