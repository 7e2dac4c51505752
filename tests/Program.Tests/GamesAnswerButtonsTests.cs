/*
 * Builds each mini-game's prefab in code with Kit and Build, starts it through GameTest.StartGame
 * and plays it with clicks. Most tests first give a wrong answer and check the feedback: a "Wrong"
 * trigger with playing audio, or a button that no longer takes clicks. They then give the right
 * answers, check that the next question loads, and end with Won, which confirms that the step
 * reported note "1". Kit names objects B0, B1, Up0, Send and so on, so tests find them by path
 * under the game root. When Engine.Click returns false, the tests take it that a button was
 * locked.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>Mini-games with answer buttons, each started from its game step and played to its end.</summary>
    public class GamesAnswerButtonsTests : GameTest
    {
        static void Won()
        {
            AssertEnded(true);
            Assert.Equal("1", Reported()["note"]);
        }

        /// <summary>The game showed a wrong answer and its feedback sounds.</summary>
        static bool Wrong(GameObject g) { return g.GetComponent<Animator>().WasTriggered("Wrong") && g.GetComponent<AudioSource>().isPlaying; }

        [Fact]
        public void A10ClocksSetTheClock()
        {
            // There are two questions, each given as the four clock digits it expects: 0830 first,
            // then 1000. Sending the starting 0000 is wrong; eight taps on Up1 and three on Up2
            // then build 0830.
            var game = StartGame("A10Clocks", g => Kit.Clocks(g, new[] { 0, 8, 3, 0 }, new[] { 1, 0, 0, 0 }));
            var texts = game.GetComponentInChildren<A10ClocksPlayer>().clockTexts;
            Kit.Tap(game, "Send");
            Assert.True(Wrong(game));
            Kit.Tap(game, "Up1", 8);
            Kit.Tap(game, "Up2", 3);
            Assert.Equal("0830", string.Concat(texts.Select(t => t.text)));
            Kit.Tap(game, "Send");
            // A right answer shows its time on Transition as "HH : MM", here "08 : 30".
            Assert.Equal("08 : 30", game.transform.Find("Transition").GetComponent<Text>().text);
            // This second Send tap must still reach the button. After 2.5 s the next question has
            // reset the digits to 0000.
            Kit.Tap(game, "Send");
            Engine.Run(2.5f);
            Assert.Equal("0000", string.Concat(texts.Select(t => t.text)));
            // The second question's hands prefab (Hands1, built by Kit.Clocks) is now child 0 of
            // TopClock.
            Assert.Equal("Hands1(Clone)", game.transform.Find("TopClock").GetChild(0).name);
            // One tap on Up0 turns 0000 into 1000, the second answer, and that ends the game.
            Kit.Tap(game, "Up0");
            Kit.Tap(game, "Send");
            Won();
        }

        [Fact]
        public void A10ClocksDigitsStayWithinTheirLimits()
        {
            var game = StartGame("A10Clocks", g => Kit.Clocks(g, new[] { 1, 9, 5, 9 }));
            var player = game.GetComponentInChildren<A10ClocksPlayer>();
            // Twelve Up taps overshoot every digit's limit. The digits stop at 1, 9, 5 and 9, so
            // the first digit never passes 1 and the third never passes 5.
            for (int i = 0; i < 4; i++) Kit.Tap(game, "Up" + i, 12);
            Assert.Equal(new[] { 1, 9, 5, 9 }, player.clockNumbers);
            Assert.Equal("1959", string.Concat(player.clockTexts.Select(t => t.text)));
            // Seven Down taps from 5 would reach -2, but the digit stops at 0, giving 1909.
            Kit.Tap(game, "Down2", 7);
            Assert.Equal("1909", string.Concat(player.clockTexts.Select(t => t.text)));
        }

        [Fact]
        public void A10D1FillsTheBlankOfTheDialogue()
        {
            var game = StartGame("A10D1", g =>
            {
                var m = g.AddComponent<A10D1DialogManager>();
                g.AddComponent<Animator>();
                var q = g.AddComponent<A10D1QuestionManager>();
                m.thisAS = Kit.Feedback(g);
                m.nextButton = Build.Child(g, "Next");
                m.contentTransform = (RectTransform)Build.Child(g, "Content").transform;
                m.leftTxt = Build.Text(g, "Left");
                m.rightTxt = Build.Text(g, "Right");
                m.leftImg = Build.Add<Image>(g, "LeftImg");
                m.rightImg = Build.Add<Image>(g, "RightImg");
                // Ann has orgLeft set and Bob does not; the first assertion expects Ann's name on
                // Left and Bob's on Right.
                m.chars.Add(new A10D1CharacterClass { charName = "Ann", orgLeft = true });
                m.chars.Add(new A10D1CharacterClass { charName = "Bob" });
                // This line's question has no answers, so only the second line asks for a choice.
                m.dialogs.Add(new A10D1DialogClass { dialogSubtitle = "Hi, Bob.", dialogAudio = Kit.Clip("hi"), leftTalking = true, question = new A10D1QuestionClass() });
                var ask = new A10D1QuestionClass();
                ask.answers.Add(new A10D1AnswerClass { answer = "blue" });
                ask.answers.Add(new A10D1AnswerClass { answer = "seven", isCorrect = true });
                m.dialogs.Add(new A10D1DialogClass { dialogSubtitle = "I am _____ years old.", dialogAudio = Kit.Clip("old"), charId = 1, question = ask });
                q.answerOrganizer = Build.Child(g, "Answers").transform;
                Kit.Buttons<A10D1AnswerButton>(q.answerOrganizer.gameObject, 2);
                // Layout is added after the two buttons, so GetChild(0) and GetChild(1) of Answers
                // are still B0 and B1.
                Build.Child(q.answerOrganizer.gameObject, "Layout");
                // Each dialogue line appears in its own copy of this bubble prefab, and the test
                // later reads both bubbles' chatText.
                m.speakPrefab = Build.Prefab("A10D1/Speak", s =>
                {
                    var b = s.AddComponent<A10DSpeakBehaviour>();
                    b.chatText = Build.Text(s, "Chat");
                    b.leftArrow = Build.Child(s, "L");
                    b.rightArrow = Build.Child(s, "R");
                });
            });
            Assert.Equal("Ann|Bob", game.transform.Find("Left").GetComponent<Text>().text + "|" + game.transform.Find("Right").GetComponent<Text>().text);
            var answers = game.transform.Find("Answers");
            // The answers stay hidden until the dialogue reaches its question, so the test waits
            // up to 10 s for B0 to become active.
            Assert.True(Engine.RunUntil(() => answers.GetChild(0).gameObject.activeSelf, 10));
            var bubbles = game.GetComponentsInChildren<A10DSpeakBehaviour>();
            Assert.Equal(new[] { "Hi, Bob.", "I am _____ years old." }, bubbles.Select(b => b.chatText.text));
            Assert.Equal("blue", answers.GetChild(0).GetComponentInChildren<Text>().text);
            // The feedback AudioSource is quiet before any answer. A wrong tap on "blue" starts it
            // and leaves the blank unfilled.
            Assert.False(game.GetComponent<AudioSource>().isPlaying);
            Kit.Tap(game, "Answers/B0");
            Assert.True(game.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("I am _____ years old.", bubbles[1].chatText.text);
            Kit.Tap(game, "Answers/B1");
            // The right answer replaces the blank in the bubble and hides the answer buttons.
            Assert.Equal("I am seven years old.", bubbles[1].chatText.text);
            Assert.False(answers.GetChild(1).gameObject.activeSelf);
            Won();
        }

        [Fact]
        public void A10GPictureQuiz()
        {
            var game = StartGame("A10G", g =>
            {
                var m = g.AddComponent<A10GQuestionManager>();
                Kit.Feedback(g);
                m.questionText = Build.Text(g, "Question");
                m.questionImage = Build.Add<Image>(g, "Picture");
                m.answerButtons.AddRange(Kit.Buttons<A10GAnswerButton>(g, 2));
                // Both questions list the right answer first, and the test later expects B0 to
                // read "a dog", so answers keep their listed order on the buttons.
                foreach (var n in new[] { "cat", "dog" })
                {
                    var q = new A10GQuestionClass { question = "Which is the " + n + "?", qImage = Kit.Pic(n) };
                    q.answers.Add(new A10GAnswerClass { answer = "a " + n, isCorrect = true });
                    q.answers.Add(new A10GAnswerClass { answer = "a sun" });
                    m.questions.Add(q);
                }
            });
            Assert.Equal("cat", game.transform.Find("Picture").GetComponent<Image>().sprite.name);
            Kit.Tap(game, "B1");
            Assert.True(Wrong(game));
            // After a wrong tap, B1 refuses further clicks and Engine.Click returns false.
            Assert.False(Engine.Click(game.transform.Find("B1").gameObject));
            Kit.Tap(game, "B0");
            // 2.5 s after the right answer, the second question is on screen with B1 enabled
            // again.
            Engine.Run(2.5f);
            Assert.Equal("Which is the dog?", game.transform.Find("Question").GetComponent<Text>().text);
            Assert.Equal("a dog", game.transform.Find("B0/Text").GetComponent<Text>().text);
            Assert.True(game.transform.Find("B1").GetComponent<Button>().interactable);
            Kit.Tap(game, "B0");
            Won();
        }

        GameObject A14L(int start)
        {
            // Builds the ladder game with three steps at (i, 2i, 0) and one yes/no question per
            // step, named "Step*i". start becomes currentIndex, the step the player begins on. The
            // tests read "Step*2" back as "Step\n2", so '*' shows as a line break.
            return StartGame("A14L", g =>
            {
                var gm = g.AddComponent<A14LGameManager>();
                var m = g.AddComponent<A14LQuestionManager>();
                // Feedback adds the root's Animator, which the next line hands to the question
                // manager as anim, so Feedback must run first.
                Kit.Feedback(g);
                m.anim = g.GetComponent<Animator>();
                gm.currentIndex = start;
                gm.player = Build.Child(g, "Player").transform;
                var qg = Build.Child(g, "Question");
                m.questionGroup = qg.AddComponent<CanvasGroup>();
                m.questionTxt = Build.Text(qg, "Text");
                m.questionImg = Build.Add<Image>(qg, "Picture");
                m.answerOrganizer = Build.Child(qg, "Answers").transform;
                // Answers are instantiated from this prefab into answerOrganizer, which is why
                // Answer waits for two children.
                m.answerPrefab = Build.Prefab("A14L/Answer", a => { a.AddComponent<Image>(); a.AddComponent<Button>(); Build.Text(a, "Text"); a.AddComponent<A14LAnswerButton>(); });
                for (int i = 0; i < 3; i++)
                {
                    var p = Build.Child(g, "Step" + i).transform;
                    p.position = new Vector3(i, 2 * i, 0);
                    gm.positions.Add(p);
                    var q = new A14LQuestionClass { questionName = "Step*" + i };
                    q.answers.Add(new A14LAnswerClass { answerString = "yes", isCorrect = true });
                    q.answers.Add(new A14LAnswerClass { answerString = "no" });
                    m.questions.Add(q);
                }
            });
        }

        /// <summary>Clicks answer i of the question on screen, once the question shows the text.</summary>
        static void Answer(GameObject game, string question, int i)
        {
            var text = game.transform.Find("Question/Text").GetComponent<Text>();
            var answers = game.transform.Find("Question/Answers");
            // Waits until the question shows the expected text, both answer copies exist and its
            // CanvasGroup is interactable, because the question is shown again between answers.
            Assert.True(Engine.RunUntil(() => text.text == question && answers.childCount == 2 && game.transform.Find("Question").GetComponent<CanvasGroup>().interactable, 5));
            // yes is always answer 0 and no is answer 1.
            Assert.Equal(i == 0 ? "yes" : "no", answers.GetChild(i).GetComponentInChildren<Text>().text);
            Assert.True(Engine.Click(answers.GetChild(i).gameObject));
            // Once one answer is clicked, the other one must refuse a click.
            Assert.False(Engine.Click(answers.GetChild(1 - i).gameObject));
        }

        [Fact]
        public void A14LLadderClimb()
        {
            // Starting from step 2, a wrong answer moves down to step 1 and a right one goes back
            // to 2. A right answer on step 2, the last of three, wins.
            var game = A14L(2);
            Answer(game, "Step\n2", 1);
            Assert.True(Wrong(game));
            Answer(game, "Step\n1", 0);
            Answer(game, "Step\n2", 0);
            Won();
        }

        [Fact]
        public void A14LWrongAnswerMovesDownAStep()
        {
            var game = A14L(1);
            var gm = game.GetComponent<A14LGameManager>();
            // From step 1, a wrong answer moves the player down to step 0's position, within 0.05.
            Answer(game, "Step\n1", 1);
            Assert.True(Engine.RunUntil(() => gm.currentIndex == 0, 5));
            Assert.True(Vector3.Distance(gm.positions[0].position, gm.player.position) < 0.05f);
            // At step 0 a wrong answer cannot move lower. The test counts ShowQuestion triggers
            // and waits for a new one as proof that the question was asked again in place.
            var shown = game.GetComponent<Animator>().triggers.Count(t => t == "ShowQuestion");
            Answer(game, "Step\n0", 1);
            Assert.True(Engine.RunUntil(() => game.GetComponent<Animator>().triggers.Count(t => t == "ShowQuestion") > shown, 5));
            Assert.Equal(0, gm.currentIndex);
            Assert.True(Vector3.Distance(gm.positions[0].position, gm.player.position) < 0.05f);
            // A right answer from step 0 moves the player up to step 1.
            Answer(game, "Step\n0", 0);
            Assert.True(Engine.RunUntil(() => gm.currentIndex == 1, 5));
        }

        [Fact]
        public void A19MMapPoints()
        {
            var game = StartGame("A19M", g =>
            {
                var m = g.AddComponent<A19M_Questionmanager>();
                Kit.Feedback(g);
                m.questionString = Build.Text(g, "Question");
                m.questionCG = Build.Child(g, "Answers");
                Kit.Buttons<A19M_AnswerButton>(m.questionCG, 2);
                // Five map points, B0 to B4, each carry their own question, with the right answer
                // "at Bi" listed first.
                foreach (var p in Kit.Buttons<A19M_MapPoints>(Build.Child(g, "Map"), 5))
                {
                    p.gameObject.AddComponent<Animator>();
                    p.question.questionString = "Where is " + p.name + "?";
                    p.question.answers.Add(new A19M_AnswerClass { answerString = "at " + p.name, isCorrect = true });
                    p.question.answers.Add(new A19M_AnswerClass { answerString = "far" });
                }
            });
            for (int i = 0; i < 5; i++)
            {
                Kit.Tap(game, "Map/B" + i);
                // A point that has been tapped takes no second click.
                Assert.False(Engine.Click(game.transform.Find("Map/B" + i).gameObject));
                Assert.Equal("Where is B" + i + "?", game.transform.Find("Question").GetComponent<Text>().text);
                Assert.Equal("at B" + i, game.transform.Find("Answers/B0/Text").GetComponent<Text>().text);
                if (i == 0)
                {
                    Kit.Tap(game, "Answers/B1");
                    Assert.True(Wrong(game));
                }
                // The game is not finished while any point remains unanswered, including just
                // before the last answer.
                Assert.False(GameControl.instance.finishedGame);
                // B0 is tapped twice at the first point, after the wrong answer, and once at every
                // other point; each tap must reach the button.
                Kit.Tap(game, "Answers/B0", i == 0 ? 2 : 1);
            }
            Won();
        }

        [Fact]
        public void A1M2ChoiceWithAudio()
        {
            var game = StartGame("A1M2", g =>
            {
                var m = g.AddComponent<A1M2QuestionManager>();
                // The root AudioSource made by Feedback is given to the question manager, and the
                // test expects it to be playing as soon as the game starts.
                m.thisAS = Kit.Feedback(g).GetComponent<AudioSource>();
                m.bgImage = Build.Add<Image>(g, "Background");
                m.questionTxt = Build.Text(g, "Question");
                m.answerOrganizer = Build.Child(g, "Answers").transform;
                Kit.Buttons<A1M2AnswerButton>(m.answerOrganizer.gameObject, 2);
                foreach (var n in new[] { "red", "green" })
                {
                    var q = new A1M2QuestionClass { questionString = "Touch " + n, questionAC = Kit.Clip(n), background = Kit.Pic(n) };
                    q.answers.Add(new A1M2AnswerClass { answerString = "blue" });
                    q.answers.Add(new A1M2AnswerClass { answerString = n, isCorrect = true });
                    m.questions.Add(q);
                }
            });
            Assert.True(game.GetComponent<AudioSource>().isPlaying);
            Kit.Tap(game, "Answers/B0");
            Assert.True(Wrong(game));
            // After a wrong tap, B0 refuses a second click.
            Assert.False(Engine.Click(game.transform.Find("Answers/B0").gameObject));
            Kit.Tap(game, "Answers/B1");
            // 1.5 s after the right answer, the second question's text and background are shown.
            // Answers keep their order, so B1 reads "green".
            Engine.Run(1.5f);
            Assert.Equal("Touch green", game.transform.Find("Question").GetComponent<Text>().text);
            Assert.Equal("green", game.transform.Find("Background").GetComponent<Image>().sprite.name);
            Assert.Equal("green", game.transform.Find("Answers/B1/Text").GetComponent<Text>().text);
            // On the second question B0 takes clicks again, and a wrong tap followed by a right
            // one still ends as won.
            Kit.Tap(game, "Answers/B0");
            Kit.Tap(game, "Answers/B1");
            Won();
        }

        [Fact]
        public void A8CTitleToPicture()
        {
            var game = StartGame("A8C", g =>
            {
                var m = g.AddComponent<A8CQuestionManager>();
                g.AddComponent<Animator>();
                m.questionTitle = Build.Text(g, "Title");
                m.answersOrganizer = Build.Child(g, "Answers").transform;
                foreach (var b in Kit.Buttons<A8CAnswerButton>(m.answersOrganizer.gameObject, 3)) b.gameObject.AddComponent<Animator>();
                foreach (var n in new[] { "cat", "dog", "sun" })
                    m.questions.Add(new A8CQuestionClass { questionTitle = n, thisAnswer = new A8CAnswerClass { image = Kit.Pic(n) }, qColor = Color.red });
            });
            var title = game.transform.Find("Title").GetComponent<Text>();
            var buttons = game.GetComponentsInChildren<A8CAnswerButton>();
            // Each button shows one question's picture. The names are sorted so the check does not
            // depend on button order.
            Assert.Equal(new[] { "cat", "dog", "sun" }, buttons.Select(b => b.GetComponent<Image>().sprite.name).OrderBy(n => n));
            for (int i = 0; i < 3; i++)
            {
                // Each round waits 4.5 s for the title to appear in its qColor, then finds the
                // button whose sprite name equals the title.
                Engine.Run(4.5f);
                Assert.Equal(Color.red, title.color);
                var right = buttons.First(b => b.GetComponent<Image>().sprite.name == title.text);
                if (i == 0)
                {
                    var wrong = buttons.First(b => b != right);
                    Assert.True(Engine.Click(wrong.gameObject));
                    // A wrong pick triggers Wrong on the picked button's own Animator.
                    Assert.True(wrong.GetComponent<Animator>().WasTriggered("Wrong"));
                }
                Assert.True(Engine.Click(right.gameObject));
                // The right button is disabled once it has been clicked.
                Assert.False(right.GetComponent<Button>().interactable);
            }
            Won();
        }
    }

    /// <summary>Prefab-building helpers for these games.</summary>
    static class Kit
    {
        /// <summary>
        /// Clip and Pic load from Resources by the given name; the tests compare sprite.name with
        /// that name.
        /// </summary>
        public static AudioClip Clip(string name) { return Resources.Load<AudioClip>(name); }
        public static Sprite Pic(string name) { return Resources.Load<Sprite>(name); }

        /// <summary>Clicks the game's object at path, n times; each click must reach it.</summary>
        public static void Tap(GameObject game, string path, int n = 1)
        {
            // The path is the assertion's message, so a failed tap names the object it missed.
            for (int i = 0; i < n; i++) Assert.True(Engine.Click(game.transform.Find(path).gameObject), path);
        }

        /// <summary>The root's Animator and the shared feedback player (A10D1AudioSystem) with its AudioSource.</summary>
        public static A10D1AudioSystem Feedback(GameObject g)
        {
            // The Animator is skipped when the builder already added one, as the A10D1 game does
            // just before calling Feedback.
            if (!g.GetComponent<Animator>()) g.AddComponent<Animator>();
            g.AddComponent<AudioSource>();
            var a = g.AddComponent<A10D1AudioSystem>();
            a.correct = Clip("correct");
            a.wrong = Clip("wrong");
            return a;
        }

        /// <summary>Buttons B0..Bn-1 with an Image, a child Text and the answer script T.</summary>
        public static List<T> Buttons<T>(GameObject parent, int n) where T : Component
        {
            // Buttons are named B0 to Bn-1 in order, each with a child named Text, so tests reach
            // them as "B0/Text" or "Answers/B1".
            var list = new List<T>();
            for (int i = 0; i < n; i++)
            {
                var b = Build.Button(parent, "B" + i).gameObject;
                Build.Text(b, "Text");
                list.Add(b.AddComponent<T>());
            }
            return list;
        }

        /// <summary>The clock game: digits with Up/Down buttons, Send, a top clock showing each question's hands.</summary>
        public static void Clocks(GameObject g, params int[][] hours)
        {
            // Digit i gets buttons Up i and Down i, which call AddToNumber(i) and
            // RemoveFromNumber(i) on the Clock's A10ClocksPlayer; Send calls SendAnswer. Each
            // digit starts at 0 and shows as a Text under InnerNumbers.
            var m = g.AddComponent<A10ClocksQuestionManager>();
            g.AddComponent<Animator>();
            g.AddComponent<AudioSource>();
            var audio = g.AddComponent<A10ClocksAudioPlayer>();
            audio.correctAC = Clip("correct");
            audio.wrongAC = Clip("wrong");
            m.transitionText = Build.Text(g, "Transition");
            m.topClock = Build.Child(g, "TopClock").transform;
            // TopClock starts with a Hands0 child before any question places its own hands.
            Build.Child(m.topClock.gameObject, "Hands0");
            var p = Build.Child(g, "Clock").AddComponent<A10ClocksPlayer>();
            var inner = Build.Child(p.gameObject, "InnerNumbers");
            inner.AddComponent<HorizontalLayoutGroup>();
            for (int i = 0; i < 4; i++)
            {
                // d copies i so that each lambda keeps its own digit. Capturing the loop variable
                // would give every button the value 4 once the loop has ended.
                int d = i;
                var player = p;
                p.clockNumbers.Add(0);
                p.clockTexts.Add(Build.Text(inner, "D" + i, "0"));
                Build.Button(g, "Up" + i, () => player.AddToNumber(d));
                Build.Button(g, "Down" + i, () => player.RemoveFromNumber(d));
            }
            Build.Button(g, "Send", p.SendAnswer);
            for (int i = 0; i < hours.Length; i++)
            {
                // Question i gets clip "hour"+i and hands prefab A10Clocks/Hands i, with its
                // questionHour digits taken from hours[i]. For example, Clocks(g, {0,8,3,0},
                // {1,0,0,0}) makes two questions with hands Hands0 and Hands1.
                var q = new A10ClocksQuestionClass { questionAudioClip = Clip("hour" + i), handsPosition = Build.Prefab("A10Clocks/Hands" + i, h => { }) };
                q.questionHour.AddRange(hours[i]);
                m.questions.Add(q);
            }
        }
    }
}
