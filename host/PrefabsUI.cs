// UI prefabs: the panels under "UI/..." and the slots and elements they instantiate.
using UnityEngine;
using UnityEngine.UI;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Prefabs {
        /// <summary>
        /// The item slot prefab is built first because both the inventory panel and the item picker
        /// are handed it as the template they instantiate. Every later call builds and registers
        /// its own panel under a "UI/..." path.
        /// </summary>
        private static void BuildUi() {
            GameObject itemSlot = ItemSlot();
            YesNo();
            BuildPanel();
            Inventory(Panel<UI_InventoryPanel>("UI/Inventory"), itemSlot);
            // UI_ItemSelect goes through the same Inventory setup, so it gets the same Content
            // rect and slot prefab. A title text is then added under its frame.
            UI_ItemSelect select = Panel<UI_ItemSelect>("UI/ItemSelect");
            Inventory(select, itemSlot);
            select.txt_Title = Text("Title", Frame(select));
            Collection();
            Shop();
            InApp();
            Panel<UI_MapPanel>("UI/Map");
            Quest();
            Setting();
            Recruit();
            Kitchen();
            WorkShop();
            WorkerInfo();
            LevelUp();
        }

        /// <summary>A panel root with the children UI_SaveMemoryPanel.Awake finds; the panel's parts go under Frame.</summary>
        private static T Panel<T>(string path) where T : UI_SaveMemoryPanel {
            // Substring(3) drops the "UI/" prefix, so "UI/Shop" gives a root named "Shop", which
            // means every path passed in must start with that prefix. The root has no parent, so
            // it stays a prefab original rather than a scene child.
            T panel = Part<T>(path.Substring(3), null);
            Image("BgClickListener", panel.transform);
            // Every panel builder later looks up the child named "Frame" through Frame(), so
            // renaming it here breaks all of them. The background listener gets an Image, while
            // Frame and Blocker are bare UI objects.
            Ui("Frame", panel.transform);
            Ui("Blocker", panel.transform);
            Register(path, panel.gameObject);
            return panel;
        }

        private static Transform Frame(Component panel) {
            // Transform.Find with a plain name only searches direct children. It returns the Frame
            // made in Panel, or null on a component that Panel did not build.
            return panel.transform.Find("Frame");
        }

        /// <summary>A UI object (RectTransform) carrying T.</summary>
        private static T Part<T>(string name, Transform parent) where T : Component {
            // This always creates a RectTransform object, whatever T is, unlike Build.Add, which
            // decides from the parent and the namespace. This matters for game components such as
            // UI_BuildCategory.
            return Ui(name, parent).AddComponent<T>();
        }

        private static RectTransform Rect(string name, Transform parent) {
            return (RectTransform)Ui(name, parent).transform;
        }

        /// <summary>Material icons, each with its count text as a child (hidden along with the icon).</summary>
        private static Image[] Materials(Transform parent, int count, out Text[] texts) {
            // Each count text is a child of its icon, so deactivating icon i hides texts[i] with
            // it. The two arrays pair up by index.
            Image[] images = Many<Image>("Material", parent, count);
            texts = new Text[count];
            for (int i = 0; i < count; i++) {
                texts[i] = Text("Count", images[i].transform);
            }
            return images;
        }

        private static Slider Slider(string name, Transform parent, Component panel, string handler) {
            Slider slider = Part<Slider>(name, parent);
            slider.minValue = 1;
            slider.maxValue = 10;
            slider.wholeNumbers = true;
            // The value is set before the handler is wired, so this initial 1 never reaches the
            // panel's handler. The range is 1 to 10 in whole steps.
            slider.value = 1;
            // The handler is a method name that the persistent listener resolves on the panel at
            // invoke time. It has to match a method that the panel's class declares.
            Wire(slider.onValueChanged, panel, handler);
            return slider;
        }

        /// <summary>Tab headers: each tab's rect with its name text.</summary>
        private static RectTransform[] Tabs(Transform parent, string[] names, out Text[] texts) {
            // Tab i is a rect named "Tab" plus i, with a "Name" text child holding names[i]. Both
            // output arrays have the same length as names, so the number of tabs follows the label
            // list.
            RectTransform[] tabs = new RectTransform[names.Length];
            texts = new Text[names.Length];
            for (int i = 0; i < names.Length; i++) {
                tabs[i] = Rect("Tab" + i, parent);
                texts[i] = Text("Name", tabs[i], names[i]);
            }
            return tabs;
        }

        private static GameObject ItemSlot() {
            // The slot is built with no parent and is never registered under a path. It is only
            // reachable as the prefab handed to the inventory panels.
            UI_ItemSlot slot = Part<UI_ItemSlot>("ItemSlot", null);
            slot.icon = Image("Icon", slot.transform);
            slot.count = Text("Count", slot.transform);
            slot.txt_Explain = Text("Explain", slot.transform);
            slot.energyIcon = Image("EnergyIcon", slot.transform);
            // The energy icon starts hidden, so a slot shows it only once the slot itself turns it
            // on.
            slot.energyIcon.gameObject.SetActive(false);
            return slot.gameObject;
        }

        private static void YesNo() {
            UI_AreYouSurePanel p = Panel<UI_AreYouSurePanel>("UI/YesNo");
            Transform f = Frame(p);
            p.text = Text("Text", f);
            p.priceObject = Image("Price", f);
            p.priceText = Text("PriceText", p.priceObject.transform);
            // Deactivating the price image also hides its PriceText child, so both start hidden
            // together.
            p.priceObject.gameObject.SetActive(false);
        }

        /// <summary>Three categories of 10 lodgings, 6 facilities and 11 decorations (RecipeManager's building tabs), all active so every element wakes.</summary>
        private static void BuildPanel() {
            UI_BuildPanel p = Panel<UI_BuildPanel>("UI/Build");
            Transform f = Frame(p);
            // counts[t] is the number of elements in category t. It has three entries to match the
            // three tab labels, so changing one list without the other puts tabs and contents out
            // of step.
            int[] counts = { 10, 6, 11 };
            p.rect_Tabs = Tabs(f, new[] { "숙박", "시설", "장식" }, out p.txt_TabName);
            p.scrollRect = Part<ScrollRect>("Scroll", f);
            p.buildCategory = new UI_BuildCategory[counts.Length];
            p.tabContent = new RectTransform[counts.Length];
            for (int t = 0; t < counts.Length; t++) {
                // Each category sits directly under the ScrollRect object, and its RectTransform
                // doubles as tabContent[t]. As a result, buildCategory and tabContent index the
                // same category.
                UI_BuildCategory category = Part<UI_BuildCategory>("Content" + t, p.scrollRect.transform);
                category.elements = new UI_BuildElement[counts[t]];
                for (int i = 0; i < counts[t]; i++) {
                    category.elements[i] = Part<UI_BuildElement>("Element" + i, category.transform);
                    // The element root carries its own Image beside UI_BuildElement, with the icon
                    // as a separate child image.
                    category.elements[i].gameObject.AddComponent<Image>();
                    Image("Icon", category.elements[i].transform);
                }
                p.buildCategory[t] = category;
                p.tabContent[t] = (RectTransform)category.transform;
            }
            p.txt_Name = Text("Name", f);
            p.txt_Explain = Text("Explain", f);
            p.img_Materials = Materials(f, 5, out p.txt_Materials);
            p.btn_Build = Part<Button>("BuildButton", f);
            p.txt_Energy = Text("Energy", p.btn_Build.transform);
            // The purchase "button" is a bare UI object with no Button component. Only its cone
            // icon and price text are kept in fields.
            Transform purchase = Ui("PurchaseButton", f).transform;
            p.img_Cone = Image("Cone", purchase);
            p.txt_Price = Text("Price", purchase);
        }

        private static void Inventory(UI_InventoryPanel p, GameObject itemSlot) {
            p.rt_Content = Rect("Content", Frame(p));
            // The content rect is also the slot parent, so instantiated slots land directly inside
            // it.
            p.itemSlotParent = p.rt_Content;
            p.prefab_ItemSlot = itemSlot;
        }

        private static void Collection() {
            UI_CollectionPanel p = Panel<UI_CollectionPanel>("UI/Collection");
            p.slots = Many<UI_CollectionSlot>("Slot", Frame(p), 20);
            foreach (UI_CollectionSlot slot in p.slots) {
                slot.img_CatHead = Image("CatHead", slot.transform);
                // The face image is a child of the head image, so it moves, scales and hides
                // together with the head.
                slot.img_CatFace = Image("CatFace", slot.img_CatHead.transform);
                slot.img_Lock = Image("Lock", slot.transform);
                slot.txt_Condition = Text("Condition", slot.transform);
            }
        }

        private static void Shop() {
            UI_ShopPanel p = Panel<UI_ShopPanel>("UI/Shop");
            Transform f = Frame(p);
            p.elements = new UI_ShopElement[20];
            for (int i = 0; i < p.elements.Length; i++) {
                UI_ShopElement e = Part<UI_ShopElement>("Element" + i, f);
                // Each of the 20 shop elements gets an Image on its root. Its item image, name,
                // cone icon and price are separate children.
                e.gameObject.AddComponent<Image>();
                e.img_Item = Image("Item", e.transform);
                e.txt_Name = Text("Name", e.transform);
                e.img_Cone = Image("Cone", e.transform);
                e.txt_Price = Text("Price", e.transform);
                p.elements[i] = e;
            }
            p.slider = Slider("Slider", f, p, "OnSliderChange");
            p.txt_Purchase = Text("Purchase", f);
            p.img_ConeIcon = Image("Cone", f);
            p.txt_Price = Text("Price", f);
        }

        private static void InApp() {
            UI_InAppPanel p = Panel<UI_InAppPanel>("UI/InApp");
            p.go_AdCondition = Ui("AdCondition", Frame(p));
            // The remaining-time text is a child of AdCondition, so hiding that object hides the
            // timer too.
            p.txt_RemainTime = Text("RemainTime", p.go_AdCondition.transform);
        }

        private static void Quest() {
            // The quest element is built without a parent and is not registered. The panel reaches
            // it only through prefab_Element, set at the end.
            UI_QuestElement e = Part<UI_QuestElement>("QuestElement", null);
            e.txt_Explain = Text("Explain", e.transform);
            e.txt_Reward = Text("Reward", e.transform);
            e.img_Gauge = Image("Gauge", e.transform);
            e.txt_Progress = Text("Progress", e.transform);
            e.img_Button = Image("Button", e.transform);

            UI_QuestPanel p = Panel<UI_QuestPanel>("UI/Quest");
            Transform f = Frame(p);
            Text[] names;
            RectTransform[] tabs = Tabs(f, new[] { "퀘스트", "업적" }, out names);
            // Tab 0 becomes the quest header and tab 1 the achievement header, each paired with
            // its own name text.
            p.rect_Quest = tabs[0];
            p.rect_Achieve = tabs[1];
            p.txt_Quest = names[0];
            p.txt_Achieve = names[1];
            p.content = Rect("Content", f);
            p.prefab_Element = e.gameObject;
        }

        private static void Setting() {
            UI_SettingPanel p = Panel<UI_SettingPanel>("UI/Setting");
            Transform f = Frame(p);
            p.toggle_Bgm = Part<Toggle>("Bgm", f);
            p.toggle_Fx = Part<Toggle>("Fx", f);
            p.toggle_Debug = Part<Toggle>("Debug", f);
            // Each toggle is wired by name to its own handler on the settings panel.
            Wire(p.toggle_Bgm.onValueChanged, p, "OnValueChanged_Bgm");
            Wire(p.toggle_Fx.onValueChanged, p, "OnValueChanged_Fx");
            Wire(p.toggle_Debug.onValueChanged, p, "OnValueChanged_Debug");
        }

        /// <summary>Three candidates and one portrait per possible worker (WorkerManager.workerCountMax).</summary>
        private static void Recruit() {
            UI_RecruitPanel p = Panel<UI_RecruitPanel>("UI/Recruit");
            Transform f = Frame(p);
            // There is one portrait image per worker slot, so the number of portraits follows
            // WorkerManager.workerCountMax.
            p.portrait = Many<Image>("Portrait", f, WorkerManager.workerCountMax);
            p.rect_PlusButton = Rect("PlusButton", f);
            // This loop only fills p.elements and never allocates it, so the panel component must
            // already hold an array of the wanted length.
            for (int i = 0; i < p.elements.Length; i++) {
                UI_RecruitElement e = Part<UI_RecruitElement>("Element" + i, f);
                e.portraitTr = Ui("Portrait", e.transform).transform;
                e.txt_Name = Text("Name", e.transform);
                e.txt_Spec = Text("Spec", e.transform);
                e.txt_Cost = Text("Cost", e.transform);
                p.elements[i] = e;
            }
            p.txt_Exlpain = Text("Explain", f);
            p.txt_Remain = Text("Remain", f);
            p.txt_RecruitPrice = Text("RecruitPrice", f);
            p.txt_RemainTime = Text("RemainTime", f);
        }

        /// <summary>The recipe cells of the kitchen and the workshop: an Image on the root for the highlight.</summary>
        private static UI_CraftingElement[] CraftingElements(Transform content, int count) {
            // Each recipe cell is a child of the given content rect. It has its output image,
            // name, time and energy texts as direct children.
            UI_CraftingElement[] elements = new UI_CraftingElement[count];
            for (int i = 0; i < count; i++) {
                UI_CraftingElement e = Part<UI_CraftingElement>("Element" + i, content);
                e.gameObject.AddComponent<Image>();
                e.img_Output = Image("Output", e.transform);
                e.txt_Name = Text("Name", e.transform);
                e.txt_RequireTime = Text("RequireTime", e.transform);
                e.txt_CostEnergy = Text("CostEnergy", e.transform);
                elements[i] = e;
            }
            return elements;
        }

        /// <summary>14 cells for the largest cooking tab and 5 tabs (UI_KitchenPanel.LoadElement).</summary>
        private static void Kitchen() {
            UI_KitchenPanel p = Panel<UI_KitchenPanel>("UI/Kitchen");
            Transform f = Frame(p);
            p.rect_Tabs = Tabs(f, new[] { "요리", "빵", "케익", "커피", "준비 중" }, out p.txt_TabName);
            p.contentRect = Rect("Content", f);
            // The kitchen gets 14 cells. The rest of this builder matches WorkShop apart from the
            // path, the tab labels and the cell count.
            p.elements = CraftingElements(p.contentRect, 14);
            p.img_Materials = Materials(f, 5, out p.txt_MaterialCount);
            p.craftRepeatSlider = Slider("RepeatSlider", f, p, "OnSliderValueChanged");
            p.txt_CraftRepeat = Text("CraftRepeat", f);
            p.txt_CostEnergy = Text("CostEnergy", f);
        }

        /// <summary>8 cells and 2 tabs (UI_CraftingPanel.LoadElement).</summary>
        private static void WorkShop() {
            UI_CraftingPanel p = Panel<UI_CraftingPanel>("UI/WorkShop");
            Transform f = Frame(p);
            p.rect_Tabs = Tabs(f, new[] { "재료", "도구" }, out p.txt_TabName);
            p.contentRect = Rect("Content", f);
            // The workshop gets 8 cells under its content rect. Its repeat slider is wired to the
            // same handler name as the kitchen's.
            p.elements = CraftingElements(p.contentRect, 8);
            p.img_Materials = Materials(f, 5, out p.txt_MaterialCount);
            p.craftRepeatSlider = Slider("RepeatSlider", f, p, "OnSliderValueChanged");
            p.txt_CraftRepeat = Text("CraftRepeat", f);
            p.txt_CostEnergy = Text("CostEnergy", f);
        }

        private static void WorkerInfo() {
            UI_WorkerInfo p = Panel<UI_WorkerInfo>("UI/Worker");
            Transform f = Frame(p);
            // Every part of the worker panel sits directly under the frame. The fire button is the
            // only real Button.
            p.txt_Title = Text("Title", f);
            p.portrait = Image("Portrait", f);
            p.txt_Name = Text("Name", f);
            p.txt_Level = Text("Level", f);
            p.txt_Stat = Text("Stat", f);
            p.txt_Explaing = Text("Explain", f);
            p.gaugeExp = Image("ExpGauge", f);
            p.txt_Gauge = Text("Gauge", f);
            p.btn_Fire = Part<Button>("FireButton", f);
        }

        private static void LevelUp() {
            UI_LevelUpPanel p = Panel<UI_LevelUpPanel>("UI/LevelUp");
            Transform f = Frame(p);
            p.txt_Explain = Text("Explain", f);
            // As in the build panel, the purchase button is a bare UI object that only groups the
            // cone icon and the price text.
            Transform purchase = Ui("PurchaseButton", f).transform;
            p.img_Cone = Image("Cone", purchase);
            p.txt_Price = Text("Price", purchase);
            // The material image and its count sit under one object, which is kept as a GameObject
            // field so both can be shown or hidden as a unit.
            p.materialButton = Ui("MaterialButton", f);
            p.img_Material = Image("Material", p.materialButton.transform);
            p.txt_Material = Text("Count", p.materialButton.transform);
        }
    }
}
