/*
 * Drives a touch trail. A touch that starts off the GUI turns drawing on, and while it is held the
 * KnifeNood follows the touch's world position at z -20. Releasing the touch turns drawing off.
 * Every frame, Update passes the drawing state to the nood, which shows or hides its trail.
 * Multi-touch is disabled in Awake, so a single finger drives it.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace SydaTia.Game
{
    public class KnifeLine : MonoBehaviour
    {
        [SerializeField]
        private KnifeNood m_Nood;

        private bool m_isDrawing;

        public KnifeNood Nood
        {
            get
            { 
                return m_Nood;
            }
        }

        public bool IsDraw
        {
            get
            {
                return m_isDrawing;
            }
        }

        private void Awake()
        {
            Input.multiTouchEnabled = false;
        }

        private void Start ()
        {
            // Handlers are added in Start and removed in OnDestroy, so the static EasyTouch events
            // stop calling this object once it is destroyed.
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        private void OnDestroy()
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
        }

        private void OnTouchStart(Gesture gesture)
        {
            if (gesture.isOverGui || gesture.IsOverUIElement())
                return;
            m_isDrawing = true;
        }

        private void OnTouchDown(Gesture gesture)
        {
            if (m_isDrawing)
            {
                Vector3 vec3 = Camera.main.ScreenToWorldPoint(gesture.position);
                vec3 = new Vector3(vec3.x, vec3.y, -20);
                m_Nood.transform.position = vec3;
            }
        }

        private void OnTouchUp(Gesture gesture)
        {
            m_isDrawing = false;
        }


        void Update ()
        {
            m_Nood.SetDraw(m_isDrawing);
        }
    }
}
