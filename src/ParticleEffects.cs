/*
 * Starts every particle system in ps, in array order.
 */
using UnityEngine;

public class ParticleEffects : MonoBehaviour
{
	public ParticleSystem[] ps;
	public void PlayEffect()
	{
		for(int i=0; i<ps.Length; i++)
		{
			ps[i].Play();
		}
	}

}
