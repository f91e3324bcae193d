/*
 * A bird entity that loads its model through BirdModel, flies from its spawn point to the first
 * waypoint of BirdMgr's shared path, then ping-pongs along that path. Rotation tweens tilt it when
 * it reaches the first point and level it when it reaches the last. On its third arrival at the
 * last point it tweens to the hide position and destroys itself. Self-destruction destroys the
 * model GameObject, and DisposeGC drops the loader, mover and model references.
 */
using DG.Tweening;
using Assets.Plugins.Smart2DWaypoints.Scripts;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class Bird : EntityBase
	{
        private int m_EndPointCount = 0;
        private WaypointsMover m_Mover;

        protected ResLoader m_Loader = null;
        protected EntityModel m_Model = null;

        private int m_Timer = -1;
        private Vector3 m_HidePos;

        public Bird (ResLoader loader, string prefeb, Vector3 pos,Vector3 endpos)
        {
            m_Loader = loader;
	        // LoadModelObject leaves ObjModel null when the loader is null, and Start checks for
	        // that before starting any movement.
	        m_Model = this.AddComponent<BirdModel>(new BirdModel(loader));
	        (m_Model as BirdModel).LoadModelObject(prefeb, pos);
            m_HidePos = endpos;
        }

        public EntityModel modelCtrl
        {
            get
            {
                return m_Model;
            }
        }



		protected override void  Start()
		{
            base.Start();

            if (m_Model.ObjModel != null)
            {
                LoopMove();
            }

            AudioMgr.S.PlaySound(Define.AUDIO_EFFECT_BIRD);
        }

        protected override void OnDesotrySelf()
        {
            base.OnDesotrySelf();

            if (m_Timer > 0)
            {
                Timer.S.Cancel(m_Timer);
                m_Timer = -1;
            }
            GameObject.Destroy(m_Model.ObjModel);
        }

        protected override void DisposeGC()
        {
            base.DisposeGC();
            m_Loader = null;
            m_Mover = null;
            m_Model = null;

        }

        public void LoopMove()
        {
            m_Mover = m_Model.ObjModel.GetComponent<WaypointsMover>();
            m_Mover.Pause();
            m_EndPointCount = 0;
            // The mover stays paused while DOTween carries the model to waypoint 0 over one
            // second; only then is the path started in PingPong mode and OnPointReached
            // subscribed.
            m_Model.TrsModel.DOMove(BirdMgr.S.birdPath.Waypoints[0].position, 1f).OnComplete(() =>
            {
                m_Mover.Resume();
                m_Mover.Go(BirdMgr.S.birdPath, 0);
                m_Mover.LoopType = Assets.Plugins.Smart2DWaypoints.Scripts.LoopType.PingPong;
                m_Mover.OnPointReached += OnPointReached;
            });
        }

        private void OnPointReached(int index)
        {
            if (index == 0)
            {
                m_Mover.Pause();
                m_Mover.transform.DOLocalRotate(new Vector3(0, 0, 30f), 0.5f).OnComplete(() =>
                {
                    m_Mover.Resume();
                });
            }
            else if (index == BirdMgr.S.birdPath.WaypointsCount - 1)
            {
                m_EndPointCount += 1;
                m_Mover.Pause();

                // Arrivals at the last point are counted: the first two level the bird and resume,
                // and the third sends it to m_HidePos and destroys it, provided the model still
                // exists.
                if (m_EndPointCount < 3)
                {
                    m_Mover.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
                    {
                        m_Mover.Resume();
                    });
                }
                else if(m_Model != null && m_Model.ObjModel != null)
                {
                    m_Model.TrsModel.DOMove(m_HidePos, 1f).OnComplete(() =>
                    {
                        DestorySelf(this);
                    });
                }
            }
        }
    }
}
