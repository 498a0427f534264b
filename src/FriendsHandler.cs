/*
 * Marks the object freed and sets the Animator's "isfree" flag; SetFree needs Start to have run
 * first.
 */
using UnityEngine;
public class FriendsHandler : MonoBehaviour
{
    public bool isfree;
    Animator anim;

    public int value=10;

    void Start()
    {
        anim = GetComponent<Animator>();
    }
    public void SetFree()
    {
        isfree = true;
        anim.SetBool("isfree", true);
    }
}
