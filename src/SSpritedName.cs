/*
 * Sprite reference by asset path and name; Path drops the Assets/Resources/ prefix and .png so
 * GetSprite can use Resources.Load.
 */
using UnityEngine;

[System.Serializable]
public class SSpritedName {
	public string spriteAssetPath;
	public string spriteName;

	public string Path {
		get {
			if(string.IsNullOrEmpty(spriteAssetPath)) {
				return null;
			}
			return spriteAssetPath.Replace("Assets/Resources/", string.Empty).Replace(".png", string.Empty);
		}
	}
	
	public Sprite GetSprite() {
		return (Sprite)Resources.Load(Path, typeof(Sprite));
	}
}
