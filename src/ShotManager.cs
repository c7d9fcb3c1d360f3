using UnityEngine;

public class ShotManager : MonoBehaviour
{

    void Start()
    {
        //Destroyed after the animation
        Destroy(this.gameObject, this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);//after the length of the animation
        transform.localScale = new Vector3(2, 2, 2);
    }
}
