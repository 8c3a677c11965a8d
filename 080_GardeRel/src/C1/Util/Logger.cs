/*
 * Gathers usage data in a JSONData object and saves it as a JSON file under the user's local
 * application data folder. Logging turns on only when RegistryOps.CheckIfLoggable allows it and
 * the output folder exists or can be created. Subclasses then record names with AddToList and call
 * SaveData to write the file.
 */
using GrapeCity.Tools.VelteNorUsageDataCollector.Operations;
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    internal abstract class Logger
    {
        string _outPath = "\\Fabrikam\\UsageData\\Themes";
        
        protected Logger()
        {
            // Data is created only when logging is allowed, so otherwise it stays null; SaveData
            // and AddToList both check Enabled before touching it.
            Enabled = false;
            //check if registry allows logging
            bool allowLog = RegistryOps.CheckIfLoggable();
            if (allowLog)
            {
                Enabled = true;
                Data = new JSONData();
                //check if the folder exists, if not try to create it
                _outPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + _outPath;
                if (!Directory.Exists(_outPath))
                {
                    try
                    {
                        Directory.CreateDirectory(_outPath);
                    }
                    catch (Exception)
                    {
                        Enabled = false;
                    }
                }

                //create final out file name
                string guid = System.Guid.NewGuid().ToString();
                // A new GUID per logger gives each instance its own file, named like {guid}.json
                // inside the output folder, so separate instances do not overwrite one another.
                _outPath = _outPath + "\\{" + guid + "}.json";
                Data["Instance"] = guid;
            }

        }
        public bool Enabled { get; private set; }

        public JSONData Data { get; private set; }
        public void SaveData()
        {
            if (Enabled)
                Data.WriteToFile(_outPath);
        }

        protected void AddToList(string listName, string itemName)
        {
            if (!Enabled) return;
            if (!string.IsNullOrEmpty(listName))
            {
                // An existing entry is cast to List<string>. A name already present is not added
                // again, so each list holds each name once.
                if (Data.ContainsKey(listName))
                {
                    var items = Data[listName] as List<string>;
                    if (!items.Contains(itemName))
                        items.Add(itemName);
                }
                else
                    Data[listName] = new List<string> { itemName };

            }
        }
    }
}
