// Stand-in for Smart2DWaypoints (Assets.Plugins.Smart2DWaypoints.Scripts): a path of waypoint transforms and a mover that walks it.
using System;
using UnityEngine;

namespace Assets.Plugins.Smart2DWaypoints.Scripts
{
	public enum LoopType { Loop, PingPong }

	public class Path : MonoBehaviour
	{
		public Transform[] Waypoints;

		public int WaypointsCount { get { return Waypoints == null ? 0 : Waypoints.Length; } }
	}

	// Moves its transform's world position from waypoint to waypoint at Speed world units per second.
	public class WaypointsMover : MonoBehaviour
	{
		public float Speed = 3f;
		public LoopType LoopType = LoopType.Loop;
		// A plain delegate field (the game assigns it with = and with +=): called with the index of each waypoint reached.
		public Action<int> OnPointReached;

		Path m_Path;
		int m_Target, m_Dir = 1;
		bool m_Paused;

		public void Pause() { m_Paused = true; }
		public void Resume() { m_Paused = false; }

		// Heads from where the transform is to waypoint startIndex (reaching it is reported), then on along the path.
		public void Go(Path path, int startIndex)
		{
			m_Path = path;
			m_Dir = 1;
			int n = path == null ? 0 : path.WaypointsCount;
			m_Target = n == 0 ? 0 : Math.Max(0, Math.Min(startIndex, n - 1));
		}

		// The game's variant (FishMgr passes the fish's order among the stage fish): the int is a starting waypoint offset, so
		// the fish is put on waypoint (offset mod count) without reporting it and heads for the next one; fish restored
		// together start spread over the path instead of stacked on waypoint 0.
		public void GoDealwith(Path path, int offset)
		{
			m_Path = path;
			m_Dir = 1;
			int n = path == null ? 0 : path.WaypointsCount;
			if (n == 0) return;
			m_Target = ((offset % n) + n) % n;
			transform.position = path.Waypoints[m_Target].position;
			Next(n);
		}

		void Update()
		{
			if (m_Path == null || m_Paused) return;
			int n = m_Path.WaypointsCount;
			if (n == 0) return;
			float step = Speed * Time.deltaTime;
			for (int i = 0; i <= n; i++)
			{
				Vector3 pos = transform.position, to = m_Path.Waypoints[m_Target].position;
				float d = Vector3.Distance(pos, to);
				if (d > step)
				{
					transform.position = pos + (to - pos) * (step / d);
					return;
				}
				transform.position = to;
				step -= d;
				int reached = m_Target;
				Next(n);
				if (OnPointReached != null) OnPointReached(reached);
				if (m_Path == null || m_Paused) return;
				n = m_Path.WaypointsCount;
				if (n == 0) return;
			}
		}

		void Next(int n)
		{
			if (LoopType == LoopType.Loop) { m_Target = (m_Target + 1) % n; return; }
			if (n < 2) return;
			if (m_Target + m_Dir < 0 || m_Target + m_Dir >= n) m_Dir = -m_Dir;
			m_Target += m_Dir;
		}
	}
}
