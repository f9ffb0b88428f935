/*
 * Data entry pairing a sound key with its AudioSource and a base volume that AudioController
 * multiplies by the profile setting.
 */
namespace Solitaire
{
    using UnityEngine;

	[System.Serializable]
	public class AudioObject
	{
		#region Fields
		[SerializeField] private AudioKeys key;

		[SerializeField] private AudioSource source;

		[SerializeField] private float volume;
		#endregion

		#region Properties
		public AudioKeys Key
		{
			get
			{
				return key;
			}

			set
			{
				key = value;
			}
		}
		public AudioSource Source
		{
			get
			{
				return source;
			}

			set
			{
				source = value;
			}
		}
		public float Volume
		{
			get
			{
				return volume;
			}

			set
			{
				volume = value;
			}
		}
		#endregion

		#region Methods
		public void Initialize()
		{
				// Call before any playback: AudioController later overwrites Source.volume with
				// scaled values, and copying then would store a scaled value as the base.
				Volume = Source.volume;
		}
		#endregion
	}
}
