/*
 * Creates one bacterium per prefab, each at a different random spawn point, and counts drops from
 * DropABacteria. It raises CleanAll when every bacterium has dropped. DirtyCleaned turns on their
 * colliders, and WaterSinked is turned into GameEnd. An evil laugh repeats every 5 to 10 seconds
 * while any bacterium is still undropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToiletBacteriaManager : MonoBehaviour {
	public Transform[] bacteriaPrefabs;
	public List<Transform> spawnPosition;
	private Queue<Transform> mBacterials;
	private int curDropBacterialCount;
	
	private AudioSource evilLaughSound;
	
	void Awake(){
		
	}
	
	// Use this for initialization
	void Start () {
		ToiletGameEventManager.DropABacteria+=OnDropABacterial;
		ToiletGameEventManager.WaterSinked+=OnBacterialFlushedAway;
		ToiletGameEventManager.DirtyCleaned+=OnDirtyCleaned;
		
		mBacterials=new Queue<Transform>();
		// Each pass removes the chosen point, so spawnPosition needs at least as many entries as
		// there are prefabs. With none left, Random.Range(0,0) returns 0 and indexing the empty
		// list throws.
		for(int i=0;i<bacteriaPrefabs.Length;i++){
			var bacteria= Instantiate(bacteriaPrefabs[i]) as Transform;
			
			var index = Random.Range(0,spawnPosition.Count);
			var spawnPoint = spawnPosition[index];
			
			//do the transform
			bacteria.transform.position=spawnPoint.position;
			bacteria.transform.rotation=spawnPoint.rotation;
			bacteria.transform.localScale=spawnPoint.localScale;
			
			//remove option from list
			spawnPosition.RemoveAt(index);
			
			mBacterials.Enqueue(bacteria);
		}
		
		curDropBacterialCount=0;
		
		evilLaughSound=(GameObject.Find("BacterialEvilLaugh")).audio;
		StartCoroutine(PlayEvilLaugh());
	}
	
	void OnDestroy(){
		// The helper empties the queue, so mBacterials.Count is 0 afterwards.
		Destroy();
		ToiletGameEventManager.DropABacteria-=OnDropABacterial;
		ToiletGameEventManager.WaterSinked-=OnBacterialFlushedAway;
		ToiletGameEventManager.DirtyCleaned-=OnDirtyCleaned;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDropABacterial(){
		curDropBacterialCount++;
		// The check uses equality, so with 3 bacteria only the third drop raises CleanAll, exactly
		// once.
		if(curDropBacterialCount==mBacterials.Count){
			ToiletGameEventManager.OnCleanAll();
		}
	}
	
	void OnDirtyCleaned(){
		foreach(Transform bacteria in mBacterials){
			bacteria.collider.enabled=true;
		}
	}
	
	void OnBacterialFlushedAway(){
		ToiletGameEventManager.OnGameEnd();
	}
	
	void Destroy(){
		while(mBacterials.Count>0){
			var bacteria=mBacterials.Dequeue();
			if(bacteria!=null){
				GameObject.Destroy(bacteria.gameObject);
			}
		}
		mBacterials.Clear();
	}
	
	IEnumerator PlayEvilLaugh(){
		float waitTime = Random.Range(5f,10f);
		yield return new WaitForSeconds(waitTime);
		// The coroutine reschedules itself only while some bacterium is undropped, so the laughing
		// ends once every one has dropped.
		if(curDropBacterialCount!=mBacterials.Count){
			evilLaughSound.Play();
			StartCoroutine(PlayEvilLaugh());
		}
	}
}
