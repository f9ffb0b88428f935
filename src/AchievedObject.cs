/*
 * Serializable record pairing an integer Id with an achieved flag, with properties that read and
 * write the two fields directly.
 */
namespace Solitaire
{
    using UnityEngine;
	[System.Serializable]
	public class AchievedObject 
	{
		#region Fields
		[SerializeField] private int id;

		[SerializeField] private bool achieved;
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
		public bool Achieved
		{
			get
			{
				return achieved;
			}

			set
			{
				achieved = value;
			}
		}
        #endregion

        /// <summary>
        /// Leaves Id at 0 and Achieved false.
        /// </summary>
        public AchievedObject()
        {

        }
		#region Methods
		public AchievedObject(int id, bool achieved)
		{
			Id = id;
			Achieved = achieved;
		}
		#endregion
	}
}
