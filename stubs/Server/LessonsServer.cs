// Stand-in for the lessons REST server: the endpoints the menu and the class player call, answered from data.json and from what clients posted.
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace Server
{
    public static class LessonsServer
    {
        /// <summary>Progress of one user in one class, as getStepClass answers it.</summary>
        public class Progress
        {
            public int idstepclass, qtdeItens, actualExercise, actualItem, completedClass, continueClass, notegame;
            public string answersdb = "";
            public int idusers, idclasses, idunits;
        }

        /// <summary>The answer of recognizeAudio, with the fields Conversation.Answer reads.</summary>
        public class Answer
        {
            public int status;
            public string url_audio, TextoAudio, ExemploResposta, ZoeEntendeu, img;
            public int Vezes;
            public bool Final;
            public double Coerencia;
            public bool Validou;
            public int Ordem, ZoeTalking, ProximoZoeTalking, Legenda, Modo, Seq;
        }

        /// <summary>One recognizeAudio post: its form fields, the audio, what was heard and the answer.</summary>
        public class Recognition
        {
            public string Key;
            public Dictionary<string, string> Form;
            public byte[] Audio;
            public bool Silent;
            /// <summary>The phrase the recognizer heard, null for silence or for an opening request.</summary>
            public string Heard;
            public Answer Answer;
        }

        /// <summary>Everything the server knows: data.json and what clients posted since the last Reset.</summary>
        public class State
        {
            public JsonObject Db;
            public Dictionary<string, string> Tokens = new Dictionary<string, string>();
            /// <summary>Progress by "iduser/idclass".</summary>
            public Dictionary<string, Progress> Progress = new Dictionary<string, Progress>();
            public List<Dictionary<string, string>> StepUpdates = new List<Dictionary<string, string>>();
            public List<Dictionary<string, string>> UserAnswers = new List<Dictionary<string, string>>();
            public List<Dictionary<string, string>> Games = new List<Dictionary<string, string>>();
            /// <summary>Coins total by user id, starting from data.json.</summary>
            public Dictionary<int, int> Coins = new Dictionary<int, int>();
            public List<Dictionary<string, string>> CoinsGiven = new List<Dictionary<string, string>>();
            public List<Recognition> Recognitions = new List<Recognition>();
            /// <summary>
            /// Phrases the recognizer hears next, one per answer post, whatever the audio. When empty,
            /// a silent wav is silence and any other wav is heard as the expected phrase.
            /// </summary>
            public Queue<string> Heard = new Queue<string>();
            public List<string> Locks = new List<string>();
            /// <summary>"METHOD /path" of every request.</summary>
            public List<string> Requests = new List<string>();
        }

        public static State Data;
        public static string BaseAddress;
        static WebApplication app;
        static readonly object Gate = new object();
        static readonly JsonSerializerOptions Opts = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static void Main(string[] args)
        {
            Console.WriteLine("Lessons server stand-in on " + Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5000"));
            app.WaitForShutdown();
        }

        /// <summary>
        /// Starts the server in this process on the loopback address with the url's port (0 picks a
        /// free one) and returns the base address, e.g. "http://127.0.0.1:41234". When it is already
        /// running, returns its address.
        /// </summary>
        public static string Start(string url = "http://127.0.0.1:0")
        {
            lock (Gate)
            {
                if (app != null) return BaseAddress;
                if (Data == null) Reset();
                var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
                builder.Logging.SetMinimumLevel(LogLevel.Warning);
                builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, new Uri(url).Port));
                var built = builder.Build();
                Map(built);
                built.StartAsync().GetAwaiter().GetResult();
                var address = built.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
                BaseAddress = "http://127.0.0.1:" + new Uri(address).Port;
                app = built;
                return BaseAddress;
            }
        }

        public static void Stop()
        {
            WebApplication running;
            lock (Gate) { running = app; app = null; BaseAddress = null; }
            if (running == null) return;
            running.StopAsync().GetAwaiter().GetResult();
            running.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>Reloads data.json and forgets everything clients posted.</summary>
        public static void Reset()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "data.json");
            if (!File.Exists(path)) path = Path.Combine(Path.GetDirectoryName(typeof(LessonsServer).Assembly.Location), "data.json");
            var state = new State { Db = JsonNode.Parse(File.ReadAllText(path), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject() };
            foreach (var u in state.Db["users"].AsArray())
                state.Coins[(int)u["IDMatricula"]] = (int)u["coins"];
            lock (Gate) Data = state;
        }

        // ---- helpers ----

        static IResult Json(object o, int code = 200) => Results.Text(JsonSerializer.Serialize(o, Opts), "application/json", null, code);
        static IResult Ok(object response) => Json(new { status = 200, response });
        static IResult NotFound() => Json(new { status = 404, error = "Not found" }, 404);
        static JsonNode Section(string name, object key) => Data.Db[name]?[key.ToString()];
        static int Int(string s) => int.TryParse(s?.Trim(), out var v) ? v : 0;
        static string Host(HttpRequest r) => r.Scheme + "://" + r.Host;

        static JsonNode User(Func<JsonNode, bool> match) => Data.Db["users"].AsArray().FirstOrDefault(match);

        static async Task<(Dictionary<string, string> fields, Dictionary<string, byte[]> files)> ReadForm(HttpRequest r)
        {
            var fields = new Dictionary<string, string>();
            var files = new Dictionary<string, byte[]>();
            if (r.HasFormContentType)
            {
                var form = await r.ReadFormAsync();
                foreach (var kv in form) fields[kv.Key] = kv.Value.ToString();
                foreach (var f in form.Files)
                {
                    using var ms = new MemoryStream();
                    await f.CopyToAsync(ms);
                    files[f.Name] = ms.ToArray();
                }
            }
            else
            {
                var body = await new StreamReader(r.Body).ReadToEndAsync();
                foreach (var kv in Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(body)) fields[kv.Key] = kv.Value.ToString();
            }
            return (fields, files);
        }

        static int UserOfToken(HttpRequest r)
        {
            var token = Uri.UnescapeDataString(r.Headers["token"].ToString());
            return Data.Tokens.TryGetValue(token, out var id) ? Int(id) : 0;
        }

        static object ClassRow(JsonNode c, int count, int user)
        {
            Data.Progress.TryGetValue(user + "/" + c["idclasses"], out var p);
            return new
            {
                idclasses = (int)c["idclasses"],
                idcourses = (int)c["idcourses"],
                disabled = (int)c["disabled"] == 1 || (int)c["ordem"] > count ? 1 : 0,
                ordem = (int)c["ordem"],
                viewed = p != null && p.completedClass == 1 ? 1 : (int)c["viewed"],
                sprites = (int)c["sprites"],
                demo = (int)c["demo"],
                name = (string)c["name"],
                description = (string)c["description"]
            };
        }

        static JsonNode ClassOf(int id) => Data.Db["classes"].AsArray().FirstOrDefault(c => (int)c["idclasses"] == id);

        static List<JsonNode> Steps(int idclass)
        {
            var c = ClassOf(idclass);
            var list = new List<JsonNode>();
            if (c == null || Section("contents", (string)c["content"]) is not JsonArray steps) return list;
            foreach (var s in steps)
            {
                var step = s.DeepClone();
                step["idclasses"] = idclass;
                list.Add(step);
            }
            return list;
        }

        // ---- endpoints ----

        static void Map(WebApplication a)
        {
            a.Use(async (ctx, next) =>
            {
                bool refused;
                lock (Gate)
                {
                    Data.Requests.Add(ctx.Request.Method + " " + ctx.Request.Path);
                    refused = ctx.Request.Headers.ContainsKey("token") && UserOfToken(ctx.Request) == 0;
                }
                if (refused) { await Json(new { status = 401, error = "Invalid token" }, 401).ExecuteAsync(ctx); return; }
                await next();
            });

            // Menu
            a.MapPost("/api/users/authUser", async (HttpRequest r) =>
            {
                var (f, _) = await ReadForm(r);
                lock (Gate)
                {
                    f.TryGetValue("login", out var login);
                    f.TryGetValue("password", out var password);
                    var u = User(x => (string)x["login"] == login && (string)x["password"] == password);
                    if (u == null) return Json(new { status = 401, error = "Invalid login or password" }, 401);
                    var token = "tok-" + u["IDMatricula"] + "-" + Guid.NewGuid().ToString("N");
                    Data.Tokens[token] = u["IDMatricula"].ToString();
                    return Json(new { status = 200, token, response = new[] { new[] { new { IDMatricula = (int)u["IDMatricula"], Nome = (string)u["Nome"] } } } });
                }
            });
            a.MapGet("/api/courses/getRobotCourses", () => { lock (Gate) return Json(new { status = 200, response = new[] { Data.Db["courses"] } }); });
            a.MapGet("/api/courses/getRobotCourseByStudent/{id}/{db?}", (int id) =>
            {
                lock (Gate)
                {
                    var ids = User(x => (int)x["IDMatricula"] == id)?["courses"]?.AsArray().Select(n => (int)n).ToList() ?? new List<int>();
                    var courses = Data.Db["courses"].AsArray().Where(c => ids.Contains((int)c["IDCurso"])).ToList();
                    return Json(new { status = 200, response = new[] { courses } });
                }
            });
            a.MapGet("/api/classes/getQtdeChamadas/{id}/{course}/{db?}", (int id, string course) =>
            {
                lock (Gate)
                {
                    var u = User(x => (int)x["IDMatricula"] == id);
                    var rows = course.Trim('(', ')').Split(',').Select(c => new
                    {
                        qtde_presencas = (int?)u?["presencas"]?[c.Trim()] ?? 0,
                        IDCurso = Int(c)
                    }).ToList();
                    return Json(new { status = 200, response = new[] { rows } });
                }
            });
            IResult ClassesOfCourse(HttpRequest r, int course, int count)
            {
                lock (Gate)
                {
                    int user = UserOfToken(r);
                    return Ok(Data.Db["classes"].AsArray().Where(c => (int)c["idcourses"] == course)
                        .OrderBy(c => (int)c["ordem"]).Select(c => ClassRow(c, count, user)).ToList());
                }
            }
            a.MapGet("/api/classes/getClassEnByCourse/{course}/{count}/{homework}", (HttpRequest r, int course, int count) => ClassesOfCourse(r, course, count));
            a.MapGet("/api/classes/getClassEnByCourseAll/{course}/{count}/{homework}", (HttpRequest r, int course) => ClassesOfCourse(r, course, int.MaxValue));

            // Progress
            a.MapGet("/api/classes/getStepClass/{iduser}/{idclass}/{idunit}", (int iduser, int idclass) =>
            {
                lock (Gate)
                {
                    if (!Data.Progress.TryGetValue(iduser + "/" + idclass, out var p))
                        return Json(new { status = 404, response = Array.Empty<object>() });
                    return Ok(new[] { p });
                }
            });
            a.MapPost("/api/classes/insertStepClass", async (HttpRequest r) =>
            {
                var (f, _) = await ReadForm(r);
                lock (Gate)
                {
                    int user = Int(f.GetValueOrDefault("idusers")), idclass = Int(f.GetValueOrDefault("idclasses"));
                    var key = user + "/" + idclass;
                    if (!Data.Progress.ContainsKey(key))
                        Data.Progress[key] = new Progress
                        {
                            idstepclass = Data.Progress.Count + 1, qtdeItens = Steps(idclass).Count,
                            idusers = user, idclasses = idclass, idunits = Int(f.GetValueOrDefault("idunits"))
                        };
                    return Json(new { status = 200, idstepclass = Data.Progress[key].idstepclass });
                }
            });
            a.MapMethods("/api/classes/updateStepClass", new[] { "PATCH", "POST", "PUT" }, async (HttpRequest r) =>
            {
                var (f, _) = await ReadForm(r);
                lock (Gate)
                {
                    Data.StepUpdates.Add(f);
                    int user = Int(f.GetValueOrDefault("idusers")), idclass = Int(f.GetValueOrDefault("idclasses"));
                    var key = user + "/" + idclass;
                    if (!Data.Progress.TryGetValue(key, out var p))
                        Data.Progress[key] = p = new Progress
                        {
                            idstepclass = Data.Progress.Count + 1, qtdeItens = Steps(idclass).Count, idusers = user, idclasses = idclass
                        };
                    p.actualExercise = Int(f.GetValueOrDefault("actualExercise"));
                    p.actualItem = Int(f.GetValueOrDefault("actualItem"));
                    p.continueClass = Int(f.GetValueOrDefault("continueClass"));
                    p.completedClass = Int(f.GetValueOrDefault("completedClass"));
                    p.notegame = Int(f.GetValueOrDefault("notegame"));
                    p.idunits = Int(f.GetValueOrDefault("idunits"));
                    p.answersdb = f.GetValueOrDefault("answersdb") ?? "";
                    return Json(new { status = 200 });
                }
            });
            a.MapPost("/api/answers/insertuseranswer", async (HttpRequest r) =>
            {
                var (f, _) = await ReadForm(r);
                lock (Gate) Data.UserAnswers.Add(f);
                return Json(new { status = 200 });
            });
            a.MapPost("/api/classes/insertZoeUserGames", async (HttpRequest r) =>
            {
                var (f, _) = await ReadForm(r);
                lock (Gate) Data.Games.Add(f);
                return Json(new { status = 200 });
            });
            a.MapGet("/api/app/isLastClass/{iduser}/{idunit}/{idclass}", (int idclass) =>
            {
                lock (Gate)
                {
                    var c = ClassOf(idclass);
                    bool last = c != null && !Data.Db["classes"].AsArray().Any(o => (int)o["idcourses"] == (int)c["idcourses"] && (int)o["ordem"] > (int)c["ordem"]);
                    return Ok(new[] { new { isLastClass = last ? 1 : 0 } });
                }
            });
            a.MapGet("/api/lockClass/{iduser}/{idunit}/{idclass}", (int iduser, int idunit, int idclass) =>
            {
                lock (Gate) Data.Locks.Add(iduser + "/" + idunit + "/" + idclass);
                return Json(new { status = 200 });
            });

            // Customize
            a.MapGet("/api/customize/getUserItens/{iduser}", (int iduser) =>
            {
                lock (Gate)
                {
                    var itens = User(x => (int)x["IDMatricula"] == iduser)?["itens"] ?? Data.Db["defaultItens"];
                    return Ok(new[] { itens });
                }
            });
            a.MapPost("/api/customize/giveCoins", async (HttpRequest r) =>
            {
                var (f, _) = await ReadForm(r);
                lock (Gate)
                {
                    int user = Int(f.GetValueOrDefault("idusers"));
                    Data.CoinsGiven.Add(f);
                    Data.Coins[user] = Data.Coins.GetValueOrDefault(user) + Int(f.GetValueOrDefault("coins"));
                    return Json(new { status = 200, coins = Data.Coins[user] });
                }
            });

            // Class contents
            a.MapGet("/api/classescontent/getClassescontent/{idclass}", (int idclass) => { lock (Gate) return Ok(Steps(idclass)); });
            a.MapGet("/api/exercises/getExercise2/{id}", (int id) => Record("exercises", id, true));
            a.MapGet("/api/questions/getQuestion/{id}", (int id) => Record("questions", id, false));
            a.MapGet("/api/answers/getAnswers/{id}", (int id) => Record("answers", id, false));
            a.MapGet("/api/videos/getMedia/{id}", (int id) => Record("media", id, true));
            a.MapGet("/api/videos/backVideo/{**publishId}", () => Results.Bytes(Placeholders.Mp4, "video/mp4"));
            a.MapGet("/api/slides/getSlide/{id}", (int id) => Record("slides", id, true));
            a.MapGet("/api/animations/getAnimation/{id}", (int id) => Record("animations", id, true));
            a.MapGet("/api/animations/backAnimation/{id}", () => Results.Bytes(Placeholders.Mp4, "video/mp4"));
            a.MapGet("/api/animations/getAnimationExercises/{id}", (int id) => Record("animationExercises", id, false));
            a.MapGet("/api/characters/getCharConvDetails/{id}", (int id) => Record("charConversations", id, false));
            a.MapGet("/api/characters/getAllFeelings", () => { lock (Gate) return Ok(Data.Db["feelings"]); });
            a.MapGet("/api/listenrepeat/getLRDetails/{id}", (int id) => Record("listenRepeat", id, false));
            a.MapGet("/api/alexa/getFirstIntentofTree/{tree}", (int tree) =>
            {
                lock (Gate) return Ok(new[] { new { reqIntent = (string)Section("chats", tree)?["intent"] ?? "start" } });
            });

            // The video host's one call: files[0].link of a video id
            a.MapGet("/videos/{id}", (HttpRequest r, string id) =>
            {
                if (Path.HasExtension(id)) return Results.Bytes(Placeholders.Mp4, "video/mp4");
                return Json(new { uri = "/videos/" + id, files = new[] { new { quality = "sd", type = "video/mp4", width = 640, height = 360, link = Host(r) + "/static/video_" + id + ".mp4" } } });
            });

            // Speech
            a.MapPost("/api/chattime/recognizeAudio/{key}", async (HttpRequest r, string key) =>
            {
                var (f, files) = await ReadForm(r);
                byte[] audio = files.GetValueOrDefault("Arquivo") ?? System.Text.Encoding.Latin1.GetBytes(f.GetValueOrDefault("Arquivo") ?? "");
                lock (Gate)
                {
                    var rec = new Recognition { Key = key, Form = f, Audio = audio, Silent = Placeholders.IsSilent(audio) };
                    rec.Answer = Recognize(rec, Host(r));
                    Data.Recognitions.Add(rec);
                    return Json(rec.Answer);
                }
            });

            // Blank static files; unknown API paths are 404
            a.MapFallback("{**path}", (HttpRequest r) =>
            {
                if (r.Path.StartsWithSegments("/api")) return NotFound();
                var (bytes, type) = Placeholders.For(r.Path.Value ?? "");
                return Results.Bytes(bytes, type);
            });
        }

        static IResult Record(string section, int id, bool single)
        {
            lock (Gate)
            {
                var node = Section(section, id);
                if (node == null) return NotFound();
                return Ok(single ? new[] { node } : node);
            }
        }

        // ---- speech ----

        class Line { public string Prompt, Expected; }

        static string Norm(string s) =>
            string.Join(" ", new string((s ?? "").ToLowerInvariant().Select(ch => char.IsLetterOrDigit(ch) ? ch : ' ').ToArray())
                .Split(' ', StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// Modo 3 (pronunciation exercise): the lines are the exercise's question texts (cut at the
        /// first '&lt;'), Ordem is the line index, and a post with a Mensagem opens the line it
        /// names. Other modes (conversation): the lines are the chat's steps, Ordem is the step
        /// index, and Seq is Ordem + 1 once that step was prompted, so a post with Seq 0 or any
        /// other Seq opens step Ordem. Any other post is the child's answer to line Ordem: silence
        /// or a wrong phrase counts a try (Vezes + 1), the expected phrase validates and moves on
        /// (Final after the last line).
        /// </summary>
        static Answer Recognize(Recognition rec, string host)
        {
            var f = rec.Form;
            int modo = Int(f.GetValueOrDefault("Modo")), seq = Int(f.GetValueOrDefault("Seq")), ordem = Int(f.GetValueOrDefault("Ordem"));
            int vezes = Int(f.GetValueOrDefault("Vezes")), chat = Int(f.GetValueOrDefault("ChatTimeID")), idex = Int(f.GetValueOrDefault("IDExercicio"));
            string msg = (f.GetValueOrDefault("Mensagem") ?? "").Trim();
            bool exercise = modo == 3;
            var lines = new List<Line>();
            string bye;
            if (exercise)
            {
                foreach (var q in (Section("questions", idex) as JsonArray) ?? new JsonArray())
                {
                    var phrase = ((string)q["content"] ?? "").Split('<')[0].Trim();
                    lines.Add(new Line { Prompt = "Repeat after me: " + phrase, Expected = phrase });
                }
                bye = "Great job!";
            }
            else
            {
                var c = Section("chats", chat) ?? Data.Db["defaultChat"];
                foreach (var s in c["steps"].AsArray())
                    lines.Add(new Line { Prompt = (string)s["prompt"], Expected = (string)s["expected"] });
                bye = (string)c["bye"];
            }
            bool opening = exercise ? msg != "" : seq == 0 || seq != ordem + 1;
            if (exercise && opening)
            {
                while (lines.Count <= ordem) lines.Add(new Line());
                lines[ordem] = new Line { Prompt = "Repeat after me: " + msg, Expected = msg };
            }

            var a = new Answer
            {
                status = 200, Modo = modo, Ordem = ordem, Seq = ordem + 1, Vezes = vezes, ZoeTalking = 1, img = "", ZoeEntendeu = "",
                url_audio = host + "/audios/reply_" + (exercise ? "ex" + idex : "chat" + chat) + "_" + ordem + ".wav"
            };
            if (ordem >= lines.Count)
            {
                a.Final = true; a.Vezes = 0; a.TextoAudio = bye; a.ExemploResposta = "";
                return a;
            }
            var line = lines[ordem];
            a.ExemploResposta = line.Expected;
            if (opening)
            {
                a.Vezes = 0; a.TextoAudio = line.Prompt;
                return a;
            }

            if (!exercise && msg != "") rec.Heard = msg;
            else if (Data.Heard.Count > 0) rec.Heard = Data.Heard.Dequeue();
            else if (!rec.Silent) rec.Heard = line.Expected;
            a.ZoeEntendeu = rec.Heard ?? "";

            var expectedWords = Norm(line.Expected).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var heardWords = Norm(rec.Heard).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            a.Coerencia = expectedWords.Length == 0 ? 0 : Math.Round((double)expectedWords.Count(heardWords.Contains) / expectedWords.Length, 2);
            if (rec.Heard != null && Norm(rec.Heard) == Norm(line.Expected))
            {
                a.Validou = true; a.Coerencia = 1; a.Vezes = 0;
                a.Ordem = ordem + 1; a.Seq = ordem + 2;
                a.url_audio = host + "/audios/reply_" + (exercise ? "ex" + idex : "chat" + chat) + "_" + a.Ordem + ".wav";
                if (a.Ordem >= lines.Count)
                {
                    a.Final = true; a.TextoAudio = "Well done! " + bye; a.ExemploResposta = "";
                }
                else
                {
                    a.TextoAudio = "Well done! " + lines[a.Ordem].Prompt; a.ExemploResposta = lines[a.Ordem].Expected;
                }
                return a;
            }
            a.Vezes = vezes + 1;
            a.TextoAudio = (rec.Heard == null ? "I can't hear you. " : "Try again! ") + line.Prompt;
            a.Legenda = a.Vezes >= 2 ? 1 : 0;
            return a;
        }
    }
}
