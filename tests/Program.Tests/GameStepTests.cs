/*
 * Runs the game step of class 12, as set up by GameTest.StartGame, through three outcomes. The
 * first is a win reported by the game itself; the second is a finish that GameControl must count
 * as lost. The third is leaving mid-game, which must destroy the game, save the step and pass
 * through scene 1 on the way to the menu at scene 0.
 */
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    public class GameStepTests : GameTest
    {
        [Fact]
        public void GameStepStartsTheGameAndReportsItsEnd()
        {
            var game = StartGame("Finish", g => g.AddComponent<FinishedAudio>());
            // Avancar stays hidden while the game runs; AssertEnded expects it to be present after
            // the end.
            Assert.False(UnityEngine.GameObject.Find("Avancar") != null);
            game.SendMessage("win");
            AssertEnded(true);
            Assert.Equal("1", Reported()["note"]);
        }

        [Fact]
        public void AGameFinishedAsFailedEndsOnceAsLost()
        {
            StartGame("Fail", g => g.AddComponent<GamesResourcesFinder>());
            GameControl.instance.FinishGame(true);
            AssertEnded(false);
            // Only one game record is posted for this end.
            Assert.Single(LessonsServer.Data.Games);
        }

        [Fact]
        public void LeavingDuringAGameEndsItSavesTheProgressAndLoadsTheMenu()
        {
            var game = StartGame("Leave", g => g.AddComponent<GamesResourcesFinder>());
            int saved = LessonsServer.Data.StepUpdates.Count;
            Assert.True(Engine.Click(GameObject.Find("Sair")));
            Assert.True(Engine.Click(GameObject.Find("GoOutScreen/Yes")));
            Assert.True(Engine.RunUntil(() => game == null, 5));
            // Scene 1 is reached first, and the menu (scene 0) loads after it.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(saved + 1, LessonsServer.Data.StepUpdates.Count);
            // "2" is the game step's 0-based index, the step StartGame resumed at.
            Assert.Equal("2", LessonsServer.Data.StepUpdates.Last()["actualExercise"]);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 0, 5));
        }
    }
}
