/*
 * Inspector attribute holding an optional label and tooltip; DMTCamera marks its trackable-tag
 * field with it.
 */
using UnityEngine;

namespace DMTCProperties
{
    public class TagAttribute : PropertyAttribute
    {
        public readonly string m_labelName, m_toolTip;

        public TagAttribute(string labelName = null, string tooltip = null)
        {
            m_labelName = labelName;
            m_toolTip = tooltip;
        }
    }
}
