/*
 * Puts fish on a waypoint path, one per merge button, and removes them again. m_FishMap maps each
 * button to its RunFish, while m_Fishs holds the same fish for counting and speed updates.
 * AddFishToStage adds to both collections and BackToMenu removes from both. Init stores the loader
 * for fish models and subscribes to speed changes, which OnDestroy undoes.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;
using DG.Tweening;
using Assets.Plugins.Smart2DWaypoints.Scripts;

namespace SydaTia.Game
{
	public class FishMgr : TMonoSingleton<FishMgr>
	{
		public Transform trsFishRoot;
		[SerializeField]
		private Path m_Path;

		private ResLoader m_ResLoader = null;
		private Dictionary<GamingMergeBtn, RunFish> m_FishMap = new Dictionary<GamingMergeBtn, RunFish>();
		private List<RunFish> m_Fishs = new List<RunFish>();
		
		public void Init(ResLoader loader)
		{
			m_ResLoader = loader;

			TSingleton<EventSystem>.S.Register((int)EventID.OnSpeedChange, OnSpeedChange);
		}
		void OnDestroy() {
			TSingleton<EventSystem>.S.UnRegister((int)EventID.OnSpeedChange, OnSpeedChange);
		}
		// Update is called once per frame
		public void Tick(float dt)
		{
		}

		public void AddFishToStage(GamingMergeBtn mergeBtn, int index = 0)
		{
			// Buttons whose ShowID has no table row are ignored.
			TDFish tFish = TDFishTable.GetData(mergeBtn.Info.ShowID);
			if (tFish != null)
			{
				GameObject fishPrefab = m_ResLoader.LoadSync(tFish.model) as GameObject;
				GameObject fishGo = GameObject.Instantiate(fishPrefab);
				// The fish starts at the path's first waypoint, and index is passed on to the
				// mover.
				fishGo.transform.position = m_Path.Waypoints[0].position;
				fishGo.transform.SetParent(trsFishRoot);
				fishGo.GetComponent<WaypointsMover>().GoDealwith(m_Path, index);

				RunFish rFish = fishGo.GetComponent<RunFish>();
				rFish.Init(mergeBtn.Info.ShowID);
				m_Fishs.Add(rFish);
				// Dictionary.Add throws for a key already present, so a button must not be put on
				// stage twice.
				m_FishMap.Add(mergeBtn, rFish);
			}
		}
		public bool IsOnStage(GamingMergeBtn mergeBtn)
		{
			RunFish fish;
			m_FishMap.TryGetValue(mergeBtn, out fish);
			// Unity's object truth test: false when the button is absent or its fish has been
			// destroyed.
			return fish ? true : false;
		}
		public bool CanOnStage()
		{
			// For example, with a maximum of 5 and 5 fish running, no more can go on.
			if (m_Fishs.Count < DataClassHandler<GameData>.data.MaxRunwayCount)
			{
				return true;
			}
			return false;
		}
		public Vector3 BackToMenu(GamingMergeBtn mergeBtn)
		{
			Vector3 fishPos = Vector3.zero;
			RunFish fish;
			m_FishMap.TryGetValue(mergeBtn, out fish);
			m_Fishs.Remove(fish);
			// The position is read before Destroy so the caller can animate from where the fish
			// was.
			fishPos = fish.transform.position;
			GameObject.Destroy(fish.gameObject);
			m_FishMap.Remove(mergeBtn);
			return fishPos;
		}

		public int GetRuningCount()
		{
			return m_Fishs.Count;
		}

		private void OnSpeedChange(int key, params System.Object[] args)
		{
			if (args == null || args.Length <= 0)
			{
				return;
			}
			// The first argument is the new speed value, which is applied to every running fish.
			int speed = (int)args[0];
			for (int i = 0; i < m_Fishs.Count; i++)
			{
				m_Fishs[i].SetSpeedRate(speed);
			}
		}
	}
}
