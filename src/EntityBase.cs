using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// A game entity ticked by EntityMgr: registered when made, started on its first tick, ticking its
	/// components until DestorySelf unregisters it.
	/// </summary>
	public class EntityBase
	{
		private int m_EntityID = -1;
		private bool m_IsStarted = false;
		private bool m_IsDestoryed = false;
		private List<BaseComponent> m_Components = new List<BaseComponent>();

		public EntityBase()
		{
			EntityMgr.S.RegisterEntity(this);
		}

		~EntityBase()
		{
			DisposeGC();
		}

		public int EntityID
		{
			get { return m_EntityID; }
			set { m_EntityID = value; }
		}

		public T AddComponent<T>(T component) where T : BaseComponent
		{
			component.InitComponent(this);
			m_Components.Add(component);
			return component;
		}

		public void Tick(float deltaTime)
		{
			if (m_IsDestoryed)
				return;

			if (!m_IsStarted)
			{
				m_IsStarted = true;
				Start();
			}

			for (int i = 0; i < m_Components.Count; i++)
			{
				m_Components[i].Tick(deltaTime);
			}
		}

		public static void DestorySelf(EntityBase entity)
		{
			// A second call (tap and flight end on the same bird) does nothing.
			if (entity == null || entity.m_IsDestoryed)
				return;

			entity.m_IsDestoryed = true;
			entity.OnDesotrySelf();
			for (int i = 0; i < entity.m_Components.Count; i++)
			{
				entity.m_Components[i].OnDestory();
			}
			EntityMgr.S.UnRegisterEntity(entity);
		}

		/// <summary>
		/// Called by EntityMgr on unregister: drops the components. The entity's own references are
		/// released by DisposeGC once nothing holds the entity any more (BirdMgr keeps its last bird).
		/// </summary>
		public void Dispose()
		{
			m_Components.Clear();
		}

		protected virtual void Start()
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				m_Components[i].Start();
			}
		}

		protected virtual void OnDesotrySelf()
		{
		}

		protected virtual void DisposeGC()
		{
		}
	}
}
