/*
 * Singleton lookup of sprites by name, filled in Awake from preparedSprite; a later sprite with
 * the same name replaces an earlier one. The object deactivates itself on enable, after Awake has
 * built the stock, so the stored sprites stay available.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteProvider : MonoBehaviour {
	public static SpriteProvider Instance;
	
	public Sprite[] preparedSprite;
	
	private Dictionary<string, Sprite> spriteStock;
	
	void Awake () {
		if(Instance != null) {
			Destroy(gameObject);
			return;
		} else {
			Instance = this;
		}
		
		PreparedSpriteToStock();
	}
	
	void OnEnable() {
		gameObject.SetActive(false);
	}
	
	private void PreparedSpriteToStock() {
		foreach (Sprite spr in preparedSprite) {
			InsertSprite(spr);
		}
	}
	
	private void InsertSprite(Sprite spr) {
		if(spriteStock == null) {
			spriteStock = new Dictionary<string, Sprite>();
		}
		spriteStock[spr.name] = spr;
	}
	
	public Sprite GetSprite(string spriteName) {
		if(spriteStock.ContainsKey(spriteName)) {
			return spriteStock[spriteName];
		}
		return null;
	}
	
	public Sprite GetSpriteIgnorePath(string spriteName) {
		string tempSpriteName = null;
		// Only the part after the last slash is matched; e.g. ui/icons/star looks up star.
		int lastSlashIndex = spriteName.LastIndexOf("/");
		if(lastSlashIndex < 0) {
			tempSpriteName = spriteName;
		} else {
			tempSpriteName = spriteName.Substring(lastSlashIndex+1);
		}
			
		if(spriteStock.ContainsKey(tempSpriteName)) {
			return spriteStock[tempSpriteName];
		}
		return null;
	}
}
