using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;


using System.Linq;

public static class DCFileManager
{
	//----------------------- Variable------------------------
	static Hashtable fileCache = new Hashtable();

	public static string userID = string.Empty;
	
	//----------------------- InnerPath------------------------
		
	public static string internalPath{
		get{
	  
			string packgePath=string.Empty;
	  
#if UNITY_ANDROID
        try {
            
			IntPtr cls_UnityPlayer = AndroidJNI.FindClass("android/content/ContextWrapper");
		IntPtr mid_getFilesDir = AndroidJNIHelper.GetMethodID(cls_UnityPlayer, "getFilesDir", "()Ljava/io/File;");
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
   		   using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
			   IntPtr obj_File_filesDir = AndroidJNI.CallObjectMethod(jo.GetRawObject(), mid_getFilesDir, new jvalue[0]);
			   IntPtr cls_File = AndroidJNI.FindClass("java/io/File");
			   IntPtr mid_getAbsolutePath = AndroidJNIHelper.GetMethodID(cls_File, "getAbsolutePath", "()Ljava/lang/String;");
			   packgePath = AndroidJNI.CallStringMethod(obj_File_filesDir, mid_getAbsolutePath, new jvalue[0]);  
			
				 if (packgePath==null) {
				 	packgePath="/data/data/*** YOUR PACKAGE NAME ***/files";
				 }
            }
        }
 
    } catch(Exception e) {
          Debug.Log(e.ToString());
    }
#endif
 
#if UNITY_IPHONE
        packgePath = Application.persistentDataPath;
#endif
	  
		return packgePath;
		}
	
	}
	
	//----------------------- for Debug------------------------
	public static string Serialize<T>(T toSerialize)
{
    XmlSerializer xml = new XmlSerializer(typeof(T));
    StringWriter writer = new StringWriter();
    xml.Serialize(writer, toSerialize);

    return  writer.ToString();
}
	
	
	
	//----------------------- for Debug End------------------------
	
	//----------------------- Function------------------------
		
	public static DCFileData readFile(string path){
		
		return getFileData(path);
	}
		
	
	
	public static void InsertFileDataToCache(string path,DCFileData data){
			
		
		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}
		
				
			
			if (!fileCache.ContainsKey(path_user)){
			
				fileCache[path_user]=data;
			
			}
	}
	
	public static void writeCacheFile(string path){
		
		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}
		
			try{
			if (fileCache.ContainsKey(path_user)){
				
				
				(fileCache[path_user] as DCFileData).writeTime=System.DateTime.Now;
				EncryptAndSerialize<DCFileData>(internalPath+"/"+path_user+"_copy.bytes",fileCache[path_user] as DCFileData);
				
				
				
				try{
					File.Delete(internalPath+"/"+path_user+"_backup.bytes");
				}
				catch{}
				try{
					File.Move(internalPath+"/"+path_user+".bytes",internalPath+"/"+path_user+"_backup.bytes");
				}
				catch{}
				
				
				try{
					File.Move(internalPath+"/"+path_user+"_copy.bytes",internalPath+"/"+path_user+".bytes");
				}
				catch{}
			}
		}
		catch{}
	}

	public static void saveDataFile(string path){
		
		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}
		
			if (fileCache.ContainsKey(path_user)){
				
				
				(fileCache[path_user] as DCFileData).writeTime=System.DateTime.Now;
				EncryptAndSerialize<DCFileData>(internalPath+"/"+path_user+".bytes",fileCache[path_user] as DCFileData);
			}
	}


	public static void writeDCFileData(string path,DCFileData fileData){
		
		fileData.writeTime=System.DateTime.Now;
		
			EncryptAndSerialize<DCFileData>(path,fileData);
	}
	
	
	public static void writeFileData(string path,DCFileData fileData){
		
		fileData.writeTime=System.DateTime.Now;
		
		string path_user=string.IsNullOrEmpty(DCFileManager.userID)?path:DCFileManager.userID+path;
		
			EncryptAndSerialize<DCFileData>(internalPath+"/"+path_user+".bytes",fileData);
			
			
			
			fileCache[path_user]=fileData;
	}
	
	//----------------------- DCFileData------------------------
	
	public static DCFileData readDCFileData(string path){
		
		
			return DecryptAndDeserialize<DCFileData>(path);
		
			
	}
	

	//----------------------- FileBody------------------------
	
	// Get Original data
		
	public static object readOriginalFileBody(string path){
		
		DCFileData fd=getOriginalFileData(path);
		
		if (fd!=null)
	  		return fd.FileBody;
		else 
			return null;
	}
	
	public static DCFileData getOriginalFileData(string path){
		
		DCFileData fd;
		
		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}
		
		try{
			
			 Debug.Log("load original data/"+path);
			
			
			fd=DecryptAndDeserializeFromTextAsset<DCFileData>(DCConst.resourceFileDataPath+path);
		}
		catch{
			
			return null;
		}
		
		if (fd==null)
	  		return null;
		else{

			fd.readTime=System.DateTime.Now;

			fileCache[path_user]=fd;
		}
			
		
		return fd;
	}
	
	
	
	
	public static DCFileData getFileData(string path){
		
		DCFileData fd;
		
		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}
		
		if (fileCache.ContainsKey(path_user)){
			
			fd=fileCache[path_user] as DCFileData;
			
		}else{
			
	  		try{
		   	   fd=DecryptAndDeserialize<DCFileData>(internalPath+"/"+path_user+".bytes");	
		   
	    	}
	 		catch{
	   		  try{
				  
		   	   		fd=DecryptAndDeserialize<DCFileData>(internalPath+"/"+path_user+"_backup.bytes");	
		    	   
	      		}
	      		catch{
		     	  	 try{
						 
						 fd=DecryptAndDeserializeFromTextAsset<DCFileData>(DCConst.resourceFileDataPath+path);
						 
		     		 }
		      		catch{
		        		return null;
		      		}
	      		}
	 		}
	  		
	  		if (fd==null)
	  			return null;
	
	  		fd.readTime=System.DateTime.Now;

			fileCache[path_user]=fd;
		}
		
		return fd;
	}
	
	
	//----------------------- FileBody------------------------	
	
	public static DCFileData getFileDataFromBackup(string path){
		
		DCFileData fd;
		
		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}
		
		try{
		    fd=DecryptAndDeserialize<DCFileData>(internalPath+"/"+path_user+"_backup.bytes");	
		}
		catch{
		    return null;
		}
		
		
	  	
	  	if (fd==null)
	  			return null;
	
	  	fd.readTime=System.DateTime.Now;

		fileCache[path_user]=fd;
		
		
		
		return fd;
	}
	
	//----------------------- FileBody------------------------
	
	public static object readFileBody(string path){
		
		DCFileData fd=getFileData(path);
		
		if (fd!=null)
	  		return fd.FileBody;
		else 
			return null;
	}
	
	public static T readFileBodyT<T>(string path) where T:class{
		
		DCFileData fd=getFileData(path);
		
		if (fd!=null){
	  		
			try{
				
				return fd.fileBody as T;
				
			}catch{
			
				fd=getFileDataFromBackup(path);
				
				if (fd!=null){
		  				
					try{
						
						return fd.fileBody as T;
						
					}catch{
						return null;
						
					}
				}else{
					
					return null;
				}
			}
			
		}
		else{ 
			return null;
		}
	}
	
	public static object readFileBodyFromBackup(string path){
		
		
		DCFileData fd=getFileDataFromBackup(path);
		
		if (fd!=null)
	  		return fd.FileBody;
		else 
			return null;
		
	}

	public static object readDCFileBody(string path){
		DCFileData df=readDCFileData(path);
		
		if (df!=null)
			return df.FileBody;
		else
			return null;
	}

	
	
	public static byte[] ObjectToByteArray(string path)
    {

		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}						
		
			try{
			if (fileCache.ContainsKey(path_user)){
				
				(fileCache[path_user] as DCFileData).writeTime=System.DateTime.Now;
		  
					DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
					
					using (MemoryStream outStream = new MemoryStream())
				   using (CryptoStream cryptoStream = new CryptoStream(outStream, cryptic.CreateEncryptor(System.Text.Encoding.ASCII.GetBytes("f4%~3^n#"), System.Text.Encoding.ASCII.GetBytes("g&n%3c6z")), CryptoStreamMode.Write))
					{
	       				
						BinaryFormatter bf = new BinaryFormatter();
					     bf.Serialize(cryptoStream, fileCache[path_user] as DCFileData);
						cryptoStream.FlushFinalBlock();
						
						return outStream.ToArray();
					}
		  
			}else{
				return null;
			}
			}catch{
				return null;
			}
    
		
    }
	
	public static DCFileData GetDCFileData(string path)
    {
		string path_user;
		
		if (!string.IsNullOrEmpty(DCFileManager.userID))
		{
			path_user=DCFileManager.userID+path;	
		}else{
			
			path_user=path;	
		}
		
		return fileCache[path_user] as DCFileData;
        
    }

	
	
    public static T StringToObject<T>(string str)
    {
        byte[] bytes = Convert.FromBase64String(str);
		
        using (MemoryStream outStream = new MemoryStream(bytes))
		{
			
			BinaryFormatter bf = new BinaryFormatter();
		   return (T)bf.Deserialize(outStream);
		}
		
		
    }



	public static T ByteArrayToObject<T>(byte[] bytes)
    {

        using (MemoryStream memoryStream = new MemoryStream(bytes))
		{
			
			BinaryFormatter bf = new BinaryFormatter();
		   return (T)bf.Deserialize(memoryStream);
		}
		
		
    }


	public static byte[] ToByteArray<T>(T data)
    {
		using (MemoryStream memoryStream = new MemoryStream())
		{
			
			BinaryFormatter bf = new BinaryFormatter();
		   	bf.Serialize(memoryStream, data);
			return memoryStream.ToArray();
		}
        
    }

	public static void FromString(byte[] input)
    {
		
		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
		
        using (Stream memStream = new MemoryStream(input))
        using (CryptoStream cryptoStream = new CryptoStream(memStream, cryptic.CreateDecryptor(System.Text.Encoding.UTF8.GetBytes("f4%~3^n#"), System.Text.Encoding.UTF8.GetBytes("g&n%3c6z")), CryptoStreamMode.Read))
		{
			BinaryFormatter bf = new BinaryFormatter();
	     	
	        bf.Deserialize(cryptoStream);
		}
		
    }



	//----------------------- versionUpdate------------------------

	public static void versionUpdate(string path){
		
		DCFileData oldFileData=null;
		DCFileData newFileData=null;
		
		oldFileData=getFileData(path);
		
		newFileData=DecryptAndDeserializeFromTextAsset<DCFileData>(DCConst.resourceFileDataPath+path);
		
		if (oldFileData==null || newFileData==null) return;
		
		if (oldFileData.version>=newFileData.version) return;
		
		oldFileData.versionControl(newFileData);

	}






	//----------------------- Cipher------------------------

	
	public static void EncryptAndSerialize<T>(string filename, T obj)
	        {
				DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
			
				using (FileStream fileStream  = File.Open(filename, FileMode.Create))
				{
				  using (CryptoStream cryptoStream = new CryptoStream(fileStream, cryptic.CreateEncryptor(System.Text.Encoding.ASCII.GetBytes("f4%~3^n#"), System.Text.Encoding.ASCII.GetBytes("g&n%3c6z")), CryptoStreamMode.Write))
					{
				
       			
					    BinaryFormatter bf = new BinaryFormatter();
					    bf.Serialize(cryptoStream, obj);
					}
				}

		}

	        public static T DecryptAndDeserialize<T>(string filename)
	        {
				DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
				
				using (FileStream fileStream  = File.Open(filename, FileMode.Open))
				using (CryptoStream cryptoStream = new CryptoStream(fileStream, cryptic.CreateDecryptor(System.Text.Encoding.ASCII.GetBytes("f4%~3^n#"), System.Text.Encoding.ASCII.GetBytes("g&n%3c6z")), CryptoStreamMode.Read))
				{
					BinaryFormatter bf = new BinaryFormatter();
				    return (T)bf.Deserialize(cryptoStream);
				}
				
	        }
		
		public static T DecryptAndDeserializeFromTextAsset<T>(string filename)
		        {
					DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();

					TextAsset ta=Resources.Load(filename,typeof(TextAsset)) as TextAsset;

		            using (Stream memoryStream = new MemoryStream(ta.bytes))
		            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptic.CreateDecryptor(System.Text.Encoding.UTF8.GetBytes("f4%~3^n#"), System.Text.Encoding.UTF8.GetBytes("g&n%3c6z")), CryptoStreamMode.Read))
		            {
		                BinaryFormatter bf = new BinaryFormatter();
		                return (T)bf.Deserialize(cryptoStream);

		            }
					
		        }






}
