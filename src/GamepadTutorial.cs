/*
 * Shows a timed gamepad hint that fades in and out, driven by a small state machine. StartSequence
 * moves Idle to FadeDelay and starts a delayed coroutine. The fade-in callback moves the state to
 * Show and arms a hide timer. StopTutorial sends FadeIn or Show into a fade-out, and sends Idle or
 * FadeDelay straight to the fade-out end. Stage and GameInput events start or stop the hint, and a
 * matching button on the default pad dismisses it. On an intro stage the object returns to Idle
 * and can run again; otherwise it destroys itself once hidden.
 */
using UnityEngine;
using System.Collections;

// Skrypt odpowiedzialny za wyświetlanie tutoriala obsługy Gamepada
public class GamepadTutorial : MonoBehaviour 
{	
	public Camera					_GuiCamera = null;							// Kamera GUI	
	public Vector3					_ScreenPosition = Vector3.zero;	// Pozycja na ekranie bez jednostek
	public float					_TutorialDelay = 5;							// Opóźnienie w pokazaniu tutoriala
	public float					_Timeout;									// Czas po którym znika tutorial wyświetlany na start

	public FadeAnimation			_FadeAnimationGamepad = null;				// FadeAnimation Gamepad
	
	private FadeAnimation			m_FadeAnimation = null;
	
	private float					m_fDelayHideTimer = -1.0f;
	
	private bool					m_bIntroStage = false;
	
	private EGamepadTutorialState 	m_eTutorialState = EGamepadTutorialState.Idle;
	
	/// <summary>
	/// Set when a start is asked for while the hint is busy; EvFadeOutFinished replays it on an
	/// intro stage, and StopTutorial clears it.
	/// </summary>
	private bool					m_bTutorialRequested = false;

	public enum EGamepadTutorialState
	{
		Idle = 0,
		FadeDelay,            
		FadeIn,
		Show,
		FadeOut,
	}

	private EGamepadTutorialState TutorialState
	{
		get { return m_eTutorialState; }
		set { m_eTutorialState = value; }
	}

	void Awake()
	{  
		// The x and y of _ScreenPosition are fractions of the screen size, and z is the depth
		// passed to ScreenToWorldPoint; for example, 0.5 and 0.5 give the screen centre.
		transform.position = _GuiCamera.ScreenToWorldPoint( new Vector3(Screen.width * _ScreenPosition.x, Screen.height * _ScreenPosition.y, _ScreenPosition.z) );
		GameInput.UpdateDefaultGamePad();

		Stage.EventStartGame += EvStartGame;
	}

	void Start() 
	{
		m_bIntroStage = Stage._IntroStage;
		
		// Only an intro stage listens for game end and pad changes and starts right away; other
		// stages wait for EvStartGame.
		if( m_bIntroStage)
		{
			Stage.EventGameOver 		+= EvGameOver;
			Stage.EventGameCompleted 	+= EvGameCompleted;
			GameInput.EventDefaultGamePadChanged += EvDefaultGamePadChanged;
			
			StartSequence();
		}
	}
	
	void OnDestroy()
	{
		UnregisterEvents();
	
		Stage.EventGameOver 		-= EvGameOver;
		Stage.EventGameCompleted 	-= EvGameCompleted;	
		GameInput.EventDefaultGamePadChanged -= EvDefaultGamePadChanged;
	
	}
	
	void Update()
	{
		// Hide Timer
		if( m_fDelayHideTimer > 0.0f && TutorialState == EGamepadTutorialState.Show )
		{
			m_fDelayHideTimer-= Time.deltaTime;
			
			if( m_fDelayHideTimer <= 0.0f )
			{
				StopTutorial();
			}
		}
	}
	
	IEnumerator Hide()
	{
		TutorialState = EGamepadTutorialState.FadeOut;	
		
		yield return new WaitForSeconds(1f);
		
		if( m_FadeAnimation != null)
		{
			m_FadeAnimation.EventFadeOutFinished += EvFadeOutFinished;
			m_FadeAnimation.FadeOut();
		}
	}
	
	IEnumerator StartTutorial()
	{
		yield return new WaitForSeconds( _TutorialDelay );

		// If the state moved on during the wait, nothing is shown.
		if( TutorialState == EGamepadTutorialState.FadeDelay )
		{
			TutorialState = EGamepadTutorialState.FadeIn;
			
			_FadeAnimationGamepad.gameObject.SetActive(false);

			DisableFadeAnim();

			// A remote default pad gets no hint: m_FadeAnimation stays null, so the else branch
			// returns the state to Idle and ends the sequence at once.
			if( !GameInput.IsRemote( GameInput.DefaultGamePadID ) )
			{
				m_FadeAnimation = _FadeAnimationGamepad;
				_FadeAnimationGamepad.gameObject.SetActive( true );
			}
		
			if( m_FadeAnimation != null)
			{
 				m_FadeAnimation.EventFadeInFinished += EvFadeInFinished;   
		  		m_FadeAnimation.FadeIn();	
			}
			else
			{
				TutorialState = EGamepadTutorialState.Idle;
				StopTutorial();
			}  
		}    	
	}
	
	private void StopTutorial()
	{
		m_fDelayHideTimer = -1.0f;
		m_bTutorialRequested = false;
		
		// A hint already in FadeOut falls through both branches, so a second stop is ignored.
		if( TutorialState == EGamepadTutorialState.FadeIn || TutorialState == EGamepadTutorialState.Show)
		{
			UnregisterEvents();
			// A hint still fading in must not return to Show when its fade-in ends.
			m_FadeAnimation.EventFadeInFinished -= EvFadeInFinished;
   			StartCoroutine( Hide() );
		}
		else if( TutorialState == EGamepadTutorialState.Idle || TutorialState == EGamepadTutorialState.FadeDelay)
		{
			// Cancels a pending StartTutorial delay, so a later start waits its own delay.
			StopAllCoroutines();
			EvFadeOutFinished();
		}
	}
	
	private void RegisterEvents()
	{
		// Unregistering first keeps the button handler from being added twice; this also removes
		// EvStartGame.
		UnregisterEvents();
		GameInput.EventGamePadButtonPressed += EvGamePadButtonPressed;
	}
	
	private void UnregisterEvents()
	{
		Stage.EventStartGame 	-= EvStartGame;
		GameInput.EventGamePadButtonPressed -= EvGamePadButtonPressed;
	}
	
	private void StartSequence()
	{
		if( TutorialState == EGamepadTutorialState.Idle )
		{
			TutorialState = EGamepadTutorialState.FadeDelay;
			
			RegisterEvents();
			
			// Corutine which show tutorial
			StartCoroutine( StartTutorial() );
		}
		else
		{
			// Queued until the current run ends, because only Idle may start a new sequence.
			m_bTutorialRequested = true;
		}
	}
	
	private void EvGamePadButtonPressed( GamePad.EGamePadButton eButton, int nGamePadId )
	{
		if( GameInput.DefaultGamePadID == nGamePadId )
		{
			if( GameInput.IsRemote( nGamePadId ))
			{
				// D-Pad 
				if( eButton == GamePad.EGamePadButton.DPadUp
					|| eButton == GamePad.EGamePadButton.DPadDown
					|| eButton == GamePad.EGamePadButton.DPadRight
					|| eButton == GamePad.EGamePadButton.DPadLeft )
				{
					StopTutorial();
				}
			}
			else
			{
				// Button A or Axis Right (test)
				if( eButton == GamePad.EGamePadButton.ButtonA || eButton == GamePad.EGamePadButton.ButtonR2 )
				{
					StopTutorial();
				}
			}
		}
	}
	
	private void EvDefaultGamePadChanged( int nId )
	{
		if( GameInput.IsRemote( nId ) )
		{
			StopTutorial();
		}
		else
		{
			// Wykrycie przycisków na gamepadzie w celu natychmiastowego wyłączenia tutoriala
			if( !GameInput.GetGamePadKey( GamePad.EGamePadButton.ButtonA, nId ) && !GameInput.GetGamePadKey( GamePad.EGamePadButton.ButtonR2, nId ) ) 
			{
				StartSequence();	
			}		
		}
	}
	
	private void EvStartGame()
	{
		if( !m_bIntroStage)
		{
			StartSequence();
		}	
	}
	
    private void EvGameOver()
    {
		// Clearing the intro flag makes the coming fade-out end destroy the object instead of
		// returning to Idle.
		m_bIntroStage = false;
		StopTutorial();
    }
    
    private void EvGameCompleted()
    {
		m_bIntroStage = false;
		StopTutorial();
    }
    
    private void EvFadeInFinished()
    {
		m_FadeAnimation.EventFadeInFinished -= EvFadeInFinished;
		
		TutorialState = EGamepadTutorialState.Show;
		
		// The hint stays shown for _Timeout minus _TutorialDelay, so _Timeout counts from the
		// start of the delay; for example, 10 and 5 give 5 seconds.
		m_fDelayHideTimer = _Timeout - _TutorialDelay;
    }
    
    private void EvFadeOutFinished()
    {
		if( m_bIntroStage)
		{
			DisableFadeAnim();
			
			TutorialState = EGamepadTutorialState.Idle;
			
			if( m_bTutorialRequested )
			{
				StartSequence();
			}
		}
		else
		{
			// Outside an intro stage the hint runs only once.
			GameObject.Destroy( gameObject );
		}	
    }	

	private void DisableFadeAnim()
	{
		if( m_FadeAnimation != null)
		{
    		m_FadeAnimation.EventFadeInFinished -= EvFadeInFinished;
    		m_FadeAnimation.EventFadeOutFinished -= EvFadeOutFinished;
    		m_FadeAnimation = null;
		}
	}

	/// <summary>
	/// Calls to Log are compiled away unless ENABLE_LOGS is defined.
	/// </summary>
	[System.Diagnostics.Conditional("ENABLE_LOGS")]
	static public void Log( string strLog)	
	{
	}
	
}
