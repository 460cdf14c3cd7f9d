/*
 * Wraps a native Android plugin class behind a lazily created Unity singleton that survives scene
 * loads. Awake caches the current activity and the plugin class in static fields and calls the
 * plugin's Init once. Every other method checks the platform and, off Android, returns a fixed
 * default instead of calling the plugin. Some answers are cached in private properties after the
 * first non-empty result. Dialog and permission requests each keep a single static callback, which
 * OnClick or onRequestPermissionsResult later invokes with a result parsed from a string.
 */
using System;
using UnityEngine;

namespace SelreTix
{
	// android native util pulgin for unity3d
	public class DRARIRANativeUtil : MonoBehaviour {

	    private static DRARIRANativeUtil mInst = null;
	    public static DRARIRANativeUtil Instance
	    {
	        get {
	            // Adding the component runs Awake, which also assigns mInst and marks the object
	            // to survive scene loads.
	            if (mInst == null)
	            {
	                GameObject obj = new GameObject("DRARIRANativeUtil");
	                mInst = obj.AddComponent<DRARIRANativeUtil>();
	            }
	            return mInst;
	        }
	    }

		private static bool mIsHideSystemUI = false;

		private static System.Action<int> mDialogCallback = null;
		private static System.Action<bool> mPermissionsResult = null;
		private static AndroidJavaObject mActivity = null;
		private static AndroidJavaObject mPlugin = null;

		void Awake()
		{
	        mInst = this;
			DontDestroyOnLoad(gameObject);
			mIsHideSystemUI = false;

			// The static mPlugin check keeps Init to a single call even if a second instance
			// wakes; Init receives the activity and this object's name.
			if (mPlugin == null && (Application.platform == RuntimePlatform.Android))
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				mPlugin = new AndroidJavaClass("net.selretix.plugin.DRARIRANativeUtil");
				mPlugin.CallStatic("Init", new object[]{mActivity, this.name});
			}
		}

		void OnApplicationFocus(bool _focusStatus)
		{
			// Re-hides the system UI each time the app regains focus, but only after
			// SetHideSystemUI has enabled it.
			if (_focusStatus && mIsHideSystemUI)
			{
				HideSystemUI();
			}
		}


		private string PhoneNumber {get; set;}
		public string GetPhoneNumber()
		{
			// Asks the plugin only while the cached number is null or empty, so an empty answer is
			// retried on the next call; off Android this returns null.
			if (string.IsNullOrEmpty(PhoneNumber) && (Application.platform == RuntimePlatform.Android))
				PhoneNumber = mPlugin.CallStatic<string>("GetPhoneNumber");

			return PhoneNumber;
		}


		public string GetSystemLanguage()
		{
			string _lang = "EN_US";
			if (Application.platform == RuntimePlatform.Android)
			{
				_lang = mPlugin.CallStatic<string>("GetSystemLanguage");
				if (string.IsNullOrEmpty(_lang) && string.IsNullOrEmpty(_lang))
					_lang = "EN_US";
			}
			return _lang.ToUpper();
		}

		public string GetSystemCountry()
		{
			string _lang = "USA";
			if (Application.platform == RuntimePlatform.Android)
			{
				_lang = mPlugin.CallStatic<string>("GetSystemCountry");
				if (string.IsNullOrEmpty(_lang) && string.IsNullOrEmpty(_lang))
					_lang = "USA";
			}
			return _lang.ToUpper();
		}

		public string GetCountryCode()
		{
			string _country = "US";
			if (Application.platform == RuntimePlatform.Android)
			{
				// Prefers the SIM country, then the network country, then "US"; for example an
				// empty SIM code and a network code of "fr" give "FR".
				_country = mPlugin.CallStatic<string>("GetSimCountryCode");
				if (string.IsNullOrEmpty(_country) == true)
				{
					_country = mPlugin.CallStatic<string>("GetNetCountryCode");
					if (string.IsNullOrEmpty(_country) == true)
						_country = "US";
				}
			}
			return _country.ToUpper();
		}

		public string GetSimCountryCode()
		{
			string _country = "US";
			if (Application.platform == RuntimePlatform.Android)
			{
				_country = mPlugin.CallStatic<string>("GetSimCountryCode");
				if (string.IsNullOrEmpty(_country) == true)
					_country = "US";
			}
			return _country.ToUpper();
		}

		public string GetNetCountryCode()
		{
			string _country = "US";
			if (Application.platform == RuntimePlatform.Android)
			{
				_country = mPlugin.CallStatic<string>("GetNetCountryCode");
				if (string.IsNullOrEmpty(_country) == true)
					_country = "US";
			}
			return _country.ToUpper();
		}

		private int SDKVersion {get; set;}
		public int GetSDKVersion()
		{
			// Cached once positive; off Android it stays 9, which makes IsConfirmPermission return
			// true before its platform check.
			if (SDKVersion <= 0)
			{
				SDKVersion = 9; //gingerbread
				if (Application.platform == RuntimePlatform.Android)
					SDKVersion = mPlugin.CallStatic<int>("GetSDKVersion");
			}
			return SDKVersion;
		}

		private string BundleVersion {get; set;}
		public string GetBundleVersion()
		{
			if (string.IsNullOrEmpty(BundleVersion) && (Application.platform == RuntimePlatform.Android))
				BundleVersion = mPlugin.CallStatic<string>("GetBundleVersion");

			return BundleVersion;
		}

		private void HideSystemUI()
		{
			if (Application.platform == RuntimePlatform.Android)
				mPlugin.CallStatic("HideSystemUI");
		}

		public void SetHideSystemUI(bool _b)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// The flag is kept only on SDK version 19 or higher; off Android the call changes
				// nothing.
				mIsHideSystemUI = _b;
				if (GetSDKVersion() < 19)
					mIsHideSystemUI = false;
			}
		}


		public void StartActivityIndicator(string _msg = null)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				if (_msg == null)
					mPlugin.CallStatic("StartActivityIndicator");
				else
					mPlugin.CallStatic("StartActivityIndicator", _msg);
			}
		}

		public void StopActivityIndicator()
		{
			if (Application.platform == RuntimePlatform.Android)
				mPlugin.CallStatic("StopActivityIndicator");
		}

		public void ShowToast(string _msg)
		{
			if (Application.platform == RuntimePlatform.Android)
				mPlugin.CallStatic("ShowToast", _msg);
		}

		public void ShowDialog(string _title, string _msg, string _ok, System.Action<int> _callback)
		{
			ShowDialog(_title, _msg, _ok, null, null, _callback);
		}

		public void ShowDialog(string _title, string _msg, string _yes, string _no, System.Action<int> _callback)
		{
			ShowDialog(_title, _msg, _yes, _no, null, _callback);
		}

		public void ShowDialog(string _title, string _msg, string _btn1, string _btn2, string _btn3, System.Action<int> _callback)
		{
			// Stored even off Android, in one static slot, so a newer dialog replaces the callback
			// of one still open.
			mDialogCallback = _callback;
			if ((Application.platform == RuntimePlatform.Android))
				mPlugin.CallStatic("ShowDialog", _title, _msg,  (!string.IsNullOrEmpty(_btn1)) ? _btn1 : string.Empty,  (!string.IsNullOrEmpty(_btn2)) ?  _btn2 : string.Empty, (!string.IsNullOrEmpty(_btn3)) ? _btn3 : string.Empty);
		}

		/// <summary>
		/// _str must be an integer string or int.Parse throws. The callback is not cleared here, so
		/// it stays set until the next ShowDialog replaces it.
		/// </summary>
		public void OnClick(string _str)
		{
			if ((Application.platform == RuntimePlatform.Android))
				mPlugin.CallStatic("HideDialog");

			if (mDialogCallback != null)
				mDialogCallback(int.Parse(_str));
		}

		public void ScheduleLocalNotification(int _id, string _icon, string _title, string _msg, int _hour, int _min, int _interval, bool _repeat = false)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// A non-negative hour sends _hour and _min with a fixed interval of 60*60*24 =
				// 86400, ignoring _interval; hour 9, min 30 sends 9, 30, 86400. A negative hour
				// with a positive _interval sends -1, 0 and that interval; otherwise nothing is
				// scheduled.
				if (_hour >= 0)
					mPlugin.CallStatic("ScheduleLocalNotification", _id, _icon, _title, _msg, _hour, _min, 60*60*24, _repeat);
				else if (_interval > 0)
					mPlugin.CallStatic("ScheduleLocalNotification", _id, _icon, _title, _msg, -1, 0, _interval, _repeat);
			}
		}

		public void CancelScheduleLocalNotification(int _id)
		{
			if (Application.platform == RuntimePlatform.Android)
				mPlugin.CallStatic("CancelScheduleLocalNotification", _id);
		}


		public bool IsInternetConnected()
		{
			bool _ret = true;
			if (Application.platform == RuntimePlatform.Android)
				_ret = mPlugin.CallStatic<bool>("IsInternetConnected");
			return _ret;
		}


		public long GetTotalSpace(bool _external)
		{
			long _ret = 0;
			if (Application.platform == RuntimePlatform.Android)
				_ret = mPlugin.CallStatic<long>("GetTotalSpace", _external);
			return _ret;
		}

		public long GetFreeSpace(bool _external)
		{
			long _ret = 0;
			if (Application.platform == RuntimePlatform.Android)
				_ret = mPlugin.CallStatic<long>("GetFreeSpace", _external);
			return _ret;
		}

		public bool IsEnoughFreeSpace(bool _external, long _need)
		{
			// Strictly greater: off Android free space is 0, so this is false for any _need of 0
			// or more.
			return (GetFreeSpace(_external) > _need);
		}


		public string GetStrReferrer()
		{
			if (Application.platform == RuntimePlatform.Android)
				return mPlugin.CallStatic<string>("GetStrReferrer");
			return string.Empty;
		}


		private string AdvertisingID {get; set;}
		public string GetAdvertisingID()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass androidClass = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
				AndroidJavaObject adObject = androidClass.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", mActivity);
				// Queried on every Android call with no caching; off Android the property is never
				// set and null is returned.
				AdvertisingID = adObject.Call<string>("getId").ToString();
			}
			return AdvertisingID;
		}


		public static string DataPath
		{
			get
			{
				// Goes through Instance, so reading this can create the singleton GameObject.
				return DRARIRANativeUtil.Instance.GetInternalPath();
			}
		}

		public string GetInternalPath()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaObject filesObject = mActivity.Call<AndroidJavaObject>("getFilesDir");
				return filesObject.Call<string>("getAbsolutePath");
				//internal application files directory
			}
			return Application.dataPath;
		}


		public static string PersistentDataPath
		{
			get
			{
				return DRARIRANativeUtil.Instance.GetExternalPath();
			}
		}

		public string GetExternalPath()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// Passing null asks for the app's top-level external files directory rather than a
				// typed subfolder.
				AndroidJavaObject filesObject = mActivity.Call<AndroidJavaObject>("getExternalFilesDir", null);
				return filesObject.Call<string>("getAbsolutePath");
				//external application files directory (Environment.DIRECTORY_ALARMS, Environment.DIRECTORY_MUSIC)
			}
			return Application.persistentDataPath;
		}

		public bool IsEnableSDCard()
		{
			// Off Android the path is empty, so this returns false.
			if (string.IsNullOrEmpty(GetSDCardPath()))
				return false;
			return true;
		}

		public string GetSDCardPath()
		{
			if (Application.platform == RuntimePlatform.Android)
				return mPlugin.CallStatic<string>("GetSDCardPath");
			return string.Empty;
		}

		public long GetSDCardFreeSpace()
		{
			long _ret = 0;
			if (Application.platform == RuntimePlatform.Android)
				_ret = mPlugin.CallStatic<long>("GetSDCardFreeSpace");
			return _ret;
		}

		public bool IsEnoughSDCardFreeSpace(long _need)
		{
			return (GetSDCardFreeSpace() > _need);
		}


		public bool IsConfirmPermission()
		{
			if (GetSDKVersion() < 23) //Android M
				return true;
			if (Application.platform != RuntimePlatform.Android)
				return true;
			return mPlugin.CallStatic<bool>("IsConfirmPermission");
		}

		public void RequestPermissions(System.Action<bool> _onResult)
		{
			// Stored before the platform check; off Android nothing is requested, so the callback
			// waits until onRequestPermissionsResult is called.
			mPermissionsResult = _onResult;
			if (Application.platform == RuntimePlatform.Android)
				mPlugin.CallStatic("RequestPermissions");
		}

		public void onRequestPermissionsResult(string _result)
		{
			// Only the exact string "true" counts as granted; any other text, including "True",
			// reports false. The callback is cleared afterwards, so it fires at most once per
			// request.
			if (_result == "true")
			{
				if (mPermissionsResult != null)
					mPermissionsResult(true);
			}
			else
			{
				if (mPermissionsResult != null)
					mPermissionsResult(false);
			}
			mPermissionsResult = null;
		}
	}
}
