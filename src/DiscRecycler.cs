/*
 * Recycles any disc whose collider enters this object's trigger by calling its onReCycle.
 */
using UnityEngine;

public class DiscRecycler : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Disc v_disc = other.gameObject.GetComponent<Disc>();
        if(v_disc != null)
        {
            v_disc.onReCycle();
        }
    }
}
