/*
 * Base model component holding a ResLoader and the instantiated GameObject. Subclasses assign
 * m_ObjModel, and TrsModel returns null until they do. OnDestory drops both references without
 * destroying the GameObject.
 */
using UnityEngine;
using Qarth;


namespace SydaTia.Game
{
    /// <summary>
	/// 负责加载资源以及显示角色
	/// </summary>
    public class EntityModel : BaseComponent
    {
        protected ResLoader m_Loader = null;
        protected GameObject m_ObjModel = null;

        public EntityModel(ResLoader loader) : base()
        {
            m_Loader = loader;
        }

        public Transform TrsModel
        {
            get { return m_ObjModel == null ? null : m_ObjModel.transform; }
        }

        public GameObject ObjModel
        {
            get
            {
                return m_ObjModel;
            }
        }

        public override void OnDestory()
        {
            m_Loader = null;
            m_ObjModel = null;
        }
    }

}
