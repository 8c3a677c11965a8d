/*
 * Collects usage data in a JSONData dictionary and writes it to a per-instance JSON file under the
 * local application data folder. The constructor decides once whether logging is on. When
 * RegistryOps.CheckIfLoggable returns false, Enabled stays false, Data stays null and the other
 * members do nothing. Derived classes record items with AddToList, and SaveData must be called to
 * write the file.
 */
using GrapeCity.Tools.VelteNorUsageDataCollector.Operations;
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    /// <summary>
    /// Handles the logging functionality of ThemeDesigner
    /// </summary>
    abstract class Logger
    {
        string _outPath = @"\GrapeCity\UsageData\Themes";

        protected Logger()
        {
            if (RegistryOps.CheckIfLoggable())
            {
                Enabled = true;

                Data = new JSONData();

                _outPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + _outPath;

                if (!Directory.Exists(_outPath))
                {
                    try
                    {
                        Directory.CreateDirectory(_outPath);
                    }
                    catch (Exception e)
                    {
                        Enabled = false;
                    }
                }

                string fileName = Guid.NewGuid().ToString();

                // Example: a GUID text g gives a file named {g}.json in that folder, and the same
                // text is stored under "Instance" so the file name and its content match.
                _outPath = _outPath + @"\{" + fileName + "}.json";

                Data["Instance"] = fileName;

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
            if (Enabled && !string.IsNullOrEmpty(listName))
            {
                if (Data.ContainsKey(listName))
                {
                    var list = Data[listName] as List<string>;
                    if (!list.Contains(itemName))
                        list.Add(itemName);
                }
                else
                    Data[listName] = new List<string>() { itemName };
            }
        }
    }

}
