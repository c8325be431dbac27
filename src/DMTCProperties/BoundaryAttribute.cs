/*
 * Inspector attribute holding a min–max range and an optional label and tooltip; DMTCamera puts it
 * on its Vector2 pitch and distance limits.
 */
using UnityEngine;

namespace DMTCProperties
{
    public class BoundaryAttribute : PropertyAttribute
    {
        public readonly float m_max;
        public readonly float m_min;
        public readonly string m_labelName, m_toolTip;

        public BoundaryAttribute(float min, float max, string labelName = null, string tooltip = null)
        {
            m_min = min;
            m_max = max;

            m_labelName = labelName;
            m_toolTip = tooltip;
        }
    }
}
