/*
 * When ProjectData.noAds is 0 on a screen no taller than 16:9, makes room for a banner: either
 * shrinks the attached UISprite by the banner height or raises the object by that amount.
 */
using UnityEngine;

public class UiSpriteSizeForAdmob : MonoBehaviour {

	private float ratioWH;

	public bool changeSize;
	
	private UISprite spriteComponent;
	
	void Awake()
	{
		int screenW = Screen.width;
		int screenH = Screen.height;
		ratioWH = (float)screenH / (float)screenW;
		// 1.778 is just over 16 / 9, so taller screens such as 2:1 are left unchanged.
		if(ratioWH > 1.778f)
		{}
		else
		{
			if(ProjectData.noAds == 0)
			{
				if(changeSize)
				{
					spriteComponent = gameObject.GetComponent<UISprite>();
					float multiple = 1.0f;
					spriteComponent.height -= (int)(CalculateBannerHeight() * multiple); 
				}
				else
				{
					gameObject.transform.localPosition += new Vector3(0.0f, CalculateBannerHeight(), 0.0f);
				}
			}
		}
	}
	
	int CalculateBannerHeight() 
	{
		// The factor is Screen.dpi / 160, rounded. At 480 dpi and 1920 pixels high it is 3, 1920 ≤
		// 2160, so the banner height is 150. When dpi is reported as 0, the result is 0.
		if (Screen.height <= 400 * Mathf.RoundToInt(Screen.dpi / 160f)) 
		{
			return 32 * Mathf.RoundToInt(Screen.dpi / 160f);
		} 
		else if (Screen.height <= 720 * Mathf.RoundToInt(Screen.dpi / 160f)) 
		{
			return 50 * Mathf.RoundToInt(Screen.dpi / 160f);
		} 
		else 
		{
			return 90 * Mathf.RoundToInt(Screen.dpi / 160f);
		}
	}
}
