using UnityEngine;

//Special class to deal with debugging and saving
public class DCObjectWithID : DCObject {

	/// <summary>
	/// Only adds an ID string; nothing here checks it is set or unique.
	/// </summary>
	public string objectID;
}
