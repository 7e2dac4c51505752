using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>A mini-game reached from its game step: class 12 resumed at its "Jogo" step, which names the game's tag.</summary>
    public abstract class GameTest : World
    {
        /// <summary>Registers Games/tag/Info and Games/tag/Game (built by the test), opens the game step and starts the game
        /// with its start button, as GamePage does; returns the running game.</summary>
        protected GameObject StartGame(string tag, Action<GameObject> build)
        {
            LessonsServer.Data.Db["contents"]["12"][2]["description"] = "Game <<" + tag + ">>";
            LessonsServer.Data.Progress["1001/12"] = new LessonsServer.Progress { idstepclass = 1, actualExercise = 2, continueClass = 1, idusers = 1001, idclasses = 12, idunits = 1, answersdb = "" };
            Build.Prefab("Games/" + tag + "/Info", i =>
            {
                var info = i.AddComponent<GameInfo>();
                info.gameName = tag + " game";
                info.gameDesc = "Play " + tag;
                info.music = GameInfo.Music.nenhuma;
            });
            Build.Prefab("Games/" + tag + "/Game", build);
            PlayerPrefs.SetString("NomeAula", "Numbers");
            PlayerPrefs.SetInt("idClass", 12);
            Engine.LoadScene(1);
            Engine.Step();
            Assert.True(Engine.RunUntil(() => GeneralScript.instance != null && GeneralScript.instance.stepsReady && Steps().Length == 3));
            StartClass();
            Assert.Equal(tag + " game", PageText(0));
            Assert.True(Engine.Click(GameObject.Find("GeneralScript/2/StartGame")));
            Assert.True(Engine.RunUntil(() => GameControl.instance.gameCreate != null, 5));
            Engine.Step();
            return GameControl.instance.gameCreate;
        }

        /// <summary>A text of the game step's card: 0 is the title ("Congratulations!" or "Too bad" at the end).</summary>
        protected static string PageText(int i) { return GameObject.Find("GeneralScript/2").GetComponentsInChildren<Text>()[i].text; }

        /// <summary>What the game step posted to insertZoeUserGames (null when nothing was).</summary>
        protected static Dictionary<string, string> Reported() { return LessonsServer.Data.Games.LastOrDefault(); }

        /// <summary>Runs until GameControl has ended the game, and checks the step was freed and reported.</summary>
        protected static void AssertEnded(bool won)
        {
            Assert.True(Engine.RunUntil(() => !GameControl.instance.inGame && GameControl.instance.ended, 120));
            Engine.Run(0.5f);
            Assert.Equal(won ? "Congratulations!" : "Too bad", PageText(0));
            Assert.NotNull(Reported());
            Assert.Equal("802", Reported()["idgames"]);
            Assert.True(GameObject.Find("Avancar") != null);
        }
    }
}
