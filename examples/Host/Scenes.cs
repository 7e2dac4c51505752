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
        public static string LoginFile = Path.Combine(Path.GetTempPath(), "login-" + System.Environment.ProcessId + ".txt");

        /// <summary>
        /// Writes one line of six fields separated by ';': the database name with ".dbo.", user,
        /// password, server, unit id and user type. For example, server "srv", user "u", password
        /// "p", type 0 and the defaults give "escola.dbo.;u;p;srv;1;0". Each call overwrites the
        /// file.
        /// </summary>
        public static void WriteLogin(string server, string user, string password, int userType, string db = "escola", string idUnit = "1")
        {
            File.WriteAllText(LoginFile, db + ".dbo." + ";" + user + ";" + password + ";" + server + ";" + idUnit + ";" + userType);
        }

        /// <summary>Registers both scenes; the caller then loads scene 0.</summary>
        public static void Register()
        {
            // The scene numbers are fixed here: the menu is 0 and the class player is 1, and each
            // is given its builder method.
            Engine.AddScene(0, "Menu", Menu);
            Engine.AddScene(1, "DoingClass", Class);
        }

        static GameObject Reading()
        {
            // The ReadingFile root is activated right away, not at Activate, so its component is
            // live while the other roots are built. Class then reads ReadingFile.route, and the
            // video prefab reads ReadingFile.iploc. The root stays in Build's root list, so
            // Activate sets it active a second time, which changes nothing.
            var reading = Root("ReadingFile");
            reading.AddComponent<ReadingFile>().filePath = LoginFile;
            reading.SetActive(true);
            return reading;
        }

        public static void Menu()
        {
            // ReadingFile is built only when no instance exists, so a later scene load reuses the
            // existing one instead of adding a second.
            if (ReadingFile.instance == null) Reading();
            var cam = Root("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();

            // Activate turns the roots on in the order they were created (camera, MenuController,
            // then Canvas), and their Awake and OnEnable run in that order.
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
            // Left and Right step the course by -1 and +1 through the same ChangeCourse that
            // Program calls directly.
            Button(canvas, "Left", () => controller.ChangeCourse(-1));
            Button(canvas, "Right", () => controller.ChangeCourse(1));
            Button(canvas, "Scroll", controller.Scroll);
            controller.colorsGroup = new System.Collections.Generic.List<MenuController.ColorGroup> {
                new MenuController.ColorGroup { clara = Color.white, escura = Color.blue, contrastColor = Color.yellow },
                new MenuController.ColorGroup { clara = Color.yellow, escura = Color.red, contrastColor = Color.black } };
            // Card prefab: Group must remain the first child, because Menu.Locked looks for
            // Cadeado under GetChild(0). Name and Description must stay the first two Text
            // components, because Menu reads them by index. Clicking the card calls enterClass.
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
            if (ReadingFile.instance == null) Reading();
            // The prefabs are built before any root exists, so they can be loaded through
            // Resources when the scripts wake up. MediaPrefabs.Mics further down also loads
            // Class/Mic from this set.
            ClassPrefabs();
            var cam = Root("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            Root("GameControl").AddComponent<GameControl>();
            var goOut = Root("Canvas - GoOut");
            goOut.AddComponent<Canvas>();

            var canvas = Root("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasGroup>();
            canvas.AddComponent<Animator>();
            // GeneralScript, ApiClass, APICustomize and StepChangeAnimation share this object, so
            // the destroyNbrOne message from StepChangeAnimation reaches all of them. Its child
            // "2" is the object ClassPlayer.Show looks up.
            var general = Child(canvas, "GeneralScript");
            general.AddComponent<Animator>();
            var script = general.AddComponent<GeneralScript>();
            var api = general.AddComponent<ApiClass>();
            general.AddComponent<APICustomize>();
            general.AddComponent<StepChangeAnimation>();
            // The route is copied once, when the scene is built.
            api.route = ReadingFile.route;
            script.colorsGroups.Add(new GeneralScript.GroupColors { clara = Color.cyan, escura = Color.blue });
            Child(general, "Load");
            Child(general, "2");
            Text(canvas, "NomeAula");
            Text(canvas, "Descricao");
            Add<Slider>(canvas, "SliderProgress");
            Button(canvas, "Avancar", script.Avancar);
            Add<RectTransform>(canvas, "RightRect");
            Add<RectTransform>(canvas, "MiddleRect");
            Add<RectTransform>(canvas, "LeftRect");
            // The connection warning starts invisible, with its alpha at 0.
            Add<CanvasGroup>(canvas, "WarningConnection").alpha = 0;
            MediaPrefabs.Mics(canvas, script);
            // The exit button lives on a separate canvas, and the Yes and No buttons pass true and
            // false to ConfirmSair.
            Button(goOut, "Sair", script.SairDaAula);
            var sair = Child(goOut, "GoOutScreen");
            Button(sair, "Yes", () => script.ConfirmSair(true));
            Button(sair, "No", () => script.ConfirmSair(false));

            var steps = Child(canvas, "StepsShow");
            steps.AddComponent<Image>();
            // Steps overview: the skip button, titles, the ContentSteps list that step prefabs
            // fill, and the Player whose Start button calls StartClass.
            var show = steps.AddComponent<StepsShow_Control>();
            Button(steps, "BtnSkipSteps", show.SkipStep);
            Text(steps, "NomeAulaSteps");
            Text(steps, "Description");
            Child(steps, "ContentSteps");
            var player = Child(steps, "Player");
            player.AddComponent<Animator>();
            var stepPlayer = player.AddComponent<Step_Player>();
            Add<Image>(player, "Logo");
            Text(player, "YouHere", "You are here");
            Text(player, "Click", "Click to start");
            Button(player, "Start", stepPlayer.StartClass);
            show.objPlayer = player.GetComponent<RectTransform>();
            show.standardType = new StepsShow_Control.ClassTypes { nameOnBank = "", nameToShow = "Activity" };
            // Each of the nine listed bank names is shown under its own name, and standardType is
            // shown as "Activity".
            foreach (var type in new[] { "Mídia", "Exercício", "Slide", "Animação", "Conversação", "ChatTime", "Jogo", "Diálogo", "ListenRepeat" })
                show.classTypes.Add(new StepsShow_Control.ClassTypes { nameOnBank = type, nameToShow = type });
            // Step prefab: the control also labels Name and Type, and BtnSelectThis calls
            // SelectThis.
            show.modelSteps = Prefab("Class/Step", step =>
            {
                var control = step.AddComponent<Step_Control>();
                Text(step, "Name");
                Text(step, "Type");
                Add<Image>(step, "Step");
                Add<Image>(step, "Logo");
                Button(step, "BtnSelectThis", control.SelectThis);
            });
            Activate();
        }

        /// <summary>A question prefab and its two option prefabs (text and picture).</summary>
        public static void QuestionPrefabs(string question, params string[] options)
        {
            // Question prefab: the statement is a TextMeshPro carrying Enunciado, and the
            // controller gets two aligners, one for text options and one for picture options.
            Prefab(question, q =>
            {
                q.AddComponent<AudioSource>();
                var control = q.AddComponent<QuestionsController>();
                Add<TMPro.TextMeshPro>(q, "Enunciado").gameObject.AddComponent<Enunciado>();
                Add<Image>(q, "ImgSentence");
                Child(q, "AllignWhenTheresImage");
                control.allignerNoImg = Child(q, "AllignOptions").transform;
                control.allignerImg = Child(q, "AllignOptionsImg").transform;
            });
            // One prefab is built for each path given, and all of them are identical; clicking an
            // option calls AnswerBtnVoid. Both callers pass two paths.
            foreach (var path in options)
                Prefab(path, o =>
                {
                    o.AddComponent<Image>();
                    o.AddComponent<AudioSource>();
                    var option = o.AddComponent<QuestOptionControl>();
                    o.AddComponent<Button>().onClick.AddListener(option.AnswerBtnVoid);
                    Text(o, "Text");
                    Add<Image>(o, "Border");
                    Add<Image>(o, "Picture");
                });
        }

        /// <summary>The class player's prefabs, built once per world.</summary>
        static void ClassPrefabs()
        {
            // Class/Question is the first prefab this method registers, so finding it means the
            // whole set was built by an earlier load, and the method returns without rebuilding.
            if (Resources.Load<GameObject>("Class/Question") != null) return;
            QuestionPrefabs("Class/Question", "Questions/OptionNoImg", "Questions/OptionImg");
            Prefab("Class/ConcluiuExercicio", e =>
            {
                var end = e.AddComponent<endController>();
                Text(e, "txtAcertos");
                Button(e, "ReiniciarBtn", end.resetar);
                Button(e, "AvancarBtn", end.avancar);
                // Builds the nested chain Scroll Questoes, then Viewport, then Content under the
                // exercise-end prefab.
                Child(Child(Child(e, "Scroll Questoes"), "Viewport"), "Content");
                // The per-question line prefab is registered from inside this builder and handed
                // to endController as objQuestion.
                end.objQuestion = Prefab("Class/QuestionLine", line => { line.AddComponent<Text>(); Add<Image>(line, "Mark"); });
            });
            Prefab("Class/GameLoad", g =>
            {
                g.AddComponent<Animator>();
                var page = g.AddComponent<GamePage>();
                Text(g, "Nome");
                Text(g, "Desc");
                Button(g, "StartGame", page.StartGame);
                Add<Image>(g, "Fundo");
                page.circle = Add<Image>(g, "Circle");
                page.particles = Add<ParticleSystem>(g, "Particles");
                Add<ParticleSystem>(g, "WinParticles");
                Add<ParticleSystem>(g, "WinParticlesLoop");
            });
            Prefab("Class/Ending", e =>
            {
                e.AddComponent<Animator>();
                e.AddComponent<MitsukuFace>();
                var ending = e.AddComponent<EndingClassControl>();
                e.AddComponent<EndingClassFace>();
                // The Ending prefab's AudioSource sits on a child named Image, not on the root.
                Add<AudioSource>(e, "Image");
                Button(e, "End", ending.End);
                var eye = Add<Image>(Child(e, "Rosto"), "Left_Eye").gameObject;
                Add<Image>(eye, "Bochecha");
                Add<Image>(Add<Image>(eye, "Right_Eye").gameObject, "Bochecha_Right");
            });
            Prefab("Class/ReturningToMenu", r => r.AddComponent<Text>().text = "Returning to the menu");
            // Skip prefab: the Next and Back buttons change the value by +1 and -1 through
            // AddValue, and the other buttons call the controller's enter, skip and cancel
            // methods.
            Prefab("Class/SkipEtapa", k =>
            {
                k.AddComponent<Animator>();
                var skip = k.AddComponent<StepSkipController>();
                skip.inputPassword = Add<InputField>(k, "Password");
                skip.txtNbr = Text(k, "Nbr");
                skip.txtNomeEtapa = Text(k, "NomeEtapa");
                skip.txtTipo = Text(k, "Tipo");
                Button(k, "Enter", skip.EnterPassword);
                Button(k, "Next", () => skip.AddValue(1));
                Button(k, "Back", () => skip.AddValue(-1));
                Button(k, "Skip", skip.SkipProgress);
                Button(k, "Cancel", skip.CancelNQuit);
            });
            Prefab("Teacher/CanvasTeacher", t => t.AddComponent<Canvas>());
            Prefab("Teacher/Canvas_Marca", t => t.AddComponent<Canvas>());
            MediaPrefabs.Build();
        }
    }

    /// <summary>Unity's part for GeneralScript's "change" animation: the trigger starts it, and its event destroyNbrOne removes the outgoing step.</summary>
    public class StepChangeAnimation : MonoBehaviour
    {
        void LateUpdate()
        {
            var anime = GetComponent<Animator>();
            // The trigger is reset before the message is sent, so each setting of "change" sends
            // destroyNbrOne only once.
            if (anime.IsTriggerSet("change"))
            {
                anime.ResetTrigger("change");
                SendMessage("destroyNbrOne");
            }
        }
    }
}
