/*
 * The family apps panel's script, the type of _IntroGM's famillyAppManager field. Nothing calls a
 * member of it: the family apps themselves are shown on the Android side (FamillyAppShow).
 */
using UnityEngine;

public class FamillyAppManager : MonoBehaviour {
}
