// Stand-in for UnityEngine (the Unity engine): Transform and RectTransform (hierarchy, local/world placement).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			return Vector3.Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int i) { return m_Children[i]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent || (object)p == this) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			var go = m_GameObject;
			bool was = go.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this); else Engine.s_Roots.Remove(go);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			bool inScene = p == null ? go.m_InScene : p.m_GameObject.m_InScene;
			if (p == null && inScene) Engine.s_Roots.Add(go);
			if (inScene != go.m_InScene) Engine.SetInScene(go, inScene);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				m_LocalScale = p == null ? ws : Vector3.Div(ws, p.lossyScale);
			}
			bool now = go.activeInHierarchy;
			if (was != now) { if (now) Engine.Activate(go); else Engine.Deactivate(go); }
		}

		internal List<Transform> Siblings { get { return m_Parent != null ? m_Parent.m_Children : Engine.RootTransforms(); } }
		public int GetSiblingIndex() { return Siblings.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) { var l = Engine.s_Roots; l.Remove(m_GameObject); l.Insert(System.Math.Max(0, System.Math.Min(index, l.Count)), m_GameObject); return; }
			var c = m_Parent.m_Children;
			c.Remove(this);
			c.Insert(System.Math.Max(0, System.Math.Min(index, c.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		internal virtual void CopyFrom(Transform o) { m_LocalPosition = o.m_LocalPosition; m_LocalRotation = o.m_LocalRotation; m_LocalScale = o.m_LocalScale; }
	}

	public class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100, 100);
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		// Anchors and pivot are taken as the parent's centre and the own centre: anchoredPosition is the local x/y.
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		internal override void CopyFrom(Transform o) { base.CopyFrom(o); var r = o as RectTransform; if (r != null) m_SizeDelta = r.m_SizeDelta; }
	}
}
