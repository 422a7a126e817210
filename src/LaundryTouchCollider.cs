/*
 * Follows the finger while its collider is enabled and opens the clips it touches that match the
 * cloth's single or double kind. On entering a clip, it remembers that clip and its collider and
 * moves the staying collider onto it so the dwell timer starts there. Leaving a clip closes it,
 * but the remembered clip stays set until another is entered.
 */
using UnityEngine;

public class LaundryTouchCollider : MonoBehaviour
{
    public LaundryClothesLine clothLine;
    public LaundryStayingCollider stayingCollider;

    private LaundryDoubleCollidersConnection curClip;
    private LaundryClothInfo clothInfo;
    private Collider curClipCollider;
    public Collider CurrentClipCollider
    {
        get { return curClipCollider; }
    }

    /// <summary>
    /// Must be called before any collision so that IsSameTypeWithCloth has a cloth to compare
    /// against.
    /// </summary>
    public void StartToWork(LaundryClothInfo ci)
    {
        this.collider.enabled = true;
        this.clothInfo = ci;
    }
    public void StopWork()
    {
        this.collider.enabled = false;
    }

    public LaundryDoubleCollidersConnection GetCurSelectedClip()
    {
        return curClip;
    }
    public bool IsStayingForEnoughTime()
    {
        return stayingCollider.IsStayingForEnoughTime();
    }

    private void Update()
    {
        if (collider.enabled)
        {
            Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(LaundryCommon.GetTouchPosition());
            // Keeps its own z so that only x and y follow the touch.
            pos.z = gameObject.transform.position.z;
            gameObject.transform.position = pos;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        LaundryDoubleCollidersConnection connection = col.gameObject.GetComponent<LaundryDoubleCollidersConnection>();
        if (null != connection && IsSameTypeWithCloth(connection))
        {
            clothLine.PlayClipAnimation(connection.clipColliderInfo, "open");
            this.curClip = connection;
            // Moving the staying collider onto the clip is what starts its dwell timer for
            // IsStayingForEnoughTime.
            stayingCollider.gameObject.transform.position = col.gameObject.transform.position;
            curClipCollider = col.gameObject.collider;
        }
    }

    private void OnCollisionStay()
    {
    }

    private void OnCollisionExit(Collision col)
    {
        LaundryDoubleCollidersConnection connection = col.gameObject.GetComponent<LaundryDoubleCollidersConnection>();
        if (null != connection && IsSameTypeWithCloth(connection))
        {
            clothLine.PlayClipAnimation(connection.clipColliderInfo, "close");
        }
    }
   
    /// <summary>
    /// Matches by text: a single cloth needs "Single" in the clip info's string form, and a double
    /// cloth needs "Double".
    /// </summary>
    private bool IsSameTypeWithCloth(LaundryDoubleCollidersConnection connection)
    {
        if (clothInfo.isSingle && connection.clipColliderInfo.ToString().Contains("Single"))
        {
            return true;
        }
        if (!clothInfo.isSingle && connection.clipColliderInfo.ToString().Contains("Double"))
        {
            return true;
        }
        return false;
    }
}
