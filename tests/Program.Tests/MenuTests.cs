/*
 * Runs the menu scene on the login file the fixture writes, checking which courses and class cards
 * show and which are padlocked for student, teacher and demo logins. It also covers switching
 * courses, opening classes, reusing cached class lists, and failing on a wrong password or a
 * missing login file. OpenMenu waits until the cards carry class names. Card and Menu read each
 * card, and LessonsServer.Data.Requests shows what the app asked the server for.
 */
using System.Linq;
using Host;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class MenuTests : World
    {
        static string Title() { return GameObject.Find("txtClass").GetComponent<Text>().text; }

        [Fact]
        public void StudentSeesCoursesClassesAndPadlocks()
        {
            OpenMenu();
            // The default login the fixture writes, user 1001 as a student, stores a token once
            // the menu has loaded.
            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("token")));
            Assert.Equal("Kids English 1", Title());
            Assert.False(Menu.Locked(Card("Meet the class")));
            Assert.Equal("Every kind of step", Menu.Description(Card("Meet the class")));
            Assert.True(Menu.Locked(Card("Colours")));
            Assert.True(Menu.Locked(Card("Demo Lesson")));
            // The fetched class lists are written to the cache file that a later start reads.
            Assert.True(new CacheController().HasFile("ClassLists.txt"));
        }

        [Fact]
        public void ChangeCourseShowsTheOtherCourse()
        {
            OpenMenu();
            // The names are recorded so that ChangeCourse(1) followed by ChangeCourse(-1) can be
            // shown to return the same cards.
            var first = Menu.Cards().Select(Menu.Name).ToList();
            MenuController.instance.ChangeCourse(1);
            Engine.Run(0.5f);
            Assert.Equal("Kids English 2", Title());
            Assert.NotEqual(first, Menu.Cards().Select(Menu.Name).ToList());
            MenuController.instance.ChangeCourse(-1);
            Engine.Run(0.5f);
            Assert.Equal(first, Menu.Cards().Select(Menu.Name).ToList());
        }

        [Fact]
        public void OpeningAClassLoadsTheClassSceneAndADisabledOneDoesNot()
        {
            OpenMenu();
            // A locked card leaves the menu in scene 0. An open card loads scene 1 and stores the
            // class name and id that the class scene reads.
            Menu.Open(Card("Colours"));
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Menu.Open(Card("Meet the class"));
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("Meet the class", PlayerPrefs.GetString("NomeAula"));
            Assert.Equal(11, PlayerPrefs.GetInt("idClass"));
        }
    
        [Fact]
        public void TeacherGetsEveryCourseWithEveryClassOpen()
        {
            // User type 1 is a teacher by the test's name; the teacher's courses come from
            // getRobotCourses, and a class in the second course is open.
            Login("2001", "teach123", 1);
            OpenMenu();
            Assert.Contains("GET /api/courses/getRobotCourses", LessonsServer.Data.Requests);
            MenuController.instance.ChangeCourse(1);
            Engine.Run(0.5f);
            Assert.False(Menu.Locked(Card("Food")));
        }

        [Fact]
        public void DemoUserHasOnlyTheDemoClassOpen()
        {
            // With user type 2 (demo), only the demo class is open, and it appears exactly once.
            Login("190001", "demo", 2);
            OpenMenu();
            Assert.False(Menu.Locked(Card("Demo Lesson")));
            Assert.True(Menu.Locked(Card("Meet the class")));
            Assert.Single(Menu.Cards(), c => Menu.Name(c) == "Demo Lesson");
        }

        [Fact]
        public void TheLoginWriteFileWritesStaysInTheAppsOwnFolderThroughTheMenusCleanUp()
        {
            // WriteFile places login.txt somewhere under persistentDataPath; it is copied to the
            // path the menu reads, and it must still exist after the menu has loaded.
            new GameObject("Login").AddComponent<WriteFile>().CreateFile("1001", "abc123", "school", ServerHost, "1", "0");
            string written = System.IO.Directory.GetFiles(Application.persistentDataPath, "login.txt", System.IO.SearchOption.AllDirectories).Single();
            System.IO.File.Copy(written, Scenes.LoginFile, true);
            OpenMenu();
            Assert.Equal("Kids English 1", Title());
            Assert.True(System.IO.File.Exists(written));
        }

        [Fact]
        public void NextStartReusesTheCachedClassLists()
        {
            OpenMenu();
            // Reloading the menu makes no new class-list requests, yet the description still
            // shows, so it comes from the cache.
            int asked = LessonsServer.Data.Requests.Count(r => r.Contains("getClassEnByCourse"));
            Engine.LoadScene(0);
            Engine.Run(0.1f);
            OpenMenu();
            Assert.Equal(asked, LessonsServer.Data.Requests.Count(r => r.Contains("getClassEnByCourse")));
            Assert.Equal("Every kind of step", Menu.Description(Card("Meet the class")));
        }

        [Fact]
        public void WrongPasswordLeavesNoToken()
        {
            // With a wrong password no token is kept and every card stays blank.
            Login("1001", "wrong", 0);
            Engine.LoadScene(0);
            Engine.Run(3f);
            Assert.False(PlayerPrefs.HasKey("token"));
            Assert.All(Menu.Cards(), c => Assert.Equal("", Menu.Name(c)));
        }
    
        [Fact]
        public void MissingLoginFileIsReportedAndNothingLoads()
        {
            // Without the login file the menu sets canGo to false, shows the error, and sends no
            // request at all.
            System.IO.File.Delete(Scenes.LoginFile);
            Engine.LoadScene(0);
            Engine.Run(2f);
            Assert.False(ReadingFile.instance.canGo);
            Assert.Equal("Login file not found", GameObject.Find("txtError").GetComponent<Text>().text);
            Assert.Empty(LessonsServer.Data.Requests);
        }
    }
}
