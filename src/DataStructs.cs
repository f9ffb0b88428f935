/*
 * Holds serializable progress data for hidden-object scenes, plus a UI helper that rotates a set
 * of objects in proportion to a 0–1 fill value. HiddenObjectsData is a plain record of an id, open
 * and passed flags, and the world, level and hidden-objects ids tied to opening it. FillerMove
 * clamps a fill amount; only when SetFillAmount is called does it interpolate each
 * FillMoveObject's rotation between its start and finish angles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

#region FileData

[System.Serializable]
public class HiddenObjectsData
{
    [Space]
    [SerializeField]
    private int id;

    [Space]
    [SerializeField]
    private bool isOpen;

    [Space]
    [SerializeField]
    private bool isPassed;

    [Space]
    [SerializeField]
    private int worldIdToOpen;

    [Space]
    [SerializeField]
    private int levelIdTopOpen;

    [Space]
    [SerializeField]
    private int hiddenObjectsIdToOpen;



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

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
        set
        {
            isOpen = value;
        }
    }

    public bool IsPassed
    {
        get
        {
            return isPassed;
        }
        set
        {
            isPassed = value;
        }
    }

    public int WorldIdToOpen
    {
        get
        {
            return worldIdToOpen;
        }
        set
        {
            worldIdToOpen = value;
        }
    }

    public int LevelIdToOpen
    {
        get
        {
            return levelIdTopOpen;
        }
        set
        {
            levelIdTopOpen = value;
        }
    }

    public int HiddenObjectsIdToOpen
    {
        get
        {
            return hiddenObjectsIdToOpen;
        }
        set
        {
            hiddenObjectsIdToOpen = value;
        }
    }

    /// <summary>
    /// Public parameterless constructor, which XmlSerializer requires of any type it deserializes.
    /// All fields keep their defaults: ids 0 and flags false.
    /// </summary>
    public HiddenObjectsData()
    {

    }

    /// <summary>
    /// Leaves WorldIdToOpen, LevelIdToOpen and HiddenObjectsIdToOpen at 0.
    /// </summary>
    public HiddenObjectsData(int id, bool isOpen, bool isPassed)
    {
        Id = id;
        IsOpen = isOpen;
        IsPassed = isPassed;
    }

    public HiddenObjectsData(int id, bool isOpen, bool isPassed, int worldIdToOpen, int levelIdToOpen, int hiddenObjectsIdToOpen)
    {
        Id = id;
        IsOpen = isOpen;
        IsPassed = isPassed;

        WorldIdToOpen = worldIdToOpen;
        LevelIdToOpen = levelIdToOpen;
        HiddenObjectsIdToOpen = hiddenObjectsIdToOpen;
    }
}

#endregion

#region UI

public class FillerMove : MonoBehaviour
{
    [Space]
    [SerializeField]
    private float fillAmount;

    [Space]
    [SerializeField]
    List<FillMoveObject> fillMoveObjects;



    /// <summary>
    /// Clamps any assigned value into [0, 1]; for example, 1.7 becomes 1 and -0.2 becomes 0.
    /// Setting it moves no object; only SetFillAmount does.
    /// </summary>
    public float FillAmount
    {
        get
        {
            return fillAmount;
        }
        set
        {
            fillAmount = value;
            if(fillAmount > 1)
            {
                fillAmount = 1;
            }
            else if(fillAmount < 0)
            {
                fillAmount = 0;
            }
        }
    }

    public List<FillMoveObject> FillmoveObjects
    {
        get
        {
            return fillMoveObjects;
        }
        set
        {
            fillMoveObjects = value;
        }
    }

    /// <summary>
    /// Stores the clamped amount, then writes each object's local Euler angles as a per-component
    /// Lerp from StartRotation to FinishRotation. Example: start (0,0,0), finish (0,0,90) and value
    /// 0.5 give (0,0,45). Because angles are interpolated component by component, a start of 350
    /// and finish of 10 sweep back through 180 rather than taking the short 20 degrees.
    /// FillmoveObjects must be assigned and each MainObject non-null, or the loop throws.
    /// </summary>
    public void SetFillAmount(float value)
    {
        FillAmount = value;
        for (int i = 0; i < FillmoveObjects.Count; i++)
        {
            FillmoveObjects[i].MainObject.transform.localEulerAngles = Vector3.Lerp(FillmoveObjects[i].StartRotation, FillmoveObjects[i].FinishRotation, FillAmount);
        }
    }
}

/// <summary>
/// One object driven by FillerMove, with its start and finish transforms. SetFillAmount reads
/// MainObject and the two rotations.
/// </summary>
[System.Serializable]
public class FillMoveObject
{
    [Space]
    [SerializeField]
    private GameObject mainObject;

    [Space]
    [SerializeField]
    private Vector3 startPosition;

    [Space]
    [SerializeField]
    private Vector3 finishPosition;

    [Space]
    [SerializeField]
    private Vector3 startRotation;

    [Space]
    [SerializeField]
    private Vector3 finishRotation;



    public GameObject MainObject
    {
        get
        {
            return mainObject;
        }
        set
        {
            mainObject = value;
        }
    }

    public Vector3 StartPosition
    {
        get
        {
            return startPosition;
        }
        set
        {
            startPosition = value;
        }
    }

    public Vector3 FinishPosition
    {
        get
        {
            return finishPosition;
        }
        set
        {
            finishPosition = value;
        }
    }

    public Vector3 StartRotation
    {
        get
        {
            return startRotation;
        }
        set
        {
            startRotation = value;
        }
    }

    public Vector3 FinishRotation
    {
        get
        {
            return finishRotation;
        }
        set
        {
            finishRotation = value;
        }
    }
}
#endregion
