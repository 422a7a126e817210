/*
 * Backs the main-screen overlay with persistent settings: getters read PersistentData, each setter
 * writes one flag and saves at once, and the parents page opens through HouseLoader and closes by
 * loading the intro scene.
 */
using UnityEngine;

public class HouseOverlayConnector : IMainScreenOverlayConnector 
{
	public bool GetShowPromotion()
	{
		return PersistentData.GetData().showPromotion;
	}
	
	public bool GetSoundEnabled()
	{
		return PersistentData.GetData().soundEnabled;
	}
	
	public bool GetMusicEnabled()
	{
		return PersistentData.GetData().musicEnabled;
	}
	
	public void SetShowPromotion(bool on)
	{
		PersistentData.GetData().showPromotion = on;
		PersistentData.GetData().Save();
	}
	
	public void SetSoundEnabled(bool on)
	{
		PersistentData.GetData().soundEnabled = on;
		PersistentData.GetData().Save();
	}
	
	public void SetMusicEnabled(bool on)
	{
		PersistentData.GetData().musicEnabled = on;
		PersistentData.GetData().Save();
	}
	
	public void CloseParentsPage()
	{
		HouseLoader.LoadIntro();
	}
	
	public void OpenParentsPage()
	{
		HouseLoader.LoadParentsPage();
	}
}
