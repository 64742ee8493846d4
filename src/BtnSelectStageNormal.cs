/**
 * BUttons for normal stages 
 */
using UnityEngine;

public class BtnSelectStageNormal : BtnSelectStage
{
   public    TextMesh             _HiScore ;

   public StageDataNormalConsole _StageData ;
   public StageIconNormal        _StageIcon ;

   public DialogSelectStageMsg   _PopUpMsg ;

   public Color _ColorLockedSelected = Color.white ;
   public Color _ColorLockedNotSelected = Color.white ;
   public Color _ColorNameLockedSelected = Color.white ;
   public Color _ColorNameLockedNotSelected = Color.white ;

   protected bool m_bIsEnabled = true ;
   
   public override bool Enabled    
   {   
      get {   return m_bIsEnabled ;   } 
      // IsPlayable depends on this flag, so the colors are reapplied by rerunning SetSelected with
      // the current selection.
      set {  m_bIsEnabled = value ;  SetSelected(m_bIsSelected); } // for login only locked
   }
   public override bool HasMissionsJustCompleted{     get{      return _StageData.HasMissionJustUnlocked ;   }   }
   /// <summary>
   /// A stage counts as playable only if its data allows it and the button is enabled.
   /// </summary>
   public override bool IsPlayable  { get { return _StageData.IsPlayable && m_bIsEnabled; } }
   public override bool IsStageCompleted{ get { return _StageData.IsCompleted;  } }
   public override bool IsStageJustUnlocked{ get { return _StageData.IsJustUnlocked; } }
   public override int  TotalNumMedals{ get { return _StageData.TotalNumMedals ;  } }
   public override Vector3 LocalPosition{ get { return _StageIcon.transform.localPosition ;  } }
   public override bool RequireIAPToPlay{ get{    return _StageData.RequireInAppToPlay ;    } }
   /// <summary>
   /// base.Init stores the number and label before the stage data and icon are initialized, and the
   /// popup is then hidden immediately.
   /// </summary>
   public override void Init(int nStageNr , DialogSelectStageConsole coDialog )
   {
      base.Init(nStageNr ,coDialog)  ;
      _StageData.Init(nStageNr ,coDialog) ;
      _StageIcon.Init(_StageData) ;
      _HiScore.text = Util.FormatScore(_StageData.HiScore )  ;
      if(_PopUpMsg != null)
         _PopUpMsg.HideNow() ;
   }
   public override void InitStatus(DialogSelectStageConsole coDialog)
   {
      base.InitStatus(coDialog) ;
      // Data state is refreshed before the icon reads it, and SetSelected(false) then recolors for
      // the new playability.
      _StageData.InitState(coDialog) ;
      _StageIcon.InitState(_StageData);
      SetSelected(false) ;
   }

   protected override void SetSelected(bool bSelected )
   {
      m_bIsSelected = bSelected ;
      if (_BorderGUI != null)
         _BorderGUI.renderer.material.SetColorKeepAlpha(m_bIsSelected?IsPlayable?_ColorSelected:_ColorLockedSelected:IsPlayable?_ColorNotSelected:_ColorLockedNotSelected)   ;
      _Name.SetColorKeepAlpha(m_bIsSelected ? IsPlayable ?  _ColorNameSelected : _ColorNameLockedSelected : IsPlayable ? _ColorNameNotSelected : _ColorNameLockedNotSelected);
      if(_StageData != null)
         _StageData.Selected = m_bIsSelected ;
      if(_StageIcon != null)
         _StageIcon.Selected = m_bIsSelected ;
      // The high score reuses the border color set, not the name colors.
      _HiScore.SetColorKeepAlpha(m_bIsSelected?IsPlayable?_ColorSelected:_ColorLockedSelected:IsPlayable?_ColorNotSelected:_ColorLockedNotSelected) ;
      // Selecting a stage in the just-unlocked, not-yet-selected state moves it to UNLOCKED, so
      // that state lasts only until the first selection.
      if(bSelected && _StageData.IsJustUnlockedNotSelected ) // if is just unlocked
      {
         _StageData.StageState = StageDataConsole.EStageStatus.UNLOCKED ; // set no more unlocked
      }
      if(m_bIsSelected)
      {
         // Button A reads as select for playable stages, shows the purchase label for stages
         // needing a purchase, and is hidden otherwise; X shows only when enabled, and the row is
         // realigned after visibility changes.
         if(IsPlayable)
         {
            _BtnA.Visible = true ;
            _BtnA._Text.text = LocalizationManager.singleton.GetText("ID_CONSOLE_TUTORIAL_SELECT");
         }
         else if(RequireIAPToPlay)
         {
            _BtnA.Visible = true ;
            _BtnA._Text.text = LocalizationManager.singleton.GetText("ID_CONSOLE_AP2");
         }
         else
            _BtnA.Visible = false ;
         _BtnX.Visible = _BtnX.Enabled  ;
         _AlignConsoleButtons.Align() ;

         if(_PopUpMsg != null)
         {
            // A disabled but unlocked stage shows the hangar tutorial message and a locked stage
            // lists its requirements; other cases leave the popup as it is.
            if(!Enabled && _StageData.StageState != StageDataConsole.EStageStatus.LOCKED)
                    _PopUpMsg.Show(LocalizationManager.singleton.GetText("ID_TUTORIAL_HANGAR_POPUP"));
            else if(_StageData.StageState == StageDataConsole.EStageStatus.LOCKED)
                    _PopUpMsg.Show( GetRequirementsText());
         }
      }
      else if(_PopUpMsg != null)
         _PopUpMsg.Visible = false ;
   }
   public override void UpdatetMissionJustUnlocked()
   {
      if(_StageData.UpdateMissionsJustCompleted())
         _StageIcon._IconMissions.UpdateMissionsJustCompleted() ;
   }
   public override void UpdatetDifficultiesJustUnlocked(int nStageNr )
   {
     _StageIcon._IconMissions.UpdatetDifficultiesJustUnlocked(nStageNr) ;
   }
   public override bool HasDifficultiesJustUnlocked()
   {
      return _StageIcon._IconMissions.HasDifficultiesJustUnlocked() ;
   }
   public override void SetUnlocked()
   {
      // Marks the stage as UNLOCKED_NOT_SELECTED and plays the icon's just-unlocked display.
      _StageData.StageState = StageDataConsole.EStageStatus.UNLOCKED_NOT_SELECTED;
      _StageIcon.ShowJustUnlocked() ;
   }
   public override void SetIconVisible(string strIconName , bool bVisible)
   {
      _StageIcon.SetIconVisible(strIconName , bVisible) ;
   }
   private string GetRequirementsText()
   {
      // A purchase requirement takes precedence and returns only the purchase text, its second
      // line colored cyan through rich-text tags.
      if(_StageData.RequireInAppToPlay)
      {
         string strText = LocalizationManager.singleton.GetText("ID_CONSOLE_AP1")+"\n<color=#00ffff>"+LocalizationManager.singleton.GetText("ID_CONSOLE_AP2")+"</color>";
         return strText ;
      }         
      // Otherwise a heading is followed by one line per requirement; e.g. with a previous stage
      // required and 3 medals needed, three lines result, the last with 3 formatted in.
      string strText1 = LocalizationManager.singleton.GetText("ID_M_093") ;
      if(_StageData.RequirePrevStageToPlay)
      {
         strText1 += "\n"+LocalizationManager.singleton.GetText("ID_M_090") ;
      }
      if(_StageData.RequireMedalsToPlay > 0)
      {
         strText1 += "\n"+string.Format(LocalizationManager.singleton.GetText("ID_M_028"),_StageData.RequireMedalsToPlay);
      }
      return strText1;
   }
}
