using UnityEngine;

/// <summary>
/// Pause-menu exit option that shows either stage details or a tournament status panel, depending
/// on GameSettings.IsSelectedTournamentStage. Init prepares the tournament data and panel, and
/// shows the stage number and details only outside tournaments. The IsSelected setter then fades in
/// the matching element while the option is selected and hides both when it is not.
/// </summary>
public class BtnSelectPauseOptionExit : BtnSelectOption
{
	public DialogInOut			_InOutDetails;
    public AlignConsoleButtons	_AlignButtons;
    
    public StageDataTournamentConsole	_TournamentData;
    public TournamentStatusPanel		_TournamentPanel;
    
    public GameObject					_TextStageNr;
    
    public override void Init ()
    {
        base.Init();
        
        _TournamentData.InitAvailable(1, null);
        _TournamentData.InitState(null);
        _TournamentPanel.Init(_TournamentData);
        
        _TextStageNr.SetActive(!GameSettings.IsSelectedTournamentStage);
        _InOutDetails.SetVisible(!GameSettings.IsSelectedTournamentStage);
    }
    
    public override bool IsSelected
    {
        get
        {
            return base.IsSelected;
        }
        set
        {
            base.IsSelected = value;
            
            _InOutDetails.Visible = value && !GameSettings.IsSelectedTournamentStage;
            _TournamentPanel.Visible = value && GameSettings.IsSelectedTournamentStage;
        }
    }

    protected override void SetSelected(bool bSelected)
    {
        base.SetSelected(bSelected);

        // The confirm button is turned on and the buttons realigned on deselection as well.
        _BtnConfirm.SetActive(true);
        _AlignButtons.Align();
    }
}
