/*
 * Holds key/value settings fetched from a database object and keeps a local serialized copy as a
 * fallback. Initialize supplies the service and an empty dictionary. LoadConfig then reports
 * through one stored callback. Online, it connects publicly, loads the object named
 * databaseObjectName from table tableName, copies its non-null properties into the dictionary and
 * saves them. Offline, it reads the saved copy instead, and Data exposes whatever was loaded.
 */
using System;
using System.Collections.Generic;
using Arena.Services;
using PlayerIOClient;
using UnityEngine;

namespace Arena.Config
{
    /// <summary>
    /// Class that represents the external config.
    /// The external config is a special database object in playerio's Bigdb
    /// This config will always be used before the internal config(PlayMakerGlobals) to allow for easier server sided switching
    /// of modes.
    /// </summary>
    public class ExternalConfig : MonoBehaviour
    {
        /// <summary>
        /// Set only by Initialize; if it is missing, the online path returns without calling the
        /// callback.
        /// </summary>
        private PlayerIOService service;
        private SerializableDictionary config;
        /// <summary>
        /// Shared by every completion path; ClearReferences nulls it so later completions report to
        /// no one.
        /// </summary>
        private Action<bool, ExternalConfig, string> loadConfigCallback;

        public string tableName = "PlayerObjects";
        public string databaseObjectName = "ExternalConfig";

        public void Initialize(PlayerIOService service)
        {
            this.service = service;
            config = new SerializableDictionary();
        }

        /// <summary>
        /// Loads the config. With a network connection it is loaded from the database, otherwise the stored copy is used.
        /// </summary>
        public void LoadConfig(Action<bool,ExternalConfig,string> callback)
        {
            this.loadConfigCallback = callback;
			
            if (PellaLix.HasNetworkConnection())
            {
                LoadExternalConfig();
            }
            else
            {
                LoadSerializedConfig();
            }
        }

        private void LoadExternalConfig()
        {
            if (this.service == null)
            {
                return;
            }
            // A failed public connect is reported like a failed load.
            this.service.PublicConnect(delegate(bool succes, string message) {
                if (succes)
                {
                    // Success and failure of the load arrive through the two methods below, and
                    // both end in the stored callback.
                    this.service.Client.BigDB.Load(tableName,databaseObjectName,ConfigLoadedCallback,ConfigLoadFailedCallback);
                }
                else if (this.loadConfigCallback != null)
                {
                    this.loadConfigCallback(false, this, message);
                }
            });
        }

        private void ConfigLoadedCallback(DatabaseObject data)
        {
            this.SetConfig(data);

            if (this.loadConfigCallback != null)
            {
                this.loadConfigCallback(true,this,null);
            }
        }

        private void ConfigLoadFailedCallback(PlayerIOError error)
        {
            if (this.loadConfigCallback != null)
            {
                this.loadConfigCallback(false, this, error.Message);
            }
        }

        private void LoadSerializedConfig()
        {
            var dict = SerializerUtility.LoadSerializedObject(this.databaseObjectName) as SerializableDictionary;
            // With no saved copy, or one of another type, the callback is not called at all, so a
            // caller waiting on it gets no answer offline.
            if (dict != null)
            {
                this.config = dict;
                if (this.loadConfigCallback != null)
                {
                    this.loadConfigCallback(true, this, null);
                }
            }
        }

        private void SetConfig(DatabaseObject dbObject)
        {
            // Cleared first so keys removed from the database object don't linger from an earlier
            // load.
            this.config.Clear();

            var keys = dbObject.Properties;
            foreach (var key in keys)
            {
                object value;
                dbObject.TryGetValue(key, out value);
                // Null values are dropped, and only the first occurrence of a key is kept.
                if (value != null)
                {
                    if (!this.config.ContainsKey(key))
                    {
                        this.config.Add(key, value);
                    }
                }
            }
            // Each successful online load replaces the saved copy that LoadSerializedConfig reads,
            // unless it produced no non-null properties.
            this.SaveConfig();
        }

        private void SaveConfig()
        {
            Debug.Log("Saving External Config Data " + (this.config == null) + " count " + this.config.Count);
            // An empty config is not written, so a previously saved copy survives an empty load.
            if (this.config != null && this.config.Count != 0)
            {
                SerializerUtility.SaveSerializableObject(this.databaseObjectName, this.config);
            }
            
            Debug.Log("Done Saving External Config Data");
        }

        public Dictionary<string,object> Data
        {
            get { return this.config;  }
        }

        public void ClearReferences()
        {
            this.loadConfigCallback = null;
        }
    }
}
