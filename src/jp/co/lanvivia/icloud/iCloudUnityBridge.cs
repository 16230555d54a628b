/*
 * Lazily created singleton component that turns key/value payloads from string messages into
 * iCloudData lists and passes them to subscribers. Each private SendMessage_ handler parses its
 * argument with ParseiCloudData and invokes one of four delegate fields. The public events only
 * add or remove handlers on those fields. The fields start as no-op lambdas, so invoking them
 * needs no null check even when nothing has subscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;

namespace jp.co.lanvivia.icloud
{
    public class iCloudUnityBridge : MonoBehaviour
    {
        public const string ICLOUD_NULL_STRING = "(null)";

        public enum iCloudNotificationStatus
        {
            IC_INITIALIZE_SYNC,		//! 初回起動時（起動時にiCloud側のデータを取得した際）
            IC_DID_CHANGE_EXTERNALLY_NOTIFICATION,	//! 他の端末からSNSアカウントを更新した際
            IC_KEY_VALUE_STORE_ACCOUNT_CHANGE,		//! 使用中のAppleIDからログオフした場合、別のAppleIDでログインした場合、のどちらか
            UNKNOWN
        }

        /// <summary>
        /// One key/value record; its JSON form uses the keys icd_key and icd_value.
        /// </summary>
        public class iCloudData
        {
            public string Key;
            public string Value;

            public iCloudData()
            {
                Key = string.Empty;
                Value = string.Empty;
            }

            public iCloudData(string _key, string _value)
            {
                Key = _key;
                Value = _value;
            }

            public string ToJson()
            {
                var data = new Dictionary<string, object>();
                data.Add("icd_key", Key);
                data.Add("icd_value", Value);
                string jsonData = MiniJSON.Json.Serialize(data);
                return jsonData;
            }

            public void FromJson(string _json)
            {
                // Both icd_key and icd_value must be present, or the dictionary indexer throws; a
                // non-string value becomes null through the as cast.
                var json = MiniJSON.Json.Deserialize(_json) as Dictionary<string, object>;
                Key = json["icd_key"] as string;
                Value = json["icd_value"] as string;
                Debug.Log("FromJson Key : " +Key);
                Debug.Log("FromJson Value : " + Value);
            }
        }

        /// <summary>
        /// Backing delegate for OnICWriteiCloudBeforeInitializeSync, invoked with the records
        /// parsed by SendMessage_OnICInitializeSync.
        /// </summary>
        Action<List<iCloudData>> isOnICWriteiCloudBeforeInitializeSync =
            (_data) =>
            {

            };

        Action isOnICInitializeFinished =
            () =>
            {

            };

        Action<List<iCloudData>> isOnICDidChangeExternallyNotification =
            (_new) =>
            {

            };

        Action<List<iCloudData>> isOnICKeyValueStoreAccountChange =
            (_new) =>
            {
    
            };

        /// <summary>
        /// Custom accessors forward add and remove to the backing field, so the initial no-op stays
        /// in the invocation list and callers cannot remove it.
        /// </summary>
        public event Action<List<iCloudData>> OnICWriteiCloudBeforeInitializeSync
        {
            add{ isOnICWriteiCloudBeforeInitializeSync += value; }
            remove { isOnICWriteiCloudBeforeInitializeSync -= value; }
        }

        public event Action OnICInitializeFinished
        {
            add { isOnICInitializeFinished += value; }
            remove { isOnICInitializeFinished -= value; }
        }

        public event Action<List<iCloudData>> OnICDidChangeExternallyNotification
        {
            add { isOnICDidChangeExternallyNotification += value; }
            remove { isOnICDidChangeExternallyNotification -= value; }
        }

        public event Action<List<iCloudData>> OnICKeyValueStoreAccountChange
        {
            add { isOnICKeyValueStoreAccountChange += value; }
            remove { isOnICKeyValueStoreAccountChange -= value; }
        }
            
        private static iCloudUnityBridge ms_Instance;

        public static iCloudUnityBridge Instance
        {
            get
            {
                // Created on first access on a new GameObject and kept across scene loads; later
                // calls return the same component.
                if (ms_Instance == null)
                {
                    GameObject go = new GameObject("iCloudUnityBridge");
                    ms_Instance = go.AddComponent<iCloudUnityBridge>();
                    DontDestroyOnLoad(ms_Instance);
                }
                return ms_Instance;
        }
        }

        /// <summary>
        /// Raises the initialize-finished event directly, just as
        /// SendMessage_OnICInitializeFinished does.
        /// </summary>
        public void iCloudManagerInitializeUnity()
        {
            isOnICInitializeFinished();
        }

        public void iCloudSaveDataUnity(iCloudData _data)
        {
        }

        public void iCloudSaveDataUnity(string _saveData, string _dataKey)
        {
        }

        public string GetiCloudValueUnity(string _dataKey)
        {
            var ret = string.Empty;

            return ret;
        }

        public void RemoveiCloudDataUnity(string _dataKey)
        {
        }

        public void RemoveiCloudDataAllUnity()
        {
        }

        /// <summary>
        /// Logs the raw payload, then hands the parsed records to the before-initialize-sync
        /// subscribers.
        /// </summary>
        private void SendMessage_OnICInitializeSync(string _args)
        {
            Debug.Log( _args);
            List<iCloudData> data = ParseiCloudData(_args);
            isOnICWriteiCloudBeforeInitializeSync(data);
        }

        private void SendMessage_OnICInitializeFinished()
        {
            isOnICInitializeFinished();
        }

        private void SendMessage_OnICDidChangeExternallyNotification(string _args)
        {
            List<iCloudData> data = ParseiCloudData(_args);
            isOnICDidChangeExternallyNotification(data);
        }

        private void SendMessage_OnICKeyValueStoreAccountChange(string _args)
        {
            List<iCloudData> data = ParseiCloudData(_args);
            isOnICKeyValueStoreAccountChange(data);
        }

        /// <summary>
        /// Null or empty input yields an empty list rather than one empty record.
        /// </summary>
        private List<iCloudData> ParseiCloudData(string _data)
        {
            if (String.IsNullOrEmpty(_data))
            {
                return new List<iCloudData>();
            }

            List<iCloudData> data = new List<iCloudData>();

            // Records are separated by __<NL>__, and key from value by __<ND>__; for example
            // a__<ND>__1__<NL>__b__<ND>__2 gives (a,1) and (b,2).
            var temp = _data.Split(new string[] { "__<NL>__" }, StringSplitOptions.None);
            for (int i = 0; i < temp.Length; i++)
            {
                // Each record needs at least one __<ND>__ for temp2[1] to exist; any text after a
                // second separator is dropped.
                var temp2 = temp[i].Split(new string[] { "__<ND>__" }, StringSplitOptions.None);
                data.Add( new iCloudData(temp2[0], temp2[1]));
            }
            return data;
        }
    }
}
