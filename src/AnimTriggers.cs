/*
 * Sets the Animator's JumpDown flag while this object overlaps a collider on an object named
 * JumpTrigger, and clears it when they separate.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour 
{
    private Animator animator;

    public AnimTriggers()
    {
    }
    
    void Start() 
    {
        animator = GetComponent<Animator>();
    }
    
    void OnTriggerEnter(Collider col) 
    {
        if (col.gameObject.name == "JumpTrigger")
        {
	        animator.SetBool("JumpDown", true);
        }
    }
    
    void OnTriggerExit(Collider col) 
    {
        if (col.gameObject.name == "JumpTrigger")
        {
	        animator.SetBool("JumpDown", false);
        }
    }
}
