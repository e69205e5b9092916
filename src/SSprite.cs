/*
 * Serializable asset path that turns into a Resources.Load path and loads it as a Sprite; an empty
 * path gives a null Path.
 */
using UnityEngine;

[System.Serializable]
public class SSprite {
	public string spriteAssetPath;
	
	public SSprite(string assetPath) {
		spriteAssetPath = assetPath;
	}
	
	public string Path {
		get {
			if(string.IsNullOrEmpty(spriteAssetPath)) {
				return null;
			}
			// E.g. Assets/Resources/ui/icon.png becomes ui/icon.
			return spriteAssetPath.Replace("Assets/Resources/", string.Empty).Replace(".png", string.Empty);
		}
	}
	
	public Sprite GetSprite() {
		return (Sprite)Resources.Load(Path, typeof(Sprite));
	}
}
