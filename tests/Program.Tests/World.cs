using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>The shared fixture: the stand-in server in-process, a login file, a fresh engine world per test.</summary>
    public abstract class World : IDisposable
    {
        protected static readonly string Address = LessonsServer.Start();
        protected static string ServerHost { get { return Address.Replace("http://", ""); } }

        /// <summary>The scripts' static fields as a fresh start of the app has them.</summary>
        static readonly Dictionary<FieldInfo, object> statics = typeof(GeneralScript).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

        protected World()
        {
            foreach (var s in statics) s.Key.SetValue(null, s.Value);
            LessonsServer.Reset();
            Engine.Reset();
            Scenes.Register();
            Login("1001", "abc123", 0);
        }

        protected void Login(string user, string password, int userType)
        {
            Scenes.WriteLogin(ServerHost, user, password, userType);
        }

        /// <summary>Loads the menu and runs until its cards show their classes.</summary>
        protected void OpenMenu()
        {
            Engine.LoadScene(0);
            Assert.True(Engine.RunUntil(() => Menu.Cards().Any(c => Menu.Name(c) != "") && MenuController.instance.listedCourses));
            Engine.Run(0.5f);
        }

        /// <summary>From the menu, opens the class as a user would and runs until its steps are listed.</summary>
        protected void EnterClass(string name)
        {
            OpenMenu();
            Menu.Open(Card(name));
            Assert.True(Engine.RunUntil(() => GeneralScript.instance != null && GeneralScript.instance.stepsReady
                && Steps().Length == GeneralScript.instance.etapa.Length));
        }

        /// <summary>Loads the class scene as the menu's class choice does, and runs until its steps are listed.</summary>
        protected static void OpenClass(int id, string name)
        {
            PlayerPrefs.SetString("NomeAula", name);
            PlayerPrefs.SetInt("idClass", id);
            KeepToken();
            Engine.LoadScene(1);
            Engine.Step();
            Assert.True(Engine.RunUntil(() => GeneralScript.instance != null && GeneralScript.instance.stepsReady
                && Steps().Length == GeneralScript.instance.etapa.Length));
        }

        /// <summary>The token the menu's login keeps, for a test that opens the class scene without the menu.</summary>
        protected static void KeepToken()
        {
            LessonsServer.Data.Tokens["tok-test"] = "1001";
            PlayerPrefs.SetString("token", "tok-test");
        }

        protected static Step_Control[] Steps() { return GameObject.Find("ContentSteps").GetComponentsInChildren<Step_Control>(); }

        /// <summary>The step list's start button: the class begins at the chosen step.</summary>
        protected static void StartClass()
        {
            Assert.True(Engine.Click(GameObject.Find("Player/Start")));
            Engine.Run(1.5f);
            Advance();
        }

        /// <summary>The advance button, then frames until the next step shows.</summary>
        protected static void Advance()
        {
            Assert.True(Engine.Click(GameObject.Find("Avancar")));
            Engine.Run(2f);
        }

        /// <summary>The object of the step on screen (GeneralScript names it "2").</summary>
        protected static GameObject Current() { return GameObject.Find("GeneralScript/2"); }

        protected ClassControl Card(string name) { return Menu.Cards().First(c => Menu.Name(c) == name); }

        public virtual void Dispose()
        {
            Assert.Empty(Engine.Errors);
        }
    }
}
