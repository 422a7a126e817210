/*
 * StartMovingIn stores a callback and sends it right away. Move starts a longer chain: a 2-second
 * tween to targetPosition, then two 0.1-second delays, after which the carried plate is reparented
 * under platesParent, its originalPos is updated, and the stored callback is sent.
 */
using UnityEngine;

public class WashingMachineAnimal : MonoBehaviour
{
	public Transform platesParent;
	public GameObject carriedPlate;
	public Transform targetPosition;
	
	private HouseAnimal houseAnimal;
	
	private GameObject finishedCallTarget;
	private string finishedCallFuncName;
	
	public void StartMovingIn(GameObject callTarget, string callFuncName)
	{
		finishedCallTarget = callTarget;
		finishedCallFuncName = callFuncName;
		
		finishedCallTarget.SendMessage(finishedCallFuncName);
	}
	
	public void SetHouseAnimal(HouseAnimal animal)
	{
		houseAnimal = animal;
	}
	
	private void Move()
	{
		// SetHouseAnimal must be called before Move, because Move uses houseAnimal here.
		houseAnimal.PlayAnimation("Idle");
		
		// The direction is measured from this object's position, and houseAnimal is turned to face
		// along it.
		Vector3 direction = (targetPosition.position - this.transform.position).normalized;
		houseAnimal.transform.forward = direction;
		
		iTweenParams para = new iTweenParams();
		para.time = 2;
		para.position = targetPosition.position;
		para.onCompleteTarget = this.gameObject;
		para.onComplete = "AnimalMovedIn";
		iTween.MoveTo(this.gameObject, para.ToHash());
	}
	
	private void AnimalMovedIn()
	{
		float delayTime = 0.1f;
		Invoke("DropAnimationFinished", delayTime );
	}
	
	private void DropAnimationFinished()
	{
		carriedPlate.transform.parent = platesParent;
		// Recording the dropped position makes a rejected drag return the plate here instead of to
		// where Awake first saw it.
		carriedPlate.GetComponent<WashingMachineUtencilsInfo>().originalPos = carriedPlate.transform.position;
		
		float delayTime = 0.1f;
		Invoke("End", delayTime);
	}
	
	private void End()
	{
		finishedCallTarget.SendMessage(finishedCallFuncName);
	}
}
