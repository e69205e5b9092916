// Stands in for the Android device seen through Unity's JNI API (AndroidJNI, AndroidJNIHelper,
// AndroidJavaClass, AndroidJavaObject, jvalue): the app's activity, whose files folder
// (getFilesDir) is Application.persistentDataPath, and java.io.File's path getters.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct jvalue { }

	/// <summary>The device's Java objects, each under a fixed handle.</summary>
	static class AndroidDevice
	{
		internal class JClass { public string name; }
		internal class JMethod { public string cls, name, sig; }
		internal class JObject { public string[] classes; public string path; }

		static readonly List<object> objects = new List<object> { null };
		static readonly Dictionary<string, IntPtr> handles = new Dictionary<string, IntPtr>();

		internal static IntPtr Handle(string key, Func<object> make)
		{
			lock (objects)
			{
				if (!handles.TryGetValue(key, out IntPtr h))
				{
					objects.Add(make());
					handles[key] = h = (IntPtr)(objects.Count - 1);
				}
				return h;
			}
		}

		internal static object Get(IntPtr handle)
		{
			lock (objects)
				return (long)handle > 0 && (long)handle < objects.Count ? objects[(int)handle] : throw new ArgumentException("not a live JNI reference: " + handle);
		}

		internal static IntPtr Activity => Handle("activity", () => new JObject { classes = new[] { "com/unity3d/player/UnityPlayerActivity", "android/app/Activity", "android/content/ContextWrapper", "android/content/Context", "java/lang/Object" } });

		static IntPtr File(string path) => Handle("file:" + path, () => new JObject { classes = new[] { "java/io/File", "java/lang/Object" }, path = path });

		internal static object Call(IntPtr obj, IntPtr methodID)
		{
			var o = (JObject)Get(obj);
			var m = (JMethod)Get(methodID);
			if (Array.IndexOf(o.classes, m.cls) < 0)
				throw new InvalidOperationException(m.cls + "." + m.name + " called on a " + o.classes[0]);
			switch (m.cls + "." + m.name + m.sig)
			{
				case "android/content/ContextWrapper.getFilesDir()Ljava/io/File;":
					Directory.CreateDirectory(Application.persistentDataPath);
					return File(Application.persistentDataPath);
				case "java/io/File.getAbsolutePath()Ljava/lang/String;":
				case "java/io/File.getPath()Ljava/lang/String;":
					return o.path;
			}
			throw new MissingMethodException(m.cls, m.name + m.sig);
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name) => AndroidDevice.Handle("class:" + name.Replace('.', '/'), () => new AndroidDevice.JClass { name = name.Replace('.', '/') });
		/// <summary>
		/// Here both calls ignore the args array and answer only the few methods Call knows;
		/// AndroidJNI passes the arguments to the real Java method.
		/// </summary>
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => (IntPtr)AndroidDevice.Call(obj, methodID);
		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => (string)AndroidDevice.Call(obj, methodID);
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			string cls = ((AndroidDevice.JClass)AndroidDevice.Get(javaClass)).name;
			return AndroidDevice.Handle("method:" + cls + "." + methodName + signature, () => new AndroidDevice.JMethod { cls = cls, name = methodName, sig = signature });
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly IntPtr raw;
		internal AndroidJavaObject(IntPtr raw) { this.raw = raw; }
		public IntPtr GetRawObject() => raw;

		/// <summary>Static fields of classes; the device has UnityPlayer.currentActivity.</summary>
		public T GetStatic<T>(string fieldName)
		{
			var cls = (AndroidDevice.JClass)AndroidDevice.Get(raw);
			// Only UnityPlayer.currentActivity is readable in this stub and any other field
			// throws, whereas Unity's GetStatic reads any static Java field.
			if (cls.name == "com/unity3d/player/UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(AndroidDevice.Activity);
			throw new MissingFieldException(cls.name, fieldName);
		}

		/// <summary>
		/// Releases nothing in this stub; Unity's Dispose frees the Java reference the object
		/// holds.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(AndroidJNI.FindClass(className)) { }
	}
}
