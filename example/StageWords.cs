using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The stage-play words: each typed word calls one happening of the gameplay stand-in (stubs/Gameplay); a number
// after the word is its amount. The stage run itself starts with the equipment screen's Start.
public static class StageWords
{
	private static readonly Dictionary<string, Action<float>> m_vWords = new Dictionary<string, Action<float>>
	{
		{ "flyin", n => Player.singleton.EndFlyIntoStage() },						// end of the fly-in: HUD bars, pause
		{ "points", n => TSingleton<Stage>.singleton.AddPoints((int)n) },			// points N
		{ "kill", n => Spawn<Enemy>().Kill() },									// an enemy (100 points) killed
		{ "escape", n => Spawn<Enemy>().Escape() },								// an enemy escaped
		{ "star", n => TSingleton<Stage>.singleton.CollectStar(eBonusType.Star) },
		{ "star2x", n => TSingleton<Stage>.singleton.CollectStar(eBonusType.Star2x) },
		{ "lose-star", n => Spawn<Bonus>().Lose() },								// a star left uncollected
		{ "save", n => Spawn<Human>().Collect() },								// a human saved
		{ "lose-human", n => Spawn<Human>().Lose() },
		{ "hit", n => Player.singleton.TakeDamage(n) },							// hit N: the ship takes N of 100 health
		{ "die", n => Player.singleton.DestroyShip() },
		{ "emp", n => Player.singleton.ActivateWeapons(false, true) },			// an EMP hit: the weapons go off
		{ "laser", n => Spawn<BonusLaser>().Collect(Player.singleton) },			// power-ups collected
		{ "shield", n => Spawn<BonusEnergyShield>().Collect() },
		{ "bomb", n => Spawn<BonusMegaBomb>().Collect() },
		{ "card", n => Spawn<BonusCard>().Collect((int)n) },						// card N picked up: its display starts
		{ "card-shown", n => BonusCard.EndShowing() },							// the card's display ends
		{ "fire-laser", n => Laser().StartLaser() },
		{ "stop-laser", n => Laser().StopLaser() },
		{ "use-shield", n => ShipEquipment_EnergyShield.Activate(Player.singleton, false) },
		{ "end-shield", n => ShipEquipment_EnergyShield.Deactivate(Player.singleton) },
		{ "use-bomb", n => Weapon_MegaBomb.Activate() },
		{ "firerate", n => Player.singleton.IncreaseFireRate(eWeaponType.SingleShot) },
		{ "camera", n => GameCamera.singleton.MoveOn(n) },						// camera N: the stage scrolls N units on
		{ "gameover", n => TSingleton<Stage>.singleton.GameOver() },
		{ "gameover-shown", n => DialogGameOver.EndShowing() },
		{ "complete", n => TSingleton<Stage>.singleton.CompleteGame() },
		{ "summary", n => DialogStageSummaryConsole.StartAnimation() },				// the stage summary after collecting
		{ "summary-next", n => DialogStageSummaryConsole.PressBtnNext() },			// its Next: back to stage selection
		{ "vip", n => Spawn<Human>().CollectVip() },
		{ "pad-lost", n => Player.singleton.DisconnectGamePad() },
		{ "boss", n => FinalBossSequence.StartSequence() },
		{ "boss-end", n => FinalBossSequence.FinishSequence() },
		{ "outro", n => OutroSequence.StartSequence() },
		{ "outro-end", n => OutroSequence.FinishSequence() },
		{ "intro-over", n => StageIntro.IntroGameOver() },
		{ "reuse-shield", n => ShipEquipment_EnergyShield.Reuse() },
		{ "reuse-laser", n => Laser().ReuseLaser() },
		{ "laser-kill", n => Beam().KillEnemy(Spawn<Enemy>()) },					// while the laser fires
		{ "bomb-kill", n => MegaBombWave.KillEnemy(Spawn<Enemy>()) },
		{ "bomb-end", n => MegaBombWave.Finish() },
		{ "shield-wave", n => Wave.DestroyByEnergyShield(Spawn<Enemy>()) },
		{ "wreck", n => BulletFallingWreck.DestroyEnvObj(Spawn<Enemy>()) },
		{ "friend-wreck", n => FriendWreck.Collect() },
		{ "complete-in", n => TSingleton<Stage>.singleton.StartDelayedGameCompleted(n) },	// complete-in N seconds
		{ "timebomb", n => TimeBomb.UpdateTime(n, 60.0f) },						// timebomb N: N of 60 s left
		{ "coop-off", n => DialogStartCoop.DeactivateCoop() },
	};

	public static bool Play(string[] vWords)
	{
		Action<float> happening;
		// The words play only in a stage level.
		if (vWords.Length == 0 || !TSingleton<Stage>.IsSingletonCreated || !m_vWords.TryGetValue(vWords[0], out happening))
			return false;

		float fAmount = 0.0f;
		if (vWords.Length > 1 && !float.TryParse(vWords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fAmount))
			return false;

		happening(fAmount);
		return true;
	}

	// A new object of the stage for the happening (an enemy worth 100 points, a star, a human, a power-up).
	private static T Spawn<T>() where T : Component
	{
		T part = new GameObject(typeof(T).Name).AddComponent<T>();
		if (part is Enemy)
			(part as Enemy).points = 100;
		return part;
	}

	// The beam of the firing laser (a new one when none fires).
	private static BulletLaser Beam()
	{
		BulletLaser beam = Laser().GetComponent<BulletLaser>();
		return beam != null ? beam : Laser().gameObject.AddComponent<BulletLaser>();
	}

	private static Weapon_Laser Laser()
	{
		Weapon_Laser laser = Player.singleton.GetComponent<Weapon_Laser>();
		return laser != null ? laser : Player.singleton.gameObject.AddComponent<Weapon_Laser>();
	}
}
