using Xunit;

namespace Program.Tests
{
    public class GameStepTests : GameTest
    {
        [Fact]
        public void GameStepStartsTheGameAndReportsItsEnd()
        {
            var game = StartGame("Finish", g => g.AddComponent<FinishedAudio>());
            Assert.False(UnityEngine.GameObject.Find("Avancar") != null);
            game.SendMessage("win");
            AssertEnded(true);
            Assert.Equal("1", Reported()["note"]);
        }
    }
}
