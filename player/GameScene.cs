/*
 * Builds the game's running scene, its results screen and three test screens entirely in code,
 * using helpers such as Obj, Add, Box, Text and Button. GameScene goes section by section: camera,
 * HUD, hero, managers, ground and flight prefabs, skills, popups and mission objects. It links
 * them by setting public fields, and in two places by reflection. The factory methods make prefab
 * shapes; the platform and trunk factories also register spot lists under resource paths keyed by
 * the object's name. ShowRun appends a plain-text snapshot of the hero, the current and next
 * platforms and the visible enemies and pickups to a screen buffer. Order matters: the camera
 * comes before the scripts that move it, and the HUD before the scripts that listen to its
 * buttons.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>GameScene and ResultsScene.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Each name must match a public field of AudioControl. GameScene looks the fields up by these
    /// strings, so a name with no matching field makes GetField return null and SetValue throw.
    /// </summary>
    static readonly string[] AudioNames = { "backgroundMusic", "crystalAudio", "powerUpAudio", "colideEnemyAudio", "missionFeedbackAudio", "characterDeathAudio", "landingAudio", "jumpAudio", "flyAudio", "neutralizeEnemyAudio", "specialAttack" };

    /// <summary>
    /// Prints nothing when no hero exists. Otherwise it writes the current and next platforms, then
    /// visible enemies and pickups from left to right, and ends with one line for the hero.
    /// </summary>
    static void ShowRun(StringBuilder screen)
    {
        Character hero = Character.Instance;
        if (hero == null) return;
        // The array order sets precedence. When two meshes are active at once, comet wins over
        // flying, flying over ragdoll, and ragdoll over running. A mesh counts only if it has no
        // renderer or its renderer is enabled; with no match it prints "none".
        GameObject mesh = new[] { hero.meshs.comet, hero.meshs.flying, hero.meshs.ragdoll, hero.meshs.running }.FirstOrDefault(m => m.active && (m.renderer == null || m.renderer.enabled));
        Vector3 p = hero.transform.position;
        // A platform slot that is null is skipped. PlatformController.Instance itself is read
        // without a check.
        foreach (Platform platform in new[] { PlatformController.Instance.currentPlatform, PlatformController.Instance.nextPlatform })
            if (platform != null)
                screen.Append("platform " + platform.name + " from (" + platform.WorldBegin().x.ToString("0.0") + ", " + platform.WorldBegin().y.ToString("0.0") + ") to (" + platform.WorldEnd().x.ToString("0.0") + ", " + platform.WorldEnd().y.ToString("0.0") + ")\n");
        // Enemies and pickups are merged into one list and sorted by x, so the lines follow the
        // screen from left to right. Only things with at least one visible renderer among their
        // children are listed.
        foreach (Component thing in Object.FindObjectsOfType(typeof(Enemy)).Concat(Object.FindObjectsOfType(typeof(Pickup))).Cast<Component>().OrderBy(c => c.transform.position.x))
            if (thing.GetComponentsInChildren<Renderer>().Any(r => r.isVisible))
            {
                Enemy enemy = thing as Enemy;
                Vector3 at = thing.transform.position;
                // Prefab copies have "(Clone)" stripped. An enemy at x 12, y 0 that is not
                // neutralized prints "Lumberjack at (12.0, 0.0), alive"; pickups get no state
                // suffix.
                screen.Append(thing.name.Replace("(Clone)", "") + " at (" + at.x.ToString("0.0") + ", " + at.y.ToString("0.0") + ")" + (enemy == null ? "" : enemy.neutralized ? ", neutralized" : ", alive") + "\n");
            }
        screen.Append("hero " + hero.mode + ", mesh " + (mesh != null ? mesh.name : "none") + " at (" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ")" + (GameManager.isPaused() ? ", paused" : "") + "\n");
    }

    /// <summary>
    /// Creates a named object under the parent at (x, y) with a box mesh of the given size and a
    /// renderer, but no collider.
    /// </summary>
    static GameObject Box(string name, Transform parent, Vector3 size, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        Add<MeshFilter>(go).sharedMesh = Mesh.Box(size);
        Add<MeshRenderer>(go);
        return go;
    }

    /// <summary>
    /// The size and center are in the object's local space. isTrigger makes the collider report
    /// overlaps instead of blocking movement.
    /// </summary>
    static BoxCollider Trigger(GameObject go, Vector3 size, Vector3 center)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.isTrigger = true;
        box.size = size;
        box.center = center;
        return box;
    }

    /// <summary>
    /// Spots lie on the z 0 plane that every object here uses.
    /// </summary>
    static Spot At(float x, float y) { return new Spot(new Vector3(x, y, 0)); }

    /// <summary>A flat platform of the given width, its top at y 0, and its spot holder.</summary>
    static Platform PlatformOf(string name, float width)
    {
        GameObject root = Obj(name);
        Platform platform = Add<Platform>(root);
        // The ground box is 2 high and centred at y -1, so it spans y -2 to 0.
        Box("Ground", root.transform, new Vector3(width, 2, 4), 0, -1);
        // The collider sits on its own child with the same box and offset as the visible ground,
        // so collisions match what is drawn.
        GameObject colide = Obj(name + "_colide", root.transform, 0, -1);
        Add<MeshCollider>(colide).sharedMesh = Mesh.Box(new Vector3(width, 2, 4));
        // Begin and end are the two ends of the top edge: width 20 gives -10 and 10.
        platform.begin = new Vector3(-width / 2, 0, 0);
        platform.end = new Vector3(width / 2, 0, 0);
        PlatformSpotsHolder spots = new PlatformSpotsHolder { name = name };
        // The start platform registers an empty holder, so its stretch offers no spots for pickups
        // or enemies.
        if (name != "PlatformStart")
        {
            // Normal spots are every 2.5 units at height 1.5, kept 3 units in from each end. Width
            // 20 gives -7, -4.5, -2, 0.5, 3 and 5.5; the next, 8, passes the limit of 7.
            for (float x = -width / 2 + 3; x <= width / 2 - 3; x += 2.5f) spots.normalSpots.Add(At(x, 1.5f));
            // Three hard spots sit at the quarter points at height 5: width 20 gives -5, 0 and 5.
            foreach (float x in new[] { -width / 4, 0, width / 4 }) spots.hardSpots.Add(At(x, 5));
            // Enemy spots start 8 in from the left and repeat every 15 while staying under 2 from
            // the right end. Width 20 gives only -2; width 35 gives -9.5 and 5.5; width 50 gives
            // -17, -2 and 13.
            for (float x = -width / 2 + 8; x < width / 2 - 2; x += 15) spots.enemiesSpots.Add(At(x, 0));
        }
        // The holder is keyed by the platform's name, so the path ties each prefab to its spots.
        Resources.Register("PlatformSpotsHolders/" + name, spots);
        return platform;
    }

    /// <summary>
    /// A 0.8 cube whose unit trigger reaches slightly beyond the visible box. The component is
    /// passed through Engine.Prefab, and that result is returned.
    /// </summary>
    static T PickupOf<T>(string name) where T : Pickup
    {
        GameObject go = Box(name, null, new Vector3(0.8f, 0.8f, 0.8f));
        Trigger(go, Vector3.one, Vector3.zero);
        return Engine.Prefab(Add<T>(go));
    }

    /// <summary>
    /// The root and its "Hit" child each get the same 1 by 2 by 1 trigger centred at y 1, covering
    /// the enemy from its feet to y 2. The body box is raised by 1 to fill that volume, and it
    /// carries EnemyBecameInvisible. The treeClimber flag is the only difference between the two
    /// enemy kinds built in GameScene.
    /// </summary>
    static Enemy EnemyOf(string name, bool treeClimber)
    {
        GameObject root = Obj(name);
        Enemy enemy = Add<Enemy>(root);
        enemy.treeClimber = treeClimber;
        Add<Animation>(root);
        Add<Rigidbody>(root);
        Trigger(root, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        Trigger(Add<CharacterHit>("Hit", root.transform).gameObject, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        Add<EnemyBecameInvisible>(Box("Body", root.transform, new Vector3(1, 2, 1), 0, 1));
        return Engine.Prefab(enemy);
    }

    static Trunk TrunkOf(string name)
    {
        GameObject root = Obj(name);
        Trunk trunk = Add<Trunk>(root);
        // The 12-high box is centred at y 6, so it spans y 0 to 12, matching begin and end below.
        Box(name + "_no_trans", root.transform, new Vector3(2, 12, 2), 0, 6);
        trunk.begin = Vector3.zero;
        trunk.end = new Vector3(0, 12, 0);
        // Both spot lists are created here before any spots are added.
        TrunkSpotsHolder spots = new TrunkSpotsHolder { name = name, normalSpots = new List<Spot>(), enemiesSpots = new List<Spot>() };
        // Five normal spots 3 units left of the trunk, at y 8, 10, 12, 14 and 16. The last two lie
        // above the trunk's top at 12.
        for (float y = 8; y <= 16; y += 2) spots.normalSpots.Add(At(-3, y));
        spots.enemiesSpots.Add(At(0, 10));
        Resources.Register("TrunkSpotsHolders/" + name, spots);
        return trunk;
    }

    /// <summary>
    /// Builds the item object under the item bar with an On/Off toggle named "Button" that targets
    /// the item's ConsumeItem, plus a "Count" text starting at "0". It returns the base type, so
    /// callers cast to set fields of the subtype.
    /// </summary>
    static HUDConsumableItem ItemButton<T>(HUDConsumableItensControl control, string name) where T : HUDConsumableItem
    {
        T item = Add<T>(name, control.transform);
        Button<UIStateToggleBtn>(item.transform, "Button", name, item, "ConsumeItem").states = new[] { "On", "Off" };
        Text(item.transform, "Count", "0");
        return item;
    }

    /// <summary>
    /// The button is given no target object or method. ControlButton is added to it, and other
    /// scripts listen to it instead.
    /// </summary>
    static UIButton ControlOf(Transform hud, string name)
    {
        UIButton button = Button<UIButton>(hud, name, name, null, null);
        Add<ControlButton>(button.gameObject);
        return button;
    }

    static void GameScene()
    {
        // The camera first: the scripts' cameras move it.
        Camera cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        CameraRunning cameraRunning = Add<CameraRunning>(cam.gameObject);
        CameraFlying cameraFlying = Add<CameraFlying>(cam.gameObject);
        cameraFlying.distance = 20;
        cameraFlying.backgroundAcceleration = 0.01f;
        CameraTransforming cameraTransforming = Add<CameraTransforming>(cam.gameObject);
        // Both 40 by 30 planes are children of the camera, so they stay in view. The back plane is
        // pushed 30 units along the camera's forward axis.
        cameraTransforming.backTransforming = Box("TransformBack", cam.transform, new Vector3(40, 30, 0), 0, 0);
        cameraTransforming.backTransforming.transform.localPosition = new Vector3(0, 0, 30);
        cameraTransforming.maskTransforming = Box("TransformMask", cam.transform, new Vector3(40, 30, 0), 0, 0);
        // The mask's tint alpha starts at 0, so it is invisible until something raises it.
        cameraTransforming.maskTransforming.renderer.material.SetColor("_TintColor", new Color(1, 1, 1, 0));
        cameraTransforming.cameraTransforming = Add<Camera>("TransformCamera", cam.transform);
        cameraTransforming.toFlyingDirection = new Vector3(0, 1, 0);
        cameraTransforming.toRunningDirection = new Vector3(0, -1, 0);
        cameraTransforming.cameraSpeed = 2;
        cameraTransforming.timeToFixOnScreen = 0.5f;
        cameraTransforming.maskAlphaSpeed = 5;
        cameraTransforming.finalTime = 0.5f;
        // The back plane, the mask and the second camera all start inactive.
        cameraTransforming.backTransforming.active = false;
        cameraTransforming.maskTransforming.active = false;
        cameraTransforming.cameraTransforming.gameObject.active = false;

        // The HUD before the scripts that listen to its buttons: its Awake clears their events.
        HUD hud = Add<HUD>("HUD");
        UIButton tap = ControlOf(hud.transform, "TapButton");
        UIButton special = ControlOf(hud.transform, "SpecialButton");
        UIButton pauseButton = ControlOf(hud.transform, "PauseButton");
        Transform wood = Obj("Wood", hud.transform).transform;
        // Four life toggles, Life1 to Life4. The extra-life item below also restores to 4.
        for (int i = 1; i <= 4; i++)
        {
            UIStateToggleBtn life = Add<UIStateToggleBtn>("Life" + i, wood);
            life.states = new[] { "On", "Off" };
            Add<Life>(life.gameObject);
        }
        Text(hud.transform, "Score", "0");
        Text(hud.transform, "Distance", "0");
        Add<UIStateToggleBtn>("Continue", hud.transform).states = new[] { "On", "Off" };
        GameObject maskIcon = Sprite<SimpleSprite>(hud.transform, "MaskIcon").gameObject;
        // Hidden at start; the TribalMask skill gets this icon as its HUD icon.
        maskIcon.active = false;

        // The hero.
        GameObject heroObject = Obj("Hero", null, -25, 0.5f);
        heroObject.tag = "Player";
        Add<CharacterController>(heroObject);
        Character hero = Add<Character>(heroObject);
        GameObject running = Obj("Running", heroObject.transform);
        Add<SkinnedMeshRenderer>(running).sharedMesh = Mesh.Box(new Vector3(1, 2, 1));
        Add<Animation>(running);
        Transform spine = Obj("Spine", running.transform, 0, 1).transform;
        GameObject flying = Obj("Flying", heroObject.transform);
        Add<SkinnedMeshRenderer>(flying).sharedMesh = Mesh.Box(new Vector3(3, 1, 1));
        Add<Animation>(flying);
        GameObject ragdoll = Box("Ragdoll", heroObject.transform, new Vector3(1, 0.5f, 2));
        GameObject comet = Obj("Comet", heroObject.transform);
        Comet cometScript = Add<Comet>(comet);
        cometScript.cometHead = Box("CometHead", comet.transform, Vector3.one).transform;
        // The comet and its head are built and then deactivated together.
        comet.SetActiveRecursively(false);
        hero.meshs.running = running;
        hero.meshs.flying = flying;
        hero.meshs.ragdoll = ragdoll;
        hero.meshs.comet = comet;
        // The same skinned renderer is passed on to the dash effect and the starting boost.
        hero.runningSkin = running.GetComponent<SkinnedMeshRenderer>();
        hero.trail = Add<TrailRenderer>("Trail", heroObject.transform);
        hero.trail.time = 0.3f;
        hero.initialMode = Character.Mode.Running;
        Running runner = Add<Running>(heroObject);
        runner.spine = spine;
        runner.hardDifficultyAcceleration = 0.05f;
        Flying flier = Add<Flying>(heroObject);
        flier.gravityMultiplier = 2;
        flier.impulsionMultiplier = 1;
        flier.speedAcceleration = 0.1f;
        flier.rotationSpeed = 2;
        Transforming transforming = Add<Transforming>(heroObject);
        transforming.toFlyingLocalPosition = new Vector3(-5, 0, 20);
        transforming.toRunningLocalPosition = new Vector3(-8, -3, 20);
        transforming.characterSpeed = 3;
        GameObject positionRunning = Obj("PositionRunning", heroObject.transform, 1.5f, 1);
        GameObject positionFlying = Obj("PositionFlying", heroObject.transform, 2, 0);
        ForestParticles stepLeaves = Particles("StepLeaves", heroObject.transform, 4);
        Add<StepLeavesControl>("StepLeavesControl", heroObject.transform).stepLeaves = stepLeaves.gameObject;

        GameManager game = Add<GameManager>("GameManager");
        // Three level settings with distances 300, 1000 and 2000. Only medium has a single-valued
        // howDifficult range.
        game.easy = new Level { distance = 300, speedIncrease = 1.2f, difficulty = GameManager.Difficulty.Easy, howDifficult = new Range(1, 3) };
        game.medium = new Level { distance = 1000, speedIncrease = 1.2f, difficulty = GameManager.Difficulty.Medium, howDifficult = new Range(1, 1) };
        game.hard = new Level { distance = 2000, speedIncrease = 1.1f, difficulty = GameManager.Difficulty.Hard, howDifficult = new Range(1, 3) };
        Add<LevelManager>("LevelManager");
        Add<LifeManager>("LifeManager");
        Add<ScoreManager>("ScoreManager");
        Add<DistanceManager>("DistanceManager");
        Add<PickUpManager>("PickUpManager");
        Add<EnemyManager>("EnemyManager");
        Add<SpecialSkillsManager>("SpecialSkillsManager");
        AudioControl audio = Add<AudioControl>("AudioControl");
        // Each sound gets its own AudioSource child named after its field and is assigned through
        // reflection.
        foreach (string name in AudioNames)
            typeof(AudioControl).GetField(name).SetValue(audio, Add<AudioSource>(name, audio.transform));

        // Ground, pickups and enemies.
        PlatformController platforms = Add<PlatformController>("PlatformController");
        platforms.limit = new Range(-8, 8);
        // The start platform stays a live object in the scene; the three others become prefabs
        // through Engine.Prefab.
        platforms.initialPlatform = PlatformOf("PlatformStart", 60);
        platforms.prefabs = new[] { Engine.Prefab(PlatformOf("Platform20", 20)), Engine.Prefab(PlatformOf("Platform35", 35)), Engine.Prefab(PlatformOf("Platform50", 50)) };
        Add<PlatformCalculator>("PlatformCalculator").platformController = platforms;
        PickupController pickups = Add<PickupController>("PickupController");
        pickups.energyPrefab = PickupOf<Energy>("Crystal");
        // A crystal scores 1 and a bonus crystal scores 5.
        pickups.energyPrefab.score = 1;
        pickups.energyBonusPrefab = PickupOf<EnergyBonus>("CrystalBonus");
        pickups.energyBonusPrefab.score = 5;
        pickups.blessedStonePrefab = PickupOf<BlessedStone>("BlessedStone");
        pickups.powerUpPrefab = PickupOf<PowerUp>("PowerUp");
        EnemyController enemies = Add<EnemyController>("EnemyController");
        enemies.floorEnemy = EnemyOf("Lumberjack", false);
        enemies.treeEnemy = EnemyOf("Treeclimber", true);

        // Flight: trunks and backgrounds.
        TrunkController trunks = Add<TrunkController>("TrunkController");
        trunks.min = new Vector3(8, -6, 0);
        trunks.max = new Vector3(16, 4, 0);
        trunks.distanceToStart = 10;
        trunks.prefabs = new[] { Engine.Prefab(TrunkOf("Trunk1")), Engine.Prefab(TrunkOf("Trunk2")) };
        // The first trunk uses its own prefab, kept apart from the two in the list.
        trunks.firstTrunkPrefab = Engine.Prefab(TrunkOf("TrunkFirst"));
        Add<TrunkCalculator>("TrunkCalculator").trunkController = trunks;
        BackgroundControl backgrounds = Add<BackgroundControl>("Backgrounds");
        backgrounds.runningBackgrounds = Obj("RunningBackgrounds", backgrounds.transform);
        // The hills belong to the running group; the two cloud layers belong to the flying group
        // but are handed to the flying camera.
        Add<Background>(Box("Hills", backgrounds.runningBackgrounds.transform, new Vector3(80, 40, 0), 0, 0)).firstPlaneMovementSpeed = 0.001f;
        backgrounds.flyingBackgrounds = Obj("FlyingBackgrounds", backgrounds.transform);
        cameraFlying.frontBackground = Add<Background>(Box("FrontClouds", backgrounds.flyingBackgrounds.transform, new Vector3(80, 40, 0)));
        cameraFlying.backBackground = Add<Background>(Box("BackClouds", backgrounds.flyingBackgrounds.transform, new Vector3(80, 40, 0)));
        // A separate emitter of 10 leaves at the root, used by the transforming camera. The hero's
        // step leaves have 4.
        cameraTransforming.particles = Particles("ForestParticles", null, 10);

        // Skills, power-ups and equipment.
        NaturesTouch touch = Add<NaturesTouch>("NaturesTouch");
        // distances is a non-public instance field and can only be set by reflection. If it were
        // renamed, GetField would return null and SetValue would throw. It gets four values, like
        // heights.
        typeof(NaturesTouch).GetField("distances", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(touch, new float[] { 8, 10, 12, 14 });
        touch.heights = new float[] { 2, 2.5f, 3, 3.5f };
        touch.speed = 24;
        touch.interval = 1;
        touch.timeFadeOut = 0.5f;
        touch.timeToFinishAnimation = 0.2f;
        touch.killMultipleEnemies = true;
        touch.positionRunning = positionRunning;
        touch.positionFlying = positionFlying;
        // The prefab is the "NaturesTouchHit" root. Its "Hit" child carries the hit script,
        // WeaponHit, a unit trigger and a trail.
        GameObject touchHit = Obj("NaturesTouchHit");
        NaturesTouchHit hit = Add<NaturesTouchHit>("Hit", touchHit.transform);
        Add<WeaponHit>(hit.gameObject);
        Trigger(hit.gameObject, Vector3.one, Vector3.zero);
        hit.trailRenderer = Add<TrailRenderer>(hit.gameObject);
        touch.prefabNaturesTouchHit = Engine.Prefab(touchHit);

        AvatarChangesManager avatar = Add<AvatarChangesManager>("AvatarChangesManager");
        avatar.naturesTouch = touch;
        ReviveEffect revive = Add<ReviveEffect>("ReviveEffect", avatar.transform);
        revive.timeScaleInit = 0.3f;
        revive.timeScaleIncrease = 0.7f;
        // The revive and hit effects are built inactive and handed to the avatar manager.
        revive.gameObject.active = false;
        avatar.reviveEffect = revive;
        VisualHit visualHit = Add<VisualHit>("VisualHit", avatar.transform);
        visualHit.color = new Color(1, 0.3f, 0.3f, 1);
        visualHit.time = 0.3f;
        visualHit.colorNameInShader = "_Color";
        visualHit.gameObject.active = false;
        avatar.visualHit = visualHit.gameObject;
        NaturesEssence essence = Add<NaturesEssence>("NaturesEssence", avatar.transform);
        essence.time = 5;
        essence.increasedSpeed = 3;
        essence.increaseTrailTime = 0.5f;
        essence.slowLerpSpeed = 2;
        essence.fastLerpSpeed = 8;
        // One PingPongColor per mesh, all on the essence object. Each one swings its mesh
        // material's "_Color" between light green and white.
        foreach (GameObject mesh in new[] { running, flying })
        {
            PingPongColor glow = Add<PingPongColor>(essence.gameObject);
            glow.changedMaterial = mesh.renderer.material;
            glow.colorNameInShader = "_Color";
            glow.firstColor = new Color(0.6f, 1, 0.6f, 1);
            glow.secondColor = Color.white;
            glow.lerpSpeed = 2;
        }
        essence.gameObject.active = false;
        avatar.naturesEssence = essence;
        NaturesDash dash = Add<NaturesDash>("NaturesDash", avatar.transform);
        dash.speed = 40;
        dash.interval = 2;
        dash.distances = new float[] { 10, 15, 20 };
        // Parented to the hero so it moves with him. Its 2 by 2 by 1 trigger is offset 0.5 forward
        // and 1 up, and it stays inactive until used.
        NaturesDashEffect dashEffect = Add<NaturesDashEffect>("NaturesDashEffect", heroObject.transform);
        dashEffect.runningMesh = hero.runningSkin;
        Add<WeaponHit>(dashEffect.gameObject);
        Trigger(dashEffect.gameObject, new Vector3(2, 2, 1), new Vector3(0.5f, 1, 0));
        dashEffect.gameObject.active = false;
        dash.effect = dashEffect.gameObject;
        avatar.naturesDash = dash;
        TribalMask mask = Add<TribalMask>("TribalMask", avatar.transform);
        // Three levels: probability up by 2, 4 and 6, and time up by 1, 2 and 3.
        mask.levels = new[] { new TribalMask.TribalMaskLevel { probabilityIncreased = 2, timeIncreased = 1 }, new TribalMask.TribalMaskLevel { probabilityIncreased = 4, timeIncreased = 2 }, new TribalMask.TribalMaskLevel { probabilityIncreased = 6, timeIncreased = 3 } };
        mask.hudIcon = maskIcon;
        mask.gameObject.active = false;
        avatar.tribalMask = mask;
        StartingBoost boost = Add<StartingBoost>("StartingBoost", avatar.transform);
        boost.runningMesh = hero.runningSkin;
        boost.minimumSpeed = 30;
        // Three distances, as there are three boost items with levels 1 to 3.
        boost.distances = new float[] { 100, 200, 400 };
        boost.gameObject.active = false;
        avatar.startingBoost = boost;

        HUDConsumableItensControl items = Add<HUDConsumableItensControl>("ConsumableItems");
        // The item bar has show and hide positions of 0.8 and 1.2.
        items.showPosition = 0.8f;
        items.hidePosition = 1.2f;
        items.moveSpeed = 5;
        items.extraLife = ItemButton<HUDExtraLifeItem>(items, "ExtraLife");
        ((HUDExtraLifeItem)items.extraLife).newLife = 4;
        items.startingBoost1 = ItemButton<HUDStartingBoostItem>(items, "Boost1");
        items.startingBoost2 = ItemButton<HUDStartingBoostItem>(items, "Boost2");
        items.startingBoost3 = ItemButton<HUDStartingBoostItem>(items, "Boost3");
        ((HUDStartingBoostItem)items.startingBoost1).startingBoostLevel = 1;
        ((HUDStartingBoostItem)items.startingBoost2).startingBoostLevel = 2;
        ((HUDStartingBoostItem)items.startingBoost3).startingBoostLevel = 3;

        // Popups.
        PauseControl pause = Add<PauseControl>("PausePopup");
        // The pause button calls PauseControl.Pause directly, unlike the tap and special buttons.
        pauseButton.scriptWithMethodToInvoke = pause;
        pauseButton.methodToInvoke = "Pause";
        Button<UIButton>(pause.transform, "ResumeButton", "Resume", pause, "Resume");
        CurrentMissions current = Add<CurrentMissions>("CurrentMissions");
        for (int i = 1; i <= 3; i++)
        {
            Transform mission = Obj("Mission " + i, current.transform).transform;
            Text(mission, "Name");
            Text(mission, "Description");
            CheckBox(mission, "Checkbox");
        }
        Button<UIButton>(current.transform, "PlayButton", "Play", current, "Play");
        HelpPopupControl help = Add<HelpPopupControl>("HelpPopup");
        Text(help.transform, "Text");
        Sprite<SimpleSprite>(help.transform, "terrainHelp");
        Sprite<SimpleSprite>(help.transform, "flyHelp");
        Button<UIButton>(help.transform, "BackButton", "Back", help, "Back");
        Button<UIButton>(help.transform, "PlayButton", "Play", help, "Play");
        // The pause popup opens help, and help keeps a reference back to the pause popup.
        Button<UIButton>(pause.transform, "HelpButton", "Help", help, "ShowHelpFromPause");
        ContinuePopupControl continuePopup = Add<ContinuePopupControl>("ContinuePopup");
        Button<UIButton>(continuePopup.transform, "YesButton", "Yes", continuePopup, "Yes");
        Button<UIButton>(continuePopup.transform, "NoButton", "No", continuePopup, "No");
        // Takes the first consumable in the Fairy group, or null when there is none.
        continuePopup.fairyItemData = InventoryDispatcher.getConsumableList().FirstOrDefault(c => c.group == ItemData.ItemGroup.Fairy);
        foreach (CurrentMissions popup in new[] { current })
        {
            // The three popups get the same three HUD buttons.
            popup.specialButton = special; popup.actionButton = tap; popup.pauseButton = pauseButton;
        }
        help.specialButton = special; help.actionButton = tap; help.pauseButton = pauseButton;
        continuePopup.specialButton = special; continuePopup.actionButton = tap; continuePopup.pauseButton = pauseButton;
        help.pausePopup = pause;
        help.currentMissions = current;
        // Deactivated only after its buttons exist, so they are switched off with it.
        pause.gameObject.SetActiveRecursively(false);
        Add<LifeCycleManager>("LifeCycleManager").pauseControl = pause;

        // Missions of the run.
        Add<EdgeJump>("EdgeJump");
        Add<UpChecker>("UpChecker");
        MissionManager missions = Add<MissionManager>("MissionManager");
        // Countdown hides the dialog object alone (Unity 3), so the text is on it.
        SpriteText dialogText = Text(null, "MissionCompleted");
        // The mission dialog, its text and its two-second Countdown share one object, which starts
        // inactive.
        MissionCompleted dialog = Add<MissionCompleted>(dialogText.gameObject);
        dialog.text = dialogText;
        Add<Countdown>(dialog.gameObject).time = 2;
        dialog.gameObject.SetActiveRecursively(false);
        missions.MissionDialog = dialog.transform;
    }

    static ForestParticles Particles(string name, Transform parent, int count)
    {
        // Each call builds its own leaf prefab.
        ForestParticles particles = Add<ForestParticles>(name, parent);
        particles.prefParticle = Engine.Prefab(Box("Leaf", null, new Vector3(0.2f, 0.2f, 0.05f)));
        particles.totalParticles = count;
        particles.minEmitParticles = 1;
        particles.maxEmitParticles = 3;
        particles.minLifetime = 0.5f;
        particles.maxLifetime = 1.5f;
        particles.timeToEmit = 0.3f;
        // Leaves come from the emitter's own transform and have downward velocity and force.
        particles.positionsToEmit = new[] { particles.transform };
        particles.worldVelocity = new Vector3(0, -1, 0);
        particles.force = new Vector3(0, -1, 0);
        return particles;
    }

    static void Results()
    {
        MainCamera(240);
        ResultsManager results = Add<ResultsManager>("Results");
        for (int i = 1; i <= 3; i++)
        {
            Text(results.transform, "Mission" + i);
            // Each mission row has a name, a hidden "+300" coins text and a checkbox.
            Text(results.transform, "MissionCoins" + i, "+300").gameObject.SetActiveRecursively(false);
            CheckBox(results.transform, "Checkbox" + i);
        }
        results.meters = Text(results.transform, "Meters");
        results.collected = Text(results.transform, "Crystals");
        results.bestRun = Text(results.transform, "BestRun");
        results.totalCoins = Text(results.transform, "TotalCoins");
        results.newBest = Sprite<SimpleSprite>(results.transform, "NewBest");

        Twitter twitter = Add<Twitter>("Twitter");
        Add<UITextField>("MessageEditText", twitter.transform);
        GameObject status = Text(twitter.transform, "StatusMessage").gameObject;
        Add<UITextField>(status);
        UIButton send = Button<UIButton>(twitter.transform, "SendButton", "Tweet", twitter, "SendMessage");
        UIButton close = Button<UIButton>(twitter.transform, "CloseButton", "Close", twitter, "GoBack");
        // The tweet dialog is made of four parts: the message field, the status text and the send
        // and close buttons.
        twitter.dialogObject = new[] { twitter.transform.Find("MessageEditText"), status.transform, send.transform, close.transform };
        results.twitter = twitter;

        Transform buttons = Obj("Buttons").transform;
        UIButton playAgain = Button<UIButton>(buttons, "PlayAgain", "Play Again", results, "PlayAgain");
        results.playAgainButton = playAgain.gameObject;
        UIButton tweet = Button<UIButton>(buttons, "Twitter", "Twitter", results, "OpenTwitter");
        UIButton store = Button<UIButton>(buttons, "Store", "Store", results, "OpenStore");
        UIButton ranking = Button<UIButton>(buttons, "Ranking", "Ranking", results, "OpenRanking");
        // Menu is a scene button for "MainMenu"; the other buttons call ResultsManager methods.
        UIButton menu = SceneButton(buttons, "Menu", "Menu", "MainMenu");

        LoadingScene loading = Add<LoadingScene>("Loading");
        for (int i = 1; i <= 3; i++) loading.buttons.Add(Add<UIButton>("Dot" + i, loading.transform).transform);
        // The loading view has three dots and is given the five result buttons as the objects to
        // disable. It starts inactive.
        loading.objectsToBeDisabled = new List<Transform> { playAgain.transform, tweet.transform, store.transform, ranking.transform, menu.transform };
        loading.gameObject.SetActiveRecursively(false);
        results.loadingScene = loading;
    }

    // ---- test screens, drawn with the immediate GUI ----

    static void TestCasesScene()
    {
        GameObject screen = Obj("TestCases");
        // The client component sits on the same object as the test script that uses it.
        Add<TestCases>(screen).ClientComponent = Add<IlsClientComponent>(screen);
    }

    static void TestBillingScene()
    {
        GameObject screen = Obj("TestBilling");
        Add<TestBilling>(screen);
        Add<TestBillingEvents>(screen);
    }

    static void TestAdsScene()
    {
        Add<TestAds>("TestAds");
    }
}
