/*
 * Builds every scene in code and registers each builder with the engine under the name that scene
 * loads use. Each builder creates GameObjects through the small helpers (Obj, Add, Text, Sprite,
 * Button, SceneButton, CheckBox), names children exactly as the scripts look them up, and fills
 * the scripts' public fields with the objects it has just made. Boot creates the objects that
 * outlive scene loads: a MakePersistent component on each, plus the item catalogue and mission
 * list as child objects of their dispatchers. The menu scenes build row templates, handed to
 * managers through Engine.Prefab, and buttons that either call a script method by name on a tap or
 * load a scene.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The scenes, in build order, built in code: only the objects, child names and fields that their
/// scripts use, each EZ GUI button wired to the script method the scene would name.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        // The string is the scene name that Application.LoadLevel and UIBtnLoadScene.scene use,
        // and it can differ from the builder's name: "CreditsScene" runs Credits and "TestCases"
        // runs TestCasesScene.
        Engine.AddScene("Boot", Boot);
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("CreditsScene", Credits);
        Engine.AddScene("MissionsScene", Missions);
        Engine.AddScene("EquipScene", Equip);
        Engine.AddScene("GetCoins", GetCoins);
        Engine.AddScene("GameScene", GameScene);
        Engine.AddScene("ResultsScene", Results);
        Engine.AddScene("TestCases", TestCasesScene);
        Engine.AddScene("TestBilling", TestBillingScene);
        Engine.AddScene("TestAds", TestAdsScene);
    }

    /// <summary>What the screen print adds for the scene on show.</summary>
    public static void ShowExtra(StringBuilder screen)
    {
        // The two checks are independent. The credits line finds CreditsText by name on every
        // print, so it depends on Credits keeping that exact object name; format "0" rounds the
        // height, so 123.6 prints as 124.
        if (Application.loadedLevelName == "GameScene") ShowRun(screen);
        if (Application.loadedLevelName == "CreditsScene") screen.Append("credits text at y " + GameObject.Find("CreditsText").transform.position.y.ToString("0") + "\n");
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition so that x, y and z are relative to the parent;
        // with no parent the local position is also the world position.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// Unlike the overload above, this one first creates a new object with the given name and
    /// parent at the local origin.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    static SpriteText Text(Transform parent, string name, string text = "")
    {
        SpriteText sprite = Add<SpriteText>(name, parent);
        sprite.Text = text;
        // The MeshRenderer gives every text object a renderer that scripts can switch on and off,
        // as CheckBox does for its Check sprite.
        Add<MeshRenderer>(sprite.gameObject);
        return sprite;
    }

    static T Sprite<T>(Transform parent, string name) where T : Component
    {
        T sprite = Add<T>(name, parent);
        Add<MeshRenderer>(sprite.gameObject);
        return sprite;
    }

    static T Button<T>(Transform parent, string name, string label, MonoBehaviour script, string method) where T : AutoSpriteControlBase
    {
        T button = Add<T>(name, parent);
        // The collider matters for input: AutoSpriteControlBase.TakesInput refuses input while an
        // attached BoxCollider is disabled.
        Add<BoxCollider>(button.gameObject);
        button.text = label;
        // On a TAP, OnInput first runs the control's own OnTap and then sends methodToInvoke to
        // this script; with a null script or empty method only OnTap runs.
        button.scriptWithMethodToInvoke = script;
        button.methodToInvoke = method;
        return button;
    }

    static UIBtnLoadScene SceneButton(Transform parent, string name, string label, string scene)
    {
        // Passing no script and no method means a tap does nothing but UIBtnLoadScene.OnTap, which
        // loads the scene.
        UIBtnLoadScene button = Button<UIBtnLoadScene>(parent, name, label, null, null);
        button.scene = scene;
        return button;
    }

    static Camera MainCamera(float orthographicSize)
    {
        Camera cam = Add<Camera>("Main Camera");
        // The MainCamera tag makes this camera the one Camera.main returns in Unity. At z -10 it
        // sits in front of content at z 0, and backgrounds are placed behind that at z 10.
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = orthographicSize;
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static Checkbox CheckBox(Transform parent, string name)
    {
        Checkbox box = Sprite<Checkbox>(parent, name);
        // The Check child starts with its renderer off, so a new box shows unchecked until a
        // script enables it.
        Sprite<SimpleSprite>(box.transform, "Check").renderer.enabled = false;
        return box;
    }

    /// <summary>
    /// The material carries nothing but its name, which is the item or group name, e.g. "Fairy".
    /// </summary>
    static Material Icon(string name) { return new Material { name = name }; }

    // ---- boot scene ----

    static void Boot()
    {
        Add<MakePersistent>(Add<Profile>("Profile").gameObject);

        InventoryDispatcher inventory = Add<InventoryDispatcher>("InventoryDispatcher");
        Add<MakePersistent>(inventory.gameObject);
        // Each consumable becomes a child object of the inventory named after the item, with its
        // price in coins, e.g. Extra Life at 500.
        Consumable(inventory, ItemData.ItemGroup.ExtraLife, "Extra Life", "One more life for the next run.", 500);
        Consumable(inventory, ItemData.ItemGroup.Boost1, "Starting Boost I", "Fly as a comet over the first 500 m.", 300);
        Consumable(inventory, ItemData.ItemGroup.Boost2, "Starting Boost II", "Fly as a comet over the first 1000 m.", 600);
        Consumable(inventory, ItemData.ItemGroup.Boost3, "Starting Boost III", "Fly as a comet over the first 2000 m.", 1000);
        Consumable(inventory, ItemData.ItemGroup.Fairy, "Fairy", "Continue the run once when the lives run out.", 1500);
        string[] levels = { "I", "II", "III" };
        // Level runs from 1 to 3 and indexes levels from zero, so level 2 gives "Glove II",
        // "Tribal Mask II" and "Amulet II", each priced 1000 * 2 = 2000.
        for (int level = 1; level <= 3; level++)
        {
            Equipment(inventory, ItemData.ItemGroup.Glove, "Glove " + levels[level - 1], level, "Nature's touch reaches farther.", 1000 * level);
            Equipment(inventory, ItemData.ItemGroup.Mask, "Tribal Mask " + levels[level - 1], level, "More power-ups, longer essence.", 1000 * level);
            Equipment(inventory, ItemData.ItemGroup.Amulet, "Amulet " + levels[level - 1], level, "Dash through the enemies.", 1000 * level);
        }

        MissionDispatcher missions = Add<MissionDispatcher>("MissionDispatcher");
        Add<MakePersistent>(missions.gameObject);
        missions.dispatchCount = 3;
        // The list has to exist before the first AddMission, which appends to it.
        missions.missions = new List<Mission>();
        // Each group is a MissionGroup child of the dispatcher; its transform becomes the parent
        // of that group's missions below.
        Transform collector = Group(missions, "Collector"), runner = Group(missions, "Runner"), jumper = Group(missions, "Jumper");
        Transform soul = Group(missions, "Good Soul"), ninja = Group(missions, "Ninja"), power = Group(missions, "Power");
        Transform eagle = Group(missions, "Eagle"), edge = Group(missions, "Edge"), stunt = Group(missions, "Stuntman");
        Transform artifact = Group(missions, "Artifact"), bad = Group(missions, "Clumsy"), up = Group(missions, "Sky");
        // AddMission returns the typed mission so that its goal field can be set on the same line.
        // Missions enter the list in call order, and some groups get a second, Apprentice mission
        // further down (power, eagle, collector, runner).
        AddMission<Energized>(missions, collector, Mission.Rank.Newbie, "Collect 20 crystals in a run.").crystals = 20;
        AddMission<ProfessionalRunner>(missions, runner, Mission.Rank.Newbie, "Run 300 m.").distance = 300;
        AddMission<DoubleJumper>(missions, jumper, Mission.Rank.Newbie, "Double jump 3 times in a run.").doubleJumps = 3;
        AddMission<SuchAGoodSoul>(missions, soul, Mission.Rank.Newbie, "Neutralize 3 enemies in a run.").neutralizedEnemies = 3;
        AddMission<FeelThePower>(missions, power, Mission.Rank.Newbie, "Pick up a power-up.").powerups = 1;
        AddMission<EagleHunter>(missions, eagle, Mission.Rank.Newbie, "Get 5 flight points as the eagle.").crystals = 5;
        AddMission<LikeANinja>(missions, ninja, Mission.Rank.Newbie, "Evade 5 enemies in a run.").evadedEnemies = 5;
        AddMission<Neutralizator>(missions, power, Mission.Rank.Apprentice, "Neutralize 2 enemies with a power-up.").neutralizedEnemies = 2;
        AddMission<FlightMaster>(missions, eagle, Mission.Rank.Apprentice, "Fly 200 m as the eagle.").distance = 200;
        AddMission<LivingInTheEdge>(missions, edge, Mission.Rank.Newbie, "Jump from the very edge of a platform.").edgeJump = 1;
        AddMission<AerialStuntMaster>(missions, stunt, Mission.Rank.Newbie, "Make an aerial stunt.").aerialStunt = 1;
        AddMission<ArtifactUser>(missions, artifact, Mission.Rank.Newbie, "Run with an equipment of level 1 or more.").specialItens = 1;
        // This mission needs two fields set, so it is kept in a local.
        IntentionallyBad clumsy = AddMission<IntentionallyBad>(missions, bad, Mission.Rank.Newbie, "Die between 50 m and 100 m.");
        clumsy.startDistance = 50;
        clumsy.endDistance = 100;
        AddMission<Up>(missions, up, Mission.Rank.Newbie, "Jump out of the top of the screen.").offScreenExpected = 1;
        AddMission<Energized>(missions, collector, Mission.Rank.Apprentice, "Collect 100 crystals in a run.").crystals = 100;
        AddMission<ProfessionalRunner>(missions, runner, Mission.Rank.Apprentice, "Run 1500 m.").distance = 1500;

        Add<MakePersistent>(Add<GameResult>("GameResult").gameObject);
        ZeeweComponent zeewe = Add<ZeeweComponent>("ZeeweGlobal");
        Ranking ranking = Add<Ranking>("Ranking");
        // Ranking gets its reference to the ZeeweGlobal component here, by field, instead of a
        // lookup.
        ranking.zeeweComponent = zeewe;
        Add<MakePersistent>(ranking.gameObject);
        Add<MakePersistent>(Add<FlurryPersistentEvents>("FlurryPersistentEvents").gameObject);
        BackgroundMusic music = Add<BackgroundMusic>("BackgroundMusic");
        Add<AudioSource>(music.gameObject);
        Add<MakePersistent>(music.gameObject);

        // Last but one: its Awake starts the session before PersistentObject's, and on quit the
        // other objects' events go out before it ends the session.
        Add<MakePersistent>(Add<FlurryAgent>("FlurryAgent").gameObject).GetComponent<FlurryAgent>().androidKey = "flurry-android-key";
        Add<MakePersistent>(Add<Analytics>("Analytics").gameObject).GetComponent<Analytics>().androidKey = "flurry-android-key";
        // PauseControl reaches this object through PersistentObject.Instance to show and hide the
        // ad banner.
        PersistentObject persistent = Add<PersistentObject>("PersistentObject");
        persistent.tapJoyAppID = "tapjoy-app-id";
        persistent.tapJoySecretKey = "tapjoy-secret-key";
    }

    static T Item<T>(InventoryDispatcher inventory, ItemData.ItemGroup group, string name, string description, float price) where T : ItemData
    {
        // The item object is named after the item and parented to the inventory, so the catalogue
        // is the dispatcher's list of child objects.
        T item = Add<T>(name, inventory.transform);
        item.group = group;
        item.name = name;
        item.description = description;
        item.price = price;
        item.icon = Icon(name);
        return item;
    }

    static void Consumable(InventoryDispatcher inventory, ItemData.ItemGroup group, string name, string description, float price)
    {
        Item<ConsumableItemData>(inventory, group, name, description, price);
    }

    static void Equipment(InventoryDispatcher inventory, ItemData.ItemGroup group, string name, int level, string littleDescription, float price)
    {
        // The full description repeats the name in front of the short one, e.g. "Glove I: Nature's
        // touch reaches farther.", while littleDescription keeps only the short text.
        EquipmentItemData item = Item<EquipmentItemData>(inventory, group, name, name + ": " + littleDescription, price);
        item.level = level;
        item.littleDescription = littleDescription;
    }

    static Transform Group(MissionDispatcher missions, string name)
    {
        MissionGroup group = Add<MissionGroup>(name, missions.transform);
        group.Name = name;
        group.Icon = Icon(name);
        return group.transform;
    }

    static T AddMission<T>(MissionDispatcher missions, Transform group, Mission.Rank rank, string description) where T : Mission
    {
        // Object names join the type name and the rank, e.g. "Energized Newbie" and "Energized
        // Apprentice", so one type can appear once per rank without a name clash.
        T mission = Add<T>(typeof(T).Name + " " + rank, group);
        mission.rank = rank;
        mission.Description = description;
        missions.missions.Add(mission);
        return mission;
    }

    // ---- main menu and its screens ----

    static void MainMenu()
    {
        Camera cam = MainCamera(240);
        GameObject background = Obj("Background", null, 0, 0, 10);
        // The box mesh is 10 by 6 and sits at z 10, behind the buttons; ScreenResolution gets the
        // camera and this background as the objects it works on.
        Add<MeshFilter>(background).sharedMesh = Mesh.Box(new Vector3(10, 6, 0));
        Add<MeshRenderer>(background);
        ScreenResolution resolution = Add<ScreenResolution>(background);
        resolution.cam = cam;
        resolution.objects = new GameObject[] { background };

        GameObject menu = Obj("Menu");
        MainMenu mainMenu = Add<MainMenu>(menu);
        Add<StartBackgroundMusic>(menu).musicClip = new AudioClip { name = "menu music" };
        Options options = Add<Options>(menu);
        Facebook facebook = Add<Facebook>(menu);
        ButtonClickEffect effect = Add<ButtonClickEffect>(menu);
        // There is one particle animator per main button, each a child of Menu, for the matching
        // click handler on ButtonClickEffect.
        effect.play = Add<ParticleAnimator>("PlayParticles", menu.transform);
        effect.equip = Add<ParticleAnimator>("EquipParticles", menu.transform);
        effect.missions = Add<ParticleAnimator>("MissionsParticles", menu.transform);
        effect.credits = Add<ParticleAnimator>("CreditsParticles", menu.transform);

        Transform buttons = Obj("Buttons").transform;
        // The four main buttons call ButtonClickEffect rather than loading scenes themselves; the
        // effect gets the loading screen at the end of this method.
        UIButton play = Button<UIButton>(buttons, "Play", "Play", effect, "PlayClick");
        UIButton equip = Button<UIButton>(buttons, "Equip", "Equip", effect, "EquipClick");
        UIButton missions = Button<UIButton>(buttons, "Missions", "Missions", effect, "MissionsClick");
        UIButton credits = Button<UIButton>(buttons, "Credits", "Credits", effect, "CreditsClick");
        // A tap first moves the toggle to its next state (ON to OFF and back) and only then sends
        // EnableSound, so Options sees the new state.
        options.toogleBtn = Button<UIStateToggleBtn>(buttons, "Sound", "Sound", options, "EnableSound");
        options.toogleBtn.states = new[] { "ON", "OFF" };
        UIButton face = Button<UIButton>(buttons, "Facebook", "Facebook", facebook, "OpenFacebookPage");
        // Get Coins loads its scene straight away, without the click effect.
        UIButton coins = SceneButton(buttons, "GetCoins", "Get Coins", "GetCoins");
        UIButton exit = Button<UIButton>(buttons, "Exit", "Exit", options, "Quit");
        mainMenu.ExitButton = exit.transform;

        LoadingScene loading = Add<LoadingScene>("Loading");
        loading.buttons = new List<Transform>();
        for (int i = 1; i <= 3; i++) loading.buttons.Add(Add<UIButton>("Dot" + i, loading.transform).transform);
        // Every menu button goes into this list, the sound toggle included, so the loading screen
        // can switch them all off.
        loading.objectsToBeDisabled = new List<Transform> { play.transform, equip.transform, missions.transform, credits.transform, options.toogleBtn.transform, face.transform, coins.transform, exit.transform };
        // The loading screen and its three dots start inactive, and inactive controls take no
        // input.
        loading.gameObject.SetActiveRecursively(false);
        effect.loadingScene = loading;
    }

    static void Credits()
    {
        Camera cam = MainCamera(240);
        GameObject background = Obj("Background", null, 0, 0, 10);
        CreditsCamera credits = Add<CreditsCamera>(cam.gameObject);
        credits.cam = cam;
        credits.background = background;
        // The name CreditsText has to stay as it is: ShowExtra looks the object up by it to print
        // its height.
        SpriteText text = Text(null, "CreditsText", "Credits\nGame design, art, code and music by the team.\nThanks for playing!");
        TextAnimation animation = Add<TextAnimation>(text.gameObject);
        animation.cam = cam;
        SceneButton(null, "Back", "Back", "MainMenu");
    }

    static void Missions()
    {
        MainCamera(240);
        // The row template has Name, Description and Checkbox children, and MissionsManager fills
        // one copy per mission by those names.
        GameObject row = Obj("MissionRow");
        Text(row.transform, "Name");
        Text(row.transform, "Description");
        CheckBox(row.transform, "Checkbox");
        Engine.Prefab(row);

        MissionsManager manager = Add<MissionsManager>("MissionsManager");
        manager.prefab = row.transform;
        manager.scrollList = Add<UIScrollList>("MissionList");
        manager.scrollList.enabled = false;
        SceneButton(null, "Back", "Back", "MainMenu");
    }

    static void Equip()
    {
        MainCamera(240);
        GameObject itemRow = Obj("ItemRow");
        Add<BoxCollider>(itemRow);
        // The collider and the UIListItem make a tap on a row select it in the scroll list that
        // the row was added to.
        Add<UIListItem>(itemRow);
        Add<Item>(itemRow);
        Text(itemRow.transform, "Name");
        Text(itemRow.transform, "Description");
        Text(itemRow.transform, "Price");
        // The Percent text is a child of the Discount sprite, not of the row, so it moves and
        // hides with that sprite.
        Text(Sprite<SimpleSprite>(itemRow.transform, "Discount").transform, "Percent");
        Sprite<SimpleSprite>(itemRow.transform, "Box");
        Engine.Prefab(itemRow);

        GameObject equipRow = Obj("EquipRow");
        Add<Equipment>(equipRow);
        // With no script or method, a tap only advances the toggle from Equip to Unequip and back;
        // any other response has to come through an input delegate.
        UIStateToggleBtn toggle = Button<UIStateToggleBtn>(equipRow.transform, "Button", "", null, null);
        toggle.states = new[] { "Equip", "Unequip" };
        Add<SimpleSprite>(CheckBox(equipRow.transform, "Checkbox").gameObject);
        Text(equipRow.transform, "Name");
        Text(equipRow.transform, "Description");
        Engine.Prefab(equipRow);

        GameObject itemTitle = Obj("ItemsTitle");
        Text(itemTitle.transform, "Title", "Items");
        Engine.Prefab(itemTitle);
        GameObject equipTitle = Obj("EquipmentTitle");
        Text(equipTitle.transform, "Title", "Equipment");
        Engine.Prefab(equipTitle);

        InventoryEquipmentManager manager = Add<InventoryEquipmentManager>("InventoryEquipmentManager");
        manager.itemPrefab = itemRow.transform;
        manager.equipPrefab = equipRow.transform;
        manager.itemTitlePrefab = itemTitle.transform;
        manager.equipTitlePrefab = equipTitle.transform;
        manager.scrollList = Add<UIScrollList>("ItemList");
        GameObject status = Obj("Status");
        // One SpriteText holds the coin total, shared by the manager, the buyer and the popup, so
        // a change made by any of them shows in one place.
        manager.credits = Text(status.transform, "Credits");
        SpriteText youHave = Text(status.transform, "YouHave", "You have:");

        BuyItemManager buyer = Add<BuyItemManager>("BuyItemManager");
        buyer.credits = manager.credits;
        UIBtnLoadScene back = SceneButton(null, "Back", "Back", "MainMenu");
        UIBtnLoadScene getCoins = SceneButton(null, "GetCoins", "Get Coins", "GetCoins");
        // Get Coins is moved to (300, -200), so it does not sit on top of Back at the origin.
        getCoins.transform.position = new Vector3(300, -200, 0);

        // The popup's own children are Name, Price, Item and FullText, but it also holds the
        // status, list, Back, Get Coins and credits objects from outside it. The buyer and the
        // popup refer to each other, so both links are set below.
        Popup popup = Add<Popup>("Popup");
        Text(popup.transform, "Name");
        Text(popup.transform, "Price");
        Sprite<SimpleSprite>(popup.transform, "Item");
        Text(popup.transform, "FullText");
        // Buy sits at (0, -100) inside the popup and calls BuyItemManager.Buy on a tap.
        buyer.buyButton = Button<UIButton>(popup.transform, "BuyButton", "Buy", buyer, "Buy");
        buyer.buyButton.transform.position = new Vector3(0, -100, 0);
        Button<UIButton>(popup.transform, "Close", "Close", popup, "HidePopup");
        popup.status = status;
        popup.scrollList = manager.scrollList;
        popup.back = back;
        popup.getCoins = getCoins;
        popup.youHave = youHave;
        popup.credits = manager.credits;
        popup.buyManager = buyer;
        buyer.popup = popup;
        manager.popup = popup;
    }

    static void GetCoins()
    {
        MainCamera(240);
        ButtonManager buttons = Add<ButtonManager>("ButtonManager");
        buttons.androidBillingKey = "android-billing-public-key";
        // The coin total text has no parent, unlike the pack prices grouped under Packs.
        buttons.totalCoins = Text(null, "TotalCoins");
        GetCoinsManager coins = Add<GetCoinsManager>("GetCoinsManager");
        Transform packs = Obj("Packs").transform;
        coins.price1 = Text(packs, "Price1", "$0.99");
        coins.price2 = Text(packs, "Price2", "$1.99");
        coins.price3 = Text(packs, "Price3", "$3.99");
        // Each pack button calls its own ButtonManager method by name, e.g. Buy500 calls
        // Buy500Coins; the label is only the text shown.
        Button<UIButton>(packs, "Buy500", "15000 coins", buttons, "Buy500Coins");
        Button<UIButton>(packs, "Buy1000", "35000 coins", buttons, "Buy1000Coins");
        Button<UIButton>(packs, "Buy2000", "75000 coins", buttons, "Buy2000Coins");
        Button<UIButton>(packs, "Buy3000", "180000 coins", buttons, "Buy3000Coins");
        Button<UIButton>(packs, "Buy5000", "500000 coins", buttons, "Buy5000Coins");
        Button<UIButton>(null, "FreeCoins", "Get Free Coins", buttons, "GetFreeCoins");
        SceneButton(null, "Back", "Back", "MainMenu");
    }
}
