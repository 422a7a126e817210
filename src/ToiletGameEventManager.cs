/*
 * A static event hub. Each event has a static raiser that calls its subscribers only when there
 * are any. Awake clears every event, so handlers left from an earlier scene are dropped.
 */
using UnityEngine;

public class ToiletGameEventManager : MonoBehaviour {
	public delegate void GameEvent();
    public static event GameEvent GameStart;
    public static event GameEvent GameEnd;
    
    public static event GameEvent DirtyCleaned;
    public static event GameEvent DropABacteria;
    public static event GameEvent CleanAll;
    
    public static event GameEvent SwitchPushed;
    public static event GameEvent WaterSinked;
    
    /// <summary>
    /// Clearing here works because the components in this document subscribe in Start, which Unity
    /// runs after every Awake in the loaded scene. A subscription made in another Awake could be
    /// wiped.
    /// </summary>
    void Awake(){
    	GameStart=null;
    	GameEnd=null;
    	DirtyCleaned=null;
    	DropABacteria=null;
    	CleanAll=null;
    	SwitchPushed=null;
    	WaterSinked=null;
    }
    
    public static void OnGameStart(){
    	if(GameStart!=null){
    		GameStart();
    	}
    }
    
    public static void OnGameEnd(){
    	if(GameEnd!=null){
    		GameEnd();
    	}
    }
    
    public static void OnDirtyCleaned(){
    	if(DirtyCleaned!=null){
    		DirtyCleaned();
    	}
    }
    
    public static void OnDropABacteria(){
    	if(DropABacteria!=null){
    		DropABacteria();
    	}
    }
    
    public static void OnCleanAll(){
    	if(CleanAll!=null){
    		CleanAll();
    	}
    }
    
    public static void OnSwitchPushed(){
    	if(SwitchPushed!=null){
    		SwitchPushed();
    	}
    }
    
    public static void OnWaterSinked(){
    	if(WaterSinked!=null){
    		WaterSinked();
    	}
    }
}
