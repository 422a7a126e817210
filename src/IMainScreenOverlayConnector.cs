/// <summary>
/// What the main screen overlay asks of the game: its saved settings and the parents page.
/// </summary>
public interface IMainScreenOverlayConnector
{
	bool GetShowPromotion();
	bool GetSoundEnabled();
	bool GetMusicEnabled();
	void SetShowPromotion(bool on);
	void SetSoundEnabled(bool on);
	void SetMusicEnabled(bool on);
	void OpenParentsPage();
}
