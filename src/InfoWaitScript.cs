using UnityEngine;

public class InfoWaitScript : MonoBehaviour
{
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();

        // The object removes itself about four seconds after Start: two seconds here plus two in
        // ScrollBack.
        Invoke("ScrollBack", 2f);
    }

    private void ScrollBack()
    {
        Invoke("ScrollBackAnim", 2f);
    }

    private void ScrollBackAnim()
    {

        Destroy(gameObject);
    }
}
