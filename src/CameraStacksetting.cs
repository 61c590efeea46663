/*
 * Holds an array of CameraStackData entries as one loadable ISetting.
 */
using UnityEngine;

public class CameraStacksetting : ISetting
{
    public CameraStackData[] data {
        get;
        set;
    }
}
