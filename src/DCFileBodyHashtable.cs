/*
 * Wraps a Hashtable and merges newer data into it in one of three ways: replace it with a copy,
 * add only the keys it lacks, or add missing keys and then drop keys the new data no longer has.
 * Append and update never replace the value of a key present in both tables.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class DCFileBodyHashtable
{
    public Hashtable fileBody;

    // 덮어쓰기.
    public DCFileBodyHashtable(Hashtable body)
    {
        fileBody = body;
    }

    #region 버전별 체계 관리

    /// <summary>
    /// 덮어쓰기.
    /// </summary>
    /// <param name="newData"></param>
    /// <returns></returns>
    public void versionOverwrite(Hashtable newData)
    {
        fileBody.Clear();
        fileBody = DCUtility.DeepCopy(newData); // 깊은 복사 Not 참조복사(한번 참조시 값이 계속 변하므로)...
    }

    /// <summary>
    /// 추가.
    /// </summary>
    /// <param name="newData"></param>
    /// <returns></returns>
    public void versionAppend(Hashtable newData)
    {
        if (fileBody == null || newData == null)
            return;

        // Keys must be strings, because the foreach casts each key to string and throws
        // InvalidCastException on any other key type.
        foreach (string key in newData.Keys)
        {
            if (!fileBody.ContainsKey(key))
            {
                fileBody[key] = newData[key];
            }
        }
    }

    /// <summary>
    /// 추가 및 삭제.
    /// </summary>
    /// <param name="newData"></param>
    /// <returns></returns>
    public void versionUpdate(Hashtable newData)
    {
        List<string> removeKeys = new List<string>();

        // For example, with fileBody {a:1, b:2} and newData {b:9, c:3}, the result is {b:2, c:3}:
        // c is added, a is dropped, and b keeps its old value.
        if (fileBody == null || newData == null)
            return;

        // 추가
        foreach (string key in newData.Keys)
        {
            if (!fileBody.ContainsKey(key))
            {
                fileBody[key] = newData[key];
            }
        }

        // 삭제
        foreach (string key in fileBody.Keys)
        {
            if(!newData.ContainsKey(key))
            {
                removeKeys.Add(key);
            }
        }

        // Removal happens in this separate loop because removing from fileBody while enumerating
        // its Keys would throw InvalidOperationException.
        foreach (string key in removeKeys)
        {
            fileBody.Remove(key);
        }

        removeKeys.Clear();
    }

    #endregion
}
