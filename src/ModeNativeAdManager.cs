/*
 * Keeps one mode native-ad manager alive across scene loads and destroys the game object of any
 * later duplicate.
 */
using UnityEngine;

public class ModeNativeAdManager : FBNativeAdManager
{
	public static ModeNativeAdManager Instance;



	// Use this for initialization
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else if (Instance != this)
		{
			Destroy(this.gameObject);
		}
	}


}
