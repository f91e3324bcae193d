// Stand-in for the Qarth framework: save data (dirty tracking, DataClassHandler saving T as JSON in persistentDataPath).
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

namespace Qarth
{
	public class DataDirtyRecorder
	{
	}

	// One dirty flag for the save: set by any SetDataDirty (sub-objects of the save may have no recorder), cleared on save.
	public class DataDirtyHandler
	{
		internal static bool s_AnyDirty;

		public void SetDirtyRecorder(DataDirtyRecorder recorder) { }

		public void SetDataDirty() { s_AnyDirty = true; }

		public void ResetDataDirty() { }
	}

	public class IDataClass : DataDirtyHandler
	{
		public virtual void InitWithEmptyData() { }
		public virtual void OnDataLoadFinish() { }
	}

	public class DataClassHandler<T> where T : IDataClass, new()
	{
		protected static T m_Data;

		public static T data { get { return m_Data; } }

		private static string filePath { get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); } }

		// Public fields only (no properties).
		private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			WriteIndented = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
		};

		private static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
				return;
			for (int i = info.Properties.Count - 1; i >= 0; --i)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo))
					info.Properties.RemoveAt(i);
			}
		}

		public static void Load()
		{
			string path = filePath;
			if (File.Exists(path))
			{
				try
				{
					m_Data = JsonSerializer.Deserialize<T>(File.ReadAllText(path), s_Options);
				}
				catch (Exception e)
				{
					Log.e("Load " + path + " failed: " + e.Message);
				}
			}
			if (m_Data == null)
			{
				m_Data = new T();
				m_Data.InitWithEmptyData();
				m_Data.SetDataDirty();
			}
			m_Data.OnDataLoadFinish();
		}

		public static void Save(bool force)
		{
			if (m_Data == null)
				return;
			File.WriteAllText(filePath, JsonSerializer.Serialize(m_Data, s_Options));
			DataDirtyHandler.s_AnyDirty = false;
		}

		// Checks once a second (real time) and saves when the data is dirty.
		public static void EnableAutoSave()
		{
			Timer.S.Post2Really(i =>
			{
				if (DataDirtyHandler.s_AnyDirty)
					Save(false);
			}, 1, -1);
		}
	}
}
