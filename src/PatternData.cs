using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// An enemy pattern: its waves of normal enemies and the bosses that come with them. The patterns
/// are read from Resources/PatternData.xml on first use; the n-th one in the file is "pd" plus n in
/// three digits, so the first is "pd001".
/// </summary>
public class PatternData {
	public PatternOption[] pattern;
	public BossOption[] boss;

	static Dictionary<string, PatternData> patternDict;

	public static Dictionary<string, PatternData> dict {
		get {
			if (patternDict == null) {
				TextAsset ta = Resources.Load("PatternData") as TextAsset;
				XmlSerializer xml = new XmlSerializer(typeof(PatternData[]));
				PatternData[] list = (PatternData[])xml.Deserialize(new StringReader(ta.text));
				patternDict = new Dictionary<string, PatternData>();
				for (int i = 0; i < list.Length; i++) {
					patternDict[string.Format("pd{0:000}", i + 1)] = list[i];
				}
			}
			return patternDict;
		}
	}
}
