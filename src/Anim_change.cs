/*
 * Once layer 0 of the first Animator found on this object or its children passes 97% of its
 * normalized time, sets the bool named pre_anim_name to false, only once.
 */
using UnityEngine;

public class Anim_change : MonoBehaviour
{
    public string pre_anim_name = null;
    private bool is_end = false;

	void Start () {
	
	}
	
	void Update () {

        Animator animator = GetComponentInChildren<Animator>();
        if (animator == null) { return; }
        AnimatorStateInfo current = animator.GetCurrentAnimatorStateInfo(0);
        if (current.normalizedTime > 0.97f && is_end == false)
        {
            animator.SetBool(pre_anim_name, false);
            is_end = true;
        }
	}
}
