using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class HintMovieManagerScript : SingletonScript<HintMovieManagerScript>
{
        /// <summary>
        /// Prefix that turns a local path into a URL, both for WWW and for the movie player.
        /// </summary>
        private const string MOVE_PATH_HEAD = "file://";
        private const string BIN_EXTENSION = ".bin";
        private const string MOVE_EXTENSION = ".mp4";
        private const string MOVIE_FOLDER = "HintMovie";
        /// <summary>
        /// Set in Awake and combined with each file name in LoadStreamingMovie, so Awake must have
        /// run before any download starts.
        /// </summary>
        private string URL_BASE;

        public enum HINT_MOVE_STATE
        {
            WAIT,
            LOADING,
            ERROR,
            PLAY,
            END
        };

        /// <summary>
        /// SerializeField makes the current state visible in the Inspector.
        /// </summary>
        [SerializeField]
        private HINT_MOVE_STATE m_State;
        /// <summary>
        /// Names under temporaryCachePath that RemoveMoveFileAll deletes, both bare and with .bin
        /// appended.
        /// </summary>
        private System.Collections.Generic.List<string> m_CacheSaveFileList = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Debug text describing the last stage-based request; only the parameterless
        /// StartMoveDownload sets it.
        /// </summary>
        private string m_GetMoveData = string.Empty;
        private string m_ErrorCode = string.Empty;

        public HINT_MOVE_STATE GetState()
        {
                return m_State;
        }

        public string GetMoveData
        {
                get { return m_GetMoveData; }
        }

        public string ErrorCode
        {
                get { return m_ErrorCode; }
        }

        void Awake()
        {
                // A second instance destroys itself before URL_BASE is set, so only the first
                // survives scene loads.
                if (this != Instance)
                {
                        Destroy(gameObject);
                        return;
                }
                DontDestroyOnLoad(this.gameObject);

                URL_BASE = Path.Combine(Application.streamingAssetsPath, MOVIE_FOLDER);
        }

        void Start()
        {
        }

        void OnApplicationPause(bool pauseStatus)
        {
                // pauseStatus false means the app is resuming: leftover files are removed and a
                // movie marked PLAY is treated as finished.
                if (!pauseStatus)
                {
                        RemoveMoveFileAll();

                        if (m_State == HINT_MOVE_STATE.PLAY)
                        {
                                m_State = HINT_MOVE_STATE.END;
                        }
                }
        }

        void OnDestroy()
        {
                RemoveMoveFileAll();
        }

        void OnApplicationQuit()
        {
                RemoveMoveFileAll();
        }

        void Update()
        {
        }

        public void StartMoveDownload()
        {
                jp.co.lanvivia.physics.data.StageComposition.Data currentStage = GameData.CurrentStage;
                string stageLabel = currentStage.stage.displayedStageName;

                var idx = GameData.PlayMenuItemIdx;
                // A negative UID goes straight to ERROR without changing ErrorCode or starting a
                // load.
                int uniqueID = (int) currentStage.stage.questions[idx].questionUID;

                Debug.Log("*** UNIQUE : " + uniqueID);
                if (uniqueID < 0)
                {
                        Debug.Log("QuestionConsecutiveNumbers ERROR");
                        m_State = HINT_MOVE_STATE.ERROR;
                        return;
                }

                // Example: UID 12 gives 32 lowercase hex digits, an underscore and 12. The asset
                // gets .bin appended, while the decoded copy keeps the bare name.
                string fileName = GetMD5Hash(stageLabel) + "_" + uniqueID;

                m_GetMoveData = "\n stageLabel : " + stageLabel + "\n uniqueID : " + uniqueID + "\n fileName : " + fileName;

                Debug.Log(m_GetMoveData);
                StartMoveDownload(fileName);
        }

        public void StartMoveDownload(string _fileName)
        {
                // Only a load in flight is guarded. From WAIT, ERROR or END a new load starts and
                // clears the previous ErrorCode.
                if (m_State == HINT_MOVE_STATE.LOADING)
                {
                        return;
                }

                m_ErrorCode = string.Empty;
                m_State = HINT_MOVE_STATE.LOADING;
                StartCoroutine(LoadStreamingMovie(_fileName));
        }

        IEnumerator LoadStreamingMovie(string _fileName)
        {
                var fileNameExt = _fileName + BIN_EXTENSION;
                string url = Path.Combine(URL_BASE, fileNameExt);
                Debug.Log("LoadStreamingMovie URL = " + MOVE_PATH_HEAD + url);
                bool isError = false;

                // On error the state becomes ERROR with the reason in ErrorCode, so a later
                // StartMoveDownload may start again.
                using (WWW www = new WWW(MOVE_PATH_HEAD + url))
                {
                        yield return www;

                        if (www.error != null)
                        {
                                isError = true;
                                m_ErrorCode = www.error;
                                m_State = HINT_MOVE_STATE.ERROR;
                                Debug.LogError("Error : " + www.error);
                        }
                        else
                        {
                                Debug.Log("Load Success!");
                                PlayMoveDecode(www.bytes, _fileName);
                        }
                }
        }

        private string WriteTempPath(string _filename)
        {
                // Android 時を考慮して、フィルのパスは,Path クラスを使用する.
                string outputPath = GetCachePath(_filename);
                return outputPath;
        }

        private void PlayMoveDecode(byte[] _buf, string _filename)
        {
                // If decoding or the synchronous write throws, the coroutine ends with the state
                // still LOADING, and only Reset lets StartMoveDownload run again.
                byte[] decodeBuf = EZEncrypt.Decode(_buf);
                string path = WriteTempPath(_filename);

                File.WriteAllBytes(path, decodeBuf);
                Debug.Log("WritePath = " + path);
                StartCoroutine(PlayVideo(MOVE_PATH_HEAD + path, _filename));
        }

        IEnumerator PlayVideo(string _filepath, string _filename)
        {
                // The decoded file is deleted and END set only after two end-of-frame waits, so
                // pollers see LOADING until then.
                Handheld.PlayFullScreenMovie(_filepath);
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                RemoveMoveFile(_filename);
                m_State = HINT_MOVE_STATE.END;
        }

        private string GetCachePath(string _fileName)
        {
                return Path.Combine(Application.temporaryCachePath, _fileName);
        }

        private void RemoveMoveFile(string _fileName)
        {
                // Null or empty names are ignored, and a missing file is not an error.
                if(string.IsNullOrEmpty(_fileName)) return;
                string path = WriteTempPath(_fileName);
                if (File.Exists(path))
                {
                        File.Delete(path);
                }
        }

        private void RemoveMoveFileAll()
        {
                foreach (var saveFile in m_CacheSaveFileList)
                {
                        if (string.IsNullOrEmpty(saveFile)) continue;

                        string path = GetCachePath(saveFile);
                        if (File.Exists(path))
                        {
                                File.Delete(path);
                        }

                        // The .bin variant is removed too, from the same cache folder.
                        if (File.Exists(path + BIN_EXTENSION))
                        {
                                File.Delete(path + BIN_EXTENSION);
                        }
                }
                m_CacheSaveFileList.Clear();
        }

        public void Reset()
        {
                m_State = HINT_MOVE_STATE.WAIT;
        }

        /// <summary>
        /// HMAC-MD5 yields 16 bytes, each formatted as two lowercase hex digits (0x0A becomes 0a),
        /// giving a 32-character string.
        /// </summary>
        private string GetMD5Hash(byte[] pKey, byte[] pData)
        {
                string result;
                using (HMACMD5 _md5 = new HMACMD5(pKey))
                {
                        _md5.Initialize();
                        byte[] _hash = _md5.ComputeHash(pData);
                        result = string.Empty;
                        for (int i = 0; i < _hash.Length; i++)
                        {
                                result += _hash[i].ToString("x2");
                        }
                }
                return result;
        }

        const string MD5_KEY = "YOUR_HMAC_KEY";
        /// <summary>
        /// Key and input are both UTF-8 encoded, so the same stage label always maps to the same
        /// file name.
        /// </summary>
        private string GetMD5Hash(string pSrc)
        {
                var utf8 = new UTF8Encoding();
                return GetMD5Hash(utf8.GetBytes(MD5_KEY), utf8.GetBytes(pSrc));
        }
}
