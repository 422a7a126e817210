using UnityEngine;

/// <summary>
/// A scroller of pages as wide as its BoxCollider (see SwipeBase): page n sits n widths to the
/// right of where the content starts. Letting go rolls to the nearest page.
/// </summary>
public class PagedSwipeContainer : SwipeBase
{
	private const float pagesPerSecond = 3f;
	
	private float firstPageX;
	private int currentPage;
	
	
	protected override void Awake()
	{
		base.Awake();
		firstPageX = content.position.x;
	}
	
	
	public int GetCurrentPage()
	{
		return currentPage;
	}
	
	
	public float GetDraggedDistance()
	{
		return swipeDelta;
	}
	
	
	public void RollToPage(int page, bool immediately)
	{
		currentPage = page;
		if (immediately)
		{
			content.position = new Vector3(PageX(page), content.position.y, content.position.z);
		}
	}
	
	
	protected override void Update()
	{
		base.Update();
		if (!swiping)
		{
			float x = Mathf.MoveTowards(content.position.x, PageX(currentPage), pagesPerSecond * PageWidth() * Time.deltaTime);
			content.position = new Vector3(x, content.position.y, content.position.z);
		}
	}
	
	
	private float PageWidth()
	{
		return collider.bounds.size.x;
	}
	
	
	private float PageX(int page)
	{
		return firstPageX - page * PageWidth();
	}
	
	
	protected override void OnSwipeStarted()
	{
	}
	
	
	protected override void OnSwipeEnded()
	{
		RollToPage(Mathf.Max(0, Mathf.RoundToInt((firstPageX - content.position.x) / PageWidth())), false);
	}
}
