/*
 * Stub rewarded-ad provider: it never reports ready, and showing does nothing.
 */
using UnityEngine;

public class Publi_Unity : MonoBehaviour
{
	public static Publi_Unity instance;

	public bool ready { get { return false; } }

	public void Awake()
	{
        instance = this;
	}
    
    public void ShowRewardedAd()
    {
    }
}
