// Part of the plain Unity stand-in: the hooks through which the host (and tests) play the Unity editor's and engine's part.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class HostHooks
    {
        // Application.persistentDataPath (the PlayerPrefs file lives there).
        public static void SetDataPath(string path)
        {
            Application._dataPath = path;
            PlayerPrefs.Reset();
        }

        // Debug.isDebugBuild.
        public static bool DebugBuild { get; set; }

        // Exceptions thrown by messages (Awake, Update, SendMessage...) and coroutines: logged and kept here, as Unity logs them and goes on.
        public static IReadOnlyList<Exception> Errors => Engine.Errors;

        // Resources.Load(path) / Load<T>(path) returns the asset. A GameObject registered becomes a prefab:
        // it is taken out of the scene (no more messages, not found by Find). Components added to a prefab
        // (or to objects below it) afterwards get no messages until an Instantiate copy wakes.
        public static void RegisterAsset(string path, Object asset)
        {
            Resources.Assets[path] = asset;
            if (asset is GameObject go) Engine.MakeAsset(go);
        }

        // SceneManager.LoadScene(name) destroys the scene's objects and runs build.
        public static void RegisterScene(string name, Action build) => UnityEngine.SceneManagement.SceneManager.Scenes[name] = build;

        // Fills a field (private and inherited ones too) as the editor's inspector would.
        public static void SetField(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        ?? t.GetField($"<{field}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                if (value != null && !f.FieldType.IsInstanceOfType(value) && value is IConvertible)
                    value = f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : Convert.ChangeType(value, f.FieldType);
                f.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // The player's fingers on the screen (none when called without positions) and the device's tilt.
        public static void Touch(params Vector2[] positions) => Input.Touches = positions;
        public static void Tilt(Vector3 acceleration) => Input.acceleration = acceleration;

        // The device's advertising-ID service as the Android plug-in answers it: set up, ad tracking allowed, the ID.
        public static void AdvertisingId(bool initialised, bool adTracking, string id) => AndroidStandIns.TalviVelADID.Set(initialised, adTracking, id);

        // One frame: Time advances (deltaTime = seconds * timeScale); Start for components not started yet;
        // FixedUpdate once per fixedDeltaTime of scaled time passed; Update; coroutines (yield null,
        // WaitForSeconds in scaled time, nested routines; none resumes in the frame it yielded);
        // LateUpdate; the frame's Destroy calls; a scene load asked for during the frame.
        public static void Step(float seconds = 1f / 60f) => Engine.Step(seconds);

        // Back to the state at process start: every object and registration gone, Time, PlayerPrefs cache,
        // data path, debug flag, quality level and the Android plug-in stand-in reset.
        public static void Clear()
        {
            Engine.Reset();
            Resources.Reset();
            UnityEngine.SceneManagement.SceneManager.Scenes.Clear();
            Time.Reset();
            Touch();
            Tilt(Vector3.zero);
            PlayerPrefs.Reset();
            QualitySettings.Reset();
            Application._dataPath = Application.DefaultDataPath;
            DebugBuild = false;
            AndroidStandIns.TalviVelADID.Reset();
        }
    }
}
