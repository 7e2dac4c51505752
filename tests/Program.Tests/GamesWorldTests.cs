/*
 * Tests each mini-game by building its scene in code through StartGame with a builder callback,
 * then driving it with the Engine's clicks, frame steps, timed runs and simulated input, and
 * asserting on scene objects looked up by name. Because every lookup goes through F and
 * GameObject.Find, the names given in the builders and the names asserted on must match exactly,
 * and inactive objects are not found. Larger scenes come from the static builders Globe, Runner,
 * Hangman, MazeLevel and Memory. W supplies short wrappers over Build, prefabs with unique paths,
 * a trigger sender and the blade setup with its swipe. Several assertions read static fields of
 * game classes, such as Fruit.score, ControllerSpwanStage.stage and Video_Controller.playingVideo,
 * rather than instance state.
 */
using System;
using System.Globalization;
using System.Linq;
using Host;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static Program.Tests.W;

namespace Program.Tests
{
    /// <summary>Mini-games of movement and worlds and the shared game pieces.</summary>
    public class GamesWorldTests : GameTest
    {
        [Fact]
        public void MakeSaladFourFruitsOntoTheTableThenServe()
        {
            // The fruit prefab carries FrutasMakeSalad with an empty sliced-fruit prefab, and its
            // gameFObject points back at the prefab root.
            var fruit = P(f => { var m = f.AddComponent<FrutasMakeSalad>(); m.SlicedFruit = P(s => { }); m.gameFObject = f; });
            StartGame("Salad", g =>
            {
                var c = g.AddComponent<ControllerButtonsMakeSalad>();
                c.end_Anim = A<Animator>(g, "End");
                A<Animator>(g, "Chops");
                A<BoxCollider2D>(g, "Mesa").tag = "Mesa";
                Blade(g);
                var serve = B(g, "Serve", c.EndGame).gameObject;
                // Each name is used twice: as a button name, and with "btn" in front as a public
                // field of ControllerButtonsMakeSalad that is set by reflection. GetField returns
                // null for a name with no such field, so the list must match the field names.
                foreach (var x in "banana water mamao kiwi orange apple lemon morang pera avancar voltar".Split(' '))
                {
                    var b = B(g, x);
                    typeof(ControllerButtonsMakeSalad).GetField("btn" + x).SetValue(c, b.gameObject);
                    // Among these names only "avancar" and "voltar" start with "av" or "vo". They
                    // become page buttons, and every other name becomes a fruit spawner that
                    // shares the fruit prefab and the serve button.
                    if (x.StartsWith("av") || x.StartsWith("vo")) { b.onClick.AddListener(x == "avancar" ? c.btnAvancar : c.btnVoltar); continue; }
                    var cr = b.gameObject.AddComponent<CreateFruitMakeSalad>();
                    (cr.fruitprefab, cr.buttonWin) = (fruit, serve);
                    b.onClick.AddListener(cr.ButtonAction);
                }
            });
            // GameObject.Find skips inactive objects, so a null result means the apple button
            // starts hidden on a page not yet shown.
            Assert.Null(F("apple"));
            // Before any fruit is placed, the Serve button is expected to refuse the click.
            Assert.False(Engine.Click(F("Serve")));
            // Four fruit buttons and one page turn, with a frame between clicks so each click
            // takes effect before the next.
            foreach (var x in new[] { "banana", "kiwi", "avancar", "apple", "pera" }) { Assert.True(Engine.Click(F(x))); Engine.Step(); }
            // After the page turn the first page's buttons, banana among them, are expected to be
            // hidden.
            Assert.Null(F("banana"));
            var blade = Swipe();
            var fruits = UnityEngine.Object.FindObjectsOfType<FrutasMakeSalad>();
            Assert.Equal(4, fruits.Length);
            // Each fruit is first told it touched the table's collider and then told the blade
            // left its trigger. Every fruit must then report exactly one cut.
            foreach (var f in fruits) { Hit(f.gameObject, F("Mesa").transform); Hit(f.gameObject, blade, "OnTriggerExit2D"); Assert.Equal(1, f.cortadas); }
            // The mouse is still held at the same place, so the blade has stopped moving; after
            // one frame its collider is expected to be off.
            Engine.Step();
            Assert.False(blade.GetComponent<CircleCollider2D>().enabled);
            Engine.Run(1.5f);
            // Over 1.5 seconds the chop animator must receive eight "Chop" triggers in total for
            // the four fruits.
            Assert.Equal(8, F("Chops").GetComponent<Animator>().triggers.Count(t => t == "Chop"));
            Assert.True(Engine.Click(F("Serve")));
            Assert.True(F("End").GetComponent<Animator>().WasTriggered("Endgame"));
            AssertEnded(true);
        }

        [Fact]
        public void FruitSlicingScoresTheNamedFoodThroughThreeStagesAndReplaysFromZero()
        {
            // One label per stage. ControllerSpwanStage.stage indexes this array in the loop
            // below, so the test expects it to stay between 0 and 2.
            var labels = new[] { "Text", "TextStage2", "TextStage3" };
            // The food prefab's Fruit and Rigidbody2D sit on a child named "banana", not on the
            // prefab root.
            var food = P(f => { var b = C(f, "banana"); b.AddComponent<Rigidbody2D>(); b.AddComponent<Fruit>().SlicedFruit = P(s => { }); });
            StartGame("Slice", g =>
            {
                var s = g.AddComponent<ControllerSpwanStage>();
                A<Text>(g, "TextChop").gameObject.AddComponent<Animator>();
                T(g, "score");
                var l = labels.Select(x => T(g, x).gameObject).ToArray();
                // Every stage label gets the same fruitnames list of "apple" and "carrot".
                foreach (var t in l) t.AddComponent<fruitnames>().listanomef.AddRange(new[] { "apple", "carrot" }.Select(y => new fruitnames.fruitmodel { name = y }));
                (s.txtstage, s.txtstage2, s.txtstage3, s.goStage, s.goStage2, s.goStage3) = (l[0], l[1], l[2], C(g, "S1"), C(g, "S2"), C(g, "S3"));
                var sp = g.AddComponent<FruitSpawn>();
                sp.spawnrandom = new[] { g.transform };
                // Three spawn entries share the one food prefab; "bread" is spawnable but is in no
                // label's list.
                foreach (var x in new[] { "apple", "carrot", "bread" }) sp.fruits.Add(new FruitSpawn.fruitprefab { nome = x, prefab = food });
                Blade(g);
            });
            var chop = F("TextChop").GetComponent<Text>();
            var blade = Swipe();
            // While wrong is false, the predicate below picks a fruit whose name differs from the
            // stage label, and that cut must leave the score unchanged. From then on it is true,
            // so the predicate picks the matching fruit and each cut must add exactly 1.
            bool wrong = false;
            Assert.True(Engine.RunUntil(() =>
            {
                // Setting the mouse to 4 minus the blade's x sends it from 4 to 0 and back on
                // alternate frames. This keeps it moving fast enough to stay cutting.
                Input.SetMouse(new Vector3(4 - blade.position.x, 0, 0), 0, true);
                string label = F(labels[ControllerSpwanStage.stage]).GetComponent<Text>().text;
                var f = UnityEngine.Object.FindObjectsOfType<Fruit>().FirstOrDefault(x => x.txtScore != null && (x.name == label) != !wrong);
                // Returning false keeps RunUntil stepping until a suitable fruit with a score
                // label is on screen.
                if (f == null) return false;
                int before = Fruit.score;
                Hit(f.gameObject, blade);
                Assert.Equal(before + (wrong ? 1 : 0), Fruit.score);
                wrong = true;
                // The run ends when the static score reaches 30, which must happen within
                // RunUntil's limit of 200.
                return Fruit.score == 30;
            }, 200));
            AssertEnded(true);
            Assert.Equal("CHOP FRUITS AND VEGETABLES", chop.text);
            // The replay button sits under GeneralScript, which the game's scene holds alongside
            // the built content.
            Assert.True(Engine.Click(F("GeneralScript/2/StartGame")));
            Engine.Run(3);
            // After replaying, the score label reads "0" and the game counts as running and
            // unfinished again.
            Assert.Equal("0", F("score").GetComponent<Text>().text);
            Assert.True(GameControl.instance.inGame && !GameControl.instance.finishedGame);
        }

        [Fact]
        public void GlobeVisitsACountryWatchesItsVideoAndEnds()
        {
            StartGame("Globe", g => Globe(g, "Brazil"));
            var end = F("End").GetComponent<Animator>();
            // A press at the origin, held for one frame, starts the drag before the pointer moves.
            Input.SetMouse(Vector3.zero, 0, true);
            Engine.Step();
            Input.SetMouse(new Vector3(60, 0, 0), 0, true);
            // Dragging 60 units right for 0.3 s leaves the pivot at 350 degrees. Unity reports
            // euler angles in 0 to 360, so a turn of minus 10 degrees reads as 350. The check is
            // to one decimal.
            Engine.Run(0.3f);
            Assert.Equal(350, F("Pivot").transform.eulerAngles.y, 1);
            // While dragging, the sphere is expected to be parented under the pivot.
            Assert.Equal("Pivot", F("Sphere").transform.parent.name);
            // The focus trigger is sent directly with the country point's Collider, standing in
            // for the physics contact.
            F("Focus").SendMessage("OnTriggerEnter", F("Brazil").GetComponent<Collider>());
            Assert.Equal("Brazil", F("NomePais").GetComponent<Text>().text);
            // The flag sprite is named by the lower-case resource that Globe registers for each
            // country.
            Assert.Equal("brazil", F("Bandeira").GetComponent<Image>().sprite.name);
            Assert.True(Engine.Click(F("Select")));
            Assert.True(Controller_Game_Globe.canMove);
            Engine.Run(2);
            // Two seconds after selecting, the sphere is back under the object named Game.
            Assert.Equal("Game", F("Sphere").transform.parent.name);
            Assert.True(F("CanvasGame").GetComponent<Animator>().GetBool("point"));
            Assert.True(Engine.Click(F("Select")));
            Engine.Run(2);
            // The camera has moved from the (0, 1, -10) set in Globe to x = -3.5.
            Assert.Equal(new Vector3(-3.5f, 1, -10), F("Main Camera").transform.position);
            Assert.Equal("Where are you from?", F("VisitarTxt").GetComponent<Text>().text);
            Assert.False(end.GetBool("show"));
            Assert.True(Engine.Click(F("Watch")));
            // Watching blocks on the static playingVideo flag, which must clear within 10 seconds.
            Assert.True(Engine.RunUntil(() => !Video_Controller.playingVideo, 10));
            Assert.Equal("Visit country again", F("VisitarTxt").GetComponent<Text>().text);
            // The visited point takes the FocusObject's material named "blue".
            Assert.Equal("blue", F("Brazil").GetComponent<MeshRenderer>().material.name);
            Assert.True(Engine.Click(F("BtnGoBack")));
            Engine.Run(3);
            // The end panel shows only after going back, with the static doneAll set. Globe adds
            // every country point to the end control's list.
            Assert.True(end.GetBool("show") && PointLookAt.doneAll);
            Assert.True(Engine.Click(F("Finish")));
            AssertEnded(true);
        }

        [Fact]
        public void GlobeTurnsToTheNewestPointAndTheCameraToTheLastChoice()
        {
            // Globe gives Brazil a rotation of 90 degrees and Chile 45, from 90 minus 45 per
            // index.
            StartGame("Globe", g => Globe(g, "Brazil", "Chile"));
            var focus = F("Focus");
            focus.SendMessage("OnTriggerEnter", F("Brazil").GetComponent<Collider>());
            focus.SendMessage("OnTriggerEnter", F("Chile").GetComponent<Collider>());
            // After entering Brazil, entering Chile, and leaving Brazil, only Chile is still in
            // focus.
            focus.SendMessage("OnTriggerExit", F("Brazil").GetComponent<Collider>());
            Engine.Run(1);
            // The sphere turns to Chile's 45 degrees, the newest point entered, compared to whole
            // degrees.
            Assert.Equal(45, F("Sphere").transform.eulerAngles.y, 0);
            Assert.True(F("CanvasGame").GetComponent<Animator>().GetBool("point"));
            Assert.True(Engine.Click(F("Select")));
            Engine.Run(2);
            Assert.True(Engine.Click(F("Watch")));
            Assert.True(Engine.RunUntil(() => !Video_Controller.playingVideo, 10));
            Assert.Equal("blue", F("Chile").GetComponent<MeshRenderer>().material.name);
            Assert.True(Engine.Click(F("BtnGoBack")));
            // One frame after going back, Select is pressed again to check that the camera returns
            // to the same place on a second choice.
            Engine.Step();
            Assert.True(Engine.Click(F("Select")));
            Engine.Run(2);
            Assert.Equal(new Vector3(-3.5f, 1, -10), F("Main Camera").transform.position);
            // The go-back button must be usable again after the second selection.
            Assert.True(F("BtnGoBack").GetComponent<Button>().interactable);
        }

        [Fact]
        public void PlaneSwingsAroundWhereItStarts()
        {
            // The plane starts at (2, 3, 0).
            StartGame("Plane", g => A<A20WTPlaneController>(g, "Plane").transform.position = new Vector3(2, 3, 0));
            for (int i = 0; i < 10; i++)
            {
                Engine.Run(0.5f);
                // Every half second for five seconds, the plane must stay within one unit of its
                // start, with 0.001 allowed for float error.
                Assert.True(Vector3.Distance(new Vector3(2, 3, 0), F("Plane").transform.position) <= 1.001f);
            }
        }

        [Fact]
        public void WordSearchHidesTheWordsInTheGrid()
        {
            StartGame("Words", g =>
            {
                var m = g.AddComponent<CrosswordManager>();
                var letters = C(g, "Letters");
                m.lettersOrganizer = letters.transform;
                // 21 by 21 letter cells, each a Text with a CrosswordLetter, in child order. The
                // lookup below indexes them row-major as r * 21 + c.
                for (int i = 0; i < 21 * 21; i++) A<Text>(letters, "L").gameObject.AddComponent<CrosswordLetter>();
                m.textsOrganizer = C(g, "List").transform;
                // The word list prefab holds a bare Text.
                m.textPrefab = P(t => t.AddComponent<Text>());
                m.phrases.AddRange(new[] { "CAT", "HOUSE" });
                B(g, "Done", g.AddComponent<FinishedAudio>().win);
            });
            Engine.Run(0.5f);
            var cells = F("Letters").GetComponentsInChildren<Text>();
            // A cell contributes its letter only if it is coloured red, which marks it as part of
            // a hidden word; any other cell reads as a space.
            Func<int, int, string> at = (r, c) => cells[r * 21 + c].color == Color.red ? cells[r * 21 + c].text : " ";
            // For each index r the sequence holds row r and then column r, so words placed across
            // or down can both be found.
            var lines = Enumerable.Range(0, 21).SelectMany(r => new[] { Enumerable.Range(0, 21).Select(c => at(r, c)), Enumerable.Range(0, 21).Select(c => at(c, r)) });
            // The "|" between lines stops a match from running from the end of one line into the
            // next.
            string grid = string.Join("|", lines.Select(x => string.Concat(x)));
            Assert.Contains("CAT", grid);
            Assert.Contains("HOUSE", grid);
            // CAT and HOUSE have 3 + 5 = 8 letters, so eight red cells means the two words share
            // no cell.
            Assert.Equal(8, cells.Count(c => c.color == Color.red));
            // Each listed word is prefixed with a bullet and a space.
            Assert.Equal(new[] { "• CAT", "• HOUSE" }, F("List").GetComponentsInChildren<Text>().Select(t => t.text));
            var cell = cells.First(c => c.color != Color.red);
            string before = string.Concat(cells.Select(c => c.text));
            // The drag goes over a cell outside any word.
            Assert.True(Engine.BeginDrag(cell.gameObject, Vector2.zero) && Engine.Drag(cell.gameObject, Vector2.one));
            Engine.EndDrag(cell.gameObject, Vector2.one);
            // The drag must not change any letter in the grid.
            Assert.Equal(before, string.Concat(cells.Select(c => c.text)));
            Assert.True(Engine.Click(F("Done")));
            AssertEnded(true);
        }

        [Fact]
        public void RunnerJumpsCollectsAnEggAndRunsUntilItsLivesAreGone()
        {
            StartGame("Runner", Runner);
            var pl = EasterRun_Player.instance;
            var man = EasterRun_Manager.instance;
            // GameStart is sent directly instead of through any start button.
            man.SendMessage("GameStart");
            Engine.Step();
            // After one frame the runner moves at exactly 15 units per second along x.
            Assert.Equal(15, pl.GetRB2D().velocity.x);
            Assert.True(Engine.Click(F("Jump")));
            Engine.Step();
            Assert.True(pl.GetComponent<Animator>().WasTriggered("Jump") && pl.GetRB2D().velocity.y > 0);
            // A second jump 0.45 s after the first must not trigger the animation again, so the
            // count stays at one.
            Engine.Run(0.45f);
            Assert.True(Engine.Click(F("Jump")));
            Engine.Step();
            Assert.Equal(1, pl.GetComponent<Animator>().triggers.Count(t => t == "Jump"));
            var chunk = F("Chunk0");
            // The chunk's egg is told the player's collider entered it, and the egg counter shows
            // 1 padded to five digits.
            Hit(chunk.transform.Find("Egg").gameObject, pl);
            Assert.Equal("00001", man.eggTxt.text);
            // When the Sleeper touches a chunk's ground, that chunk is moved to x = 40 and its egg
            // is made active again.
            Hit(F("Sleeper"), chunk.transform.Find("Ground"));
            Assert.Equal(40, chunk.transform.position.x);
            Assert.True(chunk.transform.Find("Egg").gameObject.activeSelf);
            // The lives start at 3, as the other runner test shows. Hits two to four lower them to
            // "02X", "01X" and "00X", and the fourth spike ends the game, so the loop breaks on -1
            // before updating the text.
            for (int lives = 2; lives >= -1; lives--)
            {
                Hit(F("Spike"), pl);
                if (lives < 0) break;
                man.SendMessage("UpdateTxt");
                // ToString("00") pads to two digits, so lives 2 gives "02X".
                Assert.Equal(lives.ToString("00") + "X", man.livesTxt.text);
                // After 2.2 s the runner must be able to move again before the next hit.
                Engine.Run(2.2f);
                Assert.True(pl.canGo);
            }
            AssertEnded(true);
        }

        [Fact]
        public void RunnerLosesALifeOnASpikeAndRespawns()
        {
            StartGame("Runner", Runner);
            var pl = EasterRun_Player.instance;
            var man = EasterRun_Manager.instance;
            var cam = F("Camera").transform;
            Vector3 start = pl.transform.position;
            man.SendMessage("GameStart");
            // Moving the player 12 units right before the frame lets the camera's follow offset be
            // measured.
            pl.transform.position += new Vector3(12, 0, 0);
            Engine.Step();
            // The camera follows at player x + 5.7, here 12 + 5.7 = 17.7, compared to whole units.
            Assert.Equal(17.7f, cam.position.x, 0);
            Hit(F("Spike"), pl);
            // The second hit arrives while the player is already dead and must not cost another
            // life, as the lives text below shows.
            Hit(F("Spike"), pl);
            Assert.True(man.GetComponent<Animator>().WasTriggered("Death") && !pl.canGo);
            man.SendMessage("UpdateTxt");
            Assert.Equal("02X", man.livesTxt.text);
            // oldTxt keeps the count from before the hit, so the change is from "03X" to "02X".
            Assert.Equal("03X", man.oldTxt.text);
            Engine.Run(1.1f);
            // By 1.1 s after the death the player is back at its start position and the camera at
            // 0 + 5.7, but still not allowed to move.
            Assert.Equal(start, pl.transform.position);
            Assert.Equal(5.7f, cam.position.x, 0);
            Assert.False(pl.canGo);
            Engine.Run(1);
            // One more second restores movement, and with lives left the game has not ended.
            Assert.True(pl.canGo && !GameControl.instance.ended);
        }

        [Fact]
        public void HangmanFillsTheWordsLetterByLetter()
        {
            StartGame("Hangman", Hangman);
            // Half a second lets the first question load its subtitle, image and letter tiles.
            Engine.Run(0.5f);
            Assert.Equal("A pet", F("SubtitleText").GetComponent<Text>().text);
            Assert.Equal("cat", F("ImgShow").GetComponent<Image>().sprite.name);
            // The first question's word "big cat" has six distinct letters, and the letter area
            // holds twelve tiles.
            Assert.Equal(12, F("Letters").transform.childCount);
            Pick('x');
            // A wrong pick comes first to show it does not block the right ones that follow.
            foreach (char ch in "bigcat") Pick(ch);
            // The answer slots spell the word without its space, in slot order.
            Assert.Equal("BIGCAT", string.Concat(F("Right").GetComponentsInChildren<GameHangManRight>().Select(r => r.transform.Find("txtLetter").GetComponent<Text>().text)));
            Assert.NotEqual("", F("TxtInfo").GetComponent<Text>().text);
            Assert.True(F("Canvas - HangMan").GetComponent<Animator>().WasTriggered("won"));
            Engine.Run(1.5f);
            // After the "won" trigger and 1.5 s, the second question's subtitle is shown.
            Assert.Equal("Big pet", F("SubtitleText").GetComponent<Text>().text);
            foreach (char ch in "dog") Pick(ch);
            AssertEnded(true);
        }

        [Fact]
        public void HangmanWrongLetterTurnsRedAndFillsNothing()
        {
            StartGame("Hangman", Hangman);
            Engine.Run(0.5f);
            var tile = Pick('x');
            // A wrong tile must lose its child text object.
            Assert.True(tile != null && tile.transform.childCount == 0);
            // A wrong tile's image takes this exact red tint.
            Assert.Equal(new Color(1, 0.22f, 0.28f, 1), tile.GetComponent<Image>().color);
            Assert.All(F("Right").GetComponentsInChildren<GameHangManRight>(), r => Assert.False(r.isRight));
            // A single wrong letter must not finish the game.
            Assert.False(GameControl.instance.finishedGame);
        }

        [Fact]
        public void MazeWrongAnswerRestartsTheLevelAndTheRightOnesEndIt()
        {
            StartGame("Maze", g =>
            {
                var mm = g.AddComponent<Maze_Manager>();
                g.AddComponent<Animator>();
                T(g, "TitleText");
                T(g, "FeedbackText");
                A<Joystick>(g, "Joystick");
                // The player sits in the scene and outlives level changes, while the enemies and
                // doors come with each level.
                var p = C(g, "Player");
                p.AddComponent<Rigidbody2D>();
                p.AddComponent<Animator>();
                p.AddComponent<BoxCollider2D>();
                p.AddComponent<Maze_Player>();
                // The scene's first level is built in place, and the manager also gets two prefab
                // levels of the same layout.
                MazeLevel(C(g, "Level"));
                mm.levels.AddRange(new[] { P(MazeLevel), P(MazeLevel) });
                mm.questions.AddRange(new[] { "Where is the cat?", "Where is the dog?" });
            });
            var mm = Maze_Manager.instance;
            var pl = F("Player").GetComponent<Maze_Player>();
            // Just over 5 seconds covers the opening presentation before the first question.
            Engine.Run(5.1f);
            Assert.Equal("Where is the cat?", F("TitleText").GetComponent<Text>().text);
            Assert.True(mm.GetComponent<Animator>().WasTriggered("ByePresentation"));
            var joy = F("Joystick").GetComponent<Joystick>();
            // Each attempt restarts the stage, holds the joystick toward a door until the player
            // is within 0.15 of it, releases it, waits one frame, and then sends the door the
            // player's trigger.
            Action<string, Vector2> walk = (door, direction) =>
            {
                mm.SendMessage("StartStage");
                joy.Direction = direction;
                Assert.True(Engine.RunUntil(() => Vector3.Distance(pl.transform.position, F(door).transform.position) < 0.15f, 2));
                joy.Direction = Vector2.zero;
                Engine.Step();
                Hit(F(door), pl);
            };
            // Both enemies are named Enemy, so F returns the first one Find meets.
            var enemy = F("Enemy").transform;
            Vector3 enemySpawn = enemy.position;
            // From the spawn at (-4, -4), the wrong door at (-4, -1) lies straight up and the
            // right one at (-1, -4) straight right.
            walk("Wrong", new Vector2(0, 1));
            // During the walk the enemy must have closed in on the player compared with its spawn
            // point.
            Assert.True(Vector3.Distance(enemy.position, pl.transform.position) < Vector3.Distance(enemySpawn, pl.transform.position));
            Assert.Equal("dog", F("Wrong").GetComponentInChildren<Text>().text);
            Assert.Equal("Try again", F("FeedbackText").GetComponent<Text>().text);
            Assert.False(pl.canMove);
            Engine.Run(3.1f);
            // After 3.1 s the player is back at the spawn, the enemy is back at its start, and
            // every enemy's path movement is off.
            Assert.Equal(F("Spawn").transform.position, pl.transform.position);
            Assert.Equal(enemySpawn, enemy.position);
            Assert.All(F("Level").GetComponentsInChildren<AIPath>(), e => Assert.False(e.canMove));
            walk("Right", new Vector2(1, 0));
            Assert.Equal("Correct! Next Question", F("FeedbackText").GetComponent<Text>().text);
            Assert.Equal("Where is the dog?", F("TitleText").GetComponent<Text>().text);
            // 5.2 s covers the next level's presentation before the second right answer.
            Engine.Run(5.2f);
            walk("Right", new Vector2(1, 0));
            AssertEnded(true);
        }

        [Fact]
        public void MemoryMatchesImagesToWords()
        {
            // The timer is 30 seconds, long enough to play the whole board.
            var game = StartGame("Memory", Memory(30));
            var m = game.GetComponent<MemoryManager>();
            // Play is allowed only once canPlay is set, which must happen within 15 seconds.
            Assert.True(Engine.RunUntil(() => m.canPlay, 15));
            F("Timer").SendMessage("StartTimer");
            // The image card is named from its resource followed by " Image " with a trailing
            // space, and its second Image holds the picture.
            Assert.Equal("apple", F("apple Image ").GetComponentsInChildren<Image>()[1].sprite.name);
            Assert.Equal("dog", F("dog").GetComponentInChildren<Text>().text);
            // Each pair is two clicks followed by a one-second run so the cards can flip back or
            // be matched.
            Action<string, string> pair = (x, y) => { Assert.True(Engine.Click(F(x)) && Engine.Click(F(y))); Engine.Run(1); };
            pair("apple Image ", "dog");
            // A picture and a word that differ make the picture card turn back.
            Assert.True(F("apple Image ").GetComponent<Animator>().WasTriggered("Unflip"));
            pair("apple Image ", "apple");
            // A matched word card stops taking clicks.
            Assert.False(F("apple").GetComponent<Button>().interactable);
            pair("dog Image ", "dog");
            AssertEnded(true);
            Assert.True(m.finishAnim.WasTriggered("Success"));
        }

        [Fact]
        public void MemoryTimerRunningOutLosesTheGame()
        {
            // A 3-second timer makes the loss quick.
            var game = StartGame("Memory", Memory(3));
            var m = game.GetComponent<MemoryManager>();
            Assert.True(Engine.RunUntil(() => m.canPlay, 15));
            F("Timer").SendMessage("StartTimer");
            Engine.Run(1.1f);
            // After 1.1 s the slider reads two thirds of its range, compared to three decimals.
            Assert.Equal(2 / 3f, F("Time").GetComponent<Slider>().value, 3);
            Engine.Run(3);
            // Running out of time triggers GameOver, stops play and ends the game as a loss.
            Assert.True(m.finishAnim.WasTriggered("GameOver") && !m.canPlay);
            AssertEnded(false);
        }

        [Fact]
        public void FoodBubblesPopTheNamedFood()
        {
            StartGame("Food", g =>
            {
                g.AddComponent<GamesResourcesFinder>();
                var c = A<la5ChooseFood_Control>(g, "Control");
                c.gameObject.AddComponent<Animator>();
                T(g, "lblFood");
                c.finishAnim = A<Animator>(g, "Finish");
                // Food ids index this list: 0 is bread, 1 is milk and 2 is egg.
                c.strsFood.AddRange(new[] { "bread", "milk", "egg" });
                // The questions are asked in order, first Milk (id 1) and then Egg (id 2).
                c.questions.Add(new la5ChooseFood_Control.Question { nameFood = "Milk", idFood = 1 });
                c.questions.Add(new la5ChooseFood_Control.Question { nameFood = "Egg", idFood = 2 });
                c.bubbleModel = P(b =>
                {
                    b.AddComponent<SpriteRenderer>();
                    A<SpriteRenderer>(b, "Food");
                    b.AddComponent<Rigidbody2D>();
                    b.AddComponent<Aula5ChooseFood_Bolha>().objExplode = P(e => e.AddComponent<ParticleSystem>());
                });
            });
            var ctl = F("Control").GetComponent<Animator>();
            // Finds the bubble showing food index i, or null once it has been popped or has not
            // spawned.
            Func<int, GameObject> bubble = i => UnityEngine.Object.FindObjectsOfType<Aula5ChooseFood_Bolha>().FirstOrDefault(b => b.thisIndex == i)?.gameObject;
            // Waiting for bubble 2 ensures all three foods are on screen.
            Assert.True(Engine.RunUntil(() => bubble(2) != null, 5));
            Assert.Equal("Milk", F("lblFood").GetComponent<Text>().text);
            Assert.Equal("milk", bubble(1).transform.Find("Food").GetComponent<SpriteRenderer>().sprite.name);
            Engine.MouseDown(bubble(0));
            // Pressing bread while Milk is asked triggers "wrong" on the control.
            Assert.True(ctl.WasTriggered("wrong"));
            Engine.MouseDown(bubble(1));
            Engine.Step();
            // The right bubble is gone one frame after it is pressed, and the next question
            // appears.
            Assert.Null(bubble(1));
            Assert.Equal("Egg", F("lblFood").GetComponent<Text>().text);
            Engine.MouseDown(bubble(2));
            Engine.MouseDown(bubble(0));
            Assert.True(F("Finish").GetComponent<Animator>().WasTriggered("Success"));
            AssertEnded(true);
        }

        [Fact]
        public void SharedPiecesIntroSubtitlesTypingMuteAndFinish()
        {
            // The subtitle resource holds two numbered cues, each with a start and end time in
            // h:m:s and a line of text: "Hello there" from 0.5 to 2 s and "Goodbye" from 2.5 to
            // 3.5 s.
            Resources.Register("subs", new TextAsset("\n1\n0:0:0.5/0:0:2\nHello there\n\n\n2\n0:0:2.5/0:0:3.5\nGoodbye\n") { name = "subs" });
            var culture = CultureInfo.CurrentCulture;
            // Setup runs under pt-BR, whose decimal separator is a comma, while the cue times
            // above use dots. The finally restores the caller's culture even if setup throws.
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
            try { StartGame("Listen", g =>
            {
                var s1 = A<STARTENDING>(g, "Intro");
                (s1.texto, s1.Fundo) = (T(g, "Title", "Listen!"), s1.gameObject.AddComponent<CanvasGroup>());
                var s2 = A<STARTENDING_>(g, "Intro2");
                (s2.texto, s2.Fundo) = (T(g, "Title2"), s2.gameObject.AddComponent<CanvasGroup>());
                var s3 = A<STARTENDING2>(g, "Intro3");
                (s3.texto, s3.Fundo) = (A<TMPro.TextMeshProUGUI>(g, "Title3"), s3.gameObject.AddComponent<CanvasGroup>());
                var music = A<AudioSource>(g, "Music");
                // The music clip is 9 seconds long: 44100 × 9 samples at 44100 Hz, mono.
                music.gameObject.AddComponent<SoundPlayer>().musics.Add(AudioClip.Create("song", 44100 * 9, 1, 44100, false));
                B(g, "Mute").gameObject.AddComponent<MuteButton>();
                B(g, "JPBMute").gameObject.AddComponent<JPB_MuteButton>();
                var sub = g.AddComponent<SubtitleSystem>();
                // The subtitle system's own file is empty but shares the name "subs" with the
                // resource registered above.
                sub.subtitleFile = new TextAsset("") { name = "subs" };
                sub.subManager = A<SubtitleManager>(g, "Subtitle");
                sub.subManager.gameObject.AddComponent<Text>();
                sub.aSource = A<AudioSource>(g, "Voice");
                // The voice clip is 4 seconds long, outlasting the last cue's 3.5 s end.
                sub.aSource.clip = AudioClip.Create("voice", 44100 * 4, 1, 44100, false);
                sub.button = B(g, "Finish", g.AddComponent<FinishedAudio>().win).gameObject;
                var tw = A<TypeWritterEffect>(g, "Typing");
                tw.txt = T(g, "Typed", "Repeat");
            }); }
            finally { CultureInfo.CurrentCulture = culture; }
            // Starting the game must report "StartedGame" to the host page.
            Assert.Contains("StartedGame", Engine.PageCalls());
            // The typed text starts empty even though it was built with "Repeat".
            Assert.Equal("", F("Typed").GetComponent<Text>().text);
            F("Typing").SendMessage("PlayWriting");
            // The Finish button cannot be clicked while the voice is still playing.
            Assert.False(Engine.Click(F("Finish")));
            var sub = F("Subtitle").GetComponent<Text>();
            Assert.True(Engine.RunUntil(() => sub.text == "Hello there", 2));
            Assert.True(Engine.RunUntil(() => sub.text == "Goodbye", 3));
            // By the end of the cues, the typewriter has written out its full text.
            Assert.Equal("Repeat", F("Typed").GetComponent<Text>().text);
            Assert.True(Engine.Click(F("Mute")));
            Assert.Equal(0, SoundPlayer.instance.thisAS.volume);
            // Muting silences the music and dims the button to half alpha.
            Assert.Equal(0.5f, F("Mute").GetComponent<Image>().color.a);
            Assert.True(Engine.Click(F("JPBMute")));
            // The second mute button brings the music back at half volume and its own button at
            // full alpha.
            Assert.Equal(0.5f, SoundPlayer.instance.thisAS.volume);
            Assert.Equal(1, F("JPBMute").GetComponent<Image>().color.a);
            // The Finish button is not found until the voice ends, and then the subtitle is
            // cleared.
            Assert.True(Engine.RunUntil(() => F("Finish") != null, 2));
            Assert.Equal("", sub.text);
            Engine.Run(4);
            // After 4 more seconds all three intro panels have faded out.
            foreach (var n in new[] { "Intro", "Intro2", "Intro3" }) Assert.True(F(n).GetComponent<CanvasGroup>().alpha <= 0);
            Assert.True(Engine.Click(F("Finish")));
            AssertEnded(true);
        }

        /// <summary>The globe with a point for each country (its flag and video named in lower case), each one the end button waits for.</summary>
        static void Globe(GameObject g, params string[] countries)
        {
            // The controller sits on the root, and the buttons call its methods directly.
            var ctl = g.AddComponent<Controller_Game_Globe>();
            A<Camera>(g, "Main Camera").transform.position = new Vector3(0, 1, -10);
            A<Animator>(g, "Canvas - Questions");
            A<Animator>(g, "CanvasGame");
            B(g, "BtnGoBack", ctl.GoBackToWorld);
            B(g, "Select", ctl.SelectCountry);
            B(g, "Watch", ctl.WatchVideo);
            A<Image>(g, "Bandeira");
            T(g, "NomePais");
            T(g, "VisitarTxt");
            var finder = g.AddComponent<GamesResourcesFinder>();
            var sphere = C(g, "Sphere");
            A<RotateGlobo>(g, "Pivot");
            // The focus object's "blue" material is what marks a visited country.
            A<FocusObject>(g, "Focus").blue = new Material { name = "blue" };
            A<Video_Controller>(g, "Video").gameObject.AddComponent<VideoPlayer>();
            var end = A<EndBtnControl>(g, "End");
            end.gameObject.AddComponent<Animator>();
            B(g, "Finish", end.gameObject.AddComponent<FinishedAudio>().win);
            for (int i = 0; i < countries.Length; i++)
            {
                // Each country's flag and movie use its lower-case name, which is also registered
                // as an image resource.
                string c = countries[i], low = c.ToLower();
                finder.archives.Add(new GamesResourcesFinder.ArchiveDownload { resource = low, isImg = true });
                var point = C(sphere, c);
                // Points are put on the "PointCountry" layer.
                point.layer = LayerMask.NameToLayer("PointCountry");
                point.AddComponent<Collider>();
                point.AddComponent<MeshRenderer>();
                var pt = point.AddComponent<PointLookAt>();
                (pt.nome, pt.bandeira, pt.movie, pt.thisRot) = (c, low, low, new Vector3(0, 90 - 45 * i, 0));
                end.points.Add(pt);
            }
        }

        /// <summary>
        /// Builds the runner scene: a tagged player with body, animator and collider, a following
        /// camera, a parallax sky, a manager with egg, lives and old-lives texts, a jump button, a
        /// Sleeper, and two chunks each holding a ground, an egg and a spike.
        /// </summary>
        static void Runner(GameObject g)
        {
            var p = C(g, "Player");
            p.tag = "Player";
            // The player starts at (0, 1.05, 0), with its "Pew" child 0.5 below it.
            p.transform.position = new Vector3(0, 1.05f, 0);
            p.AddComponent<Rigidbody2D>();
            p.AddComponent<Animator>();
            p.AddComponent<BoxCollider2D>();
            A<SpriteRenderer>(p, "Bunny");
            C(p, "Pew").transform.localPosition = new Vector3(0, -0.5f, 0);
            p.AddComponent<EasterRun_Player>();
            var cam = A<Camera>(g, "Camera");
            cam.gameObject.AddComponent<EasterRun_CameraFollow>();
            var sky = A<SpriteRenderer>(g, "Sky");
            // Sprite.Create with this overload uses 100 pixels per unit, so the sky is 10.24 ×
            // 5.12 units.
            sky.sprite = Spr(1024, 512);
            sky.gameObject.AddComponent<EasterRun_ParalaxBackground>();
            A<ParticleSystem>(g, "Particle System");
            var man = A<EasterRun_Manager>(g, "Manager");
            man.gameObject.AddComponent<Animator>();
            (man.eggTxt, man.livesTxt, man.oldTxt) = (T(g, "Eggs"), T(g, "Lives"), T(g, "Old"));
            A<Image>(g, "Jump").gameObject.AddComponent<EasterRun_JumpBtn>();
            A<EasterRun_TheSleeper>(g, "Sleeper");
            var cm = g.AddComponent<EasterRun_ChunkMaster>();
            for (int i = 0; i < 2; i++)
            {
                var chunk = A<EasterRun_Chunk>(g, "Chunk" + i).gameObject;
                var ground = A<SpriteRenderer>(chunk, "Ground");
                // At 100 pixels per unit each ground is 20 × 1 units.
                ground.sprite = Spr(2000, 100);
                ground.gameObject.AddComponent<BoxCollider2D>();
                // The ground uses both the "Ground" layer and the "Ground" tag.
                ground.gameObject.layer = LayerMask.NameToLayer("Ground");
                ground.tag = "Ground";
                var egg = A<EasterRun_Coin>(chunk, "Egg");
                egg.gameObject.AddComponent<Animator>();
                egg.gameObject.AddComponent<SpriteRenderer>();
                egg.eggs.Add(Spr(50, 60));
                A<EasterRun_Spike>(chunk, "Spike");
                cm.chunks.Add(chunk);
            }
        }

        /// <summary>
        /// Builds the hangman scene: camera, animated canvas, subtitle, info text and image, and a
        /// controller holding the answer-slot and letter-tile prefabs and two questions in order.
        /// </summary>
        static void Hangman(GameObject g)
        {
            A<Camera>(g, "CameraHangMan");
            A<Animator>(g, "Canvas - HangMan");
            T(g, "SubtitleText");
            T(g, "TxtInfo");
            A<Image>(g, "ImgShow");
            var c = C(g, "ControllerHangMan");
            c.AddComponent<GamesResourcesFinder>();
            var m = c.AddComponent<GameHangManModel>();
            (m.allignRight, m.allignQuest) = (C(g, "Right").transform, C(g, "Letters").transform);
            // An answer slot has a txtLetter text child.
            m.modelRight = P(r => { r.AddComponent<GameHangManRight>(); T(r, "txtLetter"); });
            m.modelLetter = P(l =>
            {
                var x = l.AddComponent<GameHangManLetter>();
                T(l, "txtLetter");
                l.AddComponent<Image>();
                // Clicking a letter tile calls its own ChooseLetter.
                l.AddComponent<Button>().onClick.AddListener(x.ChooseLetter);
            });
            // The first question is "big cat" with the Poucas setting for spare letters; the
            // second is "dog" with the default.
            m.questoes.Add(new GameHangManModel.Question { imgShow = "cat", wordCorrect = "big cat", subtitle = "A pet", letrasSobressalentes = GameHangManModel.Question.myEnum.Poucas });
            m.questoes.Add(new GameHangManModel.Question { imgShow = "dog", wordCorrect = "dog", subtitle = "Big pet" });
        }

        /// <summary>Clicks a tile showing the letter; for 'x', any tile whose letter is not in the answer (a wrong one).</summary>
        static GameObject Pick(char ch)
        {
            // Only tiles that still have their txtLetter child are candidates, so a tile that has
            // lost its text to a wrong pick is not chosen again.
            var tiles = F("Letters").GetComponentsInChildren<GameHangManLetter>().Where(t => t.transform.Find("txtLetter") != null);
            // The wrong-letter check is tied to the first question's letters.
            var tile = ch == 'x' ? tiles.First(t => !"BIGCAT".Contains(t.GetComponentInChildren<Text>().text)).gameObject
                : tiles.First(t => t.GetComponentInChildren<Text>().text == char.ToUpper(ch).ToString()).gameObject;
            Assert.True(Engine.Click(tile));
            Engine.Step();
            return tile;
        }

        /// <summary>
        /// Lays out one maze level: a spawn at (-4, -4), two enemies at (4, 4) with path movement
        /// off, a right door "cat" at (-1, -4) and a wrong door "dog" at (-4, -1), each door with a
        /// Label text.
        /// </summary>
        static void MazeLevel(GameObject l)
        {
            var lv = l.AddComponent<Maze_Level>();
            lv.zoeSpawn = C(l, "Spawn").transform;
            lv.zoeSpawn.position = new Vector3(-4, -4, 0);
            for (int i = 0; i < 2; i++)
            {
                var e = C(l, "Enemy");
                e.transform.position = new Vector3(4, 4, 0);
                e.AddComponent<AIPath>().canMove = false;
                e.AddComponent<AIDestinationSetter>();
                e.AddComponent<Maze_Enemy>();
                var a = A<Maze_Answer>(l, i == 0 ? "Right" : "Wrong");
                (a.thisAnswer, a.isCorrect) = (i == 0 ? "cat" : "dog", i == 0);
                a.transform.position = i == 0 ? new Vector3(-1, -4, 0) : new Vector3(-4, -1, 0);
                T(a.gameObject, "Label");
            }
        }

        /// <summary>
        /// Returns a builder, so each test picks the timer length. It sets up a board of two
        /// images, apple and dog, each answered by the word of the same name, with a card prefab of
        /// picture, label, button and animator.
        /// </summary>
        static Action<GameObject> Memory(int seconds)
        {
            return g =>
            {
                var f = g.AddComponent<GamesResourcesFinder>();
                var m = g.AddComponent<MemoryManager>();
                (m.memoryOrg, m.finishAnim) = (C(g, "Board").transform, A<Animator>(g, "Finish"));
                m.memoryPrefab = P(b =>
                {
                    b.AddComponent<Image>();
                    b.AddComponent<Button>();
                    b.AddComponent<Animator>();
                    b.AddComponent<MemoryButtonBehaviour>();
                    A<Image>(b, "Pic");
                    T(b, "Label");
                });
                foreach (var x in new[] { "apple", "dog" })
                {
                    f.archives.Add(new GamesResourcesFinder.ArchiveDownload { resource = x, isImg = true });
                    m.memories.Add(new MemoryManager.MemoryClass { imgCaller = x, answer = x });
                }
                var t = A<TimerBehaviour>(g, "Timer");
                (t.timeSlide, t.defaultTimer) = (A<Slider>(g, "Time"), seconds);
            };
        }
    }

    /// <summary>Small builders for the games' prefabs, and the host's part (a blade swipe, a trigger).</summary>
    static class W
    {
        /// <summary>
        /// Shared across every test in the process, so each prefab path "Parts/n" is unique.
        /// </summary>
        static int prefabs;
        /// <summary>
        /// Finds only active objects. A name with "/" is read as a path, as in
        /// "GeneralScript/2/StartGame".
        /// </summary>
        public static GameObject F(string n) { return GameObject.Find(n); }
        public static GameObject C(GameObject p, string n) { return Build.Child(p, n); }
        public static T A<T>(GameObject p, string n) where T : Component { return Build.Add<T>(p, n); }
        public static Text T(GameObject p, string n, string text = "") { return Build.Text(p, n, text); }
        public static Button B(GameObject p, string n, UnityEngine.Events.UnityAction a = null) { return Build.Button(p, n, a); }
        public static GameObject P(Action<GameObject> build) { return Build.Prefab("Parts/" + prefabs++, build); }
        /// <summary>
        /// The sprite's size in world units is its pixel size divided by 100, with its pivot at the
        /// centre.
        /// </summary>
        public static Sprite Spr(int w, int h) { return Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), Vector2.one / 2); }

        /// <summary>The physics engine's message to target about the other object's (enabled) 2D collider.</summary>
        public static void Hit(GameObject target, Component other, string message = "OnTriggerEnter2D")
        {
            // other must carry a Collider2D. If the collider is disabled, the test fails at the
            // check below instead of the message being delivered.
            var c = other.GetComponent<Collider2D>();
            Assert.True(c.enabled);
            target.SendMessage(message, c);
        }

        /// <summary>MouseMakeSalad's blade, with the game's camera.</summary>
        public static void Blade(GameObject g)
        {
            A<Camera>(g, "Cam");
            var b = C(g, "Blade");
            b.tag = "Blade";
            b.AddComponent<Rigidbody2D>();
            b.AddComponent<CircleCollider2D>();
            var m = b.AddComponent<MouseMakeSalad>();
            (m.minspeedcut, m.linePrefab) = (0.05f, P(l => { }));
        }

        /// <summary>Presses and swipes fast, holding: the blade cuts until it stops moving.</summary>
        public static Transform Swipe()
        {
            Input.SetMouse(Vector3.zero, 0, true);
            Engine.Step();
            // Pressing without moving leaves the blade's collider off.
            Assert.False(F("Blade").GetComponent<CircleCollider2D>().enabled);
            Input.SetMouse(new Vector3(4, 0, 0), 0, true);
            Engine.Step();
            // The test expects the blade to follow to the same coordinates as the mouse position
            // it was given.
            Assert.Equal(new Vector3(4, 0, 0), F("Blade").transform.position);
            return F("Blade").transform;
        }
    }
}
