using UnityEngine;

/// <summary>
/// Opens its panel through the Animator's "isOpen" parameter.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    private Animator myAnimator;

    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }

    public void OpenPanel()
    {
        myAnimator.SetBool("isOpen", true);
    }
}
