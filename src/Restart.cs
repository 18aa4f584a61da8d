/*
 * Scene that tears down the post-install systems and reruns the boot Implement from its own update
 * with sleep disabled. It loads the "_Start_" scene once the Implement finishes.
 */
using UnityEngine;

public class Restart : Garrimex.BaseScene
{
	private StartUp.Implement impl_ = null;
	void Start()
	{
        UserEntry.OnDestroyAfterInstall();

        impl_ = new StartUp.Implement();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void OnDestroy()
	{
	}

	public override void UpdateMain()
	{
		if (impl_ != null)
		{
			impl_.Update();
			if (!impl_.Active)
			{
				impl_.OnDestroy();
				impl_ = null;
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				GameManager.LoadScene("_Start_");
			}
		}
	}
}
