/*
 * Shows a title, plays a prompt sound with its alpha tween, and destroys its object two seconds
 * after Finish.
 */
using UnityEngine;

public class NextWaveTips : MonoBehaviour
{
	public UILabel textScore;
	public TweenScale tweenScale;
	public TweenAlpha tweenAlpha;

	public void Create(string szTitle)
    {
		textScore.text = szTitle;
	}

	public void PlayAlpha()
    {
        UI.PlaySound("Prompt");
		tweenAlpha.PlayForward();
	}

	public void Finish()
    {
		// Invoke finds Remove by its name string, so renaming Remove stops the delayed destroy
		// without any compile error.
		Invoke("Remove", 2f);
	}

	public void Remove()
    {
		Destroy(gameObject);
	}
}
