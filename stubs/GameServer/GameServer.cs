// Game server stand-in: a plain HTTP server on 127.0.0.1 answering the client's actions with XML built
// from the reply templates in replies/ (next to the assembly), keeping one player's coins in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public static class Server
    {
        // the one player; free spins left by machine (sid)
        public static long Coins, Diamonds, Exp, Win;
        public static int Level;
        public static Dictionary<string, int> FreeSpins;
        // props held by id (1001 wild, 1002 double)
        public static Dictionary<string, int> Props;
        // the actions received, "action field=value ..." (also written to standard error)
        public static List<string> Requests = new List<string>();
        public static string Uid = "10001";
        // the next pay reply, a verified purchase with figures of a test's choosing, set only by a test's own call (null: unpaid, replies/pay.xml)
        public static string Paid;

        static HttpListener s_Listener;
        static string s_Replies = Path.Combine(AppContext.BaseDirectory, "replies");
        // the top boards the player is on (1 big win, 2 level, 3 free spins)
        static HashSet<string> s_Ranks;
        static string s_Server;
        static int s_Spins;
        // double games played (won and lost by turns)
        static int s_Doubles;
        // respins left (respin="left_all" in a board): spun without a bet
        static int s_Respins;
        // the tournament's reward was told; the card bought (0: none) and whether its coins can be collected
        static bool s_RaceTold;
        static int s_Card;
        static bool s_CardCan;
        // the collect missions collected (by lv): they start again from 0
        static HashSet<string> s_Collected;

        // a new player each start; returns the base URL http://127.0.0.1:PORT/
        public static string Start(int port = 0)
        {
            Coins = 50000;
            Diamonds = 50;
            Exp = 0;
            Win = 0;
            Level = 1;
            FreeSpins = new Dictionary<string, int>();
            Props = new Dictionary<string, int> { ["1001"] = 0, ["1002"] = 0 };
            s_RaceTold = false;
            s_Card = 0;
            s_CardCan = false;
            s_Collected = new HashSet<string>();
            Paid = null;
            Requests = new List<string>();
            s_Spins = 0;
            s_Doubles = 0;
            s_Respins = 0;
            s_Ranks = new HashSet<string>();
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            s_Server = "127.0.0.1:" + port;
            s_Listener = new HttpListener();
            s_Listener.Prefixes.Add("http://" + s_Server + "/");
            s_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return "http://" + s_Server + "/";
        }

        public static void Stop()
        {
            s_Listener.Close();
        }

        public static void Main(string[] args)
        {
            Console.WriteLine(Start(args.Length > 0 ? int.Parse(args[0]) : 0));
            Thread.Sleep(Timeout.Infinite);
        }

        static void Serve()
        {
            while (s_Listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = s_Listener.GetContext(); }
                catch (Exception) { return; }
                byte[] body;
                string path = ctx.Request.Url.AbsolutePath;
                if (path.StartsWith("/res/"))
                {
                    string file = Path.Combine(s_Replies, "res", Uri.UnescapeDataString(path.Substring(5)));
                    body = File.Exists(file) ? File.ReadAllBytes(file) : null;
                    Console.Error.WriteLine("[server] " + path.Substring(1) + (body == null ? " (none)" : ""));
                    ctx.Response.StatusCode = body == null ? 404 : 200;
                }
                else if (path.Contains("/slot/"))
                {
                    // a path before /slot/ is another server address, answered from replies/<path>/ (moved/, closed/)
                    Dictionary<string, string> fields = ReadFields(ctx.Request);
                    string action = path.Substring(1, path.IndexOf("/slot/")) + path.Substring(path.LastIndexOf('/') + 1);
                    string request = action + " " + string.Join(" ", fields.OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Key + "=" + f.Value));
                    lock (Requests) Requests.Add(request);
                    Console.Error.WriteLine("[server] " + request);
                    body = Encoding.UTF8.GetBytes(Reply(action, fields));
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                }
                else
                {
                    body = null;
                    ctx.Response.StatusCode = 404;
                }
                if (body != null)
                {
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                }
                ctx.Response.Close();
            }
        }

        // query string and url-encoded form fields (what the WWWForm stand-in sends)
        static Dictionary<string, string> ReadFields(HttpListenerRequest req)
        {
            string text = req.Url.Query.TrimStart('?');
            if (req.HasEntityBody)
            {
                text += "&" + new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            }
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            return fields;
        }

        static string Reply(string action, Dictionary<string, string> fields)
        {
            // tutorial/: a server that leaves the tutorial to the client (its loading reply has no guide flag)
            if (action == "tutorial/loading2")
            {
                return Reply("loading2", fields).Replace(" guide=\"1\"", "");
            }
            if (action == "spin")
            {
                return Spin(fields);
            }
            if (action == "pay" && Paid != null)
            {
                string paid = Paid;
                Paid = null;
                return Fill(paid, fields);
            }
            // the double game: no result without a win to double
            if (action == "wm")
            {
                if (Win == 0)
                {
                    return "<root/>";
                }
                return Double(fields);
            }
            // an action of one kind (its type or method field) may have its own reply: ACTION-KIND.xml
            string file = Path.Combine(s_Replies, action + "-" + Field(fields, "type") + Field(fields, "method") + ".xml");
            if (!File.Exists(file))
            {
                file = Path.Combine(s_Replies, action + ".xml");
            }
            string dir = Path.Combine(s_Replies, action);
            // the tournament is over at the first request for its reward, which is told (and paid) once
            if (action == "getRaceReward")
            {
                if (s_RaceTold)
                {
                    return "<root/>";
                }
                s_RaceTold = true;
            }
            if (action == "getCard")
            {
                return Card(fields, File.ReadAllText(file));
            }
            if (action.StartsWith("getCollectMission"))
            {
                return Missions(fields, action);
            }
            if (File.Exists(file))
            {
                return Fill(File.ReadAllText(file), fields);
            }
            if (Directory.Exists(dir))
            {
                return Fill("<root>" + string.Concat(Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllText)) + "</root>", fields);
            }
            return "<root/>";
        }

        // a spin: the next sample board in turn, wins counted in line bets ({bet:N});
        // the bet is paid unless a free spin or a respin is left (no free-spin board then); not enough coins gives no result
        static string Spin(Dictionary<string, string> fields)
        {
            long lineBet = (long)Num(fields, "bet");
            long cost = lineBet * (long)Num(fields, "line");
            string sid = Field(fields, "sid");
            int free;
            FreeSpins.TryGetValue(sid, out free);
            if (free == 0 && s_Respins == 0 && Coins < cost)
            {
                return "<root/>";
            }
            // a time-bar task is started, not spun
            if (Field(fields, "task") == "true")
            {
                return Fill(File.ReadAllText(Path.Combine(s_Replies, "spinTask.xml")), fields);
            }
            // boards of the machine (spin/SID) or of its panel layout (its st in the slots list), 5x3 by default
            Match st = Regex.Match(File.ReadAllText(Path.Combine(s_Replies, "loading2", "15-slots.xml")), "sid=\"" + sid + "\"[^>]*st=\"(\\w+)");
            string dir = Path.Combine(s_Replies, "spin", sid);
            if (!Directory.Exists(dir))
            {
                dir = Path.Combine(s_Replies, "spin", st.Success ? st.Groups[1].Value : "FiveToThree");
            }
            if (!Directory.Exists(dir))
            {
                dir = Path.Combine(s_Replies, "spin", "FiveToThree");
            }
            string[] boards = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            // during free spins, boards that add free spins, start a game or fill the move bar (put away then) are skipped (at most one round of boards)
            string text;
            int tries = 0;
            do
            {
                text = File.ReadAllText(boards[s_Spins++ % boards.Length]);
            }
            while (free > 0 && ++tries < boards.Length && (text.Contains("addfree") || text.Contains("game=") || text.Contains("top=")));
            text = Regex.Replace(text, @"\{bet:(\d+)\}", m => (long.Parse(m.Groups[1].Value) * lineBet).ToString());
            text = Regex.Replace(text, @"\{field:(\w+)\}", m => Field(fields, m.Groups[1].Value));
            Win = long.Parse(Regex.Match(text, "win=\"(\\d+)\"").Groups[1].Value);
            if (free > 0)
            {
                free--;
                cost = 0;
            }
            else if (s_Respins > 0)
            {
                cost = 0;
            }
            Match respin = Regex.Match(text, "respin=\"(\\d+)_");
            s_Respins = respin.Success ? int.Parse(respin.Groups[1].Value) : 0;
            FreeSpins[sid] = free + AddFree(text);
            // one experience point per coin bet; a level needs 1000 points a level, and gives 1000 coins a level
            Coins += Win - cost;
            Exp += cost;
            long bonus = 0;
            if (Exp >= Level * 1000L)
            {
                Exp -= Level * 1000L;
                Level++;
                bonus = Level * 1000L;
                Coins += bonus;
            }
            // the first big line win (ten times the bet), level up and free spins put the player on those top boards (rank="1,2,3")
            string rank = string.Join(",", new[] { Win > 0 && Win >= 10 * lineBet * (long)Num(fields, "line") && !text.Contains("line=\"\"") ? "1" : "", bonus > 0 ? "2" : "", FreeSpins[sid] > free ? "3" : "" }.Where(r => r != "" && s_Ranks.Add(r)));
            if (rank != "")
            {
                text = text.Replace("<result ", "<result rank=\"" + rank + "\" ");
            }
            // a level up tells its rewards (replies/lvup.xml); a finished daily task (task="type_scr_all_go_bonus_total"),
            // a full diamond bar (dia="bar_count_bonus"), a time bar (tb="collect_extra_total"), the all-jackpot (ajp="type_bonus_...")
            // and the move bar (top="progress_cell_type_pos_coins_...") pay their totals
            if (bonus > 0)
            {
                string lvup = File.ReadAllText(Path.Combine(s_Replies, "lvup.xml"));
                text = text.Replace("</root>", lvup + "</root>");
                // the level's prop (prop="id_num") is kept
                Match prop = Regex.Match(lvup, "prop=\"(\\d+)_(\\d+)\"");
                Props[prop.Groups[1].Value] += int.Parse(prop.Groups[2].Value);
            }
            foreach (Match paid in Regex.Matches(text, " (?:task=\"(?:\\w+_){5}|dia=\"[^_\"]*_\\d+_|tb=\"\\d+_\\d+_|ajp=\"\\d+_|top=\"(?:[^_\"]*_){4})(\\d+)[_\"]"))
            {
                Coins += long.Parse(paid.Groups[1].Value);
            }
            // a prop is used only when the player has one; the wild prop (1001) turns three icons into wilds
            int props;
            bool used = Props.TryGetValue(Field(fields, "prop"), out props) && props > 0;
            if (used)
            {
                Props[Field(fields, "prop")]--;
            }
            string extra = "lv=\"" + Level + "\" need=\"" + Level * 1000L + "\" lvbonus=\"" + bonus + "\"" + (used && Field(fields, "prop") == "1001" ? " wild=\"2_7_12\"" : "");
            return Fill(text.Replace("<result ", "<result " + extra + " "), fields);
        }

        // free spins that a board adds: addfree="N", or the move bar's top="progress_cell_type_pos_coins_N_..."
        static int AddFree(string text)
        {
            Match add = Regex.Match(text, "(?:addfree=\"|top=\"(?:[^_\"]*_){5})(\\d+)");
            return add.Success ? int.Parse(add.Groups[1].Value) : 0;
        }

        // the double game on the last win, the next reply of replies/wm/ in turn: a win doubles it, a loss takes it back
        static string Double(Dictionary<string, string> fields)
        {
            string[] turns = Directory.GetFiles(Path.Combine(s_Replies, "wm")).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            string text = Fill(File.ReadAllText(turns[s_Doubles++ % turns.Length]), fields);
            bool won = text.Contains("wm=\"true\"");
            Coins += won ? Win : -Win;
            Win = won ? Win * 2 : 0;
            return text;
        }

        // the card (type 0: bought with its diamonds, 1: its coins collected, once; 3: asked), from the cards in the template;
        // what cannot be done gives no result
        static string Card(Dictionary<string, string> fields, string text)
        {
            int id = (int)Num(fields, "id");
            Match card = Regex.Match(text, "id=\"" + id + "\" bonus=\"(\\d+)\" diam=\"(\\d+)\"");
            string type = Field(fields, "type");
            if (type == "0")
            {
                if (!card.Success || Diamonds < long.Parse(card.Groups[2].Value))
                {
                    return "<root/>";
                }
                Diamonds -= long.Parse(card.Groups[2].Value);
                s_Card = id;
                s_CardCan = true;
            }
            else if (type == "1")
            {
                if (id != s_Card || !s_CardCan)
                {
                    return "<root/>";
                }
                Coins += long.Parse(card.Groups[1].Value);
                s_CardCan = false;
            }
            return Fill(text, fields);
        }

        // the collect missions, a collected one at 0; the bonus (getCollectMissionBonus lv=) is paid only for a mission at its full count
        static string Missions(Dictionary<string, string> fields, string action)
        {
            string text = File.ReadAllText(Path.Combine(s_Replies, "getCollectMission.xml"));
            text = Regex.Replace(text, "(lv=\"(\\d+)\"[^>]* now=\")\\d+", m => s_Collected.Contains(m.Groups[2].Value) ? m.Groups[1].Value + "0" : m.Value);
            if (action == "getCollectMission")
            {
                return text;
            }
            Match full = Regex.Match(text, "lv=\"" + Regex.Escape(Field(fields, "lv")) + "\"[^>]* now=\"(\\d+)\" all=\"\\1\" bonus=\"(\\d+)\"");
            if (!full.Success)
            {
                return "<root/>";
            }
            s_Collected.Add(Field(fields, "lv"));
            Coins += long.Parse(full.Groups[2].Value);
            return "<root><bonus coins=\"" + full.Groups[2].Value + "\" gold=\"" + Coins + "\"/></root>";
        }

        static string Field(Dictionary<string, string> fields, string name)
        {
            string v;
            return fields.TryGetValue(name, out v) ? v : "";
        }

        static double Num(Dictionary<string, string> fields, string name)
        {
            string v = Field(fields, name);
            return v != "" ? double.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0;
        }

        // the machines that the next opening level opens (rq=0: opened at level a), or that level ({nextlv}, 0: none); the client fetches their packs ahead
        static string Next(bool level)
        {
            var open = Regex.Matches(File.ReadAllText(Path.Combine(s_Replies, "loading2", "15-slots.xml")), "n=\"(\\w+)\"[^>]* rq=\"0\" a=\"(\\d+)\"")
                .Select(m => new { Name = m.Groups[1].Value, Lv = int.Parse(m.Groups[2].Value) }).Where(m => m.Lv > Level).ToList();
            int lv = open.Count > 0 ? open.Min(o => o.Lv) : 0;
            return level ? lv.ToString() : string.Join(",", open.Where(m => m.Lv == lv).Select(m => m.Name));
        }

        // placeholders: {coins} {diamonds} {level} {exp} {uid} {bet} {win} {free[:SID]} {prop:ID} {credit:N} (adds N coins, gives the new balance) {server} {url} {field:NAME} {include:FILE}
        // {next} (machines to fetch ahead) {new} (1 for a client with no saved account id) {card} {card:can} (the card bought, 0: none; 1 if its coins can be collected)
        static string Fill(string text, Dictionary<string, string> fields)
        {
            return Regex.Replace(text, @"\{(\w+)(?::([^}]*))?\}", m =>
            {
                string arg = m.Groups[2].Value;
                int free;
                switch (m.Groups[1].Value)
                {
                    case "coins": return Coins.ToString();
                    case "credit": return (Coins += long.Parse(arg)).ToString();
                    case "diamonds": return Diamonds.ToString();
                    case "level": return Level.ToString();
                    case "exp": return Exp.ToString();
                    case "uid": return Uid;
                    case "bet": return ((long)(Num(fields, "bet") * Math.Max(1, Num(fields, "line")))).ToString();
                    case "win": return Win.ToString();
                    case "free": return (FreeSpins.TryGetValue(arg != "" ? arg : Field(fields, "sid"), out free) ? free : 0).ToString();
                    case "server": return s_Server;
                    case "next": return Next(false);
                    case "nextlv": return Next(true);
                    case "new": return Field(fields, "id") == "0" ? "1" : "0";
                    case "prop": return Props[arg].ToString();
                    case "card": return arg == "can" ? (s_CardCan ? "1" : "0") : s_Card.ToString();
                    case "url": return "http://" + s_Server + "/";
                    case "field": return WebUtility.HtmlEncode(Field(fields, arg));
                    case "include": return Fill(File.ReadAllText(Path.Combine(s_Replies, arg)), fields);
                    default: return m.Value;
                }
            });
        }
    }
}
