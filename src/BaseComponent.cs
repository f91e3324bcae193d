/*
 * Base for components attached to an EntityBase: InitComponent stores the owner, and the virtual
 * Start, Tick, OnDestory and OnDrawGizmos hooks do nothing by default.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class BaseComponent
	{
		protected EntityBase m_Owner = null;

		public BaseComponent()
		{

		}

		public virtual void InitComponent( EntityBase owner )
		{
			m_Owner = owner;
		}

        public virtual void Start()
        {
            //do nothing
        }

		public virtual void Tick( float deltaTime)
		{
			//do nothing
		}

		public virtual void OnDestory()
		{
			//do nothing
		}

		public virtual void OnDrawGizmos()
		{

		}
	}
}
