/*
 * Scrolls a credits object upward at a fixed speed per second and wraps it back to its starting
 * position once it passes a height limit, while a fade component controls visibility.
 */
using UnityEngine;

public class CreditsScroller : MonoBehaviour {

   public float         _ScrollSpeed = 1.0f;
   public DialogFadeInOut _Fade ;

   private Transform     m_COTransform ;
   private Vector3       m_vInitScrollPos ;

   public float          _MaxPosY = 1.0f ;
   public GameObject       _Scroll ;

   public Vector3          _StartShowingPos ;// start position when showing this

   /// <summary>
   /// Showing from hidden first snaps the scroll to _StartShowingPos; this relies on Awake having
   /// cached the transform.
   /// </summary>
   public bool Visible {                    set { if(value && !_Fade.Visible)  { m_COTransform.localPosition = _StartShowingPos ; } _Fade.Visible = value ;   }   }
   public void SetVisible(bool bVisible){   _Fade.SetVisible(bVisible) ; }

   // Use this for initialization
   void Awake(){
      m_COTransform = _Scroll.transform ;
        m_vInitScrollPos = m_COTransform.localPosition ;
   }
	
   // Update is called once per frame
   void Update () {
      Move(_ScrollSpeed*Time.deltaTime ) ;
   }

   public void Move(float fDelta)
   {
      m_COTransform.localPosition+= Vector3.up*fDelta;
      // Any y above _MaxPosY or below the start resets to the start, e.g. speed 1, start 0 and
      // limit 1 wrap about every second.
      if(m_COTransform.localPosition.y > _MaxPosY)
         m_COTransform.localPosition = m_vInitScrollPos;
      else if(m_COTransform.localPosition.y < m_vInitScrollPos.y)
         m_COTransform.localPosition = m_vInitScrollPos;
   }
}
