using System;
using System.Linq;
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

        protected World()
        {
            LessonsServer.Reset();
            Engine.Reset();
            Scenes.Register();
            Login("1001", "zoe123", 0);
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

        protected ClassControl Card(string name) { return Menu.Cards().First(c => Menu.Name(c) == name); }

        public virtual void Dispose()
        {
            Assert.Empty(Engine.Errors);
        }
    }
}
