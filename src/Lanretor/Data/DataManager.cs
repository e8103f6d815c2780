/*
 * Keeps save objects in numbered slots and moves them to and from binary files in persistent data.
 * A slot number is an index shared by dataFiles (the file descriptors) and dataObjects (the
 * SaveData instances), so the two lists must stay aligned. The load and create paths subscribe
 * each object they produce to OnPropertyChanged, which records it in a dirty set. The bulk
 * SaveData writes the dirty objects, or all of them when forced, and then clears the set. Created,
 * loaded and saved events fire before the per-call callbacks.
 */
using System;
using System.IO;
using System.Security;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Lanretor.Util;
using UnityEngine;

namespace Lanretor.Data
{
    /// <summary>
    /// Describes one slot's file: its name and its directory under persistent data, the SaveData
    /// type name that Type.GetType resolves, and the model version stamped on the object whenever
    /// it is loaded, created or saved.
    /// </summary>
    [Serializable]
    public class DataFile
    {
        public string fileName;
        public string directory;
        public string type;
        public string version;
    }

    [AddComponentMenu("Lanretor/Managers/Data Manager")]
    public class DataManager : SingletonBehaviour<DataManager>
    {
        public bool                 loadOnStart = true;
        /// <summary>
        /// Set to false at the start of a full LoadData pass and back to true at its end.
        /// </summary>
        public bool                 filesLoaded = false;

        public List <DataFile>      dataFiles = new List<DataFile> ();
        public List <SaveData>      dataObjects = new List<SaveData>();

        /// <summary>
        /// Holds objects changed since their last save. It is created in SingleAwake, and both
        /// SaveData and OnPropertyChanged dereference it, so they need SingleAwake to have run
        /// first.
        /// </summary>
        private HashSet<SaveData>   _dirtyObjects;

        private Action<DataManager, SaveData, DataFile> _dataCreated;
        private Action<DataManager, SaveData, DataFile> _dataLoaded;
        private Action<DataManager, SaveData, DataFile> _dataSaved;

        /// <summary>
        /// Each add removes the handler first, so subscribing the same delegate twice still raises
        /// it only once.
        /// </summary>
        public event Action<DataManager, SaveData, DataFile> DataCreated
        {
            add
            {
                _dataCreated -= value;
                _dataCreated += value;
            }
            remove
            {
                _dataCreated -= value;
            }
        }
        public event Action<DataManager, SaveData, DataFile> DataLoaded
        {
            add
            {
                _dataLoaded -= value;
                _dataLoaded += value;
            }
            remove
            {
                _dataLoaded -= value;
            }
        }
        public event Action<DataManager, SaveData, DataFile> DataSaved
        {
            add
            {
                _dataSaved -= value;
                _dataSaved += value;
            }
            remove
            {
                _dataSaved -= value;
            }
        }

        protected override void SingleAwake ()
        {
            base.SingleAwake ();

            _dirtyObjects = new HashSet<SaveData>();
        }

        /// <summary>
        /// Loads every slot in one pass when loadOnStart is true.
        /// </summary>
        void Start ()
        {
            if(loadOnStart)
            {
                LoadData();
            }
        }

        public void AddFile (DataFile file)
        {
            dataFiles.Add(file);
        }

        /// <summary>
        /// Slot numbers are list positions; IndexOf returns -1 when the item isn't in the list.
        /// </summary>
        public int GetSlotNumber (DataFile file)
        {
            return dataFiles.IndexOf(file);
        }

        public int GetSlotNumber (SaveData data)
        {
            return dataObjects.IndexOf(data);
        }

        public SaveData GetSaveData(int slotNumber)
        {
            // Only an empty list yields null. With entries present, an out-of-range slot throws
            // ArgumentOutOfRangeException from the list indexer.
            if(dataObjects.Count < 1)
                return null;

            return dataObjects[slotNumber];
        }
        /// <summary>
        /// Validates the slot's type and returns a fresh instance. Unlike CreateData, it doesn't
        /// put the instance in dataObjects, set its version, subscribe to its changes or raise any
        /// event.
        /// </summary>
        public SaveData CreateSaveData(int slotNumber)
        {
            DataFile file = dataFiles[slotNumber];
            if(file != null)
            {
                if(System.Type.GetType(file.type) == null) 
                {
                    Print("Error: " + file.type + " is not a valid type");
                    return null;
                }
                // Accepts the SaveData type itself or any subclass of it; a name that resolves to
                // some other class is rejected.
                if(!(System.Type.GetType(file.type).IsSubclassOf(typeof(SaveData)) || System.Type.GetType(file.type) == typeof(SaveData)))
                {
                    Print("Error: " + file.type + " is not a SaveData type");
                    return null;
                }
                Print("Creating new data of type: " + file.type);
                return (SaveData)Activator.CreateInstance(System.Type.GetType(file.type));
            }
            return null;
        }

        /// <summary>
        /// Replaces the slot with a fresh default object and writes it to disk straight away. If
        /// CreateData rejects the type, its callback never runs, so nothing is saved and the
        /// caller's callback is never called.
        /// </summary>
        public void ResetData(int slotNumber, Action<DataManager, SaveData, DataFile> callback = null)
        {
            CreateData(slotNumber, delegate(DataManager manager, SaveData saveData, DataFile dataFile){
                this.SaveData(slotNumber, savedCallback:callback);
            });
        }

        /// <summary>
        /// Removes only the file on disk; the loaded object stays in dataObjects. The callback runs
        /// even when the slot holds a null descriptor.
        /// </summary>
        public void DeleteData(int slotNumber, Action<DataManager, DataFile> callback = null)
        {
            DataFile file = dataFiles[slotNumber];
            if(file != null)
            {
                FileHelper.DeleteData(DirectoryType.PersistentData, file.directory , file.fileName);
            }
            if(callback!= null)
                callback(this, file);
        }

        public void CreateData (int slotNumber, Action<DataManager, SaveData, DataFile> createdCallback = null)
        {
            DataFile file = dataFiles[slotNumber];
            if(file != null)
            {
                if(System.Type.GetType(file.type) == null) 
                {
                    Print("Error: " + file.type + " is not a valid type");
                    return;
                }
                if(!(System.Type.GetType(file.type).IsSubclassOf(typeof(SaveData)) || System.Type.GetType(file.type) == typeof(SaveData)))
                {
                    Print("Error: " + file.type + " is not a SaveData type");
                    return;
                }
                Print("Creating new data of type: " + file.type);
                SaveData data = (SaveData)Activator.CreateInstance(System.Type.GetType(file.type));

                if(data != null)
                {
                    // The new object is stamped with the descriptor's version, subscribed for
                    // dirty tracking and placed in the slot before any listener sees it.
                    data.DataModelVersion = file.version;

                    data.PropertyChanged += OnPropertyChanged;
                    SafeInsert(slotNumber, data);

                    if(_dataCreated != null)
                        _dataCreated(this, data, file);
                    if(createdCallback != null)
                        createdCallback(this, data, file);
                }
                else
                {
                    Print("Creating encountered an unknown error");
                }
            }
            else
            {
                Print("No file descriptor found in slot: " + slotNumber);
            }
        }

        /// <summary>
        /// Rebuilds dataObjects from scratch in dataFiles order. The invalid-type, loaded and
        /// created branches each add one entry, which keeps indexes matched to slot numbers. A
        /// descriptor whose type is missing or isn't a SaveData gets a plain SaveData placeholder,
        /// reported as created, so the later slots don't shift.
        /// </summary>
        public void LoadData (Action<DataManager, SaveData, DataFile> createdCallback = null, Action<DataManager, SaveData, DataFile> loadedCallback = null)
        {
            filesLoaded = false;
            dataObjects.Clear();
            foreach(DataFile file in dataFiles)
            {
                if(System.Type.GetType(file.type) == null) 
                {
                    Print("Error: " + file.type + " is not a valid type");
                    SaveData falseData = new SaveData();
                    falseData.PropertyChanged += OnPropertyChanged;
                    dataObjects.Add(falseData);

                    if(_dataCreated != null)
                        _dataCreated(this, falseData, file);
                    if(createdCallback != null)
                        createdCallback(this, falseData, file);
                    continue;
                }
                if(!(System.Type.GetType(file.type).IsSubclassOf(typeof(SaveData)) || System.Type.GetType(file.type) == typeof(SaveData)))
                {
                    Print("Error: " + file.type + " is not a SaveData type");
                    SaveData falseData = new SaveData();
                    falseData.PropertyChanged += OnPropertyChanged;
                    dataObjects.Add(falseData);

                    if(_dataCreated != null)
                        _dataCreated(this, falseData, file);
                    if(createdCallback != null)
                        createdCallback(this, falseData, file);
                    continue;
                }

                Print("Loading data of type: " + file.type);

                // A null result falls through to creating a fresh default object of the slot's
                // type, reported through the created events instead of the loaded ones.
                SaveData data = (SaveData)FileHelper.LoadBinaryData(DirectoryType.PersistentData, file.directory , file.fileName);

                if(data != null)
                {
                    data.PropertyChanged += OnPropertyChanged;
                    // The descriptor's version overwrites whatever version the loaded object
                    // carried.
                    data.DataModelVersion = file.version;
                    dataObjects.Add(data);

                    if(_dataLoaded != null)
                        _dataLoaded(this, data, file);
                    if(loadedCallback != null)
                        loadedCallback(this, data, file);
                }
                else
                {
                    Print("Creating new data of type: " + file.type);
                    data = (SaveData)Activator.CreateInstance(System.Type.GetType(file.type));

                    if(data != null)
                    {
                        data.DataModelVersion = file.version;
                        data.PropertyChanged += OnPropertyChanged;
                        dataObjects.Add(data);
                                     
                        if(_dataCreated != null)
                            _dataCreated(this, data, file);
                        if(createdCallback != null)
                            createdCallback(this, data, file);
                    }
                    else
                    {
                        Print("Loading encountered an unknown error");
                    }
                }
            }
            filesLoaded = true;
        }

        /// <summary>
        /// Loads or creates a single slot the same way the full pass does, but places the result
        /// with SafeInsert instead of appending, and leaves filesLoaded unchanged.
        /// </summary>
        public void LoadData (int slotNumber, Action<DataManager, SaveData, DataFile> createdCallback = null, Action<DataManager, SaveData, DataFile> loadedCallback = null)
        {
            DataFile file = dataFiles[slotNumber];
            if(file != null)
            {
                if(System.Type.GetType(file.type) == null) 
                {
                    Print("Error: " + file.type + " is not a valid type");
                    SaveData falseData = new SaveData();
                    falseData.PropertyChanged += OnPropertyChanged;
                    SafeInsert(slotNumber, falseData);

                    if(_dataCreated != null)
                        _dataCreated(this, falseData, file);
                    if(createdCallback != null)
                        createdCallback(this, falseData, file);
                    return;
                }
                if(!(System.Type.GetType(file.type).IsSubclassOf(typeof(SaveData)) || System.Type.GetType(file.type) == typeof(SaveData)))
                {
                    Print("Error: " + file.type + " is not a SaveData type");
                    SaveData falseData = new SaveData();
                    falseData.PropertyChanged += OnPropertyChanged;
                    SafeInsert(slotNumber, falseData);

                    if(_dataCreated != null)
                        _dataCreated(this, falseData, file);
                    if(createdCallback != null)
                        createdCallback(this, falseData, file);
                    return;
                }

                Print("Loading data of type: " + file.type);

                SaveData data = (SaveData)FileHelper.LoadBinaryData(DirectoryType.PersistentData, file.directory , file.fileName);

                if(data != null)
                {
                    data.PropertyChanged += OnPropertyChanged;
                    data.DataModelVersion = file.version;
                    SafeInsert(slotNumber, data);

                    if(_dataLoaded != null)
                        _dataLoaded(this, data, file);
                    if(loadedCallback != null)
                        loadedCallback(this, data, file);
                    return;
                }
                else
                {
                    Print("Creating new data of type: " + file.type);
                    data = (SaveData)Activator.CreateInstance(System.Type.GetType(file.type));

                    if(data != null)
                    {
                        data.DataModelVersion = file.version;
                        data.PropertyChanged += OnPropertyChanged;
                        SafeInsert(slotNumber, data);

                        if(_dataCreated != null)
                            _dataCreated(this, data, file);
                        if(createdCallback != null)
                            createdCallback(this, data, file);
                        return;
                    }
                }
            }
            // Reached when the slot's descriptor is null or a created instance comes back null;
            // every successful path returns before this line.
            Print("File data does not exist");
        }

        /// <summary>
        /// Puts data at index slotNumber, growing the list with placeholder SaveData objects when
        /// it is too short. For example, with Count 2 and slot 4, it adds placeholders at 2 and 3
        /// and appends at 4. With Count 5 and slot 2, it replaces index 2. With Count 3 and slot 3,
        /// it appends at 3.
        /// </summary>
        private void SafeInsert (int slotNumber, SaveData data)
        {
            bool part = true;

            while(dataObjects.Count < slotNumber)
            {
                // Any padding leaves exactly slotNumber entries, so the object is appended rather
                // than assigned. Placeholders added here aren't subscribed to PropertyChanged.
                part = false;
                dataObjects.Add(new SaveData());
            }

            if(part && slotNumber < dataObjects.Count)
            {
                dataObjects[slotNumber] = data;
            }
            else
            {
                dataObjects.Add(data);
            }
        }

        /// <summary>
        /// Walks dataFiles with a parallel index into dataObjects, so dataObjects needs at least as
        /// many entries as dataFiles or the indexer throws. Only dirty objects are written unless
        /// force is true. Each written object is stamped with the app version, the current local
        /// time and the descriptor's version.
        /// </summary>
        public void SaveData (bool force = false, Action<DataManager, SaveData, DataFile> savedCallback = null)
        {
            int index = 0;
            foreach(DataFile file in dataFiles)
            {
                SaveData data = dataObjects[index];
                if(data != null)
                {
                    if(_dirtyObjects.Contains(data) || force)
                    {
                        Print("Saving file: " + file.fileName + " of type: " + data.GetType());
                        data.ApplicationVersion = Application.version;
                        data.DataTimestamp = DateTime.Now;
                        data.DataModelVersion = file.version;
                        FileHelper.SaveBinaryData(DirectoryType.PersistentData, file.directory , file.fileName, data);

                        if(_dataSaved != null)
                            _dataSaved(this, data, file);
                        if(savedCallback != null)
                            savedCallback(this, data, file);
                    }
                }
                index++;
            }
            // Clearing after the loop drops every dirty mark, including those of objects no longer
            // held in any slot.
            _dirtyObjects.Clear();
        }

        /// <summary>
        /// Writes the slot whether or not it is dirty, and removes only this object's dirty mark.
        /// Both lists must hold the slot or their indexers throw.
        /// </summary>
        public void SaveData (int slotNumber, Action<DataManager, SaveData, DataFile> savedCallback = null)
        {
            SaveData data = dataObjects[slotNumber];
            DataFile file = dataFiles[slotNumber];

            if(data != null && file != null)
            {
                data.ApplicationVersion = Application.version;
                data.DataTimestamp = DateTime.Now;
                data.DataModelVersion = file.version;
                FileHelper.SaveBinaryData(DirectoryType.PersistentData, file.directory , file.fileName, data);
                if(_dirtyObjects.Contains(data))
                {
                    _dirtyObjects.Remove(data);
                }
                if(_dataSaved != null)
                    _dataSaved(this, data, file);
                if(savedCallback != null)
                    savedCallback(this, data, file);
            }
        }

        /// <summary>
        /// Marks the sender as dirty, and the set ignores repeats. The cast relies on only SaveData
        /// instances being subscribed, which holds for every subscription in this class.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Print ("Property changed: " + e.PropertyName + " for object: " + sender);
            _dirtyObjects.Add((SaveData)sender);
        }
    }
}
