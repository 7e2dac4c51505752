/*
 * Plays each drag mini-game from its first step. Every builder method (A11G6, A13D and the others)
 * receives the game root from StartGame and lays out the managers, slots and pieces it needs. The
 * UI games are then driven with Engine.DragAndDrop or Engine.Drop, and the world games with
 * Release, which presses on a piece, moves the mouse for one frame and lets go. DragKit supplies
 * the shared builders: Pair places every world piece at the origin with its outline at Spot, so
 * the snap tests can offset from one fixed point. Lookups go through Go, which treats an inactive
 * object like a missing one, so a null result in an assertion means hidden or destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.DragKit;

namespace Program.Tests
{
    /// <summary>The mini-games played by dragging, each from its game step.</summary>
    public class GamesDragTests : GameTest
    {
        [Fact]
        public void A11G6LabelsGoOntoThePicture()
        {
            // StartGame returns the root, and all lookups here are relative to it.
            var g = StartGame("A11G6", A11G6);
            var a = Kids(g, "Answers");
            var pic = Go(g, "Picture");
            Assert.Equal("What is it?", Label(Go(g, "Title")));
            // Answer 1 ("a cat") is wrong. The drop is accepted, but it fires the "Wrong" trigger,
            // keeps the label and puts the text back at local zero.
            Assert.True(Engine.DragAndDrop(a[1], pic));
            Assert.True(g.GetComponent<Animator>().WasTriggered("Wrong"));
            Assert.Equal("a cat", Label(a[1]));
            Assert.Equal(Vector3.zero, a[1].GetComponentInChildren<Text>().transform.localPosition);
            Engine.DragAndDrop(a[0], pic);
            // The right answer's label becomes "Correct!". After 3.5 seconds the second question
            // has relabelled the same pieces.
            Assert.Equal("Correct!", Label(a[0]));
            Engine.Run(3.5f);
            Assert.Equal("Who is she?", Label(Go(g, "Title")));
            Assert.Equal("a girl", Label(a[0]));
            // The second question's answers were reversed in setup, so piece 0 is "a girl" (wrong)
            // and piece 1 is "a boy" (right). Dropping piece 1 ends the game.
            Assert.True(Engine.DragAndDrop(a[0], pic));
            Engine.DragAndDrop(a[1], pic);
            AssertEnded(true);
        }

        [Fact]
        public void A13DWordsGoIntoTheirSlots()
        {
            var g = StartGame("A13D", A13D);
            GameObject[] w = Kids(g, "Words"), s = Kids(g, "Slots");
            Assert.Equal(new[] { "name", "Ana" }, w.Select(Label));
            Engine.DragAndDrop(w[1], s[0]);
            // "Ana" belongs to position 1. Dropped on slot 0, it fires "Wrong" and leaves the slot
            // empty.
            Assert.True(g.GetComponent<Animator>().WasTriggered("Wrong"));
            Assert.Equal("", Label(s[0]));
            Engine.DragAndDrop(w[0], s[0]);
            Engine.DragAndDrop(w[1], s[1]);
            Assert.Equal(new[] { "name", "Ana" }, s.Select(Label));
            // Once a word is placed, the slot takes its text and the word's own label is cleared.
            Assert.Equal("", Label(w[1]));
            Engine.Run(2.5f);
            // The children are read again after 2.5 seconds. The second question must have left
            // exactly one word and one slot.
            w = Kids(g, "Words"); s = Kids(g, "Slots");
            Assert.Equal("ten", Label(w.Single()));
            Engine.DragAndDrop(w[0], s.Single());
            AssertEnded(true);
        }

        [Fact]
        public void A3FTNamesGoOntoTheFamilyTree()
        {
            var g = StartGame("A3FT", A3FT);
            var drops = g.GetComponentsInChildren<A3FT_Dropper>();
            var drags = g.GetComponentsInChildren<A3FT_Dragger>();
            // A dragger and its dropper are paired by their equal index.
            Func<A3FT_Dropper, A3FT_Dragger> of = d => drags.Single(x => x.index == d.index);
            Engine.DragAndDrop(of(drops[0]).gameObject, drops[1].gameObject);
            // A wrong drop leaves the dragger's toMove still parented to the dragger.
            Assert.Equal(of(drops[0]).transform, of(drops[0]).toMove.parent);
            foreach (var d in drops)
            {
                Engine.DragAndDrop(of(d).gameObject, d.gameObject);
                // Each right drop writes the answer ("my mother" and so on) onto the dropper and
                // deactivates the dragger.
                Assert.Equal(d.thisQuestion.thisAnswer.answer, Label(d.gameObject));
                Assert.False(of(d).gameObject.activeSelf);
            }
            AssertEnded(true);
        }

        [Fact]
        public void A3LALabelsThePictures()
        {
            var g = StartGame("A3LA", A3LA);
            var a = Kids(g, "Canvas/AnswerContainer");
            var pic = Go(g, "Canvas/QuestionContainer/Picture");
            Assert.Equal("dog", pic.GetComponent<A3LA_QuestionDropper>().questionName);
            Engine.DragAndDrop(a[1], pic);
            // The wrong answer "cat" does not fire "Correct" and keeps its label. The right one
            // fires it, and after 1.5 seconds the question becomes "ball" with the answers
            // relabelled car and ball.
            Assert.False(g.GetComponent<Animator>().WasTriggered("Correct"));
            Assert.Equal("cat", Label(a[1]));
            Engine.DragAndDrop(a[0], pic);
            Assert.True(g.GetComponent<Animator>().WasTriggered("Correct"));
            Engine.Run(1.5f);
            Assert.Equal("ball", pic.GetComponent<A3LA_QuestionDropper>().questionName);
            Assert.Equal(new[] { "car", "ball" }, a.Select(Label));
            Engine.DragAndDrop(a[1], pic);
            AssertEnded(true);
        }

        [Fact]
        public void A9GWordsFillTheGaps()
        {
            var g = StartGame("A9G", A9G);
            var s = Kids(g, "CanvasA9/Sentence");
            Func<string, GameObject> word = t => Kids(g, "CanvasA9/Words").Single(w => Label(w) == t);
            // The sentence is four Text children W0 to W3 holding the words of "I _ a _", so the
            // blanks are at children 1 and 3.
            Assert.Equal("I _ a _", string.Join(" ", s.Select(Label)));
            Engine.DragAndDrop(word("dog"), s[1]);
            // "dog" is not a right answer. Dropped on a blank, it plays the audio and leaves "_"
            // in place.
            Assert.True(g.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("_", Label(s[1]));
            var am = word("am");
            Engine.DragAndDrop(am, s[1]);
            // indexToSet counts blanks rather than words: "am" (default 0) fills child 1 and "cat"
            // (1) fills child 3.
            Engine.DragAndDrop(word("cat"), s[3]);
            Assert.Equal("I am a cat", string.Join(" ", s.Select(Label)));
            Assert.Equal("", Label(am));
            AssertEnded(true);
        }

        [Fact]
        public void CountriesPiecesGoOntoTheMap()
        {
            var g = StartGame("Countries", Countries);
            // The true argument also returns the inactive groups. Setup ordered them Brazil,
            // Japan, Chile, Peru, and that is the order in which they become active.
            var p = g.GetComponentsInChildren<MoveSystem>(true);
            // A release far from the outline sends the piece back to its start at the origin.
            Release(p[0].gameObject, new Vector3(4, 5));
            Assert.Equal(Vector3.zero, p[0].transform.position);
            int placed = 0;
            foreach (var m in p)
            {
                // Each piece is released at Spot twice. The score rises by one per piece, and the
                // "Say" text names that country.
                Release(m.gameObject, Spot);
                Release(m.gameObject, Spot);
                Assert.Equal(++placed, Go(g, "Check").GetComponent<CheckWIn>().currentPoints);
                Assert.Equal("I am from " + m.pais, Label(Go(g, "Say")));
                // 4.5 seconds pass before the next country is expected to be active.
                Engine.Run(4.5f);
            }
            AssertEnded(true);
        }

        [Fact]
        public void FlagsGoOntoTheirCountries()
        {
            var g = StartGame("Flags", Flags);
            // The first flag goes back when released off its outline, snaps to Spot when released
            // on it, and does not finish the game with that second release.
            Release(Go(g, "Flags/F0/Piece"), new Vector3(10, -5));
            Assert.Equal(Vector3.zero, Go(g, "Flags/F0/Piece").transform.position);
            Release(Go(g, "Flags/F0/Piece"), Spot);
            Assert.Equal(Spot, Go(g, "Flags/F0/Piece").transform.position);
            Release(Go(g, "Flags/F0/Piece"), Spot);
            Assert.False(GameControl.instance.finishedGame);
            Engine.Run(2.5f);
            // After 2.5 seconds the first flag's piece is gone, and the second flag ends the game.
            Assert.Null(Go(g, "Flags/F0/Piece"));
            Release(Go(g, "Flags/F1/Piece"), Spot);
            AssertEnded(true);
        }

        [Fact]
        public void SoundsPiecesGoOntoTheirPictures()
        {
            var g = StartGame("Sounds", Sounds);
            // "Listen" calls ExitTutorial. The Check source, which does not play on awake, must
            // then be playing.
            Assert.True(Engine.Click(Go(g, "Listen")));
            Assert.True(Go(g, "Check").GetComponent<AudioSource>().isPlaying);
            Release(Go(g, "S1/Piece"), new Vector3(-3, 0));
            Assert.Equal(Vector3.zero, Go(g, "S1/Piece").transform.position);
            foreach (var s in new[] { "S1", "S2", "S3" })
            {
                // Setup hides none of the S groups, so finding exactly one active group before
                // each release means the game shows them one at a time.
                Assert.Equal(1, g.transform.Cast<Transform>().Count(t => t.name.StartsWith("S") && t.gameObject.activeSelf));
                Release(Go(g, s + "/Piece"), Spot);
                Engine.Step();
            }
            AssertEnded(true);
        }

        [Fact]
        public void SchoolSuppliesGoIntoTheBags()
        {
            var g = StartGame("Supplies", Supplies);
            // The test waits, with a limit of 10, for Stage2 to be hidden. The pieces should then
            // carry the downloaded "pencil" sprite.
            Assert.True(Engine.RunUntil(() => Go(g, "Stage2") == null, 10));
            Assert.Equal("pencil", Go(g, "Stage1/Item0/Piece").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Engine.Click(Go(g, "Tutorial/Next")));
            // Clicking the tutorial's Next must add a second "DoAnime" trigger to the tutorial
            // animator.
            Assert.Equal(2, Go(g, "Tutorial").GetComponent<Animator>().triggers.Count(t => t == "DoAnime"));
            var first = Go(g, "Stage1/Item0/Piece");
            // A release far off keeps the first piece active and unplaced.
            Release(first, new Vector3(6, 5));
            Assert.True(first.activeSelf);
            foreach (var (stage, text) in new[] { ("Stage1", "MATCH THE SCHOOL"), ("Stage2", "My school Supplies") })
            {
                // Releasing every piece of a stage (7 in Stage1, 9 in Stage2) and stepping one
                // frame must change the stage caption.
                foreach (var p in Go(g, stage).GetComponentsInChildren<MoveSystemMaterials>()) Release(p.gameObject, Spot);
                Engine.Step();
                Assert.StartsWith(text, Label(Go(g, "TxtStage")));
            }
            Assert.True(Go(g, "Bag1") != null && Go(g, "Bag2") != null);
            Assert.Null(Go(g, "Win"));
            var slot = Go(g, "Stage3/Bag");
            // On Stage3 the Book is dropped on the ItemSlotMaterials "Bag" and the Ruler on the
            // ItemSlot "Desk". Each item must take its slot's local position.
            Engine.Drop(slot, Go(g, "Stage3/Book"), Spot);
            Engine.Drop(Go(g, "Stage3/Desk"), Go(g, "Stage3/Ruler"), Spot);
            Assert.Equal(slot.transform.localPosition, Go(g, "Stage3/Book").transform.localPosition);
            Assert.Equal(Go(g, "Stage3/Desk").transform.localPosition, Go(g, "Stage3/Ruler").transform.localPosition);
            // Placing Stage3's single piece shows the "Win" button, and clicking it ends the game.
            Release(Go(g, "Stage3/Item0/Piece"), Spot);
            Engine.Step();
            Assert.True(Engine.Click(Go(g, "Win")));
            AssertEnded(true);
        }

        /// <summary>A piece dropped on another piece's slot is refused: the slot stays as it was and the piece can still go home.</summary>
        [Theory]
        [InlineData("A13D")]
        [InlineData("A3FT")]
        [InlineData("A9G")]
        public void DropOnTheWrongSlotIsRefused(string tag)
        {
            // Only the games listed in Games can run here. Each case picks a piece, its right
            // target and another piece's target.
            var g = StartGame(tag, Games[tag]);
            GameObject piece, right, wrong;
            if (tag == "A13D") { piece = Kids(g, "Words")[0]; right = Kids(g, "Slots")[0]; wrong = Kids(g, "Slots")[1]; }
            else if (tag == "A9G") { piece = Kids(g, "CanvasA9/Words").Single(w => Label(w) == "am"); right = Kids(g, "CanvasA9/Sentence")[1]; wrong = Kids(g, "CanvasA9/Sentence")[3]; }
            else
            {
                var drops = g.GetComponentsInChildren<A3FT_Dropper>();
                right = drops[0].gameObject; wrong = drops[1].gameObject;
                piece = g.GetComponentsInChildren<A3FT_Dragger>().Single(d => d.index == drops[0].index).gameObject;
            }
            string text = Label(piece), was = Label(wrong);
            Engine.DragAndDrop(piece, wrong);
            // The five seconds let any delayed reaction to the wrong drop happen before the
            // checks. The slot and the piece must keep their texts, and the label must return
            // under the piece.
            Engine.Run(5f);
            Assert.Equal(was, Label(wrong));
            Assert.Equal(text, Label(piece));
            Assert.Equal(piece.transform, piece.GetComponentInChildren<Text>().transform.parent);
            Assert.False(GameControl.instance.ended);
            Assert.True(Engine.DragAndDrop(piece, right));
            Assert.Equal(text, Label(right));
        }

        /// <summary>A world piece snaps only when released within 3 units of its outline on both axes; else it goes back.</summary>
        [Theory]
        [InlineData("Countries")]
        [InlineData("Flags")]
        [InlineData("Sounds")]
        [InlineData("Supplies")]
        public void PieceReleasedFarFromItsOutlineGoesBack(string tag)
        {
            var g = StartGame(tag, Games[tag]);
            // One second passes before the first "Piece" transform in the hierarchy is taken.
            Engine.Run(1f);
            var piece = g.GetComponentsInChildren<Transform>().First(t => t.name == "Piece");
            var start = piece.position;
            // 3.5 units on either axis, or far off, sends the piece back to its start.
            foreach (var off in new[] { new Vector3(3.5f, 0), new Vector3(0, -3.5f), new Vector3(20, 20) })
            {
                Release(piece.gameObject, Spot + off);
                Assert.Equal(start, piece.position);
            }
            // An offset of (2.5, -2.5) is inside the limit on both axes, so the piece snaps
            // exactly onto Spot.
            Release(piece.gameObject, Spot + new Vector3(2.5f, -2.5f));
            Assert.Equal(Spot, piece.position);
        }

        /// <summary>
        /// Games maps the theory tags to their builders. A11G6 and A3LA have no entry and are only
        /// played by their own Facts.
        /// </summary>
        static readonly Dictionary<string, Action<GameObject>> Games = new Dictionary<string, Action<GameObject>>
        {
            ["A13D"] = A13D, ["A3FT"] = A3FT, ["A9G"] = A9G,
            ["Countries"] = Countries, ["Flags"] = Flags, ["Sounds"] = Sounds, ["Supplies"] = Supplies,
        };

        static void A11G6(GameObject g)
        {
            Sounding<A10D1AudioSystem>(g);
            var m = g.AddComponent<A11G6QuestionManager>();
            m.questionD = Build.Add<Image>(g, "Picture").gameObject.AddComponent<A11G6Droper>();
            m.questionText = Build.Text(g, "Title");
            m.answerOrganizer = Pieces<A11G6Dragger>(g, "Answers", 2);
            // The answers are placed away from the picture. Their images do not take raycasts,
            // which leaves the drop target to the picture.
            m.answerOrganizer.position = new Vector3(0, -200);
            foreach (var i in m.answerOrganizer.GetComponentsInChildren<Image>(true)) i.raycastTarget = false;
            // q puts the right answer first. Reversing the second question moves "a boy" to index
            // 1.
            Func<string, string, string, A11G6QuestionClass> q = (t, right, other) => new A11G6QuestionClass { questionTitle = t, answers = {
                new A11G6AnswerClass { answerText = right, isCorrect = true }, new A11G6AnswerClass { answerText = other } } };
            m.questions.Add(q("What is it?", "a dog", "a cat"));
            var q2 = q("Who is she?", "a boy", "a girl");
            q2.answers.Reverse();
            m.questions.Add(q2);
        }

        static void A13D(GameObject g)
        {
            Sounding<A10D1AudioSystem>(g);
            var m = g.AddComponent<A13DQuestionManager>();
            // The slot and word prefabs are the templates from which the manager builds each
            // question's slots and words.
            m.questionPrefab = Build.Prefab("Games/A13D/Slot", s => { s.AddComponent<Text>(); s.AddComponent<A13DDropper>(); });
            m.answerPrefab = Build.Prefab("Games/A13D/Word", w => { w.AddComponent<Image>(); Build.Text(w, "Text"); w.AddComponent<A13DDragger>(); });
            m.questionsOrganizer = Build.Child(g, "Slots").transform;
            m.answersOrganizer = Build.Child(g, "Words").transform;
            Build.Child(g, "Game Canvas");
            m.questions.Add(new A13DQuestionClass { questionStr = "My _ is _", answers = {
                new A13DAnswerClass { answerStr = "name", position = 0 }, new A13DAnswerClass { answerStr = "Ana", position = 1 } } });
            m.questions.Add(new A13DQuestionClass { questionStr = "I am _", answers = { new A13DAnswerClass { answerStr = "ten" } } });
        }

        static void A3FT(GameObject g)
        {
            var canvas = Build.Child(g, "A3FTCanvas");
            canvas.AddComponent<Animator>();
            // Three draggers are built with no index set here. The test pairs each with a dropper
            // through its index.
            Pieces<A3FT_Dragger>(canvas, "AnswerPanel", 3);
            var tree = Build.Child(canvas, "FamilyTree");
            foreach (var who in new[] { "mother", "father", "sister" })
            {
                var d = Build.Add<Image>(tree, who).gameObject.AddComponent<A3FT_Dropper>();
                // Each of the three droppers expects "my " plus its name as its answer.
                d.thisQuestion = new A3FT_Question { questionName = who, thisAnswer = new A3FT_Answer { answer = "my " + who } };
            }
            Build.Child(g, "QuestionManager").AddComponent<A3FT_QuestionManager>();
        }

        static void A3LA(GameObject g)
        {
            var m = Build.Child(g, "QuestionManager");
            m.AddComponent<AudioSource>();
            var qm = m.AddComponent<A3LA_QuestionManager>();
            qm.anim = g.AddComponent<Animator>();
            var canvas = Build.Child(g, "Canvas");
            Build.Add<Image>(Build.Child(canvas, "QuestionContainer"), "Picture").gameObject.AddComponent<A3LA_QuestionDropper>();
            Pieces<A3LA_AnswerDragger>(canvas, "AnswerContainer", 2);
            qm.questions.Add(new A3LA_Question { name = "dog", answers = new List<A3LA_Answer> { new A3LA_Answer { answer = "dog", isCorrect = true }, new A3LA_Answer { answer = "cat" } } });
            qm.questions.Add(new A3LA_Question { name = "ball", answers = new List<A3LA_Answer> { new A3LA_Answer { answer = "car" }, new A3LA_Answer { answer = "ball", isCorrect = true } } });
        }

        static void A9G(GameObject g)
        {
            g.AddComponent<AudioSource>();
            var a = g.AddComponent<A9GAudioSystem>();
            // The same "ding" clip serves as both the right and the wrong sound.
            a.wrong = a.correct = Resources.Load<AudioClip>("ding");
            g.AddComponent<Animator>();
            var m = g.AddComponent<A9GQuestionManager>();
            var canvas = Build.Child(g, "CanvasA9");
            m.questionOrganizer = Build.Child(canvas, "Sentence").transform;
            // Four Texts with A9GDrop make up the sentence. The manager is expected to fill them
            // from "I _ a _".
            for (int i = 0; i < 4; i++) Build.Text(m.questionOrganizer.gameObject, "W" + i).gameObject.AddComponent<A9GDrop>();
            // Three answer pieces match the three answers, two of them right.
            m.answerOrganizer = Pieces<A9GDrag>(canvas, "Words", 3);
            m.questions.Add(new A9GQuestionClass { question = "I _ a _", answers = {
                new A9GAnswerClass { answer = "am", isCorrect = true }, new A9GAnswerClass { answer = "cat", isCorrect = true, indexToSet = 1 },
                new A9GAnswerClass { answer = "dog" } } });
        }

        static void Countries(GameObject g)
        {
            Cam(g);
            Build.Child(g, "Check").AddComponent<CheckWIn>();
            var say = Build.Text(g, "Say");
            var end = Build.Child(g, "End");
            end.SetActive(false);
            // The groups are chained backwards. Each country's nextCountry is the group built
            // before it, so Brazil leads to Japan, then Chile, then Peru, then the hidden "End".
            var next = end;
            foreach (var c in new[] { "Peru", "Chile", "Japan", "Brazil" })
            {
                var m = Pair<MoveSystem>(g, c, out var group);
                m.gameObject.AddComponent<AudioSource>();
                m.nextCountry = next; m.texto = say; m.pais = c;
                // SetAsFirstSibling puts each new group first, so the sibling order is Brazil,
                // Japan, Chile, Peru. Only Brazil starts active.
                group.transform.SetAsFirstSibling();
                if (c != "Brazil") group.SetActive(false);
                next = group;
            }
        }

        static void Flags(GameObject g)
        {
            Cam(g);
            Build.Child(g, "YouWinPanel").AddComponent<Animator>();
            var flags = Build.Child(g, "Flags");
            Build.Child(g, "Check").AddComponent<CheckWInWorld>().flagsContainer = flags;
            // F1 is built first so that F0 can point at it. F1 is then moved last and hidden until
            // F0 is placed, and it leads to "End".
            var f1 = Pair<MoveSystemW>(flags, "F1", out var g1);
            Pair<MoveSystemW>(flags, "F0", out _).nextCountry = g1;
            f1.nextCountry = Build.Child(g, "End");
            g1.transform.SetAsLastSibling();
            g1.SetActive(false);
        }

        static void Sounds(GameObject g)
        {
            Cam(g);
            var c = Build.Child(g, "Check");
            var check = c.AddComponent<CheckGameAudio>();
            // Check plays its own "cow" clip, and only when asked, because playOnAwake is off.
            check.audio = c.AddComponent<AudioSource>();
            check.audio.playOnAwake = false;
            check.audio.clip = Resources.Load<AudioClip>("cow");
            Build.Button(g, "Listen", check.ExitTutorial);
            // The three groups are handed to the checker as stage1 to stage3 through out
            // arguments.
            Pair<MoveSystemGameAudio>(g, "S1", out check.stage1);
            Pair<MoveSystemGameAudio>(g, "S2", out check.stage2);
            Pair<MoveSystemGameAudio>(g, "S3", out check.stage3);
        }

        static void Supplies(GameObject g)
        {
            Cam(g);
            // The root downloads "pencil" as an image, and every piece asks for that resource.
            g.AddComponent<GamesResourcesFinder>().archives.Add(new GamesResourcesFinder.ArchiveDownload { resource = "pencil", isImg = true });
            var c = Build.Child(g, "Controller").AddComponent<CheckWinMaterials>();
            Build.Text(g, "TxtStage");
            var t = Build.Child(g, "Tutorial");
            var tm = t.AddComponent<TutorialMaterials>();
            tm.ani_mate = t.AddComponent<Animator>();
            Build.Button(t, "Next", tm.Action_Button);
            c.bag1 = Build.Child(g, "Bag1");
            c.bag2 = Build.Child(g, "Bag2");
            // The Win button calls the tutorial's FinalButton and is given to the controller as
            // buttonWin.
            c.buttonWin = Build.Button(g, "Win", tm.FinalButton).gameObject;
            c.stage1 = Build.Child(g, "Stage1");
            c.stage2 = Build.Child(g, "Stage2");
            c.stage3 = Build.Child(g, "Stage3");
            // The stages get 7, 9 and 1 pieces. Each piece has a SpriteRenderer for the downloaded
            // sprite and a BoxCollider2D so it can be pressed.
            foreach (var (stage, n) in new[] { (c.stage1, 7), (c.stage2, 9), (c.stage3, 1) })
                for (int i = 0; i < n; i++)
                {
                    var p = Pair<MoveSystemMaterials>(stage, "Item" + i, out _);
                    p.namesresources = "pencil";
                    p.gameObject.AddComponent<SpriteRenderer>();
                    p.gameObject.AddComponent<BoxCollider2D>();
                }
            Slot<ItemSlotMaterials>(c.stage3, "Bag", "Book");
            Slot<ItemSlot>(c.stage3, "Desk", "Ruler");
        }
    }

    /// <summary>Prefab-building and dragging helpers for the drag games.</summary>
    static class DragKit
    {
        /// <summary>Where every world piece's outline lies (its group sits at the origin, the piece at 0,0).</summary>
        public static readonly Vector3 Spot = new Vector3(10, 5);

        /// <summary>
        /// transform.Find reads a path relative to g. A missing object and one that is inactive
        /// anywhere up its hierarchy both return null.
        /// </summary>
        public static GameObject Go(GameObject g, string path) { var t = g.transform.Find(path); return t == null || !t.gameObject.activeInHierarchy ? null : t.gameObject; }
        /// <summary>
        /// Only direct children are returned, in sibling order, inactive ones included.
        /// </summary>
        public static GameObject[] Kids(GameObject g, string path) { return g.transform.Find(path).Cast<Transform>().Select(t => t.gameObject).ToArray(); }
        /// <summary>
        /// The result is null when the object has no Text under it.
        /// </summary>
        public static string Label(GameObject go) { return go.GetComponentInChildren<Text>()?.text; }

        /// <summary>The mouse pressed on a world piece, moved to a point for a frame, and released there.</summary>
        public static void Release(GameObject piece, Vector3 at)
        {
            // The press must be accepted by the piece. The mouse then sits at the target for one
            // stepped frame before the release there.
            Assert.True(Engine.MouseDown(piece));
            Input.SetMouse(at, 0, true);
            Engine.Step();
            Engine.MouseUp(piece, at);
        }

        /// <summary>N UI pieces (an Image, a T and a child Text each) under a new organizer.</summary>
        public static Transform Pieces<T>(GameObject parent, string name, int n) where T : Component
        {
            var o = Build.Child(parent, name);
            for (int i = 0; i < n; i++)
            {
                // The children are named P0 to Pn-1. Each has an Image, a child "Text" label and a
                // T.
                var p = Build.Child(o, "P" + i);
                p.AddComponent<Image>();
                Build.Text(p, "Text");
                p.AddComponent<T>();
            }
            return o.transform;
        }

        public static void Sounding<T>(GameObject g) where T : Component
        {
            g.AddComponent<Animator>();
            g.AddComponent<AudioSource>();
            // T is added last, after the Animator and the AudioSource are already on the object.
            g.AddComponent<T>();
        }

        /// <summary>The game's own main camera (GameControl hides the class's).</summary>
        public static void Cam(GameObject g) { Build.Add<Camera>(g, "Camera").tag = "MainCamera"; }

        /// <summary>A group with a world "Piece" at 0,0 carrying T, and its "Outline" at Spot.</summary>
        public static T Pair<T>(GameObject parent, string name, out GameObject group) where T : Component
        {
            group = Build.Child(parent, name);
            var outline = Build.Child(group, "Outline");
            outline.transform.localPosition = Spot;
            var m = Build.Child(group, "Piece").AddComponent<T>();
            // Reflection fills a public field named correctForm. GetField returns null when T has
            // no such field, so SetValue then throws.
            typeof(T).GetField("correctForm").SetValue(m, outline);
            return m;
        }

        /// <summary>A UI slot of type T (its RectTransform set as the inspector would) and an item beside it.</summary>
        public static void Slot<T>(GameObject parent, string name, string item) where T : Component
        {
            var s = Build.Add<Image>(parent, name).gameObject;
            // The slot sits at local (-4, 2). Its own transform goes into the non-public instance
            // field _transform, which T must declare.
            s.transform.localPosition = new Vector3(-4, 2);
            typeof(T).GetField("_transform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(s.AddComponent<T>(), s.transform);
            // The item is a plain Image with the given name, placed under the same parent as the
            // slot.
            Build.Add<Image>(parent, item);
        }
    }
}
