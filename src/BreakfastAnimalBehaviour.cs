/*
 * Drives a breakfast animal's animations from dispatched events. The mouth's OnEat and OnDrink
 * messages start eating or drinking, and the completion callbacks chain eat or drink into a gentle
 * smile and then idle. Eating also retextures the three chew materials on the scene's Game3Step1
 * to match the food, then dispatches InstantiateChewParticles.
 */
using UnityEngine;

public class BreakfastAnimalBehaviour : DispatchingMonoBehaviour {
	
	private HouseAnimal houseAnimal;
	
	private BreakfastAnimalMouth mouth;
	
	private Game3Step1 game3Step1;
	
	void Start () {
		// Start needs a HouseAnimal and a BreakfastAnimalMouth among the children. Registering
		// this gameObject on them is what routes OnEat, OnDrink and the animation completion
		// callbacks to the private handlers below.
		houseAnimal = GetComponentInChildren<HouseAnimal>();
		houseAnimal.AddEventListener(gameObject);
		mouth = GetComponentInChildren<BreakfastAnimalMouth>();
		mouth.AddEventListener(gameObject);
		game3Step1 = UnityObjectHelper.FindObjectByType<Game3Step1>();
		
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// A clip that isn't already playing is crossfaded in for a smooth blend, and one that is
	/// playing is replayed directly. So calling ShowHappy twice restarts Happy instead of fading
	/// into itself.
	/// </summary>
	private void PlayAnimation(string name)
	{
		if(!houseAnimal.IsPlayingAnimation(name))
		{
			houseAnimal.CrossFadeAnimation(name);
		}
		else
		{
			houseAnimal.PlayAnimation(name);
		}
	}
	
	/// <summary>
	/// Shows the idle.
	/// </summary>
	public void ShowIdle()
	{
		PlayAnimation("Idle");
	}
	
	/// <summary>
	/// Shows the happy.
	/// </summary>
	public void ShowHappy()
	{
		PlayAnimation("Happy");
	}
	
	/// <summary>
	/// Sets the happy once.
	/// </summary>
	public void HappyOnce()
	{
		PlayAnimation("HappyOnce");
	}
	
	/// <summary>
	/// Shakes the head.
	/// </summary>
	public void ShakeHead()
	{
		PlayAnimation("ShakeHead");
	}
	
	/// <summary>
	/// Shows the gentle smile.
	/// </summary>
	public void ShowGentleSmile()
	{
		PlayAnimation("GentleSmile");
	}
	
	/// <summary>
	/// Starts the eating.
	/// </summary>
	public void StartEating()
	{
		PlayAnimation("Eat");
	}
	
	/// <summary>
	/// Starts the drinking.
	/// </summary>
	public void StartDrinking()
	{
		PlayAnimation("Drink");
	}
	
	private void OnEat (MonoBehaviour script)
	{
		// The textures are swapped before the eat animation and the particle message, so chew
		// particles created in response already show the eaten food.
		SetMaterialTextures(script);
		StartEating();
		DispatchMessage("InstantiateChewParticles",null);
	}
	
	private void OnDrink(MonoBehaviour script)
	{
		StartDrinking();
	}
	
	private void OnShakeHeadCompleted()
	{
		ShowIdle();
	}
	
	private void OnEatComplete()
	{
		ShowGentleSmile();
	}
	
	private void OnDrinkComplete()
	{
		ShowGentleSmile();
	}
	
	private void OnGentleSmileCompleted()
	{
		ShowIdle();
	}
	
	private void OnHappyOnceCompleted()
	{
		ShowIdle();
	}
	
	private void SetMaterialTextures(MonoBehaviour script)
	{
		// The food is matched by the exact GameObject name, so an unmatched or renamed object
		// leaves the chew materials on the textures they last held. Each food array needs at least
		// three entries, with indices 0 to 2 feeding chew materials 1 to 3.
		if(script.name == "AppleSprite")
		{
			game3Step1.chewMaterial_1.SetTexture("_MainTex", game3Step1.appleTextures[0]);
			game3Step1.chewMaterial_2.SetTexture("_MainTex", game3Step1.appleTextures[1]);
			game3Step1.chewMaterial_3.SetTexture("_MainTex", game3Step1.appleTextures[2]);
		}
		else if(script.name == "BananaSprite")
		{
			game3Step1.chewMaterial_1.SetTexture("_MainTex", game3Step1.bananaTextures[0]);
			game3Step1.chewMaterial_2.SetTexture("_MainTex", game3Step1.bananaTextures[1]);
			game3Step1.chewMaterial_3.SetTexture("_MainTex", game3Step1.bananaTextures[2]);
		}
		else if(script.name == "CakeSprite")
		{
			game3Step1.chewMaterial_1.SetTexture("_MainTex", game3Step1.cakeTextures[0]);
			game3Step1.chewMaterial_2.SetTexture("_MainTex", game3Step1.cakeTextures[1]);
			game3Step1.chewMaterial_3.SetTexture("_MainTex", game3Step1.cakeTextures[2]);
		}
		else if(script.name == "ToastBread(Clone)")
		{
			game3Step1.chewMaterial_1.SetTexture("_MainTex", game3Step1.breadTextures[0]);
			game3Step1.chewMaterial_2.SetTexture("_MainTex", game3Step1.breadTextures[1]);
			game3Step1.chewMaterial_3.SetTexture("_MainTex", game3Step1.breadTextures[2]);
		}
		else if(script.name == "Bowl")
		{
			game3Step1.chewMaterial_1.SetTexture("_MainTex", game3Step1.muesliTextures[0]);
			game3Step1.chewMaterial_2.SetTexture("_MainTex", game3Step1.muesliTextures[1]);
			game3Step1.chewMaterial_3.SetTexture("_MainTex", game3Step1.muesliTextures[2]);
		}
	}
}
