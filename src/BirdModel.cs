/*
 * Bird model component that synchronously loads a prefab by name and instantiates it under the
 * gameplay entity root. It names the instance after the prefab and places it at the start
 * position, tilted 30 degrees.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class BirdModel : EntityModel
	{
        public BirdModel(ResLoader loader) : base(loader)
        {
        }

        public void LoadModelObject(string prefab,Vector3 startPos)
        {
            if (m_Loader == null)
            {
                // Without a loader the method logs and returns, leaving ObjModel null.
                Log.e("Loader should not be null, check init logic.");
                return ;
            }
            var obj = m_Loader.LoadSync(prefab);
            m_ObjModel = GameObject.Instantiate(obj) as GameObject;

            m_ObjModel.transform.SetParent(GameplayMgr.S.trsRootEntity);
            m_ObjModel.name = prefab;
            m_ObjModel.transform.localEulerAngles = new Vector3(0, 0, 30f);
            m_ObjModel.transform.localPosition = startPos;
            m_ObjModel.transform.localScale = Vector3.one;
        }

        


    }
}
