/*
 * Singleton registry of entities. Registration assigns ascending ids from a counter, and Tick
 * forwards the frame delta to each registered entity in registration order. Unregistering removes
 * the entity and then disposes it.
 */
using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class EntityMgr : TSingleton<EntityMgr>
	{
        private int _nCounter = 0;

        private List<EntityBase> _entities = new List<EntityBase>();
        public EntityMgr ()
        {
        }

		public void RegisterEntity(EntityBase entity)
		{
			// Ids are never reused, because the counter only increases.
			entity.EntityID = _nCounter ++;
			_entities.Add (entity);
		}

		public void UnRegisterEntity(EntityBase entity)
		{
			_entities.Remove (entity);
			entity.Dispose ();
		}

		public void  Tick( float fDeltaTime)
		{
            for (int i = 0; i < _entities.Count; i++) {
                EntityBase e = _entities[i];
		        e.Tick(fDeltaTime);
			}
		}
	}
}
