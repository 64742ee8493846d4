/*
 * Polls Unity's Input every frame and turns touches, the mouse, keys and joysticks into static
 * events, forwarding most of them to the DialogManager singleton when one exists. Update first
 * reports screen rotation; while IsActive is false it only reports skip presses from the mouse and
 * each pad's A key. Otherwise it re-detects gamepads, handles Escape, walks the real touches,
 * emulates one extra touch from the mouse under a fixed pseudo id when no finger is down, and
 * updates the pads. GamePad objects live in a static list with 1-based ids, and their events reach
 * the private handlers, which track the last used pad and the default pad. Touch press times are
 * stored per finger id so that a release can be classified as a click.
 */
#define ENABLE_LOGS
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Pad list, counters, locks and the calibration are static and outlive any one instance, while the
/// press-time dictionary and cached orientation belong to the instance.
/// </summary>
public class GameInput : TSingleton<GameInput>
{
    //-----------------------------------
    // Constants
    //-----------------------------------

    public const float TIME_CLICK = 0.19f;
    /// <summary>
    /// AddGamePad uses this cap twice: the 1-based pad id must be at most 8 and the 0-based device
    /// index below 8, so a ninth joystick slot (device index 8) never gets a GamePad.
    /// </summary>
    private const int CONTROLLERS_LIMIT = 8; //controllers limit in unity 4/5

    //-----------------------------------
    // Events
    //-----------------------------------	

    public static event Action<int> EventTouchDown;	
    public static event Action<int> EventTouchUp;	
    /// <summary>
    /// Raised on release, only when the press lasted TIME_CLICK seconds or less, and always before
    /// EventTouchUp for the same release.
    /// </summary>
    public static event Action<int> EventTouchClicked;
    public static event Action<int> EventTouchPressed;
    public static event Action<int> EventTouchDownEx;
    /// <summary>
    /// Raised by the Escape key and also by the B and Start pad buttons, so listeners cannot tell
    /// the two sources apart.
    /// </summary>
    public static event Action EventBtnBackPressed;
    /// <summary>
    /// Raised only by the Start pad button, which also raises EventBtnBackPressed in the same call.
    /// </summary>
    public static event Action EventBtnPausePressed;
    public static event Action<float> EventMouseScrolled;
    /// <summary>
    /// Raised for every pad, with its 1-based id as the last argument; the two events below repeat
    /// it only for pads 1 and 2.
    /// </summary>
    public static event Action<float, float, bool, int> EventGamePadAxisUpdated;
    public static event Action<float, float, bool> EventGamePad1AxisUpdated;
    public static event Action<float, float, bool> EventGamePad2AxisUpdated;
    public static event Action<GamePad.EGamePadButton, float, int> EventGamePadAnalogButtonUpdated; // EGamePadButton, float value, nGamePadIdx
    /// <summary>
    /// The argument is the number of active pads after the change, not the id of the pad that
    /// connected; the disconnect event below works the same way.
    /// </summary>
    public static event Action<int> EventGamePadConnected;
    public static event Action<int> EventGamePadDisconnected;
    public static event Action EventGamePadActivated;
    public static event Action EventGamePadDeactivated;
    public static event Action<GamePad.EGamePadButton, int> EventGamePadButtonPressed; // EGamePadButton, nGamePadIdx
    public static event Action<GamePad.EGamePadButton, int> EventGamePadButtonReleased; // EGamePadButton, nGamePadIdx
    /// <summary>
    /// Raised only while IsActive is false: true when it comes from the left mouse button, false
    /// when it comes from a key or a pad button.
    /// </summary>
    public static event Action<bool> EventSkipPressed; // bool bMouse - Skip pressed
    public static event Action EventSkipReleased;  // Skip released    
    /// <summary>
    /// Raised from the DefaultGamePadType setter only when the type value changes, carrying the
    /// default pad id at that moment.
    /// </summary>
    public static event Action<int> EventDefaultGamePadChanged;

    /// <summary>
    /// Raised from Update on the first frame Screen.orientation differs from the cached value.
    /// </summary>
    public static event Action<ScreenOrientation> EventScreenRotated;

    // Status
    public static bool IsActive
    {
        // While false, Update only reports skip input, and the Get* key, button, touch and pad
        // helpers all return false.
        get { return m_bIsActive; }
        set { m_bIsActive = value; }
    }

    //-----------------------------------
    // Private Static Members
    //-----------------------------------

    // GamePads
    private static List<GamePad> m_vGamePads = new List<GamePad>();
    /// <summary>
    /// Stays -1 until AddGamePad adds pad id 1, which sets it to 1; afterwards UpdateDefaultGamePad
    /// copies the active pad id here.
    /// </summary>
    private static int m_nDefaultGamePadId = -1;
    /// <summary>
    /// Id of the pad that last pressed any button other than ButtonESC; UpdateDefaultGamePad
    /// promotes it to default.
    /// </summary>
    private static int m_nActiveGamePadId = 1;
    /// <summary>
    /// Starts locked, so UpdateDefaultGamePad returns at once until LockDefaultGamePad(false) is
    /// called.
    /// </summary>
    private static bool m_bDefaultGamePadLocked = true;

    // Input Locks
    private static bool m_bLockDialogManagerInput = false;

    // Mouse
    private static bool m_bCursorVisible = false;
    /// <summary>
    /// Pseudo touch used for the mouse: the ByIndex and ByID helpers compare against it before
    /// touching Input.touches, so this value works as both an index and an id that a real touch
    /// must not reach.
    /// </summary>
    private static int m_nPenTouchID = 100;

    // Status
    private static bool m_bIsActive = true;
    private static bool m_bGamePadActive = false;
    /// <summary>
    /// Counts only pads whose Active flag is set; IsGamePadConnected and GamePadsNum read it.
    /// </summary>
    private static int m_nActiveGamePadsNum = 0;
    /// <summary>
    /// Length of the joystick name array at the last rebuild, including empty slots.
    /// </summary>
    private static int m_nTotalGamePadsNum = 0;

    /// <summary>
    /// Number of pads flagged IRRemote after the last rebuild; the next detection pass starts its
    /// tally from it.
    /// </summary>
    private static int m_nIRRemotes = 0;

    /// <summary>
    /// Set on the first connect, so the connect toast is shown only for later connections.
    /// </summary>
    private static bool m_bGamePadInitialized = false;

    /// <summary>
    /// Rotation applied to raw acceleration by calibratedAcceleration; identity means uncalibrated.
    /// </summary>
    public static Quaternion m_vCalibrationQuaternion = Quaternion.identity;

    // Touches
    private Dictionary<int, float> m_vTimeButtonPressed = new Dictionary<int, float>();

    //-----------------------------------
    // Public Static Properties
    //-----------------------------------

    public static Vector3 acceleration
    {
        // Raw device acceleration with no calibration applied.
        get { return Input.acceleration; }
    }

    public static Vector3 calibratedAcceleration
    {
        // Rotates the raw reading by the stored calibration, so right after CalibrateAccelerometr
        // the current pose reads along (0, 0, -1).
        get { return GetFixAcceleration(Input.acceleration, m_vCalibrationQuaternion); }
    }

    private string[] JoystickNames
    {
    	// Read fresh on each access; only DetectGamePad_Default uses it.
    	get { return Input.GetJoystickNames(); }
    }

    public static bool IsGamePadConnected
    {
        // Based on the active count, so list entries with an empty joystick name do not count as
        // connected.
        get { return GamePadsNum > 0; }
    }

    private static GamePad.GamePadControllerType m_DefaultGamePadType = GamePad.GamePadControllerType.Unknown;

    public static GamePad.GamePadControllerType DefaultGamePadType
    {
        get { return m_DefaultGamePadType; }
        private set
        {
            // Assigning the same type again is a no-op and raises no event.
            if (m_DefaultGamePadType != value)
            {
                m_DefaultGamePadType = value;
                if (EventDefaultGamePadChanged != null)
                    EventDefaultGamePadChanged(m_nDefaultGamePadId);
            }
        }
    }

    public static bool GamePadActive
    {
        get { return m_bGamePadActive; }
    }

    public static int GamePadsNum
    {
        // Active pads only, not the length of the pad list.
        get { return m_nActiveGamePadsNum; }
    }

    public static int DefaultGamePadID
    {
        get { return m_nDefaultGamePadId; }
    }

    public static bool LockDialogManagerInput
    {
        get { return m_bLockDialogManagerInput; }
        set { m_bLockDialogManagerInput = value; }
    }

    //-----------------------------------	
    // Monobehavior Methods
    //-----------------------------------

    protected override void Awake()
    {
        // Only the first instance turns on multitouch; base.Awake handles the singleton
        // bookkeeping.
        if (IsSingletonCreated == false)
        {
            Input.multiTouchEnabled = true;	
        }
        base.Awake();
    }

    void Start()
    {
        // Caching the orientation here keeps the first Update from reporting a rotation that never
        // happened.
        m_eCurrentScreenOrientation = Screen.orientation;

        // Subscribes to pads already in the static list before detection; pads created afterwards
        // by AddGamePad subscribe themselves.
        RegisterPadEvents();
        DetectGamePad();
    }

    protected override void OnDestroy()
    {		
        // Unregister pad events
        UnregisterPadEvents();
        base.OnDestroy();
    }

    private ScreenOrientation m_eCurrentScreenOrientation;
    void Update()
    {
        // Checked before the IsActive test, so rotation is reported even while input is inactive.
        if (m_eCurrentScreenOrientation != Screen.orientation)
        {
            m_eCurrentScreenOrientation = Screen.orientation;
            if (EventScreenRotated != null)
                EventScreenRotated(m_eCurrentScreenOrientation);
        }
            
        // Inactive mode: only skip presses are reported and everything below is skipped.
        if (!m_bIsActive)
        {
            // Check for skip by mouse
            if (GameSettings.MouseEnabled)
            {
                // Mouse skip needs both the setting and the cursor-visible flag; the release
                // branch runs only when no press was seen in the same frame.
                if (m_bCursorVisible)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (EventSkipPressed != null)
                            EventSkipPressed(true);
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        if (EventSkipReleased != null)
                            EventSkipReleased();
                    }
                }
            }

            // Each pad's A key acts as skip, and the pad is still updated here with false instead
            // of the true passed in the active path.
            foreach (GamePad pad in m_vGamePads)
            {
                KeyCode keyCodeA = pad.GetButtonKeyCode(GamePad.EGamePadButton.ButtonA);
                CheckSkipPressed(keyCodeA);

                // Update pad
                pad.UpdateGamePad(false);
            }

            // Returning here skips gamepad detection, Escape handling, touches and active pad
            // updates.
            return;
        }    

        // Runs every active frame, so connects and disconnects are noticed within a frame.
        DetectGamePad();

        // Check ESC button
            if (GetKeyDown(KeyCode.Escape))
            {   
                // First - check dialog stack
                if (CoDialogManager(GamePad.FirstGamePadId))
                {
                        // CoDialogManager is tested through its bool conversion and then called
                        // again, so it can return null whenever input is locked for pad
                        // FirstGamePadId.
                        CoDialogManager(GamePad.FirstGamePadId).EvKeyBackPressed();
                }
                

                // Second - dispatch event
                if (EventBtnBackPressed != null)
                    EventBtnBackPressed();
            }

        // The loop variable is a touch index, and UpdatedTouch maps it to a finger id for events
        // and press times.
        for (int nTouchIdx = 0; nTouchIdx < Input.touchCount; ++nTouchIdx)
            UpdatedTouch(nTouchIdx);

        // Update Mouse PenTouch emulator
        if (Input.touchCount == 0)
            UpdatedTouch(m_nPenTouchID);
        
        // Update Gamepads
        if (IsGamePadConnected)
            for (int nGamepadIdx = 0; nGamepadIdx < m_vGamePads.Count; ++nGamepadIdx)
            {
                // Checked for each pad because listeners of an earlier pad's events may set
                // IsActive to false, which then stops the later pads' updates in this frame.
                if (m_bIsActive)
                {
                    GamePad cGamePad = m_vGamePads[nGamepadIdx];
                    cGamePad.UpdateGamePad(true);
                }
            }
    }

    //-----------------------------------
    // Private Methods
    //-----------------------------------

    private DialogManager CoDialogManager(int nGamePadID)
    {
        // Returns null when no DialogManager singleton exists, and also when
        // LockDialogManagerInput is set and the caller's pad is not the default one.
        DialogManager cManager = null;

        // Check for singleton - for case if application or level is closing
        if (DialogManager.IsSingletonCreated)
        {
            // Check for input lock
            if (!LockDialogManagerInput || nGamePadID == DefaultGamePadID)
                cManager = DialogManager.singleton;
        }

        return cManager;
    }

    /// <summary>
    /// KeyCode.None is ignored; if a key goes both down and up in one frame, only the press is
    /// reported.
    /// </summary>
    private void CheckSkipPressed(KeyCode key)
    {
        if (key != KeyCode.None)
        {
            if (Input.GetKeyDown(key))
            {
                if (EventSkipPressed != null)
                    EventSkipPressed(false);
            }
            else if (Input.GetKeyUp(key))
            {
                if (EventSkipReleased != null)
                    EventSkipReleased();
            }
        }
    }

    /// <summary>
    /// Same press/release logic as the KeyCode overload, using a named input axis; null or empty
    /// names are ignored.
    /// </summary>
    private void CheckSkipPressed(string strButton)
    {
        if (!string.IsNullOrEmpty(strButton))
        {
            if (Input.GetButtonDown(strButton))
            {
                if (EventSkipPressed != null)
                    EventSkipPressed(false);
            }
            else if (Input.GetButtonUp(strButton))
            {
                if (EventSkipReleased != null)
                    EventSkipReleased();
            }
        }
    }

    private void OnTouchUp(int nTouchID, Vector3 vTouchPosition)
    {
        // The press time comes from the dictionary: with a press at 10.00 and a release at 10.15
        // the duration is 0.15, which is a click; an id that was never pressed yields 0, so the
        // duration is the whole Time.time.
        float fTouchPressedTime = Time.time - GetTouchPressedTime(nTouchID);

        // A reset entry holds -1, so a second release without a new press gives Time.time + 1 and
        // is never a click.
        bool bIsClick = fTouchPressedTime <= TIME_CLICK;

        // Order of delivery: the dialog manager first, then the click event, then the up event,
        // then the press-time reset.
        if (CoDialogManager(GamePad.FirstGamePadId))
            CoDialogManager(GamePad.FirstGamePadId).EvMouseButtonUp(nTouchID, vTouchPosition, bIsClick);

        if (EventTouchClicked != null && bIsClick)
            EventTouchClicked(nTouchID);

        if (EventTouchUp != null)
            EventTouchUp(nTouchID);

        // Resets instead of removing, so finger ids that are reused keep their dictionary slot.
        ResetTouchPressedTime(nTouchID);
    }

    public static Vector3 GetPosition(int nID)
    {
        // Matches by finger id and falls back to the mouse position when no finger matches, which
        // also covers the pen id.
        for (int nTouchIdx = 0; nTouchIdx < Input.touchCount; ++nTouchIdx)
        {
            if (GetTouchID(nTouchIdx) == nID)
                return GetTouchPositionByIndex(nTouchIdx);
        }

        return Input.mousePosition;
    }

    private void DetectGamePad()
    {
        // Only the AndroidTV variant runs; it keeps existing GamePad objects, while the Default
        // variant rebuilds the list.
        DetectGamePad_AndroidTV();
    }

    /// <summary>
    /// Keeps GamePad objects for the life of the list, appends one for each new name slot, and
    /// re-derives each pad's Active flag from whether its slot name is empty.
    /// </summary>
    private void DetectGamePad_AndroidTV()
    {
        bool bControllerConnected = false;

        // Previous active count, compared at the end to decide between a connect and a disconnect
        // notification.
        int nActiveGamepads = m_nActiveGamePadsNum;

        string[] sJoyNames = Input.GetJoystickNames();
        if (sJoyNames != null)
        {
            // The change test tallies the remote count from the last pass plus the non-empty
            // names, and compares that with the stored active count.
            int nNumGamepads = m_nIRRemotes;

            string[] sMyJoyNames = sJoyNames;
            foreach (string sJoyName in sMyJoyNames)
            {
                if (!string.IsNullOrEmpty(sJoyName))
                    nNumGamepads += 1;
            }

            bControllerConnected = nNumGamepads > 0;

            // GamePads Changed
            if (m_nActiveGamePadsNum != nNumGamepads || m_nTotalGamePadsNum != sMyJoyNames.Length)
            {
                // From here on, the tally is recomputed purely from the pads that come out active.
                m_nTotalGamePadsNum = sMyJoyNames.Length;

                // Recreate Gamepads
                // Update active gamepads num
                nNumGamepads = 0;

                m_nIRRemotes = 0;

                // New ids continue from the list length, so a pad's id is always its list index
                // plus one; names ["", "Pad"] on an empty list give ids 1 and 2, with only id 2
                // active.
                int nGamePadIdx = m_vGamePads.Count + 1;

                for(int index = m_vGamePads.Count; index < sJoyNames.Length; index++)
                {
                    string sJoyName = sJoyNames[index];

                    // Pads are created even for empty names, and AddGamePad drops any beyond the
                    // controller limit.
                    AddGamePad(nGamePadIdx++, sJoyName, index);
                }

                for(int nIdx = 0; nIdx < m_vGamePads.Count; nIdx++)
                {
                    string sJoyName = sJoyNames[nIdx];
                    GamePad gamePad = m_vGamePads[nIdx];

                    gamePad.Active = !string.IsNullOrEmpty(sJoyName);
                    m_nIRRemotes += gamePad.IRRemote ? 1 : 0;

                    // Removing a handler that was never added is a no-op in C#, so detaching first
                    // leaves each active pad with exactly one subscription per handler and each
                    // inactive pad with none.
                    gamePad.EventButtonPressed -= EventButtonPressed;
                    gamePad.EventButtonReleased -= EventButtonReleased;
                    gamePad.EventAxisUpdated -= EventAxisUpdated;
                    gamePad.EventAnalogButtonUpdated -= EventAnalogButtonUpdated;

                    if (gamePad.Active)
                    {
                        nNumGamepads += 1;

                        gamePad.EventButtonPressed += EventButtonPressed;
                        gamePad.EventButtonReleased += EventButtonReleased;
                        gamePad.EventAxisUpdated += EventAxisUpdated;
                        gamePad.EventAnalogButtonUpdated += EventAnalogButtonUpdated;
                    }
                }

                m_nActiveGamePadsNum = nNumGamepads; // we want to check reamote separately!

                // Update default pad for first time
                if (m_vGamePads.Count > 0 && DefaultGamePadType == GamePad.GamePadControllerType.Unknown)
                    UpdateDefaultGamePad();
            }
        }

        // One connect or disconnect notification per change, whatever the size of the change.
        if (m_nActiveGamePadsNum > nActiveGamepads)
            GamePadConnected();
        else if (m_nActiveGamePadsNum < nActiveGamepads)
            GamePadDisconnected();
    }

    /// <summary>
    /// Rebuilds the whole list whenever the number of non-empty names changes, detaching the old
    /// pads first so that discarded objects hold no handlers.
    /// </summary>
    private void DetectGamePad_Default()
    {
        bool bControllerConnected = false;

        int nActiveGamepads = m_nActiveGamePadsNum;

        string[] sJoyNames = JoystickNames;
        if (sJoyNames != null)
        {
            int nNumGamepads = 0;

            foreach (string sJoyName in sJoyNames)
            {
                if (!string.IsNullOrEmpty(sJoyName))
                    nNumGamepads += 1;
            }

            bControllerConnected = nNumGamepads > 0;

            // GamePads Changed
            if (m_nActiveGamePadsNum != nNumGamepads)
            {
                // Update active gamepads num
                m_nActiveGamePadsNum = nNumGamepads;

                // Recreate Gamepads
                // Clear array
                foreach (GamePad gamePad in m_vGamePads)
                {
                    gamePad.EventButtonPressed -= EventButtonPressed;
                    gamePad.EventButtonReleased -= EventButtonReleased;
                    gamePad.EventAxisUpdated -= EventAxisUpdated;
                    gamePad.EventAnalogButtonUpdated -= EventAnalogButtonUpdated;
                }
                m_vGamePads.Clear();

                // Create Gamepads
                int nGamePadIdx = 1;
                for (int nDeviceIdx = 0; nDeviceIdx < sJoyNames.Length; ++nDeviceIdx)
                {
                    string sJoyName = sJoyNames[nDeviceIdx];
                    if (!string.IsNullOrEmpty(sJoyName))
                    {
                        // Names without "remote" (case-insensitive) go first, so real pads get the
                        // lowest ids; ["Remote X", "Pad"] gives Pad id 1 on device 1 and Remote id
                        // 2 on device 0.
                        if(!sJoyName.ToLower().Contains("remote"))
                            AddGamePad(nGamePadIdx++, sJoyName, nDeviceIdx);
                    }
                }

                // Second pass adds the remote-named devices after all other pads.
                for (int nDeviceIdx = 0; nDeviceIdx < sJoyNames.Length; ++nDeviceIdx)
                {
                    string sJoyName = sJoyNames[nDeviceIdx];
                    if (!string.IsNullOrEmpty(sJoyName))
                    {
                        if(sJoyName.ToLower().Contains("remote"))
                            AddGamePad(nGamePadIdx++, sJoyName, nDeviceIdx);
                    }
                }

                // Update default pad for first time
                if (m_vGamePads.Count > 0 && DefaultGamePadType == GamePad.GamePadControllerType.Unknown)
                    UpdateDefaultGamePad();
            }
        }

        if (m_nActiveGamePadsNum > nActiveGamepads)
            GamePadConnected();
        else if (m_nActiveGamePadsNum < nActiveGamepads)
            GamePadDisconnected();
    }


	/// <summary>
	/// Creates a pad, subscribes the four handlers, gives it an initial update and appends it; a
	/// pad refused by the limits is never added to the list.
	/// </summary>
	private void AddGamePad(int nGamePadIdx, string strGamePadName, int nDeviceIdx)
	{
		int nMaxID = CONTROLLERS_LIMIT; //MAX CONNECTED CONTROLLERS = 8;
		int nMaxCID = nDeviceIdx; //UNITY 5

		if (nGamePadIdx <= nMaxID && nMaxCID < CONTROLLERS_LIMIT) //ANDROID LIMITATION
		{
			// Create gamepad
			GamePad cGamePad = new GamePad(nGamePadIdx, strGamePadName, nMaxCID);

			// Register gamepad events
			cGamePad.EventButtonPressed += EventButtonPressed;
			cGamePad.EventButtonReleased += EventButtonReleased;
			cGamePad.EventAxisUpdated += EventAxisUpdated;
			cGamePad.EventAnalogButtonUpdated += EventAnalogButtonUpdated;

			// Init gamepad
			cGamePad.UpdateGamePad(false);

			// Add gamepad
			m_vGamePads.Add(cGamePad);

			// The first pad with id 1 becomes the default only if no default exists yet.
			if(nGamePadIdx == 1 && m_nDefaultGamePadId < 1)
			{
				m_nDefaultGamePadId = 1;
			}
		}
	}

    public static void LockDefaultGamePad(bool bLock)
    {
        // Only gates UpdateDefaultGamePad; it does not change the current default.
        m_bDefaultGamePadLocked = bLock;
    }

    public static void UpdateDefaultGamePad()
    {
        if(m_bDefaultGamePadLocked) return;

        // The id is copied before the range checks, so with active id 3 and two pads the default
        // id becomes 3 while the type is left unchanged.
        m_nDefaultGamePadId = m_nActiveGamePadId;

        int index = m_nDefaultGamePadId - 1;
        
        if (index < 0) 
            return;
        
        if (index >= m_vGamePads.Count) 
            return;

        if(m_vGamePads.Count > 0)
            DefaultGamePadType = m_vGamePads[index].IsRemote ? GamePad.GamePadControllerType.Remote : GamePad.GamePadControllerType.GamePad;
    }

    public static bool HasGamePad
    {
        get
        {
            // True if any listed pad is not a remote, whether or not it is active.
            for(int index = 0; index < m_vGamePads.Count; index++)
            {
                if(!m_vGamePads[index].IsRemote)
                    return true;
            }
            return false;
        }
    }

    public static bool IsRemote(int nGamePadIdx)
    {
        // Ids are 1-based; 0 and negative ids clamp to index 0 and so refer to the first pad, and
        // ids past the list return false.
        int nGamePadID = Mathf.Max(0, nGamePadIdx - 1);
        
        if(nGamePadID < m_vGamePads.Count)
            return m_vGamePads[nGamePadID].IsRemote;
        
        return false;
    }

    public static bool IsGamePadActive(int nGamePadIdx)
    {
        // Same id mapping as IsRemote: 0 or -1 read the first pad's Active flag.
        int nGamePadID = Mathf.Max(0, nGamePadIdx - 1);
        
        if(nGamePadID < m_vGamePads.Count)
            return m_vGamePads[nGamePadID].Active;
        
        return false;
    }

    private void GamePadConnected()
    {
        if (EventGamePadConnected != null)
            EventGamePadConnected(m_nActiveGamePadsNum);

        // Every connect switches the control type to joystick.
        GameSettings.ControlType = GameSettings.EControlType.JOYSTICK;

        // The toast appears only when the count becomes exactly 1 after the first connect, so
        // going from one pad to two shows nothing.
        if(m_bGamePadInitialized && m_nActiveGamePadsNum == 1)
            EtceteraAndroid.showToast(LocalizationManager.singleton.GetText("ID_GAMEPAD_01"), true);

        m_bGamePadInitialized = true;
    }

    private void GamePadDisconnected()
    {
        if (EventGamePadDisconnected != null)
            EventGamePadDisconnected(m_nActiveGamePadsNum);

        // The toast needs an earlier connect and appears only when no active pads remain.
        if(m_bGamePadInitialized && m_nActiveGamePadsNum == 0)
            EtceteraAndroid.showToast(LocalizationManager.singleton.GetText("ID_GAMEPAD_02"), true);
    }

    private void EventButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId)
    {
        // Pad presses are dropped while inactive; Update's inactive branch reports skip from the A
        // key instead.
        if (!m_bIsActive) return;

        // Check for androidtv
        if (eButton != GamePad.EGamePadButton.ButtonESC)
        {
            // Any button other than ButtonESC makes this pad the active one and, when unlocked,
            // the default.
            m_nActiveGamePadId = nGamePadId;

            if(!m_bDefaultGamePadLocked)
                UpdateDefaultGamePad();
        }

        {
            // Dispatch gamepad events
            if (EventGamePadButtonPressed != null)
                EventGamePadButtonPressed(eButton, nGamePadId);

            // Check for SERVICE menu pressed
            if (eButton == GamePad.EGamePadButton.ButtonStart && EventBtnPausePressed != null)
                EventBtnPausePressed();

            // Send events for DialogManager
            DialogManager cDialogManager = CoDialogManager(nGamePadId);

            if (cDialogManager != null)
                cDialogManager.EvGamePadButtonPressed(eButton, nGamePadId);

            // Check for ok button
            if (eButton == GamePad.EGamePadButton.ButtonA)
            {
                if (cDialogManager != null)
                    cDialogManager.EvKeyNextPressed();
            }

            // Check for cancel button
            if (eButton == GamePad.EGamePadButton.ButtonB || eButton == GamePad.EGamePadButton.ButtonStart)
            {
                if (cDialogManager != null)
                    cDialogManager.EvKeyBackPressed();
                if (EventBtnBackPressed != null)
                    EventBtnBackPressed();
            }
        }
    }

    private void EventButtonReleased(GamePad.EGamePadButton eButton, int nGamePadId)
    {
        // Releases are dropped while inactive, matching the press handler.
        if (!m_bIsActive) return;

        {
            // Dispatch gamepad events
            if (EventGamePadButtonReleased != null)
                EventGamePadButtonReleased(eButton, nGamePadId);

            // Send events for DialogManager
            DialogManager cDialogManager = CoDialogManager(nGamePadId);

            if (cDialogManager != null)
                cDialogManager.EvGamePadButtonReleased(eButton, nGamePadId);
        }
    }

    private void EventAxisUpdated(float fHorizontal, float fVertical, bool bMoved, int nGamePadId)
    {
        // Dispatch overall events
        if (EventGamePadAxisUpdated != null)
            EventGamePadAxisUpdated(fHorizontal, fVertical, bMoved, nGamePadId);

        // Dispatch special events
        if (nGamePadId == 1)
        {
            if (EventGamePad1AxisUpdated != null)
                EventGamePad1AxisUpdated(fHorizontal, fVertical, bMoved);
        }
        else if (nGamePadId == 2)
        {
            if (EventGamePad2AxisUpdated != null)
                EventGamePad2AxisUpdated(fHorizontal, fVertical, bMoved);
        }
    }

    /// <summary>
    /// Not gated by IsActive; the static event fires before the dialog manager is told.
    /// </summary>
    private void EventAnalogButtonUpdated(GamePad.EGamePadButton eButton, float fValue, int nGamePadId)
    {
        // Dispatch gamepad events
        if (EventGamePadAnalogButtonUpdated != null)
            EventGamePadAnalogButtonUpdated(eButton, fValue, nGamePadId);

        {
            // Send events for DialogManager
            DialogManager cDialogManager = CoDialogManager(nGamePadId);

            if (cDialogManager != null)
                cDialogManager.EvGamePadAnalogButtonUpdated(eButton, fValue, nGamePadId);
        }
    }

    //-----------------------------------
    // RegisterPadEvents
    //-----------------------------------

    private void RegisterPadEvents()
    {
        // Adds handlers for every listed pad; calling it twice would subscribe each handler twice.
        foreach (GamePad cPad in m_vGamePads)
        {
            // Gamepad
            cPad.EventButtonPressed += EventButtonPressed;
            cPad.EventButtonReleased += EventButtonReleased;
            cPad.EventAxisUpdated += EventAxisUpdated;
            cPad.EventAnalogButtonUpdated += EventAnalogButtonUpdated;
        }
    }

    //-----------------------------------
    // UnregisterPadEvents
    //-----------------------------------

    private void UnregisterPadEvents()
    {
        // Detaches this instance's handlers from every pad in the shared list.
        foreach (GamePad cPad in m_vGamePads)
        {
            // Gamepad
            cPad.EventButtonPressed -= EventButtonPressed;
            cPad.EventButtonReleased -= EventButtonReleased;
            cPad.EventAxisUpdated -= EventAxisUpdated;
            cPad.EventAnalogButtonUpdated -= EventAnalogButtonUpdated;
        }
    }

    //-----------------------------------
    // UpdatedTouch
    //-----------------------------------

    private void UpdatedTouch(int nTouchID)
    {
        // The argument is a touch index or the pen id; the branches are exclusive, and down takes
        // precedence over up, which takes precedence over held.
        if (GetTouchDownByIndex(nTouchID))
        {
            // Stored under the finger id, not the index, so OnTouchUp finds it even if the touch
            // order changes between frames.
            SetTouchPressedTime(GetTouchID(nTouchID), Time.time);

            // EventTouchDown fires only when there is no dialog manager or its EvMouseButtonDown
            // returns false, so a dialog can consume the press.
            if (!CoDialogManager(GamePad.FirstGamePadId)
            || !CoDialogManager(GamePad.FirstGamePadId).EvMouseButtonDown(GetTouchID(nTouchID), GetTouchPositionByIndex(nTouchID)))
            {
                if (EventTouchDown != null)
                    EventTouchDown(GetTouchID(nTouchID));
            }
        }
        else if (GetTouchUpByIndex(nTouchID))
        {
            // Generate click
            OnTouchUp(GetTouchID(nTouchID), GetTouchPositionByIndex(nTouchID));
        }
        else if (GetTouchPressedByIndex(nTouchID))
        {
            // For held touches the dialog manager cannot consume the event: it is told first and
            // EventTouchPressed fires anyway.
            if (CoDialogManager(GamePad.FirstGamePadId))
                CoDialogManager(GamePad.FirstGamePadId).EvMouseButton(GetTouchID(nTouchID), GetTouchPositionByIndex(nTouchID));

            if (EventTouchPressed != null)
                EventTouchPressed(GetTouchID(nTouchID));
        }
    }

	//-----------------------------------
	//	Input Actions
	//-----------------------------------

	public static bool GetMouseButtonDown(int nID)
	{
        if (m_bIsActive)
        {
            // Matches real finger ids only, so the mouse pen id never reports here.
            for (int nTouchIdx = 0; nTouchIdx < Input.touchCount; ++nTouchIdx)
            {
                if (GetTouchID(nTouchIdx) == nID)
                    return GetTouchDownByIndex(nTouchIdx);
            }
            return false;
        }
        return false;
    }

	public static bool GetMouseButton(int nID)
	{
        if (m_bIsActive)
        {
            for (int nTouchIdx = 0; nTouchIdx < Input.touchCount; ++nTouchIdx)
            {
                if (GetTouchID(nTouchIdx) == nID)
                    return GetTouchPressedByIndex(nTouchIdx);
            }
            return false;
        }
        return false;
    }

	public static bool GetMouseButtonUp(int nID)
	{
        if (m_bIsActive)
        {
            for (int nTouchIdx = 0; nTouchIdx < Input.touchCount; ++nTouchIdx)
            {
                if (GetTouchID(nTouchIdx) == nID)
                    return GetTouchUpByIndex(nTouchIdx);
            }
            return false;
        }
        return false;
    }

	public static bool GetKeyUp(KeyCode key)
	{		
        // Keyboard helpers are gated only by IsActive.
        return m_bIsActive && Input.GetKeyUp(key);
    }

    public static bool GetKeyDown(KeyCode key)
    {		
        return m_bIsActive && Input.GetKeyDown(key);
    }

    public static bool GetKey(KeyCode key)
    {		
        return m_bIsActive && Input.GetKey(key);
    }

    public static bool GetButtonUp(string key)
    {
        // Named-button helpers also require at least one active pad.
        return m_bIsActive && IsGamePadConnected && Input.GetButtonUp(key);
    }

    public static bool GetButtonDown(string key)
    {
        return m_bIsActive && IsGamePadConnected && Input.GetButtonDown(key);
    }

    public static bool GetButton(string key)
    {
        return m_bIsActive && IsGamePadConnected && Input.GetButton(key);
    }

    public static bool GetGamePadKey(GamePad.EGamePadButton eButton, int nGamePadIdx = -1)
    {
        bool bButtonPressed = false;
        if (m_bIsActive )
        {
            // Ids are 1-based with 0 clamped to the first pad; -1 means any pad and ORs every
            // pad's state together, including inactive ones.
            int nGamePadID = Mathf.Max(0, nGamePadIdx - 1);

            // Search on all gamepads
            if (nGamePadIdx == -1)
            {
                foreach (GamePad cGamePad in m_vGamePads)
                    bButtonPressed |= cGamePad.IsButtonPressed(eButton);
            }
            else // pad defined
            {
                if (nGamePadID < m_vGamePads.Count)
                    bButtonPressed = m_vGamePads[nGamePadID].IsButtonPressed(eButton);
            }
        }

        return bButtonPressed;
    }

    public static Vector3 DeltaPosition(int nIndex)
    {
            // Takes a touch index and reads Input.GetTouch directly, with no handling of the pen
            // id.
            return (Vector3)Input.GetTouch(nIndex).deltaPosition;
    }

    public static bool Moved(int nID)
    {
        // The argument goes to the ByIndex helper, so it is a touch index; passing the pen id
        // reports whether the left mouse button is held.
        return GetTouchPhaseByIndex(nID, TouchPhase.Moved);
    }

    //-----------------------------------
    private void SetTouchPressedTime(int nTouchID, float fTime)
    {
        // Inserts or overwrites, so a new press always replaces the last time.
        if (m_vTimeButtonPressed.ContainsKey(nTouchID))
            m_vTimeButtonPressed[nTouchID] = fTime;
        else
            m_vTimeButtonPressed.Add(nTouchID, fTime);
    }

    //-----------------------------------
    private float GetTouchPressedTime(int nTouchID)
    {
        if (m_vTimeButtonPressed.ContainsKey(nTouchID))
            return m_vTimeButtonPressed[nTouchID];

        // A missing entry yields 0, which OnTouchUp treats as a press at the start of play.
        return 0.0f;
    }

    //-----------------------------------
    private void ResetTouchPressedTime(int nTouchID)
    {
        // Ids that were never recorded are left absent rather than added.
        if (m_vTimeButtonPressed.ContainsKey(nTouchID))
            m_vTimeButtonPressed[nTouchID] = -1.0f;
    }

    //-----------------------------------
    public static bool GetTouchDownByIndex(int nTouchIndex)
    {
        // The pen id is checked first; any other value is used directly as an index into
        // Input.touches.
        if (nTouchIndex == m_nPenTouchID)
            return Input.GetMouseButtonDown(0);
        else
            return Input.touches[nTouchIndex].phase == TouchPhase.Began;
    }

    //-----------------------------------
    public static bool GetTouchDownByID(int nTouchID)
    {
        // Looks the finger id up among the current touches and returns false when that finger is
        // no longer present.
        if (nTouchID == m_nPenTouchID)
            return Input.GetMouseButtonDown(0);

        int nIndex = GetTouchIndex(nTouchID);
        if (nIndex != -1)
            return Input.touches[nIndex].phase == TouchPhase.Began;

        return false;
    }

    //-----------------------------------
    public static bool GetTouchPressedByIndex(int nTouchIndex)
    {
        // Both Moved and Stationary count as held.
        if (nTouchIndex == m_nPenTouchID)
            return Input.GetMouseButton(0);
        else
            return Input.touches[nTouchIndex].phase == TouchPhase.Stationary || Input.touches[nTouchIndex].phase == TouchPhase.Moved;
    }

    //-----------------------------------
    public static bool GetTouchPressedByID(int nTouchID)
    {
        if (nTouchID == m_nPenTouchID)
            return Input.GetMouseButton(0);

        int nIndex = GetTouchIndex(nTouchID);
        if (nIndex != -1)
            return Input.touches[nIndex].phase == TouchPhase.Stationary || Input.touches[nIndex].phase == TouchPhase.Moved;

        return false;
    }

    //-------------------------------------------
    public static int touchCount { get { return Input.touchCount; } }

	/// <summary>
	/// Counts held real touches only; the mouse pen is never included.
	/// </summary>
	public static int NumTouchPressed 
	{
		get
		{
			int ret = 0;
			for(int i=0; i<Input.touchCount; i++)
			{
				if(Input.touches[i].phase == TouchPhase.Moved || Input.touches[i].phase == TouchPhase.Stationary)
				{
					ret++;
				}
			}
			return ret;
		}
	}

    //-----------------------------------
    public static bool GetTouchUpByIndex(int nTouchIndex)
    {
        // Canceled counts as a release, so a canceled touch also goes through OnTouchUp and click
        // timing.
        if (nTouchIndex == m_nPenTouchID)
            return Input.GetMouseButtonUp(0);
        else
            return Input.touches[nTouchIndex].phase == TouchPhase.Ended || Input.touches[nTouchIndex].phase == TouchPhase.Canceled;
    }

    //-----------------------------------
    public static bool GetTouchUpByID(int nTouchID)
    {
        if (nTouchID == m_nPenTouchID)
            return Input.GetMouseButtonUp(0);

        int nIndex = GetTouchIndex(nTouchID);
        if (nIndex != -1)
            return Input.touches[nIndex].phase == TouchPhase.Ended || Input.touches[nIndex].phase == TouchPhase.Canceled;

        return false;
    }

    //-----------------------------------
    public static bool GetTouchPhaseByIndex(int nTouchIndex, TouchPhase cPase)
    {
        // The mouse has no separate phases: Moved and Stationary both map to button held, and
        // Ended and Canceled both map to button up.
        if (nTouchIndex == m_nPenTouchID)
        {
            bool result = false;
            switch (cPase)
            {
            case TouchPhase.Began:
                result = Input.GetMouseButtonDown(0);
                break;

            case TouchPhase.Ended:
                result = Input.GetMouseButtonUp(0);
                break;

            case TouchPhase.Canceled:
                result = Input.GetMouseButtonUp(0);
                break;

            case TouchPhase.Moved:
                result = Input.GetMouseButton(0);
                break;

            case TouchPhase.Stationary:
                result = Input.GetMouseButton(0);
                break;
            }
            return result;
        }
        else
            return Input.touches[nTouchIndex].phase == cPase;
    }

    //-----------------------------------
    public static bool GetTouchPhaseByID(int nTouchID, TouchPhase cPase)
    {
        // Same mouse mapping as GetTouchPhaseByIndex, then a finger id lookup; a missing finger
        // gives false for every phase.
        if (nTouchID == m_nPenTouchID)
        {
            bool result = false;
            switch (cPase)
            {
            case TouchPhase.Began:
                result = Input.GetMouseButtonDown(0);
                break;

            case TouchPhase.Ended:
                result = Input.GetMouseButtonUp(0);
                break;

            case TouchPhase.Canceled:
                result = Input.GetMouseButtonUp(0);
                break;

            case TouchPhase.Moved:
                result = Input.GetMouseButton(0);
                break;

            case TouchPhase.Stationary:
                result = Input.GetMouseButton(0);
                break;
            }
            return result;
        }

        int nIndex = GetTouchIndex(nTouchID);
        if (nIndex != -1)
            return Input.touches[nIndex].phase == cPase;

        return false;
    }

    //-----------------------------------
    public static Vector3 GetTouchPositionByIndex(int nTouchIndex)
    {
        // The mouse position already includes z = 0; touch positions are widened from Vector2.
        if (nTouchIndex == m_nPenTouchID)
            return Input.mousePosition;
        else
            return (Vector3)Input.touches[nTouchIndex].position;
    }

    //-----------------------------------
    public static Vector3 GetTouchPositionByID(int nTouchID)
    {
        if (nTouchID == m_nPenTouchID)
            return Input.mousePosition;

        int nIndex = GetTouchIndex(nTouchID);
        if (nIndex != -1)
            return (Vector3)Input.touches[nIndex].position;

        // Vector3.zero for a finger that is not present, unlike GetPosition, which falls back to
        // the mouse.
        return Vector3.zero;
    }

    //-----------------------------------
    public static int GetTouchID(int nTouchIndex)
    {
        // The pen id maps to itself, so events for the mouse carry that id.
        if (nTouchIndex == m_nPenTouchID)
            return m_nPenTouchID;
        else
            return Input.touches[nTouchIndex].fingerId;
    }


    //-----------------------------------
    public static int GetTouchIndex(int nTouchID)
    {
        // Linear search by finger id; -1 means not present.
        for (int nTouchIdx = 0; nTouchIdx < Input.touchCount; ++nTouchIdx)
        {
            if (Input.touches[nTouchIdx].fingerId == nTouchID)
                return nTouchIdx;
        }
        return -1;
    }

    public static void CalibrateAccelerometr()
    {
        // Stores the inverse of the rotation from (0, 0, -1) to the current reading; a device
        // lying flat with gravity along (0, 0, -1) gives identity.
        m_vCalibrationQuaternion = GetCalibrateAccelerometer();
    }

    public static Quaternion GetCalibrateAccelerometer()
    {
        Quaternion result = Quaternion.FromToRotation(new Vector3(0f, 0f, -1.0f), Input.acceleration);
        return Quaternion.Inverse(result);
    }

    /// <summary>
    /// Get the <see cref="UnityEngine.Input.acceleration"/> with proper
    /// calibration based on calibrationQuaternion
    /// </summary>
    /// <param name="acceleration">The acceleration vector.</param>
    /// <param name="calibrationQuaternion">The calibration quaternion.</param>
    /// <returns></returns>
    public static Vector3 GetFixAcceleration(Vector3 acceleration, Quaternion calibrationQuaternion)
    {
        // Rotates the raw vector by the calibration; identity returns it unchanged.
        return (calibrationQuaternion * acceleration);
    }

    /// <summary>
    /// Calls compile away unless ENABLE_LOGS is defined; it is defined at the top of this file, so
    /// calls stay, and the body does nothing.
    /// </summary>
    [Conditional("ENABLE_LOGS")]
    private static void Log(string log)
    {
    }
}
