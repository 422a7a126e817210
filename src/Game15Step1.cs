/*
 * Feeding step controller. Preparation resets the animal and the lightmap, and starting listens to
 * the complete button and shows food. Update shows the button once all food is fed and the bottle
 * or hay was changed or all waste is cleaned.
 */
using UnityEngine;

public class Game15Step1 : MonoBehaviour {

    public FeedRabbitsFeedingRabbits feedingRabbits;
    public FeedRabbitsChangeStuff changeStuff;
    public FeedRabbitsAnimal animal;
    public FeedRabbitsLightSwitch lightSwitch;
    public FeedRabbitsCleanWaste cleanWaste;

    /// <summary>
    /// Keeps the button from being shown again on every frame.
    /// </summary>
    private bool nextButtonShowed = false;

    private void PrepareStep()
    {
        nextButtonShowed = false;
        animal.PrepareAnimal();
        lightSwitch.ResetLightmap();
    }

	private void StartStep()
    {
        UnityObjectHelper.FindObjectByType<CompleteButton>().AddEventListener(gameObject);
        changeStuff.ShowStuff(StuffType.Food);
    }

	private void Update()
	{
		if (!nextButtonShowed && feedingRabbits.AllFoodFeed())
        {
			if (changeStuff.BottleChanged || changeStuff.HayChanged || cleanWaste.AllWasteCleaned())
            {
                nextButtonShowed = true;
                UnityObjectHelper.FindObjectByType<CompleteButton>().ShowButton();
            }
		}
	}

    private void OnCompleteButtonPressed()
    {
        UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
    }
}
