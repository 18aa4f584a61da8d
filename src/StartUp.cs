/*
 * Runs the boot sequence: fetch server URLs, check version and maintenance, verify resources,
 * offer a full download when nothing is installed, initialize post-install systems and fade out.
 * StartUp.Start creates an Implement, registers a system-priority task and deactivates the scene
 * manager. Each frame the task calls Implement.Update until Active turns false. It then destroys
 * the Implement, restores the sleep timeout, reactivates scenes and removes itself. Implement is a
 * switch-based state machine that advances at most one state per Update and redraws its AE display
 * after every call.
 */
using UnityEngine;


internal class StartUp
{
	private static Implement impl_;

	public static void Start()
	{
		impl_ = new Implement();
		new Garrimex.Task(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
		Garrimex.SceneManager.SetActive(false);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	private static void Update()
	{
		if (impl_ != null)
		{
			impl_.Update();
			if (!impl_.Active)
			{
				impl_.OnDestroy();
				impl_ = null;
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				Garrimex.SceneManager.SetActive(true);
				Garrimex.Task.ClearSelf();
			}
		}
	}

	public class Implement
	{
		enum State
		{
			START,		// 開始
			GET_PROJECT_URL,
			CHECK_VERSION,
			CHECK_VERSION_WAIT,
			PACKAGE,
			MAINTENANCE,
			INSTALLER_START,
			FADE_IN,
			DISP,
			UPDATE_CHECK,
			FULL_INSTALL_START,
			FULL_INSTALL,
			AFTER_INSTALL_START,
			AFTER_INSTALL,
			FADE_OUT,
			END,		// 終了
			NONE		// それ以上ループしない
		}

		const float TOS_DISP_TIME = 2.0f;

		private State state_ = State.GET_PROJECT_URL;
		private Installer installer_;
		private Garrimex.Atlas atlas_;
		private Garrimex.AePlayer ae_;
		/// <summary>
		/// Counts down by unscaled time on every Update and is set to TOS_DISP_TIME when the
		/// fade-in ends. AFTER_INSTALL waits for it to reach zero, so the screen stays up at least
		/// two seconds after the fade-in.
		/// </summary>
		private float time_;
		private AssetManager.FullInstall full_install_;
		private Util.AeLayerGauge bar_;
		/// <summary>
		/// Last progress count shown. The value -1 forces the first FULL_INSTALL pass to refresh
		/// the text.
		/// </summary>
		private int full_install_num_;
		private Web.ApiGetProjectUrl api_get_url_;
		private Web.ApiCheckVersion api_check_version_;
		private Popup.OneWindow win_;
		private Popup.TwoWindow twowin_;

		/// <summary>
		/// Loads the download screen's atlas and animation synchronously and swaps layer 13 for a
		/// gauge wrapper, so bar_.Rate moves it. The fade is snapped out and then faded in over
		/// half a second.
		/// </summary>
		public Implement()
		{
			atlas_ = Loader.PkgAtlas.Load(Id.PkgAtlas.DOWNLOAD);
			ae_ = Loader.PkgAePlayer.Load(Id.PkgAe.DOWNLOAD, atlas_);
			ae_.Play();
			bar_ = new Util.AeLayerGauge(ae_[13]);
			ae_[13] = bar_;

            ServerReader.Init();
			Active = true;
			Garrimex.Fade.Out(0);
			Garrimex.Fade.In(0.5f);
		}

		public void OnDestroy()
		{
			if (ae_ != null)
			{
				ae_.Delete();
				ae_ = null;
			}
			if (atlas_ != null)
			{
				atlas_.Delete();
				atlas_ = null;
			}
			installer_ = null;
		}

		public void Update()
		{
			switch (state_)
			{
				case State.GET_PROJECT_URL:
					// Creates the request only once Web.System is ready, then polls Done each
					// frame. The request is cleared after either outcome.
					if (api_get_url_ == null)
					{
						if (Web.System.Ready)
						{
							api_get_url_ = new Web.ApiGetProjectUrl();
						}
					}
					if (api_get_url_ != null && api_get_url_.Done)
					{
                        // A non-zero result shows the maintenance popup. Success stores the API
                        // and web URLs used by later requests.
                        if (api_get_url_.Result.result != 0) 
						{
							// api error
							win_ = new Popup.OkWindow(UserText.START_UP_MAINTENANCE);
							state_ = State.MAINTENANCE;
						} 
						else 
						{
							// apiURL &WEBランディングページURL保存
							Garrimex.ServerUrl.API = api_get_url_.Result.api_url;
							Garrimex.ServerUrl.WEB = api_get_url_.Result.web_url;

							state_ = State.CHECK_VERSION;
						}
						api_get_url_ = null;
                    }
                    break;

				case State.CHECK_VERSION:
					if (Web.System.Ready)
					{
						api_check_version_ = new Web.ApiCheckVersion(PlayerPrefs.GetString("UserId"));
						state_ = State.CHECK_VERSION_WAIT;
					}
					break;

				case State.CHECK_VERSION_WAIT:
					if (api_check_version_.Done)
					{
						// A non-zero check means maintenance. A package version different from
						// Define.VERSION asks for an update. Otherwise the resource version is
						// recorded before the installer starts.
						if (api_check_version_.Result.check != 0)
						{
							// Maintenance
							win_ = new Popup.OkWindow(UserText.START_UP_MAINTENANCE);
							state_ = State.MAINTENANCE;
						}
						else if (api_check_version_.Result.pkgver != Garrimex.Define.VERSION)
						{
							// Package Update
							win_ = new Popup.OkWindow(UserText.START_UP_PACKAGE);
							state_ = State.PACKAGE;
						}
						else
						{
							Garrimex.Define.RES_VERSION = api_check_version_.Result.resver;
							state_ = State.INSTALLER_START;
						}
						api_check_version_ = null;
					}
					break;

				case State.PACKAGE:
					if (win_.Done)
					{
						win_ = null;
						// NONE matches no case, so later Updates only redraw and Active stays
						// true.
						Application.OpenURL(UserText.SHARE_URL);
						state_ = State.NONE;
					}
					break;
					
				case State.MAINTENANCE:
					if (win_.Done)
					{
						Application.Quit();
						state_ = State.NONE;
					}
					break;

				case State.INSTALLER_START:
				{
					string res_url = Garrimex.ServerUrl.RESOURCE;
					string data_path = Garrimex.File.DataPath;
					// The installer is started here but updated only in DISP, which begins after
					// the fade-in.
					installer_ = new Installer(res_url, data_path);
					installer_.Start();
					state_ = State.FADE_IN;
					break;
				}

				case State.FADE_IN:
					if (!Garrimex.Fade.Check())
					{
						state_ = State.DISP;
						time_ = TOS_DISP_TIME;
					}
					break;

				case State.DISP:
					installer_.Update();
					if (!installer_.Active)
					{
						installer_ = null;
						// Not installed: ask the user. Installed: fill the bar and go straight to
						// post-install setup.
						if (!AssetManager.Installed)
						{
							state_ = State.UPDATE_CHECK;
						}
						else
						{
							state_ = State.AFTER_INSTALL_START;
							bar_.Rate = 1;
						}
					}
					break;

				case State.UPDATE_CHECK:
					if (twowin_ == null)
					{
						// The popup is created once. A true Result starts the full install;
						// otherwise the app quits.
						twowin_ = new Popup.TwoWindow(UserText.START_UP_UPDATE_CHECK, UserText.QUIT_NO, UserText.START_UP_UPDATE_YES);
					}
					if (twowin_.Done)
					{
						if (twowin_.Result)
						{
							state_ = State.FULL_INSTALL_START;
						}
						else
						{
							Application.Quit();
							state_ = State.NONE;
						}
						twowin_.Delete();
						twowin_ = null;
					}
					break;

				case State.FULL_INSTALL_START:
					full_install_ = new AssetManager.FullInstall();
					full_install_.Start();
					full_install_num_ = -1;
					ae_[19].String = UserText.FULLINSTALL_LOADING;
					state_ = State.FULL_INSTALL;
					break;

				case State.FULL_INSTALL:
					full_install_.Update();
					// 表示を更新
					if (full_install_num_ != full_install_.Now)
					{
						full_install_num_ = full_install_.Now;
						ae_[18].String = full_install_num_+" / "+full_install_.Max;
						bar_.Rate = full_install_.Progress;
					}
					if (!full_install_.Active)
					{
						full_install_.OnDestroy();
						full_install_ = null;
						ae_[18].String = string.Empty;
						state_ = State.AFTER_INSTALL_START;
					}
					break;

				case State.AFTER_INSTALL_START:
					UserEntry.InitAfterInstall();
					state_ = State.AFTER_INSTALL;
					break;

				case State.AFTER_INSTALL:
					// UserEntry.Ready becomes true only at the end of InitAfterInstall, and time_
					// must also have run out.
					if ((UserEntry.Ready)&&(time_ <= 0))
					{
						Garrimex.Fade.Out(0.5f);
						state_ = State.FADE_OUT;
					}
					break;

				case State.FADE_OUT:
					if (!Garrimex.Fade.Check())
					{
						state_ = State.END;
					}
					break;

				case State.END:
					Active = false;
					state_ = State.NONE;
					break;
			}
			// Redraw and countdown run on every call, including in NONE.
			ae_.Disp();
			time_ -= Time.unscaledDeltaTime;
		}

		public bool Active { get; private set; }
	}
}
