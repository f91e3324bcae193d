/*
 * Switches a particle object and a trail renderer on or off together; when switched off it also
 * moves itself far away, to -100000 on x and y.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class KnifeNood : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Particle;

        [SerializeField]
        private TrailRenderer m_Renderer;
        public void SetDraw(bool isActive)
        {
            m_Particle.gameObject.SetActive(isActive);
            m_Renderer.enabled = isActive;

            if (!isActive)
            {
                transform.position = new Vector3(-100000f, -100000f, 0f);
            }
        }
    }
}
