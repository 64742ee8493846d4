/*
 * Fades the hangar tutorial overlay in through _FadeInOut and, _DelayShowingBtnA seconds after
 * that fade finishes, reveals the A button. The A button's own end-of-showing event then turns on
 * the press effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogUpgradeShopConsoleTutorial : MonoBehaviour
{
	
	public DialogFadeInOut _FadeInOut;
	public TDialogComponent _BtnA;
	
	public GameObject _TutFxPressBtnA;

	public float _DelayShowingBtnA = 1.0f;
	
	void Awake()
	{
		_BtnA.EvComponentEndShowing += EvEndShowingBtnA;
		_FadeInOut._EvEndShowing += EvEndShowing;
	}
	
	public bool Visible
	{
		get
		{
			return _FadeInOut.Visible;
		}
	}
	
	public void Show()
	{
		_FadeInOut.Visible = true;
	}
	
	public void Hide()
	{
		// Hide is ignored until the A button has appeared, so early presses cannot skip the
		// overlay.
		if(_BtnA.Visible == true)
		{
			_FadeInOut.Visible = false;
			_TutFxPressBtnA.SetActive(false);
			_BtnA.audio.Play();
			_BtnA.Visible = false;
		}
	}
	
	private void EvEndShowing()
	{
		StartCoroutine(DelayShowBtnA());
	}
	
	private void EvEndShowingBtnA(string strName)
	{
		_TutFxPressBtnA.SetActive(true);
	}

	IEnumerator DelayShowBtnA()
    {
        yield return new WaitForSeconds(_DelayShowingBtnA);
		print("DelayShowBtnA");
		_BtnA.Visible = true;
    }
}
