/*
 * Moves an object along an arc in local space to a destination over a given time, using a
 * coroutine that can be restarted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinJump: MonoBehaviour
{
	public float JumpProgress { get; private set; }
	private IEnumerator activeJumpCoroutine;

	public void OnStart (Vector3 dest, float timeTween, float depth)
	{
		Jump(dest, depth, timeTween);
	}

	/// <summary>
	/// A new call stops any running jump and resets JumpProgress, so the new arc starts from the
	/// current position.
	/// </summary>
	public void Jump(Vector3 destination, float maxHeight, float time)
	{
		if (activeJumpCoroutine != null)
		{
			StopCoroutine(activeJumpCoroutine);
			activeJumpCoroutine = null;
			JumpProgress = 0;
		}

		activeJumpCoroutine = JumpCoroutine(destination, maxHeight, time);
		StartCoroutine(activeJumpCoroutine);
	}

	private IEnumerator JumpCoroutine(Vector3 destination, float maxHeight, float time)
	{
		Vector3 startPos = transform.localPosition;

		while (JumpProgress <= 1)
		{
			JumpProgress += Time.deltaTime / time;

			float height = Mathf.Sin(Mathf.PI * JumpProgress) * maxHeight;
			// Past progress 1 the sine turns negative, so it is clamped to 0.
			if (height < 0)
			{
				height = 0;
			}
			// The sine bump is 0 at both ends and peaks at mid-flight; it shifts the object left
			// by 1.5x and down by 2x that height. With height 200 at progress 0.5 the offset is
			// (-300, -400).
			transform.localPosition = Vector3.Lerp(startPos, destination, JumpProgress) - Vector3.right * height * 1.5f - Vector3.up * height * 2f;

			yield return null;
		}

		transform.localPosition = destination;
	}
}
