// Stand-in for Unity's UnityEngine.EventSystems.EventSystem.
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get
            {
                if (s_Current == null || !s_Current.isActiveAndEnabled)
                    s_Current = Object.FindObjectOfType<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        /// <summary>
        /// Always null here, because nothing assigns it; Unity sets it through
        /// SetSelectedGameObject.
        /// </summary>
        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        protected virtual void OnEnable()
        {
            s_Current = this;
        }

        protected virtual void OnDisable()
        {
            if (s_Current == this) s_Current = null;
        }
    }
}
