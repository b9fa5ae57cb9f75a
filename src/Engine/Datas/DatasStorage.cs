/*
 * Keeps keyed, versioned objects in one dictionary, each wrapped in a DataStruct that holds its
 * value either directly or through a WeakReference, depending on StorageType. Add replaces an
 * existing entry only when the old one is no longer valid, has a lower version or has a different
 * storage type. Load returns a value only when it is still valid and at least as new as requested.
 * Clear removes entries by comparing StorageType values, and Name prefixes every log line.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Engine.Datas
{
	public class DatasStorage
	{
		public class DataStruct
		{
			private object _data;

			public object Data
			{
				get
				{
					// Weak entries store a WeakReference in _data, so the value is read through it
					// and becomes null once it has been collected.
					if (StorageType == StorageType.WeakSave)
						return ((WeakReference) _data).Target;
					
					return _data;
				}
			}

			public bool IsValid
			{
				get
				{
					var data = Data;
				
					// A destroyed Unity object is not null in C# but converts to false, so this
					// cast to bool catches both cases.
					if (data is UnityEngine.Object)
						return (UnityEngine.Object) data;

					return data != null;
				}
			}
			
			public DataStruct(object data, int ver, StorageType storageType = StorageType.WeakSave)
			{
				if (storageType == StorageType.WeakSave)
				{
					_data = new WeakReference(data);
				}
				else
				{
					_data = data;
				}
				
				this.Ver = ver;
				this.StorageType = storageType;
			}

			public int Ver { get; private set; }

			public StorageType StorageType { get; private set; }
		}

		private IDictionary<string, DataStruct> _datas;

		public DatasStorage()
		{
			_datas = new Dictionary<string, DataStruct>();
		}

		public virtual string Name
		{
			get
			{
				return "DataStorage";
			}
		}

		public void Add(string key, object data, int ver, StorageType storageType)
		{
			switch (storageType)
			{
				case StorageType.WeakSave:
				case StorageType.StrongSave:
				{
					DataStruct oldData;
					
					if (_datas.TryGetValue(key, out oldData))
					{
						// Example: with Ver 2 stored, adding Ver 3 replaces the entry, while
						// adding Ver 2 again with the same type keeps the old one and only logs.
						if (!oldData.IsValid || ver > oldData.Ver || storageType != oldData.StorageType)
						{
							Remove(key);
						}
						else
						{
							DebugEx.Log(Name, " Add key [", key ,"] already exist.");
							return;
						}
					}
					
					_datas.Add(key, new DataStruct(data, ver, storageType));			                                                 
					DebugEx.Log(Name, " Size : ", _datas.Count, " [Add :", key ,"]");
					break;
				}
				// Any other storage type is ignored, and nothing is stored.
				case StorageType.Not:
				default:
				{
					break;
				}
			}
		}

		public void Remove(string key)
		{
			if (_datas.ContainsKey(key))
			{
				DebugEx.Log(Name, " Remove [", key, "] Ver [", _datas[key].Ver ,"]");
				_datas.Remove(key);
			}
		}

		public void Clear(StorageType storageType)
		{
			// Iterates over a copy because Remove changes _datas, and that would break enumeration
			// of the live dictionary.
			var dict = new Dictionary<string, DataStruct>(_datas);
			
			foreach (var data in dict)
			{
				if (data.Value.StorageType <= storageType)
				{
					Remove(data.Key);
				}
			}
		}

		public void ClearAll()
		{
			_datas.Clear();
		}

		public object Load(string key, int ver)
		{
			DataStruct data;
			
			if (_datas.TryGetValue(key, out data))
			{
				// Example: a stored Ver 3 answers requests for 3 or lower, but a request for 4
				// gets null, the same result as a missing or dead entry.
				if (data.IsValid && data.Ver >= ver)
				{
					return data.Data;
				}
			}
			
			return null;
		}

		public void Print()
		{
			string result = string.Empty;

			foreach (var key in _datas.Keys)
			{
				result += key + "\n";
			}

			DebugEx.LogWarning(Name, " Size : ", _datas.Count);
			DebugEx.LogWarning(Name, " : ", result);
		}
	}
}
