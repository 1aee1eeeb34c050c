// World prefabs: buildings, nature objects, characters, effects, the guide, dropped items, bubbles, the
// world-space text elements and gauges, and the grid gizmo.
using UnityEngine;
using UnityEngine.UI;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Prefabs {
        /// <summary>
        /// These prefabs are reached through these fields rather than through Resources paths. They
        /// stay null until Prefabs.Build has run BuildWorld.
        /// </summary>
        public static GameObject Gizmo;
        public static GameObject ItemObject;
        public static GameObject EventBubble;
        public static GameObject TextBubble;
        public static GameObject TextElement;
        public static GameObject Gauge;
        public static GameObject Money;

        private static void BuildWorld() {
            // A prefab registered under its path, named after the last part of it, with T on the root.
            T Prefab<T>(string path) where T : Component {
                // The root is named after the last path segment, so "Building/Guide" gives
                // "Guide". It has no parent and is registered under the full path.
                GameObject root = Go(path.Substring(path.LastIndexOf('/') + 1));
                Register(path, root);
                return root.AddComponent<T>();
            }
            // A sprite part with a placeholder named after the prefab and the part.
            SpriteRenderer Part(string name, Transform parent) {
                SpriteRenderer r = Add<SpriteRenderer>(name, parent);
                // The sprite path uses the root's name, so a "Statue" part on the spa prefab loads
                // "Spa/Statue" however deep the part sits.
                r.sprite = Sprite(parent.root.name + "/" + name);
                return r;
            }
            // The object's look: a sprite part with its Animator, the first renderer and Animator in the prefab.
            SpriteRenderer Animated(string name, Transform parent) {
                SpriteRenderer r = Part(name, parent);
                r.gameObject.AddComponent<Animator>();
                return r;
            }
            T Building<T>(PlacableObjectID id) where T : BuildingObject {
                // The path comes from the enum name, so PlacableObjectID.OakHouse gives
                // "Building/OakHouse". Its look is a part called "Sprite", whose sprite is loaded
                // as "OakHouse/Sprite".
                T b = Prefab<T>("Building/" + id);
                Animated("Sprite", b.transform);
                return b;
            }
            T Nature<T>(string name, int parts = 1) where T : NatureObject {
                T n = Prefab<T>("NatureObject/" + name);
                for (int i = 0; i < parts; i++) {
                    // Parts are spaced 0.8 apart and centred on zero. With parts = 2 they sit at x
                    // = -0.4 and 0.4; with one part it sits at 0.
                    Animated("Sprite" + i, n.transform).transform.localPosition = new Vector3(i * 0.8f - (parts - 1) * 0.4f, 0, 0);
                }
                return n;
            }

            // Tents: the loader picks the prefab as size * 4 + colour.
            for (int id = (int)PlacableObjectID.TentSN; id <= (int)PlacableObjectID.TentBB; id++) {
                // Every id from TentSN to TentBB inclusive gets a prefab. The class is id / 4 and
                // the colour is id % 4, so id 6 gives class 1 and colour 2; this lines up with
                // size * 4 + colour as long as the tent ids start at 0.
                B_Tent tent = Building<B_Tent>((PlacableObjectID)id);
                tent.tentClass = (TentClass)(id / 4);
                tent.tentColor = (TentColor)(id % 4);
                // The closed and open renderers are built after the "Sprite" look, so the look
                // stays the tent's first renderer.
                tent.closeRenderer = Part("Close", tent.transform).gameObject;
                tent.openRenderer = Part("Open", tent.transform).gameObject;
            }
            Building<B_OakHouse>(PlacableObjectID.OakHouse);
            Building<B_CampCar>(PlacableObjectID.CampCar);
            Building<B_Cafe>(PlacableObjectID.Cafe);
            Building<B_Library>(PlacableObjectID.Library);
            Building<B_Hammock>(PlacableObjectID.Hammock);

            B_Spa spa = Building<B_Spa>(PlacableObjectID.Spa);
            spa.statueObject = Part("Statue", spa.transform).gameObject;
            spa.statueObject.transform.localPosition = new Vector3(-4, 1, 0);
            spa.houseObject = Part("House", spa.transform).gameObject;
            spa.houseObject.transform.localPosition = new Vector3(3, 0.5f, 0);
            // waterOverlay is an array that B_Spa already holds. The overlays are spaced 2 apart
            // from x = -2.5, so three of them sit at -2.5, -0.5 and 1.5. They sit slightly in
            // front at z = -0.1 and start hidden.
            for (int i = 0; i < spa.waterOverlay.Length; i++) {
                spa.waterOverlay[i] = Part("Water" + i, spa.transform).gameObject;
                spa.waterOverlay[i].transform.localPosition = new Vector3(-2.5f + i * 2, -0.5f, -0.1f);
                spa.waterOverlay[i].SetActive(false);
            }

            // The farm's own look comes first, so its Animator is found before the crops'.
            B_Farm farm = Building<B_Farm>(PlacableObjectID.Farm);
            for (int i = 0; i < farm.crops.Length; i++) {
                // Each crop plant is added with Add rather than Part, so it gets an Animator but
                // no placeholder sprite.
                FarmCrop crop = Add<FarmCrop>("Crop" + i, farm.transform);
                crop.cropRenderer = Add<SpriteRenderer>("Plant", crop.transform);
                crop.cropRenderer.gameObject.AddComponent<Animator>();
                farm.crops[i] = crop;
            }

            for (int i = 0; i < 3; i++) {
                // Statue ids are consecutive from StatueN, and the offset doubles as the type, so
                // StatueN + 2 gets StatueType 2. The lights and flowers below follow the same
                // scheme.
                Building<B_Statue>(PlacableObjectID.StatueN + i).statueType = (StatueType)i;
            }
            for (int i = 0; i < 2; i++) {
                Building<B_Light>(PlacableObjectID.LightW + i).lightType = (LightType)i;
            }
            for (int i = 0; i < 4; i++) {
                Building<C_Flower>(PlacableObjectID.FlowerY + i).flowerType = (FlowerType)i;
            }
            Building<C_Tree>(PlacableObjectID.SakuraR).species = TreeSpecies.SakuraR;
            Building<C_Tree>(PlacableObjectID.SakuraB).species = TreeSpecies.SakuraB;

            B_Center center = Building<B_Center>(PlacableObjectID.Center);
            // The centre gets three audio sources, Sound0 to Sound2, which no field here refers
            // to.
            Many<AudioSource>("Sound", center.transform, 3);

            B_CampFire fire = Building<B_CampFire>(PlacableObjectID.CampFire);
            fire.audioObject = Add<AudioSource>("Sound", fire.transform);
            fire.audioObject.clip = Clip("CampFire");
            // The campfire's source loops the clip loaded from "Sound/CampFire". Its light part
            // starts inactive.
            fire.audioObject.loop = true;
            fire.lightObject = Part("Light", fire.transform).gameObject;
            fire.lightObject.SetActive(false);
            Add<ParticleSystem>("Fire", fire.transform);

            // The guide: the horizontal and the vertical bar first, the confirm canvas, the drag area.
            BuildingGuide guide = Prefab<BuildingGuide>("Building/Guide");
            Part("BarH", guide.transform);
            Part("BarV", guide.transform);
            GameObject guideCanvas = Ui("Canvas", guide.transform);
            guideCanvas.AddComponent<Canvas>();
            Button ok = Add<Button>("OkButton", guideCanvas.transform);
            // The two buttons sit one unit left and right of the canvas origin.
            ok.transform.localPosition = new Vector3(-1, 0, 0);
            Button cancel = Add<Button>("CancelButton", guideCanvas.transform);
            cancel.transform.localPosition = new Vector3(1, 0, 0);
            // The drag area needs a 2D collider for pointer events to find it.
            Add<BuildingGuideDragHandler>("DragArea", guide.transform).gameObject.AddComponent<BoxCollider2D>();

            for (int i = 0; i < 5; i++) {
                // Weed0 to Weed4 are built, each with two sprite parts side by side.
                Nature<N_Weed>("Weed" + i, 2);
            }
            Nature<N_Rock>("Rock0");
            Nature<N_Rock>("Rock1");
            Nature<N_Tree>("Tree").species = TreeSpecies.Normal;
            Nature<N_Tree>("TreeApple").species = TreeSpecies.Apple;
            Nature<N_BerryBush>("BerryBush");
            Nature<N_Leaves>("Leaves");

            // Characters: the worker and guest bodies, and the 20 looks instantiated under them.
            Prefab<Worker>("Character/Worker");
            // The worker and guest prefabs carry only their component. Their looks are the
            // separate prefabs "Character/0" to "Character/19".
            Prefab<Guest>("Character/Guest");
            // The part index is also the sprite-set index and the sortingOrder, so later parts
            // such as Scarf draw over earlier ones such as Leg.
            string[] parts = { "Tail", "Body", "Face", "Head", "Tool", "Arm", "Leg", "Scarf" };
            for (int id = 0; id < 20; id++) {
                CharacterRenderer look = Prefab<CharacterRenderer>("Character/" + id);
                Transform body = Go("Body", look.transform).transform;
                body.gameObject.AddComponent<Animator>();
                look.frontSet = new Sprite[parts.Length];
                look.sideSet = new Sprite[parts.Length];
                look.backSet = new Sprite[parts.Length];
                for (int i = 0; i < parts.Length; i++) {
                    look.frontSet[i] = Sprite("Character/" + id + "/front" + i);
                    look.sideSet[i] = Sprite("Character/" + id + "/side" + i);
                    look.backSet[i] = Sprite("Character/" + id + "/back" + i);
                    SpriteRenderer r = Add<SpriteRenderer>(parts[i], body);
                    r.sortingOrder = i;
                    // The Tool part (index 4) and the Scarf part (index 7) start without a sprite;
                    // every other part shows its front sprite.
                    r.sprite = i == 4 || i == 7 ? null : look.frontSet[i];
                }
                // Find("Tool") depends on the "Tool" entry in the parts list. The tool is offset
                // up and to the right of the body.
                body.Find("Tool").localPosition = new Vector3(0.4f, 0.3f, 0);
                Add<ParticleSystem>("Dust", look.transform);
            }

            Prefab<ParticleSystem>("Effect/Leaf");
            FishingEffect fishing = Prefab<FishingEffect>("Effect/Fishing");
            fishing.rodString = Add<LineRenderer>("String", fishing.transform);
            Part("Float", fishing.transform);

            // Prefabs handed out by scene fields.
            Gizmo = Go("Gizmo");
            // From here on the prefabs are neither registered nor placed under Resources paths.
            // They are only stored in the static fields.
            Gizmo.AddComponent<SpriteRenderer>().sprite = Sprite("Gizmo");

            ItemObject = Go("ItemObject");
            ItemObject.AddComponent<WorldDropItem>();
            Add<SpriteRenderer>("Icon", ItemObject.transform);

            EventBubble = Go("EventBubble");
            UI_EventBubble eventBubble = EventBubble.AddComponent<UI_EventBubble>();
            EventBubble.AddComponent<SpriteRenderer>().sprite = Sprite("EventBubble/Bubble");
            // The collider gives the bubble a 1.5 by 1.5 area that pointer taps can hit.
            EventBubble.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            eventBubble.iconRenderer = Add<SpriteRenderer>("Icon", EventBubble.transform);

            TextBubble = Go("TextBubble");
            UI_TextBubble textBubble = TextBubble.AddComponent<UI_TextBubble>();
            TextBubble.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1.5f);
            textBubble.iconRenderer = Add<SpriteRenderer>("Icon", TextBubble.transform);
            textBubble.iconRenderer.sprite = Sprite("TextBubble/Icon");
            GameObject bubbleCanvas = Ui("Canvas", TextBubble.transform);
            bubbleCanvas.AddComponent<Canvas>();
            textBubble.text = bubbleCanvas.AddComponent<Text>();
            // The text canvas starts inactive, so the bubble shows only its icon until the canvas
            // is turned on.
            bubbleCanvas.SetActive(false);

            // TextElement is built with Ui, so its root and its icon and message children all use
            // RectTransforms.
            TextElement = Ui("TextElement");
            TextElement element = TextElement.AddComponent<TextElement>();
            element.icon = Image("Icon", TextElement.transform);
            element.msg = Text("Msg", TextElement.transform);

            Gauge = Ui("Gauge");
            UI_ActionInfo gauge = Gauge.AddComponent<UI_ActionInfo>();
            Image("Back", Gauge.transform);
            gauge.gauge = Image("Fill", Gauge.transform);

            Money = Ui("Money");
            Money.AddComponent<Image>();
        }

        public static void FillResourceLoader(ResourceLoader loader) {
            loader.prefab_ItemObject = ItemObject;
            loader.prefab_EventBubble = EventBubble;
            loader.prefab_TextBubble = TextBubble;
            // The arrays are created with null elements, and then Art fills each element from its
            // indexed path; if workerPortrait is declared on ResourceLoader, element 3 loads
            // "ResourceLoader/workerPortrait3". Art must come after the arrays exist, because it
            // skips null arrays.
            loader.workerPortrait = new Sprite[20];
            loader.characterFaceFront = new Sprite[2];
            loader.characterFaceSide = new Sprite[2];
            Art(loader);
        }
    }
}
