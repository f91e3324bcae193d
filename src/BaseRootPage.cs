/*
 * Base type for tab pages; subclasses override OnOpen to refresh themselves.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class BaseRootPage : MonoBehaviour
    {
        public virtual void OnOpen()
        {
        }
    }
}
