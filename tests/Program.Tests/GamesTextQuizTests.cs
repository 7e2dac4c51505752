using System;
using System.Collections;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.TQ;

namespace Program.Tests
{
    public class GamesTextQuizTests : GameTest
    {
        [Theory]
        [InlineData(typeof(ControlQuestions1))]
        [InlineData(typeof(ControlQuestionsA))]
        [InlineData(typeof(Ctrl292))]
        [InlineData(typeof(CtrlSports7))]
        [InlineData(typeof(CtrlImagesA9))]
        public void OptionQuizPlaysToTheWin(Type type)
        {
            StartGame(type.Name, g =>
            {
                var c = g.AddComponent(type);
                var b = Options(g, 4);
                Build.Text(g, "Enunciado");
                Build.Add<Animator>(g, "MainAnimation");
                Build.Add<Image>(g, "Image");
                Build.Add<Image>(g, "ImageSport");
                Set(c, "audio", g.AddComponent<AudioSource>());
                for (int i = 1; i <= 3; i++) Set(c, "imgOp_0" + i, b[i - 1].image);
                Questions(c, "Which one barks?|dog|cat|dog|cow|hen", "The sky is...|blue|red|green|blue|pink");
            });
            Assert.Equal("dog", Shown("TextOp2"));
            Assert.True(Engine.Click(GameObject.Find("Op2")));
            Assert.Equal("red", Shown("TextOp1"));
            Assert.True(Engine.Click(GameObject.Find("Op1")));
            Assert.Equal("Wrong", Shown("TextOp1"));
            Assert.True(Engine.Click(GameObject.Find("Op3")));
            Assert.False(GameControl.instance.ended);
            AssertEnded(true);
        }
    }

    /// <summary>Prefab-building helpers for the text quizzes.</summary>
    static class TQ
    {
        /// <summary>Buttons Op1..On with labels TextOp1..n; a click sends its label to the game's VerificaResposta (the inspector's listener).</summary>
        public static Button[] Options(GameObject parent, int n)
        {
            return Enumerable.Range(1, n).Select(i =>
            {
                var b = Build.Button(parent, "Op" + i);
                var l = Build.Text(b.gameObject, "TextOp" + i);
                b.onClick.AddListener(() => l.transform.root.gameObject.SendMessage("VerificaResposta", l));
                return b;
            }).ToArray();
        }

        public static void Set(object o, string field, object v) { o.GetType().GetField(field)?.SetValue(o, v); }

        /// <summary>Fills Questoes from rows "statement|right|option1|option2|...": fields named enunciado and certo get
        /// the first two, the other string fields the rest in order.</summary>
        public static void Questions(Component c, params string[] rows)
        {
            var list = (IList)c.GetType().GetField("Questoes").GetValue(c);
            var t = list.GetType().GetGenericArguments()[0];
            foreach (var row in rows)
            {
                var v = row.Split('|');
                var o = Activator.CreateInstance(t);
                int k = 2;
                foreach (var f in t.GetFields().Where(f => f.FieldType == typeof(string)))
                    f.SetValue(o, f.Name.ToLower() == "enunciado" ? v[0] : f.Name.ToLower() == "certo" ? v[1] : k < v.Length ? v[k++] : "");
                list.Add(o);
            }
        }

        public static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    }
}
