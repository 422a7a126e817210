/// <summary>
/// The twenty minigames are numbered 1 to 20 as their names count, so Minigame7Laundry is 7; None
/// is 0 for no minigame.
/// </summary>
public enum MinigameType
{
	None = 0,
	Minigame1MakeBed,
	Minigame2BrushTeeth,
	Minigame3Breakfast,
	Minigame4Dressup,
	Minigame5FindKey,
	Minigame6SortGroceries,
	Minigame7Laundry,
	Minigame8LoadDishwasher,
	Minigame9CleanToilet,
	Minigame10CleanSink,
	Minigame11Mopping,
	Minigame12WaterTheFlower,
	Minigame13CleanWindow,
	Minigame14FixToys,
	Minigame15FeedRabbits,
	Minigame16UnloadDishwasher,
	Minigame17TidyRoom,
	Minigame18Recycle,
	Minigame19Bath,
	Minigame20SetClock
}
