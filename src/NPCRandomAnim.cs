/*
 * Picks a random animation whenever the object is enabled, including each reuse from a pool.
 */
using UnityEngine;

/// <summary>
/// random anim script, picks a random animation to play
/// only really works with box person but works
/// </summary>

[RequireComponent(typeof(Animator))]
public class NPCRandomAnim : MonoBehaviour
{
    //Animator
    private Animator animator;
    //animation trigger name in animator
    [SerializeField]
    private string animTriggerName;
    //animation selection name in animator
    [SerializeField]
    private string animSelectionName;
    //Amount of anims to play
    [SerializeField]
    private int animAmount;


    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so animAmount 3 yields 0, 1 or 2; the trigger
    /// and the integer are set in the same frame, so the animator reads both together.
    /// </summary>
    private void OnEnable()
    {
        //set the trigger
        animator.SetTrigger(animTriggerName);
        //set what animation to play
        animator.SetInteger(animSelectionName, Random.Range(0, animAmount));
        
    }
}
