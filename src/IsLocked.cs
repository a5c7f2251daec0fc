/*
 * Opens a lock by lifting it ten units over one second.
 */
using DG.Tweening;
using UnityEngine;

public class IsLocked : MonoBehaviour
{
    public void Unlock()
    {
        transform.DOMove(transform.position + Vector3.up * 10, 1);
    }
}
