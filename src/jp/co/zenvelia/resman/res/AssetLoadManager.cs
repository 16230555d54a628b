/*
 * Keeps one persistent manager that caches loaded assets under a key built from location, file
 * type and path, counts references to them, and runs loader components a limited number at a time.
 * GetAsset returns a cached GameAsset or creates a loader. That loader either loads at once or
 * waits in the pending queue. Update moves pending loaders into the running queue up to
 * LoadingThreshold and disposes those that finish. ReleaseAssetRef and GC drop entries whose count
 * reaches zero. Separately, SetAllDownloadedAssetInformationList compares a new asset list with
 * the recorded one to find entries that must be fetched again.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jp.co.zenvelia.resman.res.loader;
using jp.co.zenvelia.resman.util;

namespace jp.co.zenvelia.resman.res {

public class AssetLoadManager : MonoBehaviour {
	protected static AssetLoadManager instance;

	protected static readonly string ASSET_SCEME_LOCAL           = "local://";
	protected static readonly string ASSET_SCEME_STREAMING_ASSETS= "streamingassets://";
	protected static readonly string ASSET_SCEME_DOWNLOADED      = "downloaded://";
	protected static readonly int DEFAULT_ASSET_LIST_BUFFERSIZE = 100000;
	protected static readonly int DEFAULT_LOAD_THRESHOLD = 4;

	/// <summary>
	/// Recorded asset list keyed by GetVirtualPathName; while it is empty, the next
	/// SetAllDownloadedAssetInformationList call takes its first-run branch.
	/// </summary>
	protected readonly Dictionary<string, AssetInformation> downloadedAssetInformationTable = new Dictionary<string, AssetInformation>(DEFAULT_ASSET_LIST_BUFFERSIZE);

	protected readonly List<AssetInformation> diffAssetInformationList = new List<AssetInformation>(DEFAULT_ASSET_LIST_BUFFERSIZE);
	protected readonly List<AssetInformation> questionAssetList = new List<AssetInformation>(2000);

	/// <summary>
	/// Loaders that Update has started and not yet removed; pendingQueue holds loaders waiting for
	/// a free slot.
	/// </summary>
	protected readonly List<IAssetLoader>     queue        = new List<IAssetLoader>(64);
	protected readonly List<IAssetLoader>     pendingQueue = new List<IAssetLoader>(64);
	/// <summary>
	/// Cache of handed-out assets by virtual path; an entry stays until its count reaches zero in
	/// ReleaseAssetRef or GC removes it.
	/// </summary>
	protected readonly Dictionary<string, GameAsset> loaded = new Dictionary<string, GameAsset>(256);

	protected void Awake() {
		// Keeps the manager and its loader children alive across scene loads, so the cache and
		// queues survive them.
		DontDestroyOnLoad(gameObject);
	}

	public static AssetLoadManager Instance {
		get {
			if(instance == null) {
				var type = typeof(AssetLoadManager);
				// An existing manager in the scene is reused as it is; only a newly created one
				// runs InitVariables.
				instance = FindObjectOfType(type) as AssetLoadManager;
				if(instance == null) {
					instance = new GameObject("ResourceLoader").AddComponent<AssetLoadManager>();
					instance.InitVariables();
				}
			}
			return instance;
		}
	}

	public virtual void InitVariables()
	{
		// GC runs before the cache is cleared, so unreferenced assets are disposed, while assets
		// still referenced are only dropped from the cache.
		GC();
		this.loaded.Clear();
		this.queue.Clear();
		this.pendingQueue.Clear();
		this.downloadedAssetInformationTable.Clear();
		this.diffAssetInformationList.Clear();
		this.questionAssetList.Clear();
		instance.LoadingThreshold = DEFAULT_LOAD_THRESHOLD;
	}

	public IEnumerator SetAllDownloadedAssetInformationList(List<AssetInformation> list)
	{
		int startTime = DateTime.Now.Millisecond;
		// Yields a frame when the clock's millisecond field has moved on by more than 50, or has
		// wrapped into a new second and gives a negative difference, so long lists are spread over
		// several frames.
		Func<bool> IsTrrigerYield = () => {
			int currentTime = DateTime.Now.Millisecond;
			int subTime = currentTime - startTime;
			if(subTime < 0 || subTime > 50)
			{
				startTime = DateTime.Now.Millisecond;
				return true;
			}
			return false;
		};

		// A non-empty table means a list was recorded before, so entries are compared against it;
		// otherwise the whole list is recorded.
		if(this.downloadedAssetInformationTable.Count > 0)
		{
			var diff = this.DiffAssetInformationList;
			diff.Clear();
			this.questionAssetList.Clear();
			foreach(var inf in list)
			{
				if(IsTrrigerYield())
				{
					yield return null;
				}

				if(inf.assetType == AssetType.Question)
				{
					this.questionAssetList.Add(inf);
				}

				// Only downloaded entries are compared, and the list and manifest files are
				// skipped; Question entries are collected before this filter, so they are kept
				// whatever their location.
				if(inf.assetType == AssetType.AllAssetInformations ||
				   inf.assetType == AssetType.AssetBundleManifest || 
				   inf.assetLocation != AssetLocation.Downloaded)
				{
					continue;
				}

				string key = GetVirtualPathName(inf);

				AssetInformation nowInf  = null;
				AssetInformation diffAsset = null;
				if(this.downloadedAssetInformationTable.ContainsKey(key))
				{
					nowInf = this.downloadedAssetInformationTable[key];
				}

				// A key not seen before counts as changed, and the package holding it is listed
				// instead of the child when it has one.
				if(nowInf == null)
				{
					if(inf.parent != null)
					{
						diffAsset = inf.parent;
					}
					else
					{
						diffAsset = inf;
					}
				}
				else
				{
					// A standalone entry changes when its crc or version differs, or when its file
					// is missing and it is not a package itself.
					bool sameCrc = (inf.crc32   == nowInf.crc32);
					bool sameVer = (inf.version == nowInf.version);
					bool exist   = AssetUtil.ExistDownloadedAsset(inf);
					bool packed  = inf.HaveChildrenSupported();
					var nowParent = nowInf.parent;
					var parent = inf.parent;
					// For two packaged entries only the packages' crc and version are compared,
					// plus whether the file exists; e.g. an unchanged child crc with a new package
					// version still lists the parent.
					if(parent != null && nowParent != null)
					{
						sameCrc = (parent.crc32   == nowParent.crc32);
						sameVer = (parent.version == nowParent.version);
						if(!exist || !sameCrc || !sameVer)
						{
							diffAsset = parent;
						}
					}
					else if((!exist && !packed) || (!sameCrc || !sameVer))
					{
						diffAsset = inf;
					}
				}

				//変更あった場合更新なしでバージョンアップが起こった
				// The entry itself is recorded under its key, for every child of a changed package,
				// while the package is listed once.
				if(diffAsset != null)
				{
					this.downloadedAssetInformationTable[key] = inf;
				}
				if(diffAsset != null && !diff.Contains(diffAsset))
				{
					Debug.Log("Detected diff file: " + diffAsset.assetName);
					diff.Add(diffAsset);
				}
			}
		}
		else
		{
			List<AssetInformation> diff = this.DiffAssetInformationList;
			diff.Clear();
			this.questionAssetList.Clear();
			// First run: every entry is recorded, including non-downloaded ones, and the diff is
			// built only from package membership and presence on disk.
			foreach(var i in list)
			{
				if(IsTrrigerYield())
				{
					yield return null;
				}

				//単品ごとの管理にする
				var vpath = GetVirtualPathName(i);
				this.downloadedAssetInformationTable[vpath] = i;

				if(i.assetType == AssetType.Question)
				{
					this.questionAssetList.Add(i);
				}

				if(i.assetLocation != AssetLocation.Downloaded)
				{
					continue;
				}

				// A child lists its package once; a package entry itself is skipped; other
				// standalone entries are listed when they are the list or manifest files or when
				// their file is missing.
				var parent = i.parent;
				if(parent != null)
				{
					if(!diff.Contains(parent))
					{
						diff.Add(parent);
					}
				}
				else
				{
					if(i.HaveChildrenSupported())
					{
						continue;		
					}

					if(i.assetType == AssetType.AllAssetInformations ||
					   i.assetType == AssetType.AssetBundleManifest ||
					   !AssetUtil.ExistDownloadedAsset(i))
					{
						diff.Add(i);
					}
				}
			}
		}

		if(this.questionAssetList.Count > 0)
		{
			// Ordered by assetName with string.Compare, which compares by culture.
			this.questionAssetList.Sort( (a,b) => { return string.Compare(a.assetName, b.assetName); } );
		}

		Func<FileType, List<AssetInformation>> extractByFileType = (type) => {
			// trueの場合は対象リストに含める、falseは含めない。
			return list.FindAll( x => x.fileType == type );
		};

		// Taken from the whole input list, whatever the location, on both branches.
		this.AssetBundleFileList = extractByFileType( FileType.AssetBundle );

	}

	public int GetAllDownloadedAssetInformationCount()
	{
		return this.downloadedAssetInformationTable.Count;
	}

	/// <summary>
	/// diff asset list
	/// </summary>
	public List<AssetInformation> DiffAssetInformationList {
 		get { return this.diffAssetInformationList; }
		// Replaces the contents in place, so lists already obtained from the getter see the
		// change; null just empties it.
		set {
			this.diffAssetInformationList.Clear();
			if(value != null)
			{
				this.diffAssetInformationList.AddRange( value );
			}
		}
	}

	/// <summary>
	/// assetbundle file list
	/// </summary>
	public List<AssetInformation> AssetBundleFileList {
		get; set;
	}

	public List<AssetInformation> QuestionAssetList 
	{
		get { return this.questionAssetList; }
	}

	public int QueueCount {
		get { return this.queue.Count(); }
	}

	public int PendingQueueCount {
		get { return this.pendingQueue.Count(); }
	}

	/// <summary>
	/// assetbundle manifest
	/// </summary>
	public AssetBundleManifest AssetbundleManifest {
		get; set;
	}

	/// <summary>
	/// Does it finish loading?
	/// </summary>
	public bool IsLoadingFinished {
		// A loader that has finished still counts until Update removes it.
		get {
			return (this.PendingQueueCount == 0 && this.QueueCount == 0);
		}
	}

	/// <summary>
	/// 同時読み込みする数
	/// </summary>
	public int LoadingThreshold
	{
		get;
		set;
	}

	public IAssetLoader CreateLoader(AssetInformation info) {
		GameObject go = null;
		IAssetLoader loader = null;

		// Each loader lives on its own GameObject; a Local entry gets the async or sync loader
		// according to enabledLoadAsync.
		switch(info.assetLocation) {
		case AssetLocation.Local:
			go = new GameObject();
			if(info.enabledLoadAsync) {
			loader = go.AddComponent<LocalAssetAsyncLoader>();
			} else {
			loader = go.AddComponent<LocalAssetLoader>();
			}
			loader.SetAssetInformation(info);
			break;
		case AssetLocation.Downloaded:
			go = new GameObject();
			loader = go.AddComponent<DownloadedAssetLoader>();
			loader.SetAssetInformation(info);
			break;
		case AssetLocation.StreamingAssets:
			go = new GameObject();
			loader = go.AddComponent<StreamingAssetsLoader>();
			loader.SetAssetInformation(info);
			break;
		default:
			break;
		}
			
		// An unknown location creates no object and returns null, which GetAsset logs as an error.
		if(go == null) {
			Debug.LogWarning("CreateLoader : NOT FOUND");
			return null;
		}
		go.name = "Loader(" + info.assetLocation.ToString() + ")";
		// Parenting under the manager lets loaders survive scene loads along with it.
		go.transform.SetParent(base.gameObject.transform);
		return loader;
	}

	public virtual GameAsset GetAsset<T>(string assetName, string assetPath, AssetLocation location, FileType fileType, AssetType assetType) 
			where T : AssetInformation 
	{
		var info = ScriptableObject.CreateInstance<T>();
		info.assetName = assetName;
		info.assetPath = assetPath;
		info.assetLocation = location;
		info.fileType = fileType;
		info.assetType = assetType;

		return GetAsset(info);
	}

	public virtual GameAsset GetAsset(AssetInformation info)
	{
		var virtualPath = GetVirtualPathName(info);

		GameAsset asset;
		// On a cache hit the same GameAsset is shared and its count grows, except for protected
		// assets, whose count is left alone.
		if(this.loaded.ContainsKey(virtualPath)) {
			asset = this.loaded[virtualPath];
			if(asset.Protect == false)
			{
				asset.RefCount += 1;
			}
			return asset;
		}

		IAssetLoader loader = CreateLoader(info);
		if(loader != null) {
			loader.SetAssetInformation(info);
			// Only synchronous Local loads run immediately, and their loader object is destroyed
			// once Load returns; everything else waits for Update.
			if(info.enabledLoadAsync) {
				pendingQueue.Add(loader);
			} else {
				if(info.assetLocation == AssetLocation.Local) {
					loader.Load();
					loader.Dispose();
				} else {
					pendingQueue.Add(loader);
				}
			}

			asset = loader.GetAsset();

			// 取得したアセットにはデフォルトで参照カウントが与えられる
			// また 本体が読み込まれていなくても参照カウントを加算して返却する
			// 利用側での開放漏れなどを防ぐため
			asset.RefCount = 1;

			this.loaded[virtualPath] = asset;

			return asset;
		}

		Debug.LogError("LOADER NOT FOUND : " + info.assetPath);
		return null;
	}

	public GameAsset ReleaseAssetRef(GameAsset res)
	{
		// Returns null once the asset is released, else the same object; e.g. RefCount 2 becomes 1
		// and res is returned, while 1 becomes 0, the cache entry is removed and the asset
		// disposed. Protected assets and counts already at 0 come back untouched.
		if(res == null)
			return null;

		if(res.Protect == false) {
			if( res.RefCount > 0 )
			{
				res.RefCount -= 1;

				if( res.RefCount == 0 )
				{
					this.loaded.Remove( GetVirtualPathName(res.AssetInformation) );
					res.Dispose();
					return null;
				}
			}
		}

		return res;
	}

	static string GetVirtualPathName( AssetInformation inf )
	{
		var path = string.Empty;

		switch(inf.assetLocation)
		{
			case AssetLocation.Local:            path += ASSET_SCEME_LOCAL; break;
			case AssetLocation.Downloaded:       path += ASSET_SCEME_DOWNLOADED; break;
			case AssetLocation.StreamingAssets:  path += ASSET_SCEME_STREAMING_ASSETS; break;
		}

		switch(inf.fileType)
		{
			case FileType.Asset:       path += "UnityAsset/";    break;
			case FileType.AssetBundle: path += "AssetBundle/"; break;
			case FileType.Binary:      path += "Binary/";      break;
		}

		path += inf.assetPath;

		return path;
	}

	protected virtual void Update()
	{
		// Loaders start only while fewer than LoadingThreshold run; with 3 pending, 2 running and
		// threshold 4, two loaders start this frame.
		var q_thr = Math.Min( this.LoadingThreshold - this.QueueCount, this.PendingQueueCount );
		q_thr = Math.Max(q_thr, 0);

		for( int i = 0; i < q_thr && this.PendingQueueCount > 0; ++i)
		{
			// Loaders start from the front, so they run in request order.
			var loader = this.pendingQueue[0];
			loader.Load();
			this.queue.Add(loader);
			this.pendingQueue.RemoveAt(0);
		}

		if(QueueCount == 0) {
			return;
		}

		// Every running loader is checked, since no more than LoadingThreshold run at once.
		q_thr = Math.Min( this.LoadingThreshold, this.QueueCount );
		// When LoadingThreshold is zero or below, this floor of one still lets the first running
		// loader be checked.
		q_thr = Math.Max(q_thr, 1);

		// i advances only when an entry stays, because RemoveAt shifts the next loader into slot i.
		for( int i = 0; i < q_thr && i < this.QueueCount; ) {
			if(queue[i].IsFinished()) {
				queue[i].Dispose();
				queue.RemoveAt(i);
			} else {
				++i;
			}
		}
	}

	/// <summary>
	/// 参照されていないアセットを削除する
	/// </summary>
	public void GC()
	{
		lock(this) {
			// Keys are copied to a list so entries can be removed inside the loop; using only
			// calls Dispose, which keeps a protected asset's objects, but the entry leaves the
			// cache either way.
			foreach(var url in loaded.Keys.ToList()) {
				GameAsset r = loaded[url];
				if( r.RefCount <= 0 ) {
					using( r ) {
						// なにもしない
					}

					loaded.Remove(url);
					Debug.LogWarning( "GC: " + GetVirtualPathName(r.AssetInformation) );
				}
			}
		}
	}

	public virtual void Dump() {
		lock(this) {
			Debug.Log("------------------ DUMP BEGIN ------------------");
			foreach(var url in loaded.Keys) {
				GameAsset r = loaded[url];
				string log = url + "=Stat:" + r.Result + " Ref:" + r.RefCount;
				if( r.Protect ) {
					log += " *Protected";
				}
				Debug.Log(log);
			}
			Debug.Log("------------------ DUMP END ------------------");
		}
	}
}

} // namespace jp.co.zenvelia.resman.res
