// The example's media and speech step prefabs (video, slides, animation, dialogue, listen and repeat, conversation) and the microphone list.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Host.Build;

namespace Host
{
    public static class MediaPrefabs
    {
        /// <summary>The media and speech steps' prefabs, with the objects their scripts look up.</summary>
        public static void Build()
        {
            // Video prefab: VideoController sits on the prefab root next to its Animator and
            // VideoPlayer, and its controls are built as direct children.
            Prefab("Class/Video", v =>
            {
                v.AddComponent<Animator>();
                v.AddComponent<VideoPlayer>();
                var video = v.AddComponent<VideoController>();
                // The URL is put together while the prefab is built, so ReadingFile.iploc must
                // already hold its value; Scenes.Class creates ReadingFile before it calls
                // ClassPrefabs, and ClassPrefabs calls Build.
                video.vimeoApiUrl = "http://" + ReadingFile.iploc;
                Text(v, "Cache");
                // The listener ignores the slider's value and only calls changeValue, so each move
                // of the Time slider goes to the controller.
                Add<Slider>(v, "Time").onValueChanged.AddListener(_ => video.changeValue());
                // buttonPause keeps the Pause button's Image rather than the Button itself.
                video.buttonPause = Button(v, "Pause", video.pauseVideo).GetComponent<Image>();
                Button(v, "ShowHide", video.ShowHide);
            });

            // Slide prefab: the Mask child holds SlideDraging and the Group that slides go into,
            // and each arrow button gets a child Image named Effect.
            Prefab("Class/Slides/Slide", s =>
            {
                s.AddComponent<Animator>();
                var slides = s.AddComponent<SlideController>();
                var mask = Child(s, "Mask");
                mask.AddComponent<SlideDraging>();
                Child(mask, "Group");
                Add<Image>(Button(s, "BtnBack", slides.GoBack).gameObject, "Effect");
                Add<Image>(Button(s, "BtnForward", slides.GoForward).gameObject, "Effect");
            });
            // Each slide image is a prefab of its own: an Image with ImgSlideControl.
            Prefab("Class/Slides/ImgTeste", i => { i.AddComponent<Image>(); i.AddComponent<ImgSlideControl>(); });

            // Animation prefab: the Pause button, Time slider, Effect and Intro all sit under
            // Panel, and only ShowHide is a direct child of the root.
            Prefab("Class/Animacao", a =>
            {
                a.AddComponent<Image>();
                a.AddComponent<Animator>();
                a.AddComponent<VideoPlayer>();
                var anime = a.AddComponent<AnimeControl>();
                var panel = Child(a, "Panel");
                Button(panel, "Pause", anime.pauseVideo);
                anime.videoTime = Add<Slider>(panel, "Time");
                anime.videoTime.onValueChanged.AddListener(_ => anime.changeValue());
                Child(panel, "Effect");
                Child(panel, "Intro");
                Button(a, "ShowHide", anime.ShowHide);
            });
            // The animation step's questions reuse the question builder with their own prefab
            // paths, one for the question and two for its options.
            Scenes.QuestionPrefabs("Class/Anime/QuestionAnime", "Questions/OptionNoImgAnime", "Questions/Anime/OptionImgAnime");

            // Conversation face prefab: MitsukuFace, WriteFile and Conversation share the root,
            // and Conversation plays through the AudioSource added here.
            Prefab("Class/FaceMitsuku", f =>
            {
                f.AddComponent<Animator>();
                f.AddComponent<MitsukuFace>();
                f.AddComponent<WriteFile>();
                var talk = f.AddComponent<Conversation>();
                talk.source = f.AddComponent<AudioSource>();
                var face = Child(f, "Rosto");
                var eye = Add<Image>(face, "Left_Eye").gameObject;
                Add<Image>(eye, "Bochecha");
                // Right_Eye is nested under Left_Eye, not beside it, and each eye has its own
                // cheek child; the Ending prefab in Scenes builds the face the same way.
                Add<Image>(Add<Image>(eye, "Right_Eye").gameObject, "Bochecha_Right");
                var mouth = Child(face, "Mouth");
                Add<Image>(mouth, "FeatRight");
                Add<Image>(mouth, "FeatLeft");
                Add<Image>(f, "Eyeglass");
                var micro = Add<Image>(f, "Micro").gameObject;
                micro.AddComponent<Animator>();
                micro.AddComponent<Click>();
                Text(f, "txtError");
                Button(f, "btnAvancar");
                Add<Image>(Child(f, "ImgShow"), "ImgQuestion");
                Button(f, "Back", talk.OpenBack);
                talk.outObj = Child(f, "Out");
                // The No button is built inside Out before Out is hidden, so the exit confirmation
                // starts closed; Back calls OpenBack, and No calls GoBack with 0.
                Button(talk.outObj, "No", () => talk.GoBack(0));
                talk.outObj.SetActive(false);
            });

            // Character dialogue prefab: the controller keeps the two character Images, the click
            // marker's transform and its own AudioSource, and the message Text sits inside the
            // Balao image.
            Prefab("Class/CharactersConversation", c =>
            {
                c.AddComponent<Animator>();
                var dialog = c.AddComponent<ChConversations_Controller>();
                dialog.source = c.AddComponent<AudioSource>();
                Add<VideoPlayer>(c, "FundoVideo");
                Add<Image>(c, "Fundo");
                Text(Add<Image>(c, "Balao").gameObject, "Mensagem");
                dialog.playerChar1 = Add<Image>(c, "Char1");
                dialog.playerChar2 = Add<Image>(c, "Char2");
                dialog.trClique = Child(c, "Clique").transform;
                Child(c, "Intro");
            });

            // Listen-and-repeat prefab: CreateDialog and the AudioSource it plays through are both
            // on the Dialog child, and content is where options get instantiated.
            Prefab("Class/DialogStep/CanvasDialog", d =>
            {
                d.AddComponent<Animator>();
                d.AddComponent<ListenRepeat_Control>();
                var dialog = Child(d, "Dialog");
                dialog.AddComponent<AudioSource>();
                var create = dialog.AddComponent<CreateDialog>();
                create.content = Child(dialog, "Content").transform;
                create.characterSprites.Add(Resources.Load<Sprite>("Class/DialogStep/Character"));
                // The option prefab is registered from inside this builder, and the result is
                // assigned to prefabOption; CreateDialog makes one copy per phrase.
                create.prefabOption = Prefab("Class/DialogStep/Option", o =>
                {
                    o.AddComponent<Animator>();
                    var option = o.AddComponent<ListenRepeat_Option>();
                    option.imgButton = o.AddComponent<Image>();
                    o.AddComponent<Button>().onClick.AddListener(option.ListenToThis);
                    Text(o, "TxtPhrase");
                    option.character = Add<Image>(o, "Character");
                    // Each option starts with the label "Listen", and clicking the option calls
                    // ListenToThis.
                    option.txtRepeat = Text(o, "TxtRepeat", "Listen");
                });
            });

            // Microphone entry prefab: a clickable Image with MicChooseController and a TxtMic
            // label.
            Prefab("Class/Mic", m =>
            {
                m.AddComponent<Image>();
                m.AddComponent<Button>();
                m.AddComponent<MicChooseController>();
                Text(m, "TxtMic");
            });
        }

        /// <summary>The class scene's microphone list: a button that lists the devices, each a click to choose.</summary>
        public static void Mics(GameObject canvas, GeneralScript script)
        {
            // Class/Mic is registered by Build, so Build has to run before Mics; Scenes.Class
            // calls ClassPrefabs first for this reason.
            script.prefabMic = Resources.Load<GameObject>("Class/Mic");
            script.micChosenOne = Resources.Load<Sprite>("Class/MicChosen");
            script.micNotChosenOne = Resources.Load<Sprite>("Class/MicNotChosen");
            var list = Child(canvas, "Mics");
            // The list object is captured once, and each click passes its transform to ShowMics.
            Button(canvas, "BtnMics", () => script.ShowMics(list.transform));
        }
    }
}
