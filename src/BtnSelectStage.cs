/*
 * Base stage-select button for a console menu. It stores the stage number, labels the button,
 * recolors the border and name when selection changes, and plays a touch-down sound after the
 * inherited gamepad handling. Most status properties return fixed defaults and the hook methods
 * are empty, so subclasses override them with real stage data. The IsSelected setter routes
 * through the virtual SetSelected, so those overrides run on every selection change.
 */
using System;
using UnityEngine;

public class BtnSelectStage : MovingMenuButton
{
   public Color _ColorSelected;
   public Color _ColorNotSelected;
   public Color _ColorNameSelected;
   public Color _ColorNameNotSelected;
   public TextMesh _Name ;

   public DialogMoveFromTo     _HiScoreAnim ;

   public AudioClip _SfxGamePadBtnDownActive ;
   public AudioClip _SfxGamePadBtnDownNotActive ;

   public DialogGamePadButton _BtnA ;
   public DialogGamePadButton _BtnB ;
   public DialogGamePadButton _BtnX ;

   public AlignConsoleButtons _AlignConsoleButtons ;
   
   protected bool m_bIsSelected ;
   protected int  m_nStageNr ;
   
   public override bool IsSelected 
   { 
      get {                 return m_bIsSelected ;         } 
      set {                 SetSelected(value ) ;         } 
   }
   public virtual bool     IsPlayable           {    get {   return false ;         } }

   public virtual Vector3  LocalPosition        {    get {   return Vector3.zero ;  } }
   public virtual bool     IsStageCompleted     {    get {   return false             ; } }
   public virtual bool     IsStageJustUnlocked  {    get {   return false             ; } }
   public virtual bool     HasMissionsJustCompleted { get {   return false ;           } }
   public virtual bool     RequireIAPToPlay     {    get {   return false ;         } }
   public int              StageNr          {    get {   return m_nStageNr ;    } }
   /// <summary>
   /// Zero-based position derived from the one-based stage number, e.g. stage 1 gives index 0.
   /// </summary>
   public int              StageIndex       {    get {   return m_nStageNr-1 ;    } }
   public virtual int      TotalNumMedals   {    get {   return 0 ;         } }

   public virtual void Init(int nStageNr , DialogSelectStageConsole coDialog )
   {
      m_nStageNr = nStageNr ;
      // The number is padded to two digits, so stage 7 shows as the localized prefix followed by
      // 07; SetSelected then applies the unselected colors.
      _Name.text = LocalizationManager.singleton.GetText("ID_M_026")+" "+nStageNr.ToString("D2") ;
      SetSelected           (false) ;
   }
   public virtual void InitStatus(DialogSelectStageConsole coDialog)
   {
     
   }
   public virtual void Refresh()   {   }

   protected virtual void SetSelected(bool bSelected )
   {
      m_bIsSelected = bSelected ;
      if (_BorderGUI != null)
         _BorderGUI.renderer.material.SetColor(m_bIsSelected?_ColorSelected:_ColorNotSelected)   ;
      _Name.color = m_bIsSelected?_ColorNameSelected:_ColorNameNotSelected ;
   }
   public override void SetVisible (bool bVisible)
   {
      base.SetVisible(bVisible) ;
   }
   public virtual void UpdatetMissionJustUnlocked() {}
   public virtual void UpdatetDifficultiesJustUnlocked(int nStageNr) {}
   public virtual bool HasDifficultiesJustUnlocked(){      return false ;   }
   public virtual void SetUnlocked() { }
   public virtual void SetIconVisible(string strIconName , bool bVisible) {}

   public override void EvGamePadBtnDown(Action<TDialogComponent , int , Camera> performAction)
   {
      base.EvGamePadBtnDown(performAction) ;
      PlaySfxOnTouchDown() ;
   }
   public virtual void PlaySfxOnTouchDown()
   {
      // Falls back to the dialog manager's shared source when this object has none.
      AudioSource coMyAudio = audio ;
      if(audio == null)
         coMyAudio = DialogManager.singleton._DefaultAudioSource ; // use default
      // Stages that need a purchase still get the active sound, so only plain locked stages sound
      // inactive; either clip falls back to the manager's default when unassigned.
      if(IsPlayable || RequireIAPToPlay)
         coMyAudio.playClip(_SfxGamePadBtnDownActive != null ? _SfxGamePadBtnDownActive :DialogManager.singleton._DefaultSfxOnTouchDown);
      else
         coMyAudio.playClip(_SfxGamePadBtnDownNotActive != null ? _SfxGamePadBtnDownNotActive :DialogManager.singleton._DefaultSfxOnTouchDown);
   }
   public override void SetWidth(float fPercent)
   {
      // Keeps the high-score animation at the same percentage as the button width.
      base.SetWidth(fPercent) ;
      if(_HiScoreAnim != null)
         _HiScoreAnim.SetPosNow(fPercent) ;
   }
}
