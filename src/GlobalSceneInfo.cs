/*
 * A lazily created singleton that holds the scene ID and saves it as text in Scene_RECORD.TXT
 * under persistentDataPath. The first getInstance call loads the file, and setSceneID writes it
 * back immediately.
 */
using UnityEngine;
using System;

using System.IO;


public class GlobalSceneInfo
{
	private string TAB_ID = SystemConfig.CollectionCode;

	private static GlobalSceneInfo instance ;

	/// <summary>
	/// Stays 1 when the file is missing or unreadable, because LoadRecordsInfo swallows the
	/// exception.
	/// </summary>
	int mSceneID = 1;

	public GameObject preObj;

	public static GlobalSceneInfo getInstance(){
		if(instance==null){
			instance=new GlobalSceneInfo();
			instance.LoadRecordsInfo();
		}
		return instance;
	}

	public int getSceneID(){
		return mSceneID;
	}

	public void setSceneID(int id){
		mSceneID = id;
		SaveRecordsInfo ();
	}
	
	/// <summary>
	/// 加载场景记录信息
	/// </summary>
	public void LoadRecordsInfo(){
		try
		{
			string fileName = Application.persistentDataPath + "/Scene_RECORD.TXT" ;
			//打开记录文件
			StreamReader sr = File.OpenText(fileName);
			//文件读取的内容
			string info = sr.ReadToEnd();
			// int.Parse accepts surrounding whitespace, so the newline that WriteLine adds still
			// parses.
			mSceneID = int.Parse(info); 
			sr.Close();
			sr.Dispose();
		}
		catch(Exception)
		{
		}
		
	}
	/// <summary>
	/// 保存场景记录信息
	/// </summary>
	public void SaveRecordsInfo()
	{
		//保存记录文件
		string path = Application.persistentDataPath + "/Scene_RECORD.TXT";
		string info = string.Empty + mSceneID;
		StreamWriter sw;
		// CreateText replaces any existing file, so only the latest ID is kept.
		FileInfo fileInfo = new FileInfo(path);
		//创建一个文件写入流
		sw = fileInfo.CreateText();
		sw.WriteLine(info);
		//关闭写入流
		sw.Close();
		sw.Dispose();
	}
	
}
