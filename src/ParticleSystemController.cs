/*
 * Exposes one bool method that switches emission on the referenced particle system on or off
 * through its enableEmission property.
 */
using UnityEngine;

namespace Solitaire
{
	public class ParticleSystemController : MonoBehaviour
	{
        [Space]
        [SerializeField] private ParticleSystem particleSystem;

        public ParticleSystem ParticleSystem { get => particleSystem; set => particleSystem = value; }

		public void EnableEmission(bool value)
		{
			ParticleSystem.enableEmission = value;
		}
	}
}
