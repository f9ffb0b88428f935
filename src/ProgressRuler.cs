/*
 * Applies a progress value to a set of objects in one of three ways chosen by Type: moving each
 * object between its paired start and finish positions, or activating or deactivating all of them
 * once the value reaches ResponseValues.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    [System.Serializable]
    public class ProgressRuler
    {
        [Space]
        [SerializeField] private ProgressTypes type;
        [Space]
        [SerializeField] private float responseValues;
        [Space]
        [SerializeField] private List<Vector3> startPositions;
        [Space]
        [SerializeField] private List<Vector3> finishPositions;
        [Space]
        [SerializeField] private List<GameObject> influenceObjects;

        public ProgressTypes Type { get => type; set => type = value; }
        public float ResponseValues { get => responseValues; set => responseValues = value; }
        public List<Vector3> StartPositions { get => startPositions; set => startPositions = value; }
        public List<Vector3> FinishPositions { get => finishPositions; set => finishPositions = value; }
        public List<GameObject> InfluenceObjects { get => influenceObjects; set => influenceObjects = value; }

        public void Initalize(float progressValue)
        {
            if (Type == ProgressTypes.Move)
            {
                // Both position lists are indexed by the object's index, so each needs at least as
                // many entries as InfluenceObjects. Lerp clamps progress to 0..1; for example,
                // progress 0.25 places an object a quarter of the way from its start to its finish
                // position.
                for (int i = 0; i < InfluenceObjects.Count; i++)
                {
                    InfluenceObjects[i].transform.localPosition = Vector3.Lerp(StartPositions[i], FinishPositions[i], progressValue);
                }
            }
            else if (Type == ProgressTypes.Show)
            {
                // Below the threshold nothing changes, so objects shown by an earlier call stay
                // shown if progress later drops.
                if (progressValue >= ResponseValues)
                {
                    for (int i = 0; i < InfluenceObjects.Count; i++)
                    {
                        InfluenceObjects[i].SetActive(true);
                    }
                }
            }
            else if (Type == ProgressTypes.Hide)
            {
                // As with Show, objects hidden by an earlier call stay hidden when progress drops
                // below the threshold.
                if (progressValue >= ResponseValues)
                {
                    for (int i = 0; i < InfluenceObjects.Count; i++)
                    {
                        InfluenceObjects[i].SetActive(false);
                    }
                }
            }
        }
    }
}
