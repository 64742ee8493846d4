/*
 * Drives the console stage-selection screen. Awake gathers nine stage buttons plus the tournament
 * and hangar buttons into a name-keyed dictionary. Start initialises their status and medal totals
 * and registers them with a TButtonsMover, whose focus changes arrive through EvComponentSelected
 * and are written to GameSettings. Presses go through ButtonPressed or the gamepad handler and
 * start a FadeScreen fade; the fade's end-showing callback hides this dialog and opens the next
 * one. When FadeScreen finishes hiding, UpdateUnlocks plays the medal, stage-unlock, nightmare and
 * hangar pop-ups in order with input off, then reveals the button console, and a successful
 * purchase event re-checks stage 3 the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using StageData;

public class DialogSelectStageConsole : TDialog
{
    /// <summary>
    /// Only the transforms added in Start can take focus; its EventComponentSelected drives
    /// EvComponentSelected.
    /// </summary>
    public TButtonsMover _ButtonsMover;
    public StagesMover _StagesMover;

    /// <summary>
    /// Seconds UpdateUnlocks waits before awarding medals; the wait is skipped when the value is
    /// zero or less.
    /// </summary>
    public float _DelayToStartShowingMedals;
    /// <summary>
    /// Seconds between successive medal updates, and also before difficulty unlocks are shown.
    /// </summary>
    public float _DelayBtwShowingMedals;
    /// <summary>
    /// Seconds waited before each newly unlocked stage pop-up, both in UpdateUnlocks and after a
    /// purchase.
    /// </summary>
    public float _DelayToStartShowingUnlockedStages;
    /// <summary>
    /// Seconds waited before the nightmare pop-up in UpdateUnlocks.
    /// </summary>
    public float _DelayToStartShowingNightmareUnlocked;
    public float _DelayAfterStartShowingMsg;

    public DialogSelectStageMsg _PopUpStageUnlocked;
    public DialogSelectStageMsg _PopUpNightmareUnlocked;
    public DialogSelectStageMsg _PopUpHangarUnlocked;

    public TDialogComponent _BtnX;

    public DialogFadeInOut _FadeButtonsConsole;

	public static int _AskForReviewActivated = 10;

    /// <summary>
    /// Set in Start when stage 8 is completed while nightmare is still locked;
    /// EvShowPopUpNightmareUnlocked clears it after showing the pop-up.
    /// </summary>
    bool m_bShowDialogNightmareUnlocked = false;

    /// <summary>
    /// Summed once in Start over the nine stage buttons only; tournament and hangar do not count.
    /// </summary>
    int m_nTotalNumMedals = 0;
    int m_nTotalCompletedStages = 0;

    /// <summary>
    /// Raised at the end of medal awarding with the total computed in Start, not a recount.
    /// </summary>
    public static event System.Action<int> EventEndAwardingMedalsCompleted;
    public static event System.Action EventBtnStartTournamentPressed;
    public static event System.Action EventDialogActivated;

    /// <summary>
    /// Keyed by names such as "BtnStage4"; ButtonPressed and EvComponentSelected match the same
    /// strings against the objects' names, so a renamed scene object breaks all three.
    /// </summary>
    Dictionary<string, BtnSelectStage> m_vAllButtonsSelectStage = new Dictionary<string, BtnSelectStage>();

    //Variables que preserben el valor en todo el juego
    static Dictionary<string, int> nb = new Dictionary<string, int>();
    static Dictionary<string, int> nc = new Dictionary<string, int>();

    public override bool Visible
    {
        get
        {
            return base.Visible;
        }

        set
        {
            base.Visible = value;

            // Showing re-applies focus and subscribes to the purchase event after removing it
            // first, so the handler stays attached at most once.
            if (value)
            {
                InitShow();
                BillingManager.EventStagesUnlockedPurchased -= EvPurchaseSuccesfull;
                BillingManager.EventStagesUnlockedPurchased += EvPurchaseSuccesfull;
            }
            else
            {
                // Hiding unsubscribes, stops any running unlock coroutine and closes all three
                // pop-ups at once, without their fade-out.
                BillingManager.EventStagesUnlockedPurchased -= EvPurchaseSuccesfull;
                StopAllCoroutines();
                _PopUpStageUnlocked.HideNow();
                _PopUpNightmareUnlocked.HideNow();
                _PopUpHangarUnlocked.HideNow();
            }
        }
    }

    public int TotalNumMedals { get { return m_nTotalNumMedals; } }
    public int TotalNumCompletedStages { get { return m_nTotalCompletedStages; } }

    /// <summary>
    /// Persisted through PlayerPrefsWrapper as 1 or 0, so it outlives this object; InitShow reads
    /// it to choose between the hangar and the selected stage.
    /// </summary>
    public bool HomeBaseSelected
    {
        set
        {
            PlayerPrefsWrapper.SetInt("BtnHomeBaseSelected", value ? 1 : 0);
        }

        get
        {
            return PlayerPrefsWrapper.GetInt("BtnHomeBaseSelected", 0) == 1;
        }
    }

    public override void Awake()
    {
        // Time scale and listener volume are reset to 1 on entry to this screen.
        Time.timeScale = 1;
        AudioListener.volume = 1f;
        base.Awake();

        // A stored stage 1 status of 1, which is also the default when nothing is stored, is moved
        // to 2.
        if (PlayerPrefsWrapper.GetInt("Stage1Status", 1) == 1)
        {
            PlayerPrefsWrapper.SetInt("Stage1Status", 2);
        }

        // The as-cast yields null when the component is not a BtnSelectStage, and later calls on
        // that entry would then throw.
        m_vAllButtonsSelectStage.Add("BtnTournament", GetDialogComponent("BtnTournament") as BtnSelectStage);
        m_vAllButtonsSelectStage.Add("BtnHangar", GetDialogComponent("BtnHangar") as BtnSelectStage);
       
        for (int i = 1; i <= 9; ++i)
        {
            m_vAllButtonsSelectStage.Add("BtnStage" + i, GetDialogComponent("BtnStage" + i) as BtnSelectStage);
        }

        _ButtonsMover.EventComponentSelected += EvComponentSelected;
        // EvFadeScreenEndHiding removes itself on its first call, so UpdateUnlocks runs once per
        // instance of this dialog.
        FadeScreen.EventEndHiding += EvFadeScreenEndHiding;
        BillingManager.EventStagesUnlockedPurchased += EvPurchaseSuccesfull;

        GameInput.LockDefaultGamePad(false);
    }
    
    public override void OnDestroy()
    {
        FadeScreen.EventEndHiding -= EvFadeScreenEndHiding;
        BillingManager.EventStagesUnlockedPurchased -= EvPurchaseSuccesfull;

        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();

        GameInput.IsActive = false;

        // Each stage gets its number through Init before its medal count and completion flag are
        // summed.
        for (int i = 1; i <= 9; ++i)
        {
            m_vAllButtonsSelectStage["BtnStage" + i].Init(i, this);
            m_nTotalNumMedals += m_vAllButtonsSelectStage["BtnStage" + i].TotalNumMedals;

            if (m_vAllButtonsSelectStage["BtnStage" + i].IsStageCompleted)
                m_nTotalCompletedStages++;
        }

        // The setting is written here, while the pop-up is deferred to UpdateUnlocks through the
        // flag.
        if (!GameSettings.NightmareUnlocked && m_vAllButtonsSelectStage["BtnStage8"].IsStageCompleted)
        {
            m_bShowDialogNightmareUnlocked = true;
            GameSettings.NightmareUnlocked = true;
        }

        m_vAllButtonsSelectStage["BtnTournament"].Init(1, this);
        m_vAllButtonsSelectStage["BtnHangar"].Init(1, this);

        // InitStatus runs in a second pass, after Init has run on every button.
        for (int i = 1; i <= 9; ++i)
        {
            m_vAllButtonsSelectStage["BtnStage" + i].InitStatus(this);
        }

        m_vAllButtonsSelectStage["BtnTournament"].InitStatus(this);
        m_vAllButtonsSelectStage["BtnHangar"].InitStatus(this);

        //Init primera seleccion después de instalación o descargado de datos
        if (GameSettings.SelectedStage == -1)
        {
            HomeBaseSelected = false;
            GameSettings.SelectedStage = 1;
            GameSettings.SelectedDifficulty = EGameDifficulty.Default;
            GameSettings.SelectedStageType = GameSettings.EStageType.NORMAL;
        }

        _ButtonsMover.Init(TSingleton<GUICamera>.singleton);

        // The tournament becomes focusable only after stage 3 is completed; otherwise it is
        // hidden.
        if (m_vAllButtonsSelectStage["BtnStage3"].IsStageCompleted)
        {
            _ButtonsMover.AddButton(m_vAllButtonsSelectStage["BtnTournament"].transform);
        }
        else m_vAllButtonsSelectStage["BtnTournament"].Visible = false;

        // The tutorial flags default to 1, so a fresh install counts as pending. During first play
        // the hangar is hidden, the X shortcut is disabled and the selection is forced to stage 1
        // NORMAL. During the hangar tutorial the hangar can take focus but X stays off.
        if (PlayerPrefsWrapper.GetInt("TutFirstPlay", 1) == 1)
        {
            m_vAllButtonsSelectStage["BtnHangar"].Visible = false;
            _BtnX.Enabled = false;
            _BtnX.Visible = false;
            HomeBaseSelected = false;
            GameSettings.SelectedStage = 1;
            GameSettings.SelectedDifficulty = EGameDifficulty.Default;
            GameSettings.SelectedStageType = GameSettings.EStageType.NORMAL;
        }
        else if (PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1)
        {
            _ButtonsMover.AddButton(m_vAllButtonsSelectStage["BtnHangar"].transform);
            _BtnX.Enabled = false;
            _BtnX.Visible = false;
            GameSettings.SelectedStage = 1;
            GameSettings.SelectedDifficulty = EGameDifficulty.Default;
            GameSettings.SelectedStageType = GameSettings.EStageType.NORMAL;
            HomeBaseSelected = false;
        }
        else
        {
            _ButtonsMover.AddButton(m_vAllButtonsSelectStage["BtnHangar"].transform);
        }

        // Stages are added after the tournament and the hangar, whichever of those were added.
        for (int i = 1; i <= 9; ++i)
        {
            _ButtonsMover.AddButton(m_vAllButtonsSelectStage["BtnStage" + i].transform);
        }

        SetGamePadSetFocus(_ButtonsMover);

        InitShow();

        // The console stays hidden until UpdateUnlocks or the purchase coroutine turns both back
        // on.
        _ButtonsMover.SetVisible(false);
        _FadeButtonsConsole.SetVisible(false);

        // Disabling the component does not stop the coroutines started later, since Unity runs
        // coroutines on disabled behaviours of an active object.
        enabled = false;

        // getVipStage must return 1 to 9; any other number misses the dictionary and throws
        // KeyNotFoundException.
        if (Promocje.singleton.isVipAvailable())
        {
            m_vAllButtonsSelectStage["BtnStage"+Promocje.singleton.getVipStage()].SetIconVisible("VIP", true);
        }

        if (EventDialogActivated != null)
            EventDialogActivated();
    }
    
    /// <summary>
    /// Picks the focused button from the persisted selection: the hangar when HomeBaseSelected is
    /// set, otherwise by stage type. BONUS and unknown types fall back to stage 1 NORMAL and write
    /// that back to GameSettings. For example, SelectedStage 4 with NORMAL focuses "BtnStage4" and
    /// makes it visible. The hangar is refreshed in every case.
    /// </summary>
    void InitShow()
    {
        if (!HomeBaseSelected)
        {        
            switch (GameSettings.SelectedStageType)
            {
                case GameSettings.EStageType.NORMAL:
                    _ButtonsMover.SetFoucus("BtnStage" + GameSettings.SelectedStage);
                    m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].SetVisible(true);
                    break;

                case GameSettings.EStageType.BONUS:
                    Debug.LogWarning("Uzupelnic Bonusy");
                    GameSettings.SelectedStage = 1;
                    GameSettings.SelectedStageType = GameSettings.EStageType.NORMAL;
                    _ButtonsMover.SetFoucus("BtnStage" + GameSettings.SelectedStage);
                    m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].SetVisible(true);
                    break;

                case GameSettings.EStageType.TOURNAMENT:
                    _ButtonsMover.SetFoucus("BtnTournament");
                    m_vAllButtonsSelectStage["BtnTournament"].SetVisible(true);
                    break;

                default:
                    Debug.LogWarning("Nieznany typ -> " + GameSettings.SelectedStageType);
                    GameSettings.SelectedStage = 1;
                    GameSettings.SelectedStageType = GameSettings.EStageType.NORMAL;
                    _ButtonsMover.SetFoucus("BtnStage" + GameSettings.SelectedStage);
                    m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].SetVisible(true);
                    break;
            }   
        }
        else
        {
            _ButtonsMover.SetFoucus("BtnHangar");
            m_vAllButtonsSelectStage["BtnHangar"].SetVisible(true);
        }

        m_vAllButtonsSelectStage["BtnHangar"].Refresh();
    }

    protected override void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera)
    {
        // BtnBack and any unmatched name do nothing here.
        switch (coDialogComponent.name)
        {
            case "BtnStage1":
                EvStagePressed(1);
                break;

            case "BtnStage2":
                EvStagePressed(2);
                break;

            case "BtnStage3":
                EvStagePressed(3);
                break;

            case "BtnStage4":
                EvStagePressed(4);
                break;

            case "BtnStage5":
                EvStagePressed(5);
                break;

            case "BtnStage6":
                EvStagePressed(6);
                break;

            case "BtnStage7":
                EvStagePressed(7);
                break;

            case "BtnStage8":
                EvStagePressed(8);
                break;

            case "BtnStage9":
                EvStagePressed(9);
                break;

            case "BtnTournament":
                EvTournamentPressed(1);
                break;

            case "BtnHangar":
                EvBtnHangarPressed();
                break;

            case "BtnBack":
                break;

            default:
                break;
        }
    }

    void EvStagePressed(int nStageNr)
    {
        // The FadeScreen check keeps a second press from starting another fade while one is
        // running. Removing before adding leaves exactly one subscription, and the handler also
        // removes itself when it runs.
        if (m_vAllButtonsSelectStage["BtnStage" + nStageNr].IsPlayable && !TSingleton<FadeScreen>.singleton.Visible)
        {            
            FadeScreen.EventEndShowing -= EvFadeToDialogSelectDifficultyCompleted;
            FadeScreen.EventEndShowing += EvFadeToDialogSelectDifficultyCompleted;

            TSingleton<FadeScreen>.singleton.Visible = true;        
        }
        else if (m_vAllButtonsSelectStage["BtnStage" + nStageNr].RequireIAPToPlay)
        {
            StartCoroutine(DelayedPuchaseFullVersion());
        }
    }

    /// <summary>
    /// Input is blocked for one second before the purchase request and re-enabled just before it.
    /// </summary>
    IEnumerator DelayedPuchaseFullVersion()
    {
        GameInput.IsActive = false;

        yield return new WaitForSeconds(1);

        GameInput.IsActive = true;

        TSingleton<IDInAppManager>.singleton.PurchaseProduct("pl.lorlarix.skyforcehdtv.full");
    }

    /// <summary>
    /// The tournament loads GameSettings.SelectedStageName directly, with no difficulty dialog; the
    /// difficulty was forced to Default when the tournament took focus.
    /// </summary>
    void EvTournamentPressed(int nStageNr)
    {
        if (m_vAllButtonsSelectStage["BtnTournament"].IsPlayable)
        {
            audio.Play();

            if (EventBtnStartTournamentPressed != null)
                EventBtnStartTournamentPressed();

            TSingleton<FadeScreen>.singleton.LoadLevel(GameSettings.SelectedStageName, true, true, true);
        }
    }

    /// <summary>
    /// The cast assumes the hangar entry is a BtnSelectHomeBase; otherwise it yields null and the
    /// next access throws.
    /// </summary>
    void EvBtnHangarPressed()
    {
        (m_vAllButtonsSelectStage["BtnHangar"] as BtnSelectHomeBase).IconNewItemAvailableVisible = false;

        FadeScreen.EventEndShowing -= EvFadeToDialogUpgradeShopCompleted;
        FadeScreen.EventEndShowing += EvFadeToDialogUpgradeShopCompleted;

        TSingleton<FadeScreen>.singleton.Visible = true;
    }

    public override void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId)
    {
        base.EvGamePadButtonPressed(eButton, nGamePadId);

        // B goes back to MainMenu through EvKeyESCPressed.
        if (eButton == GamePad.EGamePadButton.ButtonB)
        {
            EvKeyESCPressed();
        }
        else if (eButton == GamePad.EGamePadButton.ButtonX)
        {
            // X and remote X open the hangar only while _BtnX is enabled and no fade is running;
            // Start disables _BtnX while either tutorial is pending.
            if (_BtnX.Enabled && !TSingleton<FadeScreen>.singleton.Visible)
            {
                (m_vAllButtonsSelectStage["BtnHangar"] as BtnSelectHomeBase).IconNewItemAvailableVisible = false;

                TSingleton<DialogManager>.singleton.PlayDefaultSfxBtnBackPressed();
                EvBtnHangarPressed();               
            }
        }
        else if (eButton == GamePad.EGamePadButton.ButtonRemoteX)
        {
            if (_BtnX.Enabled && !TSingleton<FadeScreen>.singleton.Visible)
            {
                (m_vAllButtonsSelectStage["BtnHangar"] as BtnSelectHomeBase).IconNewItemAvailableVisible = false;

                TSingleton<DialogManager>.singleton.PlayDefaultSfxBtnBackPressed();
                EvBtnHangarPressed();               
            }
        }
    }

    /// <summary>
    /// Runs on each focus change. It scrolls StagesMover and records the choice in GameSettings,
    /// which InitShow reads the next time the dialog is shown.
    /// </summary>
    void EvStageSelected(int nStageNr)
    {
        _StagesMover.MoveTo(m_vAllButtonsSelectStage["BtnStage" + nStageNr].LocalPosition);
        GameSettings.SelectedStage = nStageNr;
        GameSettings.SelectedStageType = GameSettings.EStageType.NORMAL;
        HomeBaseSelected = false;
    }

    void EvTournamentSelected(int nStageNr)
    {
        _StagesMover.MoveTo(m_vAllButtonsSelectStage["BtnTournament"].LocalPosition);
        GameSettings.SelectedStage = nStageNr;
        GameSettings.SelectedStageType = GameSettings.EStageType.TOURNAMENT;
        GameSettings.SelectedDifficulty = EGameDifficulty.Default;
        HomeBaseSelected = false;
    }

    /// <summary>
    /// The stage number in GameSettings is left as it was, so only HomeBaseSelected marks the
    /// hangar focus.
    /// </summary>
    void EvHomeBaseSelected()
    {
        HomeBaseSelected = true;
        _StagesMover.MoveTo(m_vAllButtonsSelectStage["BtnHangar"].LocalPosition);
    }

    void EvComponentSelected(Transform coComponent)
    {
        // A null transform, meaning no focus, is ignored.
        if (coComponent != null)
        {
            switch (coComponent.name)
            {
                case "BtnStage1":
                    EvStageSelected(1);
                    break;

                case "BtnStage2":
                    EvStageSelected(2);
                    break;

                case "BtnStage3":
                    EvStageSelected(3);
                    break;

                case "BtnStage4":
                    EvStageSelected(4);
                    break;

                case "BtnStage5":
                    EvStageSelected(5);
                    break;

                case "BtnStage6":
                    EvStageSelected(6);
                    break;

                case "BtnStage7":
                    EvStageSelected(7);
                    break;

                case "BtnStage8":
                    EvStageSelected(8);
                    break;

                case "BtnStage9":
                    EvStageSelected(9);
                    break;

                case "BtnTournament":
                    EvTournamentSelected(1);                  
                    break;

                case "BtnHangar":
                    EvHomeBaseSelected();
                    break;
            }
        }
    }

    /// <summary>
    /// Runs once the screen is fully covered. It unsubscribes first so later fades do not reopen
    /// the difficulty dialog, then swaps dialogs and starts fading back.
    /// </summary>
    void EvFadeToDialogSelectDifficultyCompleted()
    {
        FadeScreen.EventEndShowing -= EvFadeToDialogSelectDifficultyCompleted;
        Visible = false;
        TSingleton<DialogManager>.singleton.ShowDialog("DialogSelectDifficulty");
        TSingleton<FadeScreen>.singleton.Visible = false;
    }

    void EvFadeToDialogUpgradeShopCompleted()
    {
        FadeScreen.EventEndShowing -= EvFadeToDialogUpgradeShopCompleted;
        // While the hangar tutorial is pending, this undoes what UpdateUnlocks applied: stages 1
        // and 2 and X are re-enabled and the hangar prompt is hidden. The tutorial flag itself is
        // not changed here.
        if (PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1)
        {
            m_vAllButtonsSelectStage["BtnStage1"].Enabled = true;
            m_vAllButtonsSelectStage["BtnStage2"].Enabled = true;
            _PopUpHangarUnlocked.HideNow();
            _BtnX.Enabled = true;
        }

        Visible = false;
        TSingleton<DialogManager>.singleton.ShowDialog("DialogUpgradeShopConsole");
        TSingleton<FadeScreen>.singleton.Visible = false;
    }
    
    void EvFadeScreenEndHiding()
    {
        FadeScreen.EventEndHiding -= EvFadeScreenEndHiding;
        StartCoroutine(UpdateUnlocks());
    }

    public override void EvKeyESCPressed()
    {
        base.EvKeyESCPressed();
        TSingleton<FadeScreen>.singleton.LoadLevel("MainMenu", true, false, false);
    }
    
    /// <summary>
    /// Runs with input off through several phases. First, medals pending on the selected stage are
    /// awarded one by one, difficulty unlocks are shown and the event is raised. Next, each
    /// just-unlocked stage gets a pop-up, then the nightmare pop-up plays, then the hangar tutorial
    /// prompt. Each while-Visible loop waits frame by frame for a pop-up to close before the next
    /// phase starts.
    /// </summary>
    IEnumerator UpdateUnlocks()
    {
        GameInput.IsActive = false;

        // The final 0.4 s pause happens only when medals were awarded and no later pop-up
        // appeared, because every pop-up path clears this flag.
        bool do_last_delay = false;

        if (m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].HasMissionsJustCompleted)
        {
            do_last_delay = true;

            if (_DelayToStartShowingMedals > 0)
            {
                yield return new WaitForSeconds(_DelayToStartShowingMedals);
            }
                        
            // UpdatetMissionJustUnlocked has to consume one pending mission per call, or this loop
            // never ends. There is no wait after the last one, so three pending medals give two
            // waits of _DelayBtwShowingMedals.
            while (m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].HasMissionsJustCompleted)
            {
                m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].UpdatetMissionJustUnlocked();

                if (m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].HasMissionsJustCompleted)
                    yield return new WaitForSeconds(_DelayBtwShowingMedals);
            }

            if (m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].HasDifficultiesJustUnlocked())
            {
                yield return new WaitForSeconds(_DelayBtwShowingMedals);
                m_vAllButtonsSelectStage["BtnStage" + GameSettings.SelectedStage].UpdatetDifficultiesJustUnlocked(GameSettings.SelectedStage);
            }

            if (EventEndAwardingMedalsCompleted != null)
                EventEndAwardingMedalsCompleted(TotalNumMedals);
        }

        // Several stages can unlock together; each one reuses _PopUpStageUnlocked, so a later Show
        // restarts the same pop-up.
        for (int i = 1; i <= 9; ++i)
        {
            if (m_vAllButtonsSelectStage["BtnStage" + i].IsStageJustUnlocked)
            {
                do_last_delay = false;
                yield return new WaitForSeconds(_DelayToStartShowingUnlockedStages);

                m_vAllButtonsSelectStage["BtnStage" + i].SetUnlocked();

                // D2 pads the stage number, so stage 3 reads "03" in the localized text.
                _PopUpStageUnlocked.Show(string.Format(TSingleton<LocalizationManager>.singleton.GetText("ID_STAGE_UNLOCKED"), m_vAllButtonsSelectStage["BtnStage" + i].StageNr.ToString("D2")));
            }
        }

        while (_PopUpStageUnlocked.Visible)
        {
            yield return null;
        }

        if (m_bShowDialogNightmareUnlocked)
        {
            do_last_delay = false;
            yield return new WaitForSeconds(_DelayToStartShowingNightmareUnlocked);

            EvShowPopUpNightmareUnlocked();            
        }

        while (_PopUpNightmareUnlocked.Visible)
        {
            yield return null;
        }

        // The prompt appears once the first-play tutorial is done but the hangar tutorial is not.
        // Stages 1 and 2 are disabled so the hangar is the way forward, and
        // EvFadeToDialogUpgradeShopCompleted restores them.
        if (PlayerPrefsWrapper.GetInt("TutFirstPlay", 1) == 0 && PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1)
        {
            yield return new WaitForSeconds(0.25f);

            _PopUpHangarUnlocked.Show(TSingleton<LocalizationManager>.singleton.GetText("ID_TUTORIAL_HANGAR_UNLOCKED"));

            m_vAllButtonsSelectStage["BtnStage1"].Enabled = false;
            m_vAllButtonsSelectStage["BtnStage2"].Enabled = false;

            (m_vAllButtonsSelectStage["BtnHangar"] as BtnSelectHomeBase)._StageIcon.ShowState(StageDataConsole.EStageStatus.UNLOCKED);
            (m_vAllButtonsSelectStage["BtnHangar"] as BtnSelectHomeBase).IconNewItemAvailableVisible = true;

            do_last_delay = false;
        }

        while (_PopUpHangarUnlocked.Visible)
        {
            yield return null;
        }

        if(do_last_delay)
			yield return new WaitForSeconds(0.4f);

        GameInput.IsActive = true;
        _ButtonsMover.Visible = true;
        _FadeButtonsConsole.Visible = true;
    }

    /// <summary>
    /// Re-reads stage 3's status after a purchase. If it is newly unlocked, the console is hidden,
    /// the pop-up plays and the coroutine waits for it to close. The focused button is captured
    /// first and reselected afterwards so focus returns to where it was.
    /// </summary>
    IEnumerator UpdateUnlocksAfterPurchaseFull()
    {
        GameInput.IsActive = false;

        TButtonsMover.ButtonData vFocusBtn = _ButtonsMover.GetFocusBtn();

        m_vAllButtonsSelectStage["BtnStage3"].InitStatus(this);
       
        if (m_vAllButtonsSelectStage["BtnStage3"].IsStageJustUnlocked)
        {
            _ButtonsMover.Visible = false;
            _FadeButtonsConsole.Visible = false;

            yield return new WaitForSeconds(_DelayToStartShowingUnlockedStages);

            m_vAllButtonsSelectStage["BtnStage3"].SetUnlocked();

            _PopUpStageUnlocked.Show(string.Format(TSingleton<LocalizationManager>.singleton.GetText("ID_STAGE_UNLOCKED"), m_vAllButtonsSelectStage["BtnStage3"].StageNr.ToString("D2")));

            while (_PopUpStageUnlocked.Visible)
            {
                yield return null;
            }
        }

        _ButtonsMover.Visible = true;
        _FadeButtonsConsole.Visible = true;

        if (vFocusBtn != null)
            vFocusBtn.Selected = true;

        GameInput.IsActive = true;
    }

    void EvShowPopUpNightmareUnlocked()
    {
        _PopUpStageUnlocked.EventEndShowingMsg -= EvShowPopUpNightmareUnlocked;        
        // Clearing the flag keeps the nightmare pop-up to one showing per Start.
        m_bShowDialogNightmareUnlocked = false;
        _PopUpNightmareUnlocked.Show(TSingleton<LocalizationManager>.singleton.GetText("ID_NIGHTMARE_MODE"));
    }

    void EvEndAnimationIntro()
    {
    }

    void EvPurchaseSuccesfull(bool bSuccess)
    {
        // A failed purchase leaves the screen as it is.
        if (bSuccess)
        {
            StartCoroutine(UpdateUnlocksAfterPurchaseFull());
        }
    }
}
