/*
 * Plays drag-based mini-games end to end. Each test calls StartGame with a scene name and a
 * builder that wires the game's component and its child objects under a "Game" root. It then
 * drives input through Engine (press, drag-and-drop, lift, click, run time) and checks texts,
 * animator triggers, audio clip names and object positions. Every test ends with
 * AssertEnded(true). MatchKit supplies the shared helpers: child creation, fresh sprites and
 * clips, finding a piece by its label, EventTrigger wiring, and the press and lift gestures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.MatchKit;
using Object = UnityEngine.Object;

namespace Program.Tests
{
    /// <summary>More mini-games played by dragging.</summary>
    public class GamesMatchTests : GameTest
    {
        /// <summary>
        /// Builds five stages S0..S4, each with two pieces P0/P1 and matching target forms F0/F1.
        /// It checks one wrong press, then drops every piece on its own form stage by stage. The
        /// prompt starts as "Shirt" and should read names[s] after stage s is done, for the first
        /// four stages.
        /// </summary>
        [Fact]
        public void Dressing()
        {
            string[] names = { "Pants", "Shoes", "Hat", "Coat" };
            StartGame("CckW", g =>
            {
                g.AddComponent<Camera>();
                var c = g.AddComponent<CckW>();
                var img = C(g, "Imagem");
                img.AddComponent<AudioSource>();
                img.AddComponent<SpriteRenderer>();
                Build.Text(g, "Enunciado", "Shirt");
                c.correct = Clip("ok");
                c.wrong = Clip("no");
                var st = new GameObject[5];
                for (int s = 0; s < 5; s++)
                {
                    st[s] = C(g, "S" + s);
                    // Only S0 starts active. GameObject.Find returns active objects only, so the
                    // later lookups of S1..S4 succeed only if the game activates each stage in
                    // turn.
                    st[s].SetActive(s == 0);
                    for (int k = 0; k < 2; k++)
                    {
                        var p = C(st[s], "P" + k);
                        // Pieces sit at x = 0 and x = 20. Each form is placed 10 units above its
                        // piece, so P0 belongs with F0 at (0,10,0) and P1 with F1 at (20,10,0).
                        p.transform.localPosition = new Vector3(20 * k, 0, 0);
                        p.AddComponent<PolygonCollider2D>();
                        p.AddComponent<CtrlMSRoupas>().correctForm = C(st[s], "F" + k);
                        p.GetComponent<CtrlMSRoupas>().correctForm.transform.localPosition = new Vector3(20 * k, 10, 0);
                    }
                }
                c.stage1 = st[0]; c.stage2 = st[1]; c.stage3 = st[2]; c.stage4 = st[3]; c.stage5 = st[4];
                foreach (string n in names) c.nomes.Add(new CckW.Nomes { Roupa = n });
                c.sprites.Add(new CckW.Sprites { Maneqq = Spr() });
            });
            var audio = GameObject.Find("Imagem").GetComponent<AudioSource>();
            var first = GameObject.Find("Game/S0/P0");
            // (-30,40,0) is away from both forms, so this is a miss: the piece must snap back to
            // its local origin and the "no" clip must be set.
            Press(first, new Vector3(-30, 40, 0));
            Assert.Equal(Vector3.zero, first.transform.localPosition);
            Assert.Equal("no", audio.clip.name);
            for (int s = 0; s < 5; s++)
            {
                for (int k = 0; k < 2; k++)
                    Press(GameObject.Find("Game/S" + s + "/P" + k), GameObject.Find("Game/S" + s + "/F" + k).transform.position);
                Assert.Equal("ok", audio.clip.name);
                // Waits 2.5 s so the game has time to move to the next stage before the prompt
                // text is checked.
                Engine.Run(2.5f);
                if (s < 4) Assert.Equal(names[s], GameObject.Find("Enunciado").GetComponent<Text>().text);
            }
            AssertEnded(true);
        }

        /// <summary>
        /// Plays the fill-the-gaps game twice. The second run restarts it through the StartGame
        /// button. Each completed run must add exactly one saved game on the server, so the count
        /// is 1 after run 0 and 2 after run 1.
        /// </summary>
        [Fact]
        public void FillTheGapsPlaysTwice()
        {
            StartGame("LGB", g =>
            {
                var m = g.AddComponent<LGB_QuestionManager>();
                g.AddComponent<Animator>();
                var sound = C(g, "Sound");
                sound.AddComponent<AudioSource>();
                var sp = sound.AddComponent<LGB_SoundPlayer>();
                // The sound player gets its effects in the order right, next, wrong.
                sp.sfxs.AddRange(new[] { Clip("right"), Clip("next"), Clip("wrong") });
                Build.Button(sound, "Mute");
                var cv = C(g, "Canvas - LGB");
                m.answersHolder = C(cv, "Answers").transform;
                m.questionHolder = C(cv, "Sentence").transform;
                m.answerPrefab = Build.Prefab("T/LGB/A", a => { Build.Text(a, "T"); a.AddComponent<LGB_AnswerDragger>(); });
                m.questionPrefab = Build.Prefab("T/LGB/Q", q => { q.AddComponent<Image>(); q.AddComponent<LGB_QuestionDropper>().txtTransform = C(q, "In").transform; });
                m.textPrefab = Build.Prefab("T/LGB/T", t => Build.Text(t, "T"));
                // In question text, '*' marks a gap. The first question needs both answers, with
                // order 1 for the first gap and order 2 for the second. The second question's
                // "sad" keeps the default order, so it is an extra answer that fills nothing here.
                m.questions.Add(new LGB_QuestionClass { question = "Sky is * and grass *.", multiAnswer = true, answers = new List<LGB_AnswerClass> { new LGB_AnswerClass { answer = "blue", order = 1 }, new LGB_AnswerClass { answer = "green", order = 2 } } });
                m.questions.Add(new LGB_QuestionClass { question = "I am *", answers = new List<LGB_AnswerClass> { new LGB_AnswerClass { answer = "happy", order = 1 }, new LGB_AnswerClass { answer = "sad" } } });
            });
            for (int run = 0; run < 2; run++)
            {
                if (run == 1)
                {
                    Assert.True(Engine.Click(GameObject.Find("GeneralScript/2/StartGame")));
                    // After the click, waits up to 5 time units for the game to recreate its
                    // instance before dragging again.
                    Assert.True(Engine.RunUntil(() => GameControl.instance.gameCreate != null, 5));
                }
                // Gaps are looked up by order on each call because the question objects are
                // rebuilt for every question and every run.
                Func<int, GameObject> gap = n => Object.FindObjectsOfType<LGB_QuestionDropper>().First(d => d.order == n).gameObject;
                Func<string> sentence = () => Build.Texts(GameObject.Find("Sentence"));
                Engine.DragAndDrop(Owner("green"), gap(1));
                // "green" belongs to gap 2. The expected string holds only the three fixed pieces,
                // which shows the wrong drop left gap 1 empty.
                Assert.Equal("Sky is  |  and grass  | .", sentence());
                Engine.DragAndDrop(Owner("blue"), gap(1));
                Engine.DragAndDrop(Owner("green"), gap(2));
                Assert.Equal("Sky is  | blue |  and grass  | green | .", sentence());
                // Filling both gaps correctly should fire the game's "IsCorrect" animator trigger.
                Assert.True(GameControl.instance.gameCreate.GetComponent<Animator>().WasTriggered("IsCorrect"));
                // Sends ChangeQuestion directly instead of waiting for it, then steps one frame so
                // the new sentence is built.
                GameControl.instance.gameCreate.SendMessage("ChangeQuestion");
                Engine.Step();
                Assert.Equal("I am ", sentence());
                Engine.DragAndDrop(Owner("happy"), gap(1));
                AssertEnded(true);
                // The saved-game count is checked after each run, so one finished play must store
                // one game.
                Assert.Equal(run + 1, Server.LessonsServer.Data.Games.Count);
            }
        }

        /// <summary>
        /// Questions "apple" and "dog" need the articles "an" and "a". A wrong drop must leave the
        /// tick hidden and the answer piece still present. A right drop must merge the texts into
        /// "an apple" with the tick shown.
        /// </summary>
        [Fact]
        public void MatchByDragging()
        {
            StartGame("M2A1G3", g =>
            {
                Audio(g);
                var qs = C(g, "Questions").transform;
                var m = C(g, "Manager").AddComponent<M2A1G3_QuestionManager>();
                m.questionOrganizer = qs;
                m.answerOrganizer = C(g, "Answers").transform;
                m.transform.SetAsLastSibling();
                m.goDropper = C(m.questionOrganizer.gameObject, "Q");
                Build.Text(m.goDropper, "T");
                m.goDropper.AddComponent<M2A1G3_Dropper>().greenTick = C(m.goDropper, "Tick");
                // The tick starts hidden, so finding it active later shows the game turned it on.
                m.goDropper.transform.Find("Tick").gameObject.SetActive(false);
                m.goDragger = C(m.answerOrganizer.gameObject, "A");
                Build.Text(m.goDragger, "T");
                m.goDragger.AddComponent<M2A1G3_Dragger>().defaultParent = g.transform;
                foreach (var qa in new[] { "apple:an", "dog:a" })
                    m.questions.Add(new M2A1G3_QuestionClass { questionString = qa.Split(':')[0], thisAnswer = { new M2A1G3_AnswerClass { answerStr = qa.Split(':')[1] } } });
            });
            Engine.DragAndDrop(Owner("a"), Owner("apple"));
            Assert.False(Owner("apple").transform.Find("Tick").gameObject.activeSelf);
            Assert.NotNull(Owner("a"));
            Engine.DragAndDrop(Owner("an"), Owner("apple"));
            // After a correct drop, the label reads "an apple", so the piece is looked up by the
            // combined text.
            Assert.True(Owner("an apple").transform.Find("Tick").gameObject.activeSelf);
            Engine.DragAndDrop(Owner("a"), Owner("dog"));
            Assert.NotNull(Owner("a dog"));
            AssertEnded(true);
        }

        /// <summary>
        /// Two pictures each take a word. A wrong word stays in play with its label back at its
        /// local origin. A right word, after 0.5 s, shows on the picture and fires "Correct". When
        /// both are done, the finish animator gets "Success".
        /// </summary>
        [Fact]
        public void WordOntoPicture()
        {
            Sprite cat = Spr(), dog = Spr();
            StartGame("M2A7", g =>
            {
                Audio(g);
                g.AddComponent<Animator>();
                C(g, "GameCanvas");
                var m = g.AddComponent<M2A7_QuestionManager>();
                m.topOrganizer = C(g, "Top").transform;
                m.topOrganizer.position = new Vector3(0, 300);
                m.bottomOrganizer = C(g, "Bottom").transform;
                m.finishAnim = Build.Add<Animator>(g, "Finish");
                m.questionPrefab = Build.Prefab("T/M2A7/Q", q =>
                {
                    q.AddComponent<Animator>();
                    var d = q.AddComponent<M2A7_Dropper>();
                    d.thisImg = Build.Add<Image>(q, "Img");
                    d.thisTxt = Build.Text(q, "T");
                });
                m.answerPrefab = Build.Prefab("T/M2A7/A", a => { Build.Text(a, "T"); a.AddComponent<M2A7_Dragger>(); });
                m.questions.Add(new M2A7_QuestionClass { questionSprite = cat, answer = new M2A7_AnswerClass { answer = "cat" } });
                m.questions.Add(new M2A7_QuestionClass { questionSprite = dog, answer = new M2A7_AnswerClass { answer = "dog" } });
            });
            var finish = GameObject.Find("Game/Finish").GetComponent<Animator>();
            // Pictures are found by their sprite instance, because Spr returns a distinct sprite
            // on each call.
            Func<Sprite, M2A7_Dropper> pic = s => Object.FindObjectsOfType<M2A7_Dropper>().First(d => d.thisImg.sprite == s);
            Engine.DragAndDrop(Owner("dog"), pic(cat).gameObject);
            Assert.NotNull(Owner("dog"));
            Assert.Equal(Vector3.zero, Owner("dog").transform.Find("T").localPosition);
            Engine.DragAndDrop(Owner("cat"), pic(cat).gameObject);
            Engine.Run(0.5f);
            Assert.Equal("cat", pic(cat).thisTxt.text);
            Assert.True(pic(cat).GetComponent<Animator>().WasTriggered("Correct"));
            Engine.DragAndDrop(Owner("dog"), pic(dog).gameObject);
            Engine.Run(0.5f);
            Assert.Equal("dog", pic(dog).thisTxt.text);
            AssertEnded(true);
            Assert.True(finish.WasTriggered("Success"));
        }

        /// <summary>
        /// Four object pictures are offered for each character. spriteRight is the index of the
        /// correct object, so index 0 (o[0]) goes with Teacher and index 3 (o[3]) with Doctor.
        /// Lifting the right picture shows the character in ImgBase. StartAQuestion is sent by hand
        /// to move on, and after the last question the game ends.
        /// </summary>
        [Fact]
        public void PicturePick()
        {
            Sprite[] o = { Spr(), Spr(), Spr(), Spr() };
            Sprite teacher = Spr(), doctor = Spr();
            var game = StartGame("ProfGame", g =>
            {
                var c = g.AddComponent<ProfGame_GameController>();
                g.AddComponent<Animator>();
                Build.Text(g, "TxtNome");
                Build.Add<Image>(g, "ImgBase");
                c.objects.AddRange(o);
                c.spriteBase = Spr();
                c.questoes.Add(new ProfGame_GameController.Questao { spriteRight = 0, spriteCharacter = teacher, name = "Teacher", clip = Clip("t") });
                c.questoes.Add(new ProfGame_GameController.Questao { spriteRight = 3, spriteCharacter = doctor, name = "Doctor", clip = Clip("d") });
                for (int i = 0; i < 4; i++)
                {
                    var slot = C(g, "Slot" + i);
                    slot.transform.position = new Vector3(100 * i, 0, 0);
                    var img = Build.Add<Image>(slot, "Pic");
                    var p = img.gameObject.AddComponent<ProfGame_DragNDrop>();
                    // Wires drag to FollowMouse and end-drag to GoBackToPosition through
                    // EventTrigger entries, the same way an inspector setup would. Lift raises
                    // these events.
                    On(p, EventTriggerType.Drag, x => x.FollowMouse());
                    On(p, EventTriggerType.EndDrag, x => x.GoBackToPosition());
                    c.modelObjects.Add(img);
                }
            });
            Func<Sprite, GameObject> pic = s => Object.FindObjectsOfType<ProfGame_DragNDrop>().First(p => p.GetComponent<Image>().sprite == s).gameObject;
            Func<Sprite> shown = () => GameObject.Find("ImgBase").GetComponent<Image>().sprite;
            Assert.Equal("Teacher", GameObject.Find("TxtNome").GetComponent<Text>().text);
            Lift(pic(o[1]));
            // o[1] is wrong for Teacher, so the picture must return to its slot origin and ImgBase
            // must not show the character.
            Assert.Equal(Vector3.zero, pic(o[1]).transform.localPosition);
            Assert.NotSame(teacher, shown());
            Lift(pic(o[0]));
            Assert.Same(teacher, shown());
            Assert.True(game.GetComponent<Animator>().WasTriggered("right"));
            game.SendMessage("StartAQuestion");
            Assert.Equal("Doctor", GameObject.Find("TxtNome").GetComponent<Text>().text);
            Lift(pic(o[3]));
            Assert.Same(doctor, shown());
            game.SendMessage("StartAQuestion");
            AssertEnded(true);
        }

        /// <summary>
        /// A wrong answer dropped on a question fires "WrongAnswer" and leaves the answer text
        /// empty. Right answers fill it in and the game ends.
        /// </summary>
        [Fact]
        public void AnswersOntoQuestions()
        {
            Rqna(new[] { "France?", "Paris" }, new[] { "Japan?", "Tokyo" });
            // Owner returns the object that holds the Text, which is QuestionPart. Its parent is
            // the question prefab root, which carries the Animator and AnswerPart.
            var france = Owner("France?").transform.parent;
            Engine.DragAndDrop(Owner("Tokyo"), france.gameObject);
            Assert.True(france.GetComponent<Animator>().WasTriggered("WrongAnswer"));
            Assert.Equal("", france.Find("AnswerPart/T").GetComponent<Text>().text);
            Engine.DragAndDrop(Owner("Paris"), Owner("France?"));
            Engine.DragAndDrop(Owner("Tokyo"), Owner("Japan?"));
            Assert.Equal("Paris", france.Find("AnswerPart/T").GetComponent<Text>().text);
            AssertEnded(true);
        }

        [Fact]
        public void RqnaQuestionsOfTwoAndOneAnswers()
        {
            // Seeds Unity's random generator so the game's random choices come out the same on
            // every run.
            UnityEngine.Random.InitState(2);
            Rqna(new[] { "Animal?", "cat" }, new[] { "Colours?", "red", "blue" }, new[] { "Fruit?", "apple" });
            // Drops one right answer on each question. "Colours?" still lacks "blue", so the game
            // must not be finished yet.
            foreach (string a in new[] { "cat", "red", "apple" }) Engine.DragAndDrop(Owner(a), Owner(a == "cat" ? "Animal?" : a == "red" ? "Colours?" : "Fruit?"));
            Engine.Run(0.5f);
            Assert.False(GameControl.instance.finishedGame);
            Engine.DragAndDrop(Owner("blue"), Owner("Colours?"));
            var colours = Owner("Colours?").transform.parent;
            // The two-answer question lists the question and both spawned answers inside
            // QuestionPart and leaves AnswerPart empty. The one-answer question shows its answer
            // in AnswerPart.
            Assert.Equal("Colours? | red | blue", Build.Texts(colours.Find("QuestionPart").gameObject));
            Assert.Equal("", colours.Find("AnswerPart/T").GetComponent<Text>().text);
            Assert.Equal("cat", Owner("Animal?").transform.parent.Find("AnswerPart/T").GetComponent<Text>().text);
            AssertEnded(true);
        }

        /// <summary>
        /// Starts the RQNA game. In each array, the first string is the question and the remaining
        /// strings are its answers, for example { "Colours?", "red", "blue" }.
        /// </summary>
        void Rqna(params string[][] qs)
        {
            StartGame("RQNA", g =>
            {
                C(g, "GameCanvas");
                C(g, "AnswerPanel");
                C(g, "QuestionPanel");
                var m = g.AddComponent<RQNA_Manager>();
                m.answerPrefab = Build.Prefab("T/RQNA/A", a => { a.AddComponent<Animator>(); Build.Text(a, "T"); a.AddComponent<RQNA_Dragger>(); });
                m.questionPrefab = Build.Prefab("T/RQNA/Q", q =>
                {
                    q.AddComponent<Animator>();
                    Build.Text(C(q, "AnswerPart"), "T");
                    Build.Text(C(q, "QuestionPart"), "T");
                    // The dropper spawns text objects from this prefab for the answers it accepts.
                    q.AddComponent<RQNA_Dropper>().textToSpawn = Build.Prefab("T/RQNA/S", s => s.AddComponent<Text>());
                });
                foreach (var q in qs)
                    m.questions.Add(new RQNA_QuestionClass { questionStr = q[0], answer = q.Skip(1).Select(a => new RQNA_AnswerClass { answerStr = a }).ToList() });
            });
        }

        [Fact]
        public void FragmentsInOrder()
        {
            StartGame("Untangle", Untangle("I%like%cats"));
            var sentence = GameObject.Find("Sentence");
            Engine.DragAndDrop(Owner("like"), sentence);
            Assert.NotNull(Owner("like"));
            Assert.Equal(Vector3.zero, Owner("like").transform.Find("T").localPosition);
            foreach (string w in new[] { "I", "like", "cats" })
            {
                Assert.True(Engine.DragAndDrop(Owner(w), sentence));
                // Waits one second after each drop before the next fragment is dragged.
                Engine.Run(1f);
            }
            Assert.Equal(" I like cats", sentence.GetComponent<Text>().text);
            AssertEnded(true);
        }

        [Fact]
        public void LongLastFragmentStopsAtTheNextSentence()
        {
            StartGame("Untangle", Untangle("We%play football after school", "I%run"));
            var sentence = GameObject.Find("Sentence");
            foreach (string w in new[] { "We", "play football after school", "I", "run" })
            {
                Assert.True(Engine.DragAndDrop(Owner(w), sentence));
                Engine.Run(w == "play football after school" ? 2.5f : 1f);
            }
            Assert.Equal(" I run", sentence.GetComponent<Text>().text);
            AssertEnded(true);
        }

        /// <summary>
        /// Returns the builder so that both Untangle tests share one scene setup with different
        /// sentences.
        /// </summary>
        static Action<GameObject> Untangle(params string[] sentences)
        {
            return g =>
            {
                Audio(g);
                C(g, "GameCanvas");
                var m = g.AddComponent<UntangleManager>();
                m.anim = g.AddComponent<Animator>();
                // The "Sentence" Text object also carries UntangleDrop, so the sentence display is
                // itself the drop target.
                m.dropTrans = Build.Text(g, "Sentence").gameObject.AddComponent<UntangleDrop>();
                m.answerOrganizer = C(g, "Pieces").transform;
                m.answerOrganizer.position = new Vector3(0, -200);
                // The answer prefab's UntangleDrag points at its child text "T". Owner finds the
                // piece root through that label's parent.
                m.answerPrefab = Build.Prefab("T/Untangle/A", a => a.AddComponent<UntangleDrag>().thisTxt = Build.Text(a, "T"));
                foreach (string s in sentences) m.questions.Add(new UntangleQuestion { questionStr = s });
            };
        }

        /// <summary>
        /// Five subject cards start at x = 500, with card d at y = 100·d, and are dropped on days
        /// D0..D4. A second card dropped on a filled day goes back to the box. After all five are
        /// placed and 4 s have passed, the speech text is built and the FinishClass button can end
        /// the game.
        /// </summary>
        [Fact]
        public void Timetable()
        {
            string[] subjects = { "math", "art", "music", "english", "science" };
            StartGame("SchGame", g =>
            {
                var speach = C(g, "Speach");
                speach.AddComponent<Text>();
                // The FinishClass button's click calls SchGame_Speach.FinishGame.
                Build.Button(g, "FinishClass", speach.AddComponent<SchGame_Speach>().FinishGame);
                foreach (string part in new[] { "CharacterHead", "CharacterArm", "CharacterArmRight", "CharacterBody" }) Build.Add<Image>(g, part);
                var days = C(g, "OptionsDrop");
                days.AddComponent<CanvasGroup>();
                var box = C(C(g, "Options"), "Box");
                box.transform.parent.gameObject.AddComponent<CanvasGroup>();
                for (int d = 0; d < 5; d++)
                {
                    var day = C(days, "D" + d);
                    day.transform.position = new Vector3(0, 100 * d, 0);
                    day.AddComponent<SchGame_DropControl>().indexDay = d;
                    Build.Add<Image>(day, "NameDay");
                    Build.Add<Image>(day, "Outline");
                    C(day, "InLine");
                    var card = C(box, subjects[d]);
                    card.transform.position = new Vector3(500, 100 * d, 0);
                    card.AddComponent<Image>();
                    Build.Text(card, "T", subjects[d]);
                    var dc = card.AddComponent<SchGame_DragControl>();
                    dc.className = subjects[d];
                    // Begin-drag, drag and end-drag are routed to the card's StartDragging,
                    // FollowMouse and EndDragging handlers.
                    On(dc, EventTriggerType.BeginDrag, x => x.StartDragging());
                    On(dc, EventTriggerType.Drag, x => x.FollowMouse());
                    On(dc, EventTriggerType.EndDrag, x => x.EndDragging());
                }
            });
            Func<int, GameObject> day = d => GameObject.Find("Game/OptionsDrop/D" + d);
            Assert.True(Engine.DragAndDrop(Owner("math"), day(0)));
            Engine.DragAndDrop(Owner("art"), day(0));
            Engine.Run(1f);
            // "art" was built as card 1 at (500,100,0). After the rejected drop it must be back
            // under Box at exactly that position.
            Assert.Equal("Box", Owner("art").transform.parent.name);
            Assert.Equal(new Vector3(500, 100, 0), Owner("art").transform.position);
            for (int d = 1; d < 5; d++) Engine.DragAndDrop(Owner(subjects[d]), day(d));
            Engine.Run(1f);
            // A placed card snaps to its day's "InLine" marker.
            Assert.Equal(day(4).transform.Find("InLine").position, Owner("science").transform.position);
            // FinishClass is not findable yet because GameObject.Find skips inactive objects. The
            // button appears only after the speech finishes.
            Assert.False(GameObject.Find("FinishClass") != null);
            Engine.Run(4f);
            Assert.Equal("On Monday I have Math , on Tuesday I have Art . Wednesday is when I have Music , Thursday, English  and on Friday I have Science .",
                GameObject.Find("Speach").GetComponent<Text>().text);
            Assert.True(Engine.Click(GameObject.Find("FinishClass")));
            AssertEnded(true);
        }
    }

    /// <summary>Small prefab-building and playing helpers of these games.</summary>
    static class MatchKit
    {
        /// <summary>
        /// Shorthand for Build.Child.
        /// </summary>
        public static GameObject C(GameObject parent, string name) { return Build.Child(parent, name); }
        /// <summary>
        /// Each call makes a new 8×8 sprite with its pivot at zero. Tests compare these sprites by
        /// reference to tell pictures apart.
        /// </summary>
        public static Sprite Spr() { return Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero); }
        /// <summary>
        /// Makes a mono clip of 4410 samples at 44100 Hz, which is 0.1 s long. Its name is set so
        /// tests can assert which clip played.
        /// </summary>
        public static AudioClip Clip(string name) { var c = AudioClip.Create(name, 4410, 1, 44100, false); c.name = name; return c; }

        /// <summary>The object that holds the active Text showing this text.</summary>
        public static GameObject Owner(string text) { return Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.text == text)?.transform.parent.gameObject; }

        /// <summary>The shared right/wrong sounds some games play.</summary>
        public static void Audio(GameObject g)
        {
            // A10D1AudioSystem gets its right, wrong and custom ("pop") clips here.
            g.AddComponent<AudioSource>();
            var a = g.AddComponent<A10D1AudioSystem>();
            a.correct = Clip("right"); a.wrong = Clip("wrong"); a.custom = Clip("pop");
        }

        /// <summary>An inspector EventTrigger entry calling a method of the component.</summary>
        public static void On<T>(T c, EventTriggerType id, Action<T> call) where T : Component
        {
            var e = new EventTrigger.Entry { eventID = id };
            // The listener ignores the event data and calls the action on the captured component.
            // An existing EventTrigger is reused, so several entries can share one component.
            e.callback.AddListener(d => call(c));
            (c.GetComponent<EventTrigger>() ?? c.gameObject.AddComponent<EventTrigger>()).triggers.Add(e);
        }

        /// <summary>A world-space piece pressed, moved to the point and released there.</summary>
        public static void Press(GameObject piece, Vector3 to)
        {
            // Presses the mouse on the piece, then moves the held pointer to the target.
            Engine.MouseDown(piece);
            Input.SetMouse(to, 0, true);
            // Steps one frame so the game sees the moved, held mouse before the release at the
            // target.
            Engine.Step();
            Engine.MouseUp(piece, to);
        }

        /// <summary>A picture dragged 300 up from its place and released.</summary>
        public static void Lift(GameObject p)
        {
            // The release point is 300 units straight above the picture's current world position.
            Vector3 at = p.transform.position, up = at + new Vector3(0, 300, 0);
            Engine.BeginDrag(p, at);
            Engine.Drag(p, up);
            // Steps one frame between the drag and the end of the drag so the follow-mouse update
            // can run.
            Engine.Step();
            Engine.EndDrag(p, up);
        }
    }
}
