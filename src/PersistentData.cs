using UnityEngine;
using System.Reflection;

/// <summary>
/// The player's saved state. Every public field is kept in PlayerPrefs under its own name and read
/// back when the data is first asked for. The instance lives on an object that survives scene loads.
/// </summary>
public class PersistentData : MonoBehaviour
{
	private static PersistentData data;

	public string timePeriod = "";
	public string lastPlayedMinigame = "";
	public string lastCompletedMinigame = "";
	public string currentMinigamesData = "";
	public string previousMinigamesData = "";
	public string completedMinigamesData = "";
	public string minigameAnimalsData = "";
	public string rewardsData = "";
	public bool showPromotion = true;
	public bool soundEnabled = true;
	public bool musicEnabled = true;

	public static PersistentData GetData()
	{
		if (data == null)
		{
			GameObject dataObject = new GameObject("PersistentData");
			DontDestroyOnLoad(dataObject);
			data = dataObject.AddComponent<PersistentData>();
			data.Load();
		}
		return data;
	}

	public void Save()
	{
		foreach (FieldInfo field in GetSavedFields())
		{
			PlayerPrefs.SetString(field.Name, System.Convert.ToString(field.GetValue(this)));
		}
		PlayerPrefs.Save();
	}

	private void Load()
	{
		foreach (FieldInfo field in GetSavedFields())
		{
			if (PlayerPrefs.HasKey(field.Name))
			{
				field.SetValue(this, System.Convert.ChangeType(PlayerPrefs.GetString(field.Name), field.FieldType));
			}
		}
	}

	private FieldInfo[] GetSavedFields()
	{
		return typeof(PersistentData).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
	}
}
