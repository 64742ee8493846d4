/*
 * Stage-list entry for the home base that is always playable and shows the collected-star count,
 * with a star icon placed right of the number. Init fills in the localized name and the count, and
 * Refresh redoes the count and the icon position. Selection colours the count and star, shows the
 * A button with a tutorial label and hides X. It also switches two tutorial effects, which appear
 * only while the "TutHangar" preference is 1. Pressing the gamepad button hides the new-item icon
 * and both tutorial effects.
 */
using UnityEngine;

public class BtnSelectHomeBase : BtnSelectStage
{
    public StageIconHomeBase    _StageIcon;
     
    public TextMesh			    _TextCurrentNumStarts;
    public Transform			_IconStar;
    
    public float				_StarOffset = 10f;
    
    //
    // Tutorial
    //
    public GameObject	        _TutFxPressBtnX;
    public GameObject	        _TutFxPressBtnA;
    
    //
    // Properties
    //
    public override bool IsPlayable
    {
        get{ return true; }
    }
    
    public bool	IconNewItemAvailableVisible
    {
        set{ _StageIcon.IconNewItemAvailableVisible = value; }
    }
    
    public override Vector3	LocalPosition
    {
        get{ return _StageIcon.transform.localPosition; }
    }

    public override void Init(int nStageNr, DialogSelectStageConsole coDialog)
    {
        _StageIcon.Init(null);
        
        m_nStageNr = nStageNr;
		
		_Name.text = TSingleton< LocalizationManager >.singleton.GetText("ID_GM_019");
        _TextCurrentNumStarts.text = SaveGame.CurrentNumCollectedStars.ToString();
        // The star's x is the rendered width of the count text plus _StarOffset, while y and z are
        // kept; e.g. a text 24 units wide with the default offset of 10 puts the star at x = 34.
        _IconStar.localPosition = new Vector3(_TextCurrentNumStarts.renderer.bounds.size.x + _StarOffset, _IconStar.localPosition.y, _IconStar.localPosition.z);
		
        SetSelected(false);
    }
	
    public override void Refresh ()
	{
        _TextCurrentNumStarts.text = SaveGame.CurrentNumCollectedStars.ToString();
        _IconStar.localPosition = new Vector3(_TextCurrentNumStarts.renderer.bounds.size.x + _StarOffset, _IconStar.localPosition.y, _IconStar.localPosition.z);
	}
    
    public override void InitStatus (DialogSelectStageConsole coDialog)
    {
        base.InitStatus (coDialog);
        
        _StageIcon.InitState(null);
    }
    
    protected override void SetSelected(bool bSelected)
    {
        base.SetSelected(bSelected);

        if (_StageIcon != null)
        {
            _StageIcon.Selected = m_bIsSelected;
        }
        
        _TextCurrentNumStarts.color = (m_bIsSelected) ? _ColorSelected : _ColorNotSelected;
        _IconStar.renderer.material.color = (m_bIsSelected) ? _ColorSelected : _ColorNotSelected;
        
        if (bSelected)
        {
            _BtnA.Visible = true;
            _BtnA._Text.text = TSingleton< LocalizationManager >.singleton.GetText("ID_CONSOLE_TUTORIAL_SELECT");
        	_BtnX.Visible = false;
            
            _AlignConsoleButtons.Align();
        }
        
        // When the preference is missing, GetInt returns the default 1, so the effects show until
        // "TutHangar" holds another value: the X effect while not selected, the A effect while
        // selected.
        _TutFxPressBtnX.SetActive(!bSelected && PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1);
        _TutFxPressBtnA.SetActive(bSelected && PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1);
    }
    
    public override void EvGamePadBtnDown(System.Action< TDialogComponent, int, Camera > performAction)
    {
        base.EvGamePadBtnDown(performAction);
        
        _StageIcon.IconNewItemAvailableVisible = false;
        
        _TutFxPressBtnX.SetActive(false);
        _TutFxPressBtnA.SetActive(false);
    }
}
