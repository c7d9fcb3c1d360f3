/*
 * Declares a MonoBehaviour with no fields or methods, so attaching it adds nothing.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
}
