/*
 * Times how long a LaundryTouchCollider has stayed in contact. Contact starts the timer at zero,
 * and any collision exit resets it. Example: with a threshold of 0.5, the check turns true half a
 * second after contact begins.
 */
using UnityEngine;

public class LaundryStayingCollider : MonoBehaviour
{
    public float stayingTimeThreshold;

    private float accStayingTime;
    private bool collided;

    public bool IsStayingForEnoughTime()
    {
        return collided && (accStayingTime >= stayingTimeThreshold);
    }

    private void OnCollisionEnter(Collision col)
    {
        if (null != col.gameObject.GetComponent<LaundryTouchCollider>())
        {
            collided = true;
            accStayingTime = 0f;
        }
    }

    private void OnCollisionStay()
    {
    }

    /// <summary>
    /// Resets on any exit, not only the touch collider's.
    /// </summary>
    private void OnCollisionExit(Collision col)
    {
        collided = false;
        accStayingTime = 0f;
    }

    private void Update()
    {
        if (collided)
            accStayingTime += Time.deltaTime;
    }
}
