/*
 * Drives the leaderboards screen, whose layout depends on whether the player is logged in to the
 * game-center service. Logged in shows the button row and the logout button; logged out shows the
 * login button and the socials panel. Every show runs Init, which resets all leaderboards and
 * buttons and sets that layout. Login and logout callbacks from IDGameCenterWrapper redo the
 * layout one frame later, and only while the dialog is visible. ESC fades the screen and hands
 * over to the main menu once the fade has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class DialogLeaderboards : TDialog {
	public GameObject _BtnLogIn;
	public GameObject _BtnLogOut;
	public DialogInOut _DialogSocials;
	
	public LeaderboardControler _LeaderboardGlobal;
	public LeaderboardControler _LeaderboardGlobalTournament;
	public LeaderboardControler _LeaderboardLocalTournament;
	public LeaderboardControler _LeaderboardFriendsTournament;
	
	public TButtonsMover _ButtonsMover;
	
	/// <summary>
	/// Filled in Awake and keyed by component name; Start reads entries by these keys, so renaming
	/// a key here means renaming it there too.
	/// </summary>
	private Dictionary<string, BtnSelectOption> m_vAllButtons = new Dictionary<string, BtnSelectOption>();
	
	public override bool Visible {
		get {
			return base.Visible;
		}
		set {
			// Every show, not only the first, rebuilds the state through InitAndShow; hiding does
			// nothing extra.
			base.Visible = value;
			if (value) {
				InitAndShow();
			}
		}
	}
	
	public override void Awake() {
		base.Awake();
		
		m_vAllButtons.Add("Btn_Global", GetDialogComponent("Btn_Global") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Tournament_Global", GetDialogComponent("Btn_Tournament_Global") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Tournament_Local", GetDialogComponent("Btn_Tournament_Local") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Tournament_Friends", GetDialogComponent("Btn_Tournament_Friends") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Gpgs_Leaderboards", GetDialogComponent("Btn_Gpgs_Leaderboards") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Gpgs_Achievements", GetDialogComponent("Btn_Gpgs_Achievements") as BtnSelectOption);
		m_vAllButtons.Add("Btn_LogOut", GetDialogComponent("Btn_LogOut") as BtnSelectOption);
		
		IDGameCenterWrapper.EventLogInSuccess += EvLogInSuccess;
		IDGameCenterWrapper.EventLogOutCompleted += EvLogOutCompleted;
	}
	
	public override void OnDestroy() {
		IDGameCenterWrapper.EventLogInSuccess -= EvLogInSuccess;
		IDGameCenterWrapper.EventLogOutCompleted -= EvLogOutCompleted;
		
		base.OnDestroy();
	}
	
	protected override void Start() {
		base.Start();
		
		// The mover gets the buttons in this fixed sequence. The closing Visible = false goes
		// through the override with false, so InitAndShow does not run at startup.
		_ButtonsMover.Init(TSingleton<GUICamera>.singleton);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Gpgs_Leaderboards"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Gpgs_Achievements"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Global"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Tournament_Global"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Tournament_Local"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Tournament_Friends"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_LogOut"].transform);
		
		Visible = false;
	}
	
	private void InitAndShow() {
		Init();
		
		// When already logged in, the success handler is called directly instead of waiting for
		// the event, and app friends are requested under the "GlobalHS" key.
		if (TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn) {
			EvLogInSuccess();
			TSingleton<FriendsManager>.singleton.RetrieveAllAppFriends("GlobalHS");
		} else {
			// Awake already subscribed this handler, so removing it before adding keeps a single
			// subscription.
			IDGameCenterWrapper.EventLogInSuccess -= EvLogInSuccess;
			IDGameCenterWrapper.EventLogInSuccess += EvLogInSuccess;
		}
	}
	
	private void Init() {
		// All four read IsLoggedIn, so the login button and socials panel are shown exactly when
		// the button row and logout button are hidden.
		_BtnLogIn.SetActive(!TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		_BtnLogOut.SetActive(TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		_ButtonsMover.SetVisible(TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		_DialogSocials.SetVisible(!TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		
		_LeaderboardGlobal.Init();
		_LeaderboardGlobalTournament.Init();
		_LeaderboardLocalTournament.Init();
		_LeaderboardFriendsTournament.Init();
		
		foreach (KeyValuePair<string, BtnSelectOption> coKeyValue in m_vAllButtons) {
			coKeyValue.Value.Init();
		}
		
		// Gamepad focus goes to the button row only when logged in; otherwise it is null, and
		// ButtonA in EvGamePadButtonPressed starts the login instead.
		SetGamePadSetFocus(TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn ? _ButtonsMover : null);
		_ButtonsMover.SetFoucus("Btn_Global");
	}
	
	public override void EvKeyESCPressed() {
		base.EvKeyESCPressed();
		
		// The -=/+= pair keeps one subscription if ESC is pressed again before the fade finishes.
		FadeScreen.EventEndShowing -= EvFadeToMainMenuCompleted;
		FadeScreen.EventEndShowing += EvFadeToMainMenuCompleted;
		
		TSingleton<FadeScreen>.singleton.Visible = true;
	}
	
	private void EvFadeToMainMenuCompleted() {
		// Unsubscribes first so the handler runs once per ESC. The dialog swap happens while the
		// fade covers the screen, and the fade is turned off last.
		FadeScreen.EventEndShowing -= EvFadeToMainMenuCompleted;
		
		Visible = false;
		
		TSingleton<DialogManager>.singleton.ShowDialog("DialogMainMenu");
		
		TSingleton<FadeScreen>.singleton.Visible = false;
	}
	
	public override void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId) {
		base.EvGamePadButtonPressed(eButton, nGamePadId);
		
		if (eButton == GamePad.EGamePadButton.ButtonA && !TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn) {
			TSingleton<IDGameCenterWrapper>.singleton.LogIn();
		}
	}
	
	public static event Action EventLogInSuccess;
	
	private void EvLogInSuccess() {
		if (Visible) {
			StartCoroutine(DelayedEvLogInSuccess());
		}
		
		IDGameCenterWrapper.EventLogOutCompleted -= EvLogOutCompleted;
		IDGameCenterWrapper.EventLogOutCompleted += EvLogOutCompleted;
	}
	
	private IEnumerator DelayedEvLogInSuccess() {
		// After a one-frame wait, this repeats Init's login-dependent layout without resetting the
		// leaderboards. The static EventLogInSuccess is raised last, so listeners see the updated
		// dialog.
		yield return null;
		
		PlayerPrefsWrapper.SetInt("DialogSFRNotLogged", 0);
		_ButtonsMover.SetFoucus("Btn_Global");
		
		_BtnLogIn.SetActive(!TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		_BtnLogOut.SetActive(TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		_ButtonsMover.Visible = TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn;
		
		_DialogSocials.Visible = !TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn;
		SetGamePadSetFocus(TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn ? _ButtonsMover : null);
		
		if (EventLogInSuccess != null) {
			EventLogInSuccess();
		}
	}
	
	private void EvLogOutCompleted() {
		if (Visible) {
			StartCoroutine(DelayedEvLogOutCompleted());
		}
	}
	
	private IEnumerator DelayedEvLogOutCompleted() {
		// Same one-frame delay and layout refresh as after login. If IsLoggedIn is now false, the
		// login button and socials panel are left visible.
		yield return null;
		
		_BtnLogIn.SetActive(!TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		_BtnLogOut.SetActive(TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn);
		_ButtonsMover.Visible = TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn;
		
		_DialogSocials.Visible = !TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn;
		SetGamePadSetFocus(TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn ? _ButtonsMover : null);
	}
}
