/*
 * Swaps NGUI labels for sprite images of translated text when the chosen language is not English.
 * Start reads ProjectData.optionLanguage and loads sprites from Resources under
 * Fonts/<language>_Large and _Small. Each label's text is expected as "text&index". When staying
 * in English, a label keeps the text before '&'; otherwise the index picks a sprite. Each label's
 * position, font size, color, depth and pivot are saved into shared fields, and the paired Create
 * method reads them right away, so each Change and Create pair must run together without another
 * label in between.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour {
	
	Sprite[] spriteLarge;
	Sprite[] spriteSmall;
	
	
	UILabel labelComponent; // the string of label component..
	Vector3 pos; // position..
	Color fontColor;
	
	int depth;
	UIWidget.Pivot pivot;
	
	float fontSize = 1.0f;
	
	public GameObject[] labelLarge = new GameObject[0];
	public GameObject[] labelSmall = new GameObject[0];
	
	public float refSizeLarge = 50.0f; //reference..
	public float refSizeSmall = 25.0f;
	
	bool justEnglish = true;

	string _language = string.Empty;

	void Start () 
	{
		CheckLanguage();
	}

	void CheckLanguage()
	{
		
		_language = ProjectData.optionLanguage; //get Language from ProjectData..
		
		if (_language == "English")
		{
			justEnglish = true;
		}
		else
		{

            string largePath = "Fonts/" + _language + "_Large"; //following foldername..
			spriteLarge = Resources.LoadAll<Sprite>(largePath);
			
			// Only the Large folder decides the English fallback; the Small set is loaded only
			// when that folder has sprites.
			if(spriteLarge.Length == 0) //if there is no resource, Change to Emglish..
			{
				justEnglish = true;
				Debug.Log("Use English");
			}
			else
			{
				justEnglish = false;
				
				string smallPath = "Fonts/" + _language + "_Small"; //following foldername..
				spriteSmall = Resources.LoadAll<Sprite>(smallPath);
			}
		}
		
		for(int i = 0; i < labelLarge.Length; i++)
		{
			ChangeLabelToSpriteLarge(labelLarge[i]);
		}
		
		for(int i = 0; i < labelSmall.Length; i++)
		{
			ChangeLabelToSpriteSmall(labelSmall[i]);
		}
	}
	
	void ChangeLabelToSpriteLarge(GameObject obj)
	{
		if(obj != null)
		{
			labelComponent = obj.GetComponent<UILabel>();
			string[] textParts = labelComponent.text.Split('&');
			
			// Index 55 is special: for either Chinese variant the label keeps its text instead of
			// becoming a sprite, while other languages fall through and use sprite 55.
			if(textParts.Length > 1 && textParts[1] == "55")
			{
				if(_language == "ChineseSimplified" || _language == "ChineseTraditional" )
				{
					labelComponent.text = textParts[0];
					return;
				}
			}
			
			if(textParts.Length > 1)
			{
				if(justEnglish)
				{
					labelComponent.text = textParts[0];
					return;
				}
				// The part after the first '&' must parse as a short, or ToInt16 throws, and it
				// must be a valid index into the loaded sprite array.
				int index = System.Convert.ToInt16( textParts[1]);
			    
				//1.position..
                pos = obj.transform.localPosition;

                //2.fontsize..
                fontSize = labelComponent.fontSize;

                //3.color..
				fontColor = labelComponent.color;
				depth = labelComponent.depth;
				pivot = labelComponent.pivot;
				
				// The label's settings are copied into fields first because the component is
				// removed here.
				Destroy(labelComponent);
                
				CreateSpriteLarge(obj, index);
			}
		}
	}
	
	void CreateSpriteLarge(GameObject obj, int index)
	{
        // UI Add Component..
		UI2DSprite newSprite = obj.AddComponent<UI2DSprite>();
		newSprite.sprite2D = spriteLarge[index];
		newSprite.color = fontColor;
		
		// Scales the sprite by font size: a 40-point label with a reference of 50 gives a ratio of
		// 0.8, so a 100x60 sprite becomes 80x48, truncated to whole pixels.
		float ratio = fontSize / refSizeLarge;
		newSprite.width = (int) (spriteLarge[index].rect.width * ratio);
		newSprite.height = (int) (spriteLarge[index].rect.height * ratio);
		
		newSprite.depth = depth;
		newSprite.pivot = pivot;

		obj.transform.localPosition = pos; //change position..
	}
	
	void ChangeLabelToSpriteSmall(GameObject obj)
	{
		if(obj != null)
		{
			labelComponent = obj.GetComponent<UILabel>();
			string[] textParts = labelComponent.text.Split('&');

			if(textParts.Length > 1)
			{
				if(justEnglish)
				{
					labelComponent.text = textParts[0];
					return;
				}
				
				int index = System.Convert.ToInt16( textParts[1]);
			    
				//1.position..
				pos = obj.transform.localPosition;
                
				//2.fontsize..
				fontSize = labelComponent.fontSize;
                
				//3.color..
				fontColor = labelComponent.color;
				depth = labelComponent.depth;
				pivot = labelComponent.pivot;

				Destroy(labelComponent);
                
				CreateSpriteSmall(obj, index);
			}
		}
	}
	
	void CreateSpriteSmall(GameObject obj, int index)
	{
        // UI Add Component..
		UI2DSprite newSprite = obj.AddComponent<UI2DSprite>();
		newSprite.sprite2D = spriteSmall[index];
		
		newSprite.color = fontColor;
		
		// Same scaling against the small reference: a 20-point label over 25 gives 0.8.
		float ratio = fontSize / refSizeSmall;
		newSprite.width = (int) (spriteSmall[index].rect.width * ratio);
		newSprite.height = (int) (spriteSmall[index].rect.height * ratio);
		
		newSprite.depth = depth;
		newSprite.pivot = pivot;
		
		obj.transform.localPosition = pos; //change position..
	}
}
