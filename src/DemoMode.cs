/*
 * Plays back a recorded ship flight stored as JSON in persistent data. It drives the Player's
 * position and model rotation from frames keyed by camera z rather than by time. Awake loads the
 * frames and subscribes to stage and gamepad events, and Start binds the Player on the same object
 * and begins at once. A button press, an axis movement, game over or completion calls Stop. Stop
 * returns the last reported flying state to the Player and disables the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Record & Playback demos for the stage 0
/// </summary>
public class DemoMode : MonoBehaviour
{
	public enum EDemoState
	{
		None,
		Record,
		Play
	}

	public EDemoState m_eDemoState;

	/// <summary>
	/// One sample: camera z at capture, ship local position, model local rotation and whether
	/// weapons were enabled.
	/// </summary>
	public class DemoFrame
	{
		public float _Timer;
		public Vector3 _Position;
		public Quaternion _Rotation;
		public bool _FirePressed;

		public DemoFrame(float fTimer, Vector3 vPosition, Quaternion qRotation, bool bFire)
		{
			_Timer = fTimer;
			_Position = vPosition;
			_Rotation = qRotation;
			_FirePressed = bFire;
		}
	}
	
	Player m_coPlayer;
	Transform m_PlayerTransform;
	Transform m_PlayerModelTransform;
	bool m_bActive = false;
	float m_fStartTime;
	float m_fPrevFrameTime;
	List<DemoFrame> m_vFrames = new List<DemoFrame>();
	int m_nFrameIdx = 0;
	/// <summary>
	/// Holds the flying state the Player reports during the demo so Stop can hand it back.
	/// </summary>
	Player.EState m_eFlyingState = Player.EState.FLYING_INTO;
	
	void Awake()
	{
		// Never record a demo
		if (m_eDemoState == EDemoState.Record)
		{
			m_eDemoState = EDemoState.None;
		}
		
		if (m_eDemoState == EDemoState.Play)
		{
			// Flat layout: frame count, then nine numbers per frame (timer, position x y z,
			// rotation x y z w, fire as 0 or 1), so three frames take 28 entries.
			string strJsonFile = System.IO.File.ReadAllText(GetDataPath());
			List<object> list = (List<object>)Json.jsonDecode(strJsonFile);
			
			int nNumFrames = int.Parse(list[0].ToString());
			int nPos = 1;
			for (int i = 0; i < nNumFrames; ++i)
			{
				float fTimer = float.Parse(list[nPos++].ToString());
				Vector3 vLocalPos = new Vector3(float.Parse(list[nPos++].ToString()),
				                                float.Parse(list[nPos++].ToString()),
				                                float.Parse(list[nPos++].ToString()));
				Quaternion qLocalRot = new Quaternion(float.Parse(list[nPos++].ToString()),
				                                      float.Parse(list[nPos++].ToString()),
				                                      float.Parse(list[nPos++].ToString()),
				                                      float.Parse(list[nPos++].ToString()));
				bool bFire = int.Parse(list[nPos++].ToString()) == 0 ? false : true;
				m_vFrames.Add(new DemoFrame(fTimer, vLocalPos, qLocalRot, bFire));
			}
		}

		RegisterEvents();
	}

	void Start()
	{
		m_coPlayer = GetComponent<Player>();
		m_coPlayer.EventFlyingStateChanged += EvFlyingStateChanged;
		m_PlayerTransform = m_coPlayer.transform;
		m_PlayerModelTransform = m_coPlayer.ShipModel;

		// Called directly here rather than through a stage start event.
		EvStartGame();
	}

	void OnDestroy()
	{
		UnregisterEvents();
	}

	void LateUpdate()
	{
		if (m_bActive == true)
		{
			float fRealTime = Time.realtimeSinceStartup;
			
			Vector3 cameraPos = GameCamera.CameraPosition;
			// Camera z serves as the timeline for both recording and playback.
			float fTimer = cameraPos.z;
			float fDeltaTime = fRealTime - m_fPrevFrameTime;
			
			if (m_eDemoState == EDemoState.Record)
			{
				// Recording samples at most every 0.05 seconds of real time.
				if (fDeltaTime >= 0.05f)
				{
					m_fPrevFrameTime = fRealTime;
					int frameIdx = Mathf.Clamp(m_nFrameIdx++, 0, m_vFrames.Count-1);
					m_vFrames.Add(new DemoFrame(fTimer, m_PlayerTransform.localPosition, m_PlayerModelTransform.localRotation, m_coPlayer.WeaponsEnabled));
				}
			}
			else if (m_eDemoState == EDemoState.Play)
			{
				// Get start and end frames
				int nStartFrame = m_vFrames.Count-1;
				// If no frame lies ahead of the camera, both indices stay on the last frame and
				// the ship holds that pose.
				int nEndFrame = nStartFrame;

				// Get current frames
				for (int i = m_nFrameIdx; i < m_vFrames.Count; ++i)
				{
					// The scan resumes from the last found index, so frames must be in ascending
					// timer order. With frames at z 10 and 12 and the camera at 11, start is the
					// frame at 10 and end the one at 12.
					if (m_vFrames[i]._Timer > fTimer)
					{
						m_nFrameIdx = i;
						nEndFrame = i;
						nStartFrame = Mathf.Max(i-1, 0);
						break;
					}
				}
				
				// Get frame data
				DemoFrame coStart = m_vFrames[nStartFrame];
				DemoFrame coEnd = m_vFrames[nEndFrame];
				
				// In that example the blend is 0.5. Before the first frame both indices are 0, and
				// InverseLerp with equal bounds yields 0.
				float fBlend = Mathf.InverseLerp(coStart._Timer, coEnd._Timer, fTimer);
				
				Vector3 position = Vector3.Lerp(coStart._Position, coEnd._Position, fBlend);
				Quaternion rotation = Quaternion.Slerp(coStart._Rotation, coEnd._Rotation, fBlend);			
				
				m_PlayerTransform.localPosition = position;
				m_PlayerModelTransform.localRotation = rotation;
			}
		}
	}

	void Stop()
	{
		if (m_eDemoState == EDemoState.Record)
		{
			if (m_vFrames.Count > 0)
			{
				ArrayList al = new ArrayList();
				al.Add(m_vFrames.Count);
				for (int i = 0; i < m_vFrames.Count; ++i)
				{
					al.Add(m_vFrames[i]._Timer);
					al.Add(m_vFrames[i]._Position.x);
					al.Add(m_vFrames[i]._Position.y);
					al.Add(m_vFrames[i]._Position.z);
					al.Add(m_vFrames[i]._Rotation.x);
					al.Add(m_vFrames[i]._Rotation.y);
					al.Add(m_vFrames[i]._Rotation.z);
					al.Add(m_vFrames[i]._Rotation.w);
					al.Add(m_vFrames[i]._FirePressed ? 1 : 0);
				}
				
				string strDataPath = GetDataPath();
				string strJson = Json.jsonEncode(al);
				System.IO.File.WriteAllText(strDataPath, strJson);
			}
		}

		if (m_eDemoState == EDemoState.Play)
		{
			m_coPlayer.EventFlyingStateChanged -= EvFlyingStateChanged;
			// Hands control back with the flying state last reported during the demo.
			m_coPlayer.StopDemo(m_eFlyingState);
		}
		
		m_eDemoState = EDemoState.None;
		m_bActive = false;
		// Disabling stops LateUpdate from driving the transforms any further.
		this.enabled = false;
	}

	string GetDataPath()
	{
		return Application.persistentDataPath + "/demo_stage0.json";
	}
	
	void EvFlyingStateChanged(Player.EState eState)
	{
		m_eFlyingState = eState;
	}
	
	void EvStartGame()
	{
		m_bActive = true;
		m_fStartTime = Time.realtimeSinceStartup;

		if (m_eDemoState == EDemoState.Play)
		{
			m_coPlayer.FlyingState = Player.EState.DEMO_FLIGHT;
			m_coPlayer.EnablePrimaryWeapons(true);
		}
	}

	void EvGameCompleted()
	{
		Stop();
	}

	void EvGameOver()
	{
		Stop();
	}

	void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamepadIdx)
	{
		if (m_eDemoState == EDemoState.Play)
		{
			Stop();
		}
	}
	
	void EvGamePadAxisUpdated(float fHorizontal, float fVertical, bool bMoved, int nGamepadIdx)
	{
		if (m_eDemoState == EDemoState.Play)
		{
			if (bMoved == true)
			{
				Stop();
			}
		}
	}

	void RegisterEvents()
	{
		Stage.EventGameCompleted += EvGameCompleted;
		Stage.EventGameOver += EvGameOver;
		StageIntro.EventIntroGameOver += EvGameOver;
		GameInput.EventGamePadButtonPressed += EvGamePadButtonPressed;
		GameInput.EventGamePadAxisUpdated += EvGamePadAxisUpdated;
	}

	void UnregisterEvents()
	{
		Stage.EventGameCompleted -= EvGameCompleted;
		Stage.EventGameOver -= EvGameOver;
		StageIntro.EventIntroGameOver -= EvGameOver;
		GameInput.EventGamePadButtonPressed -= EvGamePadButtonPressed;
		GameInput.EventGamePadAxisUpdated -= EvGamePadAxisUpdated;
	}

	/// <summary>
	/// Calls to Log are compiled only when DEBUG_DEMO is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_DEMO")]
	static void Log(string log)
	{
		Debug.Log("DemoMode: " + log);
	}
}
