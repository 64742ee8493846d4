namespace StageData
{
	/// <summary>
	/// Promotion of the stage where a VIP waits to be saved. The promoted stage (1..9) is kept under
	/// "PromoVipStage"; 0 or none means no promotion runs.
	/// </summary>
	public class Promocje
	{
		private static Promocje m_Singleton = new Promocje();

		public static Promocje singleton	{ get { return m_Singleton; } }

		public bool isVipAvailable()
		{
			int nStage = getVipStage();
			return nStage >= 1 && nStage <= GlobalGameData.TOTAL_NUM_STAGES;
		}

		public int getVipStage()
		{
			return PlayerPrefsWrapper.GetInt("PromoVipStage", 0);
		}
	}
}
