using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Solitaire;

/// <summary>
/// Checking tool: loads each world's levels from Resources and logs those with no temp effects and
/// those that contain resources.
/// </summary>
public class WorkshopController : MonoBehaviour
{
    private void Start()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(Solitaire.GameplayLevel));
        StringReader reader;
        GameplayLevel gameplayLevel; 

        // Reads "Levels/World W/Level L" for Game's worlds and levels, as GameplayController.LoadLevel
        // does; if one is absent, Resources.Load returns null and ToString throws, stopping the loop.
        for (int i = 0; i < Game.Instance.WorldCount * Game.Instance.LevelInWorldCount; i++)
        {
            reader = new StringReader(Resources.Load<TextAsset>("Levels/World " + (i / Game.Instance.LevelInWorldCount + 1) + "/Level " + (i % Game.Instance.LevelInWorldCount + 1)).ToString());
            gameplayLevel = (GameplayLevel)serializer.Deserialize(reader);
            if(gameplayLevel.TempEffectsIDInLevel.Count == 0)
            {
                Debug.Log("Level " + (i+1) + " haven't temp effects");
            }
            if(gameplayLevel.ResourcesIDInLevel.Count > 0)
            {
                Debug.Log("Level " + (i + 1) + " have resources");
            }
        }
    }


}
