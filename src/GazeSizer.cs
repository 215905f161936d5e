/*
 * Sets gaze's scale to the given value on all three axes.
 */
using UnityEngine;

public class GazeSizer : MonoBehaviour
{
    public Transform gaze;
    public void SetSize(float newSize)
    {
        gaze.localScale = new Vector3(newSize, newSize, newSize);
    }
}
