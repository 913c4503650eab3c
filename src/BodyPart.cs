/*
 * Links a body part object to its StickManController and its body part type.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour
{
	public StickManController stickMan;
	public TypeBodyPart typeBodyPart;
}
