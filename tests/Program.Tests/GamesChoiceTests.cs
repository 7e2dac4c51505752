/*
 * Plays each choice-based mini-game from start to finish. Every test calls StartGame with a scene
 * name and a setup callback, and the callback adds the game's controller to the root g, fills its
 * public fields and builds the named buttons, texts and animators. The test then drives the game
 * with clicks and simulated time through Engine, checks sprites, colours and texts, and calls
 * AssertEnded last. ChoiceKit holds the shared builders: Options and Quiz wire answer buttons to a
 * controller method through On, and Pick turns the casino wheels one click at a time. Objects are
 * found again by name or by "Game/" paths, so the names given in setup must match those the
 * assertions use.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// StartGame and AssertEnded come from GameTest. Each Fact builds its own game. Casino is a
    /// shared setup that two tests use, and one of them starts it twice.
    /// </summary>
    public class GamesChoiceTests : GameTest
    {
        [Fact]
        public void ChooseAltShowsDownloadedPicturesAndEndsAfterTheLastRightAnswer()
        {
            StartGame("Aula3", g =>
            {
                // The callback gives the game its own camera tagged MainCamera next to the
                // controller.
                Build.Add<Camera>(g, "Camera").gameObject.tag = "MainCamera";
                var f = g.AddComponent<GamesResourcesFinder>();
                // Both archives are images named cat and dog, and the assertions below expect
                // exactly these names as sprite names.
                foreach (var r in new[] { "cat", "dog" }) f.archives.Add(new GamesResourcesFinder.ArchiveDownload { resource = r, isImg = true });
                var c = g.AddComponent<Aula3_ChooseAlt_Control>();
                // The test later expects erro (red) on a wrong button and padrao (white) after the
                // next question appears.
                c.gameResources = true; c.resourcesFinder = f; c.padrao = Color.white; c.acerto = Color.green; c.erro = Color.red;
                // rightOne is a zero-based index into ops. In the first question "cat" is at index
                // 1, which is the second button, "BtnOption 2", as the check on its label shows.
                c.questions = new List<Aula3_ChooseAlt_Control.Question> {
                    new Aula3_ChooseAlt_Control.Question { enunciadoCaller = "cat", ops = new List<string> { "dog", "cat", "cow", "pig" }, rightOne = 1 },
                    new Aula3_ChooseAlt_Control.Question { enunciadoCaller = "dog", ops = new List<string> { "cat", "cow", "dog", "pig" }, rightOne = 2 } };
                // "ImgShowing Full" is built but expected to be missing or inactive once the game
                // runs, because GameObject.Find returns null for inactive objects.
                Build.Add<Image>(g, "ImgShowing"); Build.Add<Image>(g, "ImgShowing Full");
                // Options builds four buttons, and each calls AnswerQuestion with its own index
                // from 0 to 3.
                ChoiceKit.Options(g, c, (x, i) => x.AnswerQuestion(i));
                // A separate DownloadImage on "Back" asks for the "dog" resource and is expected
                // to end up with that sprite.
                var d = Build.Add<Image>(g, "Back").gameObject.AddComponent<DownloadImage>();
                d.renderer = false; d.namesresources = "dog";
            });
            // The sprites are not set at start, so the test steps the engine until both pictures
            // are present, with a limit of 10.
            Assert.True(Engine.RunUntil(() => ChoiceKit.Img("ImgShowing").sprite != null && ChoiceKit.Img("Back").sprite != null, 10));
            Assert.Equal("cat", ChoiceKit.Img("ImgShowing").sprite.name);
            Assert.Equal("dog", ChoiceKit.Img("Back").sprite.name);
            Assert.Null(GameObject.Find("ImgShowing Full"));
            Assert.Equal("cat", ChoiceKit.Txt("BtnOption 2"));
            // "BtnOption 3" is index 2 ("cow"), which is wrong for the first question, so that
            // button must turn red.
            ChoiceKit.Click("Game/BtnOption 3");
            Assert.Equal(Color.red, ChoiceKit.Img("BtnOption 3").color);
            // Index 1 is right. After 2.5 seconds the second question shows the dog picture, and
            // the red button is back to white.
            ChoiceKit.Click("Game/BtnOption 2");
            Engine.Run(2.5f);
            Assert.Equal("dog", ChoiceKit.Img("ImgShowing").sprite.name);
            Assert.Equal(Color.white, ChoiceKit.Img("BtnOption 3").color);
            // The second question has rightOne 2, which is "BtnOption 3". This right answer is the
            // last one, so the game ends.
            ChoiceKit.Click("Game/BtnOption 3");
            AssertEnded(true);
        }

        [Fact]
        public void RestaurantChatAddsOnlyTheRightReplyAndEndsAfterTheWaitersLastLine()
        {
            // The speech bubbles are prefabs built before the game starts. One is for the waiter's
            // lines and one for the player's, and both carry an Aula5_RestaurantSpeach and a child
            // Text.
            var other = ChoiceKit.Speech("Chat/Other");
            var me = ChoiceKit.Speech("Chat/Me");
            StartGame("Aula5", g =>
            {
                var c = g.AddComponent<Aula5_RestaurantChat_Controller>();
                c.othertalks = other; c.playertalks = me; c.padrao = Color.white; c.erro = Color.red;
                c.questions = new List<Aula5_RestaurantChat_Controller.Question> {
                    new Aula5_RestaurantChat_Controller.Question { textoOther = "What would you like?", ops = new List<string> { "Goodbye", "Yes", "A pizza, please.", "Blue" }, rightOne = 2 },
                    new Aula5_RestaurantChat_Controller.Question { textoOther = "Here you are.", ops = new List<string> { "", "", "", "" } } };
                // "AllignerFalas" is the container where the bubbles are expected to appear in
                // order.
                Build.Child(g, "AllignerFalas");
                ChoiceKit.Options(g, c, (x, i) => x.AnswerQuestion(i));
            });
            Engine.Run(1f);
            // "BtnOption" is index 0 ("Goodbye"), which is wrong. It must turn red and add no
            // bubble.
            ChoiceKit.Click("Game/BtnOption");
            Assert.Equal(Color.red, ChoiceKit.Img("BtnOption").color);
            // Index 2 ("A pizza, please.") is right. Three seconds later the container holds the
            // question, that reply and the closing line, and the wrong reply is absent.
            ChoiceKit.Click("Game/BtnOption 3");
            Engine.Run(3f);
            Assert.Equal("What would you like? | A pizza, please. | Here you are.", Build.Texts(GameObject.Find("AllignerFalas")));
            // After the last line the answer buttons are expected to be gone or hidden.
            Assert.Null(GameObject.Find("BtnOption"));
            AssertEnded(true);
        }

        [Fact]
        public void RestaurantOrderPricesTheChoiceAndEndsAfterTheOrderIsHeard()
        {
            StartGame("Order", g =>
            {
                var c = g.AddComponent<ControllerMenu>();
                c.food = Build.Text(g, "Food"); c.drink = Build.Text(g, "Drink"); c.price = Build.Text(g, "Price");
                // Two order clips are given, and the Play button is wired to ButtonAudio.
                c.audioSource = g.AddComponent<AudioSource>(); c.audioClips = new[] { ChoiceKit.Clip(), ChoiceKit.Clip() };
                c.playAudio = Build.Button(g, "Play", c.ButtonAudio).gameObject;
                // One food and two drinks are created. Only "DOUBLE X" has isfood set, and each
                // button reports its own name through ButtonAction.
                foreach (var item in new[] { "DOUBLE X", "Cola", "Coffee" })
                {
                    var m = Build.Button(g, item).gameObject.AddComponent<ButtonsMENU>();
                    m.isfood = item == "DOUBLE X"; m.foodDrink = item;
                    m.GetComponent<Button>().onClick.AddListener(m.ButtonAction);
                }
            });
            ChoiceKit.Click("Game/DOUBLE X");
            Engine.Step();
            // With only the food chosen, Play must not take a click. Engine.Click returns false
            // here.
            Assert.False(Engine.Click(GameObject.Find("Game/Play")));
            ChoiceKit.Click("Game/Cola");
            // Choosing Coffee after Cola replaces the drink, so the shown drink and the "$16"
            // price refer to DOUBLE X with Coffee.
            ChoiceKit.Click("Game/Coffee");
            Engine.Step();
            Assert.Equal("Coffee", ChoiceKit.Txt("Drink"));
            Assert.Equal("$16", ChoiceKit.Txt("Price"));
            ChoiceKit.Click("Game/Play");
            Engine.Run(1f);
            // One second after Play the game has not ended yet. AssertEnded then checks that it
            // does end.
            Assert.False(GameControl.instance.ended);
            AssertEnded(true);
        }

        [Fact]
        public void BalloonsEndOnceEveryBalloonWasHeard()
        {
            StartGame("Balloons", g =>
            {
                var c = g.AddComponent<Check>();
                // Clips a, b and c are given in that order. After Replay and 1.6 seconds, the test
                // expects the clip on the root's source to be the second one, "b".
                c.audioSource = g.AddComponent<AudioSource>(); c.audioClips = new[] { ChoiceKit.Clip("a"), ChoiceKit.Clip("b"), ChoiceKit.Clip("c") };
                Build.Add<Animator>(g, "YouWinPanel");
                Build.Button(g, "Replay", c.ButtonAction);
                for (int i = 1; i <= 2; i++)
                {
                    var b = Build.Button(g, "Balloon" + i);
                    var bc = b.gameObject.AddComponent<Buttons_Controller>();
                    b.gameObject.AddComponent<AudioSource>();
                    bc.anim = b.gameObject.AddComponent<Animator>(); bc.audioClips = new[] { ChoiceKit.Clip() };
                    b.onClick.AddListener(bc.buttonAction);
                    // Each balloon gets a child "Picture" button, which is wired to soundLiberate
                    // and stored as obj_go.
                    bc.obj_go = Build.Button(b.gameObject, "Picture", bc.soundLiberate).gameObject;
                }
            });
            Engine.Run(1.5f);
            ChoiceKit.Click("Game/Replay");
            Engine.Run(1.6f);
            Assert.Equal("b", GameObject.Find("Game").GetComponent<AudioSource>().clip.name);
            ChoiceKit.Click("Game/Balloon1");
            ChoiceKit.Click("Game/Balloon2");
            // After both balloons are clicked, only Balloon1's picture is shown. Balloon2's
            // picture stays hidden until later.
            Assert.Null(GameObject.Find("Game/Balloon2/Picture"));
            ChoiceKit.Click("Game/Balloon1/Picture");
            // Clicking the picture must fire Balloon1's "Anim_ok" trigger. Six seconds later the
            // picture is gone, and the game is still running because Balloon2 has not been heard
            // yet.
            Assert.True(GameObject.Find("Game/Balloon1").GetComponent<Animator>().WasTriggered("Anim_ok"));
            Engine.Run(6f);
            Assert.Null(GameObject.Find("Game/Balloon1/Picture"));
            Assert.False(GameControl.instance.ended);
            ChoiceKit.Click("Game/Balloon2");
            ChoiceKit.Click("Game/Balloon2/Picture");
            AssertEnded(true);
        }

        [Fact]
        public void CasinoAdvancesOnEachRightPairAndEndsAtOneHundred()
        {
            Casino();
            // The stage advances only on a right number and word pair. The pairs 4/Four, 7/Seven,
            // 9/Nine, 13/Thirteen, 25/Twenty-Five, 60/Sixty and 100/One hundred take the game from
            // stage 1 to the end. The 7/Nine pick is wrong and leaves the stage at 2.
            ChoiceKit.Pick("4", "Four");
            ChoiceKit.Pick("7", "Nine");
            // stage is read through the type name, so it is static on ControllerCasino.
            Assert.Equal(2, ControllerCasino.stage);
            // This right pair is checked with two lever presses, and the stage still rises by only
            // one, to 3.
            ChoiceKit.Pick("7", "Seven", 2);
            Assert.Equal(3, ControllerCasino.stage);
            Assert.Null(GameObject.Find("Game/Stage2"));
            ChoiceKit.Pick("9", "Nine");
            ChoiceKit.Pick("13", "Thirteen");
            ChoiceKit.Pick("25", "Twenty-Five");
            ChoiceKit.Pick("60", "Sixty");
            // After 60 the seventh stage object is shown and the sixth is hidden. The last pair,
            // 100, ends the game.
            Assert.NotNull(GameObject.Find("Game/Stage7"));
            Assert.Null(GameObject.Find("Game/Stage6"));
            ChoiceKit.Pick("100", "One hundred");
            AssertEnded(true);
        }

        [Fact]
        public void CasinoKeepsTheStageOnAWrongPair()
        {
            Casino();
            ChoiceKit.Pick("7", "Seven");
            ChoiceKit.Pick("4", "Nine");
            Assert.Equal(1, ControllerCasino.stage);
            // A wrong pair plays the clip named "wrong" on the CheckButton's source. After two
            // checks the lever animator has two triggers.
            Assert.Equal("wrong", GameObject.Find("Game/CheckButton").GetComponent<AudioSource>().clip.name);
            Assert.Equal(2, GameObject.Find("alavanca").GetComponent<Animator>().triggers.Count);
            Assert.Null(GameObject.Find("Game/Stage2"));
            ChoiceKit.Pick("4", "Four");
            Assert.Equal("right", GameObject.Find("Game/CheckButton").GetComponent<AudioSource>().clip.name);
            Assert.NotNull(GameObject.Find("Game/Stage2"));
            Assert.False(GameControl.instance.ended);
            // A second start in the same test follows a game that reached stage 2, and the wheels
            // are expected to show "13" and "Seven".
            Casino();
            Assert.Equal("13", ChoiceKit.Txt("Number"));
            Assert.Equal("Seven", ChoiceKit.Txt("Extense"));
        }

        [Fact]
        public void ShadowsRevealEachObjectInTurnAndEndAfterTheFifth()
        {
            StartGame("Shadows", g =>
            {
                var c = g.AddComponent<ControllerShadows>();
                var s = new Image[5];
                // Five shadow buttons are built, all black and all wired to the controller's
                // buttonAction. The same objects fill both the image and the go fields.
                for (int i = 0; i < 5; i++) { s[i] = Build.Button(g, "Shadow" + (i + 1), c.buttonAction).image; s[i].color = Color.black; }
                c.image1 = s[0]; c.image2 = s[1]; c.image3 = s[2]; c.image4 = s[3]; c.image5 = s[4];
                c.go1 = s[0].gameObject; c.go2 = s[1].gameObject; c.go3 = s[2].gameObject; c.go4 = s[3].gameObject; c.go5 = s[4].gameObject;
            });
            Engine.Run(0.6f);
            // After 0.6 seconds only the first shadow takes a click, so the second one is refused.
            Assert.False(Engine.Click(GameObject.Find("Game/Shadow2")));
            for (int i = 1; i <= 5; i++)
            {
                // The first click must reveal the shadow's colour. A second click one second
                // later, followed by 1.1 seconds, must hide that shadow and show the next. The
                // fifth one ends the game.
                ChoiceKit.Click("Game/Shadow" + i);
                Assert.NotEqual(Color.black, ChoiceKit.Img("Shadow" + i).color);
                Engine.Run(1f);
                ChoiceKit.Click("Game/Shadow" + i);
                Engine.Run(1.1f);
                if (i < 5) { Assert.Null(GameObject.Find("Game/Shadow" + i)); Assert.NotNull(GameObject.Find("Game/Shadow" + (i + 1))); }
            }
            AssertEnded(true);
        }

        [Fact]
        public void StagesShowTheNextButtonOnlyAfterTheRightAnswer()
        {
            StartGame("Stages", g =>
            {
                var c = g.AddComponent<Controller271>();
                // The Listen buttons get a null next, so Btn271 marks them as nextStage.
                c.btn1 = ChoiceKit.Btn271(g, "Listen1", null).gameObject; c.btn2 = ChoiceKit.Btn271(g, "Listen2", null).gameObject;
                c.Audiobtn2 = c.btn2.GetComponent<AudioSource>();
                c.Audiobtn2.clip = ChoiceKit.Clip();
                c.stages = new GameObject[4];
                for (int i = 0; i < 4; i++)
                {
                    c.stages[i] = Build.Child(g, "Stage" + i);
                    // Each stage has a Next button with no next of its own, plus a Right and a
                    // Wrong button that both point at that Next button.
                    var next = ChoiceKit.Btn271(c.stages[i], "Next", null).gameObject;
                    ChoiceKit.Btn271(c.stages[i], "Right", next).correct = true;
                    ChoiceKit.Btn271(c.stages[i], "Wrong", next).wrong = true;
                }
            });
            ChoiceKit.Click("Game/Stage0/Wrong");
            Engine.Run(2.1f);
            // A wrong answer must leave the button colour at exactly new Color(255, 0, 0) and keep
            // Next hidden.
            Assert.Equal(new Color(255, 0, 0), ChoiceKit.Img("Stage0/Wrong").color);
            Assert.Null(GameObject.Find("Game/Stage0/Next"));
            for (int i = 0; i < 4; i++)
            {
                ChoiceKit.Click("Game/Stage" + i + "/Right");
                Engine.Run(2.1f);
                ChoiceKit.Click("Game/Stage" + i + "/Next");
                Engine.Step();
                if (i < 3) Assert.NotNull(GameObject.Find("Game/Stage" + (i + 1)));
                // After Next on stage 1 (index 1), the second Listen button's audio is expected to
                // be playing.
                if (i == 1) Assert.True(GameObject.Find("Game/Listen2").GetComponent<AudioSource>().isPlaying);
            }
            AssertEnded(true);
        }

        [Fact]
        public void LivesQuizCostsALifeForAWrongAnswerAndEndsWonAfterTheLastQuestion()
        {
            // Three lives with the meow/moo questions from Lives. Op2 ("dog") is wrong, so its
            // label becomes "Wrong" and the counter shows "02".
            StartGame("Lives", g => ChoiceKit.Lives(g, 3));
            ChoiceKit.Click("Game/Op2");
            Assert.Equal("Wrong", ChoiceKit.Txt("TextOp2"));
            Assert.Equal("02", ChoiceKit.Txt("Lifes"));
            ChoiceKit.Click("Game/Op1");
            Assert.Equal("Which one says moo?", ChoiceKit.Txt("Enunciado"));
            // After the right first answer, the next statement is shown and the main animator's
            // "Etapa" integer is 1.
            Assert.Equal(1, GameObject.Find("MainAnimation").GetComponent<Animator>().GetInteger("Etapa"));
            ChoiceKit.Click("Game/Op3");
            // Op3 ("cow") answers the last question, which sets "done" on the win panel and ends
            // the game as won.
            Assert.True(GameObject.Find("YouWinPanel").GetComponent<Animator>().GetBool("done"));
            AssertEnded(true);
        }

        [Fact]
        public void LivesQuizEndsLostWhenTheLivesRunOut()
        {
            // With two lives, two wrong answers bring the counter to "00". The game-over panel is
            // set and the game ends as lost.
            StartGame("Lives", g => ChoiceKit.Lives(g, 2));
            ChoiceKit.Click("Game/Op2");
            Assert.False(GameControl.instance.ended);
            ChoiceKit.Click("Game/Op3");
            Assert.Equal("00", ChoiceKit.Txt("Lifes"));
            Assert.True(GameObject.Find("GameOverPanel").GetComponent<Animator>().GetBool("done"));
            AssertEnded(false);
        }

        [Fact]
        public void LivesQuiz274EndsThroughGameControl()
        {
            StartGame("Lives274", g =>
            {
                var c = g.AddComponent<ControlQuestions_274>();
                c.Lifes = 3;
                // The right answer is matched by label text: "blue" is Op2 in the first question
                // and "one" is Op1 in the second.
                c.Questoes = new List<ControlQuestions_274.Opcao> {
                    new ControlQuestions_274.Opcao { Questao1 = "red", Questao2 = "blue", Questao3 = "green", Certo = "blue" },
                    new ControlQuestions_274.Opcao { Questao1 = "one", Questao2 = "two", Questao3 = "three", Certo = "one" } };
                c.MainAnime = ChoiceKit.Quiz(g, c, (x, t) => x.VerificaResposta(t));
            });
            // Op1 ("red") is wrong and costs a life. Op2 is right, and the labels switch to the
            // second question, so TextOp3 reads "three".
            ChoiceKit.Click("Game/Op1");
            Assert.Equal("02", ChoiceKit.Txt("Lifes"));
            ChoiceKit.Click("Game/Op2");
            Assert.Equal("three", ChoiceKit.Txt("TextOp3"));
            ChoiceKit.Click("Game/Op1");
            AssertEnded(true);
        }

        void Casino()
        {
            StartGame("Casino", g =>
            {
                // The casino layout is built here. It has seven stage children, right and wrong
                // clips, Number and Extense texts, a lever animator "alavanca", and a CheckButton
                // with its own AudioSource wired to Check.
                var c = g.AddComponent<ControllerCasino>();
                var s = new GameObject[7];
                for (int i = 0; i < 7; i++) s[i] = Build.Child(g, "Stage" + (i + 1));
                c.stage1 = s[0]; c.stage2 = s[1]; c.stage3 = s[2]; c.stage4 = s[3]; c.stage5 = s[4]; c.stage6 = s[5]; c.stage7 = s[6];
                c.correct = ChoiceKit.Clip("right"); c.wrong = ChoiceKit.Clip("wrong");
                Build.Text(g, "Number"); Build.Text(g, "Extense"); Build.Add<Animator>(g, "alavanca");
                Build.Button(g, "CheckButton", c.Check).gameObject.AddComponent<AudioSource>();
                // Two wheel buttons are made. "NumberUp" has e = true and "WordUp" has e = false,
                // and both step upward through ClickE.
                foreach (var e in new[] { true, false })
                {
                    var b = Build.Button(g, e ? "NumberUp" : "WordUp");
                    var t = b.gameObject.AddComponent<ControllerTexts>();
                    t.e = e; t.up = true;
                    b.onClick.AddListener(t.ClickE);
                }
            });
            // The engine runs 1.1 seconds after setup, before any pick is made.
            Engine.Run(1.1f);
        }
    }

    static class ChoiceKit
    {
        /// <summary>
        /// The click must be accepted, or the test fails here instead of at a later assertion.
        /// </summary>
        public static void Click(string path) { Assert.True(Engine.Click(GameObject.Find(path))); }
        public static Image Img(string name) { return GameObject.Find(name).GetComponent<Image>(); }
        /// <summary>
        /// GetComponentInChildren checks the object itself first, so this reads either a Text
        /// object or a button's child label.
        /// </summary>
        public static string Txt(string name) { return GameObject.Find(name).GetComponentInChildren<Text>().text; }
        /// <summary>A listener calling a on objects of the prefab, kept at one closure level so clones call their own.</summary>
        public static UnityEngine.Events.UnityAction On<T, U>(T c, U arg, Action<T, U> a) { return () => a(c, arg); }
        /// <summary>
        /// The clip is 44100 mono samples at 44100 Hz, which is one second of audio.
        /// </summary>
        public static AudioClip Clip(string name = "clip") { return AudioClip.Create(name, 44100, 1, 44100, false); }

        /// <summary>The four answer buttons BtnOption, BtnOption 2..4, each with a label.</summary>
        public static void Options<T>(GameObject g, T c, Action<T, int> answer)
        {
            for (int i = 0; i < 4; i++)
            {
                int n = i;
                // Index 0 is named "BtnOption" and indexes 1 to 3 become "BtnOption 2" to
                // "BtnOption 4". Each button gets a child "Text" label and a listener that passes
                // its index.
                Build.Text(Build.Button(g, i == 0 ? "BtnOption" : "BtnOption " + (i + 1), On(c, n, answer)).gameObject, "Text");
            }
        }

        public static GameObject Speech(string path)
        {
            return Build.Prefab(path, s => { s.AddComponent<Aula5_RestaurantSpeach>(); Build.Text(s, "Text"); });
        }

        /// <summary>Turns the two wheels to the number and the word, then presses the lever (presses times).</summary>
        public static void Pick(string number, string word, int presses = 1)
        {
            // Each wheel is clicked at most eight times, with a frame stepped after every click,
            // until its text matches. A value the wheel never shows within eight clicks still
            // leads to the lever being pressed.
            for (int i = 0; i < 8 && Txt("Number") != number; i++) { Click("Game/NumberUp"); Engine.Step(); }
            for (int i = 0; i < 8 && Txt("Extense") != word; i++) { Click("Game/WordUp"); Engine.Step(); }
            for (int i = 0; i < presses; i++) Click("Game/CheckButton");
            // The 1.1 seconds after pressing let the game react before the next pick or assertion.
            Engine.Run(1.1f);
        }

        public static btnController271 Btn271(GameObject parent, string name, GameObject next)
        {
            var b = Build.Button(parent, name);
            b.gameObject.AddComponent<AudioSource>();
            var c = b.gameObject.AddComponent<btnController271>();
            // A button built without a next is marked nextStage, and one with a next points at it.
            c.next = next; c.nextStage = next == null;
            b.onClick.AddListener(c.ClickButton);
            return c;
        }

        /// <summary>Three answer buttons Op1..3 (labels TextOp1..3) passing their label, the lives and the main animator.</summary>
        public static Animator Quiz<T>(GameObject g, T c, Action<T, Text> answer)
        {
            for (int i = 1; i <= 3; i++)
            {
                var b = Build.Button(g, "Op" + i);
                var t = Build.Text(b.gameObject, "TextOp" + i);
                // Each listener passes the button's own label Text, so the controller checks the
                // answer by that text.
                b.onClick.AddListener(On(c, t, answer));
            }
            Build.Text(g, "Lifes");
            // The returned animator is the "MainAnimation" one, which the caller stores as
            // MainAnime.
            return Build.Add<Animator>(g, "MainAnimation");
        }

        public static void Lives(GameObject g, int lives)
        {
            // Both questions offer cat, dog and cow as Op1 to Op3, so the right answers are Op1
            // for meow and Op3 for moo.
            var c = g.AddComponent<ControlQuestions>();
            c.Lifes = lives;
            c.Questoes = new List<ControlQuestions.Opcao> {
                new ControlQuestions.Opcao { Questao1 = "cat", Questao2 = "dog", Questao3 = "cow", Enunciado = "Which one says meow?", Certo = "cat" },
                new ControlQuestions.Opcao { Questao1 = "cat", Questao2 = "dog", Questao3 = "cow", Enunciado = "Which one says moo?", Certo = "cow" } };
            Build.Add<Animator>(g, "YouWinPanel"); Build.Add<Animator>(g, "GameOverPanel"); Build.Text(g, "Enunciado");
            Quiz(g, c, (x, t) => x.VerificaResposta(t));
        }
    }
}
