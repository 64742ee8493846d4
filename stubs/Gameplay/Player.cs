// Stand-in for the stage gameplay: the player's ship (health, weapons, flying state) as plain state, no flight.
using System;
using UnityEngine;

/// <summary>
/// The first Player to wake is the singleton; a second one becomes secondPlayer (cooperative mode).
/// </summary>
public class Player : TSingleton<Player>
{
	public enum EState
	{
		FLYING_INTO,
		FLYING,
		DEMO_FLIGHT
	}

	public static Player secondPlayer;

	public static event Action EventEndAnimFlyIntoStage;
	public static event Action<eWeaponType> EventFireRateChanged;
	public static event Action<float, Player> EventHealthChanged;
	public static event Action<Player> EventPlayerDestroyed;
	public static event Action EventPlayerGamePadDisconnected;
	public static event Action<Player> EventShipTookDamage;
	/// <summary>(weapons activated, hit by EMP)</summary>
	public static event Action<bool, bool> EventWeaponsActivated;

	public event Action<EState> EventFlyingStateChanged;

	public int ControllerIdx = GamePad.FirstGamePadId;
	public Transform ShipModel;

	private const float MAX_HEALTH = 100f;

	private float m_fHealth = MAX_HEALTH;
	private EState m_eFlyingState = EState.FLYING_INTO;
	private bool m_bWeaponsEnabled;
	private bool m_bWeaponsActivated;
	private bool m_bHitByEMP;
	private bool m_bDestroyed;
	private int m_nSingleShotFireRate;

	protected override void Awake()
	{
		if (IsSingletonCreated && singleton != this)
		{
			secondPlayer = this;
			return;
		}

		base.Awake();
	}

	protected override void OnDestroy()
	{
		if (secondPlayer == this)
			secondPlayer = null;

		base.OnDestroy();
	}

	void Start()
	{
		// The extra fire rates bought with cards are the starting fire rate.
		if (TSingleton<CardsManager>.IsSingletonCreated)
			m_nSingleShotFireRate = TSingleton<CardsManager>.singleton.NumExtraFirerates;
	}

	public Vector3 Position
	{
		get { return transform.position; }
	}

	public EState FlyingState
	{
		get { return m_eFlyingState; }
		set
		{
			if (m_eFlyingState == value)
				return;

			m_eFlyingState = value;

			if (EventFlyingStateChanged != null)
				EventFlyingStateChanged(m_eFlyingState);
		}
	}

	public bool WeaponsEnabled
	{
		get { return m_bWeaponsEnabled; }
	}

	public bool IsDestroyed
	{
		get { return m_bDestroyed; }
	}

	public bool IsHitByEMP
	{
		get { return m_bHitByEMP; }
	}

	public float Shield01()
	{
		return m_fHealth / MAX_HEALTH;
	}

	public void EnablePrimaryWeapons(bool bEnable)
	{
		m_bWeaponsEnabled = bEnable;
	}

	public void StopDemo(EState eState)
	{
		FlyingState = eState;
	}

	public int GetSingleShotFireRate()
	{
		return m_nSingleShotFireRate;
	}

	public bool EquippedLaser()
	{
		return SaveGame.UpgradeLevelLaser >= 0;
	}

	/// <summary>Slow motion (and the pause) is open to a live ship that has flown in, while the stage runs.</summary>
	public bool CanShowSlowMotion()
	{
		return !m_bDestroyed && m_eFlyingState == EState.FLYING &&
			(!TSingleton<Stage>.IsSingletonCreated || TSingleton<Stage>.singleton.isGameActive());
	}

	/// <summary>Happening "end of the fly-into-stage animation": the ship flies and its weapons come on.</summary>
	public void EndFlyIntoStage()
	{
		FlyingState = EState.FLYING;

		if (EventEndAnimFlyIntoStage != null)
			EventEndAnimFlyIntoStage();

		ActivateWeapons(true, false);
	}

	/// <summary>Happening "weapons activated/deactivated"; bEmp marks a deactivation by an EMP hit.</summary>
	public void ActivateWeapons(bool bActivated, bool bEmp)
	{
		m_bWeaponsActivated = bActivated;
		m_bHitByEMP = !bActivated && bEmp;

		if (!m_bWeaponsActivated)
			m_bWeaponsEnabled = false;

		if (EventWeaponsActivated != null)
			EventWeaponsActivated(m_bWeaponsActivated, m_bHitByEMP);
	}

	/// <summary>Happening "fire-rate change": one more fire-rate level for the weapon.</summary>
	public void IncreaseFireRate(eWeaponType eWeapon)
	{
		if (eWeapon == eWeaponType.SingleShot)
			++m_nSingleShotFireRate;

		if (EventFireRateChanged != null)
			EventFireRateChanged(eWeapon);
	}

	/// <summary>Happening "player hit": takes fDamage of 100 health; at 0 the ship is destroyed.</summary>
	public void TakeDamage(float fDamage)
	{
		if (m_bDestroyed || fDamage <= 0f)
			return;

		m_fHealth = Mathf.Max(0f, m_fHealth - fDamage);

		if (EventShipTookDamage != null)
			EventShipTookDamage(this);

		if (EventHealthChanged != null)
			EventHealthChanged(Shield01(), this);

		if (m_fHealth <= 0f)
			DestroyShip();
	}

	/// <summary>Happening "player destroyed"; when no player ship is left, the stage's game is over.</summary>
	public void DestroyShip()
	{
		if (m_bDestroyed)
			return;

		m_bDestroyed = true;
		m_fHealth = 0f;
		m_bWeaponsEnabled = false;

		if (EventPlayerDestroyed != null)
			EventPlayerDestroyed(this);

		bool bFirstGone = singleton == null || singleton.IsDestroyed;
		bool bSecondGone = secondPlayer == null || secondPlayer.IsDestroyed;

		if (bFirstGone && bSecondGone && TSingleton<Stage>.IsSingletonCreated)
			TSingleton<Stage>.singleton.GameOver();
	}

	/// <summary>Happening "player's gamepad disconnected".</summary>
	public void DisconnectGamePad()
	{
		if (EventPlayerGamePadDisconnected != null)
			EventPlayerGamePadDisconnected();
	}
}
