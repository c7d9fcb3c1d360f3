/*
 * Slides the object left one unit per frame, so its pace depends on frame rate. It stops once its
 * width plus world x is no more than Screen.width. From 60 units before that point it sets the
 * Animator's Helmet bool on every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MovementShipInside : MonoBehaviour {

    private bool isMoving;
    private float speed;
    private float width;
    private int ScreenW;
    private Vector2 min, max;

	void Start () {
        speed = -1f;
        isMoving = true;
        min = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
        max = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));

        ScreenW = Screen.width;
        width = GetComponent<RectTransform>().rect.width;

    }

    // Update is called once per frame
    void Update () {

        if (!isMoving) {
            return;
        }
        transform.position += new Vector3(speed, 0, 0);
        float leftPos = width + transform.position.x;
        if (width + transform.position.x <= ScreenW) {
            isMoving = false;
        }
        if (width + transform.position.x - 60 <= ScreenW) {
            transform.GetComponent<Animator>().SetBool("Helmet", true);
        }
    }
}
