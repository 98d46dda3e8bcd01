/*
 * Runs a small pool of particle systems as a looping celebration effect. Each frame it switches
 * off any system that has stopped. Roughly once every maxWaitForNextParticle seconds it
 * reactivates an inactive system, moves it to a random local position inside the X/Y ranges, and
 * plays it. After Disable is called no new bursts start, and the whole object deactivates itself
 * once every system in the pool is inactive.
 */
using UnityEngine;
 
public class CelebrationParticleSystem : MonoBehaviour 
{
	public ParticleSystem[] particleSystems;
	public float minRandomYRange;
	public float maxWaitForNextParticle= 1.0f;
	public float minRandomXRange = -1f;
	public float maxRandomXRange = 1f;
	public float maxRandomYRange= 2f;
	private float time = 1f;
    private bool isDisable = false;

	// Update is called once per frame
	void Update () 
	{
		for(int i =0; i<particleSystems.Length;i++)
		{
			if(particleSystems[i].gameObject.activeSelf && particleSystems[i].isStopped)
			{
				particleSystems[i].gameObject.SetActive (false);
			}
		}
		// time climbs from 0 to 1 over maxWaitForNextParticle seconds; with 0.5 it passes 1 after
		// about half a second. It is reset even when no inactive system was found, so that
		// interval is skipped.
		if(time > 1 && !isDisable)
		{
			PlayParticle ();
			time =0;
		}
		else
		{
			time += Time.deltaTime/ maxWaitForNextParticle;
		}
        if (isDisable)
        {
            // Switches itself off once every particle system has finished.
            bool lastParticle = true;
            for (int i = 0; i < particleSystems.Length; i++)
            {
                if (particleSystems[i].gameObject.activeSelf)
                {
                    lastParticle = false;
                }
            }
            if (lastParticle)
            {
                gameObject.SetActive(false);
            }
        }
	}

	private void PlayParticle()
	{
		ParticleSystem inActiveParticleSystem = GetInactiveParticle ();
		if(inActiveParticleSystem != null)
		{
			inActiveParticleSystem.gameObject.SetActive (true);
			inActiveParticleSystem.transform.localPosition = new Vector2 (Random.Range(minRandomXRange, maxRandomXRange),Random.Range(minRandomYRange, maxRandomYRange));
			inActiveParticleSystem.Play ();
		}
	}
	/// <summary>
	/// Returns the first inactive system in array order, or null when all are active.
	/// </summary>
	private ParticleSystem GetInactiveParticle()
	{
		for(int i=0;i<particleSystems.Length;i++)
		{
			if(particleSystems[i].gameObject.activeSelf == false)
			{
				return particleSystems[i];
			}
		}
		return null;
	}
    public void Disable()
    {
        isDisable = true;
    }

}
