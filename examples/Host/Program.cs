// The example: does Unity's part for the menu (and the class it opens) against the stand-in server.
using System;
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The --log flag sets Engine.Echo and is then removed from args, so the user, password
            // and user-type arguments keep their positions whether or not it is given.
            Engine.Echo = args.Contains("--log");
            args = args.Where(a => a != "--log").ToArray();
            string address = LessonsServer.Start();
            Console.WriteLine("Lessons server stand-in at " + address);
            // Missing arguments fall back to the defaults written here. A third argument goes
            // through int.Parse, which throws on text that is not a number, and the user type is 0
            // when no third argument is given.
            string user = args.Length > 0 ? args[0] : "1001", password = args.Length > 1 ? args[1] : "abc123";
            Scenes.WriteLogin(address.Replace("http://", ""), user, password, args.Length > 2 ? int.Parse(args[2]) : 0);
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(0);
            // A false result from RunUntil means no card ever showed a non-empty name. This is
            // reported as a refused login, and the server is stopped before returning.
            if (!Engine.RunUntil(() => Menu.Cards().Any(c => Menu.Name(c) != "")))
            {
                Console.WriteLine("No classes listed: the login was refused");
                LessonsServer.Stop();
                return;
            }
            var controller = MenuController.instance;
            // One pass per course: the listing is printed first and ChangeCourse(1) comes last, so
            // the next pass shows the next course.
            for (int course = 0; course < controller.classInfos.Count; course++)
            {
                Engine.Run(0.5f);
                Console.WriteLine("Course: " + GameObject.Find("txtClass").GetComponent<Text>().text);
                // Only cards whose sibling index is below their course's info count are printed;
                // with 3 infos, the cards at indices 0, 1 and 2 are listed.
                foreach (var card in Menu.Cards().Where(c => c.transform.GetSiblingIndex() < c.thisClasInfo.infos.Count))
                    Console.WriteLine("  " + (Menu.Locked(card) ? "[locked] " : "[open]   ") + Menu.Name(card) + " - " + Menu.Description(card));
                controller.ChangeCourse(1);
            }
            Engine.Run(0.5f);
            // First throws InvalidOperationException if every card is locked.
            var open = Menu.Cards().First(c => !Menu.Locked(c));
            Console.WriteLine("Opening " + Menu.Name(open));
            Menu.Open(open);
            Console.WriteLine("Scene: " + SceneManager.GetActiveScene().buildIndex + " " + SceneManager.GetActiveScene().name);
            Console.WriteLine("PlayerPrefs: NomeAula=" + PlayerPrefs.GetString("NomeAula") + ", Desc=" + PlayerPrefs.GetString("Desc") + ", idClass=" + PlayerPrefs.GetInt("idClass"));
            ClassPlayer.Show();
            foreach (var error in Engine.Errors) Console.WriteLine(error);
            LessonsServer.Stop();
        }
    }

    /// <summary>What a user sees and does on the menu's class cards.</summary>
    public static class Menu
    {
        public static ClassControl[] Cards()
        {
            var content = GameObject.Find("Content Aulas");
            // Returns an empty array while no "Content Aulas" object exists, for example before
            // the menu scene is built.
            return content == null ? new ClassControl[0] : content.GetComponentsInChildren<ClassControl>();
        }
        /// <summary>
        /// Name and Description read the first and second Text in child order; in the card prefab
        /// these are the Name and Description texts under Group.
        /// </summary>
        public static string Name(ClassControl card) { return card.GetComponentsInChildren<Text>()[0].text; }
        public static string Description(ClassControl card) { return card.GetComponentsInChildren<Text>()[1].text; }
        /// <summary>
        /// A card counts as locked while its first child, Group in the prefab, still has a child
        /// named Cadeado.
        /// </summary>
        public static bool Locked(ClassControl card) { return card.transform.GetChild(0).Find("Cadeado") != null; }

        /// <summary>Clicks the card; the menu's animation then reaches its ChangeScene event.</summary>
        public static void Open(ClassControl card)
        {
            Engine.Click(card.gameObject);
            var anime = GameObject.Find("ControlAnime");
            // ChangeScene is sent only when AnimeMenuSupport recorded this card, so a click that
            // was not taken opens nothing.
            if (anime.GetComponent<AnimeMenuSupport>().classControl == card) anime.SendMessage("ChangeScene");
            Engine.Run(0.1f);
        }
    }

    /// <summary>What a user sees and does in the class player: the steps, the start, the first exercise.</summary>
    public static class ClassPlayer
    {
        public static void Show()
        {
            // Waits until GeneralScript exists, reports stepsReady, and has one child under
            // ContentSteps for each entry in etapa.
            Engine.RunUntil(() => GeneralScript.instance != null && GeneralScript.instance.stepsReady
                && GameObject.Find("ContentSteps").transform.childCount == GeneralScript.instance.etapa.Length);
            // step.index starts at 0, so index 0 is printed as "Step 1".
            foreach (var step in GameObject.Find("ContentSteps").GetComponentsInChildren<Step_Control>())
                Console.WriteLine("  Step " + (step.index + 1) + (step.reached ? " [open]   " : " [locked] ") + Build.Texts(step.gameObject));
            Engine.Click(GameObject.Find("Player/Start"));
            Engine.Run(1.5f);
            Engine.Click(GameObject.Find("Avancar"));
            Engine.Run(2f);
            // The path finds the child named "2" under GeneralScript, which Scenes.Class creates
            // for the step being shown.
            var question = GameObject.Find("GeneralScript/2");
            Console.WriteLine("Step shown: " + Build.Texts(question));
            var options = question.GetComponentsInChildren<QuestOptionControl>();
            // With no options, the step is only printed and no answer is given.
            if (options.Length == 0) return;
            Console.WriteLine("Answering: " + options[0].GetComponentInChildren<Text>().text);
            Engine.Click(options[0].gameObject);
            Engine.Run(0.5f);
            Console.WriteLine("Answers kept: " + string.Join(", ", ApiClass.instance.updateStep.answersdb)
                + "; advance button shown: " + (GameObject.Find("Avancar") != null));
        }
    }
}
