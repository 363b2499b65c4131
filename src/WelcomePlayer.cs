/*
 * Alternates the welcome animation between two clips: Change flips index and reschedules itself
 * after 6 or 8 seconds, and Update cross-fades to the current clip.
 */
using UnityEngine;

public class WelcomePlayer : MonoBehaviour
{
    private new Animation animation;
    private int index;
    [SerializeField]
    private AnimationClip[] clips;
    [SerializeField]
    private GameObject[] objs;
    private int[] waits = { 6, 8 };

	private void Start ()
    {
        animation = GetComponent<Animation>();
        Invoke("Change", waits[index]);
	}

    private void Change()
    {
        index = index == 0 ? 1 : 0;
        Invoke("Change", waits[index]);
    }

    void Update()
    {
        animation.CrossFade(clips[index].name);
    }
}
