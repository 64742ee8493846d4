/*
 * Builds the stage selection level and the hangar shop that the main menu also uses. The hangar is
 * made first and handed to the hangar's map icon. Then come the home-base button, one button and
 * one map icon per stage, and the tournament entry. All of them are linked to one set of A, B and
 * X hints and one aligner. The free-standing hints, stage popup and map are then put under the
 * dialog, the DialogSelectStageConsole script is added last, and the difficulty dialog is built.
 * The Sel helpers make the repeated pieces, and the Sel colors give every selected part the same
 * gold and every locked part the same two greys.
 */
using System;
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// Shared selection colors: gold for a selected part, white when it is not selected, and two
	/// greys for locked parts, the lighter one when selected.
	/// </summary>
	private static readonly Color SelColorOn = new Color(1.0f, 0.85f, 0.2f);
	private static readonly Color SelColorOff = Color.white;
	private static readonly Color SelColorLocked = new Color(0.5f, 0.5f, 0.5f);
	private static readonly Color SelColorLockedOn = new Color(0.8f, 0.8f, 0.8f);

	// Total medals a stage needs before it opens (scene data of stages 1..9).
	private static readonly int[] SelMedalsToUnlock = { 0, 0, 0, 2, 4, 6, 8, 10, 12 };

	// The stage selection level: stage buttons, the tournament, the hangar entry and the difficulty choice.
	public static void BuildStageSelector()
	{
		// The hangar comes first, so its buttons are set up when the stage screen asks it for new items.
		DialogUpgradeShopConsole shop = BuildHangar();

		// The dialog's own script is added last: its parts (popups, blinkers) start before it does.
		GameObject root = Make("DialogSelectStageConsole");
		// The dialog's own audio source holds the tournament start clip.
		root.AddComponent<AudioSource>().clip = new AudioClip("start_tournament", 0.5f);
		TButtonsMover mover = Make("ButtonsMover", root.transform).AddComponent<TButtonsMover>();
		// The hints, popups and stage map are made first and put under the dialog after its buttons.
		StagesMover map = Make("StageMap").AddComponent<StagesMover>();
		// One hint row fades in and out as a whole. Its A, B and X hints and their aligner are
		// passed to every stage-screen button.
		DialogFadeInOut hints = Make("Hints").AddComponent<DialogFadeInOut>();
		DialogGamePadButton btnA = SelHint(hints.transform, "BtnA", "(A)", "Select");
		DialogGamePadButton btnB = SelHint(hints.transform, "BtnB", "(B)", "Back");
		DialogGamePadButton btnX = SelHint(hints.transform, "BtnX", "(X)", "Hangar");
		AlignConsoleButtons align = hints.gameObject.AddComponent<AlignConsoleButtons>();
		align._Buttons = new Transform[] { btnA.transform, btnB.transform, btnX.transform };

		// Made with no parent and put under the dialog at the end. This single popup is shared by
		// every normal stage button.
		DialogSelectStageMsg popUpStage = SelPopUp(null, "PopUpStage");

		BtnSelectHomeBase hangar = SelButton<BtnSelectHomeBase>(root.transform, "BtnHangar", btnA, btnB, btnX, align);
		hangar._TextCurrentNumStarts = Text(hangar.transform, "Stars", "0");
		hangar._IconStar = SelRenderer(hangar.transform, "Star").transform;
		hangar._TutFxPressBtnX = Make("TutFxPressBtnX", hangar.transform);
		hangar._TutFxPressBtnA = Make("TutFxPressBtnA", hangar.transform);
		// The hangar's map icon gets the shop, so it can ask it about new items; this is why
		// BuildHangar runs first.
		hangar._StageIcon = Make("Hangar", map.transform).AddComponent<StageIconHomeBase>();
		hangar._StageIcon._Renderer = hangar._StageIcon.gameObject.AddComponent<MeshRenderer>();
		hangar._StageIcon._IconLocked = Text(hangar._StageIcon.transform, "Locked", "Hangar: locked").gameObject;
		hangar._StageIcon._IconNewItemAvailable = Text(hangar._StageIcon.transform, "NewItem", "Hangar: new item").gameObject;
		hangar._StageIcon._UpgradeShop = shop;
		hangar._StageIcon._ColorSelected = SelColorOn;

		// Stages are counted from 1, so the unlock table is read at i - 1. It needs an entry for
		// each stage; for example, stage 5 reads entry 4 and needs 4 medals.
		for (int i = 1; i <= GlobalGameData.TOTAL_NUM_STAGES; ++i)
		{
			BtnSelectStageNormal stage = SelButton<BtnSelectStageNormal>(root.transform, "BtnStage" + i, btnA, btnB, btnX, align);
			stage._HiScore = Text(stage.transform, "HiScore", "0");
			stage._PopUpMsg = popUpStage;
			stage._ColorLockedSelected = SelColorLockedOn;
			stage._ColorLockedNotSelected = SelColorLocked;
			stage._ColorNameLockedSelected = SelColorLockedOn;
			stage._ColorNameLockedNotSelected = SelColorLocked;
			// The stage data sits on the button's own object, and its medal threshold comes from
			// the table.
			stage._StageData = stage.gameObject.AddComponent<StageDataNormalConsole>();
			stage._StageData._NumMedalsToUnlock = SelMedalsToUnlock[i - 1];

			StageIconNormal icon = Make("Stage" + i, map.transform).AddComponent<StageIconNormal>();
			// Icons step 10 units along x and alternate in height. Stage 1 sits at (10, 2, 0),
			// stage 2 at (20, 0, 0) and stage 3 at (30, 2, 0).
			icon.transform.localPosition = new Vector3(10.0f * i, 2.0f * (i % 2), 0.0f);
			icon._Renderer = icon.gameObject.AddComponent<MeshRenderer>();
			icon._ColorSelected = SelColorOn;
			icon._IconLocked = Text(icon.transform, "Locked", "Stage " + i + ": locked").gameObject;
			icon._IconJustUnlocked = Text(icon.transform, "JustUnlocked", "Stage " + i + ": new").gameObject;
			// The VIP label is made inactive and kept in no field.
			Text(icon.transform, "VIP", "Stage " + i + ": VIP").gameObject.SetActive(false);
			icon._IconMissions = Make("Missions", icon.transform).AddComponent<StageIconMissions>();
			// There are four medals per mission, named Medal0 upwards in one flat array.
			icon._IconMissions._Medals = new GameObject[StageDataConsole.MissionsData.NUM_MISSIONS * 4];
			for (int m = 0; m < icon._IconMissions._Medals.Length; ++m)
				icon._IconMissions._Medals[m] = SelRenderer(icon._IconMissions.transform, "Medal" + m).gameObject;
			// Three difficulty markers, named Difficulty1 to Difficulty3.
			icon._IconMissions._Difficulties = new GameObject[3];
			for (int d = 0; d < icon._IconMissions._Difficulties.Length; ++d)
				icon._IconMissions._Difficulties[d] = SelRenderer(icon._IconMissions.transform, "Difficulty" + (d + 1)).gameObject;
			stage._StageIcon = icon;
		}

		BtnSelectTournament tournament = SelButton<BtnSelectTournament>(root.transform, "BtnTournament", btnA, btnB, btnX, align);
		tournament.gameObject.AddComponent<AudioSource>();
		tournament._SfxStartTournament = new AudioClip("tournament", 0.5f);
		tournament._Status = Text(tournament.transform, "Status", string.Empty);
		tournament._StageData = tournament.gameObject.AddComponent<StageDataTournamentConsole>();
		tournament._TournamentStatusPanel = Make("StatusPanel", tournament.transform).AddComponent<TournamentStatusPanel>();
		tournament._TournamentStatusPanel._Active = Text(tournament._TournamentStatusPanel.transform, "Active", "Tournament running, ends in").gameObject;
		tournament._TournamentStatusPanel._NotActive = Text(tournament._TournamentStatusPanel.transform, "NotActive", "Next tournament in").gameObject;
		tournament._TournamentStatusPanel._TextTime = Text(tournament._TournamentStatusPanel.transform, "Time", string.Empty);
		tournament._StageIcon = Make("Tournament", map.transform).AddComponent<StageIconTournament>();
		// The tournament icon is placed at x = 100 on the map, while stage i sits at x = 10 × i.
		tournament._StageIcon.transform.localPosition = new Vector3(100.0f, 0.0f, 0.0f);
		tournament._StageIcon._Renderer = tournament._StageIcon.gameObject.AddComponent<MeshRenderer>();
		tournament._StageIcon._IconLocked = Text(tournament._StageIcon.transform, "Locked", "Tournament: locked").gameObject;
		tournament._StageIcon._ColorSelected = SelColorOn;

		// Only now do the hints, the shared popup and the map become children of the dialog, after
		// all the buttons were made under it.
		hints.transform.parent = root.transform;
		popUpStage.transform.parent = root.transform;
		map.transform.parent = root.transform;

		// The dialog script is added after its buttons, popups and blinkers, so that they start
		// before it.
		DialogSelectStageConsole dialog = root.AddComponent<DialogSelectStageConsole>();
		dialog._ButtonsMover = mover;
		dialog._StagesMover = map;
		// Timings of the reveal sequence: medals begin after 0.5 and follow each other every 0.3,
		// and unlocked stages and the nightmare notice each begin after 0.5.
		dialog._DelayToStartShowingMedals = 0.5f;
		dialog._DelayBtwShowingMedals = 0.3f;
		dialog._DelayToStartShowingUnlockedStages = 0.5f;
		dialog._DelayToStartShowingNightmareUnlocked = 0.5f;
		dialog._DelayAfterStartShowingMsg = 0.5f;
		// Unlike the stage popup, these three popups are made directly under the dialog.
		dialog._PopUpStageUnlocked = SelPopUp(root.transform, "PopUpStageUnlocked");
		dialog._PopUpNightmareUnlocked = SelPopUp(root.transform, "PopUpNightmareUnlocked");
		dialog._PopUpHangarUnlocked = SelPopUp(root.transform, "PopUpHangarUnlocked");
		dialog._BtnX = btnX;
		dialog._FadeButtonsConsole = hints;

		BuildSelectDifficulty();
		// The news the fade shows on the way to a stage; each level that uses them reads them from the save anew.
		Make("GameNews").AddComponent<GameNews>();
	}

	// The difficulty choice of the selected stage: one button per difficulty, with the stage's mission dots.
	private static void BuildSelectDifficulty()
	{
		// Built in the same order as the stage screen: title, mover, buttons and hints, and the
		// dialog script last.
		GameObject root = Make("DialogSelectDifficulty");
		Text(root.transform, "Title", "DIFFICULTY");
		TButtonsMover mover = Make("ButtonsMover", root.transform).AddComponent<TButtonsMover>();

		// Four dot materials are made once and shared by every dot of every difficulty button, so
		// changing one changes them all.
		Material dotDone = new Material(); dotDone.name = "DotCompleted"; dotDone.color = SelColorOn;
		Material dotDoneOff = new Material(); dotDoneOff.name = "DotCompletedNotSelected"; dotDoneOff.color = SelColorLockedOn;
		Material dotTodo = new Material(); dotTodo.name = "DotNotCompleted"; dotTodo.color = SelColorLocked;
		Material dotTodoOff = new Material(); dotTodoOff.name = "DotNotCompletedNotSelected"; dotTodoOff.color = Color.black;

		// The order of the names is the order of the buttons in the dialog's array: index 0 is
		// NORMAL and index 3 is NIGHTMARE.
		string[] vNames = { "NORMAL", "HARD", "INSANE", "NIGHTMARE" };
		BtnSelectDifficulty[] vButtons = new BtnSelectDifficulty[vNames.Length];
		for (int i = 0; i < vNames.Length; ++i)
		{
			// The object name is Btn plus the capitalised name, so NIGHTMARE becomes BtnNightmare.
			BtnSelectDifficulty button = Make("Btn" + vNames[i].Substring(0, 1) + vNames[i].Substring(1).ToLowerInvariant(), root.transform).AddComponent<BtnSelectDifficulty>();
			button.gameObject.AddComponent<AudioSource>();
			button._BorderGUI = SelBorder(button.transform);
			button._Name = Text(button.transform, "Name", vNames[i]);
			// All four selected colors are gold whatever the completion state; the not-selected
			// colors are left as the component sets them.
			button._ColorNotCompletedSelected = SelColorOn;
			button._ColorCompletedSelected = SelColorOn;
			button._ColorNameNotCompletedSelected = SelColorOn;
			button._ColorNameCompletedSelected = SelColorOn;
			button._FadeMedalsDots = Make("Dots", button.transform).AddComponent<DialogFadeInOut>();
			// One medal dot per mission, each with all four dot materials.
			button._DotsMedals = new BtnSelectDifficulty.MedalDotsData[StageDataConsole.MissionsData.NUM_MISSIONS];
			for (int m = 0; m < button._DotsMedals.Length; ++m)
			{
				button._DotsMedals[m] = new BtnSelectDifficulty.MedalDotsData();
				button._DotsMedals[m]._Renderer = SelRenderer(button._FadeMedalsDots.transform, "Dot" + m);
				button._DotsMedals[m]._MaterialDotCompleted = dotDone;
				button._DotsMedals[m]._MaterialDotCompletedNotSelected = dotDoneOff;
				button._DotsMedals[m]._MaterialDotNotCompleted = dotTodo;
				button._DotsMedals[m]._MaterialDotNotCompletedNotSelected = dotTodoOff;
			}
			vButtons[i] = button;
		}

		Transform hints = Make("Hints", root.transform).transform;
		SelHint(hints, "BtnA", "(A)", "Play");
		SelHint(hints, "BtnB", "(B)", "Back");

		// The dialog script is added last, when the buttons and mover it receives are complete.
		DialogSelectDifficulty dialog = root.AddComponent<DialogSelectDifficulty>();
		dialog._ButtonsMover = mover;
		dialog._Buttons = vButtons;
	}

	// The hangar shop, held by the main menu and the stage selection levels.
	public static DialogUpgradeShopConsole BuildHangar()
	{
		// The dialog's own script is added last: the ship parts' blinkers start before it sets them.
		GameObject root = Make("DialogUpgradeShopConsole");
		// The root's audio source holds the cant_buy clip.
		root.AddComponent<AudioSource>().clip = new AudioClip("cant_buy", 0.2f);
		Text(root.transform, "Title", "HANGAR");
		TButtonsMover mover = Make("ButtonsMover", root.transform).AddComponent<TButtonsMover>();

		// Three palettes sit under one holder. The name and background palettes are shared by
		// every upgrade button; the price palette goes to the dialog.
		GameObject palettes = Make("Palettes", root.transform);
		UpgradeStatesColor nameColors = SelPalette(palettes.transform, "NameColors");
		UpgradeStatesColor bgrColors = SelPalette(palettes.transform, "BgrColors");
		UpgradeStatesColor priceColors = SelPalette(palettes.transform, "PriceColors");

		Transform hints = Make("Hints", root.transform).transform;
		// The A hint is built by hand: its text starts empty, and every upgrade button gets that
		// same text to fill.
		GameObject confirmRoot = Make("BtnA", hints);
		Text(confirmRoot.transform, "Icon", "(A)");
		TextMesh confirm = Text(confirmRoot.transform, "Text", string.Empty);
		DialogGamePadButton btnB = SelHint(hints, "Btn_B", "(B)", "Back");
		AlignConsoleButtons align = hints.gameObject.AddComponent<AlignConsoleButtons>();
		align._Buttons = new Transform[] { confirmRoot.transform, btnB.transform };

		Transform ship = Make("Ship", root.transform).transform;
		// vNames and vLabels are parallel arrays, so index i is the same upgrade in both. Their
		// order also fixes which entry of vButtons the dialog's fields read below.
		string[] vNames = { "1_shield", "2_single_shot", "3_double_shot", "4_magnet", "5_missile", "6_laser", "7_energy_shield", "8_mega_bomb" };
		string[] vLabels = { "Shield", "Single shot", "Double shot", "Magnet", "Missiles", "Laser", "Energy shield", "Mega bomb" };
		BtnBuyUpgrade[] vButtons = new BtnBuyUpgrade[vNames.Length];
		for (int i = 0; i < vNames.Length; ++i)
		{
			// Each button is named by vNames under the root, and its ship part is named by its
			// label under Ship.
			BtnBuyUpgrade button = Make(vNames[i], root.transform).AddComponent<BtnBuyUpgrade>();
			button.gameObject.AddComponent<AudioSource>();
			button._UpgradeData = button.gameObject.AddComponent<UpgradeData>();
			button._Bgr = SelRenderer(button.transform, "Bgr");
			button._Name = Text(button.transform, "Name", vLabels[i]);
			button._NameStatesColor = nameColors;
			button._BgrStatesColor = bgrColors;
			button._ColorUpgradeSlotOn = SelColorOff;
			button._ColorUpgradeSlotOff = SelColorLocked;
			button._ColorUpgradeSlotSelectedOn = SelColorOn;
			button._ColorUpgradeSlotJustBought = SelColorOn;
			button._ColorUpgradeSlotMax = SelColorLockedOn;
			button._ColorUpgradeSlotSelectedMax = SelColorOn;
			// The selection bar moves toward (1, 0, 0).
			button._BarSelectMover = Make("Bar", button.transform).AddComponent<DialogMoveFromTo>();
			button._BarSelectMover._To = new Vector3(1.0f, 0.0f, 0.0f);
			button._UpgradeDetails = Make("Details", button.transform).AddComponent<UpgradeShopDetails>();
			// The details start with no text IDs.
			button._UpgradeDetails._TextIDs = new string[0];
			button._SfxEquip = Make("SfxEquip", button.transform).AddComponent<AudioSource>();
			button._SfxBuy = Make("SfxBuy", button.transform).AddComponent<AudioSource>();
			button._BtnConfirm = confirm;
			button._BtnConfirmRoot = confirmRoot;
			button._AlignButtons = align;
			// Every upgrade gets as many slots as the shield's maximum level. The slots are named
			// Slot1 upwards.
			button._UpgradeSlots = new BtnBuyUpgrade.UpgradeSlot[UpgradeManager._MaxUpgradeShieldLvl];
			for (int s = 0; s < button._UpgradeSlots.Length; ++s)
			{
				button._UpgradeSlots[s] = new BtnBuyUpgrade.UpgradeSlot();
				button._UpgradeSlots[s]._Renderer = SelRenderer(button.transform, "Slot" + (s + 1));
				// A slot's root is its renderer's own object, so hiding the root hides the
				// renderer.
				button._UpgradeSlots[s]._Root = button._UpgradeSlots[s]._Renderer.gameObject;
			}

			// The ship part shown for the upgrade: hidden and blinking while it is not equipped.
			GEShipEquipment part = Make(vLabels[i], ship).AddComponent<GEShipEquipment>();
			// The blinker's only item is the model, so the blinking shows and hides the model and
			// not the part's other children.
			GameObject model = SelRenderer(part.transform, "Model").gameObject;
			part._Blinker = part.gameObject.AddComponent<BlinkGameObject>();
			part._Blinker._Items = new GameObject[] { model };
			// The blink count starts at zero.
			part._Blinker._NumBlinks = 0;
			part._ColorSelected = SelColorOn;
			part._ColorMaxSelected = SelColorOn;
			part._AnimFXBought = part.gameObject.AddComponent<Animator>();
			part._FXBought = Make("FxBought", part.transform).AddComponent<ParticleSystem>();
			button._ShipEquipment = part;
			vButtons[i] = button;
		}

		// The price group holds a label, the value text, a star renderer and the MAX text. Each of
		// these except the label is handed to the dialog.
		GameObject price = Make("Price", root.transform);
		Text(price.transform, "Label", "Price");
		TextMesh priceText = Text(price.transform, "Value", string.Empty);
		Renderer priceStar = SelRenderer(price.transform, "Star");
		GameObject priceMax = Text(price.transform, "Max", "MAX").gameObject;
		Text(root.transform, "StarsLabel", "Stars");
		TextMesh stars = Text(root.transform, "Stars", "0");
		// Starts inactive.
		GameObject blinkBtnA = Make("BlinkBtnA", root.transform);
		blinkBtnA.SetActive(false);

		// The tutorial holds its message inside its own fade. Its A hint (with its own audio
		// source) and its press effect start hidden.
		DialogUpgradeShopConsoleTutorial tutorial = Make("Tutorial", root.transform).AddComponent<DialogUpgradeShopConsoleTutorial>();
		tutorial._FadeInOut = Make("Fade", tutorial.transform).AddComponent<DialogFadeInOut>();
		Text(tutorial._FadeInOut.transform, "Text", "Spend your stars: buy the shield upgrade.");
		tutorial._BtnA = SelHint(tutorial.transform, "BtnA", "(A)", "OK");
		tutorial._BtnA.gameObject.AddComponent<AudioSource>();
		tutorial._BtnA.gameObject.SetActive(false);
		tutorial._TutFxPressBtnA = Make("TutFxPressBtnA", tutorial.transform);
		tutorial._TutFxPressBtnA.SetActive(false);

		// The dialog is added after the ship parts, so their blinkers start first.
		DialogUpgradeShopConsole dialog = root.AddComponent<DialogUpgradeShopConsole>();
		dialog._ButtonsMover = mover;
		// The indices follow vNames: 0 is shield, 1 single shot, 2 double shot, 3 magnet, 4
		// missile, 5 laser, 6 energy shield and 7 mega bomb.
		dialog._BtnUpgradeShield = vButtons[0];
		dialog._BtnUpgradeSingleShot = vButtons[1];
		dialog._BtnUpgradeDoubleShot = vButtons[2];
		dialog._BtnUpgradeMagnet = vButtons[3];
		dialog._BtnUpgradeMissile = vButtons[4];
		dialog._BtnUpgradeLaser = vButtons[5];
		dialog._BtnUpgradeEnergyShield = vButtons[6];
		dialog._BtnUpgradeMegaBomb = vButtons[7];
		dialog._TextPrice = priceText;
		dialog._PriceStatesColor = priceColors;
		dialog._RendererPriceStar = priceStar;
		dialog._TextUpradeMax = priceMax;
		dialog._TextCurrentStars = stars;
		dialog._BlinkBtnA = blinkBtnA;
		dialog._Tutorial = tutorial;
		return dialog;
	}

	// A stage-screen button of the given kind with its border, name and the shared gamepad hints.
	private static T SelButton<T>(Transform parent, string strName, DialogGamePadButton btnA, DialogGamePadButton btnB, DialogGamePadButton btnX, AlignConsoleButtons align) where T : BtnSelectStage
	{
		// T is any BtnSelectStage, so the home base, normal stage and tournament buttons all get
		// the same border, empty name, colors, clips and hints.
		T button = Make(strName, parent).AddComponent<T>();
		button._BorderGUI = SelBorder(button.transform);
		button._Name = Text(button.transform, "Name", string.Empty);
		button._ColorSelected = SelColorOn;
		button._ColorNotSelected = SelColorOff;
		button._ColorNameSelected = SelColorOn;
		button._ColorNameNotSelected = SelColorOff;
		// Two short clips: one for a press on an active button and one for a press on an inactive
		// one.
		button._SfxGamePadBtnDownActive = new AudioClip("select", 0.1f);
		button._SfxGamePadBtnDownNotActive = new AudioClip("locked", 0.1f);
		button._BtnA = btnA;
		button._BtnB = btnB;
		button._BtnX = btnX;
		button._AlignConsoleButtons = align;
		return button;
	}

	// A gamepad hint: the button's icon and its label.
	private static DialogGamePadButton SelHint(Transform parent, string strName, string strIcon, string strText)
	{
		// The icon text is kept in no field; only the label text goes to the hint.
		DialogGamePadButton hint = Make(strName, parent).AddComponent<DialogGamePadButton>();
		Text(hint.transform, "Icon", strIcon);
		hint._Text = Text(hint.transform, "Text", strText);
		return hint;
	}

	// A popup that types its message. The popup object (with its animation, whose end starts the typing, and the
	// blinker) stays active; its fade child with the text shows and hides.
	private static DialogSelectStageMsg SelPopUp(Transform parent, string strName)
	{
		// The parent may be null; the stage popup is made that way and moved under the dialog
		// later.
		GameObject go = Make(strName, parent);
		DialogFadeInOut fade = Make("Fade", go.transform).AddComponent<DialogFadeInOut>();
		TextMesh text = Text(fade.transform, "Message", string.Empty);

		BlinkGameObject blink = go.AddComponent<BlinkGameObject>();
		// The blinker acts on the message text only.
		blink._Items = new GameObject[] { text.gameObject };

		AnimationClip clip = new AnimationClip();
		clip.name = "PopUp";
		clip.length = 0.25f;
		// An event at the clip's very end calls EvEndAnimation once the 0.25-long popup animation
		// finishes.
		clip.AddEvent(new AnimationEvent { functionName = "EvEndAnimation", time = clip.length });
		Animation anim = go.AddComponent<Animation>();
		anim.clip = clip;
		// The clip is set but not played automatically, so the popup animates only when it is
		// started.
		anim.playAutomatically = false;

		DialogSelectStageMsg msg = go.AddComponent<DialogSelectStageMsg>();
		msg._DialogFadeInOut = fade;
		msg._Anim = anim;
		msg._Message = text;
		msg._Blinking = blink;
		// Left disabled in the scene: it types only once shown.
		msg.enabled = false;
		return msg;
	}

	private static BorderedGUI SelBorder(Transform parent)
	{
		// The border gets a mesh renderer on its own object before its BorderedGUI is added.
		GameObject go = Make("Border", parent);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<BorderedGUI>();
	}

	private static Renderer SelRenderer(Transform parent, string strName)
	{
		// A named child that only renders, used for icons, slots, medals and dots.
		return Make(strName, parent).AddComponent<MeshRenderer>();
	}

	// A shop palette: bright when the upgrade can be bought, grey when it cannot, gold at the maximum.
	private static UpgradeStatesColor SelPalette(Transform parent, string strName)
	{
		// Max states are gold, states that can be equipped are green and states that cannot be
		// equipped are red. Each state has a brighter selected shade and a darker not-selected
		// shade.
		UpgradeStatesColor palette = Make(strName, parent).AddComponent<UpgradeStatesColor>();
		palette._ColorAvailableSelected = SelColorOn;
		palette._ColorAvailableNotSelected = SelColorOff;
		palette._ColorUnavailableSelected = SelColorLockedOn;
		palette._ColorUnavailableNotSelected = SelColorLocked;
		palette._ColorMaxSelected = new Color(1.0f, 0.7f, 0.0f);
		palette._ColorMaxNotSelected = new Color(0.8f, 0.55f, 0.0f);
		palette._ColorCanEquipSelected = new Color(0.3f, 1.0f, 0.3f);
		palette._ColorCanEquipNotSelected = new Color(0.2f, 0.7f, 0.2f);
		palette._ColorCantEquipSelected = new Color(1.0f, 0.3f, 0.3f);
		palette._ColorCantEquipNotSelected = new Color(0.7f, 0.2f, 0.2f);
		return palette;
	}
}
