using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Portraits of the stage bosses. The art is not part of the project, so each boss gets one blank
/// placeholder texture named after it, made on first request and reused.
/// </summary>
public static class Avatars
{
	private static Dictionary<string, Texture2D> m_vEvilAvatars = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Boss portrait for the stage; nVariant picks one of the boss's pictures.
	/// </summary>
	public static Texture2D GetEvilAvatar(int nStageNr, int nVariant)
	{
		string strName = "EvilAvatar_" + nStageNr.ToString("00") + "_" + nVariant;
		Texture2D oTexture;
		if (!m_vEvilAvatars.TryGetValue(strName, out oTexture) || oTexture == null)
		{
			oTexture = new Texture2D(1, 1);
			oTexture.name = strName;
			m_vEvilAvatars[strName] = oTexture;
		}
		return oTexture;
	}
}
