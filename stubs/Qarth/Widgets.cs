// Stand-in for the Qarth framework: list views and world-to-UI binders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
	public class IUListItemView : MonoBehaviour
	{
	}

	public class UListItemView : MonoBehaviour
	{
	}

	// Cells are clones of the template (the view's first child, kept hidden), named "<template>_<index>", siblings of the template.
	public class UGridListView : MonoBehaviour
	{
		private Action<Transform, int> m_Renderer;
		private Transform m_Template;
		private List<Transform> m_Cells = new List<Transform>();

		public void SetCellRenderer(Action<Transform, int> renderer)
		{
			m_Renderer = renderer;
		}

		public void SetDataCount(int count)
		{
			if (m_Template == null)
				m_Template = transform.GetChild(0);
			m_Template.gameObject.SetActive(false);
			m_Cells.RemoveAll(c => c == null);
			while (m_Cells.Count < count)
			{
				var go = UnityEngine.Object.Instantiate(m_Template.gameObject, m_Template.parent) as GameObject;
				go.name = m_Template.name + "_" + m_Cells.Count;
				m_Cells.Add(go.transform);
			}
			for (int i = 0; i < m_Cells.Count; ++i)
			{
				m_Cells[i].gameObject.SetActive(i < count);
				if (i < count)
					m_Renderer(m_Cells[i], i);
			}
		}
	}

	// Keeps a UI object on the screen point of a world position seen by the gameplay camera (Camera.main); moves made
	// by others (tweens) are kept, only the change of the followed point is applied each LateUpdate.
	public class WorldUIBindPos : MonoBehaviour
	{
		private Vector3 m_FollowPosition;
		private bool m_HasTarget;
		private Vector3 m_LastPoint;

		public Vector3 followPosition
		{
			set
			{
				m_FollowPosition = value;
				m_HasTarget = true;
				m_LastPoint = UIPoint(value);
				transform.position = m_LastPoint;
			}
		}

		internal virtual bool GetTarget(out Vector3 world)
		{
			world = m_FollowPosition;
			return m_HasTarget;
		}

		private Vector3 UIPoint(Vector3 world)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			return new Vector3(screen.x, screen.y, transform.position.z);
		}

		private void LateUpdate()
		{
			Vector3 world;
			if (!GetTarget(out world))
				return;
			Vector3 point = UIPoint(world);
			transform.position += point - m_LastPoint;
			m_LastPoint = point;
		}
	}

	public class WorldUIBindTransform : WorldUIBindPos
	{
		private Transform m_Follow;

		public Transform followTransform
		{
			set
			{
				m_Follow = value;
				if (value != null)
					followPosition = value.position;
			}
		}

		internal override bool GetTarget(out Vector3 world)
		{
			world = m_Follow != null ? m_Follow.position : Vector3.zero;
			return m_Follow != null;
		}
	}
}
