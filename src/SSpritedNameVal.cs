/*
 * Same as SSpritedName plus an int value, loading its sprite the same way.
 */
using UnityEngine;

[System.Serializable]
public class SSpritedNameVal {
	public string spriteAssetPath;
	public string spriteName;
	public int val;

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

	/// <summary>
	/// The copy keeps the path and the name but drops val.
	/// </summary>
	public SSpritedName GetSSpritedName() {
		return new SSpritedName{spriteAssetPath = spriteAssetPath, spriteName = spriteName};
	}
}
