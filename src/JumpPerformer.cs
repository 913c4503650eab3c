using System.Collections;
using UnityEngine;

/// <summary>
/// Carries its stick man along an arc to a point in world space, playing the jump animation, and
/// tells the SkeletonAnimController when it lands (OnEndJunp), which for the player hands on to
/// PlayerController.OnEndJump.
/// </summary>
public class JumpPerformer : MonoBehaviour
{
    private float jumpProgress;
    private SkeletonAnimController skeletonAnimController;
    private Coroutine activeJump;

    /// <summary>
    /// Jumps from the current position to destination in time seconds. The path is the straight
    /// line between them raised by a sine arc that peaks at maxHeight half way; maxHeight 0 gives a
    /// straight glide.
    /// </summary>
    public void Jump(Vector3 destination, float maxHeight, float time)
    {
        if (skeletonAnimController == null)
        {
            skeletonAnimController = GetComponent<SkeletonAnimController>();
        }
        if (activeJump != null)
        {
            StopCoroutine(activeJump);
            activeJump = null;
        }
        jumpProgress = 0;
        if (skeletonAnimController != null)
        {
            skeletonAnimController.OnJump();
        }
        activeJump = StartCoroutine(JumpCoroutine(destination, maxHeight, time));
    }

    private IEnumerator JumpCoroutine(Vector3 destination, float maxHeight, float time)
    {
        Vector3 startPos = transform.position;
        while (jumpProgress < 1)
        {
            yield return null;
            // A jump of no length lands on its first frame.
            if (time <= 0)
            {
                jumpProgress = 1;
            }
            else
            {
                jumpProgress = Mathf.Clamp(jumpProgress + Time.deltaTime / time, 0f, 1f);
            }
            float height = Mathf.Sin(Mathf.PI * jumpProgress) * maxHeight;
            transform.position = Vector3.Lerp(startPos, destination, jumpProgress) + Vector3.up * height;
        }

        transform.position = destination;
        activeJump = null;
        if (skeletonAnimController != null)
        {
            skeletonAnimController.OnEndJunp();
        }
    }
}
