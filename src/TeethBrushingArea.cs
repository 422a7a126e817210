/*
 * Runs one mouth area's brushing as a per-frame state machine. StartBrushing enters the
 * paste-spreading state, where brush contact only drives the sound and the OnBrushing or
 * OnBrushingStoped messages until the bubbles controller reports enough bubbles. Brushing then
 * accumulates contact time up to three seconds. After that the area clears its bubbles, stops the
 * falling bubbles, starts sparks and dispatches OnBrushingCompleted before going idle.
 */
using UnityEngine;

public class TeethBrushingArea : DispatchingMonoBehaviour {
	
	public AnimalType animalType;

	private enum TeethBrushingAreaState
	{
		NotStarted,
		SpreadingPaste,
		Brushing,
		CompletingBrushing,
		Completed
	}
	
	/// <summary>
	/// This defaults to NotStarted, which Update ignores, so nothing happens until StartBrushing is
	/// called.
	/// </summary>
	private TeethBrushingAreaState areaState;
	
	private TeethBubblesController bubblesController;
	
	private TeethToothBrush brush;
	
	private TeethToothBrushPaste paste;
	
	private float limitBrushingTime = 3;
	
	/// <summary>
	/// This only grows during Brushing while the moving brush overlaps the area, and it is never
	/// reset, so time adds up across interrupted strokes.
	/// </summary>
	private float recordedBrushingTime;

	private ParticleSystem fallingBubbles;
		
	private AreaSparks areaSparks;
	
	private AudioSource brushingSound;
	
	void Start () 
	{
		bubblesController = GetComponentInChildren<TeethBubblesController>();
		bubblesController.AddEventListener(gameObject);
		fallingBubbles = transform.FindChild("FallingBubbles").GetComponent<ParticleSystem>();
		areaSparks = GetComponentInChildren<AreaSparks>();
		areaSparks.AddEventListener(gameObject);
		brushingSound = transform.FindChild("BrushingSound").audio;
		brush = UnityObjectHelper.FindObjectByType<TeethToothBrush>();
		paste = brush.GetPaste();
	}
	
	/// <summary>
	/// Starts the brushing.
	/// </summary>
	public void StartBrushing()
	{
		areaState = TeethBrushingAreaState.SpreadingPaste;
	}
	
	void Update () 
	{
		bool areaBeingBrushed = AssertAreaBeingBrushed();
		
		switch(areaState)
		{
			case TeethBrushingAreaState.SpreadingPaste:
			{
				ToggleBrushingSound(areaBeingBrushed);
				
				if(areaBeingBrushed)
				{
					DispatchMessage("OnBrushing", this);
				}
				else
				{
					DispatchMessage("OnBrushingStoped", this);					
				}
				
				break;
			}
			
			case TeethBrushingAreaState.Brushing:
			{
				ToggleBrushingSound(areaBeingBrushed);
				
				if(areaBeingBrushed)
				{
					DispatchMessage("OnBrushing", this);
						
					CheckBrushing();
				}
				else
				{
					DispatchMessage("OnBrushingStoped", this);
				}					
				
				break;
			}
		
			case TeethBrushingAreaState.CompletingBrushing:
			{
				ToggleBrushingSound(false);
			
				// CompleteBrushing switches the state to Completed, so this branch and its
				// completion message run for a single frame.
				CompleteBrushing();
				
				DispatchMessage("OnBrushingCompleted", this);
				break;
			}
		
			case TeethBrushingAreaState.Completed:
			{
				break;
			}
		}
	}
	
	private void CompleteBrushing()
	{
		bubblesController.ClearAllBubbles();
		
		fallingBubbles.Stop();
		
		areaSparks.StartSparks();
		
		SetAreaState(TeethBrushingAreaState.Completed);
	}
	
	private void CheckBrushing()
	{
		recordedBrushingTime += Time.deltaTime;
		
		if(AssertReachedBrushingTime())
		{
			SetAreaState(TeethBrushingAreaState.CompletingBrushing);
		}
	}
	
	private void ToggleBrushingSound(bool isBrushed)
	{
		if(isBrushed)
		{
			if(!brushingSound.isPlaying)
			{
				brushingSound.Play();	
			}
		}
		else
		{
		}
	}
	
	private bool AssertAreaBeingBrushed ()
	{
		bool areaBeingBrushed = false;
		
		bool isBrushDragged = brush.IsDragged();
		
		if(isBrushDragged)
		{
			// Contact means the paste collider's world bounding box overlaps this area's box. It
			// is only tested while IsDragged reports a drag that is also moving.
			if(paste.collider.bounds.Intersects(collider.bounds))
			{
				areaBeingBrushed = true;
			}
		}	
		
		return areaBeingBrushed;
	}
	
	private bool AssertReachedBrushingTime ()
	{
		bool isReachedBrushingTime = false;
		
		if(recordedBrushingTime >= limitBrushingTime)
		{
			isReachedBrushingTime = true;
		}
		
		return isReachedBrushingTime;
	}
	
	private void OnBubbleAmountReached (TeethBubblesController bubblesController)
	{
		// Reaching the bubble threshold also shows the remaining bubbles. It is the only path from
		// SpreadingPaste to Brushing.
		this.bubblesController.ShowAllBubbles();
		fallingBubbles.Play();
		SetAreaState(TeethBrushingAreaState.Brushing);
	}
	
	private void SetAreaState (TeethBrushingAreaState areaState)
	{
		this.areaState = areaState;
	}
}
