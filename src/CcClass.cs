/*
 * Bridges the game to Java classes on Android: most methods build an AndroidJavaClass and call one
 * static Java method by name, passing ad types, delays, product keys or text. A persistent
 * instance made by CreateInstance fetches a control number and forwards the Escape key to the Java
 * exit call. That number and the ad_logic table gate the three-argument video and interstitial
 * calls by a random percentage. VideoRewardListener proxies carry reward callbacks back from Java.
 */
using UnityEngine;
using UnityEngine.UI;

public class CcClass : MonoBehaviour {
	public static string DAILY_REWARD_GIVED = "DAILY_REWARD_GIVED";
	public static string VIDEO_REWARD_GIVE_COUNT = "VIDEO_REWARD_GIVE_COUNT";
	/// <summary>
	/// -1 means not fetched yet, and Update keeps scheduling get_control_num until Java returns
	/// another value; it also selects the ad_logic row.
	/// </summary>
	public static int control_num = -1;
	private long old_time = 0;

	public static CcClass mInstance;
	bool isDebug = false;
	/// <summary>
	/// Indexed as [control_num][ad_logic argument]; each entry is a percentage threshold read by
	/// can_show_ad.
	/// </summary>
	private static int[][] ad_logic;

	/// <summary>
	/// Any exception from the Java call falls through to true, so a failed call counts as a new
	/// day.
	/// </summary>
	public bool checkNewDay () {
		try {
			AndroidJavaClass jc =new AndroidJavaClass("com.gamecontrol.GameManager");
			return jc.CallStatic<bool>("checkNewDay");
		} catch (System.Exception e) {

		}

		return true;
	}

    string[] control_game_obj_names = new string[]{
        "Shop_001"
    };

    // Use this for initialization
    public void Start()
    {

    }
	public void post_show_toast(string msg) {
		AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
		jc.CallStatic("post_show_toast", msg);

	}

	void showLog(string msg) {
		isDebug = true;
		if (isDebug) {
			Debug.LogError (msg);
		}
	}

	public void rewardFailed(string which_reward) {
		if (which_reward.Equals ("9")) {
			Debug.LogError ("用户取消奖励... " + which_reward);

		}        
	}

	public void giveReward(string which_reward) {
		if (which_reward.Equals ("9")) {
			Debug.LogError ("给用户奖励... " + which_reward);
		}
	}

    public void on_app_exit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
        jc.CallStatic("on_app_exit");
    }

	/// <summary>
	/// Returns true only when more than delay_time ms have passed since the last true, and a true
	/// also moves old_time; with old_time 5000 and delay 1000, a call at 6000 gives false and one
	/// at 6001 gives true.
	/// </summary>
	private bool delay_time_method(long delay_time) {
		long now_time = System.DateTime.Now.Ticks / 10000L;
		if (now_time - old_time > delay_time) {
			old_time = now_time;
			return true;
		}
		return false;
	}

	public void get_control_num() {
		// Exceptions are swallowed and leave -1, so Update schedules another try.
		try {
			if (control_num == -1) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.ccplay.utils.KeZiSdk");
				control_num = jc.CallStatic<int> ("get_control_num");
			}
		} catch (System.Exception e) {
			
		}

	}

	/// <summary>
	/// Later calls reuse the instance, and DontDestroyOnLoad keeps it across scene loads; a
	/// destroyed instance compares null and is recreated.
	/// </summary>
	public static void CreateInstance() {
		if (mInstance == null) {
			//新建一个GameObject在场景中，将当前脚本赋值  
			GameObject tGameObject = new GameObject("CcClass");
			mInstance = tGameObject.AddComponent<CcClass>();  
			DontDestroyOnLoad(tGameObject);
		}
	}

    // Update is called once per frame
    public void Update()
    {
		Debug.logger.logEnabled = true;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            on_app_exit();
        }
			
		// This runs every frame while the number is unset, so one delayed call is queued per
		// frame; the -1 check in get_control_num stops further Java calls once one succeeds.
		if (control_num == -1) {
			Invoke ("get_control_num", 2f);
		}

    }

    void set_obj_disable(string obj_path)
    {
        GameObject obj = GameObject.Find(obj_path);
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }

    public static void show_jump_float_windows() {
        AndroidJavaClass jc = new AndroidJavaClass("com.coins.oppo.oppoManager");
        jc.CallStatic("post_show_float_windows");
    }

    public void close_jump_float_windows() {
        AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
        jc.CallStatic("post_close_float_windows");
    }

		//step0, 普通的视频广告调用
		public static void post_show_video(int video_ad_type, long delay_time) {
			AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
			jc.CallStatic ("post_show_video", video_ad_type, delay_time);

		}

		/// <summary>
		/// Java calls the proxy back on its own thread, which need not be Unity's main thread.
		/// </summary>
		public static void post_show_video(System.Action reward, long delay_time) {
			AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
			jc.CallStatic("post_show_video", new VideoRewardListener(reward), delay_time);

		}

		public static void post_show_video(System.Action reward, System.Action failed, long delay_time) {
			AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
			jc.CallStatic("post_show_video", new VideoRewardListener(reward), new VideoRewardListener(failed), delay_time);

		}



		//step0, 普通的插屏广告调用
		public static void post_show_inter (int video_ad_type, long delay_time) {
			AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
			jc.CallStatic ("post_show_inter", video_ad_type, delay_time);
		}



		//step0, 普通的横幅广告调用
		public static void post_show_banner (int video_ad_type, long delay_time) {
			AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
			jc.CallStatic ("post_show_banner", video_ad_type, delay_time);
		}


		/// <summary>
		/// Step0, 有参数,视频广告调用, 按照广告的逻辑来调用.
		/// </summary>
		/// <param name="video_ad_type">Video ad type.</param>
		/// <param name="delay_time">Delay time.</param>
		/// <param name="ad_logic">Ad logic.</param>
		public static void post_show_video(int video_ad_type, long delay_time, int ad_logic) {
			if (can_show_ad(control_num, ad_logic)) {
				post_show_video (video_ad_type, delay_time);
			}
		}
			private static bool can_show_ad(int ad_control_num, int ad_logic) {
				bool result = true;
				try {
					// Next(0, 100) gives 0 to 99, so a threshold of 30 passes 31 rolls, which is
					// 31%; a threshold of 0 still passes 1%, and 99 or more always passes.
					result = new System.Random ().Next (0, 100) <= CcClass.ad_logic [ad_control_num][ad_logic];

				} catch(System.Exception e) {
					Debug.LogError ("出异常了...  can_show_ad ");
				}
				return result;
			}


		//step0, 有参数,插屏广告调用, 按照广告的逻辑来调用.	
		public static void post_show_inter (int inter_ad_type, long delay_time, int ad_logic) {
			if (can_show_ad(control_num, ad_logic)) {
				post_show_inter (inter_ad_type, delay_time);
			}
		}


		/// <summary>
		/// Lists only persistent, inspector-set onClick listeners; a missing Button component
		/// throws.
		/// </summary>
		public static void NutDBG_getTheButtonScript(GameObject the_gameObject)
		{
			Button.ButtonClickedEvent buttonClickEvent = the_gameObject.GetComponent<Button>().onClick;
			for (int i = 0; i < buttonClickEvent.GetPersistentEventCount(); i++)
			{  
				Debug.Log("Ugui_getTheButtonScript-->" + buttonClickEvent.GetPersistentTarget(i) + "." + buttonClickEvent.GetPersistentMethodName(i));
			}
		}

		/// <summary>
		/// Blocks the calling thread and polls once a second; on Unity's main thread no frames run
		/// meanwhile, and the method can only return true.
		/// </summary>
		public static bool waitPlayFinish () {
			while (!get_isPlayFinish (1)) {
				System.Threading.Thread.Sleep (1000);
			}

			return true;
		}


		public static bool get_isPlaySuccess(int i) {
			AndroidJavaClass jc = new AndroidJavaClass("com.oppo.Utils.AdManager");
			return jc.CallStatic<bool>("get_isPlaySuccess", i);

		}

		public static bool get_isPlayFinish(int i) {
			AndroidJavaClass jc = new AndroidJavaClass("com.oppo.Utils.AdManager");
			return jc.CallStatic<bool>("get_isPlayFinish", i);
		}


	public static void do_pay (string product_key) {
		AndroidJavaClass jc = new AndroidJavaClass("com.gamecontrol.GameManager");
		jc.CallStatic ("do_pay", product_key);
	}

	/// <summary>
	/// Uses a different Java class than the instance method on_app_exit.
	/// </summary>
	public static void exit () {
		AndroidJavaClass jc = new AndroidJavaClass("com.coins.oppo.oppoManager");
		jc.CallStatic("on_app_exit");
	}
}
		
							

/// <summary>
/// Implements the Java interface named in the base call; Java dispatches by method name, so
/// ShowVideoComplete must match that name exactly.
/// </summary>
internal class VideoRewardListener : AndroidJavaProxy {
		
	private System.Action action;

			public VideoRewardListener(System.Action action):base("com.gamecontrol.RewardListener") {
				this.action = action;
			}

			public void ShowVideoComplete() {
				action ();
			}
}
