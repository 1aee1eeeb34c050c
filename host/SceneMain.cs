// The Main scene (build index 1): GameManager and the managers, the world, the HUD and the canvases.
using UnityEngine;
using UnityEngine.UI;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Scenes {
        /// <summary>
        /// Later steps read fields that earlier steps set. The emitter reads ui.txt_PineCone and
        /// ui.txt_GoldCone, which Hud fills. Tutorial reads ui.img_actionBtn, ui.workerSlot and
        /// ui.objectInterface, so Hud and ObjectInterface must run first. Moving those calls later
        /// leaves the fields null, and the .transform and .gameObject reads throw.
        /// </summary>
        private static void MainScene() {
            Camera cam = MainCamera(6, new Vector3(29, 38, -10));
            CameraControl control = cam.gameObject.AddComponent<CameraControl>();
            // The listener object is parented under the camera, so it moves with it.
            control.audioListener = Go("AudioListener", cam.transform).transform;

            World world = Add<World>("World");
            world.gameObject.AddComponent<WorldGridGenerater>();
            world.selectObject = Add<SpriteRenderer>("SelectMarker", world.transform);
            // The marker is created hidden.
            world.selectObject.gameObject.SetActive(false);
            world.bgRenderer = Add<SpriteRenderer>("Background", world.transform);
            Add<N_River>("River");

            // Every manager below is parented under this one object.
            Transform managers = Go("Managers").transform;
            Add<GameManager>("GameManager", managers);
            Add<GuestManager>("GuestManager", managers);
            Add<QuestManager>("QuestManager", managers);
            Add<RecipeManager>("RecipeManager", managers);
            Add<IAPManager>("IAPManager", managers);
            ResourceLoader loader = Add<ResourceLoader>("ResourceLoader", managers);
            Prefabs.FillResourceLoader(loader);
            Sound(managers);

            BuildingManager buildings = Add<BuildingManager>("BuildingManager", managers);
            buildings.cafeBase = Go("CafeBase", buildings.transform);
            // Each base is created under the BuildingManager and then moved to a position read
            // from that component's own fields. The positions therefore come from the component's
            // initial values, not from this code.
            buildings.cafeBase.transform.position = buildings.cafePosition;
            buildings.libraryBase = Go("LibraryBase", buildings.transform);
            buildings.libraryBase.transform.position = buildings.libraryPosition;
            buildings.spaBase = Go("SpaBase", buildings.transform);
            buildings.spaBase.transform.position = buildings.spaPosition;

            WorkerManager workers = Add<WorkerManager>("WorkerManager", managers);
            // The loop bound is the length of the reservations array that WorkerManager declares,
            // so no reservation objects are built if that array is empty. Each reservation gets a
            // LineRenderer, one hidden text per orderTextList entry, and a hidden cancel button.
            for (int i = 0; i < workers.reservations.Length; i++) {
                CollectReservation r = Add<CollectReservation>("Reservation" + i, workers.transform);
                r.gameObject.AddComponent<LineRenderer>();
                for (int k = 0; k < r.orderTextList.Length; k++) {
                    r.orderTextList[k] = Text("Order" + k, r.transform);
                    r.orderTextList[k].gameObject.SetActive(false);
                }
                r.btn_Cancel = Ui("CancelButton", r.transform);
                r.btn_Cancel.SetActive(false);
                // Each built reservation is written back into the array slot it was counted from.
                workers.reservations[i] = r;
            }

            TimeManager time = Add<TimeManager>("TimeManager", managers);
            // The overlay is a child of the camera, so it follows the view. It starts fully
            // transparent through Color.clear.
            time.nightOverlay = Add<SpriteRenderer>("NightOverlay", cam.transform);
            time.nightOverlay.color = Color.clear;
            time.clockArrow = Go("ClockArrow", managers).transform;

            Add<PathRenderer>("PathRenderer", managers).gameObject.AddComponent<LineRenderer>();
            GameObject buildGrid = Go("BuildGrid", managers);
            buildGrid.AddComponent<BuildGrid>();
            buildGrid.AddComponent<LineRenderer>();
            buildGrid.SetActive(false);
            Add<TutorialPointer_World>("TutorialPointer_World", managers).gameObject.AddComponent<Animator>();

            // Screen space: the pointer fallback under everything, the HUD, popups and the tutorial.
            Transform screen = Ui("ScreenCanvas").transform;
            // Both camera-space roots are created at the scene root, not under the screen canvas.
            Transform cameraSpace = Ui("CameraSpace").transform;
            Transform overlay = Ui("CameraSpaceOverlay").transform;
            InputHandler input = Add<InputHandler>("InputHandler", screen);
            input.itemCatcher = Go("ItemCatcher");
            // The catcher's collider is a 0.5 by 0.5 box, and the catcher starts inactive.
            input.itemCatcher.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            input.itemCatcher.SetActive(false);
            // The handler is registered only after its item catcher is fully set up.
            UnityEngine.EventSystems.EventSystem.Fallback = input;

            UIManager ui = Add<UIManager>("UIManager", screen);
            ui.screenSpace = screen;
            ui.cameraSpace = cameraSpace;
            ui.cameraSpaceOverlay = overlay;
            ui.buildGrid = buildGrid;
            CanvasGroup hud = Add<CanvasGroup>("HUD", screen);
            Hud(ui, hud.transform);
            ui.bgDarkness = Ui("DarkBg", screen);
            ui.bgDarkness.SetActive(false);
            ui.actionSelectEffect = Ui("ActionSelectEffect", screen);
            ui.actionSelectEffect.SetActive(false);
            // The object interface is created at the scene root, unlike the level-up popups, which
            // go under the screen canvas.
            ui.objectInterface = ObjectInterface();
            ui.ui_CampLevelUp = CampLevelUp(screen);
            ui.ui_WorkerLevelUp = WorkerLevelUp(screen);

            UI_ExplainBubble explain = Add<UI_ExplainBubble>("ExplainBubble", cameraSpace);
            explain.txt_Explain = Text("Explain", explain.transform);
            // The bubble is hidden by a zero scale, not by deactivation, so the object stays
            // active. The frames, the notice and the naming panel are hidden the same way.
            explain.transform.localScale = Vector3.zero;

            // The emitter shares the cameraSpace root with UIManager and the explain bubble.
            TextEmitter emitter = Add<TextEmitter>("WorldCanvas");
            emitter.cameraSpace = cameraSpace;
            emitter.prefab_Element = Prefabs.TextElement;
            emitter.prefab_Gauge = Prefabs.Gauge;
            emitter.prefab_Money = Prefabs.Money;
            emitter.pineConeTr = ui.txt_PineCone.transform;
            emitter.goldConeTr = ui.txt_GoldCone.transform;
            emitter.buildingLvUp = Add<ParticleSystem>("BuildingLvUpFx", emitter.transform);

            // Tutorial comes after Hud and ObjectInterface because its targets are components
            // added onto the objects they created.
            Tutorial(ui, hud, screen);

            DebugManager debug = Add<DebugManager>("Debug");
            debug.debugPanel = Ui("DebugPanel", debug.transform);
            debug.nightOverlay = Go("DebugNightOverlay", debug.transform);
            // The debug overlay starts inactive, and the gizmo parent gives debug gizmos a common
            // root.
            debug.nightOverlay.SetActive(false);
            debug.prefab_Gizmo = Prefabs.Gizmo;
            debug.gizmoParent = Go("GizmoParent", debug.transform).transform;
        }

        /// <summary>
        /// The music source sits on the SoundManager's own object. The effect sources are pools
        /// made by Many: 8 general, 2 special, 4 UI and 2 meow.
        /// </summary>
        private static void Sound(Transform managers) {
            SoundManager sound = Add<SoundManager>("SoundManager", managers);
            sound.bgmPlayer = sound.gameObject.AddComponent<AudioSource>();
            sound.fxPlayers = Many<AudioSource>("Fx", sound.transform, 8);
            sound.specialFxPlayer = Many<AudioSource>("SpecialFx", sound.transform, 2);
            sound.uiFxPlayers = Many<AudioSource>("UiFx", sound.transform, 4);
            sound.meowPlayers = Many<AudioSource>("Meow", sound.transform, 2);
            sound.sfx_Meow = new AudioClip[3];
            sound.sfx_Kitchen = new AudioClip[2];
            sound.sfx_Workshop = new AudioClip[2];
            for (int i = 0; i < 3; i++) {
                sound.sfx_Meow[i] = Clip("Meow" + i);
            }
            // One loop fills both arrays because each was sized 2 just above, loading Kitchen0,
            // Kitchen1, Workshop0 and Workshop1.
            for (int i = 0; i < 2; i++) {
                sound.sfx_Kitchen[i] = Clip("Kitchen" + i);
                sound.sfx_Workshop[i] = Clip("Workshop" + i);
            }
            Art(sound);
        }

        private static void Hud(UIManager ui, Transform hud) {
            Transform top = Ui("TopBar", hud).transform;
            ui.txt_CampName = Text("CampName", top);
            ui.txt_Reputation = Text("Reputation", top);
            ui.txt_CampLevel = Text("CampLevel", top);
            ui.img_Exp = Image("Exp", top);
            ui.txt_ExpProgress = Text("ExpProgress", top);
            ui.txt_PineCone = Text("PineCone", top);
            ui.txt_GoldCone = Text("GoldCone", top);
            ui.go_BuildNew = Ui("BuildNew", hud);
            ui.go_CollectionNew = Ui("CollectionNew", hud);
            ui.go_QuestNew = Ui("QuestNew", hud);
            // The three notification badges start hidden.
            ui.go_BuildNew.SetActive(false);
            ui.go_CollectionNew.SetActive(false);
            ui.go_QuestNew.SetActive(false);
            // Index 0 is the build button and index 1 is the collect button. Tutorial depends on
            // this order when it picks targets.
            ui.img_actionBtn = new[] { Image("BuildButton", hud), Image("CollectButton", hud) };

            Transform slots = Ui("WorkerSlots", hud).transform;
            // One slot is made for each possible worker, as WorkerManager.workerCountMax gives.
            // Each slot gets an energy text, an energy gauge, a portrait and a work-info icon.
            ui.workerSlot = new UI_WorkerSlot[WorkerManager.workerCountMax];
            for (int i = 0; i < ui.workerSlot.Length; i++) {
                UI_WorkerSlot slot = Add<UI_WorkerSlot>("WorkerSlot" + i, slots);
                slot.txt_Energy = Text("Energy", slot.transform);
                slot.img_EnergyGauge = Image("EnergyGauge", slot.transform);
                slot.img_Portrait = Image("Portrait", slot.transform);
                slot.img_WorkInfoIcon = Image("WorkInfoIcon", slot.transform);
                ui.workerSlot[i] = slot;
            }
            // The field holds an empty array rather than null, so code reading it sees a length of
            // zero.
            ui.actionProgressInfo = new UI_ActionInfo[0];
            ui.workerExpandButton = Ui("WorkerExpandButton", hud).GetComponent<RectTransform>();
            // The selection effect is parented under the slots container, not under the HUD.
            ui.workerSelectEffect = Ui("WorkerSelectEffect", slots);
            ui.txt_Notice = Text("Notice", hud);
            ui.txt_Notice.transform.localScale = Vector3.zero;
            ui.txt_BuffNotice = Text("BuffNotice", hud);
            // The buff notice starts hidden by zero alpha, while the notice above it is hidden by
            // zero scale.
            ui.txt_BuffNotice.color = new Color(1, 1, 1, 0);
        }

        private static UI_ObjectInterface ObjectInterface() {
            UI_ObjectInterface ring = Add<UI_ObjectInterface>("ObjectInterface");
            ring.txt_Level = Text("Level", ring.transform);
            ring.frame = Ui("Frame", ring.transform).transform;
            ring.frame.localScale = Vector3.zero;
            // The loop bound is buttons.Length, but images is indexed with the same i, so images
            // must be at least as long as buttons. Each button entry is the transform of the image
            // at the same index.
            for (int i = 0; i < ring.buttons.Length; i++) {
                ring.images[i] = Image("Button" + i, ring.frame);
                ring.buttons[i] = ring.images[i].transform;
            }
            return ring;
        }

        /// <summary>
        /// Both level-up popups are built the same way: the frame at zero scale with the background
        /// effect inside it, a black background on the popup root that starts clear, and a blocker
        /// that starts inactive.
        /// </summary>
        private static UI_CampLevelUp CampLevelUp(Transform screen) {
            UI_CampLevelUp popup = Add<UI_CampLevelUp>("CampLevelUp", screen);
            popup.frame = Ui("Frame", popup.transform).transform;
            popup.frame.localScale = Vector3.zero;
            popup.bgEffect = Ui("BgEffect", popup.frame).transform;
            popup.bgBlack = Image("BgBlack", popup.transform);
            popup.bgBlack.color = Color.clear;
            popup.blocker = Ui("Blocker", popup.transform);
            popup.blocker.SetActive(false);
            popup.txt_Explain = Text("Explain", popup.frame);
            return popup;
        }

        /// <summary>
        /// This popup differs from CampLevelUp only by the worker head image and the title text.
        /// </summary>
        private static UI_WorkerLevelUp WorkerLevelUp(Transform screen) {
            UI_WorkerLevelUp popup = Add<UI_WorkerLevelUp>("WorkerLevelUp", screen);
            popup.frame = Ui("Frame", popup.transform).transform;
            popup.frame.localScale = Vector3.zero;
            popup.bgEffect = Ui("BgEffect", popup.frame).transform;
            popup.bgBlack = Image("BgBlack", popup.transform);
            popup.bgBlack.color = Color.clear;
            popup.workerHead = Image("WorkerHead", popup.frame);
            popup.blocker = Ui("Blocker", popup.transform);
            popup.blocker.SetActive(false);
            popup.txt_Title = Text("Title", popup.frame);
            return popup;
        }

        /// <summary>The tutorial's targets are the HUD parts it points at: build, collect, quest, worker slot 0.</summary>
        private static void Tutorial(UIManager ui, CanvasGroup hud, Transform screen) {
            TutorialManager tutorial = Add<TutorialManager>("TutorialManager", screen);
            tutorial.masterGroup = hud;
            // Of the 17 slots, only 0, 6, 9, 11, 13 and 16 are filled; the rest stay null.
            tutorial.tutorialTargets = new CanvasGroup[17];
            tutorial.tutorialTargets[0] = ui.img_actionBtn[1].gameObject.AddComponent<CanvasGroup>();
            // Slot 6 reuses slot 0's CanvasGroup instead of adding a second one to the collect
            // button.
            tutorial.tutorialTargets[6] = tutorial.tutorialTargets[0];
            // The quest target is a new object under the HUD that carries a CanvasGroup, not an
            // existing HUD part.
            tutorial.tutorialTargets[9] = Add<CanvasGroup>("QuestButton", hud.transform);
            tutorial.tutorialTargets[11] = ui.objectInterface.gameObject.AddComponent<CanvasGroup>();
            tutorial.tutorialTargets[13] = ui.workerSlot[0].gameObject.AddComponent<CanvasGroup>();
            tutorial.tutorialTargets[16] = ui.img_actionBtn[0].gameObject.AddComponent<CanvasGroup>();
            tutorial.tutorialClicker = Ui("TutorialClicker", screen).GetComponent<RectTransform>();
            TutorialPointer_UI pointer = Add<TutorialPointer_UI>("TutorialPointer_UI", screen);
            pointer.gameObject.AddComponent<Animator>();
        }
    }
}
