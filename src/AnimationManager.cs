/*
 * Starts the Animator's first clip at a random point, then once a second freezes it on its first
 * frame while the saved CurrentMonsterID is above zero, and lets it play otherwise.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {
    Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        // A normalized start time between 0 and 1 puts each copy at a different point in the clip.
        anim.Play(anim.runtimeAnimatorController.animationClips[0].name, -1, Random.Range(0.00f, 1.00f));
        InvokeRepeating("CheckMonster", 0.0f, 1.0f);
    }

	private void CheckMonster()
	{
        if (PlayerPrefs.GetInt("CurrentMonsterID") > 0)
        {
            anim.Play(anim.runtimeAnimatorController.animationClips[0].name, -1, 0.00f);
            anim.speed = 0;
        }
        else
        {
            anim.speed = 1;
        }
	}

	// Update is called once per frame
	void Update () {
 
	}
}
