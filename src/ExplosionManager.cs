using UnityEngine;

public class ExplosionManager : MonoBehaviour
{

    void Start()
    {

        //Destroyed after the animation
        Destroy(gameObject, this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);//after the length of the animation
        transform.localPosition = new Vector3(11, 11, 0);

        //Destroy monsterBattle
        GameObject monster = GameObject.Find("MonsterBattle").transform.GetChild(0).gameObject;
        Destroy(monster, 1);
    }

    void Update()
    {

    }
}
