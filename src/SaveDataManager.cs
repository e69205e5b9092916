using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Loads and saves DataClass.userData as the DCFileManager file "userData" (its body is
/// userData.dic), and gives it as XML for the cloud save.
/// </summary>
public class SaveDataManager : MonoBehaviour {
	public static SaveDataManager Instance;

	const string fileName = "userData";

	void Awake() {
		if (Instance != null) { // 한번만 실행되도록 함...
			DestroyObject(gameObject);
			return;
		}
		Instance = this;
	}

	// The start scene's copy loads the save (or makes a new player) once every Awake has run.
	void Start() {
		LoadData();
	}

	UserData userData {
		get { return DataClass.Instance.userData; }
	}

	/// <summary>
	/// Reads the save (main file, else its backup, else the default in Resources/data, as
	/// DCFileManager.getFileData does); a new player starts from UserData's defaults.
	/// </summary>
	public void LoadData() {
		if (userData == null)
			DataClass.Instance.DataInit();

		DCFileData fd = DCFileManager.getFileData(fileName);
		Dictionary<string, Hashtable> body = (fd == null) ? null : fd.FileBody as Dictionary<string, Hashtable>;
		SetBody(body ?? UserData.MakeBody());
	}

	/// <summary>
	/// Writes the user data; the last file becomes the backup (DCFileManager.writeCacheFile).
	/// </summary>
	public void SaveUserData() {
		CacheFile(userData.dic);
		DataClass.Instance.SaveUserData();
	}

	/// <summary>
	/// Debug save from SaveDataTest: every stage and plane opened.
	/// </summary>
	public void SaveFakeData() {
		foreach (UserData.StageSave stage in userData.stageData)
			stage.On = 1;
		foreach (UserData.BuyPlane plane in userData.buyPlaneData)
			plane.Plane = 1;
		SaveUserData();
	}

	#region 클라우드 XML
	public string GetXmlUserData() {
		XElement root = new XElement(fileName);
		foreach (KeyValuePair<string, Hashtable> part in userData.dic) {
			XElement dicElement = new XElement("dic", new XAttribute("name", part.Key));
			foreach (DictionaryEntry e in part.Value)
				dicElement.Add(new XElement(e.Value is long ? "long" : "int", new XAttribute("key", e.Key), e.Value));
			root.Add(dicElement);
		}
		return root.ToString();
	}

	/// <summary>
	/// Replaces the user data with the XML of GetXmlUserData; the caller saves it.
	/// </summary>
	public void LoadConf(string xml) {
		Dictionary<string, Hashtable> body = new Dictionary<string, Hashtable>();
		foreach (XElement dicElement in XElement.Parse(xml).Elements("dic")) {
			Hashtable part = new Hashtable();
			foreach (XElement e in dicElement.Elements())
				part[(string)e.Attribute("key")] = (e.Name == "long") ? (object)(long)e : (int)e;
			body[(string)dicElement.Attribute("name")] = part;
		}
		SetBody(body);
	}
	#endregion

	void SetBody(Dictionary<string, Hashtable> body) {
		DCFileData fd = CacheFile(body);
		// Keys and stages added since the save was written get their defaults.
		fd.versionControl(new DCFileData(fd.version, fileName, DCFileVersionControlType.append, UserData.MakeBody()));
		userData.SetBody(body);
	}

	DCFileData CacheFile(Dictionary<string, Hashtable> body) {
		DCFileData fd = DCFileManager.GetDCFileData(fileName);
		if (fd == null) {
			fd = new DCFileData(fileName, body);
			DCFileManager.InsertFileDataToCache(fileName, fd);
		}
		fd.FileBody = body;
		return fd;
	}

	#region SaveDataTest
	public object GetPlayerDic(string key) {
		return userData.Dic("player")[key];
	}

	public object GetConfDic(string key) {
		return userData.Dic("conf")[key];
	}

	public object GetStageDic(int i, string key) {
		return userData.Dic("stage", i)[key];
	}

	public object GetBuyplaneDic(int i, string key) {
		return userData.Dic("buyplane", i)[key];
	}
	#endregion
}
