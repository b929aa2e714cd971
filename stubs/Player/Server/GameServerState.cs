// Stand-in for the state the game's servers keep: red-packet balances and packets, withdrawal records, phone sign days, draws and fragments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Player.Server
{
    /// <summary>
    /// Keeps every player in memory, and in a JSON file when it is given one (the player's servers.json), and
    /// computes the answers from the requests, as the client code reads them.
    /// Signs use the client's own keys; a withdrawal (redPackDraw) is always refused and moves no money.
    /// Amounts are in cents (fen), times in milliseconds since 1970 (UTC), days counted in local time.
    /// </summary>
    public sealed class GameServerState
    {
        /// <summary>The key the red-packet requests sign with (RedPacketManager.CGBase.Md5Key).</summary>
        public const string RedPackSignKey = "YOUR_SIGN_KEY";
        /// <summary>The key the activity requests sign with (com.bribevex.Common.CGBase.Md5Key).</summary>
        public const string ActivitySignKey = "YOUR_APP_KEY";
        /// <summary>Packets grow the balance towards this (the smallest withdrawal, 100 yuan) and never reach it.</summary>
        public const int BalanceCeiling = 10000;
        /// <summary>Phone fragments rewarded on sign days 1..7 (matches the phone_sign table).</summary>
        public static readonly int[] SignRewards = { 1, 1, 2, 2, 3, 3, 5 };
        /// <summary>The draw's eight slots, pos 1..8 (matches the phone_draw_show table): reward type, count, weight.</summary>
        public static readonly DrawSlot[] DrawSlots =
        {
            new DrawSlot("PHONE_CHIP", 1, 30),
            new DrawSlot("RED_PACK_CHIP", 5, 20),
            new DrawSlot("TiShi", 5, 10),
            new DrawSlot("PHONE_CHIP", 2, 15),
            new DrawSlot("ShuaXin", 5, 10),
            new DrawSlot("RED_PACK_CHIP", 10, 8),
            new DrawSlot("PHONE_CHIP", 5, 5),
            new DrawSlot("RED_PACK_CHIP", 20, 2),
        };
        /// <summary>Draws a player may make a day: 1 free + 5 videos + 10 from red packets (GameConstantsConfig).</summary>
        public const int MaxDrawsPerDay = 16;

        public const int ErrorAlreadySigned = 1;
        public const int ErrorNoDrawsLeft = 2;
        public const int ErrorUnknownPlayer = 3;

        private readonly object _lock = new object();
        private readonly Random _random;
        private readonly Dictionary<string, PlayerState> _byDevice = new Dictionary<string, PlayerState>();
        private readonly Dictionary<string, PlayerState> _byId = new Dictionary<string, PlayerState>();
        private int _nextId = 10001;
        private readonly string _file;

        /// <summary>With a file, reads the players from it (when it exists) and writes them back after each request.</summary>
        public GameServerState(int seed, string file = null)
        {
            _random = new Random(seed);
            _file = file;
            if (file != null && File.Exists(file))
            {
                SavedState saved = JsonSerializer.Deserialize<SavedState>(File.ReadAllText(file), SavedState.Options);
                _nextId = saved.NextId;
                foreach (KeyValuePair<string, PlayerState> pair in saved.Players)
                {
                    pair.Value.DeviceId = pair.Key;
                    _byDevice[pair.Key] = pair.Value;
                    _byId[pair.Value.Id] = pair.Value;
                }
            }
        }

        /// <summary>Shifts the servers' clock (e.g. a day on, for the next sign day).</summary>
        public TimeSpan ClockOffset { get; set; }

        /// <summary>The balance, in cents, that a new player starts with.</summary>
        public int StartBalance { get; set; }

        public DateTime Now
        {
            get { return DateTime.Now + ClockOffset; }
        }

        public long NowMs
        {
            get { return new DateTimeOffset(Now).ToUnixTimeMilliseconds(); }
        }

        /// <summary>The player by the id the red-packet API gave it (the client's RedPacketManager.playerId), or null.</summary>
        public PlayerState Find(string playerId)
        {
            lock (_lock)
            {
                PlayerState p;
                return playerId != null && _byId.TryGetValue(playerId, out p) ? p : null;
            }
        }

        public List<PlayerState> Players
        {
            get
            {
                lock (_lock)
                {
                    return new List<PlayerState>(_byId.Values);
                }
            }
        }

        public void SetBalance(string playerId, int cents)
        {
            lock (_lock)
            {
                Require(playerId).Balance = cents;
            }
        }

        /// <summary>Adds a past withdrawal record (none comes from the API: every withdrawal is refused).</summary>
        public void AddDrawRecord(string playerId, int amount, bool completed)
        {
            lock (_lock)
            {
                PlayerState p = Require(playerId);
                p.Records.Add(new DrawRecord
                {
                    OrderId = NewOrderId(p),
                    Amount = amount,
                    Completed = completed,
                    CreateTime = NowMs,
                });
            }
        }

        public static bool IsRedPackPath(string last)
        {
            return last == "redPackInfo" || last == "redPackRand" || last == "redPackGain" || last == "redPackDraw" || last == "redPackDrawRecord";
        }

        public static string Md5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        // ---- red-packet API (RedPacketManager.CGRedPack* → GCRedPack*) ----

        public Reply HandleRedPack(string path, JsonElement body)
        {
            return Saved(RedPack(path, body));
        }

        private Reply RedPack(string path, JsonElement body)
        {
            string id = Str(body, "id");
            string gamePackage = Str(body, "gamePackage");
            string timestamp = Num(body, "timestamp");
            string signed = path == "redPackDraw"
                ? Str(body, "alipayAccount") + Num(body, "amount") + gamePackage + id + Str(body, "mobilePhone") + Str(body, "realName") + timestamp
                : gamePackage + id + timestamp;
            if (string.IsNullOrEmpty(id) || Md5(signed + RedPackSignKey) != Str(body, "sign"))
            {
                return Reply.Json(403, "{\"error\":\"bad sign\"}");
            }
            lock (_lock)
            {
                PlayerState p = ByDevice(id);
                switch (path)
                {
                    case "redPackInfo":
                        return Reply.Of(new
                        {
                            redPackExist = p.Packet > 0,
                            redPackTotal = p.Balance,
                            id = p.Id,
                            redPackMoney = p.Packet,
                        });
                    case "redPackRand":
                        if (p.Packet == 0)
                        {
                            p.Packet = NextPacketAmount(p);
                        }
                        return Reply.Of(new
                        {
                            redPackExist = true,
                            redPackMoney = p.Packet,
                            redPackTotal = p.Balance,
                        });
                    case "redPackGain":
                        int amount = p.Packet;
                        p.Balance += amount;
                        p.Packet = 0;
                        if (amount > 0)
                        {
                            p.PacketsOpened++;
                        }
                        return Reply.Of(new
                        {
                            redPackExist = false,
                            success = amount > 0,
                            amount = amount,
                            redPackTotal = p.Balance,
                        });
                    case "redPackDraw":
                        p.RefusedDraws++;
                        return Reply.Of(new
                        {
                            success = false,
                            amount = 0,
                            orderId = "",
                            redPackTotal = p.Balance,
                        });
                    default:
                        DrawRecord last = p.Records.Count > 0 ? p.Records[p.Records.Count - 1] : null;
                        return Reply.Of(new
                        {
                            recordExist = last != null,
                            completed = last != null && last.Completed,
                            amount = last != null ? last.Amount : 0,
                            orderId = last != null ? last.OrderId : "",
                            createTime = last != null ? last.CreateTime : 0L,
                        });
                }
            }
        }

        private int NextPacketAmount(PlayerState p)
        {
            // the first packet is a big one (a fifth of the way), later ones 2..8% of what is left below the ceiling
            int left = Math.Max(0, BalanceCeiling - p.Balance);
            int percent = p.PacketsOpened == 0 ? 20 : _random.Next(2, 9);
            return Math.Max(1, left * percent / 100);
        }

        // ---- activity API (commonTool.htm?action=PHONE_*: CGPhone* → GCPhone*) ----

        public Reply HandleActivity(string action, JsonElement body)
        {
            return Saved(Activity(action, body));
        }

        private Reply Activity(string action, JsonElement body)
        {
            string redPackId = Str(body, "redPackId");
            string gamePackage = Str(body, "gamePackage");
            string level = Num(body, "level");
            string timestamp = Num(body, "timestamp");
            if (Md5(gamePackage + level + redPackId + timestamp + ActivitySignKey) != Str(body, "sign"))
            {
                return Reply.Json(403, "{\"error\":\"bad sign\"}");
            }
            lock (_lock)
            {
                PlayerState p;
                if (!_byId.TryGetValue(redPackId ?? "", out p))
                {
                    return Reply.Of(new { errorCode = ErrorUnknownPlayer });
                }
                int playerId = int.Parse(p.Id, CultureInfo.InvariantCulture);
                DateTime today = Now.Date;
                if (p.DrawDay != today)
                {
                    p.DrawDay = today;
                    p.DrawCount = 0;
                }
                bool signedToday = p.SignMs != 0 && FromMs(p.SignMs).Date == today;
                switch (action)
                {
                    case "PHONE_INIT":
                        return Reply.Of(new
                        {
                            errorCode = 0,
                            playerId = playerId,
                            // a finished week shows empty again until the next sign starts a new one
                            signDay = p.SignDay >= SignRewards.Length && !signedToday ? 0 : p.SignDay,
                            signMs = p.SignMs,
                            drawCount = p.DrawCount,
                            redPackChip = p.RedPackChip,
                            phoneChip = p.PhoneChip,
                            serverTime = NowMs,
                        });
                    case "PHONE_SIGN":
                        if (signedToday)
                        {
                            return Reply.Of(new { errorCode = ErrorAlreadySigned, playerId = playerId });
                        }
                        p.SignDay = p.SignDay >= SignRewards.Length ? 1 : p.SignDay + 1;
                        p.SignMs = NowMs;
                        int reward = SignRewards[p.SignDay - 1];
                        p.PhoneChip += reward;
                        return Reply.Of(new
                        {
                            errorCode = 0,
                            playerId = playerId,
                            rewardNum = reward,
                            signDay = p.SignDay,
                            signMs = p.SignMs,
                        });
                    case "PHONE_DRAW":
                        if (p.DrawCount >= MaxDrawsPerDay)
                        {
                            return Reply.Of(new { errorCode = ErrorNoDrawsLeft, playerId = playerId });
                        }
                        int pos = PickSlot();
                        DrawSlot slot = DrawSlots[pos - 1];
                        p.DrawCount++;
                        if (slot.RewardType == "PHONE_CHIP")
                        {
                            p.PhoneChip += slot.RewardNum;
                        }
                        else if (slot.RewardType == "RED_PACK_CHIP")
                        {
                            p.RedPackChip += slot.RewardNum;
                        }
                        return Reply.Of(new
                        {
                            errorCode = 0,
                            playerId = playerId,
                            rewardType = slot.RewardType,
                            rewardNum = slot.RewardNum,
                            pos = pos,
                        });
                    default:
                        return Reply.Json(404, "{\"error\":\"unknown action\"}");
                }
            }
        }

        private int PickSlot()
        {
            int total = 0;
            foreach (DrawSlot s in DrawSlots)
            {
                total += s.Weight;
            }
            int roll = _random.Next(total);
            for (int i = 0; i < DrawSlots.Length; i++)
            {
                roll -= DrawSlots[i].Weight;
                if (roll < 0)
                {
                    return i + 1;
                }
            }
            return DrawSlots.Length;
        }

        // ---- helpers ----

        private Reply Saved(Reply reply)
        {
            if (_file != null)
            {
                lock (_lock)
                {
                    SavedState saved = new SavedState { NextId = _nextId, Players = _byDevice };
                    File.WriteAllText(_file, JsonSerializer.Serialize(saved, SavedState.Options));
                }
            }
            return reply;
        }

        private PlayerState ByDevice(string deviceId)
        {
            PlayerState p;
            if (!_byDevice.TryGetValue(deviceId, out p))
            {
                p = new PlayerState { DeviceId = deviceId, Id = (_nextId++).ToString(CultureInfo.InvariantCulture), Balance = StartBalance };
                _byDevice[deviceId] = p;
                _byId[p.Id] = p;
            }
            return p;
        }

        private PlayerState Require(string playerId)
        {
            PlayerState p;
            if (playerId == null || !_byId.TryGetValue(playerId, out p))
            {
                throw new ArgumentException("no player " + playerId);
            }
            return p;
        }

        private string NewOrderId(PlayerState p)
        {
            return Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + p.Id + p.Records.Count.ToString(CultureInfo.InvariantCulture);
        }

        private static DateTime FromMs(long ms)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
        }

        private static string Str(JsonElement body, string name)
        {
            JsonElement v;
            if (body.ValueKind != JsonValueKind.Object || !body.TryGetProperty(name, out v) || v.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
        }

        // a number as the client's string concatenation writes it (C# long/int ToString)
        private static string Num(JsonElement body, string name)
        {
            return Str(body, name) ?? "";
        }
    }

    /// <summary>The servers.json file: the next player id and the players by device id.</summary>
    public sealed class SavedState
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            WriteIndented = true,
        };

        public int NextId;
        public Dictionary<string, PlayerState> Players = new Dictionary<string, PlayerState>();
    }

    public sealed class PlayerState
    {
        public string DeviceId;
        public string Id;
        public int Balance;
        /// <summary>The waiting packet's amount, 0 when none.</summary>
        public int Packet;
        public int PacketsOpened;
        public int RefusedDraws;
        public List<DrawRecord> Records = new List<DrawRecord>();
        public int SignDay;
        public long SignMs;
        public DateTime DrawDay;
        public int DrawCount;
        public int PhoneChip;
        public int RedPackChip;
    }

    public sealed class DrawRecord
    {
        public string OrderId;
        public int Amount;
        public bool Completed;
        public long CreateTime;
    }

    public sealed class DrawSlot
    {
        public readonly string RewardType;
        public readonly int RewardNum;
        public readonly int Weight;

        public DrawSlot(string rewardType, int rewardNum, int weight)
        {
            RewardType = rewardType;
            RewardNum = rewardNum;
            Weight = weight;
        }
    }
}
