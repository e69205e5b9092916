/*
 * Holds one file's name, version, merge mode and body as a serializable object, and merges a newer
 * DCFileData into itself. versionControl is the entry point: it needs both bodies to be non-null
 * and of exactly the same runtime type, then picks the merge from the incoming object's
 * versionControlType. Merging works only for Hashtable and Dictionary<string, Hashtable> bodies.
 * Append adds only missing keys, and update also removes keys the newer data lacks. The dictionary
 * variants apply the same rules one level down, to each inner Hashtable.
 */
using System;
using System.Collections; 
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class DCFileData
{
    public DateTime readTime;
    public DateTime writeTime;

    // 파일 이름은 내장하되, 파일의 경로 등은 파일관리자인 FileManagement 에서 생성하도록 한다.
    public Version version;
    public string fileName;
    /// <summary>
    /// Read from the incoming object in versionControl, so it describes how that object should be
    /// merged into an existing one, not how this one is stored.
    /// </summary>
    public DCFileVersionControlType versionControlType;

    /// <summary>
    /// Any type may be stored, but only Hashtable and Dictionary&lt;string, Hashtable&gt; bodies
    /// are changed by append or update.
    /// </summary>
    public object fileBody;

    // body 데이터는 object.

    #region 기본 생성자
    public DCFileData() 
    { }

    // 버전, 파일이름 초기화.
    public DCFileData(Version ver, string name)
    {
        version = ver;
        fileName = name;
        versionControlType = DCFileVersionControlType.noControl;
    }

    // 파일 이름 초기화.
    public DCFileData(string name)
    {
        // Constructors that take no version start at 0.0.0.
        version = new Version(0, 0, 0);
        fileName = name;
        versionControlType = DCFileVersionControlType.noControl;
    }
    #endregion 

    #region 버전과 버전관리, 파일 이름.
    // 버전 초기화.
    public DCFileData(Version ver, string name, DCFileVersionControlType cType)
    {
        version = ver;
        fileName = name;
        versionControlType = cType;
    }

    // 버전 초기화.
    public DCFileData(string name, DCFileVersionControlType cType)
    {
        version = new Version(0, 0, 0);
        fileName = name;
        versionControlType = cType;
    }
    #endregion 

    #region 버전, 버전관리, 파일 이름, 파일본체
    // 데이터에 입력함.
    public DCFileData(string name, object body)
    {
        version = new Version(0, 0, 0);
        fileName = name;
        versionControlType = DCFileVersionControlType.noControl;
        fileBody = body;
    }

    public DCFileData(Version ver, string name, DCFileVersionControlType cType, object body)
    {
        version = ver;
        fileName = name;
        versionControlType = cType;
        fileBody = body;
    }

    public DCFileData(string name, DCFileVersionControlType cType, object body)
    {
        version = new Version(0, 0, 0);
        fileName = name;
        versionControlType = cType;
        fileBody = body;
    }
    #endregion

    #region 프로퍼티
    public object FileBody
    {
        get { return fileBody; }
        set { fileBody = value; }
    }    
    #endregion

    #region 버전별 체계 관리
    virtual public void versionControl(DCFileData newVersion)
    {
        if (newVersion == null)
            return;

        if (fileBody == null || newVersion.FileBody == null)
            return;

        // Compares exact runtime types, so a Hashtable subclass does not match a plain Hashtable
        // and the merge is skipped.
        if (fileBody.GetType() != newVersion.FileBody.GetType())
            return;

        // DCDefault and noControl leave both the body and the version untouched, because they
        // return before the version is copied.
        switch (newVersion.versionControlType)
        {
            case DCFileVersionControlType.DCDefault:
            case DCFileVersionControlType.noControl:
                return;

            case DCFileVersionControlType.overwrite:
                versionControlOverwrite(newVersion.fileBody);
                break;

            case DCFileVersionControlType.append:
                versionControlAppend(newVersion.fileBody);
                break;

            case DCFileVersionControlType.update:
                versionControlUpdate(newVersion.fileBody);
                break;
        }

        // The version is copied even when append or update left the body unchanged because its
        // type is neither of the two supported ones.
        version = newVersion.version;
    }

    void versionControlOverwrite(object newBody)
    {
        // Takes the reference directly, so this object and newVersion share one body afterwards,
        // and changing either one changes both.
        fileBody = newBody;
    }

    void versionControlAppend(object newBody)
    {
        // Both checks run one after the other, and at most one can match. For any other body type
        // the method does nothing.
        if(fileBody.GetType() == typeof(Hashtable))
        {
            hashtableVersionAppend(fileBody as Hashtable, newBody as Hashtable);
        }

        if(fileBody.GetType() == typeof(Dictionary<string, Hashtable>))
        {
            dicHashtableVersionAppend(fileBody as Dictionary<string, Hashtable>, newBody as Dictionary<string, Hashtable>);
        }
    }

    void versionControlUpdate(object newBody)
    {
        if (fileBody.GetType() == typeof(Hashtable))
        {
            hashtableVersionUpdate(fileBody as Hashtable, newBody as Hashtable);
        }

        if (fileBody.GetType() == typeof(Dictionary<string, Hashtable>))
        {
            dicHashtableVersionUpdata(fileBody as Dictionary<string, Hashtable>, newBody as Dictionary<string, Hashtable>);
        }
    }

    void hashtableVersionAppend(Hashtable oldData, Hashtable newData)
    {
        if (oldData == null || newData == null)
            return;

        // As in the wrapper class, keys must be strings or the foreach cast throws.
        foreach (string key in newData.Keys)
        {
            if (!oldData.ContainsKey(key))
            {
                oldData[key] = newData[key];
            }
        }
    }

    /// <summary>
    /// Produces keys from newData only, and keeps the old values for shared keys. For example, old
    /// {a:1, b:2} and new {b:9, c:3} give {b:2, c:3}.
    /// </summary>
    public void hashtableVersionUpdate(Hashtable oldData, Hashtable newData)
    {
        List<string> removeKeys = new List<string>();

        if (oldData == null || newData == null)
            return;

        // 추가
        foreach (string key in newData.Keys)
        {
            if (!oldData.ContainsKey(key))
            {
                oldData[key] = newData[key];
            }
        }

        // 삭제
        foreach (string key in oldData.Keys)
        {
            if (!newData.ContainsKey(key))
            {
                removeKeys.Add(key);
            }
        }

        // Removal is deferred to this loop because removing from oldData while enumerating its
        // Keys would throw InvalidOperationException.
        foreach (string key in removeKeys)
        {
            oldData.Remove(key);
        }

        removeKeys.Clear();
    }

    /// <summary>
    /// Has no null checks. It relies on versionControl having confirmed that both bodies are
    /// non-null dictionaries of this exact type.
    /// </summary>
    void dicHashtableVersionAppend(Dictionary<string, Hashtable> oldData, Dictionary<string, Hashtable> newData)
    {
        // 키체계만 버전관리.
        foreach (string key in newData.Keys)
        {
            if (oldData.ContainsKey(key))
            {
                hashtableVersionAppend(oldData[key], newData[key]);
            }
            else
            {
                // A new outer key takes newData's inner Hashtable by reference, so later changes
                // to either table show up in the other.
                oldData[key] = newData[key];
            }
        }
    }

    void dicHashtableVersionUpdata(Dictionary<string,Hashtable> oldData, Dictionary<string, Hashtable> newData)
    {
        // Runs append first so every outer key in newData exists in oldData. The loop below then
        // only prunes outer keys and updates the inner tables.
        dicHashtableVersionAppend(oldData, newData);

        // 키체계는 없헤질 수 있음.
        List<string> removeKeys = new List<string>();
        foreach(string key in oldData.Keys)
        {
            if(!newData.ContainsKey(key))
            {
                removeKeys.Add(key);
            }
            else
            {
                // Changing an inner Hashtable during the outer enumeration is allowed, because the
                // dictionary itself is not modified until the removal loop.
                hashtableVersionUpdate(oldData[key], newData[key]);
            }
        }

        foreach (string key in removeKeys)
        {
            oldData.Remove(key);
        }
    }
    #endregion
}
