/*
 * Names, through the Inspector, the lock this key opens.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    [SerializeField] private IsLocked keyLock;

    public IsLocked KeyLock
    {
        get { return keyLock; }
    }
}
