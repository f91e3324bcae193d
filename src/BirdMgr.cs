/*
 * Singleton that owns the bonus bird. Init stores the loader, creates a BirdCreater and subscribes
 * to EasyTouch touch starts, and Destroy removes that subscription. Each touch that is not over
 * the GUI casts a ray from the gameplay camera. Hitting a collider whose name contains GemBird
 * sends an analytics event, opens the bonus panel and destroys the bird.
 */
using System;
using Assets.Plugins.Smart2DWaypoints.Scripts;
using HedgehogTeam.EasyTouch;
using Qarth;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class BirdMgr : TMonoSingleton<BirdMgr>
    {
        [SerializeField]
        private Path m_PathBird;

        private ResLoader m_ResLoader;

        private BirdCreater m_Creater;

        private Bird m_Bird;

        public Path birdPath
        {
            get
            {
                return m_PathBird;
            }
        }

        public void Init(ResLoader loader)
        {
            m_ResLoader = loader;

            // The creater is advanced only through this manager's Tick.
            m_Creater = new BirdCreater(20);

            EasyTouch.On_TouchStart += OnTouchStart;
        }
		
        public void CreateBird()
        {
            // Start is 5 units past screenEdge.x, and the exit mirrors it at the same y. A
            // screenEdge.x of 8 gives a start x of 13 and an exit x of -13.
            Vector3 screenEdge = GameExtensions.GetScreenEdge();
            Vector3 startPos = screenEdge + new Vector3(5,0,0);
            Vector3 exitPos = new Vector3(-screenEdge.x - 5, screenEdge.y, 0f);
            m_Bird = new Bird(m_ResLoader,"GemBird", startPos, exitPos);
        }

        public void Destroy()
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
        }

        public void Tick(float dt)
        {
            m_Creater.Tick(dt);
        }

        public void OnTouchStart(Gesture ges)
        {
            if (ges.isOverGui || m_Bird == null)
                return;

            Ray ray = GameCamMgr.S.gameplayCamera.ScreenPointToRay(ges.position);

            CheckHit(ray);
        }

        private void CheckHit(Ray ray)
        {
            RaycastHit hit;

            // The ray reaches 1000 units; ObjModel is checked because a bird whose model failed to
            // load can still be held here.
            if (m_Bird.modelCtrl.ObjModel != null && Physics.Raycast(ray, out hit, 1000f))
            {
                if (hit.collider.name.Contains("GemBird"))
                {
                    DataAnalysisMgr.S.CustomEvent(Define.BONUS_CLICKED, "HitBird");
                    Debug.Log("hit!!!!");
                    UIMgr.S.OpenPanel(UIID.BounsPanel);

                    EntityBase.DestorySelf(m_Bird);
                    // Clearing m_Bird makes later touches return early until CreateBird runs
                    // again.
                    m_Bird = null;
                }
            }
        }
    }
}
