/*
 * Collects static helpers for a Unity game: geometry for picking random points inside box
 * colliders, the camera view or along its edges; string parsing for bracketed random-choice
 * markup, numeric ranges and numbered names; number and time formatting; transform and hierarchy
 * utilities; and one-shot sound and effect spawning. The sound methods share the public field
 * sceneStartTime and each returns early during the first half-second after it, when effect volume
 * is zero, or when AudioProvider has no data for the name. Sounds are played either on a freshly
 * created GameObject kept across scene loads or on an object spawned from a pool named "audio",
 * which is created on first use. The camera helpers pack a rectangle into a Vector4 as (minX,
 * minY, maxX, maxY), and the random-position pickers read it in that layout.
 * parseMarkupStringToCodeString relies on selectFromRandomBlock, and removeCodeFromString relies
 * on parseCodeStringToCodeList.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

public static class DCUtility
{
    public static void SendEmail()
    {
        var email = "support@studio.example";
        // Both the subject and the body are escaped so that characters such as "&" and spaces
        // cannot break the query part of the mailto URI.
        var subject = MyEscapeURL("Gold Flower_Q&A");
        var body = MyEscapeURL("contents : ");

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    static string MyEscapeURL (string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }

    public static int GetBaseDamage(int stage)
    {
        // Stages 0 to 3 step up by 5 from 20. Any other stage below 11, including negative values,
        // gives 40, and stages from 11 upward give 50. For example, stage 7 gives 40 and stage -1
        // also gives 40.
        if(stage == 0 )
        {
            return 20;
        }
        else if( stage == 1 )
        {
            return 25;
        }
        else if( stage == 2 )
        {
            return 30;
        }
        else if (stage == 3)
        {
            return 35;
        }
        else if( stage < 11 )
        {
            return 40;
        }
        else
        {
            return 50;
        }
    }
    
    public static float GetDodge(int playerID)
    {
        return 50.5f;
    }

    public static bool IsEllipseCollision(Vector3 pos, Vector3 centerPos, float disX, float disY)
    {
        // A zero or negative radius would divide by zero or flip the test, so it counts as no hit.
        if (disX <= 0 || disY <= 0)
            return false;
        
        // This is the standard ellipse test (dx/a)^2 + (dy/b)^2 <= 1 in the XY plane, and z is
        // ignored. Example: with radii 2 and 1 and an offset of (1, 0.5), the value is 0.25 + 0.25
        // = 0.5, which is inside. A value of exactly 1 lies on the edge and still counts as a hit.
        var normalizedDistanceSq = ((pos.x - centerPos.x) * (pos.x - centerPos.x)) / (disX*disX) + ((pos.y - centerPos.y) * (pos.y - centerPos.y)) / (disY*disY);

        if (normalizedDistanceSq > 1)
            return false;

        return true;
    }

    public static Vector3 getRandomPosFromCollider(BoxCollider collider)
    {
        // The local centre is scaled by lossyScale before it is rotated, then moved by the
        // transform position, which gives the world-space centre of the box.
        var centerPos = collider.transform.rotation * new Vector3(collider.center.x * collider.transform.lossyScale.x, collider.center.y * collider.transform.lossyScale.y, collider.center.z * collider.transform.lossyScale.z) + collider.transform.position;
        var size = new Vector3(collider.size.x * collider.transform.lossyScale.x, collider.size.y * collider.transform.lossyScale.y, collider.size.z * collider.transform.lossyScale.z);

        // Each axis is sampled uniformly within plus or minus half of the scaled size, so the
        // offset is taken in the box's unrotated frame.
        var calcPos = new Vector3( UnityEngine.Random.Range(size.x / -2f, size.x /2f) , UnityEngine.Random.Range(size.y / -2f, size.y /2f), UnityEngine.Random.Range(size.z / -2f, size.z /2f));

        // The random offset is rotated like the centre offset, so the sampled box follows the
        // transform's rotation.
        calcPos = collider.transform.rotation * calcPos;
        return centerPos + calcPos;
    }

    public static Vector3 getRandomPosFromCollider(BoxCollider2D collider, float sizeRatio = 1)
    {
        // Unlike the 3D overload, rotation is ignored here: the offset is only scaled and
        // translated, so the result matches the collider only for an unrotated transform. The
        // returned z is always 0.
        var centerPos = new Vector2(collider.offset.x * collider.transform.lossyScale.x, collider.offset.y * collider.transform.lossyScale.y) + new Vector2(collider.transform.position.x, collider.transform.position.y);
        var size = new Vector2(collider.size.x * collider.transform.lossyScale.x, collider.size.y * collider.transform.lossyScale.y);

        // sizeRatio shrinks or grows the sampled area around the centre. For example, a ratio of
        // 0.5 on a collider 4 units wide samples x within plus or minus 1 of the centre.
        var calcPos = new Vector2( UnityEngine.Random.Range(size.x * sizeRatio / -2f, size.x * sizeRatio /2f) , UnityEngine.Random.Range(size.y * sizeRatio / -2f, size.y * sizeRatio /2f));

        var calcedPos = centerPos  + calcPos;

        return new Vector3(calcedPos.x, calcedPos.y, 0);
    }
    public static Vector3 getRandomPosFromCollider(BoxCollider2D collider, float marginLeft, float marginRight, float marginTop, float marginBottom)
    {
        // The margins move the centre by half their difference and shrink the size by their sum,
        // in collider-local units, before scaling. Example at scale 1: width 10, offset 0, left
        // margin 2 and right margin 0 give a centre of 1 and a width of 8, so x spans -3 to 5,
        // which trims two units from the left side of the -5 to 5 box.
        var centerPos = new Vector2((collider.offset.x + (marginLeft - marginRight)/2f) * collider.transform.lossyScale.x, (collider.offset.y + (marginBottom - marginTop)/2f) * collider.transform.lossyScale.y) + new Vector2(collider.transform.position.x, collider.transform.position.y);
        var size = new Vector2((collider.size.x - (marginLeft + marginRight)) * collider.transform.lossyScale.x, (collider.size.y  - (marginBottom + marginTop)) * collider.transform.lossyScale.y);

        var calcPos = new Vector2( UnityEngine.Random.Range(size.x / -2f, size.x /2f) , UnityEngine.Random.Range(size.y / -2f, size.y /2f));

        var calcedPos = centerPos  + calcPos;
       
        return new Vector3(calcedPos.x, calcedPos.y, 0);
    }

    public static Vector4 getBoundFromCollider(BoxCollider2D collider, float sizeRatio = 1)
    {
        var centerPos = new Vector2(collider.offset.x * collider.transform.lossyScale.x, collider.offset.y * collider.transform.lossyScale.y) + new Vector2(collider.transform.position.x, collider.transform.position.y);
        var size = new Vector2(collider.size.x * collider.transform.lossyScale.x, collider.size.y * collider.transform.lossyScale.y);

        // The packing is (minX, minY, maxX, maxY), scaled by sizeRatio around the centre, matching
        // the layout getBoundary returns. Rotation is ignored, as in the 2D random pickers.
        return new Vector4( centerPos.x - size.x * sizeRatio / 2f , centerPos.y - size.y * sizeRatio / 2f , centerPos.x + size.x * sizeRatio / 2f, centerPos.y + size.y * sizeRatio / 2f);
    }

    public static Vector3 getCenterPosFromCollider(BoxCollider2D collider)
    {
        var centerPos = new Vector2( collider.offset.x *  collider.transform.lossyScale.x,  collider.offset.y * collider.transform.lossyScale.y) + new Vector2( collider.transform.position.x,  collider.transform.position.y);

        return new Vector3(centerPos.x, centerPos.y, 0);
    }

    public static Vector4 getBoundary(Transform t)
    {
        // The distance from the camera is used as the viewport depth, so for a perspective camera
        // the corners describe the visible rectangle at that object's depth.
        float distanceFromCamera = Vector3.Distance(t.position, Camera.main.transform.position);

        // Assigning the result to a Vector2 drops z, and viewport (0,0) and (1,1) are the
        // bottom-left and top-right corners of the view.
        Vector2 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distanceFromCamera));
        Vector2 max = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, distanceFromCamera));
        return new Vector4(min.x, min.y, max.x, max.y);
    }
    public static Vector4 getBoundary(Vector3 pos)
    {

        // This matches the Transform overload but takes a raw position. Both depend on Camera.main
        // being present.
        float distanceFromCamera = Vector3.Distance(pos, Camera.main.transform.position);

        Vector2 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distanceFromCamera));
        Vector2 max = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, distanceFromCamera));
        return new Vector4(min.x, min.y, max.x, max.y);
    }

    public static Vector3 getRandomPosInArea(Transform t)
    {
        Vector4 boundary = getBoundary(t);

        // The float Random.Range includes both ends, so the point can land exactly on the view's
        // edge. The returned z is 0, not the depth used to compute the bounds.
        float x = UnityEngine.Random.Range(boundary.x, boundary.z);
        float y = UnityEngine.Random.Range(boundary.y, boundary.w);

        return new Vector3(x, y, 0);
    }

    public static Vector3 getRandomPosInArea(Vector3 pos)
    {
        Vector4 boundary = getBoundary(pos);

        float x = UnityEngine.Random.Range(boundary.x, boundary.z);
        float y = UnityEngine.Random.Range(boundary.y, boundary.w);
 
        return new Vector3(x, y, 0);
    }


    /// <summary>
    /// The camera rectangle's perimeter is unrolled into one line and a single random distance
    /// along it is drawn, so each edge is chosen in proportion to its length.
    /// </summary>
    public static Vector3 getRandomPosInBoundary(Transform t)
    {
        Vector4 boundary = getBoundary(t);

        float width = boundary.z - boundary.x;
        float height = boundary.w - boundary.y;

        // Example: width 10 and height 6 give a perimeter of 32. A point 12 along it falls in the second
        // band, so the point is on the right edge at y = min.y + 2.
        float perimeterPos = UnityEngine.Random.Range(0, (width*2 + height*2));

        if(perimeterPos < width)
        {
            // First band: the top edge, measured from the left.
            return new Vector3(perimeterPos+ boundary.x, boundary.w, 0);
        }
        else if( perimeterPos < width + height)
        {
            // Second band: the right edge, measured upward from the bottom.
            return new Vector3(boundary.z, perimeterPos -width+ boundary.y,0);
        }
        else if (perimeterPos < width*2 + height)
        {
            // Third band: the bottom edge, measured from the left.
            return new Vector3(perimeterPos- width-height + boundary.x, boundary.y, 0);
        }
        else
        {
            // Last band: the left edge, measured upward from the bottom.
            return new Vector3(boundary.x, perimeterPos- width*2-height+ boundary.y, 0);
        }
    }
    public static Vector3 getRandomPosInBoundary(Vector3 pos)
    {
        // This uses the same perimeter mapping as the Transform overload, with bounds taken at the
        // depth of pos.
        Vector4 boundary = getBoundary(pos);

        float width = boundary.z - boundary.x;
        float height = boundary.w - boundary.y;

        float perimeterPos = UnityEngine.Random.Range(0, (width*2 + height*2));

        if(perimeterPos < width)
        {
            return new Vector3(perimeterPos+ boundary.x, boundary.w, 0);
        }
        else if( perimeterPos < width + height)
        {
            return new Vector3(boundary.z, perimeterPos -width+ boundary.y,0);
        }
        else if (perimeterPos < width*2 + height)
        {
            return new Vector3(perimeterPos- width-height + boundary.x, boundary.y, 0);
        }
        else
        {
            return new Vector3(boundary.x, perimeterPos- width*2-height+ boundary.y, 0);
        }
    }
    public static T DeepCopy<T>(this T original) where T : class
    {
        // BinaryFormatter copies the whole object graph, so every type in it must be marked
        // serializable or Serialize throws.
        using (MemoryStream stream = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, original);
            // The stream has to be rewound after writing, because Deserialize reads from the
            // current position, which would otherwise be the end of the data.
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }
    
    public static string getPreFixOfNumberdString(string str)
    {
        // Only digits at the very end are removed. For example, "Slot12" gives "Slot", "A1B" is
        // unchanged, and "123" gives an empty string.
        return Regex.Replace(str, @"\d+$", string.Empty) ;

    }
    public static string getPreFixOfNumberdString(string str, string exceptString)
    {
        // exceptString is used as a regular expression, and every match is removed before the
        // trailing digits are stripped.
        str = Regex.Replace(str,exceptString, string.Empty);
        return Regex.Replace(str, @"\d+$", string.Empty) ;
    }

    public static int getPostFixOfNumberedString(string str)
    {
        var prefix = getPreFixOfNumberdString(str);

        // The suffix is whatever follows the prefix, which is only the trailing digits.
        var suffix = str.Substring(prefix.Length);

        try
        {
            // With no trailing digits the suffix is empty, and a digit run too long for an int
            // overflows. In both cases int.Parse throws and -1 is returned. For example, "Slot12"
            // gives 12 and "Slot" gives -1.
            return int.Parse(suffix);
        }
        catch
        {
            return -1;
        }
    }

    public static int getPostFixOfNumberedString(string str, string exceptString)
    {
        var prefix = getPreFixOfNumberdString(str, exceptString);

        // The same exceptString removal is applied here so that the prefix length lines up with
        // the string being cut.
        str = Regex.Replace(str,exceptString, string.Empty);
        var suffix = str.Substring(prefix.Length);

        try
        {
            return int.Parse(suffix);
        }
        catch
        {
            return -1;
        }
    }
    
    public static void InitIntArray(int[] arr, int initValue)
    {
        for (int i = 0; i < arr.Length; ++i)
        {
            arr[i] = initValue;
        }
    }
    
    public static DCHandler.Handler getDelegateVoid(MonoBehaviour obj, string mName)
    {
        Type t = obj.GetType();
        // GetMethod with only a name finds public methods only. It throws if the name has several
        // overloads, and returns null if nothing matches, which is passed back as null.
        MethodInfo method = t.GetMethod(mName);
        
        if (method == null)
            return null;
        
        // The method is bound to obj, and its signature must match DCHandler.Handler or
        // CreateDelegate throws.
        return (DCHandler.Handler)Delegate.CreateDelegate(typeof(DCHandler.Handler), obj, method);
    }
    
    public static void setActiveChild(GameObject obj, bool active)
    {
        Transform trans = obj.transform;
        // Enumerating a Transform gives only its direct children, so grandchildren keep their own
        // active flags.
        foreach (Transform child in trans)
        {
            child.gameObject.SetActive(active);
        }
    }
    
    public static float encryptFloat(float k)
    {
        // This is a reversible arithmetic transform, and decryptFloat undoes it. For example, 3
        // becomes 500 and 500 becomes 3 again. Float rounding can leave a small error for values
        // that are not exact.
        return (k + 17) * 25;
    }
    public static float decryptFloat(float k)
    {
        return (k / 25) - 17;
    }
    public static int encryptInt(int k)
    {
        // Adding 17 and then XOR with 123 is exactly reversed by decryptInt, which applies the
        // same XOR and then subtracts 17. For example, 3 becomes 20 ^ 123 = 111, and 111 ^ 123 =
        // 20, minus 17 gives 3.
        return (k + 17) ^ 123;
    }
    public static int decryptInt(int k)
    {
        return (k ^ 123) - 17;
    }
    
    public static double encryptDouble(double k)
    {
        // This is the same transform as encryptFloat, in double precision, and decryptDouble
        // reverses it.
        return (k + 17) * 25;
    }

    public static double decryptDouble(double k)
    {
        return k/25 - 17;
    }
    
    public static void ChangeLayersRecursively(Transform trans, string name)
    {
        // The layer index is looked up by name again at every level of the recursion, and the root
        // is included.
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach(Transform child in trans)
        {
            ChangeLayersRecursively(child, name);
        }
    }
    
    /// <summary>
    /// Sounds requested within 0.5 s of this time are dropped, which silences the burst of effects
    /// that fire when a scene starts. GameControl sets it when a scene loads.
    /// </summary>
    public static float sceneStartTime = 0;        
    public static void soundPopVolume(string name, float volume, Vector3 pos, bool isLoop = false )
    {
        // Requests made in the first 0.5 s after sceneStartTime are dropped.
        if (Time.time - sceneStartTime < 0.5f)
        {
            return;
        }

        if (SettingData.Instance.effectVolume == 0)
        {
            return;
        }

        // Unknown sound names are ignored silently here, unlike the pooled path, which logs them.
        DCAudioData ad = AudioProvider.Instance.GetAudioData(name);
        if (ad == null)
        {
            return;
        }
        
        GameObject aObj = new GameObject("audio-" + name);
        aObj.transform.position = pos;
        // The object survives scene loads. Setting endWithSoundOver before init and Startup lets
        // DCAudioControl handle its lifetime.
        UnityEngine.Object.DontDestroyOnLoad(aObj);
        AudioSource asrc = aObj.AddComponent<AudioSource>();
        DCAudioControl aControl = aObj.AddComponent<DCAudioControl>();
        
        asrc.clip = ad.clip;
        asrc.loop = isLoop;
        // The caller's volume scales the volume stored in the data. For example, data volume 0.8
        // and a volume argument of 0.5 play at 0.4.
        asrc.volume = ad.volume * volume;
        asrc.maxDistance = ad.range;
        // The minimum distance is always half of the range. For example, range 20 gives falloff
        // from 10 to 20.
        asrc.minDistance = ad.range / 2;
        asrc.spread = ad.spread;
        asrc.pitch = ad.pitch;

        aControl.endWithSoundOver = true;
        aControl.init();
        aControl.Startup();
    }

    public static void soundPopAtOriginPoolSpawn(string name, bool isLoop = false)
    {
        // A pitch of 0 is the marker that tells soundPopPoolSpawn to use the pitch stored in the
        // audio data.
        soundPopPoolSpawn(name, Vector3.zero, 0, isLoop);
    }
    public static void soundPopAtOriginPoolSpawn(string name, float pitch, bool isLoop = false)
    {
        soundPopPoolSpawn(name, Vector3.zero, pitch, isLoop);
    }

    public static void soundPopPoolSpawn(string name, Vector3 pos, float pitch, bool isLoop = false)
    {
        if (Time.time - sceneStartTime < 0.5f)
        {
            return;
        }

        // This path also returns early when no SettingData instance exists, which soundPopVolume
        // and soundPop do not check.
        if(SettingData.Instance == null)
        {
            return;
        }

        if (SettingData.Instance.effectVolume == 0)
        {
            return;
        }

        DCAudioData ad = AudioProvider.Instance.GetAudioData(name);
        if (ad == null || ad.clip == null)
        {
            Debug.Log (name + " is null sound! <===================");
            return;
        }

        // AudioProvider can refuse a sound even when its data exists, and in that case nothing is
        // spawned.
        if (!AudioProvider.Instance.GetSoundIsAvailable(ad))
        {
            return;
        }

        DCAudioControlPoolSpawner aControl;
        // The "audio" pool is created on first use. Both branches then spawn the same
        // "audioPrefab", loaded from Resources on each call.
        if(PathologicalGames.PoolManager.Pools.ContainsKey("audio") == false)
        {
            PathologicalGames.PoolManager.Pools.Create("audio");
            aControl = PathologicalGames.PoolManager.Pools["audio"].Spawn(Resources.Load<GameObject>("audioPrefab"), pos, Quaternion.identity, null).GetComponent<DCAudioControlPoolSpawner>();
        }
        else
        {
            aControl = PathologicalGames.PoolManager.Pools["audio"].Spawn(Resources.Load<GameObject>("audioPrefab"), pos, Quaternion.identity, null).GetComponent<DCAudioControlPoolSpawner>();
        }


        // The prefab is expected to carry an AudioSource, because the result is used without a
        // null check.
        AudioSource asrc = aControl.gameObject.GetComponent<AudioSource> ();

        asrc.clip = ad.clip;
        asrc.loop = isLoop;
        asrc.volume = ad.volume;
        asrc.spatialBlend = ad.spatialBlend;
        asrc.maxDistance = ad.range;
        asrc.minDistance = ad.range/2;
        asrc.spread = ad.spread;
        // Zero means use the pitch from the data, and any other value overrides it.
        if (pitch == 0)
            asrc.pitch = ad.pitch;
        else
            asrc.pitch = pitch;


        aControl.endWithSoundOver = true;
        aControl.init();
        aControl.Startup();
    }

    /// <summary>
    /// This variant follows the soundPopPoolSpawn path but returns the spawned object so the caller
    /// can stop or move it. It returns null whenever playback is skipped, and a missing clip is not
    /// checked here.
    /// </summary>
    public static GameObject SoundPopPoolSpawn(string name, Vector3 pos, float pitch, bool isLoop = false)
    {
        if (Time.time - sceneStartTime < 0.5f)
        {
            return null;
        }

        if(SettingData.Instance == null)
        {
            return null;
        }

        if (SettingData.Instance.effectVolume == 0)
        {
            return null;
        }

        DCAudioData ad = AudioProvider.Instance.GetAudioData(name);
        if (ad == null)
        {
            return null;
        }

        if (!AudioProvider.Instance.GetSoundIsAvailable(ad))
        {
            return null;
        }

        DCAudioControlPoolSpawner aControl;
        if(PathologicalGames.PoolManager.Pools.ContainsKey("audio") == false)
        {
            PathologicalGames.PoolManager.Pools.Create("audio");
            aControl = PathologicalGames.PoolManager.Pools["audio"].Spawn(Resources.Load<GameObject>("audioPrefab"), pos, Quaternion.identity, null).GetComponent<DCAudioControlPoolSpawner>();
        }
        else
        {
            aControl = PathologicalGames.PoolManager.Pools["audio"].Spawn(Resources.Load<GameObject>("audioPrefab"), pos, Quaternion.identity, null).GetComponent<DCAudioControlPoolSpawner>();
        }


        var asrc = aControl.gameObject.GetComponent<AudioSource> ();

        asrc.clip = ad.clip;
        asrc.loop = isLoop;
        asrc.volume = ad.volume;
        asrc.maxDistance = ad.range;
        asrc.minDistance = ad.range/2;
        asrc.spread = ad.spread;
        if (pitch == 0)
            asrc.pitch = ad.pitch;
        else
            asrc.pitch = pitch;

        aControl.endWithSoundOver = true;
        aControl.init();
        aControl.Startup();
        return aControl.gameObject;
    }

    public static void soundPopAtOrigin(string name, bool isLoop = false)
    {
        soundPopPoolSpawn(name, UnityEngine.Vector3.zero, 0, isLoop );
    }
    public static GameObject SoundPopAtOrigin(string name, bool isLoop = false)
    {
       // The result is null when the sound is skipped, so callers must check it.
       return SoundPopPoolSpawn(name, UnityEngine.Vector3.zero, 0, isLoop );
    }
    public static void soundPopAtOrigin(string name, float pitch, bool isLoop = false)
    {
        soundPopPoolSpawn(name, UnityEngine.Vector3.zero, pitch, isLoop );
    }
    
    public static void soundPop(string name, Vector3 pos, bool isLoop = false )
    {
        // A pitch of 0 makes the overload below keep the pitch from the data.
        soundPop(name, pos, 0 , isLoop );
    }
    
    public static void soundPop(string name, Vector3 pos, float pitch, bool isLoop = false )
    {
        if (Time.time - sceneStartTime < 0.5f)
        {
            return;
        }

        if (SettingData.Instance.effectVolume == 0)
        {
            return;
        }

        DCAudioData ad = AudioProvider.Instance.GetAudioData(name);
        if (ad == null)
        {
            return;
        }
        
        // A new GameObject is created for each call instead of being taken from the pool, and it
        // is also kept across scene loads.
        GameObject aObj = new GameObject("audio-" + name);
        aObj.transform.position = pos;
        AudioSource asrc = aObj.AddComponent<AudioSource>();
        var aControl = aObj.AddComponent<DCAudioControl>();
        UnityEngine.Object.DontDestroyOnLoad(aObj);
        
        asrc.clip = ad.clip;
        asrc.loop = isLoop;
        asrc.volume = ad.volume;
        asrc.maxDistance = ad.range;
        asrc.minDistance = ad.range/2;
        asrc.spread = ad.spread;
        if (pitch == 0)
            asrc.pitch = ad.pitch;
        else
            asrc.pitch = pitch;

        aControl.endWithSoundOver = true;
        aControl.init();
        aControl.Startup();
    }
    
    public static void removeSound(GameObject obj)
    {
        // This only stops playback; the AudioSource component stays on the object.
        if (obj.GetComponent<AudioSource>() != null)
        {
            obj.GetComponent<AudioSource>().Stop();
        }
    }
    
    public static void soundPop(GameObject obj, string name, bool isLoop = false)
    {
        soundPop(obj, name, false, isLoop);
    }
    public static void soundPop(GameObject obj, string name, bool playMode, bool loopMode)
    {
        // This overload plays on the caller's own object and does not apply the sceneStartTime
        // delay.
        if (SettingData.Instance == null)
        {
            return;
        }
        
        if (SettingData.Instance.effectVolume == 0)
        {
            return;
        }
        
        // An AudioSource is added only if the object has none, so repeated calls reuse one source
        // and a new clip replaces the one playing.
        if (obj.GetComponent<AudioSource>() == null)
        {
            obj.AddComponent<AudioSource>();
        }
        
        // playMode controls playOnAwake for the source that AudioProvider then plays.
        obj.GetComponent<AudioSource>().playOnAwake = playMode;
        obj.GetComponent<AudioSource>().loop = loopMode;
        AudioProvider.Instance.PlayAudioSource(obj.GetComponent<AudioSource>(), name);
    }
    
    public static GameObject effectPop(string oType, Vector3 pos)
    {
        // Effects come from GameObjectProvider, and null is returned when it yields no object for
        // the type.
        GameObject effect = GameObjectProvider.Instance.GetObject(oType);
        if (effect == null)
        {
            return null;
        }
        
        // The position is set before StartupObject so the effect starts at its destination.
        effect.transform.position = pos;
        
        GameObjectProvider.Instance.StartupObject(effect);
        
        return effect;
    }
    public static GameObject effectPop(string oType, Vector3 pos, string audioName)
    {
        GameObject effect = effectPop(oType, pos);
        if (effect == null)
        {
            return null;
        }
        
        // playOnAwake is turned off only on a newly added AudioSource; an existing one keeps its
        // setting.
        if (effect.GetComponent<AudioSource>() == null)
        {
            effect.AddComponent<AudioSource>();
            effect.GetComponent<AudioSource>().playOnAwake = false;
        }
        
        // The audio name "=" means use the effect type name as the sound name.
        if (audioName == "=")
            AudioProvider.Instance.PlayAudioSource(effect.GetComponent<AudioSource>(), oType);
        else
            AudioProvider.Instance.PlayAudioSource(effect.GetComponent<AudioSource>(), audioName);
        
        return effect;
    }
    
    public static GameObject effectPop(GameObject prefabObj, Transform parentObj, Vector3 pos = new Vector3(), Vector3 rot = new Vector3())
    {
        // A new instance is created on every call, with no pooling.
        GameObject effect = GameObject.Instantiate(prefabObj);
        if (parentObj != null)
        {
            // The transform.parent setter keeps world pose, but the local position, rotation and
            // scale are overwritten right after, so the arguments are relative to parentObj. They
            // are world values when parentObj is null.
            effect.transform.parent = parentObj;
        }

        effect.transform.localPosition = pos;
        effect.transform.localEulerAngles = rot;
        effect.transform.localScale = Vector3.one;

        return effect;
    }
    
    public static void posMatchXY(Transform source, Transform target)
    {
        // Source keeps its own z, so only the screen-plane position is copied.
        source.position = new Vector3(target.position.x, target.position.y, source.position.z);
    }

    public static string selectFromRandomBlock(string source)
    {
        List <string> blockList = new List<string> ();
        // Parenthesised groups are matched first so that their inner commas and spaces survive the
        // token split below.
        Regex blockRegex = new Regex(@"\([0-9A-Za-z:, ]*\)");

        for (Match match = blockRegex.Match(source) ; match.Success ; match = match.NextMatch()) 
        {
            blockList.Add(match.Value);
        }

        // Each group is replaced by a "-" placeholder, then the string is split on brackets,
        // commas and spaces. Example: "[fire, (ice:2, wind)]" becomes "[fire, -]", with the tokens
        // "fire" and "-".
        String result = blockRegex.Replace(source, "-");
        string [] pureList = result.Split(new char[]{'[', ',', ']', ' '}, StringSplitOptions.RemoveEmptyEntries);
        if(pureList.Length == 0)
        {
            return string.Empty;
        }
        
        // The integer Random.Range excludes its upper bound, so every token has an equal chance of
        // being picked.
        var picked = pureList[UnityEngine.Random.Range(0, pureList.Length)];

        if(picked == "-")
        {
            // When the placeholder is picked, a random stored group is returned, not necessarily
            // the one at that position. The group keeps its parentheses.
            return blockList[UnityEngine.Random.Range(0, blockList.Count)];
        }
        else
        {
            return picked;
        }
    }

    public static string parseMarkupStringToCodeString(string source)
    {
        // The pattern matches one bracketed list with no nested brackets. Choices returned by
        // selectFromRandomBlock cannot contain brackets, so each pass removes one list and the
        // loop ends.
        Regex pattern = new Regex(@"\[[a-zA-Z0-9,\(\): ]+\]");

        while(true)
        {
            if (pattern.IsMatch(source) == false)
            {
                break;
            }
            
            Match match = pattern.Match(source);
            var choice = selectFromRandomBlock(match.Value);

            // The count of 1 replaces only the first match, which is the one passed to
            // selectFromRandomBlock. Example: "hit [a, b] now" becomes "hit a now" or "hit b now".
            source = pattern.Replace(source, choice, 1);
        }

        return source;
    }

    public static string removeCodeFromString(string source, string code)
    {
        var codeList = parseCodeStringToCodeList(code);
        for(int i = 0 ; i < codeList.Length ; ++ i )
        {
            // Word boundaries stop partial removals. For example, removing "A1" from "A1 A10"
            // leaves " A10". The surrounding spaces are kept.
            Regex pattern = new Regex(@"\b" + Regex.Escape(codeList[i]) + @"\b");
            source = pattern.Replace(source, String.Empty);
        }

        return source;
    }

    public static string[] parseCodeStringToCodeList(string source)
    {
        // Parentheses and separators are split away, so "(x, y) z" gives x, y and z.
        return source.Split(new char[]{',', ' ', '(', ')'}, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Parts are separated by commas and each one is a single value, "a-b", "-b" (up to b) or "a-"
    /// (from a). Example: "1,3-5,10-" matches 1, 3 to 5, and 10 or more. A leading "-" is read as
    /// an open lower bound, not a negative number.
    /// </summary>
    public static bool isRangeIn(string rangeString, int val)
    {
        string [] parts = rangeString.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
        
        for(int i = 0 ; i < parts.Length ; ++i)
        {
            if(parts[i].IndexOf("-") >= 0)
            {
                // Text that is not a number makes int.Parse throw, so malformed range strings
                // raise an exception instead of returning false.
                string [] bounds = parts[i].Split('-');
                
                if(string.IsNullOrEmpty(bounds[0]))
                {
                    if( val <= int.Parse(bounds[1]))
                    {
                        return true;
                    }
                }
                else if(string.IsNullOrEmpty(bounds[1]))
                {
                    if(val >= int.Parse(bounds[0]))
                    {
                        return true;
                    }
                }
                else if( val >= int.Parse(bounds[0]) &&
                        val <= int.Parse(bounds[1]))
                {
                    return true;
                }
            }
            else if(val == int.Parse(parts[i]))
            {
                return true;
            }
        }
        
        return false;
    }

    public static string getCostPrefix(string name)
    {
        // Any other name returns an empty string.
        switch (name)
        {
        case "cash":
            return "[ffdd55]USD [-]";
        case "coin":
            return "(c)";
        case "ruby":
            return "(r)";
        case "bucks":
            return "(b)";
        case "isNotSale":
            return "Not sale";
        case "isMaxUpgrade":
            return "Max";
        default:
            return string.Empty;
        }
    }

    public static string getNumberSeqString(int num, bool highWord = true, string localCode = "english")
    {
        if(localCode == "english")
        {
            // Zero and negative numbers give a placeholder with no digit for every supported
            // locale.
            if(num <= 0)
            {
                return "-th";
            }
            // When the tens digit is 1, the suffix is always "th". Example: 112 gives 12, tens
            // digit 1, so "112TH"; 21 gives tens digit 2 and units 1, so "21ST". Unknown locale
            // codes fall through to an empty string.
            switch (num % 100 / 10 == 1 ? 0 : num % 10)
            {
            case 1:
                return highWord ? string.Format("{0}ST",num) : string.Format("{0}st",num);
            case 2:
                return highWord ? string.Format("{0}ND",num) : string.Format("{0}nd",num);
            case 3:
                return highWord ? string.Format("{0}RD",num) : string.Format("{0}rd",num);
            default:
                return  highWord ? string.Format("{0}TH",num) : string.Format("{0}th",num);
            }
        }
        else if(localCode == "korean")
        {
            if(num <= 0)
            {
                return "-위";
            }
            return num.ToString() + "위";
        }
        else if(localCode == "japanese")
        {
            if(num <= 0)
            {
                return "-位";
            }
            return num.ToString() + "位";
        }
        
        return string.Empty;
    }

    public static string numberToOrdinary(int num, string color1, string color2, bool capital = false)
    {
        // This uses the same teen rule as getNumberSeqString. The number is formatted with "N0",
        // which adds group separators by the current culture, such as "1,021" followed by "st" in
        // its own colour.
        switch (num % 100 / 10 == 1 ? 0 : num % 10)
        {
        case 1:
            return capital ? string.Format("<color={0}>{1}</color><color={2}>ST</color>", color1, num.ToString("N0"), color2) : string.Format("<color={0}>{1}</color><color={2}>st</color>", color1, num.ToString("N0"), color2);
        case 2:
            return capital ? string.Format("<color={0}>{1}</color><color={2}>ND</color>", color1, num.ToString("N0"), color2) : string.Format("<color={0}>{1}</color><color={2}>nd</color>", color1, num.ToString("N0"), color2);
        case 3:
            return capital ? string.Format("<color={0}>{1}</color><color={2}>RD</color>", color1, num.ToString("N0"), color2) : string.Format("<color={0}>{1}</color><color={2}>rd</color>", color1, num.ToString("N0"), color2);
        default:
            return capital ? string.Format("<color={0}>{1}</color><color={2}>TH</color>", color1, num.ToString("N0"), color2)
                            : string.Format("<color={0}>{1}</color><color={2}>th</color>", color1, num.ToString("N0"), color2);
        }
    }

    public static string intToSimple(double num, bool capital = false)
    {
        // The thresholds are checked from largest to smallest. The value is cast to float and
        // shown with at most one decimal. Example: 1,500,000 gives "1.5m", while anything below
        // 1000 keeps one decimal, so 999 gives "999.0".
        if(num >= 1000000000000)
        {
            return ((float)num/1000000000000).ToString("0.#") + (capital ? "TR" : "tr");
        }
        if(num >= 1000000000)
        {
            return ((float)num/1000000000).ToString("0.#") + (capital ? "B" : "b");
        }
        if(num >= 1000000)
        {
            return ((float)num/1000000).ToString("0.#") + (capital ? "M" : "m");
        }
        if(num >= 1000)
        {
            return ((float)num/1000).ToString("0.#") + (capital ? "K" : "k");
        }
        return num.ToString("0.0");
    }

    public static string numberToOrdinary(int num, bool capital = false)
    {
        // This uses the same ordinal rule as the overloads above but puts no colour markup and no
        // group separators around the number.
        switch (num % 100 / 10 == 1 ? 0 : num % 10)
        {
        case 1:
            return capital ? string.Format("{0}ST", num) : string.Format("{0}st", num);
        case 2:
            return capital ? string.Format("{0}ND", num) : string.Format("{0}nd", num);
        case 3:
            return capital ? string.Format("{0}RD", num) : string.Format("{0}rd", num);
        default:
            return capital ? string.Format("{0}TH", num) : string.Format("{0}th", num);
        }
    }

    public static void setToChild(GameObject obj, GameObject parent, bool setToParent = true)
    {
        setToChild(obj, parent, Vector3.zero, Quaternion.identity, Vector3.one, setToParent);
    }

    //정해진 parent에 obj을 set.
    public static void setToChild(GameObject obj, GameObject parent, Vector3 pos, Quaternion rot, Vector3 scale, bool setToParent = true)
    {
        // The UI anchor and size are captured first so they can be put back after reparenting
        // under a RectTransform parent.
        Vector2 originAnchor = Vector2.zero;
        Vector2 originSize = Vector2.zero;
                
        if(obj.GetComponent<RectTransform>() != null)
        {
            originAnchor = (obj.transform as RectTransform).anchoredPosition;
            originSize = (obj.transform as RectTransform).sizeDelta;
        }

        var originParent = obj.transform.parent;
        
        if(parent.GetComponent<RectTransform>() != null)
        {
            // SetParent keeps the world pose by default, so anchoredPosition and sizeDelta are
            // restored afterwards. If obj has no RectTransform the cast gives null, and the empty
            // catch skips the restore.
            obj.transform.SetParent(parent.transform);
            try
            {
                (obj.transform as RectTransform).anchoredPosition = originAnchor;
                (obj.transform as RectTransform).sizeDelta = originSize;
            }
            catch{ }
        }
        else
        {
            obj.transform.parent = parent.transform;
        }

        // The local values are applied while obj is still a child, so they are relative to parent.
        obj.transform.localScale = scale;
        obj.transform.localRotation = rot;
        obj.transform.localPosition = pos;
        
        if(!setToParent)
        {
            // Reparenting back through the parent property keeps the world pose, so obj stays at
            // the point computed under parent without remaining its child.
            obj.transform.parent = originParent;
        }
    }
    
    public static void tabSelect(GameObject[] selectionList, int num)
    {
        if (selectionList == null)
            return;
        
        // Only the entry at num is activated. If num is out of range, every entry is deactivated.
        for (int i = 0; i < selectionList.Length; ++ i)
        {
            if ( i == num )
                selectionList[i].SetActive(true);
            else
                selectionList[i].SetActive(false);
        }
    }
    
    static public Vector3 getHitPoint(Vector3 dealer, Vector3 suffer, float attackRadius)
    {
        // The point moves from dealer toward suffer by the smaller of attackRadius and the
        // distance. Example: dealer at the origin, suffer at (10,0,0) and radius 3 give (3,0,0).
        // If the positions coincide, the direction is zero and dealer is returned.
        return dealer + (suffer - dealer).normalized * ( attackRadius < Vector3.Distance(dealer, suffer) ? attackRadius : Vector3.Distance(dealer, suffer));
    }
    
    public static int getIndexOfArray<T>(T[] array, T arg)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            // The default comparer handles null elements and uses the type's own Equals.
            if (EqualityComparer<T>.Default.Equals(array[i], arg))
            {
                return i;
            }
        }
        return -1;
    }
    
    public static T getObjectFromList<T>(List<T> list, int index)
    {
        if(list==null || list.Count == 0)
        {
            return default(T);
        }
        
        // The index wraps in both directions. Example: with 5 items, index 7 gives 2, and index -2
        // gives -2 % 5 = -2, then 5 - 2 = 3.
        int newIndex = index%list.Count;
        if(newIndex<0)
        {
            newIndex = list.Count+newIndex;
        }
        return list[newIndex];
    }

    public static string pairToText(DCStringIntPair[] statList, string colorName = null, string splitLatter = " ")
    {
        if(statList == null ){
            return string.Empty;
        }
        
        var stat = string.Empty;

        int statCnt = 0;
        
        foreach(var pair in statList ){
            
            if( colorName != null ){
                // With a colour, only the value is wrapped in a colour tag and the key stays
                // plain.
                stat += string.Format("{0} <color={1}>{2}</color>", pair.key, colorName, pair.val.ToString());	
            }
            else{
                stat += string.Format("{0} {1}", pair.key, pair.val.ToString());	
            }

            // The separator goes between items, never after the last one, and a null separator
            // joins them with nothing. Example: (atk,5) and (def,3) give "atk 5 def 3".
            if( statCnt < statList.Length - 1 && splitLatter != null )
            {
                stat += splitLatter;
            }
            
            statCnt ++;
        }
        
        return stat;
    }

    public static void GetListWindow( int size, int windowSize, int windowPos, ref int startPoint, ref int endPoint )
    {
        // endPoint is exclusive. When everything fits, the window is the whole list.
        if( windowSize >= size)
        {
            startPoint = 0;
            endPoint = size;
            return;
        }
        
        // The window spans ceil(w/2) before windowPos and floor(w/2) from it. Example: size 10,
        // window 4, position 5 gives 3 to 7. Position 1 is clamped to 0 to 4, and position 9 is
        // clamped to 6 to 10.
        int tempStart = windowPos - Mathf.CeilToInt(windowSize / 2f);
        int tempEnd = windowPos + Mathf.FloorToInt(windowSize / 2f) - 1;

        if(tempStart < 0){
            startPoint = 0;
            endPoint = windowSize;
        }
        else if(tempEnd >= size){
            startPoint = size - windowSize;
            endPoint = size;
        }
        else{
            startPoint = tempStart;
            endPoint = tempEnd + 1;
        }
    }
    
    public static int FindIndexHitData (RaycastHit[] hits, GameObject obj)
    {
        // The index of the first hit whose collider belongs to obj is returned, or -1 if there is
        // none.
        for (int loop = 0; loop < hits.Length; ++ loop)
        {
            if (hits[loop].collider.gameObject == obj)
            {
                return loop;
            }
        }
        //obj에 hit데이터이 없음
        return -1;
    }
    
    public static void ChangeLayersRecursively(Transform obj, int layer)
    {
        // The layer is set on the root and on every descendant, depth first.
        obj.gameObject.layer = layer;
        foreach(Transform child in obj)
        {
            ChangeLayersRecursively(child, layer);
        }
    }
    
    public static  Texture2D TakeShot()
    {
        int width = Screen.width;
        int height = Screen.height;
        // A new texture is created on each call and the caller owns it. ReadPixels copies from the
        // render target active at call time, and Apply uploads the pixels so the texture can be
        // drawn.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        return tex;
    }

    public static float InverseLerpDouble(double start, double end, double current, bool onlyRightDirection, bool clamp1 = true)
    {
        // Equal ends return 1 to avoid dividing by zero.
        if(start == end){
            return 1;
        }

        double min = 0;
        double max = 0;

        // With onlyRightDirection, a descending range is swapped so the result is measured from
        // the smaller end. Example: start 10, end 0 and current 2 give 0.2 with the swap and 0.8
        // without it.
        if(start > end && onlyRightDirection){
            min = end;
            max = start;
        }
        else{
            min = start;
            max = end;
        }

        var result = (float)((current - min) / (max - min));

        // With clamping the result stays within 0 and 1; without it, values outside the range
        // extrapolate.
        if(clamp1)
        {
            if(result < 0){
                return 0;
            }
            if(result > 1){
                return 1;
            }
        }
        return result;
    }
    
    public static string GetTimeString(TimeSpan time)
    {
        string remainTime = string.Empty;
        // The format depends on the largest nonzero unit. Days give DD:HH:MM with seconds dropped,
        // hours give HH:MM:SS, and otherwise M:SS is used. Example: 75 seconds gives "1:15".
        if( time.Days > 0 )
            remainTime = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Days, time.Hours, time.Minutes);
        else if (time.Hours > 0)
            remainTime = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        else
            remainTime = string.Format("{0:D}:{1:D2}", time.Minutes, time.Seconds);
        
        return remainTime;
    }

    public static int GetTimeSeconds(TimeSpan time)
    {
        // Only the seconds component, 0 to 59, is returned, not the total. For example, 90 seconds
        // gives 30.
        return time.Seconds;
    }
    
    public static float GetMSTime()
    {
        // This is Unity's Time.time, in seconds since the game started.
        return Time.time;
    }

    public static int[] GetRankBlock(int[] score)
    {
        List<int> tempList = new List<int> ();
        //동일 랭킹 적용

        for(int i = 0 ; i < score.Length ; ++ i)
        {
            // Only repeats next to each other are skipped while collecting the scores.
            if (i == 0 || tempList[tempList.Count-1] != score[i])
                tempList.Add(score[i]);
        }
        
        // Sorting and then reversing gives descending order, so index 0 is the best score.
        tempList.Sort();
        tempList.Reverse();

        int[] rankedScore = new int[score.Length];
        for(int i = 0 ; i < score.Length ; ++ i)
        {
            // IndexOf returns the first match, so equal scores share a zero-based rank. Example:
            // {90, 70, 90} gives {0, 1, 0}.
            rankedScore[i] = tempList.IndexOf(score[i]);
        }
        return rankedScore;
    }

    public static class GenericCopier<T>
    {
        /// <summary>
        /// This works like the DeepCopy extension but takes an untyped object. The final cast
        /// throws if the copied root is not a T.
        /// </summary>
        public static T DeepCopy(object objectToCopy)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, objectToCopy);
                memoryStream.Seek(0, SeekOrigin.Begin);
                return (T)binaryFormatter.Deserialize(memoryStream);
            }
        }
    }
}
