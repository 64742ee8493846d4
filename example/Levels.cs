using System;
using System.Reflection;
using UnityEngine;

// The level builders: each creates the GameObjects a scene would hold, adds the scripts and sets the fields the
// Inspector would set. Objects are built inactive and activated at the end, so Awake sees the set fields.
public static class Levels
{
	public static void Register()
	{
	}

	// The persistent system objects, kept across levels like the engine keeps a DontDestroyOnLoad prefab.
	public static void BuildSystem()
	{
		GlobalGameData data = Make("GlobalGameData").AddComponent<GlobalGameData>();
		data.difficultyNormal = new DifficultyLevel();
		data.difficultyHard = new DifficultyLevel();
		data.difficultyInsane = new DifficultyLevel();
		data.difficultyNightmare = new DifficultyLevel();

		Make("LocalizationManager").AddComponent<LocalizationManager>();
		Make("SystemVersion").AddComponent<SystemVersion>();

		QualityManager quality = Make("QualityManager").AddComponent<QualityManager>();
		quality._QualityOptions = new QualityOption[]
		{
			new QualityOption { _QualityLevel = CustomQualityLevel.Low, _MasterTextureLimit = 1, _ShaderMaximumLOD = 200, _TargetFrameRate = 30, _RenderVignette = false },
			new QualityOption { _QualityLevel = CustomQualityLevel.High, _MasterTextureLimit = 0, _ShaderMaximumLOD = 600, _TargetFrameRate = 60 },
		};
		quality._AndroidCustomShaders = new PlatformCustomMaterials[] { new PlatformCustomMaterials { _GraphicsDeviceName = string.Empty, _WaterMaterial = new Material(Shader.Find("Water")) } };
		quality._DefaultQualityLevel = CustomQualityLevel.High;

		GameObject screen = Make("ScreenManager");
		screen.AddComponent<Camera>();
		screen.AddComponent<ScreenManager>();

		Make("GameInput").AddComponent<GameInput>();
		Make("DialogManager").AddComponent<DialogManager>();

		foreach (GameObject go in m_vBuilt)
			UnityEngine.Object.DontDestroyOnLoad(go);
		Wake();
	}

	private static System.Collections.Generic.List<GameObject> m_vBuilt = new System.Collections.Generic.List<GameObject>();

	// Activates what was built, in build order, as a loaded scene does.
	public static void Wake()
	{
		foreach (GameObject go in m_vBuilt)
			go.SetActive(true);
		m_vBuilt.Clear();
	}

	// A new inactive object; its scripts wake when the built level is activated.
	public static GameObject Make(string strName, Transform parent = null)
	{
		GameObject go = new GameObject(strName);
		if (parent != null)
		{
			go.transform.parent = parent;
			return go;
		}
		go.SetActive(false);
		m_vBuilt.Add(go);
		return go;
	}
}
