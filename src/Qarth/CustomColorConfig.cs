/*
 * Editor asset holding three color arrays, for archive, effect and UI colors.
 */
using UnityEngine;

namespace Qarth
{
    [System.Serializable]
    public class CustomColorConfig : ScriptableObject
    {
        [SerializeField]
        public Color[] ArchiveColor;
        [SerializeField]
        public Color[] EffectColor;
        [SerializeField]
        public Color[] UIColor;
    }
}
