using System.Collections;
using UnityEngine;

/// <summary>
/// The rubber duck on the pool, the object named "Duck" and tagged "duck".
/// </summary>
public class Duck : MonoBehaviour
{
    [HideInInspector] public int depth;

    /// <summary>
    /// Runs while the hit duck sinks. Like the diver's, depth is the most negative whole unit below
    /// the pool surface.
    /// </summary>
    public IEnumerator TrackDepth()
    {
        GM gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>();
        Transform pool = gm.diver_cs.pool;
        float posYPrev = float.MaxValue;
        while (transform.position.y < posYPrev)
        {
            posYPrev = transform.position.y;
            if (Mathf.FloorToInt(posYPrev - pool.position.y) < depth)
            {
                depth = Mathf.FloorToInt(posYPrev - pool.position.y);
                gm.ShowStats(5, -depth);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// After a perfect hit the duck holds on to the diver and goes down with it while it sinks.
    /// </summary>
    public IEnumerator HugDiver()
    {
        Diver diver = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().diver_cs;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().enabled = false;
        Vector3 offset = transform.position - diver.transform.position;
        do
        {
            transform.position = diver.transform.position + offset;
            yield return null;
        }
        while (diver.rb.velocity.y < 0);
    }
}
