/*
 * Builds in code the object trees that scenes would hold, and registers each level name with
 * EngineHost. Register maps the main menu, the stage selector and every normal and tournament
 * stage name to a builder, and all stage names share BuildStage. BuildSystem creates the
 * persistent managers and the fade screen inside one EngineHost.Build call. The builders rest on
 * Make and Keep to create objects, on Text and Option for labels and menu buttons, and on Fill,
 * which gives a component's still-null public fields new parts so its scripts find the references
 * a scene would have wired.
 */
using System;
using System.Reflection;
using UnityEngine;

// The level builders: each creates the GameObjects a scene would hold, adds the scripts and sets the fields the
// Inspector would set. They run inside EngineHost.Build, so Awake comes after the fields are set.
public static partial class Levels
{
	public static void Register()
	{
		EngineHost.RegisterLevel("MainMenu", BuildMainMenu);
		EngineHost.RegisterLevel("StageSelector", BuildStageSelector);
		// The loop is inclusive and 1-based, so each stage name is the short prefix followed by 1
		// up to TOTAL_NUM_STAGES; the tournament loop below does the same with its own prefix and
		// count.
		for (int i = 1; i <= GlobalGameData.TOTAL_NUM_STAGES; ++i)
			EngineHost.RegisterLevel(GameSettings.GetShortStageNamePrefix(GameSettings.EStageType.NORMAL) + i, BuildStage);
		for (int i = 1; i <= GlobalGameData.TOTAL_NUM_TOURNAMENT_STAGES; ++i)
			EngineHost.RegisterLevel(GameSettings.GetShortStageNamePrefix(GameSettings.EStageType.TOURNAMENT) + i, BuildStage);
	}

	// The persistent system objects of the first scene, kept across levels.
	public static void BuildSystem()
	{
		EngineHost.Build(() =>
		{
			// Every Keep call makes a root object that survives level loads. The four difficulty
			// fields get fresh default DifficultyLevel objects so none is left null.
			GlobalGameData data = Keep("GlobalGameData").AddComponent<GlobalGameData>();
			data.difficultyNormal = new DifficultyLevel();
			data.difficultyHard = new DifficultyLevel();
			data.difficultyInsane = new DifficultyLevel();
			data.difficultyNightmare = new DifficultyLevel();

			Keep("LocalizationManager").AddComponent<LocalizationManager>();
			Keep("SystemVersion").AddComponent<SystemVersion>();

			QualityManager quality = Keep("QualityManager").AddComponent<QualityManager>();
			// Two presets, Low and High. Low lowers the texture limit, the shader LOD and the
			// frame rate (30 against 60) and turns the vignette off; High leaves _RenderVignette
			// at its default.
			quality._QualityOptions = new QualityOption[]
			{
				new QualityOption { _QualityLevel = CustomQualityLevel.Low, _MasterTextureLimit = 1, _ShaderMaximumLOD = 200, _TargetFrameRate = 30, _RenderVignette = false },
				new QualityOption { _QualityLevel = CustomQualityLevel.High, _MasterTextureLimit = 0, _ShaderMaximumLOD = 600, _TargetFrameRate = 60 },
			};
			// A single Android entry whose water material is made from the shader found under the
			// name "Water".
			quality._AndroidCustomShaders = new PlatformCustomMaterials[] { new PlatformCustomMaterials { _GraphicsDeviceName = string.Empty, _WaterMaterial = new Material(Shader.Find("Water")) } };
			quality._DefaultQualityLevel = CustomQualityLevel.High;
			// The quality config is read through a file URL under the persistent data path.
			quality._ConfigURL = "file://" + Application.persistentDataPath + "/quality.json";

			GameObject screen = Keep("ScreenManager");
			screen.AddComponent<Camera>();
			screen.AddComponent<ScreenManager>();

			Keep("SystemManager").AddComponent<SystemManager>();
			Keep("HerokuStatistics").AddComponent<HerokuStatistics>();
			Keep("CardsManager").AddComponent<CardsManager>();
			Keep("BillingManager").AddComponent<BillingManager>();
			Keep("UpgradeManager").AddComponent<UpgradeManager>();
			Keep("Tournament").AddComponent<Tournament>();
			Keep("IDSocial").AddComponent<IDSocial>();

			Keep("GameInput").AddComponent<GameInput>();
			DialogManager dialogs = Keep("DialogManager").AddComponent<DialogManager>();
			// The audio source is added to the dialog's own GameObject and then assigned, so the
			// reference and the manager share one object.
			dialogs._DefaultAudioSource = dialogs.gameObject.AddComponent<AudioSource>();
			dialogs._DefaultSfxOnTouchDown = new AudioClip("click", 0.1f);
			dialogs._DefaultSfxBtnBack = new AudioClip("back", 0.1f);

			GUICamera gui = Keep("GUICamera").AddComponent<GUICamera>();
			// Same pattern: the GUI camera component sits on the GUICamera object itself.
			gui._GUICamera = gui.gameObject.AddComponent<Camera>();

			// Both helpers run inside the same Build callback, so their objects are created
			// together with the managers above.
			BuildFadeScreen();
			BuildAchievementsAndNews();
		});
	}

	// The screen fade shown between screens, with the news/hint panel, the loading text and the next button.
	private static void BuildFadeScreen()
	{
		FadeScreen fade = Keep("FadeScreen").AddComponent<FadeScreen>();
		fade.gameObject.AddComponent<AudioSource>();
		fade._Camera = fade.gameObject.AddComponent<Camera>();
		fade._DialogInOut = Make("Fade", fade.transform).AddComponent<DialogFadeInOut>();
		fade._TextLoadingFade = Make("Loading", fade.transform).AddComponent<DialogFadeInOut>();
		Text(fade._TextLoadingFade.transform, "Text", "LOADING...");
		fade._ButtonNext = Make("BtnNext", fade.transform).AddComponent<DialogFadeInOut>();
		Text(fade._ButtonNext.transform, "Text", "(A) NEXT");

		GameObject news = Make("DialogNews", fade.transform);
		// The news object is made inactive before DialogNews is added; in Unity an inactive
		// object's components only get Awake when it is activated.
		news.SetActive(false);
		fade._DialogNews = news.AddComponent<DialogNews>();
		fade._DialogNews._TutorialoweHintsy = new string[] { "ID_HINT_01", "ID_HINT_02", "ID_HINT_03", "ID_HINT_04", "ID_HINT_05", "ID_HINT_06", "ID_HINT_07" };
		// Four 1x1 placeholder textures stand in for the news icons.
		fade._DialogNews._Icons = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		Fill(fade._DialogNews);
		// This must come after Fill, which creates _HintTexts and _HintTextRoot as direct children
		// of the news dialog; the hint texts are then moved under the root.
		fade._DialogNews._HintTexts.transform.parent = fade._DialogNews._HintTextRoot.transform;
		Make("BtnNext", news.transform).AddComponent<TDialogComponent>();
	}

	// The main menu level: the main menu and the screens it opens.
	public static void BuildMainMenu()
	{
		DialogMainMenu menu = Make("DialogMainMenu").AddComponent<DialogMainMenu>();
		menu._ButtonsMover = Make("ButtonsMover", menu.transform).AddComponent<TButtonsMover>();
		// The buttons are created in this order, so they become children of the menu in this
		// order.
		Option<BtnSelectOption>(menu.transform, "Btn_Play", "PLAY");
		Option<BtnSelectOption>(menu.transform, "Btn_Hangar", "HANGAR");
		Option<BtnSelectOption>(menu.transform, "Btn_Leaderboards", "LEADERBOARDS");
		Option<BtnSelectOption>(menu.transform, "Btn_Options", "OPTIONS");

		BuildLeaderboards();
		BuildHangar();
		BuildOptions();
	}

	private static void BuildLeaderboards()
	{
		DialogLeaderboards board = Make("DialogLeaderboards").AddComponent<DialogLeaderboards>();
		board._ButtonsMover = Make("ButtonsMover", board.transform).AddComponent<TButtonsMover>();
		board._ButtonsMover._Horizontal = true;
		board._BtnLogIn = Make("LogIn", board.transform);
		Text(board._BtnLogIn.transform, "Text", "(A) SIGN IN");
		board._BtnLogOut = Make("LogOutHint", board.transform);
		board._DialogSocials = Make("Socials", board.transform).AddComponent<DialogFadeInOut>();
		Text(board._DialogSocials.transform, "Text", "SIGN IN TO SEE THE LEADERBOARDS");

		// Only the global board is non-tournament; each board gets five empty text rows from
		// Board.
		board._LeaderboardGlobal = Board(board.transform, "BoardGlobal", false);
		board._LeaderboardGlobalTournament = Board(board.transform, "BoardTournamentGlobal", true);
		board._LeaderboardLocalTournament = Board(board.transform, "BoardTournamentLocal", true);
		board._LeaderboardFriendsTournament = Board(board.transform, "BoardTournamentFriends", true);

		Option<BtnSelectGPGSLeaderboard>(board.transform, "Btn_Gpgs_Leaderboards", "PLAY GAMES LEADERBOARDS");
		Option<BtnSelectGPGSAchievements>(board.transform, "Btn_Gpgs_Achievements", "PLAY GAMES ACHIEVEMENTS");
		// The setup callback runs before Fill, so _LeaderboardControler is already set and Fill
		// does not replace it with an empty new board.
		Option<BtnSelectLeaderboard>(board.transform, "Btn_Global", "GLOBAL", b => b._LeaderboardControler = board._LeaderboardGlobal);
		Option<BtnSelectLeaderboard>(board.transform, "Btn_Tournament_Global", "TOURNAMENT GLOBAL", b => b._LeaderboardControler = board._LeaderboardGlobalTournament);
		Option<BtnSelectLeaderboardLocal>(board.transform, "Btn_Tournament_Local", "", b => b._LeaderboardControler = board._LeaderboardLocalTournament);
		Option<BtnSelectLeaderboard>(board.transform, "Btn_Tournament_Friends", "TOURNAMENT FRIENDS", b => b._LeaderboardControler = board._LeaderboardFriendsTournament);
		Option<BtnSelectLogOut>(board.transform, "Btn_LogOut", "LOG OUT");
	}

	private static LeaderboardControler Board(Transform parent, string strName, bool bTournament)
	{
		LeaderboardControler board = Make(strName, parent).AddComponent<LeaderboardControler>();
		board._Tournament = bTournament;
		// Five rows, named Row0 to Row4, each a TextMesh child starting with empty text.
		board._Rows = new TextMesh[5];
		for (int i = 0; i < board._Rows.Length; ++i)
			board._Rows[i] = Text(board.transform, "Row" + i, string.Empty);
		return board;
	}

	// A menu button of the given kind with its name text; its other references are filled with new parts.
	public static T Option<T>(Transform parent, string strName, string strText, Action<T> setup = null) where T : BtnSelectOption
	{
		T button = Make(strName, parent).AddComponent<T>();
		button._Name = Text(button.transform, "Name", strText);
		// The setup runs after _Name is set and before Fill, so anything it assigns is kept and
		// only the fields still null get placeholders.
		if (setup != null)
			setup(button);
		Fill(button);
		return button;
	}

	public static TextMesh Text(Transform parent, string strName, string strText)
	{
		TextMesh text = Make(strName, parent).AddComponent<TextMesh>();
		text.text = strText;
		return text;
	}

	// Fills every still-null public field of the component as a scene holds it: a reference to a part with a new child
	// object of that type (filled the same way, one level down), arrays and serialized classes with empty ones, a
	// curve with a straight one, a clip or material with a blank placeholder.
	public static void Fill(Component component, int nDepth = 2)
	{
		// Only public instance fields are visited; non-public fields, serialized or not, are left
		// as they are.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value = field.GetValue(component);
			// A non-null field is skipped. The cast makes Unity's overloaded == treat a destroyed
			// UnityEngine.Object as null, so such a field is filled again.
			if (value != null && !(value is UnityEngine.Object && (UnityEngine.Object)value == null))
				continue;

			Type type = field.FieldType;
			if (type == typeof(GameObject))
			{
				field.SetValue(component, Make(field.Name, component.transform));
			}
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform))
			{
				// Abstract types and Transform are excluded; AddComponent cannot add an abstract
				// type, and every GameObject already has a Transform.
				Component part = Make(field.Name, component.transform).AddComponent(type);
				field.SetValue(component, part);
				// Depth is counted down per level. With the default 2, a button's parts are made
				// and filled once with nDepth 1. That call makes their own parts but does not
				// recurse, so the fields of those third-level parts stay null.
				if (nDepth > 1)
					Fill(part, nDepth - 1);
			}
			else if (type.IsArray)
				field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
			else if (type == typeof(string))
				field.SetValue(component, string.Empty);
			else if (type == typeof(AnimationCurve))
				field.SetValue(component, AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f));
			else if (type == typeof(AudioClip))
				field.SetValue(component, new AudioClip(field.Name, 0.1f));
			else if (type == typeof(Material))
				field.SetValue(component, new Material());
			else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				field.SetValue(component, Activator.CreateInstance(type));
		}
	}

	// A new object of the level (or, with a parent, a child of it).
	public static GameObject Make(string strName, Transform parent = null)
	{
		GameObject go = new GameObject(strName);
		// Without a parent the object stays at the root of the level.
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	// A new root object kept across level loads.
	private static GameObject Keep(string strName)
	{
		GameObject go = Make(strName);
		// DontDestroyOnLoad keeps this root object, and its children, when a new level is loaded.
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}
}
