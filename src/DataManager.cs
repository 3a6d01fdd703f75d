/*
 * Static holder of the single GameData instance, which is loaded from a file under the persistent
 * data folder the first time any member is used. Save writes it back through SerializeUtil, and
 * Load falls back to fresh defaults when reading fails.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// ゲームデータを一元管理するsingleton
/// </summary>
public static class DataManager 
{
	public static string savePath;
	public static string saveName;
	public static GameData GameData;
	
	///--------------------------------------------------------------------------------
	/// セーブデータフォルダのパスを取得するstaticコンストラクタ
	///
    static DataManager()
    {
        // セーブデータの保存パス：Androidだと、データフォルダの中に保存されます
        // 実機確認の場合：/Android/data/プロジェクトID/files
        savePath = Application.persistentDataPath + "/Save";
	    saveName = "gameData";
	    
	    // セーブフォルダが存在しない場合は作る
	    if(!Directory.Exists(savePath))
	    {
            Directory.CreateDirectory(savePath);
	    }	
	    
	    // Load runs after the folder check, so the save folder exists by the time the file is
	    // read.
	    Load();
    }
    
    ///--------------------------------------------------------------------------------
    /// Save
    ///
    public static void Save()
    {
    	// Nothing is written while no data is held.
    	if(GameData == null) return;
    	
    	SerializeUtil.Save(savePath + saveName, GameData);    	
    }
    
    ///--------------------------------------------------------------------------------
    /// Load
    ///
    static void Load()
    {
        try {
            // Any exception from the load is caught and replaced by a new default profile, so
            // GameData is never left null here.
            GameData = SerializeUtil.Load<GameData>(savePath + saveName);
        } catch (System.Exception){
            // ロードに失敗したら初めから作り直し
            GameData = new GameData();
            GameData.InitDefaultValue();
        }
    }

}
