/*
 * Starts the Animator's first clip at a random point and freezes it through StopAnimation if any
 * object tagged Monster exists when this wakes. Objects with a Rigidbody2D or tagged ObjectRobot
 * freeze in their current pose and get a BreakingObject prefab parented at their local origin. All
 * other objects snap back to the clip's first frame. RestartAnimation resumes playback at normal
 * speed and destroys the held prefab instance.
 */
using System;
using UnityEngine;

public class AnimationObjectManager : MonoBehaviour {

    Animator anim;

    GameObject breakingObject;

    GameObject breakObj;

    private void Awake()
    {
        anim = GetComponent<Animator>();

        anim.Play(anim.runtimeAnimatorController.animationClips[0].name, -1, UnityEngine.Random.Range(0.00f, 1.00f));

        breakingObject = (GameObject)Resources.Load("Objects/BreakingObject");

        if (GameObject.FindGameObjectWithTag("Monster"))
        {
            StopAnimation();
        }
    }

    public void StopAnimation()
    {
        if (GetComponent<Rigidbody2D>() != null || gameObject.tag == "ObjectRobot")
        {
            anim.speed = 0;
            // breakObj keeps the latest instance so RestartAnimation can destroy it.
            breakObj = Instantiate(breakingObject);
            breakObj.transform.SetParent(transform);
            breakObj.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            anim.speed = 0;
            anim.Play(anim.runtimeAnimatorController.animationClips[0].name, -1, 0.00f);
        }
    }

    public void RestartAnimation()
    {
        anim.speed = 1;

        if (GetComponent<Rigidbody2D>() != null || gameObject.tag == "ObjectRobot")
        {
            if (breakObj != null)
                Destroy(breakObj);
        }
    }

    // Use this for initialization
    void Start () {
	}

	// Update is called once per frame
	void Update () {
    }
}
