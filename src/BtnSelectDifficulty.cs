/*
 * A difficulty button whose colours and medal dots reflect both selection and mission progress.
 * Init stores whether all missions are done, marks each dot completed or not, and then deselects
 * the button. SetSelected picks the border and name colours from the completed or not-completed
 * set and swaps each dot's material. The dots fade in only while the button is selected.
 */
using UnityEngine;

public class BtnSelectDifficulty : MovingMenuButton
{
	[System.Serializable]
	public class MedalDotsData
	{
		public Renderer		_Renderer;
		public Material		_MaterialDotCompleted;
		public Material		_MaterialDotCompletedNotSelected;
		public Material		_MaterialDotNotCompleted;
		public Material		_MaterialDotNotCompletedNotSelected;
		
		private bool	m_bIsCompleted;
		
		public void Init(bool bCompleted)
		{
			m_bIsCompleted = bCompleted;
			_Renderer.material = m_bIsCompleted ? _MaterialDotCompletedNotSelected : _MaterialDotNotCompletedNotSelected;
		}
		
		public void SetSelected(bool bSelected)
		{
			if (bSelected)
			{
				_Renderer.material = m_bIsCompleted ? _MaterialDotCompleted : _MaterialDotNotCompleted;
			}
			else
			{
				_Renderer.material = m_bIsCompleted ? _MaterialDotCompletedNotSelected : _MaterialDotNotCompletedNotSelected;
			}
		}
		
	};
	
	public TextMesh	_Name;
	public DialogInOut	_FadeMedalsDots;
	
	public Color	_ColorNotCompletedNotSelected = Color.white;
	public Color	_ColorNotCompletedSelected = Color.white;
	public Color	_ColorCompletedNotSelected = Color.white;
	public Color	_ColorCompletedSelected = Color.white;
	public Color	_ColorNameNotCompletedNotSelected = Color.white;
	public Color	_ColorNameNotCompletedSelected = Color.white;
	public Color	_ColorNameCompletedNotSelected = Color.white;
	public Color	_ColorNameCompletedSelected = Color.white;
	public AudioClip _SfxGamePadBtnDown;
	
	public MedalDotsData[]	_DotsMedals;
	 
	protected bool	m_bIsSelected = false;
	
	private bool	m_bAllMissionsCompleted = false;
	
	public override bool IsSelected
	{
		get { return (m_bIsSelected); }
		set { SetSelected(value); }
	}
	
	public virtual void Init(int nSelectedStageNr, StageDataConsole.MissionsData cMissionsData)
	{
		m_bAllMissionsCompleted = cMissionsData.AllCompleted;
		for (int i = 0; i < _DotsMedals.Length; ++i)
		{
			// A mission that is only just completed still counts as completed for its dot; dot i
			// is checked against mission i.
			_DotsMedals[i].Init(cMissionsData.IsCompleted(i) || cMissionsData.IsJustCompleted(i));	
		}
		SetSelected(false);
	}
	
	protected virtual void SetSelected(bool bSelected)
	{
		m_bIsSelected = bSelected;

		// The border colour is applied only when _BorderGUI is set, while the name colour is
		// always applied.
		if (_BorderGUI != null)
		{
			if (m_bAllMissionsCompleted)
			{
				_BorderGUI.renderer.material.SetColor(m_bIsSelected ? _ColorCompletedSelected : _ColorCompletedNotSelected);
			}
			else
			{
				_BorderGUI.renderer.material.SetColor(m_bIsSelected ? _ColorNotCompletedSelected : _ColorNotCompletedNotSelected);	
			}
		}

		if (m_bAllMissionsCompleted)
		{
			_Name.color = m_bIsSelected ? _ColorNameCompletedSelected : _ColorNameCompletedNotSelected;
		}
		else
		{
			_Name.color = m_bIsSelected ? _ColorNameNotCompletedSelected : _ColorNameNotCompletedNotSelected;	
		}
		
		_FadeMedalsDots.Visible = m_bIsSelected;
		
		for (int i = 0; i < _DotsMedals.Length; ++i)
		{
			_DotsMedals[i].SetSelected(m_bIsSelected);
		}
	}
	
	public override void SetVisible(bool bVisible)
	{
		base.SetVisible(bVisible);
		_FadeMedalsDots.SetVisible(bVisible);
	}

	/// <summary>
	/// Plays the button's clip, or DialogManager's default touch-down clip when none is set, and
	/// only if this object has an AudioSource.
	/// </summary>
	public override void EvGamePadBtnDown(System.Action<TDialogComponent,int,Camera> performAction)
	{
		base.EvGamePadBtnDown(performAction);
		if (audio != null)
		{
			audio.playClip(_SfxGamePadBtnDown != null ? _SfxGamePadBtnDown : TSingleton<DialogManager>.singleton._DefaultSfxOnTouchDown);
		}
	}
}
