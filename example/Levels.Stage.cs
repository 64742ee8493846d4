/*
 * Builds the objects of a stage level in a fixed order. First come the Stage with its star and
 * unit totals, the game camera, the pool and news managers, the player ship with its model, and a
 * missions manager. Then the equipment screen and the HUD are built. The equipment screen's three
 * power-up buttons share one name palette. Their price lists have as many steps as the HUD has
 * stock pips for that power-up: five, five and three.
 */
using System;
using UnityEngine;

public static partial class Levels
{
	// A stage level (every stage name loads it): the gameplay stand-in's objects, the equipment screen, the HUD
	// and the pause menu.
	public static void BuildStage()
	{
		Stage stage = Make("Stage").AddComponent<Stage>();
		// Fixed totals for the stage's stats: 120 stars and 80 units, the same for every stage
		// that loads this level.
		stage._Stats_StarsTotal = 120;
		stage._Stats_UnitsTotal = 80;

		GameCamera camera = Make("GameCamera").AddComponent<GameCamera>();
		// BuildStageHud later tags this object MainCamera.
		camera.gameObject.AddComponent<Camera>();
		Make("PoolManager").AddComponent<PoolManager>();
		Make("GameNews").AddComponent<GameNews>();

		Player player = Make("Player").AddComponent<Player>();
		player.ShipModel = Make("ShipModel", player.transform).transform;
		player.ShipModel.gameObject.AddComponent<MeshRenderer>();

		MissionsManager missions = Make("MissionsManager").AddComponent<MissionsManager>();
		// There is one entry per mission. Each gets its 1-based number in its description ID
		// (mission 0 reads ID_MISSION_01) and its own completed-icon material.
		missions._Missions = new MissionsManager.Mission[StageDataConsole.MissionsData.NUM_MISSIONS];
		for (int i = 0; i < missions._Missions.Length; ++i)
			missions._Missions[i] = new MissionsManager.Mission { _DescriptionID = "ID_MISSION_0" + (i + 1), _MaterialIconMissionCompleted = new Material() };

		// BuildStageHud finds the GameCamera and the Player with FindObjectOfType, so it must run
		// after both are made above.
		BuildEquipShip();
		BuildStageHud();
	}

	// The equipment screen shown after the fade's next button: power-ups for this stage bought with stars, and Start.
	private static void BuildEquipShip()
	{
		GameObject root = Make("DialogEquipShip");
		root.AddComponent<AudioSource>();
		Text(root.transform, "Title", "EQUIPMENT");
		TButtonsMover mover = Make("ButtonsMover", root.transform).AddComponent<TButtonsMover>();

		// Start uses the gold selection color for both its frame and its name, and keeps its A
		// hint under its own Confirm child.
		BtnSelectEquipStart start = Make("Btn_Start", root.transform).AddComponent<BtnSelectEquipStart>();
		start._Name = Text(start.transform, "Name", "START");
		start._ColorNameSelected = SelColorOn;
		start._ColorSelected = SelColorOn;
		start._BtnConfirm = Make("Confirm", start.transform);
		Text(start._BtnConfirm.transform, "Text", "(A) Start");

		// One palette object is shared by all three power-up buttons, so a change to it recolors
		// every name.
		UpgradeStatesColor nameColors = SelPalette(root.transform, "NameColors");
		// Shield and laser have five price steps and the mega bomb three, matching the 5, 5 and 3
		// stock pips of the HUD's power-up buttons.
		BtnBuyPowerUp shield = SelPowerUp(root.transform, "Btn_EShield", "Energy shield", new int[] { 100, 150, 200, 250, 300 }, nameColors);
		BtnBuyPowerUp laser = SelPowerUp(root.transform, "Btn_Laser", "Laser", new int[] { 100, 150, 200, 250, 300 }, nameColors);
		BtnBuyPowerUp bomb = SelPowerUp(root.transform, "Btn_Mega_Bomb", "Mega bomb", new int[] { 200, 300, 400 }, nameColors);

		Transform hints = Make("Hints", root.transform).transform;
		SelHint(hints, "BtnB", "(B)", "Back");

		// Effect and sound objects the dialog clones when they play (held inactive, as prefabs are).
		GameObject prefabs = Make("Prefabs", root.transform);
		prefabs.SetActive(false);

		// The dialog is added only after every part exists, so each field below can be wired at
		// once.
		DialogEquipShip dialog = root.AddComponent<DialogEquipShip>();
		dialog._ButtonsMover = mover;
		dialog._BtnBuyLaser = laser;
		dialog._BtnBuyEnergyShield = shield;
		dialog._BtnBuyMegaBomb = bomb;
		dialog._BtnStart = start;
		// Two sounds are bare clips with their lengths. The other three are objects under the
		// inactive Prefabs holder.
		dialog._SfxPlay = new AudioClip("play", 0.5f);
		dialog._SfxCantBuy = new AudioClip("cant_buy", 0.2f);
		dialog._SfxStartStage = SelSound(prefabs.transform, "SfxStartStage");
		dialog._SfxMenuSelect = SelSound(prefabs.transform, "SfxMenuSelect");
		dialog._SfxStarsBack = SelSound(prefabs.transform, "SfxStarsBack");
		dialog._MegabombDemo = Make("MegabombDemo", prefabs.transform);
		dialog._MaterialQuadLaserActive = new Material();
		dialog._MaterialQuadMegabombActive = new Material();
		dialog._MaterialQuadEnergyShieldActive = new Material();
		dialog._EnergyShieldDemo = Make("EnergyShieldDemo", root.transform).AddComponent<DialogScaleInOut>();
		dialog._LaserDemo = Make("LaserDemo", root.transform).AddComponent<BulletLaserDemo>();
		// The laser demo starts hidden, while the shield demo stays active.
		dialog._LaserDemo.gameObject.SetActive(false);
	}

	// An equipment button: name, count carried, price of the next one and its A hint.
	private static BtnBuyPowerUp SelPowerUp(Transform parent, string strName, string strLabel, int[] vPrices, UpgradeStatesColor nameColors)
	{
		// Count and price start as empty texts for the button to fill. The prices array is kept as
		// the list of successive costs.
		BtnBuyPowerUp button = Make(strName, parent).AddComponent<BtnBuyPowerUp>();
		button.gameObject.AddComponent<AudioSource>();
		button._Name = Text(button.transform, "Name", strLabel);
		button._TextCount = Text(button.transform, "Count", string.Empty);
		button._TextPrice = Text(button.transform, "Price", string.Empty);
		button._BtnConfirm = Make("Confirm", button.transform);
		Text(button._BtnConfirm.transform, "Text", "(A) Buy");
		button._NameStatesColor = nameColors;
		button._Prices = vPrices;
		return button;
	}

	private static GameObject SelSound(Transform parent, string strName)
	{
		GameObject go = Make(strName, parent);
		// Play on awake is set so that each object made from this one starts its sound by itself.
		go.AddComponent<AudioSource>().playOnAwake = true;
		return go;
	}
}
