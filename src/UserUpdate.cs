/*
 * Single persistent component created by UserEntry.Init. It sets the Android bar type on Start and
 * runs Util.AndroidSupport.Update each frame, except while the loader is loading or the web system
 * is active.
 */
using UnityEngine;
using System.Diagnostics;

public class UserUpdate : MonoBehaviour
{
    private static UserUpdate instance_ = null;

    public static void Create()
    {
        if (instance_ == null)
        {
            GameObject go = new GameObject("UserUpdate");
            instance_ = go.AddComponent<UserUpdate>();
            // Survives scene loads. Destroy is its only removal path and clears instance_ so
            // Create can build a new one.
            DontDestroyOnLoad(instance_);
        }
    }

    public static void Destroy()
    {
        if (instance_ != null)
        {
            DestroyObject(instance_.gameObject);
            instance_ = null;
        }
    }

    void Awake()
    {
    }

    void Start()
    {
		Util.AndroidSupport.BarType = Util.AndroidSupport.BAR_TYPE.UPONLY;
    }

    void OnDestroy()
    {
    }

    void Update()
    {
		if (Loader.System.Loading) { return; }
		if (Web.System.Active) { return; }
		Util.AndroidSupport.Update();
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Calls to this method are dropped unless SX_DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("SX_DEBUG")]
    public static void DebugOn()
    {

    }
}
