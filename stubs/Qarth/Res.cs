// Stand-in for the Qarth framework: resources (ResMgr, ResLoader, ResHolder), pools and audio (a device that logs what would play).
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
	public class ResMgr : TMonoSingleton<ResMgr>
	{
		public void InitResMgr()
		{
		}
	}

	public class ResLoader
	{
		public static ResLoader Allocate(string name, object param = null)
		{
			return new ResLoader();
		}

		public Object LoadSync(string name)
		{
			var res = Resources.Load(name);
			if (res == null)
				Log.w("ResLoader: no resource " + name);
			return res;
		}

		public void LoadSync()
		{
		}

		public Sprite FindSprite(string atlasName, string spriteName)
		{
			return Sprite.Blank(spriteName);
		}
	}

	public class ResHolder : TSingleton<ResHolder>
	{
		private ResLoader m_Loader = ResLoader.Allocate("ResHolder");

		public ResLoader loader { get { return m_Loader; } }
	}

	public class SpritesHandler
	{
	}

	public class UIPoolStrategy : TSingleton<UIPoolStrategy>
	{
	}

	public class GameObjectPool
	{
		private readonly GameObject m_Prefab;
		private readonly int m_MaxCount;
		private readonly Stack<GameObject> m_Cache = new Stack<GameObject>();
		internal readonly HashSet<GameObject> instances = new HashSet<GameObject>();

		internal GameObjectPool(GameObject prefab, int maxCount)
		{
			m_Prefab = prefab;
			m_MaxCount = maxCount;
		}

		public GameObject Allocate()
		{
			if (m_Prefab == null)
				return null;
			GameObject go = null;
			while (m_Cache.Count > 0 && go == null)
				go = m_Cache.Pop();
			if (go == null)
			{
				go = Object.Instantiate(m_Prefab);
				instances.Add(go);
			}
			go.SetActive(true);
			return go;
		}

		public void Recycle(GameObject go)
		{
			if (m_Cache.Count >= m_MaxCount)
			{
				instances.Remove(go);
				Object.Destroy(go);
				return;
			}
			go.SetActive(false);
			if (!m_Cache.Contains(go))
				m_Cache.Push(go);
		}
	}

	public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
	{
		private Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();

		public void AddPool(string poolName, GameObject prefab, int maxCount, int initCount)
		{
			if (!m_Pools.ContainsKey(poolName))
				m_Pools[poolName] = new GameObjectPool(prefab, maxCount);
		}

		public GameObjectPool CreatePool(string poolName, GameObject prefab, int maxCount, int initCount, UIPoolStrategy strategy)
		{
			var pool = new GameObjectPool(prefab, maxCount);
			m_Pools[poolName] = pool;
			return pool;
		}

		public GameObject Allocate(string poolName)
		{
			GameObjectPool pool;
			return m_Pools.TryGetValue(poolName, out pool) ? pool.Allocate() : null;
		}

		public void Recycle(GameObject go)
		{
			if (go == null)
				return;
			foreach (var pool in m_Pools.Values)
			{
				if (pool.instances.Contains(go))
				{
					pool.Recycle(go);
					return;
				}
			}
			Object.Destroy(go);
		}
	}

	public class AudioMgr : TMonoSingleton<AudioMgr>
	{
		private string m_BgName;

		public bool isMusicEnable
		{
			get { return PlayerPrefs.GetInt("Qarth_MusicEnable", 1) == 1; }
			set
			{
				bool was = isMusicEnable;
				PlayerPrefs.SetInt("Qarth_MusicEnable", value ? 1 : 0);
				if (value && !was && m_BgName != null)
					Log.i("[Audio] music " + m_BgName);
				else if (!value && was)
					Log.i("[Audio] music off");
			}
		}

		public bool isSoundEnable
		{
			get { return PlayerPrefs.GetInt("Qarth_SoundEnable", 1) == 1; }
			set { PlayerPrefs.SetInt("Qarth_SoundEnable", value ? 1 : 0); }
		}

		public void PlaySound(string name, bool loop = false)
		{
			if (isSoundEnable)
				Log.i("[Audio] sound " + name);
		}

		public void PlayBg(string name)
		{
			m_BgName = name;
			if (isMusicEnable)
				Log.i("[Audio] music " + name);
		}
	}

	public class SoundButton : MonoBehaviour
	{
		public static string defaultClickSound { get; set; }
	}

	public class PopButton : MonoBehaviour
	{
	}
}
