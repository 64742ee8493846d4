/*
 * Tournament entry on the stage-select menu. Each frame it shows a countdown or a not-logged-in
 * notice, and it recolors the border, name and status from selection and tournament playability.
 * Init and InitStatus hand the number and dialog to the stage data, and the icon and status panel
 * then read that data. Playability is cached in m_bIsPlayable so Update recolors only when it
 * changes. Gamepad presses are handled here with their own sounds, and PlaySfxOnTouchDown is
 * emptied so the inherited press handling adds none.
 */
using UnityEngine;
using System;

public class BtnSelectTournament : BtnSelectStage
{
    public AudioClip _SfxStartTournament ;
    public TournamentStatusPanel   _TournamentStatusPanel;
    public TextMesh                _Status;

    public StageDataTournamentConsole  _StageData ;
    public StageIconTournament         _StageIcon ;

    private bool m_bIsPlayable ;

    public Color _ColorNotActiveSelected = Color.white;
    public Color _ColorNotActiveNotSelected = Color.red;
    public Color _ColorNameNotActiveSelected = Color.white;
    public Color _ColorNameNotActiveNotSelected = Color.red;

    public Color _ColorStatusActiveSelected = Color.white;
    public Color _ColorStatusActiveNotSelected = Color.white;
    public Color _ColorStatusNotActiveSelected = Color.red;
    public Color _ColorStatusNotActiveNotSelected = Color.red;

    public override int TotalNumMedals { get { return _StageData.TotalNumMedals ;  } }

    public override bool IsPlayable { get { return _StageData.IsPlayable; } }
    public override bool IsStageCompleted
    {
        get { return _StageData.IsCompleted; } 
    }

    public override Vector3 LocalPosition
    {
        get { return _StageIcon.transform.localPosition; }
    }

    private void Update()
    {

        if (IDGameCenterWrapper.singleton.IsLoggedIn)
        {
            float secondsLeft  = (float)Tournament.singleton.getTimeSpan().TotalSeconds; // getting actual tournament timeSpan
            float secondsLeftT  = (float)Tournament.singleton.getTotalTimeSpan().TotalSeconds; // getting total time the tournament is alive
            // Remaining seconds are rounded up to whole seconds, e.g. 3725.2 becomes 3726 and
            // shows as 01:02:06; a zero or negative span shows 00:00:00.
            TimeSpan time = new TimeSpan(0,0,Mathf.CeilToInt((float)secondsLeft));
            if (_StageData.IsTournamentActive) // if the tournament is active
            {
                if (time.TotalSeconds > 0) // timeSpan > 0 if tournament is ONGOING
                {
                    // Hours come from TotalHours, so they do not wrap at a day: 90000 seconds
                    // shows as 25:00:00, and spans of 100 hours or more take three digits.
                    _Status.text = Mathf.FloorToInt((float) time.TotalHours).ToString("D2") + ":" + time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2");
                    // visualize the "hour:minute" countdown
                }
                else
                {
                    _Status.text = "00:00:00";
                }

                _Status.SetColorKeepAlpha(m_bIsSelected ? _ColorStatusActiveSelected : _ColorStatusActiveNotSelected);
            }
            else  // the tournament is not alive now
            {
                if (time.TotalSeconds > 0) // time to the next tournament
                {
                    _Status.text = Mathf.FloorToInt((float)time.TotalHours).ToString("D2") + ":" + time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2");
                    // visualize the countdown
                }
                else
                {
                    _Status.text = "00:00:00";
                }
                _Status.SetColorKeepAlpha(m_bIsSelected ? _ColorStatusNotActiveSelected : _ColorStatusNotActiveNotSelected);
            }
        }
        else
        {
            // Without a login the status shows the localized notice in the inactive colors.
            _Status.text = LocalizationManager.singleton.GetText("ID_NOT_LOGGED");
            _Status.SetColorKeepAlpha(m_bIsSelected ? _ColorStatusNotActiveSelected : _ColorStatusNotActiveNotSelected);
        }

        // Recolors only on a playability change; the status color set above each frame can be
        // replaced here with the playability-based one.
        if (m_bIsPlayable != IsPlayable)
        {
            m_bIsPlayable = IsPlayable ;

            if (_BorderGUI != null)
                _BorderGUI.renderer.material.SetColorKeepAlpha(m_bIsSelected ? m_bIsPlayable ? _ColorSelected : _ColorNotActiveSelected : m_bIsPlayable ? _ColorNotSelected : _ColorNotActiveNotSelected);
            _Name.SetColorKeepAlpha(m_bIsSelected ? m_bIsPlayable ? _ColorNameSelected : _ColorNameNotActiveSelected : m_bIsPlayable ? _ColorNameNotSelected : _ColorNameNotActiveNotSelected);
            _Status.SetColorKeepAlpha(m_bIsSelected ? m_bIsPlayable ?  _ColorStatusActiveSelected : _ColorStatusNotActiveSelected : m_bIsPlayable ? _ColorStatusActiveNotSelected : _ColorStatusNotActiveNotSelected);
        }
    }

    /// <summary>
    /// Does not call base.Init: the label is a fixed localized text instead of a numbered one, and
    /// the stage data and icon are initialized before the number is stored.
    /// </summary>
    public override void Init(int nStageNr, DialogSelectStageConsole coDialog)
    {
        _StageData.Init(nStageNr, coDialog);
        _StageIcon.Init(_StageData) ;
        m_nStageNr = nStageNr;
        _Name.text = LocalizationManager.singleton.GetText("ID_M_008");
        SetSelected(false);
        // Caches playability after SetSelected so Update starts comparing from the initial value.
        m_bIsPlayable = IsPlayable ;
    }

    public override void InitStatus(DialogSelectStageConsole coDialog)
    {
        base.InitStatus(coDialog);
        _StageData.InitState(coDialog) ;
        _StageIcon.InitState(_StageData);
        _TournamentStatusPanel.Init(_StageData);
    }

    protected override void SetSelected(bool bSelected)
    {
        m_bIsSelected = bSelected;

        // Border and name colors use the live IsPlayable, while the status color below uses the
        // cached m_bIsPlayable.
        if (_BorderGUI != null)
            _BorderGUI.renderer.material.SetColorKeepAlpha(m_bIsSelected ? IsPlayable? _ColorSelected : _ColorNotActiveSelected : IsPlayable ? _ColorNotSelected :_ColorNotActiveNotSelected);
        _Name.SetColorKeepAlpha(m_bIsSelected ? IsPlayable ? _ColorNameSelected : _ColorNameNotActiveSelected : IsPlayable ? _ColorNameNotSelected : _ColorNameNotActiveNotSelected);
        if (_StageData != null)
            _StageData.Selected = m_bIsSelected;
        if (_StageIcon != null)
            _StageIcon.Selected = m_bIsSelected ;
        _TournamentStatusPanel.Selected = bSelected;
        _Status.SetColorKeepAlpha(m_bIsSelected ? m_bIsPlayable ? _ColorStatusActiveSelected : _ColorStatusNotActiveSelected : m_bIsPlayable ? _ColorStatusActiveNotSelected : _ColorStatusNotActiveNotSelected);

        if (bSelected)
        {
            // Button A shows only when the tournament is playable and X always shows; deselection
            // leaves both buttons untouched.
            _BtnA.Visible = IsPlayable;
            _BtnX.Visible = true;
            _AlignConsoleButtons.Align() ;
        }
    }

    public override void EvGamePadBtnDown(Action<TDialogComponent, int, Camera> performAction)
    {
        // Three cases: with enough stages completed but no login, the active sound plays and a
        // login starts; a tournament that is not playable plays the inactive sound; otherwise the
        // press goes to the base handling.
        if (_StageData.HasRequiredNumCompletedStages && !IDGameCenterWrapper.singleton.IsLoggedIn) // locked because user is not logged in
        {
            // Plays through this object's own AudioSource, with no default fallback.
            audio.clip = _SfxGamePadBtnDownActive ;
            audio.Play() ;

            IDGameCenterWrapper.singleton.LogIn(); // login now
        }
        else if (!IsPlayable)
        {
            audio.clip = _SfxGamePadBtnDownNotActive ;
            audio.Play() ;
        }
        else
        {
            // The clip is cleared before the base handling, whose sound call is the empty override
            // below.
            audio.clip = null;// no sound now!
            base.EvGamePadBtnDown(performAction);
        }
    }

    public override void PlaySfxOnTouchDown()
    {
        // we are doing our custom playing , no need to autoplay the audios in this class
    }
}
