/*
 * Fills a between-levels dialog with one of three panels each time it becomes visible: a gameplay
 * hint, an animated comparison of two players' statistics, or a news item. Showing the dialog
 * calls onBecomeVisible, which asks HerokuStatistics for its next data, chooses a panel and calls
 * the matching Prepare method, which switches the other panel roots off. The stats panel tweens
 * the LeftBarScale and RightBarScale properties, whose setters resize the bars. The static
 * EventEndAnimatingStats is raised when the right bar tween completes, or at once when news is
 * shown instead of stats. Hint progress persists between runs in player prefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogNews : TDialog
{
    public static bool IsFromMainMenu = false;
    #region Stats

    public GameObject _StatsRoot;
    public GameObject _CircleL, _CircleR;
    public GameObject _BarL, _BarR;
    public GameObject _AvatarPivotL, _AvatarPivotR;
    public TextMesh _AliasL, _AliasR;
    public GameObject _AvatarL, _AvatarR;
    public TextMesh _ValueL, _ValueR;
    public GameObject _IconL, _IconR;
    public TextMesh _Title;
    public Texture2D[] _Icons;

    /// <summary>
    /// Raised after the right stats bar finishes tweening, or immediately from onBecomeVisible when
    /// the news panel is chosen; the hint path returns before raising it.
    /// </summary>
    public static event System.Action EventEndAnimatingStats;
    #endregion

    #region News
    public GameObject _NewsRoot;
    public GameObject _NewsAvatar;
    public GameObject _NewsBossAvatar;
    public TextMesh _NewsAlias;
    private string _NewsText_Stage_orginal_text=null;
    public TextMesh _NewsText_Stage;
    private string _NewsText_Diff_orginal_text=null;
    public TextMesh _NewsText_ShipLost;

    public GameObject _ExtraPlaneRoot;
    public GameObject _ExtraPlaneAvatar;
    public TextMesh _ExtraPlaneAlias;
    #endregion
    #region Hints
    [Space(10)]
    [Header("Hints")]
    public GameObject _HintsRoot;
    public GameObject _HintTextRoot;
    public GameObject _HintImageRoot;
    public GameObject _HintImagePad;
    public GameObject _HintImageRemote;
    public TextMesh _HintTexts;
    /// <summary>
    /// Localization keys of the tutorial hints, shown in array order, one per showing, until the
    /// persisted HintID counter passes the end; after that, random hints are drawn from this list
    /// plus unlocked extras.
    /// </summary>
    public string[] _TutorialoweHintsy;
    [Header("Debug")]
    [Space(10)]
    [Space(10)]
    public eDebugNewsType _DebugNewsType;
    public enum eDebugNewsType
    {
        None = 0,
        Hint = 1,
        Stats = 2,
        News = 3,
        Rescue = 4
    }
    #endregion
    private float m_fRightBarScale;
    /// <summary>
    /// Sum of both statistic values, clamped to at least 1 in PrepareStats, so bar fractions are
    /// ValueL / m_fBarSum and ValueR / m_fBarSum, and a 0 and 0 pair gives empty bars instead of a
    /// division by zero.
    /// </summary>
    private float m_fBarSum;

    private float m_fLeftBarScale;
    private bool m_bAnimateBars = false;
    private bool m_bNewsAvailable;
    private bool m_bStatsAvailable;
    private bool m_bHintsAvailable;
    /// <summary>
    /// Keeps its text between showings, because the image branch of PrepareHint does not overwrite
    /// it.
    /// </summary>
    private string m_strHintText = string.Empty;

    /// <summary>
    /// The setters apply the scale immediately, so the Go tweens in PrepareStats, which address
    /// these properties by name, animate the bars by writing them every frame; renaming the
    /// properties breaks the tweens.
    /// </summary>
    public float LeftBarScale
    {
        get { return m_fLeftBarScale; }
        set
        {
            m_fLeftBarScale = value;
            SetBarScaleLeft(m_fLeftBarScale);
        }
    }
    public float RightBarScale
    {
        get { return m_fRightBarScale; }
        set
        {
            m_fRightBarScale = value;
            SetBarScaleRight(m_fRightBarScale);
        }

    }
    public override void Awake()
    {
        _NewsText_Stage_orginal_text = _NewsText_Stage.text;
        base.Awake();
    }



    protected override void Start()
    {

        base.Start();
        // Points gamepad focus at the BtnNext component from the start.
        SetGamePadSetFocus(GetDialogComponent("BtnNext"));
    }

    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            base.Visible = value;
            // Panel selection runs on every show, so each showing may pick different content and
            // may advance the hint counter.
            if (value)
            {
                onBecomeVisible();
            }
        }
    }

    private void PrepareHint()
    {
        _NewsRoot.gameObject.SetActive(false);
        _ExtraPlaneRoot.gameObject.SetActive(false);
        _StatsRoot.gameObject.SetActive(false);
        _HintsRoot.gameObject.SetActive(true);

        // HintID counts the tutorial hints already shown; for example, with 5 tutorial keys it
        // goes 0 to 4, showing each in turn, then stays at 5 and random hints take over.
        int nHintId = PlayerPrefsWrapper.GetInt("HintID", 0);

        List<string> oHintsList = new List<string>();
        oHintsList.AddRange(_TutorialoweHintsy);


        if (nHintId < oHintsList.Count)
        {
            m_strHintText = LocalizationManager.singleton.GetText(oHintsList[nHintId]);
            nHintId++;
            PlayerPrefsWrapper.SetInt("HintID", nHintId);

            _HintTextRoot.SetActive(true);
            _HintImageRoot.SetActive(false);
        }
        else
        {

            // Add dište?ov? hinty podle toho, co m?? odemknuté.
            if (SaveGame.UpgradeLevelLaser >= 0)
            {
                // Each extra hint joins the pool only when its upgrade level is 0 or more.
                oHintsList.Add("ID_HINT_08");
            }
            if (SaveGame.UpgradeLevelMegaBomb >= 0)
            {
                oHintsList.Add("ID_HINT_09");
            }
            if (SaveGame.UpgradeLevelEnergyShield >= 0)
            {
                oHintsList.Add("ID_HINT_10");
            }
            if (SaveGame.UpgradeLevelEnergyShield >= 0 || SaveGame.UpgradeLevelMegaBomb >= 0 || SaveGame.UpgradeLevelLaser >= 0)
            {
                oHintsList.Add("ID_HINT_11");
            }
            if (GameSettings.IsStageCompleted(GameSettings.EStageType.NORMAL, 5))
            {
                oHintsList.Add("ID_HINT_12");
            }

            // The card hint is considered only when the CardsManager singleton already exists, so
            // its lookup is never reached otherwise.
            if (CardsManager.IsSingletonCreated)
                if (CardsManager.singleton.GetNumCollectedCards("Card02WingmanLeft") > 0 || CardsManager.singleton.GetNumCollectedCards("Card03WingmanRight") > 0)
                {
                    oHintsList.Add("ID_HINT_13");
                }

            int nRandomHintInt = 0;
            bool bShowRemoteIcons = false;
            // When the prefs flag for the current controller type is set, the index is pushed to
            // Count, which forces the image branch below and shows the picture matching that
            // controller.
            if (((GameInput.DefaultGamePadType == GamePad.GamePadControllerType.GamePad && PlayerPrefsWrapper.GetInt("ShowRemoteIcons_Pad", 0) == 1)||
                (GameInput.DefaultGamePadType == GamePad.GamePadControllerType.Remote && PlayerPrefsWrapper.GetInt("ShowRemoteIcons_Remote", 0)==1))
                )
            {
                // Wants to know if the remote is connected.
                nRandomHintInt = oHintsList.Count; // Leave a possibility to show image, when index is out of small hint range.
                bShowRemoteIcons = true;
            }
            else if (SaveGame.UpgradeLevelLaser >= 0 || SaveGame.UpgradeLevelEnergyShield >= 0 || SaveGame.UpgradeLevelMegaBomb >= 0)
            {
                nRandomHintInt = 0;

                if (PlayerPrefsWrapper.GetInt("ShowHint_Laser", 0) == 1 && SaveGame.UpgradeLevelLaser >= 0)
                {
                    // Each one-shot flag is cleared after use, and each branch repeats the unlock
                    // check that added its key above, so IndexOf finds the key rather than
                    // returning -1.
                    nRandomHintInt = oHintsList.IndexOf("ID_HINT_08");
                    PlayerPrefsWrapper.SetInt("ShowHint_Laser", 0);
                }
                else if (PlayerPrefsWrapper.GetInt("ShowHint_EShield", 0) == 1 && SaveGame.UpgradeLevelEnergyShield >= 0)
                {
                    nRandomHintInt = oHintsList.IndexOf("ID_HINT_10");
                    PlayerPrefsWrapper.SetInt("ShowHint_EShield", 0);
                }
                else if (PlayerPrefsWrapper.GetInt("ShowHint_MBomb", 0) == 1 && SaveGame.UpgradeLevelMegaBomb >= 0)
                {
                    nRandomHintInt = oHintsList.IndexOf("ID_HINT_09");
                    PlayerPrefsWrapper.SetInt("ShowHint_MBomb", 0);
                }
                else
                {
                    // The integer Range excludes its upper bound, so indices run from 0 to Count,
                    // and Count selects the image. For example, 5 tutorial keys plus ID_HINT_08
                    // and ID_HINT_11 give Count 7 and a 1 in 8 chance of the image.
                    nRandomHintInt = UnityEngine.Random.Range(0, (oHintsList.Count + 1));
                }

            }
            else
            {
                // The bound here omits Count itself, leaving no extra slot for the image as in the
                // upgrade branch above.
                nRandomHintInt = UnityEngine.Random.Range(0, oHintsList.Count);
            }

            if (nRandomHintInt < oHintsList.Count)
            {
                _HintTextRoot.SetActive(true);
                _HintImageRoot.SetActive(false);
                m_strHintText = LocalizationManager.singleton.GetText(oHintsList[nRandomHintInt]);
            }
            else
            {
                _HintTextRoot.SetActive(false);
                _HintImageRoot.SetActive(true);
                if (bShowRemoteIcons)
                {
                    _HintImagePad.SetActive(GameInput.DefaultGamePadType == GamePad.GamePadControllerType.GamePad);
                    _HintImageRemote.SetActive(GameInput.DefaultGamePadType == GamePad.GamePadControllerType.Remote );
                }
                else
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        _HintImagePad.SetActive(true);
                        _HintImageRemote.SetActive(false);
                    }
                    else
                    {
                        _HintImagePad.SetActive(false);
                        _HintImageRemote.SetActive(true);
                    }
            }
        }
        // In the image branch this writes the earlier hint text, but its root is hidden.
        _HintTexts.text = m_strHintText;
    }

    private void PrepareStats()
    {
        _StatsRoot.SetActive(true);
        _NewsRoot.gameObject.SetActive(false);
        _ExtraPlaneRoot.gameObject.SetActive(false);
        _HintsRoot.gameObject.SetActive(false);



        IDGameCenterWrapper.GCFriend oFriend = HerokuStatistics.stats_friend;
        if (HerokuStatistics.singleton != null)
        {
            if (HerokuStatistics.AvatarL != null)
            {
                _AvatarL.renderer.material.SetTexture("_MainTex", HerokuStatistics.AvatarL);
            }
            if (HerokuStatistics.AvatarR != null)
            {
                _AvatarR.renderer.material.SetTexture("_MainTex", HerokuStatistics.AvatarR);
            }


            _AliasL.text = HerokuStatistics.singleton.AliasL.ToUpper();
            _AliasR.text = HerokuStatistics.singleton.AliasR.ToUpper();
            // A value with a fractional part gets one decimal and a whole one gets none; for
            // example, 12.5 shows "12.5" and 12 shows "12".
            if ((HerokuStatistics.singleton.ValueL - Mathf.Floor(HerokuStatistics.singleton.ValueL)) > float.Epsilon)
            {
                _ValueL.text = HerokuStatistics.singleton.ValueL.ToString("0.0"); ;
            }
            else
            {
                _ValueL.text = HerokuStatistics.singleton.ValueL.ToString("0");
            }
            if ((HerokuStatistics.singleton.ValueR - Mathf.Floor(HerokuStatistics.singleton.ValueR)) > float.Epsilon)
            {
                _ValueR.text = HerokuStatistics.singleton.ValueR.ToString("0.0"); ;
            }
            else
            {
                _ValueR.text = HerokuStatistics.singleton.ValueR.ToString("0");
            }
            // Places the left icon to the left of the left value text, offset by the text's
            // rendered width plus 4.5 units.
            _IconL.transform.localPosition = -(Vector3.right * (_ValueL.renderer.bounds.size.x + 4.5f));

            m_fBarSum = Mathf.Max(HerokuStatistics.singleton.ValueL + HerokuStatistics.singleton.ValueR, 1);

            _Title.text = HerokuStatistics.singleton.Title.ToUpper();
            // Both bars start at zero height, then tween to full scale over 0.6 s after a 0.4 s
            // delay; only the right tween's completion raises the end event.
            LeftBarScale = 0;
            RightBarScale = 0;
            Go.to(this, 0.6f, new GoTweenConfig().floatProp("LeftBarScale", 1).setDelay(0.4f).setEaseType(GoEaseType.SineOut));
            Go.to(this, 0.6f, new GoTweenConfig().floatProp("RightBarScale", 1).setDelay(0.4f).setEaseType(GoEaseType.SineOut).onComplete((done) => {
                EvEndAnimatingStats();
            }));
            m_bAnimateBars = true;
            // The statistic type, cast to int, indexes _Icons, so the array needs an entry for
            // every type value.
            _IconL.renderer.material.SetTexture("_MainTex", _Icons[(int)HerokuStatistics.singleton.type]);
            _IconR.renderer.material.SetTexture("_MainTex", _Icons[(int)HerokuStatistics.singleton.type]);


        }


    }


    private void PrepareNews()
    {
        _NewsRoot.gameObject.SetActive(true);
        _StatsRoot.SetActive(false);
        _ExtraPlaneRoot.gameObject.SetActive(false);
        _HintsRoot.gameObject.SetActive(false);
        cNewsData oNewsData = HerokuStatistics.news;
        if (oNewsData != null)
        {
            // typ 0 is a stage result with the left player's avatar and alias, and typ 1 is an
            // extra-plane panel for a friend found by uid; other values leave the news root active
            // without updating it.
            if (oNewsData.typ == 0)
            {
                if (HerokuStatistics.AvatarL != null)
                {
                    _NewsAvatar.renderer.material.SetTexture("_MainTex", HerokuStatistics.AvatarL);
                }
                _NewsAlias.text = HerokuStatistics.singleton.AliasL.ToUpper();
                string[] strDiff = { string.Empty, "ID_M_071", "ID_M_072", "ID_M_073", "x" };

                // Builds the stage label, a two-digit stage number and a difficulty label; for
                // example, s = 3 gives "03". d indexes strDiff, so it must lie between 0 and 4.
                _NewsText_Stage.text = LocalizationManager.singleton.GetText("ID_GM_050") + " " + oNewsData.s.ToString("00") + " - " + LocalizationManager.singleton.GetText(strDiff[oNewsData.d]);

                Texture2D oTextureEvil = Avatars.GetEvilAvatar(oNewsData.s, 1);
                if (oTextureEvil != null)
                {
                    _NewsBossAvatar.renderer.material.SetTexture("_MainTex", oTextureEvil);
                }

                _NewsText_ShipLost.text = string.Format(LocalizationManager.singleton.GetText("ID_M_088"), oNewsData.n);
            }

            if (oNewsData.typ == 1)
            {
                // Swaps to the extra-plane root; if no friend matches the uid, its avatar and
                // alias keep their earlier content.
                _ExtraPlaneRoot.gameObject.SetActive(true);
                _NewsRoot.gameObject.SetActive(false);

                IDGameCenterWrapper.GCFriend goFriend = FriendsManager.singleton.GetAppFriend(oNewsData.uid);
                if (goFriend != null)
                {
                    if (goFriend._Avatar != null)
                    {
                        _ExtraPlaneAvatar.renderer.material.SetTexture("_MainTex", goFriend._Avatar);
                    }
                    _ExtraPlaneAlias.text = goFriend._Alias.ToUpper();
                }
            }

        }



    }
    private void onBecomeVisible()
    {
        // All three flags reset on each show, so the choice depends only on the data checked
        // below.
        m_bNewsAvailable = false;
        m_bHintsAvailable = false;
        m_bStatsAvailable = false;
        if (HerokuStatistics.singleton != null)
        {
            // Runs before reading stats_friend and news, so the checks see whatever it prepares.
            HerokuStatistics.singleton.PrepareNextStatistics();
        }

        if (HerokuStatistics.stats_friend != null)
        {
            m_bStatsAvailable = true;
        }
        if (HerokuStatistics.news != null)
        {
            m_bNewsAvailable = true;
        }
        if (!m_bStatsAvailable && !m_bNewsAvailable)
        {
            m_bHintsAvailable = true;
        }
        else if (UnityEngine.Random.Range(0, 10) >= 8)
        {
            m_bHintsAvailable = true;
        }

        if (m_bHintsAvailable)
        {
            PrepareHint();
            return;
        }

        // When both stats and news exist, news wins.
        if (m_bStatsAvailable && m_bNewsAvailable)
        {
            m_bStatsAvailable = false;
        }

        if (m_bStatsAvailable)
        {
            PrepareStats();
        }
        if (m_bNewsAvailable)
        {
            PrepareNews();
        }


        // No stats tween runs on this path, so the end event is raised at once.
        if (!m_bStatsAvailable)
        {
            EvEndAnimatingStats();
        }

    }

    /// <summary>
    /// Bar height is ValueL / m_fBarSum scaled by the tween progress. For example, with L=3 and R=1
    /// at full progress, the left bar is 0.75 and its avatar sits at y = 59.25. Each pivot keeps its
    /// own x and z.
    /// </summary>
    private void SetBarScaleLeft(float scale)
    {
        float fScale = 1f * (HerokuStatistics.singleton.ValueL / m_fBarSum);

        fScale *= scale;
        _BarL.transform.localScale = new Vector3(1, fScale, 1);

        Vector3 p = _AvatarPivotL.transform.localPosition;
        p.y = fScale * 79;
        _AvatarPivotL.transform.localPosition = p;


    }
    /// <summary>
    /// Mirrors SetBarScaleLeft for the right bar and pivot, using ValueR.
    /// </summary>
    private void SetBarScaleRight(float scale)
    {
        float fScale = 1f * (HerokuStatistics.singleton.ValueR / m_fBarSum);

        fScale *= scale;
        _BarR.transform.localScale = new Vector3(1, fScale, 1);

        Vector3 p = _AvatarPivotR.transform.localPosition;
        p.y = fScale * 79;
        _AvatarPivotR.transform.localPosition = p;


    }
    /// <summary>
    /// The null check skips raising the static event when nothing has subscribed.
    /// </summary>
    private void EvEndAnimatingStats()
    {
        if (EventEndAnimatingStats != null)
        {
            EventEndAnimatingStats();
        }
    }
}
