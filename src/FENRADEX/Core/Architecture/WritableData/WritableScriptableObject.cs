using System;
using System.IO;
using UnityEngine;

namespace FENRADEX.Core.Architecture.WritableData
{
    /// <summary>
    /// An asset whose Data is saved as JSON in a file named after the asset under
    /// Application.persistentDataPath. Data is loaded from that file at the first read, or made new.
    /// </summary>
    public abstract class WritableScriptableObject<T> : ScriptableObject where T : new()
    {
        [NonSerialized]
        private T data;

        [NonSerialized]
        private bool loaded;

        private string FilePath => Path.Combine(Application.persistentDataPath, name + ".json");

        public T Data
        {
            get
            {
                if (!loaded)
                {
                    data = File.Exists(FilePath) ? JsonUtility.FromJson<T>(File.ReadAllText(FilePath)) : new T();
                    loaded = true;
                    OnDataLoaded(data);
                }

                return data;
            }
        }

        protected virtual void OnDataLoaded(T data)
        {
        }

        public void SaveData()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonUtility.ToJson(Data, true));
        }
    }
}
