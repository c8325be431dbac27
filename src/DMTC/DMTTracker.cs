/*
 * Adds its GameObject to DMTCamera's shared static target list while enabled and removes it when
 * disabled.
 */
using UnityEngine;

namespace DMTC
{
    [DisallowMultipleComponent, ExecuteInEditMode]
    public class DMTTracker : MonoBehaviour
    {
        private void OnEnable()
        {
            DMTCamera.m_scriptTrackedTargets.Add(gameObject);
        }

        private void OnDisable()
        {
            DMTCamera.m_scriptTrackedTargets.Remove(gameObject);
        }
    }
}
