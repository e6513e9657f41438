/*
 * Holds one tooth's centre and direction vectors, filled by ToothData.LoadInfo.
 */
using UnityEngine;

public class ToothInfo
{
    public Vector3 centrePoint;
    public Vector3 upDirection;
    public Vector3 sideDirection;
    public Vector3 frontDirection;
}
