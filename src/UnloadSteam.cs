/*
 * Steam effect with a continuous emitter and a burst emitter whose renderer stays hidden until
 * BurstEmit, which stops the burst after half a second. StopEmit, scheduled by StartTimer after
 * dyingTime, stops the steam, disables the collider and dispatches OnSteamStopped.
 */
using UnityEngine;

public class UnloadSteam : DispatchingMonoBehaviour {
	
	public float dyingTime;
	public ParticleSystem steamParticle1;
	public ParticleSystem steamParticle2;

	// Use this for initialization
	void Start () {
		this.steamParticle2.renderer.enabled = false;
	}
	
	public void StartEmit()
	{
		steamParticle1.Play();
	}
	
	public void BurstEmit()
	{
		this.steamParticle2.renderer.enabled = true;
		Invoke("StopBurst", 0.5f);
	}
	
	public void StartTimer()
	{
		Invoke("StopEmit", dyingTime);
	}
	
	public void StopEmit()
	{
        Debug.Log("stop");
		steamParticle1.Stop();
		gameObject.collider.enabled = false;
		DispatchMessage("OnSteamStopped", null);
	}
	
	private void StopBurst()
	{
		steamParticle2.Stop();
	}
}
