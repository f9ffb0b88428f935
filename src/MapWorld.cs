/*
 * Serializable data pairing a world Id with an ordered list of animation name strings; it only
 * stores values set in the inspector or through its property setters.
 */
namespace Solitaire
{
    using System.Collections.Generic;
    using UnityEngine;

	[System.Serializable]
	public class MapWorld
	{
		#region Fields
		[Space]
		[SerializeField] private int id;

		[Space]
		[SerializeField] private List<string> mapLevelAnimation;
		#endregion

		#region Properties
		public int Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}
		public List<string> MapLevelAnimation
		{
			get
			{
				return mapLevelAnimation;
			}

			set
			{
				mapLevelAnimation = value;
			}
		}
		#endregion
	}
}
