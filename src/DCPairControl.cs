/*
 * Shows one DCStringIntPair in two UI Text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class DCPairControl : MonoBehaviour
{
	public Text key;
	public Text val;



	public void init(DCStringIntPair pair)
	{
		key.text = pair.key;
		val.text = pair.val.ToString();
	}
}
