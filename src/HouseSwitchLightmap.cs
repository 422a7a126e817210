/*
 * Swaps baked lightmaps and light probes among four time periods loaded from Resources, keeping
 * only the current and next period loaded. It can also blend probe coefficients between them.
 * SetCurPeroid or GoToNextPeroid sets the period and calls SwitchLightmap. SwitchLightmap loads
 * the data, applies it, toggles the morning sun renderers and notifies HouseDayNight.
 * SetupLightProbesForFading must follow a switch before FadeLightProbes is called. The index math
 * assumes Morning through Evening are consecutive enum values starting at 1, so each period uses
 * lightmapPath index value minus one.
 */
using UnityEngine;

public class HouseSwitchLightmap : MonoBehaviour
{
	/// <summary>
	/// The order must follow the period enum: Morning, Noon, Afternoon, Evening at indices 0 to 3.
	/// </summary>
	private string[] lightmapPath = new string[] {
	"lightmaps/mainLightingMorning/",
	"lightmaps/mainLightingNoon/",
	"lightmaps/mainLightingAfternoon/",
	"lightmaps/mainLightingEvening/"};

	
	private HouseTimePeriod curPeriod = HouseTimePeriod.Morning;
	
	/// <summary>
	/// Their renderers show only in the Morning period and are hidden in every other period.
	/// </summary>
	public Transform[] morningSunLights; 
	
	public class PeriodLightmapData
	{
		public UnityEngine.LightmapData[] lightmapDatas;
		public UnityEngine.LightProbes lightProbes;
	};
	
	/// <summary>
	/// One slot per path. After a switch, at most the current and next periods' slots are non-null.
	/// </summary>
	private PeriodLightmapData[] lightmapForPeriods;
	
	private HouseDayNight houseDayNight;
	
	private float[] curCoefficients;
	private float[] nextCoefficients;
	/// <summary>
	/// Working buffer for FadeLightProbes, sized in SetupLightProbesForFading.
	/// </summary>
	private float[] coefficients;

	void Start() 
	{
		houseDayNight = UnityObjectHelper.FindObjectByType<HouseDayNight>();
		
		lightmapForPeriods = new PeriodLightmapData[lightmapPath.Length];
	}
	
	void SetupLightmaps()
	{
		lightmapForPeriods = new PeriodLightmapData[lightmapPath.Length];
	
		for(int i = 0; i < lightmapForPeriods.Length; ++i)
		{
			lightmapForPeriods[i] = LoadLightMaps(lightmapPath[i]);
		}
	}
	
	/// <summary>
	/// Every loaded period is cleared first, with its texture references nulled, so the unload
	/// below can free them. Then two periods are loaded. For example, Afternoon loads indices 2 and
	/// 3, and Evening loads 3 and 0.
	/// </summary>
	void SetupLightmapsForPeriod(HouseTimePeriod period)
	{
		for(int i = 0; i < lightmapForPeriods.Length; ++i)
		{
			if(lightmapForPeriods[i] != null)
			{
				foreach(LightmapData lightmapData in lightmapForPeriods[i].lightmapDatas)
				{
					lightmapData.lightmapFar = null;
					lightmapData.lightmapNear = null;
				}
				lightmapForPeriods[i].lightmapDatas = null;
				lightmapForPeriods[i].lightProbes = null;
				lightmapForPeriods[i] = null;
			}
		}
		
		// The next period is the one the sunrise fade blends towards; Evening wraps to index 0,
		// which is Morning.
		int curLightmapIndex = (int)period - 1;
		int nextLightmapIndex = 0;
		if(period == HouseTimePeriod.Evening)
		{
			nextLightmapIndex = 0;
		}
		else
		{
			nextLightmapIndex = (int)period;
		}
		lightmapForPeriods[curLightmapIndex] = LoadLightMaps(lightmapPath[curLightmapIndex]);
		lightmapForPeriods[nextLightmapIndex] = LoadLightMaps(lightmapPath[nextLightmapIndex]);
		
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Builds one entry per slot in the current LightmapSettings.lightmaps. The names are numbered
	/// per slot, so slot 0 for Noon is "lightmaps/mainLightingNoon/LightmapFar-0". Resources.Load
	/// returns null for a missing file.
	/// </summary>
	PeriodLightmapData LoadLightMaps(string path)
	{
		PeriodLightmapData periodLightmapData = new PeriodLightmapData();
		periodLightmapData.lightmapDatas = LightmapSettings.lightmaps;
		
		for(int i=0; i<periodLightmapData.lightmapDatas.Length; ++i)
		{
			LightmapData lightmapData = new LightmapData();
			lightmapData.lightmapFar = (Texture2D)Resources.Load(path + "LightmapFar-" + i, typeof(Texture2D));
			lightmapData.lightmapNear = (Texture2D)Resources.Load(path + "LightmapNear-" + i, typeof(Texture2D));
			
			periodLightmapData.lightmapDatas[i] = lightmapData;
		}
		
		periodLightmapData.lightProbes = (LightProbes)Resources.Load(path + "LightProbes");
		
		return periodLightmapData;
	}

	void SwitchLightmap()
	{
		SetupLightmapsForPeriod(curPeriod);
		
		LightmapSettings.lightmapsMode = LightmapsMode.Single;
		
		PeriodLightmapData periodLightmapData = lightmapForPeriods[(int)curPeriod - 1];
		// The probes are cloned, so the coefficient writes in FadeLightProbes change the clone and
		// not the loaded asset that fading reads from.
		LightmapSettings.lightProbes = Object.Instantiate(periodLightmapData.lightProbes) as LightProbes;
		LightmapSettings.lightmaps = periodLightmapData.lightmapDatas;
		
		if(curPeriod == HouseTimePeriod.Morning)
		{
			ToggleSunLight(true);
		}
		else
		{
			ToggleSunLight(false);
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		// Notifies HouseDayNight only after the lightmaps and probes are in place.
		houseDayNight.ShowDayNightPeriod(curPeriod);
	}

	public void SetCurPeroid(HouseTimePeriod newTimePeriod)
	{
		curPeriod = newTimePeriod;
		SwitchLightmap();
	}
	
	public void GoToNextPeroid()
	{
		// The period steps forward and wraps from Evening to Morning.
		curPeriod = curPeriod + 1;	
		if(curPeriod > HouseTimePeriod.Evening)
		{
			curPeriod = HouseTimePeriod.Morning;
		}
		SwitchLightmap();
	}
	
	private void ToggleSunLight(bool enable)
	{
		for(int i = 0; i < morningSunLights.Length; i ++)
		{
			morningSunLights[i].GetComponentInChildren<Renderer>().enabled = enable;
		}
	}

	/// <summary>
	/// Returns the next period's far lightmap, which SetupLightmapsForPeriod has loaded alongside
	/// the current one.
	/// </summary>
	public Texture2D GetLightMapTexture(int textureIndex)
	{
		return lightmapForPeriods[(int)GetNextPeroid() - 1].lightmapDatas[textureIndex].lightmapFar;
	}
	
	/// <summary>
	/// Linear blend: 0 gives the current period and 1 gives the next. For example, at 0.25 with
	/// coefficients 0.8 and 0.4, the result is 0.8×0.75 + 0.4×0.25 = 0.7.
	/// </summary>
	public void FadeLightProbes(float percentage)
	{
		for(int i=0; i<coefficients.Length; ++i)
		{
			coefficients[i] = curCoefficients[i] * (1.0f - percentage) + nextCoefficients[i] * percentage;
		}
		LightmapSettings.lightProbes.coefficients = coefficients;
	}
	
	public void SetupLightProbesForFading()
	{
		HouseTimePeriod nextPeriod = GetNextPeroid();
		curCoefficients = lightmapForPeriods[(int)curPeriod - 1].lightProbes.coefficients;
		nextCoefficients = lightmapForPeriods[(int)nextPeriod - 1].lightProbes.coefficients;
		coefficients = new float[curCoefficients.Length];
	}
	
	/// <summary>
	/// Evening wraps to Morning; every other period steps up by one.
	/// </summary>
	private HouseTimePeriod GetNextPeroid()
	{
		HouseTimePeriod nextPeriod;
		if(curPeriod == HouseTimePeriod.Evening)
		{
			nextPeriod = HouseTimePeriod.Morning;
		}
		else
		{
			nextPeriod = curPeriod + 1;	
		}
		
		return nextPeriod;
	}
}
