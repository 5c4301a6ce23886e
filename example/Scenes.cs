/*
 * Builds each scene's object hierarchy in code and wires the components to one another through
 * their public fields. Make, Label and ButtonObject create named objects under a given parent with
 * a given active state, and each scene method composes them. All maps the names given to
 * Engine.LoadScene to these builders. Browser is the largest: it makes inactive prefabs first,
 * then the managers, player rigs and menus, and calls BuildFileSystem, BuildSearch and
 * BuildScreenshots for the deeper panels. Step order matters wherever a step reads a field an
 * earlier step set, and object names matter because commands find objects by name.
 */
using System;
using System.Collections.Generic;
using GenomeBrowser;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VRTK;

/// <summary>
/// The host's scenes, built the way the engine loads them from its scene files: the objects, their
/// components, the wired fields and the prefabs the scripts use, with the names they look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keys are the scene names passed to Engine.LoadScene, such as the Splash default in Program.
    /// A name missing here has no builder.
    /// </summary>
    public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
    {
        { "Splash", Splash },
        { "MainMenu", MainMenuScene },
        { "GenomeBrowser", Browser }
    };

    /// <summary>
    /// SetParent with false keeps the new object's local position, rotation and scale unchanged.
    /// The active flag applies to the object itself, so a child made active under an inactive
    /// parent still stays inactive in the hierarchy.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        // The Text sits on a new child object of its own, named by the first argument, which is
        // what Show and Entry read.
        Text t = Make(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The object gets an Image, a Button and one child named Label, so its first child is the
    /// label text. Since that Label has no children, Commands.Entry never matches a plain button,
    /// and such buttons are reached by object name with call.
    /// </summary>
    static GameObject ButtonObject(string name, Transform parent, string label, bool active = true)
    {
        GameObject b = Make(name, parent, active);
        b.AddComponent<Image>();
        b.AddComponent<Button>();
        Label("Label", b.transform, label);
        return b;
    }

    /// <summary>
    /// Only the name is set on each clip.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void Splash()
    {
        // A single object carries SplashScreen and its title label.
        GameObject splash = Make("Splash");
        splash.AddComponent<SplashScreen>();
        Label("Title", splash.transform, "Genome Browser");
    }

    static void MainMenuScene()
    {
        GameObject menuObj = Make("MainMenu");
        MainMenu menu = menuObj.AddComponent<MainMenu>();
        Label("Title", menuObj.transform, "Main Menu");
        ButtonObject("VR", menuObj.transform, "VR");
        ButtonObject("2D", menuObj.transform, "2D");
        ButtonObject("Mobile", menuObj.transform, "Mobile");
        ButtonObject("Open Browser", menuObj.transform, "Open Browser");
        ButtonObject("Quit", menuObj.transform, "Quit");
        // The controls buttons and panels are stored on MainMenu, and both panels start inactive.
        // The five plain buttons are stored nowhere and are reachable only by their object names.
        menu.controlsVR_btn = ButtonObject("Controls VR Button", menuObj.transform, "VR Controls");
        menu.controls2D_btn = ButtonObject("Controls 2D Button", menuObj.transform, "2D Controls");
        menu.controlsVR = Make("Controls VR", menuObj.transform, false);
        Label("Text", menu.controlsVR.transform, "Point with the controller; the menu buttons open the menu.");
        menu.controls2D = Make("Controls 2D", menuObj.transform, false);
        Label("Text", menu.controls2D.transform, "WASD or arrows move (left shift x5), the mouse turns, Space locks, M menu, F1 debug, F2 screenshot.");

        GameObject musicObj = Make("Music");
        MusicManager music = musicObj.AddComponent<MusicManager>();
        music.audioSource = musicObj.AddComponent<AudioSource>();
        // One SceneAudio entry per scene name pairs that scene with the clip MusicManager plays
        // for it.
        music.SceneAudioDict.Add(new MusicManager.SceneAudio { scene = "MainMenu", audio = Clip("main menu music") });
        music.SceneAudioDict.Add(new MusicManager.SceneAudio { scene = "GenomeBrowser", audio = Clip("browser music") });

        GameObject voiceObj = Make("Intro Voice");
        // The AudioSource is on the same object as PlayStartVoice and is added before it.
        voiceObj.AddComponent<AudioSource>();
        PlayStartVoice voice = voiceObj.AddComponent<PlayStartVoice>();
        voice.intro1 = Clip("intro 1");
        voice.intro2 = Clip("intro 2");
    }

    static void Browser()
    {
        // These four materials differ only by name.
        Material hoverMaterial = new Material("Hover"), modelMaterial = new Material("Model");
        Material annotationMaterial = new Material("Annotation"), searchMaterial = new Material("Search");
        // Eight colours, shared by the annotation visuals and the annotation colour menu. The
        // colour menu starts on the first colour, (0.91, 0.30, 0.24).
        List<Color> palette = new List<Color>
        {
            new Color(0.91f, 0.30f, 0.24f), new Color(0.18f, 0.80f, 0.44f), new Color(0.20f, 0.60f, 0.86f), new Color(0.61f, 0.35f, 0.71f),
            new Color(0.95f, 0.77f, 0.06f), new Color(0.90f, 0.49f, 0.13f), new Color(0.10f, 0.74f, 0.61f), new Color(0.91f, 0.12f, 0.39f)
        };

        // Prefabs are kept under an inactive holder.
        Transform prefabs = Make("Prefabs", null, false).transform;
        // The entry layout is entry, then Button, then Background and Label under the button.
        // Commands.Entry relies on Label being the button's second child, so inserting a child
        // before it breaks click. The same prefab serves every file system list.
        GameObject entry = Make("List Entry", prefabs);
        entry.AddComponent<GB_ButtonManager>();
        entry.AddComponent<GB_HighlightSound>().clip_id = 0;
        GameObject entryButton = Make("Button", entry.transform);
        entryButton.AddComponent<Animator>();
        GameObject entryBackground = Make("Background", entryButton.transform);
        entryBackground.AddComponent<Image>();
        // The Dot image starts hidden under the background.
        Make("Dot", entryBackground.transform, false).AddComponent<Image>();
        Label("Label", entryButton.transform);

        // The annotation band prefab is handed to the annotation visuals as AnnotationPrefab.
        GameObject band = Make("Annotation Band", prefabs);
        band.AddComponent<MeshFilter>();
        band.AddComponent<MeshRenderer>();
        band.AddComponent<GV_Annotation__Element>();

        // This prefab becomes the model search's HoverMesh_prefab in BuildSearch.
        GameObject highlight = Make("Search Highlight", prefabs);
        highlight.AddComponent<MeshFilter>();
        highlight.AddComponent<MeshRenderer>();

        GameObject dataPanel = Make("Data Panel", prefabs);
        dataPanel.AddComponent<Canvas>();
        dataPanel.AddComponent<Text>();

        // The thumbnail prefab's Name label and Image are wired into its component here, so each
        // copy the screenshot viewer makes carries them.
        GameObject thumbnailObj = Make("Screenshot Thumbnail", prefabs);
        ScreenshotSystem_Thumbnail thumbnail = thumbnailObj.AddComponent<ScreenshotSystem_Thumbnail>();
        thumbnail.text = Label("Name", thumbnailObj.transform);
        thumbnail.image = Make("Image", thumbnailObj.transform).AddComponent<Image>();

        // The managers; GenomeManager comes first, so its Awake runs before the others use it.
        GameObject managerObj = Make("GenomeManager");
        GenomeManager manager = managerObj.AddComponent<GenomeManager>();
        // The settings manager, file-opening system and database sit on the GenomeManager object
        // and are reached through its fields.
        manager.GV_SettingsManager = managerObj.AddComponent<GV_SettingsManager>();
        manager.openFileSystem = managerObj.AddComponent<GB_OpenFileSystem>();
        manager.database = managerObj.AddComponent<GV_Database>();
        manager.hoverMaterial = hoverMaterial;

        GameObject dataObj = Make("FileSystemData");
        GB_ModelDatabase database = dataObj.AddComponent<GB_ModelDatabase>();
        GB_ManageModelData data = dataObj.AddComponent<GB_ManageModelData>();
        data.modelDatabase = database;
        // Both GenomeManager fields point at the same GB_ManageModelData, and the file system
        // menus receive it as well.
        manager.GB_ManageModelData = manager.modelDataManager = data;

        manager.models = Make("Models").transform;

        GameObject renderObj = Make("Render System");
        manager.render = renderObj.AddComponent<GV_RenderSystem>();

        manager.ModelVisuals = Make("ModelVisuals").AddComponent<GV_ModelVisuals>();
        manager.ModelVisuals.modelMaterial = modelMaterial;

        GV_AnnotationVIsuals annotationVisuals = Make("AnnotationVisuals").AddComponent<GV_AnnotationVIsuals>();
        // RenderSystem is given the render object itself, not its GV_RenderSystem component.
        annotationVisuals.RenderSystem = renderObj;
        annotationVisuals.AnnotationPrefab = band;
        annotationVisuals.annotationMaterial = annotationMaterial;
        annotationVisuals.annotationColors = palette;
        manager.AnnotationVisuals = annotationVisuals;

        manager.GeneVisuals = Make("GeneVisuals").AddComponent<GV_GeneVisuals>();

        RootManager root = Make("RootManager").AddComponent<RootManager>();
        // CacheManager is held as an object, with the component of that name added onto it.
        root.CacheManager = Make("CacheManager");
        root.CacheManager.AddComponent<CacheManager>();

        // The player: one rig a mode, each with a camera and an interaction object named Controller.
        GameObject playerObj = Make("Player");
        Player player = playerObj.AddComponent<Player>();
        // This GB_User is the one later handed to the environment.
        GB_User user = playerObj.AddComponent<GB_User>();
        manager.Player = player;

        // The three rigs (Screen, VR, Mobile) start inactive, and each has an interaction child
        // named Controller. Because the name repeats, a lookup among active objects finds only
        // Controllers inside an active rig.
        player.ScreenObj = Make("Screen", playerObj.transform, false);
        // The screen controller's player field is the Player root object, not the Screen rig.
        player.ScreenObj.AddComponent<PlayerControllerScreen>().player = playerObj;
        player.ScreenCam = Make("Screen Camera", player.ScreenObj.transform);
        player.ScreenCam.AddComponent<Camera>();
        player.ScreenInteraction = Make("Controller", player.ScreenObj.transform);
        player.ScreenInteraction.AddComponent<GV_Controller>();
        player.ScreenInteraction.AddComponent<VRTK_Pointer>();
        player.ScreenInteraction.AddComponent<VRTK_StraightPointerRenderer>();

        player.VrObj = Make("VR", playerObj.transform, false);
        player.VrCam = Make("VR Camera", player.VrObj.transform);
        player.VrCam.AddComponent<Camera>();
        player.VrInteraction = Make("Controller", player.VrObj.transform);
        player.VrInteraction.AddComponent<GB_Controller>();
        player.VrInteraction.AddComponent<VRTK_Pointer>();
        player.VrInteraction.AddComponent<VRTK_StraightPointerRenderer>();

        player.MobileObj = Make("Mobile", playerObj.transform, false);
        PlayerControllerMobile mobile = player.MobileObj.AddComponent<PlayerControllerMobile>();
        // The mobile camera is stored both on Player and on PlayerControllerMobile.
        player.MobileCam = mobile.cam = Make("Mobile Camera", player.MobileObj.transform);
        player.MobileCam.AddComponent<Camera>();
        // The mobile Controller gets no controller or VRTK components, so the pointer added below
        // is its only script.
        player.MobileInteraction = Make("Controller", player.MobileObj.transform);
        mobile.joystickControl_btn = Make("Joystick", player.MobileObj.transform).AddComponent<VariableJoystick>();
        mobile.moveForward_btn = ButtonObject("Forward", player.MobileObj.transform, "Forward");
        mobile.moveForward_btn.AddComponent<UiButtonMobile>();
        mobile.moveBackward_btn = ButtonObject("Backward", player.MobileObj.transform, "Backward");
        mobile.moveBackward_btn.AddComponent<UiButtonMobile>();

        // Each of the three Controller objects gets its own GV_PlayerPointer, and all three share
        // the single data panel prefab.
        foreach (GameObject interaction in new[] { player.ScreenInteraction, player.VrInteraction, player.MobileInteraction })
        {
            interaction.AddComponent<GV_PlayerPointer>().dataPanelPrefab = dataPanel;
        }

        GameObject genesObj = Make("Gene Display");
        genesObj.AddComponent<Canvas>();
        manager.GV_DisplayGenes = genesObj.AddComponent<GV_DisplayGenes>();
        manager.GV_DisplayGenes.GV_GeneVisuals = manager.GeneVisuals;
        // The gene list is a TextMeshProUGUI, which Show prints when no Text component is present.
        manager.GV_DisplayGenes.text = Make("Genes", genesObj.transform).AddComponent<TextMeshProUGUI>();
        genesObj.AddComponent<GB_FollowUser>();

        // The environment receives the GB_User from the Player object.
        Make("Environment").AddComponent<GB_Environment>().User = user;

        // The menu: its sections switch among themselves; each shown one is the menu M toggles.
        GameObject menuObj = Make("MainMenu");
        GV_MainMenu mainMenu = menuObj.AddComponent<GV_MainMenu>();
        menuObj.AddComponent<AudioSource>();
        SoundManager sound = menuObj.AddComponent<SoundManager>();
        sound.itemHighlightSound = Clip("item highlight");
        sound.pressButtonSound = Clip("button press");
        sound.menuHighlightSound = Clip("menu highlight");
        menuObj.AddComponent<GV_MenuPlayerFollow>();
        manager.GV_MainMenu = mainMenu;
        manager.SoundManager = sound;

        GameObject Section(string name)
        {
            // Every section starts inactive with a Canvas, a VRTK_UICanvas and a GB_SwitchMenu
            // whose mainMenu is the GB_OpenFileSystem on the GenomeManager object. Its Title
            // repeats the section name, for example Search.
            GameObject section = Make(name, menuObj.transform, false);
            section.AddComponent<Canvas>();
            section.AddComponent<VRTK_UICanvas>();
            section.AddComponent<GB_SwitchMenu>().mainMenu = manager.openFileSystem;
            Label("Title", section.transform, name);
            return section;
        }
        manager.Section_MainMenu = Section("Main Menu");
        manager.Section_Overview = Section("Overview");
        manager.Section_FileSystem = Section("FileSystem");
        manager.Section_DataPanels = Section("Data Panels");
        manager.Section_Settings = Section("Settings");
        manager.Section_Search = Section("Search");
        manager.Section_Exit = Section("Exit");
        manager.Section_Controls = Section("Controls");
        // VRObjs lists all eight sections in creation order, and MainMenu is set separately to the
        // first of them.
        mainMenu.VRObjs = new[] { manager.Section_MainMenu, manager.Section_Overview, manager.Section_FileSystem, manager.Section_DataPanels,
            manager.Section_Settings, manager.Section_Search, manager.Section_Exit, manager.Section_Controls };
        mainMenu.MainMenu = manager.Section_MainMenu;
        // The maximize button starts hidden directly under the menu object, outside every section.
        mainMenu.MaximizeMainMenu_screenBtn = ButtonObject("Maximize Menu", menuObj.transform, "Menu", false);

        // Expand starts shown and Shrink hidden inside the Main Menu section. Both are handed to
        // UIManager below.
        GameObject expand = ButtonObject("Expand", manager.Section_MainMenu.transform, "Expand");
        GameObject shrink = ButtonObject("Shrink", manager.Section_MainMenu.transform, "Shrink", false);

        // BuildFileSystem must run after manager.AnnotationVisuals is set, because it assigns
        // fileSystemAnnotation on it.
        BuildFileSystem(manager.Section_FileSystem, manager, data, entry, palette);
        BuildSearch(manager.Section_Search, highlight, searchMaterial);

        UIManager ui = Make("UI Manager").AddComponent<UIManager>();
        ui.sampleWorldSpace = Make("Sample World Space", ui.transform, false);
        ((RectTransform)ui.sampleWorldSpace.transform).sizeDelta = new Vector2(800, 600);
        // The world-space sample is sized 800 by 600 at scale 0.001, which comes to 0.8 by 0.6 in
        // world space.
        ui.sampleWorldSpace.transform.localScale = Vector3.one * 0.001f;
        ui.sampleScreenSpace = Make("Sample Screen Space", ui.transform, false);
        ui.viewExpandBtn = new[] { expand };
        ui.viewShrinkBtn = new[] { shrink };

        GameObject debugObj = Make("DebugManager");
        DebugManager debug = debugObj.AddComponent<DebugManager>();
        // The debug canvas is a child of the DebugManager object, and its Debug Text label is
        // stored on the manager.
        debug.DebugCanvas = Make("Debug Canvas", debugObj.transform);
        debug.DebugCanvas.AddComponent<Canvas>();
        debug.debugTxt = Label("Debug Text", debug.DebugCanvas.transform);
        manager.DebugManager = debug;

        GameObject loadingObj = Make("LoadingManager");
        LoadingManager loading = loadingObj.AddComponent<LoadingManager>();
        // The container holds the gauge image and the heading, message and percent labels that
        // LoadingManager is given.
        loading.container = Make("Loading", loadingObj.transform);
        loading.container.AddComponent<Animator>();
        loading.guage = Make("Gauge", loading.container.transform);
        loading.guage.AddComponent<Image>();
        loading.heading = Label("Heading", loading.container.transform);
        loading.message = Label("Message", loading.container.transform);
        loading.percentTxt = Label("Percent", loading.container.transform);
        manager.LoadingManager = loading;

        // Passes the thumbnail prefab built under the inactive Prefabs holder.
        BuildScreenshots(thumbnailObj);

        GameObject logObj = Make("Log System");
        LogSystem log = logObj.AddComponent<LogSystem>();
        log.scrollRect = logObj.AddComponent<ScrollRect>();
        // The ScrollRect, the full log label and the single-line label all live on the Log System
        // object.
        log.log = Label("Log", logObj.transform);
        log.logLine = Label("Log Line", logObj.transform);

        GameObject tutorialObj = Make("Tutorial");
        Tuto_Information tutorial = tutorialObj.AddComponent<Tuto_Information>();
        // The tutorial's two folder labels start with fixed texts, Annotations and Models.
        tutorial.annotationFolderText = Label("Annotation Folder", tutorialObj.transform, "Annotations");
        tutorial.modelFolderText = Label("Model Folder", tutorialObj.transform, "Models");

        Make("Demo").AddComponent<GenomeBrowser_demo>();

        GameObject musicObj = Make("Background Music");
        // The settings manager's music field is the AudioSource on this object, the same object
        // that PlayBackgroundMusic is added to.
        manager.GV_SettingsManager.music = musicObj.AddComponent<AudioSource>();
        musicObj.AddComponent<PlayBackgroundMusic>();
    }

    /// <summary>
    /// Fills the FileSystem section with a status panel of labels for the current choice at each
    /// level. It also adds a hidden Menus object holding one tab and one menu per level, from
    /// species down to gene. Every level receives the same data object, and all but gene use the
    /// list entry prefab.
    /// </summary>
    static void BuildFileSystem(GameObject section, GenomeManager manager, GB_ManageModelData data, GameObject entry, List<Color> palette)
    {
        GB_FileSystemStatus status = section.AddComponent<GB_FileSystemStatus>();
        status.data = data;
        status.statusMenu = Make("Status", section.transform);
        Transform statusPanel = status.statusMenu.transform;
        status.title = Label("Title", statusPanel);
        status.info = Label("Info", statusPanel);
        status.speciesText = Label("Species", statusPanel);
        // The Edit button starts hidden as a child of the species label and is given to the
        // GB_EditButton on that label.
        status.speciesText.gameObject.AddComponent<GB_EditButton>().editButton = ButtonObject("Edit", status.speciesText.transform, "Edit", false);
        status.genomeSetText = Label("Genome Set", statusPanel);
        status.cellTypeText = Label("Cell Type", statusPanel);
        status.modelSetText = Label("Model Set", statusPanel);
        status.chromosomeText = Label("Chromosome", statusPanel);
        status.annotationText = Label("Annotation", statusPanel);

        // The menus container starts hidden and has its own GB_SwitchMenu pointing at the same
        // GB_OpenFileSystem.
        status.fileSystemMenu = Make("Menus", section.transform, false);
        status.fileSystemMenu.AddComponent<GB_SwitchMenu>().mainMenu = manager.openFileSystem;
        Transform tabs = Make("Tabs", status.fileSystemMenu.transform).transform;
        Transform content = Make("Right (Content)", status.fileSystemMenu.transform).transform;

        GameObject Tab(string name)
        {
            // Each tab is an image with an Animator and a Label child named after its level,
            // placed in order under Tabs.
            GameObject tab = Make(name + " Tab", tabs);
            tab.AddComponent<Image>();
            tab.AddComponent<Animator>();
            Label("Label", tab.transform, name);
            return tab;
        }

        // Each menu: title, info, and for the levels below species an enabled panel holding the
        // list and a locked panel.
        GameObject Menu(string name, out Text title, out Text info, out GameObject enabled, out GameObject locked)
        {
            // Each menu starts hidden under Right (Content). Its Enabled panel starts shown, and
            // its Locked panel starts hidden with a fixed Locked message.
            GameObject menu = Make(name + " Menu", content, false);
            title = Label("Title", menu.transform);
            info = Label("Info", menu.transform);
            enabled = Make("Enabled", menu.transform);
            locked = Make("Locked", menu.transform, false);
            Label("Message", locked.transform, "Locked");
            return menu;
        }

        // The variables t, i, on and off are reused by every Menu call and overwritten each time,
        // so each level must wire them before the next call. Species wires only its title, info
        // and list content, not the two panels.
        GameObject species = Menu("Species", out Text t, out Text i, out GameObject on, out GameObject off);
        GB_FileSystemSpecies speciesMenu = species.AddComponent<GB_FileSystemSpecies>();
        speciesMenu.data = data; speciesMenu.title = t; speciesMenu.info = i;
        speciesMenu.scrollContent = Make("Scroll Content", on.transform);
        speciesMenu.speciesPrefab = entry;
        speciesMenu.speciesButton = Tab("Species");
        status.speciesMenu = species;

        // Genome set, cell type, model set and chromosome repeat one pattern: data, title, info,
        // both panels, a Scroll Content list under Enabled, the shared entry prefab and the
        // level's tab.
        GameObject genomeSet = Menu("Genome Set", out t, out i, out on, out off);
        GB_FileSystemGenomeSet genomeSetMenu = genomeSet.AddComponent<GB_FileSystemGenomeSet>();
        genomeSetMenu.data = data; genomeSetMenu.title = t; genomeSetMenu.info = i;
        genomeSetMenu.panelEnabled = on; genomeSetMenu.panelDisabled = off;
        genomeSetMenu.scrollContent = Make("Scroll Content", on.transform);
        genomeSetMenu.genomeSetPrefab = entry;
        genomeSetMenu.genomeSetButton = Tab("Genome Set");
        status.genomeSetMenu = genomeSet;

        GameObject cellType = Menu("Cell Type", out t, out i, out on, out off);
        GB_FileSystemCellType cellTypeMenu = cellType.AddComponent<GB_FileSystemCellType>();
        cellTypeMenu.data = data; cellTypeMenu.title = t; cellTypeMenu.info = i;
        cellTypeMenu.panelEnabled = on; cellTypeMenu.panelDisabled = off;
        cellTypeMenu.scrollContent = Make("Scroll Content", on.transform);
        cellTypeMenu.cellTypePrefab = entry;
        cellTypeMenu.cellTypeButton = Tab("Cell Type");
        status.cellTypeMenu = cellType;

        GameObject modelSet = Menu("Model Set", out t, out i, out on, out off);
        GB_FileSystemModelSet modelSetMenu = modelSet.AddComponent<GB_FileSystemModelSet>();
        modelSetMenu.data = data; modelSetMenu.title = t; modelSetMenu.info = i;
        modelSetMenu.panelEnabled = on; modelSetMenu.panelDisabled = off;
        modelSetMenu.scrollContent = Make("Scroll Content", on.transform);
        modelSetMenu.modelSetPrefab = entry;
        modelSetMenu.modelSetButton = Tab("Model Set");
        status.modelSetMenu = modelSet;

        GameObject chromosome = Menu("Chromosome", out t, out i, out on, out off);
        GB_FileSystemChromosome chromosomeMenu = chromosome.AddComponent<GB_FileSystemChromosome>();
        chromosomeMenu.data = data; chromosomeMenu.title = t; chromosomeMenu.info = i;
        chromosomeMenu.panelEnabled = on; chromosomeMenu.panelDisabled = off;
        chromosomeMenu.scrollContent = Make("Scroll Content", on.transform);
        chromosomeMenu.chromosomePrefab = entry;
        chromosomeMenu.chromosomeButton = Tab("Chromosome");
        status.chromosomeMenu = chromosome;

        GameObject annotation = Menu("Annotation", out t, out i, out on, out off);
        GV_FileSystemAnnotation annotationMenu = annotation.AddComponent<GV_FileSystemAnnotation>();
        annotationMenu.data = data; annotationMenu.title = t; annotationMenu.info = i;
        annotationMenu.panelEnabled = on; annotationMenu.panelDisabled = off;
        annotationMenu.scrollContent = Make("Scroll Content", on.transform);
        annotationMenu.annotationPrefab = entry;
        annotationMenu.annotationButton = Tab("Annotation");
        // The enable, reenable and disable buttons sit in a container that starts hidden.
        annotationMenu.advancedButtonsContainer = Make("Annotation Buttons", annotation.transform, false);
        annotationMenu.enableAnnotation_btn = ButtonObject("Enable", annotationMenu.advancedButtonsContainer.transform, "Enable");
        annotationMenu.reenableAnnotation_btn = ButtonObject("Reenable", annotationMenu.advancedButtonsContainer.transform, "Reenable");
        annotationMenu.disableAnnotation_btn = ButtonObject("Disable", annotationMenu.advancedButtonsContainer.transform, "Disable");
        GameObject colorMenuObj = Make("Color Menu", annotation.transform);
        annotationMenu.GV_AnnotationColorMenu = colorMenuObj.AddComponent<GV_AnnotationColorMenu>();
        annotationMenu.GV_AnnotationColorMenu.selectedColor = palette[0];
        // The same swatch object is stored both as the menu's ColorMenuSwatch and as the colour
        // menu's activeColorSwatch.
        annotationMenu.ColorMenuSwatch = annotationMenu.GV_AnnotationColorMenu.activeColorSwatch = Make("Active Swatch", colorMenuObj.transform);
        annotationMenu.ColorMenuSwatch.AddComponent<Image>();
        manager.GV_FileSystemAnnotation = annotationMenu;
        // This line needs AnnotationVisuals to be already set on the manager.
        manager.AnnotationVisuals.fileSystemAnnotation = annotationMenu;
        status.annotationMenu = annotation;

        // The gene level sets no info, list or entry prefab. Its Enabled panel holds only a Show
        // genes button.
        GameObject gene = Menu("Gene", out t, out i, out on, out off);
        GV_FileSystemGene geneMenu = gene.AddComponent<GV_FileSystemGene>();
        geneMenu.data = data; geneMenu.title = t;
        geneMenu.panelEnabled = on; geneMenu.panelDisabled = off;
        ButtonObject("Genes On", on.transform, "Show genes");
        geneMenu.geneButton = Tab("Gene");
        status.geneMenu = gene;
    }

    static void BuildSearch(GameObject section, GameObject highlight, Material searchMaterial)
    {
        // SearchManager sits on the Search section itself, with labels for the current species,
        // genome set, model set and chromosome.
        SearchManager search = section.AddComponent<SearchManager>();
        Transform selection = Make("Selection", section.transform).transform;
        search.species_txt = Label("Species Text", selection);
        search.genomeSet_txt = Label("Genome Set Text", selection);
        search.modelSet_txt = Label("Model Set Text", selection);
        search.chromosome_txt = Label("Chromosome Text", selection);

        // The indices matter: 1 is Model Search, on which SearchManager_Model is built below, and
        // the last is its locked panel.
        string[] panels = { "Search Home", "Model Search", "Gene Search", "Annotation Search", "Sequence Search", "Model Search Locked" };
        search.searchPanels = new GameObject[panels.Length];
        search.searchPanelsBtns = new GameObject[panels.Length];
        for (int n = 0; n < panels.Length; n++)
        {
            // Only the first and last panels start shown, and every button except Model Search's
            // starts shown. So at start, n=0 shows Search Home with its button, n=1 hides Model
            // Search and its button, and n=5 shows the locked panel.
            search.searchPanels[n] = Make(panels[n], section.transform, n == 0 || n == panels.Length - 1);
            Label("Title", search.searchPanels[n].transform, panels[n]);
            search.searchPanelsBtns[n] = ButtonObject(panels[n] + " Button", section.transform, panels[n], n != 1);
        }
        // The locked model search button is kept apart in searchPanelsDisabledBtns and starts
        // shown.
        search.searchPanelsDisabledBtns = new[] { ButtonObject("Model Search Button (Locked)", section.transform, "Model Search (locked)") };

        Transform panel = search.searchPanels[1].transform;
        SearchManager_Model model = panel.gameObject.AddComponent<SearchManager_Model>();
        // Each field is a new child of the Model Search panel carrying only an InputField.
        InputField Field(string name) => Make(name, panel).AddComponent<InputField>();
        model.Species = Field("Species Field");
        model.GenomeSet = Field("Genome Set Field");
        model.ModelSet = Field("Model Set Field");
        model.Chromosome = Field("Chromosome Field");
        // StartPos and startInputField are the same InputField, as are EndPos and endInputField.
        model.StartPos = model.startInputField = Field("Start Field");
        model.EndPos = model.endInputField = Field("End Field");
        // The fields' value-changed events check the range, as wired in the scene.
        model.startInputField.onValueChanged += _ => Engine.Invoke(model.EnableSubmitBtnCheck);
        // Each change to either field hands EnableSubmitBtnCheck to Engine.Invoke.
        model.endInputField.onValueChanged += _ => Engine.Invoke(model.EnableSubmitBtnCheck);
        // submitBtn holds the Button component, not the button object.
        model.submitBtn = ButtonObject("Submit", panel, "Submit").GetComponent<Button>();
        model.start_numPad = NumberPad("Start Pad", panel, model.startInputField);
        model.end_numPad = NumberPad("End Pad", panel, model.endInputField);
        model.HoverMesh_prefab = highlight;
        model.searchMaterial = searchMaterial;
    }

    static GameObject NumberPad(string name, Transform parent, InputField field)
    {
        // Each pad starts hidden and is bound to one field, with its own Text label for the
        // digits.
        GameObject pad = Make(name, parent, false);
        NumberPadManager manager = pad.AddComponent<NumberPadManager>();
        manager.inputField = field;
        manager.inputTextField = Label("Text", pad.transform);
        return pad;
    }

    static void BuildScreenshots(GameObject thumbnailPrefab)
    {
        GameObject systemObj = Make("Screenshot [System]");
        ScreenshotSystem system = systemObj.AddComponent<ScreenshotSystem>();
        // The take and view buttons sit in an always-shown container, and neither is stored on the
        // system.
        system.ScreenshotButtonContainer = Make("Screenshot Buttons", systemObj.transform);
        ButtonObject("Take Screenshot", system.ScreenshotButtonContainer.transform, "Take screenshot");
        ButtonObject("View Screenshots", system.ScreenshotButtonContainer.transform, "Screenshots");

        // The viewer container starts hidden. Inside it the all-screenshots view is active and the
        // single view hidden, so showing the container shows the grid first.
        system.ScreenshotSystemContainer = Make("Screenshots", systemObj.transform, false);
        system.ScreenshotsContainer = Make("All Screenshots", system.ScreenshotSystemContainer.transform);
        ScreenshotSystem_ViewAll all = system.ScreenshotsContainer.AddComponent<ScreenshotSystem_ViewAll>();
        all.ScreenshotSystem = system;
        all.imagesContainer = Make("Thumbnails", system.ScreenshotsContainer.transform);
        // Both views keep a reference back to the ScreenshotSystem. The grid copies the thumbnail
        // prefab into its Thumbnails object.
        all.screenshotSaved_prefab = thumbnailPrefab;

        system.ScreenshotContainer = Make("Single Screenshot", system.ScreenshotSystemContainer.transform, false);
        ScreenshotSystem_ViewSingle single = system.ScreenshotContainer.AddComponent<ScreenshotSystem_ViewSingle>();
        single.ScreenshotSystem = system;
        single.image = Make("Image", system.ScreenshotContainer.transform).AddComponent<Image>();
        single.file = Label("File", system.ScreenshotContainer.transform);
    }
}
