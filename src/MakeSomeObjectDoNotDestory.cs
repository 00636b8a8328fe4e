/*
 * A MonoBehaviour with no fields or logic beyond an empty constructor.
 */
using UnityEngine;

public class MakeSomeObjectDoNotDestory : MonoBehaviour
{
    public MakeSomeObjectDoNotDestory()
    {

    }
}
