/*
 * Manages patch content and scene loading. A chain of coroutines fetches a remote index into a
 * PatchIndex. It then merges the listed patch lists into a name-keyed dictionary of
 * PatchForm.AssetBundleData, compares each saved file's MD5 from Md5Hash with its entry to build a
 * download list, and writes fetched files under Application.persistentDataPath. GetSavedFilePath
 * defines the local layout that both the checks and the writes depend on. StartPatch itself only
 * initializes managers and moves the patch UI to the next scene. Initialize must run before the
 * bundle dictionaries are touched.
 */
using System;
using System.IO;
using UnityEngine;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using ObteVex;
using LitJson;

public class AssetBundleManager : IxbeTra 
{
#region Variable

	private Dictionary<string, string>				m_dicAssetbundleScenePaths = null;
	private Dictionary<string, string>				m_dicAssetbundlePaths = null;
	/// <summary>
	/// Bundles opened by LoadManifest, keyed by file path; they stay open until UnloadAssetbundle.
	/// </summary>
	private Dictionary<string, AssetBundle>			m_dicLoadedAssetbundles = null;

	private static AssetBundleManifest				m_AssetBundleManifest = null;
	static AssetBundleManager						m_Instance = null;
	private string									m_strUrl = string.Empty;
	AssetBundle AssetBundleBinary = null;
	public static AssetBundleManager instance
	{
		get
		{
			// The cast to object tests for a missing reference, while the second test uses Unity's
			// overloaded equality, which also treats a destroyed component as null; a replacement
			// is built in that case only when MainManager exists. Without MainManager the instance
			// is constructed with new and is not attached to any GameObject.
			if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
			{
			    if (MainManager.instance != null)
				{
                    GameObject managerRoot = CreateManager(typeof(AssetBundleManager).Name);
				    m_Instance = managerRoot.AddComponent<AssetBundleManager>();
				}
				else
				{
					m_Instance = new AssetBundleManager();
				}
			}
		
			return m_Instance;
		}
	}
#endregion

	/// <summary>
	/// Chooses the FTP base URL from the server IP held by NetworkManager, with a local-network IP
	/// selecting the local host. It also creates the three dictionaries; LoadManifest and
	/// UnloadAssetbundle dereference them, so this has to run first.
	/// </summary>
	public override void Initialize()
	{
		if (!NetworkManager.instance.m_strServerIp.Contains("192.168.1"))
		{
			m_strUrl = "ftp://patch.example/patch";
		}
		else
		{
			m_strUrl = "ftp://192.168.1.99/patch";
		}

		m_dicAssetbundlePaths = new Dictionary<string, string>();
		m_dicAssetbundleScenePaths = new Dictionary<string, string>();
		m_dicLoadedAssetbundles = new Dictionary<string, AssetBundle>();
}

	/// <summary>
	/// The coroutine is hosted by MainManager rather than by this instance, which may have been
	/// created with new instead of as a component.
	/// </summary>
	public void StartPatch()
	{
		MainManager.instance.StartCoroutine(StartProcess());
	}

	/// <summary>
	/// Despite the name, this reads from Resources, so strPath is relative to a Resources folder
	/// and has no extension; a missing asset yields null.
	/// </summary>
	public UnityEngine.Object Tmp_GetObjectInAssetbundle(string strPath)
	{
        return Resources.Load(strPath);
	}

	/// <summary>
	/// Same lookup as Tmp_GetObjectInAssetbundle; no bundle is consulted.
	/// </summary>
	public UnityEngine.Object GetObjectInAssetbundle(string strPath)
	{
        return Resources.Load(strPath);
    }


	public AsyncOperation LoadLevelInAssetbundles(string strLevelName)
	{
		return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(strLevelName);
	}

    public IEnumerator LoadLevelSceneAssetbundle(string strLevelName, SceneManager.eGAMEMODE gamemode)
	{
		yield return new WaitForSeconds (0.0f);

		// After one yield the load starts. The operation is stored on MapManager while the main
		// flow is in-game and on MyLobbyManager otherwise, so the active screen can poll it.
		if (LoadingManager.instance.flow == eMAIN_FLOW.eINGAME)
			MapManager.instance.async = LoadLevelInAssetbundles (strLevelName);
		else
			MyLobbyManager.instance.m_async = LoadLevelInAssetbundles (strLevelName);
	}

    /// <summary>
    /// Loads the manifest bundle, reads its AssetBundleManifest, and unloads the container with
    /// false so the manifest object stays usable. Each dependency of bundlename is then opened from
    /// a path derived from strAssetbundleScenePath: the bundle name is swapped for the first
    /// dependency, and each later dependency replaces the previous one. Example: ".../town.ab" with
    /// dependencies ["common", "fx"] opens ".../common" and then ".../fx".
    /// </summary>
    public void LoadManifest(string Assetbundlepath, string strAssetbundleScenePath, string bundlename, string strLevelName)
    {
        string[] strings = Assetbundlepath.Split(new char[] { '/' });
        string pattern = string.Empty;
        for (int i = 0; i < strings.Length; i++)
            pattern = pattern.Insert(pattern.Length, strings[i]);

        AssetBundle manifestbundle = AssetBundle.LoadFromFile(Assetbundlepath);
        AssetBundleManifest manifest = (AssetBundleManifest)manifestbundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
        manifestbundle.Unload(false);

        string[] depenency = manifest.GetAllDependencies(bundlename);
        if (depenency.Length == 0)
            return;

        string TargetScenePaths = strAssetbundleScenePath.Replace(bundlename, depenency[0]);
        for (int i = 0; i < depenency.Length; i++)
        {
            if (i > 0)
                TargetScenePaths = TargetScenePaths.Replace(depenency[i - 1], depenency[i]);

            AssetBundle assetbundle = AssetBundle.LoadFromFile(TargetScenePaths);
            // Add throws if the same path is already loaded, so UnloadAssetbundle has to run
            // before the same dependencies are loaded again.
            m_dicLoadedAssetbundles.Add(TargetScenePaths, assetbundle);
        }
    }

    /// <summary>
    /// Unload(false) releases each bundle while leaving assets already taken from it alive. The
    /// dictionary is then replaced by an empty one so LoadManifest can add the same paths again.
    /// </summary>
    public void UnloadAssetbundle()
    {
        foreach (var data in m_dicLoadedAssetbundles)
            data.Value.Unload(false);

        m_dicLoadedAssetbundles.Clear();
        m_dicLoadedAssetbundles = null;
        m_dicLoadedAssetbundles = new Dictionary<string, AssetBundle>();
    }

	IEnumerator StartProcess()
	{
		yield return new WaitForSeconds(0.0f);

        // The current scene is expected to be UI_Patch; otherwise the cast gives null and
        // GoNextScene throws after InitManagers has already run.
        var patchUI = SceneManager.instance.GetCurrentScene() as UI_Patch;
		MainManager.instance.InitManagers();
        patchUI.GoNextScene();
	}

	/// <summary>
	/// Fixed platform folder used in every remote URL built below.
	/// </summary>
	string GetTargetFolder()
	{
		return "android";
	}

	/// <summary>
	/// Builds the local path for a patch entry by dropping the version's first '/' segment and
	/// putting "resources" in its place. Example: version "v2/bundles" with name "ui.uab" gives
	/// "&lt;persistentDataPath&gt;/resources/bundles/ui.uab". The first segment is used as a regex
	/// pattern, and only the text up to its next occurrence is kept, so a version that repeats that
	/// segment gets truncated there.
	/// </summary>
	string GetSavedFilePath(PatchForm.AssetBundleData patchData)
	{
		string[] strVersions = patchData.m_strVersion.Split (new char[]{'/'});
		
		string strSavedFilePath = Application.persistentDataPath;
		string strVersionPath = "resources" + Regex.Split (patchData.m_strVersion, strVersions [0]) [1];
		string strSavedFileName = patchData.m_strName;

		return string.Format ("{0}/{1}/{2}", strSavedFilePath, strVersionPath, strSavedFileName);
	}

	IEnumerator GetAssetBinary(string strSavedfilePath)
	{
        string path = "file:///" + strSavedfilePath;
        WWW www = new WWW(path);
        yield return www;

        AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(www.bytes);
        yield return acr;
        AssetBundleBinary = acr.assetBundle;
    }

	/// <summary>
	/// Maps every asset inside each ".uab" file to that file's saved path. Keys drop the
	/// "assets/resourcedependencies/" or "assets/resourcedownloadfiles/" prefix and everything from
	/// the first dot, so "assets/resourcedownloadfiles/ui/icon.png" becomes "ui/icon". An asset
	/// outside both folders makes the [1] index throw, and a repeated key makes Add throw.
	/// </summary>
	Dictionary<string, string> GetAllAssetBundlePath(Dictionary<string, PatchForm.AssetBundleData> patchList)
    {
        Dictionary<string, string> dicManifest = new Dictionary<string, string>();
        foreach (KeyValuePair<string, PatchForm.AssetBundleData> data in patchList)
        {
            string strSavedFilePath = GetSavedFilePath(data.Value);
            if (strSavedFilePath.Contains(".uab"))
            {
                AssetBundle tmpAssetbundle = AssetBundle.LoadFromFile(strSavedFilePath);
                for (int i = 0; i < tmpAssetbundle.GetAllAssetNames().Length; i++)
                {
                    string[] strPath = tmpAssetbundle.GetAllAssetNames();
                    string strKey = string.Empty;
                    if(strPath[i].Contains("resourcedependencies/"))
                    {
                        strKey = Regex.Split(strPath[i], "assets/resourcedependencies/")[1];
                        strKey = strKey.Split(new char[] { '.' })[0];
                    }
                    else
                    {
                        strKey = Regex.Split(strPath[i], "assets/resourcedownloadfiles/")[1];
                        strKey = strKey.Split(new char[] { '.' })[0];
                    }
                    
                    dicManifest.Add(strKey, strSavedFilePath);
                }
                // Unload(true) also destroys objects loaded from the bundle; it was opened only to
                // read asset names.
                tmpAssetbundle.Unload(true);
            }
        }

        return dicManifest;
    }
    
    /// <summary>
    /// Maps each ".ab" file to a scene key, which is the file name without ".ab", title-cased with
    /// the current culture, so "town.ab" becomes "Town". Two files that produce the same key make
    /// Add throw.
    /// </summary>
    Dictionary<string, string> GetSceneAssetBundlePath(Dictionary<string, PatchForm.AssetBundleData> patchList)
    {
        Dictionary<string, string> dicManifest = new Dictionary<string, string>();
        foreach (KeyValuePair<string, PatchForm.AssetBundleData> data in patchList)
        {
            string strSavedFilePath = GetSavedFilePath(data.Value);
            if (strSavedFilePath.Contains(".ab"))
            {
                string[] strings = strSavedFilePath.Split(new char[] {'/'});
                string strKey = strings[strings.Length - 1].Replace(".ab", string.Empty);
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                System.Globalization.TextInfo textInfo = culture.TextInfo;
                string strSceneKey = textInfo.ToTitleCase(strKey);
                dicManifest.Add(strSceneKey, strSavedFilePath);
            }
        }
        
        return dicManifest;
    }

	/// <summary>
	/// Downloads and parses the remote index. The list is copied into the caller's PatchIndex
	/// because a coroutine cannot return it. Progress shows 0/1 while waiting and 1/1 once the
	/// request completes.
	/// </summary>
	IEnumerator GetPatchlistIndex(UI_Patch patchUI, PatchIndex patchIndex)
    {
        WWW www = new WWW(string.Format("{0}/{1}/{2}", m_strUrl, GetTargetFolder(), "index"));
        patchUI.SetText("패치 목록 확인중");
        patchUI.SetProgress(0, 1);
        yield return www;
        patchUI.SetProgress(1, 1);

        string strJson = Encoding.UTF8.GetString(www.bytes);
        patchIndex.m_strDatas = JsonMapper.ToObject<PatchIndex>(strJson).m_strDatas;
    }

	/// <summary>
	/// Handles index entries in order. A local patch list whose MD5 matches the index hash is read
	/// from disk; any other is downloaded, merged and saved over the local copy. Because of this
	/// order, later versions override earlier ones through AddPatchDatas.
	/// </summary>
	IEnumerator CheckPatchList (Dictionary<string, PatchForm.AssetBundleData> patchDatas, UI_Patch patchUI, PatchIndex patchIndex)
	{
		string strTargetFolder = GetTargetFolder ();
		for (int i = 0; i < patchIndex.m_strDatas.Count; i++)
		{
			patchUI.SetText("패치리스트 체크중");
			patchUI.SetProgress(i + 1, patchIndex.m_strDatas.Count);
			string strVersion = patchIndex.m_strDatas[i].m_strVersion;
            FileInfo fiPatchlist = new FileInfo(Application.persistentDataPath + "/resources/" + strVersion);
			if (IsNeedDownload(fiPatchlist, patchIndex.m_strDatas[i]))
			{
				WWW www = new WWW(string.Format("{0}/{1}/{2}/{3}", m_strUrl, strTargetFolder, "patchlists", strVersion));
                yield return www;

                byte[] bytes = www.bytes;
				string strData = Encoding.UTF8.GetString (www.bytes);

				List<PatchForm.AssetBundleData> loadedData = JsonMapper.ToObject<PatchForm> (strData).m_datas;

				AddPatchDatas(ref patchDatas, loadedData);
				WriteFile ("resources/", strVersion, FileMode.CreateNew, www.bytes);
				www = null;
			}
			else
			{
				StreamReader sr = new StreamReader (fiPatchlist.OpenRead ());
				List<PatchForm.AssetBundleData> loadedData = JsonMapper.ToObject<PatchForm> (sr.ReadToEnd ()).m_datas;
				AddPatchDatas (ref patchDatas, loadedData);
			}
		}
    }

	/// <summary>
	/// The list added last wins: if two lists both name "ui.uab", only the later entry is kept, so
	/// the dictionary holds one entry per file name.
	/// </summary>
	void AddPatchDatas(ref Dictionary<string, PatchForm.AssetBundleData> patchDatas, List<PatchForm.AssetBundleData> loadedData)
	{
		for(int i = 0; i < loadedData.Count; i++)
		{
			if(patchDatas.ContainsKey(loadedData[i].m_strName))
				patchDatas[loadedData[i].m_strName] = loadedData[i];
			else
				patchDatas.Add(loadedData[i].m_strName, loadedData[i]);
		}
	}

	/// <summary>
	/// Only an existing file with a matching hash skips the download. The comparison is
	/// case-sensitive and Md5Hash returns uppercase hex, so index hashes must be uppercase to
	/// match.
	/// </summary>
	bool IsNeedDownload(FileInfo fi, PatchIndex.Data data)
	{
		if (fi.Exists)
		{
            string hashString = Md5Hash.GetInstance().GetHashCode(fi.FullName);
			if (hashString == data.m_strHash)
				return false;
			else
				return true;
		}
		else
			return true;
	}

	/// <summary>
	/// Queues each entry whose saved file is missing or has a different MD5, yielding after every
	/// entry so the hashing is spread across frames.
	/// </summary>
	IEnumerator CheckDownloadList(List<PatchForm.AssetBundleData> downloadList, UI_Patch patchUI, Dictionary<string, PatchForm.AssetBundleData> patchDatas)
	{
        patchUI.SetText("위변조 체크중");
        patchUI.SetProgress(0, 1);
		int nIndex = 0;
		foreach (KeyValuePair<string, PatchForm.AssetBundleData> data in patchDatas)
		{
			string strSavedFilePath = GetSavedFilePath(data.Value);

			FileInfo fi = new FileInfo(strSavedFilePath);
			if (fi.Exists)
			{
				string strHash = Md5Hash.GetInstance().GetHashCode(strSavedFilePath);
				if (data.Value.m_strHash != strHash)
				{
					downloadList.Add(data.Value);
				}
			}
			else if (!fi.Exists)
				downloadList.Add(data.Value);

			patchUI.SetProgress(nIndex++, patchDatas.Count);
			yield return true;
		}
    }

	/// <summary>
	/// Downloads each queued file from &lt;url&gt;/android/resources/&lt;version&gt;/&lt;name&gt;
	/// and saves it with the layout GetSavedFilePath produces, so the next hash check finds it.
	/// Example text with 3 files at i = 0: 1 * 100.0 / 3 formatted "#.##" shows 33.33 (1/3).
	/// </summary>
	IEnumerator DownloadResources(UI_Patch patchUI, List<PatchForm.AssetBundleData> downloadList)
    {
		string strTargetFolder = GetTargetFolder ();

		for (int i = 0; i < downloadList.Count; i++)
		{
			PatchForm.AssetBundleData data = downloadList[i];
			string strDownloadPath = string.Format("{0}/{1}/{2}/{3}/{4}", m_strUrl, strTargetFolder, "resources", data.m_strVersion, data.m_strName);

			patchUI.SetText(string.Format ("{0} {1}% ({2}/{3})", "리소스 다운로드중", ((i+1) * 100.0 / downloadList.Count).ToString ("#.##"), i + 1, downloadList.Count));
			patchUI.SetProgress(i + 1, downloadList.Count);

			using (WWW www = new WWW(strDownloadPath)) 
			{
				yield return www;

				if (!string.IsNullOrEmpty (www.error)) 
				{
					// Decrementing before continue cancels the loop's increment, so the same file
					// is requested again on the next pass instead of being skipped.
					i--;
					continue;
				}

				WriteFile("resources" + Regex.Split(data.m_strVersion, data.m_strVersion.Split(new char[]{'/'})[0])[1], data.m_strName, FileMode.CreateNew, www.bytes);
			}
		}
    }

	/// <summary>
	/// Returns without writing when the combined path resolves outside the target folder, such as a
	/// name containing "../". Otherwise it creates the folder if missing and opens with
	/// FileMode.Create, which replaces an existing file.
	/// </summary>
	void WriteFile(string strPath, string strFileName, FileMode fileMode, byte[] bytes)
    {
		if (!IsInsideFolder(Application.persistentDataPath + "/" + strPath, Application.persistentDataPath + "/" + strPath + "/" + strFileName))
			return;

		DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath + "/" + strPath);

		if(!di.Exists)
			di.Create();

		FileStream fs = new FileStream (Application.persistentDataPath + "/" + strPath + "/" + strFileName, FileMode.Create);
		BinaryWriter bw = new BinaryWriter (fs);
		bw.Write (bytes);
		bw.Close ();
		fs.Close ();
	}

	private static bool IsInsideFolder(string strFolder, string strFile)
	{
		// Both paths go through GetFullPath, and a separator is appended to the folder so that a
		// sibling like "resources2/x" does not count as inside "resources". The prefix test is
		// ordinal, so case matters.
		string strBase = Path.GetFullPath(strFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return Path.GetFullPath(strFile).StartsWith(strBase, StringComparison.Ordinal);
	}
}

/// <summary>
/// Shape of the index JSON, which LitJson maps by field name: one version path and expected MD5 per
/// patch list.
/// </summary>
public class PatchIndex
{
	public List<Data> m_strDatas;

	public class Data
	{
		public string m_strVersion = string.Empty;
		public string m_strHash = string.Empty;
	}
}

/// <summary>
/// Shape of one patch list; each entry gives a file name, its version folder and its expected MD5.
/// </summary>
public class PatchForm
{
	public List<AssetBundleData> m_datas = new List<AssetBundleData>();

	public class AssetBundleData
	{
		public string m_strVersion = string.Empty;
		public string m_strName = string.Empty;
		public string m_strHash = string.Empty;

		/// <summary>
		/// Backslashes are turned into forward slashes before the path is hashed.
		/// </summary>
		public void SetData(FileInfo fileInfo)
		{
			m_strName = fileInfo.Name;
			m_strHash = Md5Hash.GetInstance ().GetHashCode (fileInfo.FullName.Replace ("\\", "/"));
		}
	}
}

/// <summary>
/// Lazily created single instance that shares one MD5 hasher across all calls.
/// </summary>
public sealed class Md5Hash {
	
	private static Md5Hash m_Instance = null;
	
	private System.Security.Cryptography.MD5 m_Hasher = null;

	Md5Hash()
	{
		m_Hasher = System.Security.Cryptography.MD5.Create();
	}

	public static Md5Hash GetInstance()
	{
		if(m_Instance == null)
		{
			m_Instance = new Md5Hash();
		}
		
		return m_Instance;
	}
	
	/// <summary>
	/// Returns an empty string for a null or empty path or a missing file. Otherwise it returns the
	/// file's MD5 as 32 hex characters; the per-byte lowercase text is uppercased at the end.
	/// </summary>
	public string GetHashCode(string path)
	{
		string strReturnValue = string.Empty;

		if (string.IsNullOrEmpty(path))
			return strReturnValue;

		if (!File.Exists(path))
			return strReturnValue;
		
		StringBuilder sBuilder = new StringBuilder();
		
		using (FileStream stream = File.OpenRead(path))
		{
			foreach (byte b in m_Hasher.ComputeHash(stream))
			{
				sBuilder.Append(b.ToString("x2").ToLower());
			}
			stream.Close();
		}
		
		strReturnValue = sBuilder.ToString();
		
		return strReturnValue.ToUpper();
	}

	/// <summary>
	/// Same format as GetHashCode but for bytes in memory; null yields an empty string.
	/// </summary>
	public string GetHashCodeInMemory(byte[] bData)
	{
		string strReturnValue = string.Empty;
		
		if (bData == null)
			return strReturnValue;

		StringBuilder sBuilder = new StringBuilder();
		
		byte[] hashByte = m_Hasher.ComputeHash(bData);
		foreach (byte b in hashByte)
		{
			sBuilder.Append(b.ToString("x2").ToLower());
		}

		strReturnValue = sBuilder.ToString();

		return strReturnValue.ToUpper();
	}
}
