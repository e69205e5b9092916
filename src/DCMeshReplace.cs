/*
 * Swaps a MeshFilter's mesh to a per-language mesh from lanMesh on each enable. It restores the
 * mesh recorded in Awake for the default language or when no pair matches the current language.
 */
using UnityEngine;

public class DCMeshReplace : MonoBehaviour {
	
	public LangMeshPair[] lanMesh;

	public string defaultLanCode = "english";
	private Mesh defaultMesh;
	
	private MeshFilter meshFilter ;

	[System.Serializable]
	public struct LangMeshPair{
		public string lanCode;
		public Mesh mesh;
	}
	void Awake () {	
		meshFilter = gameObject.GetComponent<MeshFilter> ();
		if (meshFilter != null)
			defaultMesh = meshFilter.mesh;
	}
	
	void OnEnable () {
		OnLocalize ();
	}
	
	void OnLocalize () {	
		if (meshFilter == null)
			return;
		if (Localization.language == defaultLanCode) {
			gameObject.GetComponent<MeshFilter>().mesh = defaultMesh;
			return;
		}
		Mesh langMesh=null;
		// The first pair whose code matches wins, and later duplicates are ignored.
		for(int i=0;i<lanMesh.Length;i++) {
			if(lanMesh[i].lanCode==Localization.language) {
				langMesh= lanMesh[i].mesh;
				break;
			}
		}
		gameObject.GetComponent<MeshFilter>().mesh = langMesh!=null?langMesh:defaultMesh;
	}
}
