/*
 * Turns Unity's legacy Input polling for one controller into logical gamepad buttons, stick
 * directions and events. The constructor picks a KeyCode table and a set of axis names from the
 * device name and index, and shifts joystick keys into that device's block of 20. Each
 * UpdateGamePad call reads key edges, stick axes and axis-driven buttons, and gathers press and
 * release edges into two scratch lists. It then folds those edges into the held-button list and
 * raises events. Because GetKeyDown and GetKeyUp report edges for the current frame, the class
 * expects one UpdateGamePad call per frame, and IsButtonPressed and GetButtonKeyCode only read
 * what Init and UpdateGamePad leave behind.
 */
using System.Collections.Generic;
using UnityEngine;
public class GamePad
{
    public const int FirstGamePadId = 1;            // Pad ids are 1-based
    /// <summary>
    /// Logical buttons that every mapping table and axis button resolves to. None is the no-button
    /// value: ButtonPressed and ButtonReleased drop it, and CheckState returns it when nothing
    /// changed.
    /// </summary>
    public enum EGamePadButton
    {
        None,

        ButtonA,
        ButtonB,
        ButtonX,
        ButtonY,

        DPadRight,
        DPadLeft,
        DPadUp,
        DPadDown,

        ButtonSelect,
        ButtonStart,

        ButtonL1,
        ButtonR1,
        ButtonL2,
        ButtonR2,

        ButtonL3,
        ButtonR3,

        ButtonESC,         // Only on PCs

        ButtonRemoteX,      // Emulates a DPad input on a remote like controller
        ButtonRemoteY,      // Emulates a DPad input on a remote like controller
    }
    public enum GamePadControllerType
    {
        Unknown,
        GamePad,
        Remote
    }
    /// <summary>
    /// A pair of Input Manager axes read as one 2D direction, with each sign multiplying its raw
    /// axis. When _Analog is false, or the pad is a remote, UpdateGamePad snaps each component to
    /// -1, 0 or 1 using _DeadZone, then clamps the length to 1.
    /// </summary>
    public class GamePadStick
    {
        public string _HorizontalAxisName;
        public string _VerticalAxisName;
        public bool _Analog = true;
        /// <summary>
        /// Written by UpdateGamePad on every active call with this stick's clamped direction.
        /// </summary>
        public Vector2 _Direction = Vector2.zero;
        public float _HorizontalSign = 1.0f;
        public float _VerticalSign = 1.0f;
        /// <summary>
        /// Used twice: as the per-component snap threshold for digital sticks, and as the minimum
        /// clamped length that counts as stick movement.
        /// </summary>
        public float _DeadZone = 0.001f;

        public GamePadStick(string strHorizontalAxisName, string strVerticalAxisName, float fHorizontalSign, float fVerticalSign, float fDeadZone = 0.001f, bool bAnalog = true)
        {
            _HorizontalAxisName = strHorizontalAxisName;
            _VerticalAxisName = strVerticalAxisName;
            _HorizontalSign = fHorizontalSign;
            _VerticalSign = fVerticalSign;
            _DeadZone = fDeadZone;
            _Analog = bAnalog;
        }
    }
    /// <summary>
    /// Turns one axis into a pair of logical buttons read in two independent ways. UpdateAxis keeps
    /// a continuous value and an active button using a 0.1 window, while CheckState produces press
    /// and release edges with a 0.9 latch. Each calls Input.GetAxis on its own, so both see the
    /// same reading only within one frame.
    /// </summary>
    public class GamePadAnalogButton
    {
        public EGamePadButton _PositiveButton;
        public EGamePadButton _NegativeButton;
        public float _Value;
        public string _AxisName;
        public float _Sign = 1.0f;

        /// <summary>
        /// Only CheckState reads or writes this latch. UpdateAxis keeps its own state, so the two
        /// can disagree about which side is active.
        /// </summary>
        private int m_nDirection = 0;               // -1 = _NegativeButton    0 = None    1 = _PositiveButton
        private float m_fValue = 0.0f;
        /// <summary>
        /// The release test compares against this same value, so there is no gap between the press
        /// and release levels.
        /// </summary>
        private float m_fThreshold = 0.9f;
        private EGamePadButton m_ActiveButton = EGamePadButton.None;

        public GamePadAnalogButton(string strAxisName, EGamePadButton ePositiveButton, EGamePadButton eNegativeButton, float fSign = 1.0f)
        {
            _AxisName = strAxisName;
            _PositiveButton = ePositiveButton;
            _NegativeButton = eNegativeButton;
            _Sign = fSign;
        }

        public float Value
        {
            get { return m_fValue; }
        }
        public EGamePadButton ActiveButton
        {
            get { return m_ActiveButton; }
        }

        /// <summary>
        /// Example with _Sign 1: a reading of 0.5 sets ActiveButton to _PositiveButton and Value to
        /// 0.5. When the stick drops to 0.05, the previous value 0.5 is outside the window, so
        /// Value becomes 0 and ActiveButton stays positive for that frame. On the next frame at
        /// 0.05 the previous value is 0, so ActiveButton becomes None and Value is 0.05.
        /// </summary>
        public void UpdateAxis()
        {
            float fCurrentValue = Input.GetAxis(_AxisName) * _Sign;
            EGamePadButton eActiveButton = EGamePadButton.None;
            // Readings with a magnitude of 0.1 or less count as centred.
            float fWindow = 0.1f;
            if (fCurrentValue < -fWindow)
            {
                eActiveButton = _NegativeButton;
            }
            else if (fCurrentValue > fWindow)
            {
                eActiveButton = _PositiveButton;
            }
            else if (Mathf.Abs(m_fValue) > fWindow)
            {
                // On the first centred frame after a deflection, Value reads 0 while the old
                // button stays active, so EventAnalogButtonUpdated listeners get one final zero
                // for that button.
                fCurrentValue = m_fValue = 0.0f;
                eActiveButton = m_ActiveButton;
            }
            m_fValue = fCurrentValue;
            m_ActiveButton = eActiveButton;
        }

        /// <summary>
        /// Edge detector with a single direction latch. A press needs |value| &gt; 0.9, and a
        /// release happens once the value falls below 0.9 in the latched direction. Going straight
        /// from +1 to -1 in one frame releases the positive button only, and the negative press
        /// comes on a later frame. The result is written to eGameButton, which is None when no
        /// edge occurred.
        /// </summary>
        public EGamePadButtonState CheckState(ref EGamePadButton eGameButton)
        {
            float fCurrentValue = Input.GetAxis(_AxisName) * _Sign;
            EGamePadButton eActiveButton = EGamePadButton.None;
            EGamePadButtonState eState = EGamePadButtonState.None;
            // Not latched: a press needs the value past the threshold in either direction. A
            // button of None still sets the latch, so a one-sided trigger pushed negative stays
            // latched with nothing reported until it comes back.
            if (m_nDirection == 0)
            {
                if (fCurrentValue > m_fThreshold)
                {
                    m_nDirection = 1;
                    eActiveButton = _PositiveButton;
                    eState = EGamePadButtonState.Pressed;
                }
                else if (fCurrentValue < -m_fThreshold)
                {
                    m_nDirection = -1;
                    eActiveButton = _NegativeButton;
                    eState = EGamePadButtonState.Pressed;
                }
            }
            else if (fCurrentValue * m_nDirection < m_fThreshold)
            {
                // Example: latched at +1 with a reading of 0.85 gives 0.85 < 0.9, so the latched
                // button is reported released and the latch clears.
                eState = EGamePadButtonState.Released;
                eActiveButton = (m_nDirection > 0) ? _PositiveButton : _NegativeButton;
                m_nDirection = 0;
            }

            eGameButton = eActiveButton;
            return eState;
        }
    }
    /// <summary>
    /// Edge result of CheckState. None means no edge this frame.
    /// </summary>
    public enum EGamePadButtonState
    {
        None,
        Pressed,
        Released
    }
    /// <summary>
    /// Each event carries the pad id given to the constructor as its last argument. They fire only
    /// from UpdateGamePad, and only when its bEvents argument is true.
    /// </summary>
    public event System.Action<EGamePadButton, int> EventButtonPressed;
    public event System.Action<EGamePadButton, int> EventButtonReleased;
    /// <summary>
    /// Arguments are x and y of the longest stick direction this call, whether any stick passed its
    /// dead zone, and the pad id. Raised on every active call, even when all sticks are centred.
    /// </summary>
    public event System.Action<float, float, bool, int> EventAxisUpdated;
    /// <summary>
    /// Raised on each active call for every axis button whose ActiveButton is not None, with that
    /// button's continuous Value.
    /// </summary>
    public event System.Action<EGamePadButton, float, int> EventAnalogButtonUpdated;
    private bool m_bIsRemote;
    private string m_strName;
    private int m_nPadIdx;
    /// <summary>
    /// Changed only through the Active setter. m_bAlwaysActive, set by Init for pads with no name,
    /// overrides it.
    /// </summary>
    private bool m_bActive = true;
    private bool m_bAlwaysActive = false;
    /// <summary>
    /// Both lists are filled once by Init and read on every UpdateGamePad call.
    /// </summary>
    private List<GamePadAnalogButton> m_vAnalogButtonsList = new List<GamePadAnalogButton>();
    private List<GamePadStick> m_vAnalogSticksList = new List<GamePadStick>();

    /// <summary>
    /// Live mapping built by Init, with joystick keys already shifted to this device's block. The
    /// inverse map keeps one key per button for GetButtonKeyCode.
    /// </summary>
    private Dictionary<KeyCode, EGamePadButton> m_ButtonsDictionary = new Dictionary<KeyCode, EGamePadButton>();
    private Dictionary<EGamePadButton, KeyCode> m_ButtonsDictionaryInv = new Dictionary<EGamePadButton, KeyCode>();
    /// <summary>
    /// Buttons currently held, in press order and without duplicates. UpdateGamePad adds and
    /// removes entries, and IsButtonPressed reads them.
    /// </summary>
    private List<EGamePadButton> m_vButtonsPressedList = new List<EGamePadButton>();
    /// <summary>
    /// Per-call scratch lists filled by ButtonPressed and ButtonReleased, and emptied at the start
    /// of each UpdateGamePad.
    /// </summary>
    private List<EGamePadButton> m_TempButtonsPressed = new List<EGamePadButton>();
    private List<EGamePadButton> m_TempButtonsReleased = new List<EGamePadButton>();

    public string Name
    {
        get
        {
            return m_strName;
        }
    }
    public bool IsRemote
    {
        get { return m_bIsRemote; }
    }

    // KeyCode mapping

    private Dictionary<KeyCode, EGamePadButton> m_vGamePadButtonsDictionary_Keyboard = new Dictionary<KeyCode, EGamePadButton>()
    { 
        { KeyCode.A, EGamePadButton.ButtonA },
        { KeyCode.S, EGamePadButton.ButtonB },
        { KeyCode.Q, EGamePadButton.ButtonX },
        { KeyCode.W, EGamePadButton.ButtonY },

        { KeyCode.LeftShift, EGamePadButton.ButtonL1 },
        { KeyCode.RightShift, EGamePadButton.ButtonR1 },

        { KeyCode.PageUp, EGamePadButton.ButtonSelect },
        { KeyCode.PageDown, EGamePadButton.ButtonStart },

        { KeyCode.LeftControl, EGamePadButton.ButtonL3 },
        { KeyCode.RightControl, EGamePadButton.ButtonR3 },

        { KeyCode.LeftAlt, EGamePadButton.ButtonL2 },
        { KeyCode.RightAlt, EGamePadButton.ButtonR2 },

        { KeyCode.UpArrow, EGamePadButton.DPadUp },
        { KeyCode.DownArrow, EGamePadButton.DPadDown },
        { KeyCode.LeftArrow, EGamePadButton.DPadLeft },
        { KeyCode.RightArrow, EGamePadButton.DPadRight },

        { KeyCode.Escape, EGamePadButton.ButtonESC }
    };

    private Dictionary<KeyCode, EGamePadButton> m_vGamePadButtonsDictionary_Default = new Dictionary<KeyCode, EGamePadButton>()
    { 
        { KeyCode.Joystick1Button0, EGamePadButton.ButtonY },
        { KeyCode.Joystick1Button1, EGamePadButton.ButtonB },
        { KeyCode.Joystick1Button2, EGamePadButton.ButtonA },
        { KeyCode.Joystick1Button3, EGamePadButton.ButtonX },

        { KeyCode.Joystick1Button4, EGamePadButton.ButtonL1 },
        { KeyCode.Joystick1Button5, EGamePadButton.ButtonR1 },

        { KeyCode.Joystick1Button6, EGamePadButton.ButtonL2 },
        { KeyCode.Joystick1Button7, EGamePadButton.ButtonR2 },

        { KeyCode.Joystick1Button8, EGamePadButton.ButtonSelect },
        { KeyCode.Joystick1Button9, EGamePadButton.ButtonStart },

        { KeyCode.A, EGamePadButton.ButtonA },
        { KeyCode.S, EGamePadButton.ButtonB },
        { KeyCode.Q, EGamePadButton.ButtonX },
        { KeyCode.W, EGamePadButton.ButtonY },

        { KeyCode.LeftShift, EGamePadButton.ButtonL1 },
        { KeyCode.RightShift, EGamePadButton.ButtonR1 },

        { KeyCode.PageUp, EGamePadButton.ButtonSelect },
        { KeyCode.PageDown, EGamePadButton.ButtonStart },

        { KeyCode.LeftControl, EGamePadButton.ButtonL3 },
        { KeyCode.RightControl, EGamePadButton.ButtonR3 },

        { KeyCode.LeftAlt, EGamePadButton.ButtonL2 },
        { KeyCode.RightAlt, EGamePadButton.ButtonR2 },

        { KeyCode.UpArrow, EGamePadButton.DPadUp },
        { KeyCode.DownArrow, EGamePadButton.DPadDown },
        { KeyCode.LeftArrow, EGamePadButton.DPadLeft },
        { KeyCode.RightArrow, EGamePadButton.DPadRight },

        { KeyCode.Escape, EGamePadButton.ButtonESC }
    };

    private Dictionary<KeyCode, EGamePadButton> m_vGamePadButtonsDictionary_iOS = new Dictionary<KeyCode, EGamePadButton>()
    {
        { KeyCode.Joystick1Button14, EGamePadButton.ButtonA },
        { KeyCode.Joystick1Button13, EGamePadButton.ButtonB },
        { KeyCode.Joystick1Button15, EGamePadButton.ButtonX },
        { KeyCode.Joystick1Button12, EGamePadButton.ButtonY },

        { KeyCode.Joystick1Button8, EGamePadButton.ButtonL1 },
        { KeyCode.Joystick1Button9, EGamePadButton.ButtonR1 },

        { KeyCode.Joystick1Button10, EGamePadButton.ButtonL2 },
        { KeyCode.Joystick1Button11, EGamePadButton.ButtonR2 },

        { KeyCode.Joystick1Button0, EGamePadButton.ButtonStart },

        { KeyCode.Joystick1Button6, EGamePadButton.DPadUp },
        { KeyCode.Joystick1Button7, EGamePadButton.DPadDown },
        { KeyCode.Joystick1Button4, EGamePadButton.DPadLeft },
        { KeyCode.Joystick1Button5, EGamePadButton.DPadRight }
    };

    /// <summary>
    /// Chosen for remote pads, including unnamed ones, unless the name matches the Sony test. Only
    /// two keys map here; the d-pad and ButtonRemoteX/Y come from axes instead.
    /// </summary>
    private Dictionary<KeyCode, EGamePadButton> m_vGamePadButtonsDictionary_AndroidRemote = new Dictionary<KeyCode, EGamePadButton>()
    {
        { KeyCode.Joystick1Button0, EGamePadButton.ButtonA },
        { KeyCode.Escape, EGamePadButton.ButtonESC }
    };

    /// <summary>
    /// Chosen for any named pad that is neither keyboard nor remote and whose name does not contain
    /// both "controller" and "sony".
    /// </summary>
    private Dictionary<KeyCode, EGamePadButton> m_vGamePadButtonsDictionary_Android = new Dictionary<KeyCode, EGamePadButton>()
    {
        { KeyCode.Joystick1Button0, EGamePadButton.ButtonA },
        { KeyCode.Joystick1Button1, EGamePadButton.ButtonB },
        { KeyCode.Joystick1Button2, EGamePadButton.ButtonX },
        { KeyCode.Joystick1Button3, EGamePadButton.ButtonY },

        { KeyCode.Joystick1Button4, EGamePadButton.ButtonL1 },
        { KeyCode.Joystick1Button5, EGamePadButton.ButtonR1 },

        { KeyCode.Joystick1Button6, EGamePadButton.ButtonL2 },
        { KeyCode.Joystick1Button7, EGamePadButton.ButtonR2 },

        { KeyCode.Joystick1Button10, EGamePadButton.ButtonStart },
        { KeyCode.Joystick1Button11, EGamePadButton.ButtonSelect },

        { KeyCode.Escape, EGamePadButton.ButtonESC }
    };

    /// <summary>
    /// Chosen when the lower-cased name contains both "controller" and "sony", whether or not it is
    /// also a remote.
    /// </summary>
    private Dictionary<KeyCode, EGamePadButton> m_vGamePadButtonsDictionary_AndroidPS4 = new Dictionary<KeyCode, EGamePadButton>()
    {
        { KeyCode.Joystick1Button1, EGamePadButton.ButtonA },
        { KeyCode.Joystick1Button13, EGamePadButton.ButtonB },
        { KeyCode.Joystick1Button0, EGamePadButton.ButtonX },
        { KeyCode.Joystick1Button2, EGamePadButton.ButtonY },

        { KeyCode.Joystick1Button3, EGamePadButton.ButtonL1 },
        { KeyCode.Joystick1Button14, EGamePadButton.ButtonR1 },

        { KeyCode.Joystick1Button4, EGamePadButton.ButtonL2 },
        { KeyCode.Joystick1Button5, EGamePadButton.ButtonR2 },

        { KeyCode.Joystick1Button7, EGamePadButton.ButtonStart },
        { KeyCode.Joystick1Button6, EGamePadButton.ButtonSelect },

        { KeyCode.Escape, EGamePadButton.ButtonESC }
    };

    private Dictionary<KeyCode, EGamePadButton> m_vGamePadButtonsDictionary_AndroidMoga = new Dictionary<KeyCode, EGamePadButton>()
    {
        { KeyCode.Joystick1Button14, EGamePadButton.ButtonA },
        { KeyCode.Joystick1Button13, EGamePadButton.ButtonB },
        { KeyCode.Joystick1Button15, EGamePadButton.ButtonX },
        { KeyCode.Joystick1Button12, EGamePadButton.ButtonY },

        { KeyCode.Joystick1Button8, EGamePadButton.ButtonL1 },
        { KeyCode.Joystick1Button9, EGamePadButton.ButtonR1 },

        { KeyCode.Joystick1Button1, EGamePadButton.ButtonSelect },
        { KeyCode.Joystick1Button0, EGamePadButton.ButtonStart },

        { KeyCode.Joystick1Button2, EGamePadButton.ButtonL3 },
        { KeyCode.Joystick1Button3, EGamePadButton.ButtonR3 },

        { KeyCode.Joystick1Button10, EGamePadButton.ButtonL2 },
        { KeyCode.Joystick1Button11, EGamePadButton.ButtonR2 },

        { KeyCode.Joystick1Button6, EGamePadButton.DPadUp },
        { KeyCode.Joystick1Button7, EGamePadButton.DPadDown },
        { KeyCode.Joystick1Button4, EGamePadButton.DPadLeft },
        { KeyCode.Joystick1Button5, EGamePadButton.DPadRight }
    };
    /// <summary>
    /// Selects the mapping table inside Init.
    /// </summary>
    enum GamePadType
    {
        Default,
        PC_PS2,
        Android_Moga,
        Android_GamePad,
        IOS_GamePad
    }
    /// <summary>
    /// nPadIdx is only stored and reported through events and ID. nDeviceIdx picks the axis-name
    /// suffix and the joystick key block.
    /// </summary>
    public GamePad(int nPadIdx, string strName, int nDeviceIdx)
    {
        Init(nPadIdx, strName, nDeviceIdx);
    }
    /// <summary>
    /// The setter cannot switch off an always-active pad, because the getter ORs in
    /// m_bAlwaysActive.
    /// </summary>
    public bool Active
    {
        get
        {
            return m_bActive || m_bAlwaysActive;
        }
        set
        {
            m_bActive = value;
        }
    }
    /// <summary>
    /// True only for pads built with a null or empty name.
    /// </summary>
    public bool IRRemote
    {
        get
        {
            return m_bAlwaysActive;
        }
    }
    public int ID
    {
        get { return m_nPadIdx; }
    }

    /// <summary>
    /// Name tests are case-insensitive substring matches through ToLower. A name containing
    /// "remote" gets the remote axis set, and one containing "keyboard" gets the keyboard table.
    /// </summary>
    private void Init(int nPadIdx, string strName, int nDeviceIdx)
    {
        m_nPadIdx = nPadIdx;
        m_strName = strName;
        bool bIsKeyboard = false;
        if (!string.IsNullOrEmpty(strName))
        {
            m_bIsRemote = strName.ToLower().Contains("remote");
            bIsKeyboard = strName.ToLower().Contains("keyboard");
        }
        else
        {
            // With no name the pad is treated as an IR remote: it gets remote axes, the remote key
            // table, and is permanently active.
            m_bIsRemote = true;
            m_bAlwaysActive = true; // IR type gamepad
        }
        float _ReverseSign = 1.0f;
        // Negates DigitalV for the axis buttons given this sign below, so a positive raw reading
        // there maps to DPadDown or ButtonRemoteX.
        _ReverseSign = -1.0f;
        // Device 0 reads the unsuffixed axes, and device n above 0 reads names ending in "Pad"
        // plus n+1, so device 1 reads "HorizontalPad2". Input.GetAxis throws for a name not
        // defined in the Input Manager, so every name built here must exist there.
        string strPadNum = (nDeviceIdx > 0) ? "Pad" + (nDeviceIdx + 1).ToString() : string.Empty;

        if (m_bIsRemote)
        {
            // Both remote sticks are digital, with a 0.2 dead zone and a negated vertical sign.
            m_vAnalogSticksList.Add(new GamePadStick("Horizontal" + strPadNum, ("Vertical" + strPadNum), 1.0f, -1.0f, 0.2f, false));
            m_vAnalogSticksList.Add(new GamePadStick("DigitalH" + strPadNum, ("DigitalV" + strPadNum), 1.0f, -1.0f, 0.2f, false));

            // Each vertical axis also drives ButtonRemoteY and ButtonRemoteX through a second
            // instance with its own latch, so one push raises both a d-pad edge and a remote edge.
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("Horizontal" + strPadNum, EGamePadButton.DPadRight, EGamePadButton.DPadLeft));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("Vertical" + strPadNum, EGamePadButton.DPadUp, EGamePadButton.DPadDown));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("DigitalH" + strPadNum, EGamePadButton.DPadRight, EGamePadButton.DPadLeft));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("DigitalV" + strPadNum, EGamePadButton.DPadUp, EGamePadButton.DPadDown, _ReverseSign));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("DigitalV" + strPadNum, EGamePadButton.ButtonRemoteY, EGamePadButton.ButtonRemoteX, _ReverseSign));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("Vertical" + strPadNum, EGamePadButton.ButtonRemoteY, EGamePadButton.ButtonRemoteX));
        }
        else
        {
            // Gamepads read the main stick as analog, with both signs positive and a 0.001 dead
            // zone, while the DigitalH/DigitalV pair stays digital.
            m_vAnalogSticksList.Add(new GamePadStick("Horizontal" + strPadNum, ("Vertical" + strPadNum), 1.0f, 1.0f, 0.001f, true));
            m_vAnalogSticksList.Add(new GamePadStick("DigitalH" + strPadNum, ("DigitalV" + strPadNum), 1.0f, -1.0f, 0.2f, false));

            m_vAnalogButtonsList.Add(new GamePadAnalogButton("Horizontal" + strPadNum, EGamePadButton.DPadRight, EGamePadButton.DPadLeft));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("Vertical" + strPadNum, EGamePadButton.DPadUp, EGamePadButton.DPadDown));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("DigitalH" + strPadNum, EGamePadButton.DPadRight, EGamePadButton.DPadLeft));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("DigitalV" + strPadNum, EGamePadButton.DPadUp, EGamePadButton.DPadDown, _ReverseSign));

            // Triggers are one-sided: their negative button is None, so only the positive side
            // reaches ButtonPressed or ButtonReleased.
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("TriggerL2" + strPadNum, EGamePadButton.ButtonL2, EGamePadButton.None));
            m_vAnalogButtonsList.Add(new GamePadAnalogButton("TriggerR2" + strPadNum, EGamePadButton.ButtonR2, EGamePadButton.None));
        }
        GamePadType eType = GamePadType.Default;
        // Keyboard names take the Default case. Every other name goes through the Android_GamePad
        // case, which picks among the Sony, remote and plain tables.
        eType = bIsKeyboard ? GamePadType.Default : GamePadType.Android_GamePad;
        Dictionary<KeyCode, EGamePadButton> vGamePadButtonsDictionary = m_vGamePadButtonsDictionary_Default;

        switch (eType)
        {
            case GamePadType.IOS_GamePad:
                vGamePadButtonsDictionary = m_vGamePadButtonsDictionary_iOS;
                break;

            case GamePadType.Android_GamePad:
                if (!string.IsNullOrEmpty(strName) && strName.ToLower().Contains("controller") && strName.ToLower().Contains("sony"))
                {
                    vGamePadButtonsDictionary = m_vGamePadButtonsDictionary_AndroidPS4;
                }
                else
                {
                    vGamePadButtonsDictionary = m_bIsRemote ? m_vGamePadButtonsDictionary_AndroidRemote : m_vGamePadButtonsDictionary_Android;
                }
                break;

            case GamePadType.Android_Moga:
                vGamePadButtonsDictionary = m_vGamePadButtonsDictionary_AndroidMoga;
                break;

            case GamePadType.Default:
            case GamePadType.PC_PS2:
                vGamePadButtonsDictionary = bIsKeyboard ? m_vGamePadButtonsDictionary_Keyboard : m_vGamePadButtonsDictionary_Default;
                break;
        }
        // Example: device 2 adds 40, turning Joystick1Button3 into Joystick3Button3, while device
        // 0 keeps Joystick1 keys. Keyboard keys are not shifted, so they respond on every pad that
        // maps them.
        int nKeyOffset = nDeviceIdx * 20;
        m_ButtonsDictionary.Clear();
        m_ButtonsDictionaryInv.Clear();
        foreach (var item in vGamePadButtonsDictionary)
        {
            KeyCode key = item.Key;
            EGamePadButton value = item.Value;
            if (key >= KeyCode.Joystick1Button0 && key <= KeyCode.Joystick1Button19)            // All the new keycodes are a multiple of 20 (20 buttons per device)
            {
                key += nKeyOffset;
            }

            m_ButtonsDictionary.Add(key, value);
            // The inverse map keeps whichever key the enumeration reaches first for a button.
            // Later keys for the same button are not recorded.
            if (!m_ButtonsDictionaryInv.ContainsKey(value))
            {
                m_ButtonsDictionaryInv.Add(value, key);
            }
        }
    }
    /// <summary>
    /// Returns false at once when inactive, leaving the held list as it was. Otherwise returns true
    /// when any stick passes its dead zone or any press or release edge was gathered; an analog
    /// button held steady without an edge does not count. With bEvents false, state is still
    /// updated but no event is raised.
    /// </summary>
    public bool UpdateGamePad(bool bEvents = true)
    {
        if (!Active)
        {
            return false;
        }
        bool bInputDetected = false;
        // These must be emptied first, since ButtonPressed and ButtonReleased skip buttons already
        // listed.
        m_TempButtonsPressed.Clear();
        m_TempButtonsReleased.Clear();

        foreach (var mapping in m_ButtonsDictionary)
        {
            KeyCode keycode = mapping.Key;
            EGamePadButton value = mapping.Value;
            // GetKeyDown and GetKeyUp stay true for the whole frame, so a second call in the same
            // frame gathers and reports the same edges again.
            if (Input.GetKeyDown(keycode))
            {
                ButtonPressed(value);
            }
            else if (Input.GetKeyUp(keycode))
            {
                ButtonReleased(value);
            }
        }
        Vector2 vStickDirection = Vector2.zero;
        bool bSticckMoved = false;
        for (int i = 0; i < m_vAnalogSticksList.Count; i++)
        {
            GamePadStick item = m_vAnalogSticksList[i];
            Vector2 vDirection = Vector2.zero;
            vDirection.y = Input.GetAxis(item._HorizontalAxisName) * item._HorizontalSign;                           // Do not normalize here cause we still want to see the module of the vector to check   
            vDirection.x = Input.GetAxis(item._VerticalAxisName) * item._VerticalSign;
            // Remote pads snap every stick, even one marked analog.
            if (m_bIsRemote || !item._Analog)
            {
                vDirection.x = (Mathf.Abs(vDirection.x) > item._DeadZone) ? Mathf.Sign(vDirection.x) : 0.0f;
                vDirection.y = (Mathf.Abs(vDirection.y) > item._DeadZone) ? Mathf.Sign(vDirection.y) : 0.0f;
            }
            // Clamping the length and rescaling keeps the direction: a snapped diagonal (1, 1) of
            // length about 1.414 becomes about (0.707, 0.707), while an analog (0.3, 0.4) of
            // length 0.5 is unchanged.
            float fMagnitude = Mathf.Clamp01(vDirection.magnitude);
            vDirection = vDirection.normalized * fMagnitude;
            // Once any stick has moved, the flag stays true for the rest of the loop.
            bSticckMoved |= fMagnitude > item._DeadZone;
            bInputDetected |= bSticckMoved;
            // Keeps the longest direction so far; on equal lengths the later stick wins.
            vStickDirection = (vStickDirection.sqrMagnitude > vDirection.sqrMagnitude) ? vStickDirection : vDirection;
            item._Direction = vDirection;
        }
        if (bEvents && EventAxisUpdated != null)
        {
            EventAxisUpdated(vStickDirection.x, vStickDirection.y, bSticckMoved, m_nPadIdx);
        }

        foreach (GamePadAnalogButton btn in m_vAnalogButtonsList)
        {
            EGamePadButton eGamepadButton = EGamePadButton.None;
            // UpdateAxis must run first so the Value and ActiveButton read below are current;
            // CheckState then supplies the edges.
            btn.UpdateAxis();
            var state = btn.CheckState(ref eGamepadButton);
            // Edges whose button is None, such as a trigger pushed negative, are dropped here.
            if (eGamepadButton != EGamePadButton.None)
            {
                if (state == EGamePadButtonState.Pressed)
                {
                    ButtonPressed(eGamepadButton);
                }
                else if (state == EGamePadButtonState.Released)
                {
                    ButtonReleased(eGamepadButton);
                }
            }
            if (btn.ActiveButton != EGamePadButton.None && bEvents && EventAnalogButtonUpdated != null)
            {
                EventAnalogButtonUpdated(btn.ActiveButton, btn.Value, m_nPadIdx);
            }
        }


        // Presses are applied before releases, so a button pressed by one source and released by
        // another in the same call ends up not held. The held list keeps no count of sources: a
        // release from any one key or axis removes the button even while another source for it is
        // still down.
        foreach (EGamePadButton btn in m_TempButtonsPressed)
        {
            if (!m_vButtonsPressedList.Contains(btn))
            {
                m_vButtonsPressedList.Add(btn);
            }
            if (bEvents && EventButtonPressed != null)
            {
                EventButtonPressed(btn, m_nPadIdx);
            }
        }
        foreach (EGamePadButton btn in m_TempButtonsReleased)
        {
            if (m_vButtonsPressedList.Contains(btn))
            {
                m_vButtonsPressedList.Remove(btn);
            }
            if (bEvents && EventButtonReleased != null)
            {
                EventButtonReleased(btn, m_nPadIdx);
            }
        }
        if (m_TempButtonsPressed.Count > 0 || m_TempButtonsReleased.Count > 0)
        {
            bInputDetected = true;
        }
        return bInputDetected;
    }
    /// <summary>
    /// Adds each button at most once per call, so several sources pressing the same button raise
    /// one event. None is ignored.
    /// </summary>
    private void ButtonPressed(EGamePadButton eButton)
    {
        if (eButton != EGamePadButton.None)
        {
            if (!m_TempButtonsPressed.Contains(eButton))
            {
                m_TempButtonsPressed.Add(eButton);
            }
        }
    }
    private void ButtonReleased(EGamePadButton eButton)
    {
        if (eButton != EGamePadButton.None)
        {
            if (!m_TempButtonsReleased.Contains(eButton))
            {
                m_TempButtonsReleased.Add(eButton);
            }
        }
    }
    /// <summary>
    /// False while inactive, even if the button is still in the held list.
    /// </summary>
    public bool IsButtonPressed(EGamePadButton eButton)
    {
        return (Active && m_vButtonsPressedList.Contains(eButton));
    }

    /// <summary>
    /// Returns KeyCode.None when inactive, or when no key maps to the button, as for the axis-only
    /// ButtonRemoteX and ButtonRemoteY.
    /// </summary>
    public KeyCode GetButtonKeyCode(EGamePadButton eButton)
    {
        if (!Active)
        {
            return KeyCode.None;
        }
        KeyCode result = KeyCode.None;
        if (m_ButtonsDictionaryInv.ContainsKey(eButton))
        {
            result = m_ButtonsDictionaryInv[eButton];
        }
        return result;
    }
    /// <summary>
    /// Without the ENABLE_LOGS symbol, the compiler drops calls to Log along with the evaluation of
    /// their arguments. The body is empty either way.
    /// </summary>
    [System.Diagnostics.Conditional("ENABLE_LOGS")]
    private static void Log(string log)
    {
    }

}
