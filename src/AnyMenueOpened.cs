/*
 * Raises Move.anyMenueOpened while this object is enabled and clears it when disabled.
 */
using UnityEngine;

public class AnyMenueOpened : MonoBehaviour
{
    private void OnEnable()
    {
        Move.anyMenueOpened = true;
    }
    private void OnDisable()
    {
        Move.anyMenueOpened = false;
    }
}
