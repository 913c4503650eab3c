/*
 * Each frame copies the inspector fillAmount (0 to 1) onto the UISprite on the same object, so
 * animating that field drives the sprite's fill.
 */
using UnityEngine;

public class AnimatedFill : MonoBehaviour
{
	UISprite mSprite;
	[Range(0, 1)]
	public float fillAmount = 1f;

	public void OnStart ()
	{
		mSprite.fillAmount = 0;
	}

	void Awake ()
	{
		mSprite = GetComponent<UISprite>();
	}

	// Update is called once per frame
	void Update ()
	{
		mSprite.fillAmount = fillAmount;
	}
}
