using UnityEngine;
using System.Collections;

/// <summary>
/// Class takes care about level over screens like next stage button etc.
/// </summary>
public class FadeScreen : TSingleton<FadeScreen>
{

    public static event System.Action EventEndHiding; //!< Event for end hiding dialog.
    public static event System.Action EventEndShowing;//!< Event for end showing dialog.
    public static event System.Action EventBtnNextPressed;

    public DialogInOut _DialogInOut; //!< Reference on this dialog..
    public DialogNews _DialogNews; //!< News dialog reference.

    public DialogInOut _ButtonNext; //!< Button next reference.

    public DialogFadeInOut _TextLoadingFade; //!< Loading text reference.
    public Camera _Camera; //!< Dialog camera reference.

    private bool m_bShowBtnNext; //!< Determine if shows next button.
    private bool m_bShowStatistics; //!< Determine if shows statistics.
    private bool m_bShowLoadingText; //!< Determine if shows loading text.
    private bool m_bLockInput; //!< Determine if is locked input during changing dialog.

    private float m_fDefaultFadeTime = 1;
    private string m_strLoadingLvlName = string.Empty; //!< Level name which must be loaded.
    public bool LockInput
    {
        get { return m_bLockInput; }
        set
        {
            m_bLockInput = value;
        }
    }
    public bool Visible
    {
        get
        {
            if (_DialogInOut)
            {
                return _DialogInOut.Visible;
            }

            return this.gameObject.activeSelf;
        }
        set
        {
            if (value)
            {
                _Camera.enabled = true;
            }

            if (_DialogInOut)
            {
                _DialogInOut.Visible = value;
                if (value)
                {
                    GameInput.IsActive = false;
                }
            }
            else
            {
                this.gameObject.SetActive(value);
                if (value)
                {
                    if (EventEndShowing != null) EventEndShowing();
                }
                else
                {
                    if (EventEndHiding != null) EventEndHiding();
                }

            }
        }
    }

    public float DefaultFadeTime
    {
        get { return m_fDefaultFadeTime; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Only the surviving singleton wires events and persists across loads.
        if (FadeScreen.singleton == this)
        {
            _DialogInOut.gameObject.SetActive(true);
            _DialogInOut._EvEndHiding = EvEndHiding;
            _DialogInOut._EvEndShowing = EvEndShowing;
            m_fDefaultFadeTime = _DialogInOut.FadeTime;
            DontDestroyOnLoad(this.gameObject);
        }

    }
    

    /// <summary>
    /// Shows or hides the dialog.
    /// </summary>
    /// <param name="bVisible">Visibility for the dialog.</param>
    public void SetVisble(bool bVisible)
    {
        _DialogInOut.SetVisible(bVisible);
        // Input is enabled only while hidden and not locked.
        GameInput.IsActive = !bVisible && !m_bLockInput;
        _Camera.enabled = bVisible;
    }


    /// <summary>
    /// Sets a fade time for all fade dialogs in this class.
    /// </summary>
    /// <param name="fFadeTime">Fade time for dialogs.</param>
    public void SetFadeTime(float fFadeTime)
    {
        _DialogInOut.FadeTime = fFadeTime;
    }

    /// <summary>
    /// Loads a scene and when the dialog is opened.
    /// </summary>
    /// <param name="strLevelName">Level name which has to be loaded.</param>
    public void LoadLevel(string strLevelName, bool bShowLoadingText, bool bShowStatistics,bool bShowBtnNext)
    {
        m_strLoadingLvlName = strLevelName;
        m_bShowLoadingText = bShowLoadingText;
        m_bShowStatistics = bShowStatistics;
        m_bShowBtnNext = bShowBtnNext;

        // The news dialog is hidden instantly so each load starts with it hidden.
        _DialogNews.SetVisible(false);
        // Removing before adding keeps the handler from being subscribed twice when LoadLevel is
        // called repeatedly. The same pattern is used for every subscription in this class.
        EventEndShowing -= EvEndShowingToLoadStage;
        EventEndShowing += EvEndShowingToLoadStage;
        Visible = true;
    }
    

    private void EvEndHiding()
    {
        GameInput.IsActive = !m_bLockInput;
        _Camera.enabled = false;
        if (EventEndHiding != null) EventEndHiding();
    }

    private void EvEndShowing()
    {

        if (EventEndShowing != null) EventEndShowing();

    }
    /// <summary>
    /// A one-shot handler that unsubscribes itself, so later fade-ins do not reload a level. It
    /// then shows the news dialog, the loading text, or loads the level directly, in that order of
    /// preference.
    /// </summary>
    private void EvEndShowingToLoadStage()
    {
        {
            EventEndShowing -= EvEndShowingToLoadStage;
            if (m_bShowStatistics)
            {
                _DialogNews.EvDialogEndShowing -= EvEndShowingElements;
                _DialogNews.EvDialogEndShowing += EvEndShowingElements;
                _DialogNews.Visible = true;
            }
            else
            {
                if (m_bShowLoadingText)
                {
                    _TextLoadingFade._EvEndShowing -= EvEndShowingLoadingText;
                    _TextLoadingFade._EvEndShowing += EvEndShowingLoadingText;
                    _TextLoadingFade.Visible = true;
                }
                else
                {
                    GameInput.UpdateDefaultGamePad();
                    GameInput.LockDefaultGamePad(true);
                    AppLoadLevel();
                    // Runs in this persistent object, so the countdown continues after the scene
                    // changes.
                    StartCoroutine(DelayFadeOut(4));
                }
            }
        }
    }
    private void EvEndShowingElements(string strDialogName)
    {
        _DialogNews.EvDialogEndShowing -= EvEndShowingElements;
        if (m_bShowLoadingText)
        {
            _TextLoadingFade._EvEndShowing -= EvEndShowingLoadingText;
            _TextLoadingFade._EvEndShowing += EvEndShowingLoadingText;
            _TextLoadingFade.Visible = true;
        }
        else
        {
            GameInput.UpdateDefaultGamePad();
            GameInput.LockDefaultGamePad(true);
            AppLoadLevel();
            StartCoroutine(DelayFadeOut(4));
        }

    }
    private void EvEndHidingsElements(string strDialogName)
    {
        Visible = false;
    }

    /// <summary>
    /// When the LOADING text finished showing.
    /// </summary>
    private void EvEndShowingLoadingText()
    {
        _TextLoadingFade._EvEndShowing -= EvEndShowingLoadingText;
        // Little delay for rendering a first frame.
        GameInput.UpdateDefaultGamePad();
        GameInput.LockDefaultGamePad(true);
        AppLoadLevel();
        StartCoroutine(DelayFadeOut(4));
    }

    /// <summary>
    /// When the LOADING text finished hiding.
    /// </summary>
    private void EvEndHidingLoadingText()
    {
        _TextLoadingFade._EvEndHiding -= EvEndHidingLoadingText;

        if (m_bShowBtnNext)
        {
            _ButtonNext.Visible = true;
            GameInput.EventSkipPressed -= EvBtnSkipPressed;
            GameInput.EventSkipPressed += EvBtnSkipPressed;
        }
        else
        {
            if (m_bShowStatistics)
            {
                _DialogNews.EvDialogEndHiding -= EvEndHidingsElements;
                _DialogNews.EvDialogEndHiding += EvEndHidingsElements;
                _DialogNews.Visible = false;
            }
            else
            {
                // We dont have btn with bkg close
                Visible = false;
            }
        }
    }

    /// <summary>
    /// When the button OK pressed.
    /// </summary>
    /// <param name="bUnityInput">Determine if the input comes from unity input or implemented iCade adapter.</param>
    private void EvBtnSkipPressed(bool bUnityInput)
    {
        GameInput.UpdateDefaultGamePad();
        if (_ButtonNext.IsActive)
        {

            GameInput.EventSkipPressed -= EvBtnSkipPressed;
            _ButtonNext._EvEndHiding -= EvEndHidngBtnNext;
            _ButtonNext._EvEndHiding += EvEndHidngBtnNext;
            _ButtonNext.Visible = false;
            PlaySfxMenuSelect();
            if (EventBtnNextPressed != null)
                EventBtnNextPressed();
        }
    }

    /// <summary>
    /// When the button next finishe hiding.
    /// </summary>
    private void EvEndHidngBtnNext()
    {
        _ButtonNext._EvEndHiding -= EvEndHidngBtnNext;

        if (m_bShowStatistics)
        {
            _DialogNews.EvDialogEndHiding -= EvEndHidingsElements;
            _DialogNews.EvDialogEndHiding += EvEndHidingsElements;
            _DialogNews.Visible = false;
        }
        else
        {
            // We dont have btn with bkg close
            Visible = false;
        }
    }

    /// <summary>
    /// Delays dialog fade out. This method is because Unity can crash in middle of the showing a big level.
    /// </summary>
    /// <param name="nNumFrames">Number of frames to wait.</param>
    /// <returns></returns>
    private IEnumerator DelayFadeOut(int nNumFrames)
    {
        int n = 0;
        while (n < nNumFrames)
        {
            yield return null;
            n++;
        }

        if (m_bShowLoadingText)
        {
            _TextLoadingFade._EvEndHiding -= EvEndHidingLoadingText;
            _TextLoadingFade._EvEndHiding += EvEndHidingLoadingText;
            _TextLoadingFade.Visible = false;
        }
        else
        {

            if (m_bShowBtnNext)
            {
                _ButtonNext.Visible = true;
                GameInput.EventSkipPressed -= EvBtnSkipPressed;
                GameInput.EventSkipPressed += EvBtnSkipPressed;
            }
            else
            {
                if (m_bShowStatistics)
                {
                    _DialogNews.EvDialogEndHiding -= EvEndHidingsElements;
                    _DialogNews.EvDialogEndHiding += EvEndHidingsElements;
                    _DialogNews.Visible = false;
                }
                else
                {
                    // We dont have btn with bkg close
                    Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// Plays OK sound.
    /// </summary>
    public void PlaySfxMenuSelect()
    {
        audio.Play();
    }



    /// <summary>
    /// Loads a level name.
    /// </summary>
    private void AppLoadLevel()
    {
        if (m_strLoadingLvlName == "StageSelector" || m_strLoadingLvlName == "MainMenu")
        {
            // Cloud data is consumed only when returning to these menu scenes.
            IDCloudManager.singleton.ConsumeCloudData();
        }
        Application.LoadLevel(m_strLoadingLvlName);
    }
}
