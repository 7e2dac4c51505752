// The example's scenes: scene 0 (menu) and scene 1 (class player) with the prefabs they load, built in code.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static class Scenes
    {
        /// <summary>The login file the menu reads; the host points it at the stand-in server.</summary>
        public static string LoginFile = Path.Combine(Path.GetTempPath(), "login.txt");

        public static void WriteLogin(string server, string user, string password, int userType, string db = "escola", string idUnit = "1")
        {
            File.WriteAllText(LoginFile, db + ".dbo." + ";" + user + ";" + password + ";" + server + ";" + idUnit + ";" + userType);
        }

        /// <summary>Registers both scenes; the caller then loads scene 0.</summary>
        public static void Register()
        {
            Engine.AddScene(0, "Menu", Menu);
            Engine.AddScene(1, "DoingClass", Class);
        }

        static GameObject Reading()
        {
            var reading = Root("ReadingFile");
            reading.AddComponent<ReadingFile>().filePath = LoginFile;
            return reading;
        }

        public static void Menu()
        {
            if (ReadingFile.instance == null) Reading();
            var cam = Root("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();

            var menu = Root("MenuController");
            var canvas = Root("Canvas");
            Text(canvas, "txtClass");
            Text(canvas, "txtError");
            Child(canvas, "Content Aulas");
            Child(canvas, "ImgDistance");
            Add<Image>(canvas, "ImgChangeScene");
            Text(canvas, "HideText", "Loading");
            var anime = Child(canvas, "ControlAnime");
            anime.AddComponent<Animator>();
            anime.AddComponent<AnimeMenuSupport>();

            menu.AddComponent<CacheController>();
            menu.AddComponent<APIMenu>();
            var controller = menu.AddComponent<MenuController>();
            Button(canvas, "Left", () => controller.ChangeCourse(-1));
            Button(canvas, "Right", () => controller.ChangeCourse(1));
            Button(canvas, "Scroll", controller.Scroll);
            controller.colorsGroup = new System.Collections.Generic.List<MenuController.ColorGroup> {
                new MenuController.ColorGroup { clara = Color.white, escura = Color.blue, contrastColor = Color.yellow },
                new MenuController.ColorGroup { clara = Color.yellow, escura = Color.red, contrastColor = Color.black } };
            controller.prefabClass = Prefab("Menu/Class", card =>
            {
                var control = card.AddComponent<ClassControl>();
                card.AddComponent<Image>();
                card.AddComponent<Button>().onClick.AddListener(control.enterClass);
                var group = Child(card, "Group");
                group.AddComponent<Image>();
                Add<Image>(group, "Cadeado");
                Add<Image>(group, "Mask");
                Add<Image>(group, "Fundo");
                Text(group, "Name");
                Text(group, "Description");
                var thumb = Child(card, "Thumb Mask");
                thumb.AddComponent<Image>();
                Add<Image>(thumb, "Screen");
                Add<Menu_CreateItens>(card, "Itens");
            });
            Activate();
        }

        public static void Class()
        {
        }
    }
}
