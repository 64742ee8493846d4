using System;
using UnityEngine;

public static partial class Levels
{
	// The stage's HUD (DialogGamePanel), the pause menu (DialogQuitGame), the damage vignette, the gamepad hint, the
	// stage's effect objects and the demo player on the ship. Called at the end of BuildStage.
	public static void BuildStageHud()
	{
		// The intro stage is the one entered on the first run, while the first-play tutorial is on.
		Stage._IntroStage = SaveGame.ShowTutorial == (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_ALLENABLED;
		Make("SfxManager").AddComponent<SfxManager>();
		DialogGamePanel hud = BuildGamePanel();
		BuildPauseMenu();
		BuildDamageBlood();
		BuildGamepadTutorial(hud.transform);
		BuildStageEffects();

		// The HUD places the slow-motion buttons at the ship through the main camera: the stage's camera.
		UnityEngine.Object.FindObjectOfType<GameCamera>().gameObject.tag = "MainCamera";
		// The demo player sits on the ship; it plays only when its state is set to Play.
		UnityEngine.Object.FindObjectOfType<Player>().gameObject.AddComponent<DemoMode>().m_eDemoState = DemoMode.EDemoState.None;
	}

	// The HUD: points level bar (time bomb bar in bonus stages), mission status icons, the power-up buttons with
	// their stock pips and the ship's health, the fire-rate pips, the slow-motion overlay, and the collect button
	// shown when the stage ends.
	private static DialogGamePanel BuildGamePanel()
	{
		DialogGamePanel hud = Make("DialogGamePanel").AddComponent<DialogGamePanel>();
		Transform root = hud.transform;
		AudioSource sfx = hud.gameObject.AddComponent<AudioSource>();
		sfx.clip = new AudioClip("slowmotion", 2.0f);

		hud._ColorLaserNotActive = hud._ColorEnergyShieldNotActive = hud._ColorMegabombNotActive = Color.gray;
		hud._ColorLaserActive = hud._ColorEnergyShieldActive = Color.white;
		hud._ColorCircleNotActive = hud._ColorLineNotActive = Color.gray;
		hud._ColorCircleActive = hud._ColorLineActive = Color.white;
		hud._LaserSlotActive = Named("LaserOn", Color.red);
		hud._LaserSlotNotActive = Named("LaserOff", Color.gray);
		hud._EnergyShieldSlotActive = Named("ShieldOn", Color.cyan);
		hud._EnergyShieldSlotNotActive = Named("ShieldOff", Color.gray);
		hud._MegaBombSlotActive = Named("BombOn", Color.yellow);
		hud._MegaBombSlotNotActive = Named("BombOff", Color.gray);

		hud._PornoBar = Make("PointsBar", root);
		Text(hud._PornoBar.transform, "Label", "LEVEL");
		hud._PornoLevel = Text(hud._PornoBar.transform, "Level", string.Empty);
		hud._PornoPointsProgressBar = Make("Progress", hud._PornoBar.transform).AddComponent<ZALNORIA_MeshQuad>();
		hud._PornoPointsProgressBar._QuadSize = new Vector2(10.0f, 0.5f);
		hud._PornoPointsCompleted = Make("Completed", hud._PornoBar.transform).AddComponent<Animation>();

		hud._TimeBombBar = Make("TimeBombBar", root);
		hud._TimeBombProgressBar = Make("Progress", hud._TimeBombBar.transform).AddComponent<ZALNORIA_MeshQuad>();
		hud._TimeBombProgressBar._QuadSize = new Vector2(10.0f, 0.5f);
		hud._TimeBombCounter = Text(hud._TimeBombBar.transform, "Counter", string.Empty);

		hud._RootCollectedStars = Make("CollectedStars", root);
		hud._TextNumStarsCollected = Text(hud._RootCollectedStars.transform, "Num", string.Empty);

		// The collect button appears when the stage ends; its animation's end gives it the focus.
		GameObject collect = Make("BtnCollect", root);
		collect.SetActive(false);
		hud._BtnNext = collect.AddComponent<TButton>();
		hud._AnimBtnCollect = collect.AddComponent<AnimControl>();
		Text(collect.transform, "Text", "COLLECT STARS");
		hud._IconBtnNext = Make("IconA", collect.transform).AddComponent<DialogFadeInOut>();
		Text(hud._IconBtnNext.transform, "Text", "(A)");
		hud._CoinsMultiplierX2 = Text(collect.transform, "X2", "x2").gameObject;
		hud._CoinsMultiplierX2.SetActive(false);
		// Its look while it cannot be pressed (a collected card on display).
		hud._BtnNext._GameObjectDisabled = Text(collect.transform, "Disabled", "(disabled)").gameObject;
		hud._BtnNext._GameObjectDisabled.SetActive(false);

		hud._BtnPause = Make("BtnPause", root).AddComponent<TButton>();
		hud._FadePause = Make("SlowMotion", root).AddComponent<DialogFadeInOut>();

		hud._FadeFirerate = Make("FireRate", root).AddComponent<DialogFadeInOut>();
		hud._FireRateSlots = new DialogGamePanel.FirerateData[3];
		for (int i = 0; i < hud._FireRateSlots.Length; ++i)
		{
			MeshRenderer pip = Pip(hud._FadeFirerate.transform, "rate_" + i, Color.white);
			BlinkRenderer blink = pip.gameObject.AddComponent<BlinkRenderer>();
			blink._Renderer = pip;
			hud._FireRateSlots[i] = new DialogGamePanel.FirerateData { _Renderer = pip, _BlinkRenderer = blink, _ColorActive = Color.yellow, _ColorNotActive = Color.gray };
		}

		// Two sets of power-up buttons, one each side of the ship; the editor helper links them by child name.
		hud._PowerUpBtnsSet = new DialogGamePanel.PowerUpBtnsSet[2];
		for (int i = 0; i < hud._PowerUpBtnsSet.Length; ++i)
		{
			DialogGamePanel.PowerUpBtnsSet set = new DialogGamePanel.PowerUpBtnsSet();
			set._PowerUpBtnsRoot = Make("PowerUps" + i, root).transform;
			set._FadeLaser = PowerUpButton(set._PowerUpBtnsRoot, "BtnLaser", "lbar_", 5);
			set._FadeEnergyShield = PowerUpButton(set._PowerUpBtnsRoot, "BtnEnergyShield", "sbar_", 5);
			set._FadeMegaBomb = PowerUpButton(set._PowerUpBtnsRoot, "BtnMagaBomb", "bbar_", 3);
			GameObject info = Make("ShipInfo", set._PowerUpBtnsRoot);
			info.AddComponent<DialogFadeInOut>();
			Text(info.transform, "Label", "HEALTH");
			Text(info.transform, "HealthPercent", string.Empty);
			hud._PowerUpBtnsSet[i] = set;
		}
		hud.InitPowerUpBtnsSet();

		// Mission status: the goals of a normal stage, each marked when it fails.
		hud._IconsRoot = Make("StatusIcons", root);
		hud._StatusIconsFadeIn = Make("Fade", hud._IconsRoot.transform).AddComponent<DialogFadeInOut>();
		Transform icons = hud._StatusIconsFadeIn.transform;
		hud._StatusIcon70Stars = StatusIcon(icons, "STARS 70%");
		hud._StatusIconPerfectStars = StatusIcon(icons, "ALL STARS");
		hud._StatusIcon70Kills = StatusIcon(icons, "KILLS 70%");
		hud._StatusIconPerfectKills = StatusIcon(icons, "ALL KILLS");
		hud._StatusIconPerfectRescue = StatusIcon(icons, "ALL RESCUED");
		hud._StatusIconUntouch = StatusIcon(icons, "UNTOUCHED");

		// The power-ups on offer in slow motion, and the one-time hint for remote controls.
		hud._RemoteIcons = Make("RemoteIcons", root);
		hud._RemoteIcons.SetActive(false);
		hud._RemoteIconLaser = Text(hud._RemoteIcons.transform, "Laser", "LASER").gameObject;
		hud._RemoteIconEnergyShield = Text(hud._RemoteIcons.transform, "EnergyShield", "SHIELD").gameObject;
		hud._RemoteIconMegaBomb = Text(hud._RemoteIcons.transform, "MegaBomb", "MEGA BOMB").gameObject;
		hud._RemoteIconsFade = Make("RemoteHints", root).AddComponent<DialogFadeInOut>();
		hud._RemoteIconOkRoot = Text(hud._RemoteIconsFade.transform, "Ok", "(A) OK").gameObject;
		hud.FindRenderers();

		Fill(hud);
		return hud;
	}

	// A power-up button: circle, icon and a bar of stock pips named prefix + index; its fade on its own child.
	private static DialogFadeInOut PowerUpButton(Transform parent, string strName, string strPipPrefix, int nPips)
	{
		GameObject button = Make(strName, parent);
		button.AddComponent<TButton>();
		Pip(button.transform, "Circle", Color.gray);
		Pip(button.transform, "Icon", Color.gray);
		Transform bar = Make("bar", button.transform).transform;
		for (int i = 0; i < nPips; ++i)
			Pip(bar, strPipPrefix + i, Color.gray);
		return Make("Fade", button.transform).AddComponent<DialogFadeInOut>();
	}

	private static DialogGamePanel.StatusIcon StatusIcon(Transform parent, string strLabel)
	{
		DialogGamePanel.StatusIcon icon = new DialogGamePanel.StatusIcon();
		icon._Root = Text(parent, strLabel, strLabel).gameObject;
		icon._Failed = Text(icon._Root.transform, "Failed", "FAILED").gameObject;
		icon._Failed.SetActive(false);
		return icon;
	}

	private static MeshRenderer Pip(Transform parent, string strName, Color color)
	{
		MeshRenderer pip = Make(strName, parent).AddComponent<MeshRenderer>();
		pip.sharedMaterial = Named(strName, color);
		return pip;
	}

	private static Material Named(string strName, Color color)
	{
		Material material = new Material();
		material.name = strName;
		material.color = color;
		return material;
	}

	// The pause menu, opened by the HUD under the name DialogQuitGame: effects and music volume, and exit with its
	// confirmation. While exit is selected it shows the stage details (normal stage) or the tournament panel.
	private static void BuildPauseMenu()
	{
		DialogPauseMenu pause = Make("DialogQuitGame").AddComponent<DialogPauseMenu>();
		Transform root = pause.transform;
		pause._StageLocalizationID = "ID_M_026";
		pause._TournamentLocalizationID = "ID_M_008";
		pause._ColorMissionCompleted = Color.green;
		pause._ColorMissionNotCompleted = Color.white;
		pause._ButtonsMover = Make("ButtonsMover", root).AddComponent<TButtonsMover>();
		pause._ButtonsMover._Horizontal = true;
		pause._ButtonsMoverConfirm = Make("ButtonsMoverConfirm", root).AddComponent<TButtonsMover>();
		pause._ButtonsMoverConfirm._Horizontal = true;
		Text(root, "Title", "PAUSED");
		Text(root, "BtnBack", "(B) RESUME");

		GameObject confirm = Text(root, "BtnConfirm", "(A) CONFIRM").gameObject;
		AlignConsoleButtons align = Make("Hints", root).AddComponent<AlignConsoleButtons>();
		align._Buttons = new Transform[] { confirm.transform };

		Option<BtnSelectOptionSfx>(root, "Btn_Pause_Sfx", "SOUND EFFECTS", b =>
		{
			b._BtnConfirm = confirm;
			b._VolumeSlider = VolumeSlider(b.transform);
		});
		Option<BtnSelectOptionMusic>(root, "Btn_Pause_Music", "MUSIC", b =>
		{
			b._BtnConfirm = confirm;
			b._VolumeSlider = VolumeSlider(b.transform);
		});
		BtnSelectPauseOptionExit exit = Option<BtnSelectPauseOptionExit>(root, "Btn_Pause_Exit", "EXIT STAGE", b =>
		{
			b._BtnConfirm = confirm;
			b._AlignButtons = align;
			b._InOutDetails = Make("Details", b.transform).AddComponent<DialogInOut>();
			b._TextStageNr = Make("StageNr", b._InOutDetails.transform);
			b._TournamentData = Make("TournamentData", b.transform).AddComponent<StageDataTournamentConsole>();
			b._TournamentPanel = Make("TournamentPanel", b.transform).AddComponent<TournamentStatusPanel>();
			b._TournamentPanel._Active = Text(b._TournamentPanel.transform, "Active", "TOURNAMENT RUNNING, ENDS IN").gameObject;
			b._TournamentPanel._NotActive = Text(b._TournamentPanel.transform, "NotActive", "NEXT TOURNAMENT IN").gameObject;
			b._TournamentPanel._TextTime = Text(b._TournamentPanel.transform, "Time", string.Empty);
		});

		// The stage details, inside the exit option's details panel.
		Transform details = exit._InOutDetails.transform;
		pause._DetailsStageName = Text(exit._TextStageNr.transform, "StageName", string.Empty);
		pause._DifficultyData_Default = Text(details, "Normal", "NORMAL").gameObject;
		pause._DifficultyData_Hard = Text(details, "Hard", "HARD").gameObject;
		pause._DifficultyData_Insine = Text(details, "Insane", "INSANE").gameObject;
		pause._DifficultyData_Nightmare = Text(details, "Nightmare", "NIGHTMARE").gameObject;
		pause._DetailsDifficultyMultiplier = Text(details, "Multiplier", string.Empty);
		Text(details, "HiScoreLabel", "HI-SCORE");
		pause._HiScore = Text(details, "HiScore", string.Empty);
		pause._MissionsDetails = new DialogPauseMenu.MissionData[StageDataConsole.MissionsData.NUM_MISSIONS];
		for (int i = 0; i < pause._MissionsDetails.Length; ++i)
		{
			Transform mission = Make("Mission" + i, details).transform;
			pause._MissionsDetails[i] = new DialogPauseMenu.MissionData { _Description = Text(mission, "Description", string.Empty), _StatusIcon = Pip(mission, "Status", Color.white) };
		}

		// The confirmation: hidden until exit is pressed.
		Option<BtnSelectOption>(root, "Btn_Pause_No", "NO, KEEP PLAYING", b => b._BtnConfirm = confirm).gameObject.SetActive(false);
		Option<BtnSelectOption>(root, "Btn_Pause_Yes", "YES, QUIT THE STAGE", b => b._BtnConfirm = confirm).gameObject.SetActive(false);
	}

	// The damage vignette over the whole screen.
	private static void BuildDamageBlood()
	{
		DamageBlood blood = Make("DamageBlood").AddComponent<DamageBlood>();
		blood._DamageVignette = Pip(blood.transform, "Vignette", Color.black);
		blood._RecoverySpeed = 1.0f;
		blood._SingleHitStrength = 0.5f;
		blood._NearDeathBlinkFrequency = 4.0f;
		blood._LandscapeModeScale = Vector3.one;
	}

	// The gamepad hint, over the HUD: shown a while after the start, hidden by a fire press or the stage's end.
	private static void BuildGamepadTutorial(Transform hud)
	{
		GamepadTutorial tutorial = Make("GamepadTutorial", hud).AddComponent<GamepadTutorial>();
		tutorial._GuiCamera = UnityEngine.Object.FindObjectOfType<GUICamera>()._GUICamera;
		tutorial._ScreenPosition = new Vector3(0.5f, 0.2f, 10.0f);
		tutorial._TutorialDelay = 2.0f;
		tutorial._Timeout = 12.0f;
		GameObject hint = Make("Hint", tutorial.transform);
		hint.SetActive(false);
		Text(hint.transform, "Text", "(A) FIRE  (X) SHIELD  (Y) LASER  (B) MEGA BOMB");
		tutorial._FadeAnimationGamepad = hint.AddComponent<FadeAnimation>();
	}

	// The stage's effect objects: a wreck spinning down, debris falling to the ground, a charge that blows up a
	// bridge guard as the camera nears, smoke left behind the camera, sparks, a waterfall that runs only near the
	// camera, a rig with its bones shown in the editor and its parts hidden from the hierarchy, a tilting drone and
	// the end credits.
	private static void BuildStageEffects()
	{
		Transform root = Make("Effects").transform;

		DeathRotation wreck = Make("Wreck", root).AddComponent<DeathRotation>();
		wreck.real_velocity = new Vector3(0.0f, -2.0f, 1.0f);

		GameObject debris = Make("Debris", root);
		debris.AddComponent<Rigidbody>();
		debris.AddComponent<BoxCollider>();
		Debris coDebris = debris.AddComponent<Debris>();
		coDebris._GroundLayerMask = 1 << 8;
		coDebris._WaterLayerMask = 1 << 4;
		coDebris._GroundHitFx = Make("GroundHitFx", root);
		coDebris._GroundHitFx.SetActive(false);
		coDebris._WaterHitFx = Make("WaterSplashFx", root);
		coDebris._WaterHitFx.SetActive(false);
		Make("Ground", root).AddComponent<BoxCollider>().gameObject.layer = 8;
		Make("Water", root).AddComponent<BoxCollider>().gameObject.layer = 4;

		Enemy guard = Make("BridgeGuard", root).AddComponent<Enemy>();
		guard.transform.position = new Vector3(0.0f, 0.0f, 30.0f);
		guard.points = 100;
		Detonator detonator = Make("Detonator", root).AddComponent<Detonator>();
		detonator._DetonateEnemy = guard;
		detonator._DelayMinMax = new Vector2(0.5f, 1.0f);
		detonator._DestroyObjects = new GameObject[] { Make("Bridge", root) };

		Make("Smoke", root).AddComponent<DestroyIfOffscreen>().transform.position = new Vector3(0.0f, 0.0f, 2.0f);

		EmitParticle sparks = Make("Sparks", root).AddComponent<EmitParticle>();
		sparks._ParticleSystems = new ParticleSystem[] { Make("Particles", sparks.transform).AddComponent<ParticleSystem>() };
		sparks._Delay = 1.0f;

		EnableIfVisible waterfall = Make("Waterfall", root).AddComponent<EnableIfVisible>();
		waterfall.transform.position = new Vector3(0.0f, 0.0f, 20.0f);
		waterfall.UseOnParticles = true;
		waterfall.UseOnAnimations = true;
		waterfall.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Flow", length = 2.0f, wrapMode = WrapMode.Loop };
		Make("Spray", waterfall.transform).AddComponent<ParticleSystem>();

		GameObject rig = Make("Rig", root);
		rig.AddComponent<DisplayBones>();
		rig.AddComponent<HideChildren>();
		Transform bone = rig.transform;
		for (int i = 0; i < 3; ++i)
		{
			bone = Make("Bone" + i, bone).transform;
			bone.localPosition = Vector3.up;
		}

		Make("Drone", root).AddComponent<GlobalPositionPrzechyl>();

		Credits(root);
	}
}
