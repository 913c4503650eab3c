using System.Collections;
using UnityEngine;

/// <summary>
/// Floating text spawned under UIManager.poolUI: the damage number, which its Rigidbody2D carries
/// off, and the headshot text, which pops up. Both go back to the pool after a short time.
/// </summary>
public class TweenUI : MonoBehaviour
{
    private Coroutine co;

    /// <summary>
    /// The caller has already written the number on the UILabel and pushed the Rigidbody2D; the
    /// body carries the text and it is recycled after one second.
    /// </summary>
    public void OnStartDamage()
    {
        if (co != null)
        {
            StopCoroutine(co);
        }
        co = StartCoroutine(RecycleAfter(1f));
    }

    /// <summary>
    /// Pops the text from scale 0 to 1 over 0.2 s and recycles it after timeShow seconds.
    /// </summary>
    public void OnStart(float timeShow)
    {
        if (co != null)
        {
            StopCoroutine(co);
        }
        co = StartCoroutine(PopUp(timeShow));
    }

    private IEnumerator PopUp(float timeShow)
    {
        float timePop = 0.2f;
        float time = 0;
        transform.localScale = Vector3.zero;
        while (time < timeShow)
        {
            time += Time.deltaTime;
            if (time < timePop)
            {
                transform.localScale = Vector3.one * (time / timePop);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
            yield return null;
        }
        co = null;
        gameObject.Recycle();
    }

    private IEnumerator RecycleAfter(float timeShow)
    {
        yield return new WaitForSeconds(timeShow);
        // The pooled text starts at rest the next time it is spawned.
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        if (rigid != null)
        {
            rigid.velocity = Vector2.zero;
        }
        co = null;
        gameObject.Recycle();
    }
}
