/*
 * Keeps a registry of camera entities keyed by their Unity object name, plus a current key, and
 * schedules timed camera moves. Get falls back to the first registered entry when no current key
 * is set. AddSomeQueStack walks a settings list, queuing an activation of the current camera at
 * each running total time and returning the final sum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : Singleton<CameraController> {

    public object current_camera { get; set; }
    public Dictionary<object, ICameraEntity> entitys = new Dictionary<object, ICameraEntity>();

    public static ICameraEntity Get() {
        // With no current key, the first key the dictionary yields becomes current; an empty
        // registry leaves it null, so null is returned.
        if (Singleton<CameraController>.GetInstance().current_camera == null) {
            foreach (var k in Singleton<CameraController>.GetInstance().entitys.Keys) { Singleton<CameraController>.GetInstance().current_camera = k; break; }
        }
        var cur = Singleton<CameraController>.GetInstance().current_camera;
        return cur == null ? null : Get(cur);
    }

    public static ICameraEntity Get(object key) {
        return Singleton<CameraController>.GetInstance().entitys.ContainsKey(key) ? Singleton<CameraController>.GetInstance().entitys[key] : null;
    }

    public static void Add(ICameraEntity c) {
        // Dictionary.Add throws on a duplicate name, and the cast throws if the entity is not a
        // UnityEngine.Object.
        Singleton<CameraController>.GetInstance().entitys.Add(((UnityEngine.Object)c).name, c);
    }

    public static void Remove(ICameraEntity c) {
        Singleton<CameraController>.GetInstance().entitys.Remove(((UnityEngine.Object)c).name);
    }

    public static float AddSomeQueStack(CameraStacksetting settings) {
        float totaltime = 0f;
        Action<GameObject, CameraSetting> func = (t, s) => {
            // Times accumulate, so moves of 1 and 2 queue at 1 and 3 and the method returns 3; the
            // camera is looked up only when each queued action runs.
            totaltime += (float)s.camera_move_time;
            QueboxCollection.createAndAddQue(() => { CameraController.Get().Activate(t, s); }, totaltime);
        }; foreach (var d in settings.data) func(GameObject.Find(d.camera_target), ISettingGetter<LitJson.JsonData, CameraSetting>.table(d.camera_style));
        return totaltime;
    }
}
