using System.Linq;
using Host;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class ClassTests : World
    {
        [Fact]
        public void OpeningAClassListsItsStepsLockedPastTheProgress()
        {
            EnterClass("Numbers");
            var steps = Steps();
            Assert.Equal(3, steps.Length);
            Assert.True(steps[0].reached);
            Assert.False(steps[1].reached);
            Assert.Contains("POST /api/classes/insertStepClass", LessonsServer.Data.Requests);
            StartClass();
            Assert.NotNull(Current().GetComponent<QuestionsController>());
        }
    }
}
