using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Program.Tests
{
    /// <summary>The media and speech steps of class 11 "Meet Zoe", each reached from the class player.</summary>
    public class MediaStepTests : World
    {
        static LessonsServer.State Db { get { return LessonsServer.Data; } }
        static bool Freed() { return GameObject.Find("Avancar") != null; }
        static GameObject Find(string path) { return GameObject.Find("GeneralScript/2/" + path); }

        /// <summary>Class 11 resumed at a step (0-based) and started with the step list's start button.</summary>
        static GameObject Open(int step)
        {
            Db.Progress["1001/11"] = new LessonsServer.Progress { idstepclass = 1, actualExercise = step, continueClass = 1, idusers = 1001, idclasses = 11, idunits = 1 };
            PlayerPrefs.SetString("NomeAula", "Meet Zoe");
            PlayerPrefs.SetInt("idClass", 11);
            Engine.LoadScene(1);
            Assert.True(Engine.RunUntil(() => GeneralScript.instance != null && GeneralScript.instance.stepsReady && Steps().Length == 9));
            StartClass();
            return Current();
        }

        /// <summary>Runs until the recognizer has had that many posts and Zoe answers (the microphone hides while she talks).</summary>
        static LessonsServer.Answer Answered(int posts)
        {
            bool ok = Engine.RunUntil(() => Db.Recognitions.Count == posts && GameObject.Find("Micro") == null, 10);
            if (!ok) System.IO.File.WriteAllLines("/tmp/i4log.txt", Engine.Errors.Concat(Engine.Log).Concat(Db.Requests).Concat(Db.Recognitions.Select(r => string.Join(",", r.Form.Where(k => k.Key != "Arquivo")) + " => " + r.Answer.TextoAudio)));
            Engine.Log.Add("ANSWERED " + Time.time);
            Assert.True(ok);
            return Db.Recognitions.Last().Answer;
        }

        /// <summary>Waits for the microphone and holds it a second while the recognizer will hear the phrase (null: silence).</summary>
        static LessonsServer.Answer Say(string heard)
        {
            Assert.True(Engine.RunUntil(() => GameObject.Find("Micro") != null, 20));
            if (heard != null) Db.Heard.Enqueue(heard);
            Engine.Log.Add("CLIP " + (Object.FindObjectOfType<Conversation>().source.clip == null) + " " + Object.FindObjectOfType<Conversation>().source.isPlaying);
            Engine.Log.Add("DOWN " + Engine.MouseDown(GameObject.Find("Micro")) + " " + Time.time);
            for (int k = 0; k < 60; k++) { Engine.Step(); var an = GameObject.Find("GeneralScript/2"); Engine.Log.Add(Time.time + " kids " + (an == null ? "none" : string.Join(",", an.GetComponentsInChildren<Transform>(true).Where(t => t.parent == an.transform).Select(t => t.name + ":" + t.gameObject.activeSelf)))); }
            Engine.Log.Add("UP " + Engine.MouseUp(GameObject.Find("Micro")) + " " + Time.time);
            return Answered(Db.Recognitions.Count + 1);
        }

        [Fact]
        public void VideoStepPlaysTheHostsLinkPausesSeeksAndFreesTheAdvanceAtItsEnd()
        {
            EnterClass("Meet Zoe");
            StartClass();
            var video = Current().GetComponent<VideoPlayer>();
            Assert.True(Engine.RunUntil(() => video.isPlaying, 3));
            Assert.Contains("GET /videos/555001", Db.Requests);
            Assert.EndsWith("/static/video_555001.mp4", video.url);
            Engine.Click(Find("Pause"));
            double at = video.time;
            Engine.Run(1);
            Assert.Equal(at, video.time);
            Engine.Click(Find("Pause"));
            Input.SetMouse(Vector3.zero, 0, true);
            Find("Time").GetComponent<Slider>().value = 2.5f;
            Input.SetMouse(Vector3.zero, 0, false);
            Assert.Equal(2.5, video.time, 2);
            Engine.Click(Find("ShowHide"));
            Assert.True(Current().GetComponent<Animator>().GetBool("show"));
            Assert.False(Freed());
            Assert.True(Engine.RunUntil(Freed, 2));
            Assert.True(Current().GetComponent<Animator>().WasTriggered("end"));
        }

        [Fact]
        public void SlidesShowTheServersImagesAndTheLastSlideFreesTheAdvance()
        {
            var slide = Open(1);
            Engine.Run(1.5f);
            var group = slide.transform.Find("Mask/Group");
            Assert.Equal(3, group.childCount);
            Assert.Contains("GET /images/slide_301_2.jpg", Db.Requests);
            Engine.Click(Find("BtnForward"));
            Engine.Run(1);
            Assert.True(Find("BtnBack") != null);
            Assert.False(Freed());
            Engine.MouseDown(Find("Mask"), new Vector3(100, 0, 0));
            Input.SetMouse(new Vector3(50, 0, 0), 0, true);
            Engine.Run(1);
            Input.SetMouse(new Vector3(50, 0, 0), 0, false);
            Assert.Equal(-800, ((RectTransform)group).anchoredPosition.x);
            Assert.True(Find("BtnForward") == null);
            Assert.True(Freed());
        }

        [Fact]
        public void AnimationPausesAtEachCueForAQuizAConversationAndAPronunciationAndResumes()
        {
            VideoPlayer.defaultUrlLength = 8;
            Microphone.devices = new[] { "Mic" };
            var anime = Open(3);
            var video = anime.GetComponent<VideoPlayer>();
            var animator = anime.GetComponent<Animator>();
            Assert.True(Engine.RunUntil(() => GameObject.Find("actualQuestion") != null && GameObject.Find("actualQuestion").GetComponentsInChildren<QuestOptionControl>().Length == 2, 10));
            Engine.Run(1);
            Assert.True(video.isPaused);
            Assert.InRange(video.time, 2, 2.1);
            var blue = GameObject.Find("actualQuestion").GetComponentsInChildren<QuestOptionControl>().First(o => o.answersID == 10511);
            Engine.Click(blue.gameObject);
            Assert.Equal(2, animator.GetInteger("Question"));
            anime.SendMessage("DestroyQuestion");
            Engine.Run(0.5f);
            Assert.True(video.isPlaying);

            Answered(1);
            Assert.Equal("hi", Db.Recognitions[0].Form["Mensagem"]);
            Assert.True(video.isPaused);
            Assert.True(Say("Hi").Final);
            Assert.True(Engine.RunUntil(() => animator.GetInteger("Question") == 2, 5));
            anime.SendMessage("DestroyQuestion");

            Answered(3);
            Assert.Equal("Good morning", Db.Recognitions[2].Form["Mensagem"]);
            Assert.Equal("104", Db.Recognitions[2].Form["IDExercicio"]);
            Assert.True(Say("Good morning").Validou);
            Assert.True(Say("Thank you").Final);
            Assert.True(Engine.RunUntil(() => animator.GetInteger("Question") == 2, 5));
            anime.SendMessage("DestroyQuestion");
            Assert.False(Freed());
            Assert.True(Engine.RunUntil(Freed, 5));
            Assert.True(animator.WasTriggered("end"));
            Assert.Contains("10511", GeneralScript.instance.api.updateStep.answersdb);
        }
    }
}
