/*
 * Slides the basket to Vector3.zero in 0.3 seconds with an overshooting easeOutBack ease, then
 * sends the given function name to the callback target.
 */
using UnityEngine;

public class LaundryBasket : MonoBehaviour 
{

    public void MoveIn(GameObject callTarget, string callFuncName)
    {
        iTweenParams param = new iTweenParams();
        param.easeType = iTween.EaseType.easeOutBack;
        param.position = Vector3.zero;
        param.time = 0.3f;
        param.onCompleteTarget = callTarget;
        param.onComplete = callFuncName;
        iTween.MoveTo(gameObject, param.ToHash());
    }
}
