/*
 * Drives the class scene through its media and speech steps against the in-process lessons server,
 * checking both what the screen shows and what the server logged (requests, recognitions, saved
 * answers). Open seeds a progress row so the class resumes at a chosen step, loads scene 1, waits
 * for the full step list, then presses start; each test then acts on the object Current returns.
 * Speech tests list a microphone first and pair Say with Answered: Say queues what the recognizer
 * will hear and holds the Micro button, and Answered waits for the expected number of recognitions
 * and the spoken reply. Every helper reads LessonsServer.Data, which the base fixture resets
 * before each test.
 */
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Program.Tests
{
    /// <summary>The media and speech steps of class 11 "Meet the class" (and class 13's pronunciation exercise), each reached from the class player.</summary>
    public class MediaStepTests : World
    {
        /// <summary>
        /// Tests both seed this state (Progress, Heard, slide counts) and read back what the app
        /// sent (Requests, Recognitions).
        /// </summary>
        static LessonsServer.State Db { get { return LessonsServer.Data; } }
        /// <summary>
        /// The advance button only exists once a step lets the class go on, so its presence means
        /// the step has finished. GameObject.Find skips inactive objects, so a hidden button counts
        /// as not freed.
        /// </summary>
        static bool Freed() { return GameObject.Find("Avancar") != null; }
        /// <summary>
        /// Looks up a child of the step on screen, under the same "GeneralScript/2" root that
        /// Current returns.
        /// </summary>
        static GameObject Find(string path) { return GameObject.Find("GeneralScript/2/" + path); }

        /// <summary>A class (11 "Meet the class" by default) resumed at a step (0-based) and started with the step list's start button.</summary>
        static GameObject Open(int step, int idClass = 11)
        {
            // Example: Open(3) stores key "1001/11" with actualExercise 3, so class 11 resumes at
            // its fourth step. User 1001 matches the login the fixture writes and the token
            // KeepToken maps.
            Db.Progress["1001/" + idClass] = new LessonsServer.Progress { idstepclass = 1, actualExercise = step, continueClass = 1, idusers = 1001, idclasses = idClass, idunits = 1 };
            // The class scene reads which class to load from this key, as the menu would have set
            // it.
            PlayerPrefs.SetInt("idClass", idClass);
            // The menu's login is skipped here, so KeepToken supplies the token that the class
            // scene's requests carry.
            KeepToken();
            Engine.LoadScene(1);
            // The wait also needs every step to have its Step_Control in the list, not just
            // stepsReady, so the start button acts on a complete list.
            Assert.True(Engine.RunUntil(() => GeneralScript.instance != null && GeneralScript.instance.stepsReady && Steps().Length == GeneralScript.instance.etapa.Length));
            StartClass();
            return Current();
        }

        /// <summary>Runs until the recognizer has had that many posts and the reply was said and offers the microphone again (or ended).</summary>
        static LessonsServer.Answer Answered(int posts)
        {
            // The count must equal posts exactly, so an earlier reply cannot satisfy the wait. The
            // answer must also be final, or the Micro button must be back with the conversation's
            // audio source cleared, meaning the reply has been spoken.
            Assert.True(Engine.RunUntil(() => Db.Recognitions.Count == posts && (Db.Recognitions.Last().Answer.Final
                || GameObject.Find("Micro") != null && Object.FindObjectOfType<Conversation>().source.clip == null), 15));
            // The last recognition is the one the wait just matched.
            return Db.Recognitions.Last().Answer;
        }

        /// <summary>Holds the microphone a second while the recognizer will hear the phrase (null: silence).</summary>
        static LessonsServer.Answer Say(string heard)
        {
            // With null nothing is queued, so the recognizer gets nothing to hear and the post is
            // logged as silent, as the silence test checks.
            if (heard != null) Db.Heard.Enqueue(heard);
            Assert.True(Engine.MouseDown(GameObject.Find("Micro")));
            // Holding for 1.2 s gives the recording about a second of audio before the button is
            // released.
            Engine.Run(1.2f);
            Assert.True(Engine.MouseUp(GameObject.Find("Micro")));
            // Expects one post more than before the press. For example, after Answered(1), Say
            // waits for the count to reach 2.
            return Answered(Db.Recognitions.Count + 1);
        }

        /// <summary>A click anywhere on the screen, as the dialogue waits for one.</summary>
        static void Tap()
        {
            // A press and a release at the origin, each followed by one frame so the dialogue sees
            // both edges.
            Input.SetMouse(Vector3.zero, 0, true);
            Engine.Step();
            Input.SetMouse(Vector3.zero, 0, false);
            Engine.Step();
        }

        [Fact]
        public void VideoStepPlaysTheHostsLinkPausesSeeksAndFreesTheAdvanceAtItsEnd()
        {
            // Unlike Open, this goes through the menu, so the class starts at its first step, the
            // video.
            EnterClass("Meet the class");
            StartClass();
            var video = Current().GetComponent<VideoPlayer>();
            Assert.True(Engine.RunUntil(() => video.isPlaying, 3));
            // The player's URL comes from the server's /videos lookup, so both the request and the
            // resulting file path are checked.
            Assert.Contains("GET /videos/555001", Db.Requests);
            Assert.EndsWith("/static/video_555001.mp4", video.url);
            // Pause toggles: after one click the time stays fixed over a second, and the second
            // click resumes playback.
            Engine.Click(Find("Pause"));
            double at = video.time;
            Engine.Run(1);
            Assert.Equal(at, video.time);
            Engine.Click(Find("Pause"));
            // The slider value is changed while the mouse is held, as during a drag; after release
            // the player's time matches it to two decimal places.
            Input.SetMouse(Vector3.zero, 0, true);
            Find("Time").GetComponent<Slider>().value = 2.5f;
            Input.SetMouse(Vector3.zero, 0, false);
            Assert.Equal(2.5, video.time, 2);
            Engine.Click(Find("ShowHide"));
            Assert.True(Current().GetComponent<Animator>().GetBool("show"));
            // Mid-video the advance stays locked; it frees only when playback ends, together with
            // the "end" trigger.
            Assert.False(Freed());
            Assert.True(Engine.RunUntil(Freed, 2));
            Assert.True(Current().GetComponent<Animator>().WasTriggered("end"));
        }

        [Fact]
        public void SlidesShowTheServersImagesAndTheLastSlideFreesTheAdvance()
        {
            // Step 1 of class 11 is a slide deck of three items whose images come from the server.
            var slide = Open(1);
            Engine.Run(1.5f);
            var group = slide.transform.Find("Mask/Group");
            Assert.Equal(3, group.childCount);
            Assert.Contains("GET /images/slide_301_2.jpg", Db.Requests);
            // Moving forward from the first slide makes the back button appear, but the advance
            // stays locked until the last slide.
            Engine.Click(Find("BtnForward"));
            Engine.Run(1);
            Assert.True(Find("BtnBack") != null);
            Assert.False(Freed());
            // Pressing at x 100 and releasing at x 50 is a leftward swipe, which moves to the
            // third and last slide, where the forward button is gone.
            Engine.MouseDown(Find("Mask"), new Vector3(100, 0, 0));
            Input.SetMouse(new Vector3(50, 0, 0), 0, true);
            Engine.Run(1);
            Input.SetMouse(new Vector3(50, 0, 0), 0, false);
            Assert.Equal(-800, ((RectTransform)group).anchoredPosition.x);
            Assert.True(Find("BtnForward") == null);
            Assert.True(Freed());
        }

        [Fact]
        public void OneSlideDeckFreesTheAdvanceToTheNextStep()
        {
            // The deck's item count is changed before the scene loads, so its first slide is also
            // its last and the advance frees at once.
            Db.Db["slides"]["301"]["itens"] = 1;
            Open(1);
            Assert.True(Engine.RunUntil(Freed, 2));
            Advance();
            Assert.NotNull(Current().GetComponent<QuestionsController>());
        }

        [Fact]
        public void AnimationPausesAtEachCueForAQuizAConversationAndAPronunciationAndResumes()
        {
            VideoPlayer.defaultUrlLength = 8;
            // The speech cues inside the animation need a microphone device to be listed.
            Microphone.devices = new[] { "Mic" };
            var anime = Open(3);
            var video = anime.GetComponent<VideoPlayer>();
            var animator = anime.GetComponent<Animator>();
            // First cue: a quiz with two options. The video pauses at about 2 s while the quiz is
            // open.
            Assert.True(Engine.RunUntil(() => GameObject.Find("actualQuestion") != null && GameObject.Find("actualQuestion").GetComponentsInChildren<QuestOptionControl>().Length == 2, 10));
            Engine.Run(1);
            Assert.True(video.isPaused);
            Assert.InRange(video.time, 2, 2.1);
            // The option chosen by answersID 10511 is the id later expected among the step's saved
            // answers.
            var blue = GameObject.Find("actualQuestion").GetComponentsInChildren<QuestOptionControl>().First(o => o.answersID == 10511);
            Engine.Click(blue.gameObject);
            // Clicking an option sets Question to 2, the same value the later cues wait for before
            // the test closes them.
            Assert.Equal(2, animator.GetInteger("Question"));
            // The test closes the cue itself by sending DestroyQuestion, after which playback
            // resumes.
            anime.SendMessage("DestroyQuestion");
            Engine.Run(0.5f);
            Assert.True(video.isPlaying);

            // Second cue: a conversation. Its opening post is recognition 1, with Mensagem "hi",
            // and the video stays paused until Say ends it with recognition 2.
            Answered(1);
            Assert.Equal("hi", Db.Recognitions[0].Form["Mensagem"]);
            Assert.True(video.isPaused);
            Assert.True(Say("Hi").Final);
            Assert.True(Engine.RunUntil(() => animator.GetInteger("Question") == 2, 5));
            anime.SendMessage("DestroyQuestion");

            // Third cue: a pronunciation. Recognition 3 carries the phrase and exercise 104, and
            // the two Says that follow are recognitions 4 and 5, the last one final.
            Answered(3);
            Assert.Equal("Good morning", Db.Recognitions[2].Form["Mensagem"]);
            Assert.Equal("104", Db.Recognitions[2].Form["IDExercicio"]);
            Assert.True(Say("Good morning").Validou);
            Assert.True(Say("Thank you").Final);
            Assert.True(Engine.RunUntil(() => animator.GetInteger("Question") == 2, 5));
            anime.SendMessage("DestroyQuestion");
            // Only after the last cue closes does the advance free, and the chosen option's id
            // appears in the answers sent with the step update.
            Assert.False(Freed());
            Assert.True(Engine.RunUntil(Freed, 5));
            Assert.True(animator.WasTriggered("end"));
            Assert.Contains("10511", GeneralScript.instance.api.updateStep.answersdb);
        }

        [Fact]
        public void DialogueTypesEachPhraseWithItsFeelingsAudioAndTransitionAndMirrorsTheBalloonForTheSpeaker()
        {
            var step = Open(7);
            var dialog = step.GetComponent<ChConversations_Controller>();
            var text = Find("Balao/Mensagem").GetComponent<Text>();
            var balloon = Find("Balao").transform;
            // Maps a caller name to its sprite in dialog.images, so each speaker's expected
            // feeling is compared by reference.
            System.Func<string, Sprite> sprite = caller => dialog.images.First(i => i.caller == caller).sprite;
            Assert.True(Engine.RunUntil(() => text.text == "Hi Max! Do you want to play?", 8));
            Assert.Same(sprite("Ch-1_1"), dialog.playerChar1.sprite);
            Assert.Same(sprite("Ch-2_1"), dialog.playerChar2.sprite);
            // A balloon x scale of -1 with right alignment marks one speaker; the next phrase
            // flips to +1 with left alignment, and the third flips back.
            Assert.Equal(-1, balloon.localScale.x);
            Assert.Equal(TextAnchor.UpperRight, text.alignment);
            Assert.Equal("FileAudio_0.mp3", dialog.source.clip.name);
            // Tapping after the first phrase plays the transition video Ts-1 on the background
            // player before the next phrase.
            Tap();
            var background = Find("FundoVideo").GetComponent<VideoPlayer>();
            Engine.Run(0.5f);
            Assert.EndsWith("Ts-1.mp4", background.url);
            Assert.True(background.isPlaying);
            Engine.Run(2);
            Tap();
            Engine.Run(0.5f);
            // Half a second after the transition the text is a strict prefix of the phrase,
            // because it is typed out character by character.
            Assert.StartsWith(text.text, "Yes! Let's play ball!");
            Assert.NotEqual("Yes! Let's play ball!", text.text);
            Assert.True(Engine.RunUntil(() => text.text == "Yes! Let's play ball!", 5));
            Assert.Same(sprite("Ch-1_1"), dialog.playerChar1.sprite);
            Assert.Same(sprite("Ch-2_2"), dialog.playerChar2.sprite);
            Assert.Equal(1, balloon.localScale.x);
            Assert.Equal(TextAnchor.UpperLeft, text.alignment);
            Assert.Equal("FileAudio_2.mp3", dialog.source.clip.name);
            Tap();
            Assert.True(Engine.RunUntil(() => text.text == "Great! Catch!", 5));
            Assert.Same(sprite("Ch-1_2"), dialog.playerChar1.sprite);
            Assert.Equal(-1, balloon.localScale.x);
            // The advance frees only after the tap on the last phrase.
            Assert.False(Freed());
            Tap();
            Assert.True(Engine.RunUntil(Freed, 3));
            Assert.True(step.GetComponent<Animator>().WasTriggered("end"));
        }

        [Fact]
        public void ADialoguesBackgroundVideoIsSavedWhereItIsListedAndAFailedDownloadKeepsIt()
        {
            Open(7);
            // The download is started directly, and the result is listed in the controller's
            // videos with the path it was saved to.
            ApiClass.instance.StartCoroutine(ApiClass.instance.getBackgroundVideo(1, "fundo2"));
            Assert.True(Engine.RunUntil(() => ChConversations_Controller.instance.videos.Any(v => v.nameCaller == "fundo2"), 5));
            string saved = ChConversations_Controller.instance.videos.First(v => v.nameCaller == "fundo2").path;
            Assert.True(System.IO.File.Exists(saved));
            ReadingFile.iploc += "/api"; // the server answers a 404 page there
            ApiClass.instance.StartCoroutine(ApiClass.instance.getBackgroundVideo(1, "fundo2"));
            // The failed download still adds a second entry, while the file at the saved path
            // keeps Placeholders.Mp4 rather than the error response.
            Assert.True(Engine.RunUntil(() => ChConversations_Controller.instance.videos.Count(v => v.nameCaller == "fundo2") == 2, 5));
            Assert.Equal(Placeholders.Mp4, System.IO.File.ReadAllBytes(saved));
        }

        [Fact]
        public void ListenAndRepeatPlaysEachPhraseAndEndsWhenAllWereHeard()
        {
            var step = Open(8);
            Engine.Run(1);
            var options = step.GetComponentsInChildren<ListenRepeat_Option>();
            // The three phrases come from the server, and so does the audio that each option
            // plays.
            Assert.Equal(new[] { "Good morning", "How are you?", "I am fine, thank you" }, options.Select(o => o.transform.Find("TxtPhrase").GetComponent<Text>().text));
            Assert.Contains("GET /audios/listenrepeat_6013.wav", Db.Requests);
            foreach (var option in options)
            {
                // The advance stays locked until every option has been heard once. Each click
                // shows "Listen" with the listen flag set, then "Repeat" again after about a
                // second.
                Assert.False(Freed());
                Engine.Click(option.gameObject);
                Assert.Equal("Listen", option.txtRepeat.text);
                Assert.True(option.GetComponent<Animator>().GetBool("listen"));
                Engine.Run(1.2f);
                Assert.Equal("Repeat", option.txtRepeat.text);
            }
            Assert.True(Freed());
            Assert.True(step.GetComponent<Animator>().WasTriggered("end"));
        }

        [Fact]
        public void ChatTimeSendsTheIntentAndTheRecordedWavAndItsEndGoesToTheNextStep()
        {
            Microphone.devices = new[] { "Mic" };
            Open(5);
            // The opening post sends the intent "pets" with ChatTimeID 702, and the server's reply
            // is the chat's first prompt.
            Assert.Equal("Let's chat! Do you like cats?", Answered(1).TextoAudio);
            Assert.Equal("pets", Db.Recognitions[0].Form["Mensagem"]);
            Assert.Equal("702", Db.Recognitions[0].Form["ChatTimeID"]);
            Assert.True(Say("Yes I do").Validou);
            // The answer post carries the recording as a WAV, whose first four bytes are "RIFF",
            // with an empty message.
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(Db.Recognitions[1].Audio, 0, 4));
            Assert.Equal("", Db.Recognitions[1].Form["Mensagem"]);
            Assert.True(Say("Meow").Final);
            // The final answer moves the class on by itself; the test waits until minExercises
            // passes 5, the step Open resumed at.
            Assert.True(Engine.RunUntil(() => GeneralScript.instance.minExercises > 5, 10));
        }

        [Fact]
        public void PronunciationExerciseSendsEachPhraseAndEndsOnTheExercisesEndScreen()
        {
            Microphone.devices = new[] { "Mic" };
            // Class 13 at step 1; txtError shows the phrase the child must say.
            var phrase = Open(1, 13).transform.Find("txtError").GetComponent<Text>();
            Assert.Equal("Good morning", Answered(1).ExemploResposta);
            Assert.Equal("Good morning", phrase.text);
            Assert.Equal("3", Db.Recognitions[0].Form["Modo"]);
            Assert.Equal("Good morning", Db.Recognitions[0].Form["Mensagem"]);
            // A wrong phrase is not validated and the phrase stays. The right one is validated and
            // moves on to the next phrase.
            Assert.False(Say("Good night").Validou);
            Assert.True(Say("Good morning").Validou);
            Assert.Equal("Thank you", phrase.text);
            Assert.True(Say("Thank you").Final);
            // After the last phrase the class moves to its end screen step.
            Assert.True(Engine.RunUntil(() => Current().GetComponent<endController>() != null, 5));
        }

        [Fact]
        public void ConversationRetriesAfterSilenceAndShowsTheExampleWhenTheChildSaysNothing()
        {
            Microphone.devices = new[] { "Mic" };
            var face = Open(4);
            var example = face.transform.Find("txtError").GetComponent<Text>();
            Answered(1);
            // Silence is flagged on post 2, and the reply counts one retry (Vezes 1) with a prompt
            // to speak up.
            var retry = Say(null);
            Assert.True(Db.Recognitions[1].Silent);
            Assert.Equal(1, retry.Vezes);
            Assert.StartsWith("I can't hear you.", retry.TextoAudio);
            Assert.False(example.gameObject.activeSelf);
            // The example appears only after a wait of up to 40 s with no new post, since the
            // count stays at 2.
            Assert.True(Engine.RunUntil(() => example.gameObject.activeSelf, 40));
            Assert.Equal("My name is Ana", example.text);
            Assert.Equal(2, Db.Recognitions.Count);
            Assert.True(Say("My name is Ana").Validou);
        }

        [Fact]
        public void TheChosenMicrophoneIsTheOneTheConversationRecords()
        {
            Microphone.devices = new[] { "Built-in", "USB" };
            Open(5);
            Assert.True(Engine.Click(GameObject.Find("BtnMics")));
            var mics = GameObject.Find("Mics").GetComponentsInChildren<MicChooseController>();
            // The list labels devices by index, not by name, and the first one starts out chosen.
            Assert.Equal(new[] { "0", "1" }, mics.Select(m => m.transform.Find("TxtMic").GetComponent<Text>().text));
            Assert.Same(GeneralScript.instance.micChosenOne, mics[0].GetComponent<Image>().sprite);
            Assert.True(Engine.Click(mics[1].gameObject));
            // After the second device is clicked, CheckMicro returns its index 1 and the two
            // sprites swap.
            Assert.Equal(1, ReadingFile.instance.CheckMicro());
            Assert.Same(GeneralScript.instance.micChosenOne, mics[1].GetComponent<Image>().sprite);
            Assert.Same(GeneralScript.instance.micNotChosenOne, mics[0].GetComponent<Image>().sprite);
            Answered(1);
            Engine.MouseDown(GameObject.Find("Micro"));
            Engine.Run(0.5f);
            // While the button is held, only the chosen device records.
            Assert.True(Microphone.IsRecording("USB"));
            Assert.False(Microphone.IsRecording("Built-in"));
            Engine.MouseUp(GameObject.Find("Micro"));
        }
    }
}
