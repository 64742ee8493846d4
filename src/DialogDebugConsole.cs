/*
 * A settings and progression panel whose four sliders step QualityManager's post-processing flag,
 * resolution index, quality level and anti-aliasing mode, and whose named buttons grant stars,
 * stage status and an IAP flag. Each slider handler compares Value with PrevValue on release to
 * find the drag direction and moves the stored setting by exactly one step. The Update*Slider
 * helpers then map the stored index back to 0..1, so the slider always rests on a valid step.
 * Resume, from its button or Escape, shows FadeScreen and waits for its end-of-showing event. That
 * event hides this dialog and opens DialogHelp.
 */
using UnityEngine;
using System;

public class DialogDebugConsole : TDialog
{
	/// <summary>
	/// Holds the component most recently passed to ButtonPressed.
	/// </summary>
	private TDialogComponent m_COLastPressedButton;
    
    /// <summary>
    /// Each slider's Value is on a 0..1 scale, and PrevValue holds the resting position that the
    /// release handlers compare against to find the drag direction.
    /// </summary>
    public SliderHorizontal _SliderQuality;
    public SliderHorizontal _SliderResolutionScale;
    public SliderHorizontal _SliderPostpro;
    public SliderHorizontal _SliderAntiAliasing;
	
	/// <summary>
	/// Raised on resume, after the fade screen has been shown and this dialog has subscribed to its
	/// end-of-showing event.
	/// </summary>
	public static event Action EventBtnResumePressed;
    
    
	public override void Awake()
	{
		base.Awake();

	}

	public override bool Visible
	{
		get { return base.Visible; }
		set 
        {
            base.Visible = value;
            
        }
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy();
		
		// Removes the same handlers that Start and EvBtnResumePressed add, so the static fade
		// event and the sliders keep no reference to a destroyed dialog.
		FadeScreen.EventEndShowing -= EvFadeScreenEndShowing;
        
        _SliderPostpro.EventBtnUp -= EvSliderPostproUp;
        _SliderPostpro.EventBtnClick -= EvSliderPostproClick;
        _SliderResolutionScale.EventBtnUp -= _EvSliderResolutionScaleUp;
        _SliderResolutionScale.EventBtnClick -= _EvSliderResolutionScaleClick;
        _SliderQuality.EventBtnUp -= _EvSliderQualityUp;
        _SliderQuality.EventBtnClick -= _EvSliderQualityClick;
        _SliderAntiAliasing.EventBtnUp -= _EvSliderAntiAliasingUp;
        _SliderAntiAliasing.EventBtnClick -= _EvliderAntiAliasingClick;
	}
	
	protected override void Start()
	{
		base.Start();
        
		Visible = false;
        
       
		GameInput.IsActive = true;
		
        _SliderPostpro.EventBtnUp += EvSliderPostproUp;
        _SliderPostpro.EventBtnClick += EvSliderPostproClick;
        _SliderResolutionScale.EventBtnUp += _EvSliderResolutionScaleUp;
        _SliderResolutionScale.EventBtnClick += _EvSliderResolutionScaleClick;
        _SliderQuality.EventBtnUp += _EvSliderQualityUp;
        _SliderQuality.EventBtnClick += _EvSliderQualityClick;
        _SliderAntiAliasing.EventBtnUp += _EvSliderAntiAliasingUp;
        _SliderAntiAliasing.EventBtnClick += _EvliderAntiAliasingClick;
		
		// Gamepad focus starts on the resume button.
		SetGamePadSetFocus(GetDialogComponent("BtnResume"));

        // Slider positions are loaded from QualityManager only when its singleton exists;
        // otherwise they keep their scene values.
        if (QualityManager.IsSingletonCreated)
        {
            _SliderPostpro.Value = QualityManager.singleton.Postpro?1.0f:0.0f;

            UpdateQualitySlider();
            UpdateResolutionScaleSlider();
            UpdateAntiAliasingSlider();

        }
    }
    /// <summary>
    /// After a drag, release snaps the slider to 1 if it moved up and to 0 if it moved down, then
    /// applies the snapped state; a release without movement only reapplies the current state.
    /// </summary>
    private void EvSliderPostproUp()
    {
        if (_SliderPostpro.Value != _SliderPostpro.PrevValue)
        {
            _SliderPostpro.Value = (_SliderPostpro.Value - _SliderPostpro.PrevValue >= 0f) ? 1.0f : 0.0f;
        }
        EvBtnPostproEnabled(_SliderPostpro.Value > 0.5f);
    }
    /// <summary>
    /// A tap that left Value equal to PrevValue toggles the setting and moves both values, so the
    /// next drag starts from the new end.
    /// </summary>
    private void EvSliderPostproClick()
    {
        if (_SliderPostpro.Value == _SliderPostpro.PrevValue)
        {
            if (_SliderPostpro.Value <= 0.5f)
            {
                _SliderPostpro.Value = 1.0f;
                _SliderPostpro.PrevValue = 1.0f;
            }
            else
            {
                _SliderPostpro.Value = 0.0f;
                _SliderPostpro.PrevValue = 0.0f;
            }
            EvBtnPostproEnabled(_SliderPostpro.Value > 0.5f);
        }
    }
    private void EvBtnPostproEnabled(bool bEnabled)
    {
        QualityManager.singleton.Postpro = bEnabled;
    }

    /// <summary>
    /// Any drag, however short, moves the resolution index by exactly one step in the drag
    /// direction, clamped to 0..3, then asks ScreenManager for low resolution and snaps the slider.
    /// Example: index 1 dragged right becomes 2, shown as 0.667.
    /// </summary>
    private void _EvSliderResolutionScaleUp()
    {
        if (_SliderResolutionScale.Value != _SliderResolutionScale.PrevValue )
        {
            int iId = (int)QualityManager.singleton.ScreenResolution;
            if (_SliderResolutionScale.Value - _SliderResolutionScale.PrevValue > 0f)
            {
                iId++;
            }
            else
            {
                iId--;
            }

            iId = Mathf.Clamp(iId, 0, 3);
            QualityManager.singleton.ScreenResolution = (ScreenResolutionID)iId;
            ScreenManager.SetLowResolution(true);
            UpdateResolutionScaleSlider();
        }
    }

    /// <summary>
    /// Maps index 0..3 onto 0..1, so index 1 gives 1/3; Value and PrevValue are set equal so the
    /// next release compares against this snapped point.
    /// </summary>
    private void UpdateResolutionScaleSlider()
    {
        int iId = (int)QualityManager.singleton.ScreenResolution;
        float fVal = Mathf.InverseLerp(0f, 3f, (float)iId);
        this._SliderResolutionScale.Value = fVal;
        this._SliderResolutionScale.PrevValue = fVal;
    }

    private void _EvSliderResolutionScaleClick()
    {
    }

    /// <summary>
    /// Uses the same one-step rule over five levels, 0..4; at level 4 a right drag stays at 4 and
    /// the slider snaps back to 1.
    /// </summary>
    private void _EvSliderQualityUp()
    {
        if (_SliderQuality.Value != _SliderQuality.PrevValue)
        {
            int iCustomQuality = (int)QualityManager.singleton.CustomQuality;

            if (_SliderQuality.Value - _SliderQuality.PrevValue > 0f)
            {
                iCustomQuality++;
            }
            else
            {
                iCustomQuality--;
            }

            iCustomQuality = Mathf.Clamp(iCustomQuality, 0, 4);
            QualityManager.singleton.CustomQuality = (CustomQualityLevel)iCustomQuality;
            UpdateQualitySlider();
        }
    }

    /// <summary>
    /// Level 2 maps to 0.5, and level 4 maps to 1.
    /// </summary>
    private void UpdateQualitySlider()
    {
        int iCustomQuality = (int)QualityManager.singleton.CustomQuality;
        float fVal = Mathf.InverseLerp(0, 4f, (float)iCustomQuality);
        this._SliderQuality.Value = fVal;
        this._SliderQuality.PrevValue = fVal;
    }

    private void _EvSliderQualityClick()
    {
    }

    /// <summary>
    /// Steps the anti-aliasing mode by one in the drag direction, clamped to 0..3, then refreshes
    /// the slider before asking ScreenManager for low resolution.
    /// </summary>
    private void _EvSliderAntiAliasingUp()
    {
        if (_SliderAntiAliasing.Value != _SliderAntiAliasing.PrevValue)
        {
            int iAA = (int)QualityManager.singleton.AntiAliasing;
            iAA += (_SliderAntiAliasing.Value - _SliderAntiAliasing.PrevValue > 0f) ? 1 : -1;

            QualityManager.singleton.AntiAliasing = (AntiAliasingMode)Mathf.Clamp(iAA, 0, 3);
            UpdateAntiAliasingSlider();
            ScreenManager.SetLowResolution(true);
        }        
    }

    private void UpdateAntiAliasingSlider()
    {
        int iAA = (int)QualityManager.singleton.AntiAliasing;
        float fVal = Mathf.InverseLerp(0, 3f, (float)iAA);
        this._SliderAntiAliasing.Value = fVal;
        this._SliderAntiAliasing.PrevValue = fVal;
    }

    private void _EvliderAntiAliasingClick()
    {
    }

    protected override void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera)
    {
        m_COLastPressedButton = coDialogComponent;


        // Dispatches by the GameObject name of the pressed component; names not listed here are
        // ignored.
        switch (coDialogComponent.name)
        {
            case "BtnResume":
                EvBtnResumePressed();
                break;
            case "BtnStars":
                EvBtnStarsPressed();
                break;
            case "BtnUnlockAll":
                EvBtnUnlockAll();
                break;
            case "BtnIAP":
                EvBtnIAP();
                break;
            case "BtnCards":
                EvBtnCards();
                break;
            case "BtnResetCloud":
                EvBtnResetCloud();
                break;
            case "BtnPostproON":
                EvBtnPostproEnabled(true);
                break;
            case "BtnPostproOFF":
                EvBtnPostproEnabled(false);
                break;

        }
    }

    /// <summary>
    /// Escape behaves exactly like the resume button.
    /// </summary>
    public override void EvKeyESCPressed()
    {
        EvBtnResumePressed();
    }
    
    private void EvBtnResumePressed()
    {
        FadeScreen.singleton.Visible = true;
        // Removing the handler before adding it keeps a single subscription when resume fires
        // again before the fade finishes.
        FadeScreen.EventEndShowing -= EvFadeScreenEndShowing;
        FadeScreen.EventEndShowing += EvFadeScreenEndShowing;
        if (EventBtnResumePressed != null)
            EventBtnResumePressed();
    }

    private void EvBtnStarsPressed()
    {
        // Adds 10000 to the saved star count on each press.
        SaveGame.CurrentNumCollectedStars +=10000;
    }
    
    private void EvBtnUnlockAll()
    {
        // Writes 3 to the keys Stage1Status through Stage9Status.
        for (int i = 1; i <= 9; ++i)
        {
            PlayerPrefsWrapper.SetInt("Stage" + i + "Status", 3);
        }
    }
    
    private void EvBtnCards()
    {
    }
    
    private void EvBtnResetCloud()
    {
    }

    private void EvBtnIAP()
    {
        // Sets the billing flag directly, without going through a purchase.
        BillingManager.IAPStagesUnlocked = true;
    }

    /// <summary>
    /// Runs once per resume: it unsubscribes itself, then hides this dialog, opens DialogHelp and
    /// hides the fade screen.
    /// </summary>
    public void EvFadeScreenEndShowing()
    {
        FadeScreen.EventEndShowing -= EvFadeScreenEndShowing;
        Visible = false;
        DialogManager.singleton.ShowDialog("DialogHelp");
        
        FadeScreen.singleton.Visible = false;
    }
}
