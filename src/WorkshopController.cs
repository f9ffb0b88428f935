using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Solitaire;

/// <summary>
/// Checking tool: loads levels 1 to 200 from Resources and logs those with no temp effects and
/// those that contain resources.
/// </summary>
public class WorkshopController : MonoBehaviour
{
    private void Start()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(Solitaire.GameplayLevel));
        StringReader reader;
        GameplayLevel gameplayLevel; 

        // Expects level assets named "Levels/1" through "Levels/200"; if one is absent,
        // Resources.Load returns null and ToString throws, which stops the rest of the loop.
        for (int i = 0; i < 200; i++)
        {
            reader = new StringReader(Resources.Load<TextAsset>("Levels/" + (i + 1)).ToString());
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
