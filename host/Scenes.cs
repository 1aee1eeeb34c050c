// The scenes of the build, built in code: what each scene file would hold that the game's code looks up,
// binds or instantiates, with the field values it needs.
using System;
using UnityEngine;
using UnityEngine.UI;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Scenes {
        /// <summary>
        /// The order of Names is the build index that Build switches on; Main is index 1.
        /// </summary>
        public static readonly string[] Names = { "Intro", "Main", "GridEditor", "ObjectEditor", "FacebookPay" };

        /// <summary>
        /// Array.IndexOf matches names exactly and returns -1 for a name that is not in the list.
        /// </summary>
        public static int IndexOf(string name) {
            return Array.IndexOf(Names, name);
        }

        /// <summary>
        /// BeginScene and EndScene bracket every call. An index outside 0 to 4 matches no case, so
        /// an empty scene is begun and ended.
        /// </summary>
        public static void Build(int index) {
            Engine.BeginScene();
            switch (index) {
                case 0: Intro(); break;
                case 1: MainScene(); break;
                case 2: GridEditor(); break;
                case 3: ObjectEditor(); break;
                case 4: FacebookPay(); break;
            }
            Engine.EndScene();
        }

        private static Camera MainCamera(float size, Vector3 position) {
            Camera cam = Add<Camera>("Main Camera");
            // The MainCamera tag is what Camera.main looks up. Every scene's camera is made here
            // with its size and position.
            cam.tag = "MainCamera";
            cam.orthographicSize = size;
            cam.transform.position = position;
            return cam;
        }

        private static void Intro() {
            MainCamera(5, new Vector3(0, 0, -10));
            Transform canvas = Ui("Canvas").transform;
            IntroManager intro = Add<IntroManager>("IntroManager");
            intro.titleObject = Ui("Title", canvas);
            intro.startText = Text("StartText", canvas, "터치해서 시작");
            intro.cartoonCanvas = Ui("CartoonCanvas", canvas);
            intro.cartoonImage = Image("Cartoon", intro.cartoonCanvas.transform);
            intro.gauge = Image("Gauge", intro.cartoonCanvas.transform);
            // The gauge starts empty.
            intro.gauge.fillAmount = 0;
            // The array holds four null slots when it is created.
            intro.cartoons = new Sprite[4];
            intro.soundPlayer = Add<AudioSource>("SoundPlayer");
            intro.blocker = Ui("Blocker", canvas);
            intro.blocker.SetActive(false);
            intro.txt_Dialogue = Text("Dialogue", canvas);
            intro.namingPanel = Ui("NamingPanel", canvas).transform;
            // The naming panel is hidden by a zero scale, and its name field is built inside it.
            intro.namingPanel.localScale = Vector3.zero;
            intro.nameInput = Add<InputField>("NameInput", intro.namingPanel);
            Art(intro);
        }
    }
}
